using System;
using System.Linq;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	/// <summary>
	/// Accepts format strings of the form "(fmt1)(fmt2)(fmt3)" and chooses one based on the
	/// magnitude of the value.
	/// </summary>
	public class CompoundFISUnitFormatter : FISUnitFormatter
	{
		public override bool TryParse(string valueString, MeasurementType measurementType, string formatString, out object value, out Enum measurementUnit)
		{
			// Each sub-format is tried in order, and the first that parses wins.
			foreach (string format in GetFormatStrings(formatString))
			{
				if (base.TryParse(valueString, measurementType, format, out value, out measurementUnit))
				{
					return true;
				}
			}
			value = null;
			measurementUnit = MeasurementType.Length;
			return false;
		}

		protected override string Format(string format, double arg, IUnitFormatHint hint)
		{
			string[] formatStrings = GetFormatStrings(format);
			int index;

			// The argument is in feet. With three formats, 0.05 ft is 0.6 in, which is under 1, so
			// the third format is used. With 0.5 ft it is 6 in, so the second format is used. With
			// 2 ft the first format is used.
			if (Math.Abs(arg * 12 /* IN_PER_FT */) < 1 && formatStrings.Length > 2)
			{
				// When a third format is present and the value is less than an inch, we want
				// to use that third format.

				index = 2;
			}
			else if (Math.Abs(arg) < 1 && formatStrings.Length > 1)
			{
				// In the case that we have two formats, one for feet/inches and one for inches/xyz, we want
				// to use the inches/xyz format.

				index = 1;
			}
			else
			{
				index = 0;
			}

			return base.Format(formatStrings[index], arg, hint);
		}

		/// <summary>
		/// Only top-level parenthesised groups count; nested parentheses stay inside their part.
		/// Empty groups are dropped. If no group is found, the whole string is returned as a single
		/// format.
		/// </summary>
		private string[] GetFormatStrings(string compoundFormatString)
		{
			// Simple case: there is no compound - just use what we have

			if (!compoundFormatString.StartsWith("("))
			{
				return new string[] { compoundFormatString };
			}

			// Complicated case: split up the format string

			List<string> formatStrings = new List<string>();

			int startIndex = 0;
			int parenDepth = 0;

			for (int endIndex = 0; endIndex < compoundFormatString.Length; endIndex++)
			{
				switch (compoundFormatString[endIndex])
				{
					case '(':
						if (parenDepth == 0)
						{
							startIndex = endIndex;
						}
						parenDepth++;
						break;
					case ')':
						parenDepth--;
						if (parenDepth == 0)
						{
							string part = compoundFormatString.Substring(startIndex + 1, endIndex - startIndex - 1);
							if (part != string.Empty)
							{
								formatStrings.Add(part);
							}
						}
						break;
				}
			}

			if (formatStrings.Count > 0)
			{
				return formatStrings.ToArray();
			}
			else
			{
				return new string[] { compoundFormatString };
			}
		}
	}
}
