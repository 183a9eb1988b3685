/*
 * Defines an exception with no extra data; its constructors only forward message and inner
 * exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.ReportEngine.Exceptions
{


   [Serializable]
   public class ProcessingAbortException : Exception
   {
      public ProcessingAbortException()
      {
      }

      public ProcessingAbortException(string message) : base(message)
      {
      }

      public ProcessingAbortException(string message, Exception innerException) : base(message, innerException)
      {
      }

      /// <summary>
      /// Rebuilds the exception during deserialization, as the Serializable attribute requires.
      /// </summary>
      protected ProcessingAbortException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }
   }

}
