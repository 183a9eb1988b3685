/*
 * Acts as its own format provider, so string.Format hands each argument to Format, which can
 * change the case of the text.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;

	/// <summary>
	/// Provides case formatting for format strings, useful for calculating resource key strings: "{0:L}{1:U}{2:L}" produces "[value][TYPE][value]".
	/// </summary>
	public class ResourceKeyFormatter : IFormatProvider, ICustomFormatter
	{
		private static ResourceKeyFormatter _instance;

		private ResourceKeyFormatter()
		{
		}

		public static ResourceKeyFormatter Instance
		{
			get
			{
				// The instance is created lazily without a lock; the class holds no state, so any
				// instance made by a concurrent first call behaves the same.
				if (_instance == null)
					_instance = new ResourceKeyFormatter();
				return _instance;
			}
		}

		#region IFormatProvider Members
		public object GetFormat(Type formatType)
		{
			if (formatType == typeof (ICustomFormatter))
				return this;

			return null;
		}
		#endregion

		#region ICustomFormatter Members
		public string Format(string format, object arg, IFormatProvider formatProvider)
		{
			// Every argument is turned into text with ToString, so numeric or date specifiers such
			// as "N2" have no effect.
			string value = arg.ToString();

			if (format != null)
			{
				// Specifiers are upper-cased first, so "u" and "l" work as well; any other
				// specifier returns the plain text.
				format = format.ToUpperInvariant();
				switch(format)
				{
					case "U":	// Upper case
						return value.ToUpperInvariant();
					case "L":	// Lower case
						return value.ToLowerInvariant();
				}
			}
			return value;
		}
		#endregion
	}
}
