/*
 * Attaches an abbreviation and a symbol to one enum field; the one-argument form sets the symbol
 * to an empty string, and both values are stored as passed.
 */
using System;

namespace LormeNix.Foundation.Units
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public sealed class UnitSymbolAttribute : Attribute
	{
		private readonly string _abbreviation;
		private readonly string _symbol;

		public UnitSymbolAttribute(string abbreviation, string symbol)
		{
			_abbreviation = abbreviation;
			_symbol = symbol;
		}

		public UnitSymbolAttribute(string abbreviation) : this(abbreviation, string.Empty)
		{
		}

		public string Abbreviation
		{
			get { return _abbreviation; }
		}

		public string Symbol
		{
			get { return _symbol; }
		}
	}
}
