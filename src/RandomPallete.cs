/*
 * Gives this object's and its children's sprites each a random color from Pallete at start.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Orbital
{
    public class RandomPallete : MonoBehaviour
    {
        public Color[] Pallete;

        [UsedImplicitly]
        private void Start()
        {
            var spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
            foreach (var spriteRenderer in spriteRenderers)
            {
                // The int Range excludes its upper bound, so every index is valid; Pallete must
                // not be empty.
                spriteRenderer.color = Pallete[Random.Range(0, Pallete.Length)];
            }
        }
    }
}
