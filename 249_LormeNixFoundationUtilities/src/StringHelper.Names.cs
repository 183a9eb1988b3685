using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace LormeNix.Foundation.Utilities
{
	public static partial class StringHelper
	{
		private static readonly Regex _incrementSuffix = new Regex(@"^(?<name>.*) \((?<number>\d+)\)$");

		/// <summary>
		/// A name that none of the existing names is: the name itself when it is free, else the
		/// name with the next free number in brackets, "Name (2)", "Name (3)"… (a name that already
		/// ends in a number counts on from it).
		/// </summary>
		public static string GenerateIncrementalName(string name, IEnumerable<string> existingNames, bool caseSensitive)
		{
			var comparer = caseSensitive ? StringComparer.CurrentCulture : StringComparer.CurrentCultureIgnoreCase;
			var taken = new HashSet<string>(existingNames ?? Enumerable.Empty<string>(), comparer);
			if (!taken.Contains(name ?? string.Empty))
			{
				return name;
			}

			var baseName = name;
			var number = 1;
			var match = _incrementSuffix.Match(name);
			if (match.Success)
			{
				baseName = match.Groups["name"].Value;
				number = int.Parse(match.Groups["number"].Value);
			}

			string candidate;
			do
			{
				candidate = $"{baseName} ({++number})";
			}
			while (taken.Contains(candidate));
			return candidate;
		}
	}
}
