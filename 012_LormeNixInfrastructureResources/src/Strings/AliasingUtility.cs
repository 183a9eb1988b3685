using System;
using System.Collections;

namespace LormeNix.Infrastructure.Resources.Strings
{
	class AliasingUtility
	{
		static Hashtable neverAliasTable;
		/// <summary>
		/// Whole phrases that aliasing must leave unchanged; AutoAlias brackets them, and
		/// ContainsAlias blanks them out before searching.
		/// </summary>
		static string[] neverAlias =
			new string[] {
				"Roof Beam", "Floor Beam", "Capping", "NumPad", "Capacity", // Microtouch Keys
				"FStudXWidth", "FlatStud.Width", "FStudYThick", "FlatStud.Thickness", "FStudZLength", "FlatStud.Length", // TrussInformation
				"FBlockXWidth", "FlatBlock.Width", "FBlockYThick", "FlatBlock.Thickness", "FBlockZLength", "FlatBlock.Length", // TrussInformation
				"StudXWidth", "Stud.Width", "StudYThick", "Stud.Thickness", "StudZLength", "Stud.Length", // TrussInformation
				"BlockXWidth", "Block.Width", "BlockYThick", "Block.Thickness", "BlockZLength", "Block.Length", // TrussInformation
				"LeftTop", "ButtAll.Top", "ButtFront", "ButtPrimary.IsValid", "ButtBack", "ButtSecondary.IsValid", //ButtCutStatus
				"Title Block", "Strongback Bracing", "joblumberwidth", "joblumberdepth", 
				"Rafter", "Rafter Chord", "Ceiling Joist", "Ceiling Joist Chord"
			};


		/// <summary>
		/// Compared against a lowercased string, so the mixed-case entries can never match.
		/// </summary>
		static internal string[] suspiciousSubstringTable =
			new string[] {
				".htm", ".mmdl", ".ofs", ".ofdata", ".exe", ".mdb", ".com", 
				"ErWaWINDOW:", "CALCRPT:"
			};

		static AliasingUtility()
		{
			neverAliasTable = new Hashtable();
			foreach (string neverAliasStr in neverAlias)
				neverAliasTable.Add(neverAliasStr, neverAliasStr);

		}

		/// <summary>
		/// Null or empty input is returned as it is.
		/// </summary>
		internal static string RemoveBrackets(string str)
		{
			if (String.IsNullOrEmpty(str))
				return str;
			string resp = str.Replace(openBracket, "");
			resp = resp.Replace(closeBracket, "");
			return resp;
		}

		/// <summary>
		/// A new array is built on every read.
		/// </summary>
		static string[] DefaultAliasTable
		{
			get
			{
				string[] defaultAliasTable = 
					new string[] { 
						"Angled End Stud", "Angled Stud", "Attached", "Backer", "Backer Block", "Beam Pocket Cap", 
						"Beam", "Bevel Sill", "Block", "Boston/Gable", "Bottom Cripple", "Bottom Plate", "Bracing",
						"Cantilevered Batten Infill", "Cantilevered Battens", "Cap", "Cavity Filler", "Corner Post",
						"Cove", "Cripple Block", "Cripple Nailer", "Cripple", "Critical Stud", "Dynamic Plies Header", 
						"Edge Stud", "End Stud", "Fabrication Type", "Field Frame", "Filler Cripple", "Filler", 
						"Filler Block", "Filler Chord", "Filler Web", "Filler Bottom Nailer", "Fire Block", "Flat Rung", "Floor Decking",
						"Floor Panel", "Follow Battens", "Gable Infill", "Header Bottom Nailer", "Header Cap", "Header Cripple", 
						"Header Plate", "Header Sill", "Header Top Nailer", "Header", "Jack Stud", "Joining Stud", "Junction Block",
						"Junction Flat Block", "Junction Flat Stud", "Junction Stud", "King Stud", "Ledger", "Loose", "Lumber", 
						"Manufactured", "Material for Cripple Nailer", "Max. Shipping Height", "Max. Truss Height", 
						"Northlight", "Outlooker", "Outlooker Infill", "Outlooker Infill Blocking", "Outlooker Set", "Outlooker Set Handle", 
						"Outlooker Supporting Fascia", "Outlooker Structural Fascia", "Outlookers", "Outrigger",
						"Outrigger Blocking", "Outriggers", "Packing Stud", "Pad", "Pitch Break Stud", "Portal", "Ripped Block", "Ripped End Stud",
						"Roof Sheathing", "Rung", "Shear Panel", "Sheathing", "Sheet Bracing", "Sill Bottom Nailer", "Sill Cripple", "Sill", 
						"Squash Block", "Strip Bracing", "Stud Tie", "Bottom Tie", "Top Tie", "Lintel Tie", "Stud Under Post", "Stud", "Studs", "Temporary Sheet Seam Nailer", 
						"Thinned Material", "Top Cripple", "Top Plate", "Trim Stud", "Trimmer Nailer", "Trimmer", "TrussSpacer", "Underpurlin",
						"Underpurlins", "Verge Sprockets", "Very Bottom Plate", "Very Top Plate", 
						"Window Sill", "Structural Fascia", "Supporting Fascia", "Wood", "Wood Wall", "Seam Nailing Stud", "End Padding", "Trapezoidal Load"
					};
				return defaultAliasTable;
			}
		}


		/// <summary>
		/// The list of aliases that we will never alias, because we often find it intersecting other aliases like "roof beam" has "beam", "CAPping" has "cap"
		/// </summary>
		internal static Hashtable NeverAliasTable
		{
			get
			{
				return neverAliasTable;
			}
		}

		/// <summary>
		/// Substrings that will alert somebody to potential alias errors or problems.  
		/// </summary>
		internal static string[] SuspiciousSubstringTable
		{
			get
			{
				return suspiciousSubstringTable;
			}
		}

		internal const string OpenBracket = openBracket;
		internal const string CloseBracket = closeBracket;

		private const string openBracket = "<<";
		private const string closeBracket = ">>";

		/// <summary>
		/// Every default term maps to itself, except "Seam Nailing Stud", which maps to "Critical
		/// Stud".
		/// </summary>
		public static Hashtable GetDefaultAliasSet()
		{
			Hashtable defaultAliasSet = new Hashtable();
			foreach (string p in DefaultAliasTable)
			{
				string r = defaultAliasSet[p] as string;
				// A repeated term would make Add throw, so only the first occurrence is added.
				if (r == null)
				{
					defaultAliasSet.Add(p, p);
					if (p == "Seam Nailing Stud")
					{
						defaultAliasSet[p] = "Critical Stud";
					}
				}
			}
			return defaultAliasSet;
		}



		/// <summary>
		/// Find the aliases contained in the string, ignoring the never alias strings.
		/// </summary>
		internal static bool ContainsAlias(string str, Hashtable libList, out string[] aliases)
		{
			bool containsAlias = false;

			ArrayList aliasesContained = new ArrayList();

			// remove the never alias strings from future consideration.
			foreach (string neverAliasStr in AliasingUtility.NeverAliasTable.Keys)
				str = str.Replace(neverAliasStr, "**");

			foreach (string key in libList.Keys)
			{
				// The match is case-sensitive and ignores word boundaries, so "Cap" is found
				// inside "Capture".
				if (str.Contains(key))
				{
					aliasesContained.Add(key);
					containsAlias = true;
				}
			}
			aliases = (string[])aliasesContained.ToArray(typeof(string));
			return containsAlias;
		}

		/// <summary>
		/// Find the aliases that are part of a longer word
		/// </summary>
		/// <param name="str">the string to search for the aliases in</param>
		/// <param name="aliases">the array of aliases to search for in the string</param>
		/// <param name="shortAliases">an array of the aliases that are part of a long word</param>
		/// <returns>whether the string contains aliases as part of a long word</returns>
		internal static bool AliasesInLongerWord(string str, string[] aliases, out string[] shortAliases)
		{
			ArrayList shortAliasesList = new ArrayList();

			try
			{
				foreach (string alias in aliases)
				{
					int result = str.IndexOf(alias);
					while (result > -1)
					{
						// Positions past either end count as a space, so a match at the start or
						// end of the string has a boundary there.
						char preChar = ' ';
						char nextChar = ' ';
						char nextNextChar = ' ';
						if (result + alias.Length < str.Length)
							nextChar = str[result + alias.Length];
						if (result + alias.Length + 1 < str.Length)
							nextNextChar = str[result + alias.Length + 1];

						if (result > 0 && result - 1 < str.Length)
							preChar = str[result - 1];

						// we need to catch thingies like "VerticalP" or "YASEYWORD"
						bool isPreAlpha = Char.IsLetterOrDigit(preChar);
						// A single trailing 's' followed by a non-letter counts as a plural, so
						// "Studs" is not flagged as "Stud" inside a longer word.
						bool is_s_end = ((nextChar == 's') && !Char.IsLetterOrDigit(nextNextChar));
						bool isPostAlpha = Char.IsLetterOrDigit(nextChar) && !is_s_end;

						if (isPreAlpha || isPostAlpha)
						{
							int start = result;
							int end = result + alias.Length - 1;
							// These loops widen the match to the whole word, so the message quotes
							// e.g. "Block" in "Blocking".
							while (start - 1 >= 0 && Char.IsLetterOrDigit(str[start - 1]))
								start--;

							while (end + 1 < str.Length && Char.IsLetterOrDigit(str[end + 1]))
								end++;
							end = Math.Min(end, str.Length - 1);

							string longerWord = str.Substring(start, end - start + 1);
							string longerWordMessage = "\"" + alias + "\" in \"" + longerWord + "\"";
							// Longer words that are themselves never-alias phrases are not
							// reported.
							if (!neverAliasTable.ContainsKey(longerWord))
								shortAliasesList.Add(longerWordMessage);
						}

						if (result + alias.Length < str.Length)
							result = str.IndexOf(alias, result + alias.Length);
						else
							result = -1;
					}
				}
			}
			catch (Exception)
			{
				throw;
			}

			shortAliases = (string[])shortAliasesList.ToArray(typeof(string));

			return shortAliases.Length != 0;
		}


		// strip the 's' off the end
		internal static string Singular(string str)
		{
			// Removes every trailing 's', not just one: "Studss" becomes "Stud".
			return str.TrimEnd(new char[] { 's' });
		}

		/// <summary>
		/// Returns the place where there is an alias that was inserted approximately where the string key was found.
		/// can be told to use key with a forced first letter case rendering
		/// </summary>
		internal static string Replacer(string str, string key, string value, bool smart)
		{
			string returnString = str;
			string newValue = value;
			// Smart mode replaces only whole-word, case-insensitive matches, allowing one trailing
			// 's'; it copies the case of the first letter of the match onto every word of the
			// alias.
			if (smart)
			{
				// if it is surrounded by a non-alphanumeric character, optionally followed by an addition 's'
				int pos = returnString.IndexOf(key, StringComparison.InvariantCultureIgnoreCase);
				while (pos >= 0)
				{
					char preChar = ' ';
					char postChar = ' ';
					char postPostChar = ' ';
					if (pos + key.Length < returnString.Length)
						postChar = returnString[pos + key.Length];
					if (pos + key.Length + 1 < returnString.Length)
						postPostChar = returnString[pos + key.Length + 1];
					if (pos > 0 && pos - 1 < returnString.Length)
						preChar = returnString[pos - 1];

					bool isPreAlphanumeric = !Char.IsLetterOrDigit(preChar);
					bool is_s_end = (postChar == 's');
					bool isPostAlphanumeric = !Char.IsLetterOrDigit(is_s_end ? postPostChar : postChar);

					if (isPreAlphanumeric && isPostAlphanumeric)
					{
						string prefix = "";
						if (pos > 0)
							prefix += returnString.Substring(0, pos);
						if (Char.IsLetter(returnString, pos))
						{
							if (Char.IsUpper(returnString, pos))
							{
								// make the firstletter capitalized
								newValue = System.Text.RegularExpressions.Regex.Replace(newValue,
														@"\b\w", (System.Text.RegularExpressions.Match match) =>
														{
															return match.Value.ToUpper();
														});
							}
							else
							{
								// make the firstletter lower case
								newValue = System.Text.RegularExpressions.Regex.Replace(newValue,
														@"\b\w", (System.Text.RegularExpressions.Match match) =>
														{
															return match.Value.ToLower();
														});
							}
						}


						// The alias is wrapped in brackets, and the search resumes after it so the
						// inserted value is never matched again.
						prefix = prefix + openBracket + newValue + closeBracket;
						int temppos = prefix.Length;
						if (pos + key.Length < returnString.Length)
							prefix += returnString.Substring(pos + key.Length);
						returnString = prefix;
						pos = temppos;
					}
					else
					{
						// After a partial-word match, the search moves on by the key length.
						pos += key.Length;
					}

					// Get it for the new string.  It was somewhere around the key itself because there
					// were the word boundaries.
					if (pos < returnString.Length)
						pos = returnString.IndexOf(key, pos, StringComparison.InvariantCultureIgnoreCase);
					else
						pos = -1;
				}
			}
			else
			{
				// just a simple alias.
				if (str.Contains(key))
					returnString = returnString.Replace(key, openBracket + newValue + closeBracket);
			}
			return returnString;
		}

		/// <summary>
		/// Applies Replacer only to text outside "&lt;&lt;...&gt;&gt;" pairs, so replacements made
		/// earlier are left as they are.
		/// </summary>
		internal static string ReplaceIgnoringBrackets(string str, string key, string value, bool smart)
		{
			string newstr = "";
			int start = 0;
			int open = str.IndexOf(openBracket);
			while (open > -1)
			{
				if (open > start)
				{
					string substr = str.Substring(start, open - start);
					newstr = newstr + AliasingUtility.Replacer(substr, key, value, smart);
				}
				start = open;
				// If a "<<" has no ">>" after it, the loop ends and the rest of the string from
				// the "<<" is aliased as plain text.
				open = str.IndexOf(closeBracket, start);
				if (open > -1)
				{
					string substr = str.Substring(start, open - start + closeBracket.Length);
					newstr = newstr + substr;
					start = open + closeBracket.Length;
					open = str.IndexOf(openBracket, open);
				}
			}
			if (start < str.Length)
			{
				string substr = str.Substring(start);
				newstr = newstr + AliasingUtility.Replacer(substr, key, value, smart);
			}
			return newstr;
		}
	}
}
