/*
 * Provides an exception that carries a message and an optional wrapped cause.
 */
using System;

namespace Daldaren.Geometry
{
	public class GeometryException : System.Exception
	{
		/// <summary>
		/// Delegates with a null inner exception.
		/// </summary>
		public GeometryException(string message) : this(message, null)
		{
		}

		public GeometryException(string message, System.Exception innerException) : base(message, innerException)
		{
		}
	}
}
