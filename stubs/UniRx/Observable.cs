// Stand-in for UniRx's Observable operators and UnityUI extensions (OnClickAsObservable, OnValueChangedAsObservable,
// SubscribeToText, TakeUntilDestroy), built on System.Reactive.
//
// Subscribe(Action<T>) comes from System.Reactive's System.ObservableExtensions. A second Subscribe in namespace UniRx
// would be ambiguous with it in files that say both `using System;` and `using UniRx;`, so the one extension is made
// visible to the whole assembly instead; a file with only `using UniRx;` sees it as well.
global using static System.ObservableExtensions;

using System;
using System.Reactive;
using System.Reactive.Disposables;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public static class Observable
    {
        // Completes the sequence when the component's GameObject is destroyed.
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            if (target == null)
            {
                return System.Reactive.Linq.Observable.Empty<T>();
            }
            ObservableDestroyTrigger trigger = target.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = target.gameObject.AddComponent<ObservableDestroyTrigger>();
            }
            // The check on each value also ends it when the object went without OnDestroy (EngineHost.Reset).
            IObservable<T> untilDestroyed = System.Reactive.Linq.Observable.TakeUntil(source, trigger.OnDestroyAsObservable());
            return System.Reactive.Linq.Observable.TakeWhile(untilDestroyed, _ => target != null);
        }
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return System.Reactive.Linq.Observable.Create<Unit>(observer =>
            {
                UnityAction handler = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(handler);
                return Disposable.Create(() => button.onClick.RemoveListener(handler));
            });
        }

        // Sends the current isOn first, then every change.
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return System.Reactive.Linq.Observable.Create<bool>(observer =>
            {
                observer.OnNext(toggle.isOn);
                UnityAction<bool> handler = observer.OnNext;
                toggle.onValueChanged.AddListener(handler);
                return Disposable.Create(() => toggle.onValueChanged.RemoveListener(handler));
            });
        }

        public static IDisposable SubscribeToText(this IObservable<string> source, Text text)
        {
            return source.Subscribe(value =>
            {
                if (text != null)
                {
                    text.text = value;
                }
            });
        }
    }
}
