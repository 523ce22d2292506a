// Stand-in for UniRx's ReactiveProperty<T> and its typed serializable forms (Rx work done by System.Reactive).
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx
{
    // A value that notifies its changes; equal values are skipped, and a new subscriber gets the current value first.
    [Serializable]
    public class ReactiveProperty<T> : IObservable<T>
    {
        [SerializeField]
        private T value;

        [NonSerialized]
        private Subject<T> changed;

        public ReactiveProperty()
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            // Equal values never notify here, and unlike UniRx there is no SetValueAndForceNotify
            // to push one anyway.
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                this.value = value;
                if (changed != null)
                {
                    changed.OnNext(value);
                }
            }
        }

        /// <summary>
        /// There is no Dispose here, unlike UniRx, so subscribers are never sent OnCompleted.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (changed == null)
            {
                changed = new Subject<T>();
            }
            IDisposable subscription = changed.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public override string ToString()
        {
            return value == null ? "null" : value.ToString();
        }
    }

    [Serializable]
    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty()
        {
        }

        public BoolReactiveProperty(bool initialValue) : base(initialValue)
        {
        }
    }

    [Serializable]
    public class StringReactiveProperty : ReactiveProperty<string>
    {
        public StringReactiveProperty()
        {
        }

        public StringReactiveProperty(string initialValue) : base(initialValue)
        {
        }
    }
}
