/*
 * Toggles the shared pause state on click and shows the child named Playing or Paused to match it;
 * both children must exist under this object.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Orbital
{
    [RequireComponent(typeof(Button))]
    public class PauseButton : MonoBehaviour
    {
        [UsedImplicitly]
        private void Start()
        {
            GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                PauseState.Instance.Toggle();
            }).AddTo(this);

            PauseState.Instance.Paused.Subscribe(paused =>
            {
                transform.Find("Playing").gameObject.SetActive(!paused);
                transform.Find("Paused").gameObject.SetActive(paused);
            }).AddTo(this);
        }
    }
}
