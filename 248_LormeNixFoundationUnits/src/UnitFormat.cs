using System;

namespace LormeNix.Foundation.Units
{
	/// <summary>
	/// Defines a format to apply to a unit of measure.
	/// </summary>
	public sealed class UnitFormat
	{
		private readonly string _id;
		private readonly string _formatString;
		private readonly IUnitFormatProvider _formatProvider;
		private readonly int _hashCode;

		/// <summary>
		/// Constructs a new unit format.
		/// </summary>
		/// <param name="id">An identifier for this format.</param>
		/// <param name="formatString">A format string, to be processed by the format formatProvider.</param>
		/// <param name="formatProvider">A reference to the format formatProvider that will use the formatString value.</param>
		internal UnitFormat(string id, string formatString, IUnitFormatProvider formatProvider)
		{
			if (string.IsNullOrWhiteSpace(id))
				throw new ArgumentNullException("id");
			if (string.IsNullOrWhiteSpace(formatString))
				throw new ArgumentNullException("formatString");

			_id = id;
			_formatProvider = formatProvider ?? throw new ArgumentNullException("formatProvider");
			_formatString = formatString;

			// Generate a hash code
			_hashCode = _formatProvider.GetHashCode();
			// Combines provider and format string as hash * 33 ^ stringHash, with the shift and
			// add done before the XOR; it must agree with Equals, which uses the same provider and
			// string comparer.
			_hashCode = (_hashCode << 5) + _hashCode ^ formatProvider.FormatStringEqualityComparer.GetHashCode(_formatString);
		}

		/// <summary>
		/// Gets an identifier for this unit format.
		/// </summary>
		public string Id
		{
			get { return _id; }
		}

		/// <summary>
		/// Gets the format string.
		/// </summary>
		public string FormatString
		{
			get { return _formatString; }
		}

		/// <summary>
		/// Gets the format formatProvider.
		/// </summary>
		public IUnitFormatProvider FormatProvider
		{
			get { return _formatProvider; }
		}

		/// <summary>
		/// Compares this unit format with another.
		/// </summary>
		/// <param name="obj">The other object to compare with.</param>
		/// <returns>True, if the objects are equal.</returns>
		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;

			var otherFormat = obj as UnitFormat;
			if (otherFormat != null)
			{
				// Providers are compared by reference, and the format strings by the provider's
				// own comparer; the id is ignored, so formats with different ids can be equal.
				return _formatProvider == otherFormat._formatProvider && _formatProvider.FormatStringEqualityComparer.Equals(_formatString, otherFormat._formatString);
			}
			return false;
		}

		/// <summary>
		/// Gets a hashcode representing unique attributes of this format.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode()
		{
			return _hashCode;
		}
	}
}
