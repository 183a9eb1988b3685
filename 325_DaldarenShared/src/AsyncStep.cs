/*
 * Wraps a step function that takes AsyncStepArgs and returns an object, and carries per-step state
 * (result, cancelled flag, title, cancel-button flag) for whatever runs the steps.
 */
using System;

namespace Daldaren.Shared
{
    public class AsyncStep
    {
        public AsyncStep(Func<AsyncStepArgs, object> func)
        {
            Function = func;
            // A step starts out not cancelled; nothing in this class sets the flag again, so
            // callers must set it.
            Cancelled = false;
        }

        public Func<AsyncStepArgs, object> Function { get; }

        public object Result { get; set; }

        public bool Cancelled { get; set; }

        public string CommandTitle { get; set; }

        public bool DisableCancelButton { get; set; }

        #region Operators

        public static implicit operator AsyncStep(Func<AsyncStepArgs, object> func)
        {
            return new AsyncStep(func);
        }

        /// <summary>
        /// Lets a void lambda be used as a step by wrapping it in a function that runs the action
        /// and then returns null, so Result stays null for such steps.
        /// </summary>
        public static implicit operator AsyncStep(Action<AsyncStepArgs> action)
        {
            return new AsyncStep(args =>
            {
                action(args);
                return null;
            });
        }

        #endregion
    }
}
