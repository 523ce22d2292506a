// Stand-in for UniRx's MessageBroker: an in-process publish/subscribe hub keyed by message type.
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace UniRx
{
    public interface IMessageBroker
    {
        void Publish<T>(T message);
        IObservable<T> Receive<T>();
    }

    /// <summary>
    /// Unlike UniRx's MessageBroker, this one is not IDisposable and has no Dispose.
    /// </summary>
    public class MessageBroker : IMessageBroker
    {
        public static readonly IMessageBroker Default = new MessageBroker();

        private readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            object subject;
            lock (subjects)
            {
                subjects.TryGetValue(typeof(T), out subject);
            }
            if (subject != null)
            {
                ((Subject<T>)subject).OnNext(message);
            }
        }

        public IObservable<T> Receive<T>()
        {
            object subject;
            lock (subjects)
            {
                if (!subjects.TryGetValue(typeof(T), out subject))
                {
                    subject = new Subject<T>();
                    subjects.Add(typeof(T), subject);
                }
            }
            return ((Subject<T>)subject).AsObservable();
        }
    }
}
