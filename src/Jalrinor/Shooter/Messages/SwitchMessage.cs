/*
 * Each Case returns this, so a handler chains cases. Every matching case runs, not only the first,
 * and a later answer overwrites an earlier result. Payloads are looked up by type through
 * ShooterMessageHelper.Find.
 */
using System;

namespace Jalrinor.Shooter.Messages
{
    /// <summary>
    /// One message being handled: each case whose key is the message's and whose payload types
    /// are among the message's payloads runs; a case with a result gives the handler's answer.
    /// </summary>
    public class SwitchMessage<TKey, T>
    {
        TKey key;
        object[] messages;
        public T result;

        public SwitchMessage(TKey key, object[] messages)
        {
            this.key = key;
            // A null payload becomes empty, so cases needing a payload never match, while cases
            // without one still run.
            this.messages = messages ?? new object[0];
        }

        bool Find<A>(out A found)
        {
            return ShooterMessageHelper.Find(messages, out found);
        }

        void Answer<R>(R value)
        {
            // An answer of another type leaves result unchanged, which is default(T) if no case
            // answered. For example, a Func<bool> case on a SwitchMessage whose T is int sets
            // nothing.
            if (value is T)
            {
                result = (T)(object)value;
            }
        }

        public SwitchMessage<TKey, T> Case(TKey key, Action action)
        {
            // The keys are compared with Equals, so an enum key matches by value.
            if (this.key.Equals(key))
            {
                action();
            }
            return this;
        }

        public SwitchMessage<TKey, T> Case<A>(TKey key, Action<A> action)
        {
            A a;
            if (this.key.Equals(key) && Find(out a))
            {
                action(a);
            }
            return this;
        }

        public SwitchMessage<TKey, T> Case<A, B>(TKey key, Action<A, B> action)
        {
            A a;
            B b;
            if (this.key.Equals(key) && Find(out a) && Find(out b))
            {
                action(a, b);
            }
            return this;
        }

        public SwitchMessage<TKey, T> Case<R>(TKey key, Func<R> func)
        {
            if (this.key.Equals(key))
            {
                Answer(func());
            }
            return this;
        }

        public SwitchMessage<TKey, T> Case<A, R>(TKey key, Func<A, R> func)
        {
            A a;
            if (this.key.Equals(key) && Find(out a))
            {
                Answer(func(a));
            }
            return this;
        }
    }
}
