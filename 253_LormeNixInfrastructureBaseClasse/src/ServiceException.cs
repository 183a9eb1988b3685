/*
 * Exception type for service failures that falls back to a localized resource message when the
 * caller supplies none.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.BaseClasses
{
  [Serializable]
  public class ServiceException : Exception
  {
    #region -- Private static methods --

    private static string DefaultMessage { get { return Resource.Service_ExceptionMessage; } }

    #endregion

    #region -- Constructors --

    public ServiceException() : base(DefaultMessage) { }

    public ServiceException(string message) : base(message) { }

    /// <summary>
    /// Wraps the inner exception under the default message instead of using the inner exception's
    /// text.
    /// </summary>
    public ServiceException(Exception exception) : base(DefaultMessage, exception) { }

    public ServiceException(string message, Exception exception) : base(message, exception) { }

    /// <summary>
    /// Needed with [Serializable] so the exception can be rebuilt during deserialization.
    /// </summary>
    protected ServiceException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    #endregion
  }
}
