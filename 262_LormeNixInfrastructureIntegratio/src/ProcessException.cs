/*
 * Exception that ProcessManager and ProcessWrapper throw when starting or messaging a process
 * fails.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Infrastructure.Integration
{
   [Serializable]
   public sealed class ProcessException : Exception
   {
      #region Construction

      public ProcessException()
      {
      }

      public ProcessException(string message)
         : base(message)
      {
      }

      public ProcessException(string message, Exception innerException)
         : base(message, innerException)
      {
      }

      /// <summary>
      /// The serialization constructor lets instances be rebuilt when the exception is
      /// deserialized.
      /// </summary>
      private ProcessException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }

      #endregion
   }
}
