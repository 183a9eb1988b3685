using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Infrastructure.DAC
{
   /// <summary>
   /// This exception is thrown when we hit a DAC error while executing a transaction.
   /// </summary>
   [Serializable]
   public class DACTransactionException : Exception
   {
      /// <summary>
      /// The name of the class that had the DAC error.
      /// </summary>
      private string _className;
      /// <summary>
      /// Gets the name of the class that had the error.
      /// </summary>
      /// <value>The name of the class.</value>
      public string ClassName
      {
         get { return _className; }
      }
      /// <summary>
      /// The name of the stored procedure call that caused the exception.
      /// </summary>
      private string _procedureName;
      /// <summary>
      /// Gets the name of the stored procedure that had the error.
      /// </summary>
      /// <value>Name of the stored procedure.</value>
      public string ProcedureName
      {
         get { return _procedureName; }
      }
      /// <summary>
      /// Initializes a new instance of the <see cref="DACTransactionException"/> class.
      /// <para/>
      /// Default <see cref="Exception"/> constructor.
      /// </summary>
      public DACTransactionException()
      {
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="DACTransactionException" /> class.
      /// <para/>Standard <see cref="Exception"/> constructor.
      /// </summary>
      /// <param name="className">Name of the class.</param>
      /// <param name="procedureName">Name of the procedure.</param>
      /// <param name="message">The message.</param>
      public DACTransactionException(string className, string procedureName, string message)
         : base(message)
      {
         _className = className;
         _procedureName = procedureName;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="DACTransactionException"/> class.
      /// <para/>
      /// Standard <see cref="Exception"/> constructor.
      /// </summary>
      /// <param name="className">Name of the class.</param>
      /// <param name="procedureName">Name of the procedure.</param>
      /// <param name="message">Message.</param>
      /// <param name="innerException">Possible inner exception that caused this exception to be thrown.</param>
      public DACTransactionException(string className, string procedureName, string message, Exception innerException)
         : base(message, innerException)
      {
         _className = className;
         _procedureName = procedureName;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="DACTransactionException"/> class.
      /// <para/>Constructor needed for deserialization of exception.
      /// </summary>
      /// <param name="info">SerializationInfo</param>
      /// <param name="context">StreamingContext</param>
      protected DACTransactionException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
         // The private fields are restored by the helper, which must mirror what GetObjectData
         // writes.
         SerializationHelper.SetFields(this, info, context);
      }


      /// <summary>
      /// Gets the object data.
      /// </summary>
      /// <param name="info">SerializationInfo</param>
      /// <param name="context">StreamingContext</param>
      public override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         // The base data is written first, then the fields; the deserialization constructor reads
         // them in the same split.
         SerializationHelper.GetFieldData(this, info, context);
      }

      /// <summary>
      /// Returns a <see cref="String"/> that represents the current <see cref="Object"/>.
      /// </summary>
      /// <returns>
      /// A <see cref="String"/> that represents the current <see cref="Object"/>.
      /// </returns>
      public override string ToString()
      {
         string preExceptionText = string.Empty;
         // The prefix is added only when both names are present; with only one name, the output is
         // the base text alone.
         if (!string.IsNullOrEmpty(_className) && !string.IsNullOrEmpty(_procedureName))
         {
            preExceptionText = string.Format("{0} had an error executing the following: {1}{2}", _className, _procedureName, Environment.NewLine);
         }
         // With class "OrderDAC" and procedure "usp_Save", this gives "OrderDAC had an error
         // executing the following: usp_Save" on its own line above the base text.
         return preExceptionText + base.ToString();
      }
   }
}
