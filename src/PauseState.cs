/*
 * Holds the game's pause flag and switches two behaviour groups with it: PlayingOnly entries are
 * enabled only while running, PausedOnly entries only while paused.
 */
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Orbital
{
    public class PauseState : SingletonBehaviour<PauseState>
    {
        public MonoBehaviour[] PlayingOnly;
        public MonoBehaviour[] PausedOnly;

        /// <summary>
        /// Serialized so the starting state can be set in the inspector.
        /// </summary>
        [SerializeField]
        private BoolReactiveProperty _paused = new BoolReactiveProperty(false);
        /// <summary>
        /// Each read builds a new read-only view, so callers can watch the flag but only Toggle
        /// changes it.
        /// </summary>
        public ReadOnlyReactiveProperty<bool> Paused => _paused.ToReadOnlyReactiveProperty();

        [UsedImplicitly]
        private void Start()
        {
            _paused.Subscribe(paused =>
            {
                foreach (var behaviour in PlayingOnly)
                    behaviour.enabled = !paused;

                foreach (var behaviour in PausedOnly)
                    behaviour.enabled = paused;
            }).AddTo(this);
        }

        public void Toggle()
        {
            _paused.Value = !_paused.Value;
        }
    }
}
