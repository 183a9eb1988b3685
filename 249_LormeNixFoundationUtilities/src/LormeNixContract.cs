using System;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// Checks a caller's precondition: a false condition throws the named exception with the message.
    /// </summary>
    public static class LormeNixContract
    {
        public static void Requires<TException>(bool condition, string message) where TException : Exception
        {
            if (!condition)
                throw (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
