/*
 * Keeps a row of icon children in step with GameManager's counts: one icon per allowed satellite,
 * white while available and black once used.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Orbital
{
    public class SatelliteCounter : MonoBehaviour
    {
        public Image Template;

        [UsedImplicitly]
        private void Start()
        {
            var gm = GameManager.Instance;
            
            gm.MaxTransmitters.Subscribe(max =>
            {
                // Destroy takes effect at frame end, so childCount stays fixed inside the loop and
                // the index steps back from the last child: max 3 with 5 icons removes children 4
                // and 3.
                var difference = max - transform.childCount;
                var absDifference = Math.Abs(difference);
                if (difference < 0)
                {
                    for (var i = 0; i < absDifference; i++)
                    {
                        var child = transform.GetChild(transform.childCount - 1 - i);
                        Destroy(child.gameObject);
                    }
                }
                else
                {
                    for (var i = 0; i < absDifference; i++)
                    {
                        Instantiate(Template, transform);
                    }
                }
            });

            gm.TransmitterCount.Subscribe(count =>
            {
                var i = 0;
                // Icons indexed below count are white: count 2 of 4 gives white, white, black,
                // black.
                foreach (Transform child in transform)
                {
                    var image = child.GetComponent<Image>();
                    image.color = i >= count ? Color.black : Color.white;
                    i++;
                }
            });
        }
    }
}
