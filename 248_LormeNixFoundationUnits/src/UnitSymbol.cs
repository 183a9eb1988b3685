/*
 * Holds a unit's abbreviation, optional symbol and measurement unit, and precomputes the strings a
 * parser accepts for that unit. The constructor replaces "$" with the current culture's currency
 * symbol. It then collects the abbreviation, the symbol when non-empty and the caller's extra
 * strings, and adds plain-digit spellings of superscript powers. GetDisplayString chooses between
 * the abbreviation and the symbol for output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Foundation.Units
{
	public sealed class UnitSymbol<TMeasurementUnit> : IUnitSymbol
		where TMeasurementUnit : struct, IComparable
	{
		private readonly string _symbol;
		private readonly string _abbreviation;
		private readonly TMeasurementUnit _measurementUnit;
		private readonly string[] _validInputStrings;

		internal UnitSymbol(TMeasurementUnit measurementUnit, string abbreviation, string symbol, IEnumerable<string> optionalValidInputStrings)
		{
			if (abbreviation == null)
			{
				throw new ArgumentNullException("abbreviation");
			}
			if (optionalValidInputStrings == null)
			{
				throw new ArgumentNullException("optionalValidInputStrings");
			}

			// The culture is read once, at construction, so later culture changes do not alter the
			// stored strings.
			_abbreviation = !abbreviation.Contains("$") ? abbreviation : abbreviation.Replace("$", CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);
			_symbol = !symbol.Contains("$") ? symbol : symbol.Replace("$", CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol);
			_measurementUnit = measurementUnit;

			List<string> validInputStrings = new List<string>();
			validInputStrings.Add(_abbreviation);
			if (!string.IsNullOrEmpty(_symbol))
			{
				validInputStrings.Add(_symbol);
			}
			validInputStrings.AddRange(optionalValidInputStrings);

			// Add variants where superscript digits are written as plain digits
			for (int i = validInputStrings.Count, j = 0; j < i; j++)
			{
				string inputString = validInputStrings[j];
				for (int k = 0; k < _additionalMappings.GetLength(0); k++)
				{
					if (inputString.Contains(_additionalMappings[k, 0]))
					{
						validInputStrings.Add(inputString.Replace(_additionalMappings[k, 0], _additionalMappings[k, 1]));
					}
				}
			}

			_validInputStrings = validInputStrings.ToArray();
		}

		public TMeasurementUnit MeasurementUnit
		{
			get
			{
				return _measurementUnit;
			}
		}

		Enum IUnitSymbol.MeasurementUnit
		{
			get
			{
				// The value is boxed, and as Enum yields null when TMeasurementUnit is a struct
				// that is not an enum.
				return _measurementUnit as Enum;
			}
		}

		public IEnumerable<string> ValidInputStrings
		{
			get
			{
				return _validInputStrings;
			}
		}

		public string GetDisplayString(UnitSymbolFormat format)
		{
			switch (format)
			{
				case UnitSymbolFormat.Symbol:
					if (string.IsNullOrEmpty(_symbol))
					{
						return _abbreviation;
					}
					return _symbol;
				case UnitSymbolFormat.TrimUnderlineCharacters:
					// This removes underscores from the symbol, or from the abbreviation when
					// there is no symbol.
					return GetDisplayString(UnitSymbolFormat.Symbol).Replace("_", string.Empty);
				default:
					return _abbreviation;
			}
		}

		/// <summary>
		/// Each row pairs a superscript digit with its plain digit; GetLength(0) is the row count,
		/// 3.
		/// </summary>
		private static string[,] _additionalMappings = new string[,]{ { "²", "2" }, { "³", "3" }, { "⁴", "4" } };
	}
}
