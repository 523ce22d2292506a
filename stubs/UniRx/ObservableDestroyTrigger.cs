// Stand-in for UniRx's ObservableDestroyTrigger (namespace UniRx.Triggers): a hidden component that signals when
// its GameObject is destroyed.
using System;
using System.Reactive;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx.Triggers
{
    /// <summary>
    /// Unlike UniRx's trigger, this one has no AddDisposableOnDestroy or ForceRaiseOnDestroy.
    /// </summary>
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        [NonSerialized]
        private Subject<Unit> onDestroy;

        [NonSerialized]
        private bool destroyed;

        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (destroyed || this == null)
            {
                return System.Reactive.Linq.Observable.Return(Unit.Default);
            }
            if (onDestroy == null)
            {
                onDestroy = new Subject<Unit>();
            }
            return onDestroy;
        }

        private void OnDestroy()
        {
            destroyed = true;
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                onDestroy.OnCompleted();
            }
        }
    }
}
