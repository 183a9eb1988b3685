using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LormeNix.Foundation.Utilities
{
	public static partial class StringHelper
	{
		/// <summary>
		/// A name that none of the existing names repeats: the name itself when it is free, else
		/// the name with the lowest free number, "Name (1)", "Name (2)", … A number the name already
		/// ends with is replaced, so a copy of "Name (1)" is "Name (2)".
		/// </summary>
		public static string GenerateIncrementalName(string name, IEnumerable<string> existingNames, bool ignoreCase)
		{
			if (existingNames == null) throw new ArgumentNullException(nameof(existingNames));
			name = name ?? string.Empty;
			var taken = new HashSet<string>(existingNames.Where(n => n != null), ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
			if (!taken.Contains(name))
			{
				return name;
			}

			string baseName = Regex.Replace(name, @" \(\d+\)$", string.Empty);
			for (int number = 1; ; number++)
			{
				string candidate = string.Format("{0} ({1})", baseName, number);
				if (!taken.Contains(candidate))
				{
					return candidate;
				}
			}
		}
	}
}
