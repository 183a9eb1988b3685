/*
 * Holds one extra symbol string for a field; AllowMultiple lets a field carry several, each stored
 * as given, null included.
 */
using System;

namespace LormeNix.Foundation.Units
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class OptionalUnitSymbolInputAttribute : Attribute
	{
		public OptionalUnitSymbolInputAttribute(string value)
		{
			_value = value;
		}

		private string _value;
		public string Value
		{
			get { return _value; }
		}
	}
}
