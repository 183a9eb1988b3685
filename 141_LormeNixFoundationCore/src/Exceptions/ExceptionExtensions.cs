using System;

namespace LormeNix.Foundation.Core.Exceptions
{
    /// <summary>
    /// The exception helper's description of an exception, called on the exception.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static string GetExceptionDescription(this Exception exception)
        {
            return ExceptionHelper.GetExceptionDescription(exception);
        }
    }
}
