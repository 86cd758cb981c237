// Stand-in for the UniRx library's triggers: components that turn engine messages into values.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> Updates = new Subject<Unit>();

        private void Update() => Updates.OnNext(Unit.Default);
    }

    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly List<IDisposable> _disposables = new List<IDisposable>();

        /// <summary>
        /// Adding after OnDestroy only stores the disposable here, while UniRx's trigger disposes
        /// such a late addition at once.
        /// </summary>
        internal void Add(IDisposable disposable) => _disposables.Add(disposable);

        private void OnDestroy() => _disposables.ForEach(d => d.Dispose());
    }

    public static class ObservableTriggerExtensions
    {
        internal static T Trigger<T>(Component component) where T : Component
        {
            return component.GetComponent<T>() ?? component.gameObject.AddComponent<T>();
        }

        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            return Trigger<ObservableUpdateTrigger>(component).Updates.AsObservable();
        }
    }
}
