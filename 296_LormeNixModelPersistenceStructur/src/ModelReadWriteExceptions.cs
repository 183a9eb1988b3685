namespace LormeNix.ModelPersistence.Structure
{
   using System;

   /// <summary>
   /// Thrown when the model read routines encounter a problem.
   /// </summary>
   public class ModelReadException : Exception
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="ModelReadException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="innerException">The inner exception.</param>
      public ModelReadException(String message, Exception innerException) : base(message, innerException)
      {
      }
      /// <summary>
      /// Initializes a new instance of the <see cref="ModelReadException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      public ModelReadException(String message) : base(message)
      {
      }
   }
   /// <summary>
   /// Thrown when the model write routines encounter a problem.
   /// </summary>
   public class ModelWriteException : Exception
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="ModelWriteException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <param name="innerException">The inner exception.</param>
      public ModelWriteException(String message, Exception innerException) : base(message, innerException)
      {
      }
      /// <summary>
      /// Initializes a new instance of the <see cref="ModelWriteException"/> class.
      /// </summary>
      /// <param name="message">The message.</param>
      public ModelWriteException(String message) : base(message)
      {
      }
   }
}
