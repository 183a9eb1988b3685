using System;

namespace LormeNix.Infrastructure.BC
{
	/// <summary>
	/// Custom guid attribute on an enum. THis should be used only for the small guid generation
	/// </summary>
	[AttributeUsage(AttributeTargets.Enum, AllowMultiple = false)]
	public sealed class CustomGuidAttribute : Attribute
	{
		#region Private data members

		private Guid _customGuid;

		#endregion Private data members

		/// <summary>
		/// Gets the custom guid.
		/// </summary>
		/// <value>The custom guid.</value>
		public Guid CustomGuid
		{
			get { return _customGuid; }
		}

		/// <summary>
		/// Create a new instance of this attribute
		/// </summary>
		/// <param name="guidString"></param>
		public CustomGuidAttribute(string guidString)
		{
			// Throws FormatException if guidString is not a valid guid, and ArgumentNullException
			// if it is null. A bad literal fails the first time the attribute is read.
			_customGuid = new Guid(guidString);
		}
	}
}
