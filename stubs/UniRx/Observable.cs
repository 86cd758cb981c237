// Stand-in for the UniRx library's operators, written from the game's calls.
using System;
using System.Collections.Generic;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class Observable
    {
        /// <summary>
        /// Only OnNext reaches the observer of these operators: the source's OnError and
        /// OnCompleted are dropped here, whereas UniRx operators pass them on.
        /// </summary>
        private static IObservable<T> Create<T>(Func<Action<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Create<T>(next => source.Subscribe(next));

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return Create<TResult>(next => source.Subscribe(value => next(selector(value))));
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Create<T>(next =>
            {
                var any = false;
                var last = default(T);
                return source.Subscribe(value =>
                {
                    if (any && EqualityComparer<T>.Default.Equals(last, value))
                        return;
                    any = true;
                    last = value;
                    next(value);
                });
            });
        }

        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source)
        {
            return Create<Pair<T>>(next =>
            {
                var any = false;
                var previous = default(T);
                return source.Subscribe(value =>
                {
                    if (any)
                        next(new Pair<T>(previous, value));
                    any = true;
                    previous = value;
                });
            });
        }

        /// <summary>
        /// Lets a value through, then none until dueTime has gone by on the engine's clock.
        /// </summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Create<T>(next =>
            {
                var open = float.NegativeInfinity;
                return source.Subscribe(value =>
                {
                    if (Time.time < open)
                        return;
                    open = Time.time + (float) dueTime.TotalSeconds;
                    next(value);
                });
            });
        }

        /// <summary>
        /// Ends the subscription when the component's GameObject is destroyed.
        /// </summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            ObservableTriggerExtensions.Trigger<ObservableDestroyTrigger>(component).Add(disposable);
            return disposable;
        }

        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Create<Unit>(next =>
            {
                UnityAction call = () => next(Unit.Default);
                button.onClick.AddListener(call);
                return new Disposable(() => button.onClick.RemoveListener(call));
            });
        }
    }
}
