/*
 * Lets an Action<T> be called as action.Execute(value); a null action throws
 * NullReferenceException.
 */
using System;

namespace Tools
{
    public static class ActionExtensions
    {
        public static void Execute<T>(this Action<T> action, T value)
        {
            action(value);
        }
    }
}
