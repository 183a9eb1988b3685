/*
 * Exception raised when a design item cannot be created; the last constructor lets the
 * serializable type be deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.Reporting.DesignerModel
{
	[Serializable]
	public class DesignItemCreationException : Exception
	{
		public DesignItemCreationException()
			: base()
		{
		}

		public DesignItemCreationException(string message)
			: base (message)
		{
		}

		public DesignItemCreationException(string message, Exception innerException)
			: base (message, innerException)
		{
		}

		public DesignItemCreationException(SerializationInfo info, StreamingContext context)
			: base (info, context)
		{
		}
	}
}
