/*
 * Each switch keeps the messages and a matched flag, or a non-null coroutine, and every Case
 * checks that first. So a chain such as OnType(m).Case<A>(...).Default(...) runs at most one
 * branch. Find does the type lookup for all of them.
 */
using System;
using System.Collections;

/// <summary>
/// Switches on the types of a list of messages: the first case whose types are all among the
/// messages runs, and later cases are skipped.
/// </summary>
public static class ShooterMessageHelper
{
    public static TypeSwitch OnType(params object[] objects)
    {
        return new TypeSwitch(objects);
    }

    public static TypeSwitch<R> OnType<R>(params object[] objects)
    {
        return new TypeSwitch<R>(objects);
    }

    public static CoroutineSwitch OnTypeC(params object[] objects)
    {
        return new CoroutineSwitch(objects);
    }

    /// <summary>
    /// Returns the first message of type A in array order. A null element never matches, because
    /// `is` is false for null. A null array gives false with default(A).
    /// </summary>
    internal static bool Find<A>(object[] objects, out A found)
    {
        if (objects != null)
        {
            foreach (object o in objects)
            {
                if (o is A)
                {
                    found = (A)o;
                    return true;
                }
            }
        }
        found = default(A);
        return false;
    }

    public class TypeSwitch
    {
        object[] objects;
        bool matched;

        public TypeSwitch(object[] objects)
        {
            this.objects = objects;
        }

        public TypeSwitch Case<A>(Action<A> action)
        {
            A a;
            if (!matched && Find(objects, out a))
            {
                matched = true;
                action(a);
            }
            return this;
        }

        /// <summary>
        /// Each type is looked up in the whole array on its own, so one message that is both A and
        /// B can fill both arguments.
        /// </summary>
        public TypeSwitch Case<A, B>(Action<A, B> action)
        {
            A a;
            B b;
            if (!matched && Find(objects, out a) && Find(objects, out b))
            {
                matched = true;
                action(a, b);
            }
            return this;
        }

        /// <summary>
        /// Runs only when no earlier Case matched. Because it also sets matched, any Case chained
        /// after it is skipped.
        /// </summary>
        public TypeSwitch Default(Action action)
        {
            if (!matched)
            {
                matched = true;
                action();
            }
            return this;
        }
    }

    public class TypeSwitch<R>
    {
        object[] objects;
        bool matched;
        /// <summary>
        /// Stays default(R) when neither a Case nor Default ran.
        /// </summary>
        public R result;

        public TypeSwitch(object[] objects)
        {
            this.objects = objects;
        }

        public TypeSwitch<R> Case<A>(Func<A, R> func)
        {
            A a;
            if (!matched && Find(objects, out a))
            {
                matched = true;
                result = func(a);
            }
            return this;
        }

        public TypeSwitch<R> Default(Func<R> func)
        {
            if (!matched)
            {
                matched = true;
                result = func();
            }
            return this;
        }
    }

    public class CoroutineSwitch
    {
        object[] objects;
        public IEnumerator coroutine;

        public CoroutineSwitch(object[] objects)
        {
            this.objects = objects;
        }

        /// <summary>
        /// The non-null coroutine is the only matched flag, so a func that returns null leaves
        /// later cases free to match.
        /// </summary>
        public CoroutineSwitch Case<A>(Func<A, IEnumerator> func)
        {
            A a;
            if (coroutine == null && Find(objects, out a))
            {
                coroutine = func(a);
            }
            return this;
        }
    }
}
