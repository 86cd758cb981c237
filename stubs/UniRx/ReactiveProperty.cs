// Stand-in for the UniRx library's reactive properties, written from the game's calls.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// A subscriber gets the current value at once, then every change; setting the same value tells nobody.
    /// </summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        private readonly Subject<T> _changes = new Subject<T>();
        private T _value;

        public ReactiveProperty(T initialValue)
        {
            _value = initialValue;
        }

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                    return;
                _value = value;
                _changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(_value);
            return _changes.Subscribe(observer);
        }

        public ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty() => new ReadOnlyReactiveProperty<T>(this);
    }

    public class ReadOnlyReactiveProperty<T> : IObservable<T>
    {
        private readonly ReactiveProperty<T> _source;

        internal ReadOnlyReactiveProperty(ReactiveProperty<T> source)
        {
            _source = source;
        }

        public T Value => _source.Value;

        public IDisposable Subscribe(IObserver<T> observer) => _source.Subscribe(observer);
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        /// <summary>
        /// Only the constructor with a starting value exists here; UniRx's IntReactiveProperty also
        /// has a parameterless one that starts at 0.
        /// </summary>
        public IntReactiveProperty(int initialValue) : base(initialValue)
        {
        }
    }

    public class FloatReactiveProperty : ReactiveProperty<float>
    {
        public FloatReactiveProperty(float initialValue) : base(initialValue)
        {
        }
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }
}
