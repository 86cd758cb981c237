/*
 * Shows elapsed time as seconds and hundredths; the format has no minutes, so 75.5 seconds reads
 * 15:50.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Orbital
{
    [RequireComponent(typeof(Text))]
    public class TimerDisplay : MonoBehaviour
    {
        [UsedImplicitly]
        private void Start()
        {
            var text = GetComponent<Text>();
            var gm = GameManager.Instance;
            gm.Elapsed.Subscribe(elapsed => { text.text = elapsed.ToString("ss':'ff"); });
        }
    }
}
