/*
 * Defines an exception with no extra data; its constructors only forward message and inner
 * exception to Exception.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.ReportEngine.Exceptions
{


   [Serializable]
   public class PackageReadingException : Exception
   {
      public PackageReadingException()
      {
      }

      public PackageReadingException(string message) : base(message)
      {
      }

      public PackageReadingException(string message, Exception innerException) : base(message, innerException)
      {
      }

      /// <summary>
      /// Rebuilds the exception during deserialization, as the Serializable attribute requires.
      /// </summary>
      protected PackageReadingException(SerializationInfo info, StreamingContext context) : base(info, context)
      {
      }
   }


}
