/*
 * Times the level, tracks transmission progress and ends the level. While running it publishes
 * elapsed time each frame. Pausing emits a zero reading, and resuming restarts the clock and
 * clears progress. When TransmissionProgress, fed by Communication, reaches TransmissionTime, it
 * stores the end stats and loads WinScene.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Orbital
{
    public class GameManager : SingletonBehaviour<GameManager>
    {
        public float TimeLimit = 1;
        public float TransmissionTime = 1;

        public IntReactiveProperty MaxTransmitters;
        public IntReactiveProperty TransmitterCount;
        public FloatReactiveProperty TransmissionProgress;

        public string LossScene;
        public string WinScene;

        private readonly Subject<TimeSpan> _elapsed = new Subject<TimeSpan>();
        private float _startTime;

        public IObservable<TimeSpan> Elapsed => _elapsed.AsObservable();

        private void GoToEndScene(string scene)
        {
            // AddComponent runs EndScreenData's Awake at once, keeping the object alive through
            // the load below.
            var endScreenData = new GameObject().AddComponent<EndScreenData>();

            endScreenData.NextScene = "level_select";
            // TransmitterCount holds satellites left, so used is max minus left: max 5 with 2 left
            // gives 3.
            endScreenData.SatellitesUsed = MaxTransmitters.Value - TransmitterCount.Value;
            endScreenData.SatellitesTotal = MaxTransmitters.Value;
            endScreenData.TimeTaken = (float) Math.Round(Time.time - _startTime, 2);
            
            SceneManager.LoadScene(scene);
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            _startTime = Time.time;

            PauseState.Instance.Paused.DistinctUntilChanged().Subscribe(paused =>
            {
                if (paused)
                {
                    // Reset game stats
                    _elapsed.OnNext(TimeSpan.Zero);
                }
                else
                {
                    // Restart timer
                    _startTime = Time.time;
                    TransmissionProgress.Value = 0;
                }
            }).AddTo(this);

            // Once progress reaches TransmissionTime, the end stats are stored and WinScene is
            // loaded.
            TransmissionProgress.Subscribe(progress =>
            {
                if (progress >= TransmissionTime)
                {
                    GoToEndScene(WinScene);
                }
            }).AddTo(this);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (PauseState.Instance.Paused.Value)
                return;
            
            // Measured from _startTime, which each resume resets.
            _elapsed.OnNext(TimeSpan.FromSeconds(Time.time - _startTime));
        }
    }
}
