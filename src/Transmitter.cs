/*
 * Joins Communication's routing graph while enabled and leaves it when disabled; UserPlaced marks
 * satellites the player may delete.
 */
using JetBrains.Annotations;

namespace Orbital
{
    public class Transmitter : UnityEngine.MonoBehaviour
    {
        public bool UserPlaced;

        [UsedImplicitly]
        private void OnEnable()
        {
            Communication.Instance.Register(this);
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            var instance = Communication.Instance;
            // Instance searches again when nothing is cached and yields null once no Communication
            // is left in the scene.
            if (instance == null)
                return;
            
            instance.Unregister(this);
        }
    }
}
