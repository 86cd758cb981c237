// Stand-in for the UniRx library's subjects, units, pairs and disposables, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// Only OnNext and Subscribe exist here; UniRx's Subject also takes OnError and OnCompleted and
    /// passes them to its observers.
    /// </summary>
    public class Subject<T> : IObservable<T>
    {
        private readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var observer in _observers.ToArray())
                observer.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            _observers.Add(observer);
            return new Disposable(() => _observers.Remove(observer));
        }
    }

    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public struct Pair<T>
    {
        public Pair(T previous, T current)
        {
            Previous = previous;
            Current = current;
        }

        public T Previous { get; }
        public T Current { get; }
    }

    internal class Disposable : IDisposable
    {
        private Action _dispose;

        public Disposable(Action dispose)
        {
            _dispose = dispose;
        }

        public void Dispose()
        {
            _dispose?.Invoke();
            _dispose = null;
        }
    }

    internal class Observer<T> : IObserver<T>
    {
        private readonly Action<T> _onNext;

        public Observer(Action<T> onNext)
        {
            _onNext = onNext;
        }

        public void OnNext(T value) => _onNext(value);

        public void OnError(Exception error) => throw error;

        public void OnCompleted()
        {
        }
    }

    internal class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<Action<T>, IDisposable> _subscribe;

        public AnonymousObservable(Func<Action<T>, IDisposable> subscribe)
        {
            _subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer) => _subscribe(observer.OnNext);
    }
}
