/*
 * Sets this object's x scale to progress over TransmissionTime, clamped to 0..1, so 0.5 of 2
 * seconds gives 0.25.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Orbital
{
    public class Transmission : MonoBehaviour
    {
        [UsedImplicitly]
        private void Start()
        {
            GameManager.Instance.TransmissionProgress.Subscribe(progress =>
            {
                var scale = transform.localScale;
                scale.x = Mathf.Clamp01(progress / GameManager.Instance.TransmissionTime);
                transform.localScale = scale;
            });
        }
    }
}
