/*
 * Loads load case templates and load-set-dependent description phrases from an INI-like text file,
 * where ';' starts a comment and '[' starts a section. ReadLoadCaseDependentDescriptions scans
 * only the [LoadDependentDescriptions] section, collecting consecutive phraseN lines and a
 * separators line, and files each phrase under the load set number after its '^'.
 * ReadLoadCaseTemplates makes one LoadCaseTemplate per [loadcase...] section and fills it from
 * key=value lines through ReadLoadCaseTemplateSubItems. The two readers open the file
 * independently. Clone and Copy duplicate the description data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Analogs.Analysis;
using LormeNix.Defaults;

namespace LormeNix.Loading
{
	/// <summary>
	/// LoadCaseTemplateList derives from a list of LoadCaseTemplate Items
	/// </summary>
	[Serializable]
	public class LoadCaseTemplateList : ExtendedList<LoadCaseTemplate>, ICloneable
	{
		#region Private Members
		/// <summary>
		/// Holds the value text of the separators line with its quotes removed; it stays empty when
		/// the file has no such line.
		/// </summary>
		private string _DescriptionSeparators;
		/// <summary>
		/// Phrases grouped by load set, each list in file order; only load set numbers below 14 are
		/// stored.
		/// </summary>
		private Dictionary<LoadSetEnum, List<string>> _LoadDependentDescriptions;
		#endregion Private Members
		#region Constructors
		public LoadCaseTemplateList()
		{
			_DescriptionSeparators = "";
			_LoadDependentDescriptions = new Dictionary<LoadSetEnum, List<string>>();
		}

		#endregion Constructors
		#region Properties


		/// <summary>
		/// Encapsulates the member variable that holds the description separators read from the load case file.
		/// </summary>
		public string DescriptionSeparators
		{
			set
			{
				_DescriptionSeparators = value;
			}
			get
			{
				return _DescriptionSeparators;
			}
		}


		/// <summary>
		/// Encapsulates the member variable that is the set of descriptions associated with load sets.
		/// </summary>
		/// <remarks>
		/// Each load set is associated with a list of string descriptions, kept in the order they are read.
		/// </remarks>
		public Dictionary<LoadSetEnum, List<string>> LoadDependentDescriptions
		{
			set
			{
				_LoadDependentDescriptions = value;
			}
			get
			{
				return _LoadDependentDescriptions;
			}
		}
		#endregion Properties
		#region Methods
		/// <summary>
		/// Reads the load case templates.
		/// </summary>
		/// <param name="lcFileName">Name of the lc file.</param>
		public void ReadLoadCaseTemplates(string lcFileName)
		{
			// Placeholder so the variable is never null. It is not added to the list, and lines
			// before the first loadcase header are skipped anyway.
			LoadCaseTemplate currentTemplate = new LoadCaseTemplate();
			using (var sr = new StreamReader(lcFileName))
			{
				string line;
				bool loadCaseSection = false;
				while ((line = sr.ReadLine()) != null)
				{
					// Leading whitespace is removed so that indented comments and headers are
					// still recognized by their first character.
					line = line.TrimStart();
					if (!string.IsNullOrEmpty(line))
					{
						switch (line[0])
						{
							case ';':
								continue;
							case '[':
								// Any other bracketed header, such as [LoadDependentDescriptions],
								// ends the current load case section; matching is
								// case-insensitive.
								loadCaseSection = line.ToLower().StartsWith("[loadcase");
								if (loadCaseSection)
								{
									currentTemplate = new LoadCaseTemplate();
									// All digits in the header are joined, so "[LoadCase12]" gives
									// 12 and "[LoadCase 1a2]" also gives 12. A header with no
									// digits makes Convert.ToInt32 throw FormatException.
									string charValue = new string(line.ToCharArray().Where(c => Char.IsDigit(c)).ToArray());
									currentTemplate.LCNo = System.Convert.ToInt32(charValue);
                                    // The serial number defaults to the case number and is
                                    // replaced if a serialno line follows in the same section.
                                    currentTemplate.iSerialNo = currentTemplate.LCNo;
									// The template is added at once, so later key lines change the
									// object that is already in the list.
									Add(currentTemplate);
								}
								break;
							default:
								if (loadCaseSection)
									ReadLoadCaseTemplateSubItems(line, currentTemplate);
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads the load case template sub items.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="template">The _template.</param>
		private static void ReadLoadCaseTemplateSubItems(string line, LoadCaseTemplate template)
		{
			char[] delimiters = new[] { '=', ';' };
			// Splitting on both '=' and ';' drops a trailing comment: 'Description = "Dead" ;
			// note' gives key "description" and value "Dead". A value that itself holds '=' or ';'
			// is cut at that character.
			string[] splitLine = line.Split(delimiters);
			// Lines with neither delimiter are ignored.
			if (splitLine.Length > 1)
			{
				splitLine[0] = splitLine[0].ToLower().Trim();
				splitLine[1] = splitLine[1].Replace("\"", string.Empty).Trim();
				// A key of exactly "description" sets Name. Any longer key starting with it, such
				// as description1, clears Name and appends to Descriptions, so a plain description
				// followed by numbered ones ends with an empty Name.
				if (splitLine[0].StartsWith("description"))
				{
					if (splitLine[0] == "description")
						template.Name = splitLine[1];
					else
					{
						template.Name = "";
						template.Descriptions.Add(splitLine[1]);
					}
					return;
				}
				if (splitLine[0] == "checktype")
				{
					template.CheckType = GetCheckTypeEnumForLoading(splitLine[1]);
					return;
				}
				if (splitLine[0] == "dominload")
				{
					// Integer keys use Convert.ToInt32, which throws on empty or non-numeric
					// values and aborts the whole read.
					template.DominLoad = Convert.ToInt32(splitLine[1]);
					return;
				}
				if (splitLine[0] == "serialno")
				{
					template.iSerialNo = Convert.ToInt32(splitLine[1]);
					return;
				}
				if (splitLine[0] == "altlccode")
				{
					template.iAltLCcode = Convert.ToInt32(splitLine[1]);
					return;
				}
				if (splitLine[0] == "seed")
				{
					// Only a value starting with T or t sets bSeed; any other value leaves it
					// unchanged rather than setting it to false.
					if (splitLine[1].StartsWith("T") || splitLine[1].StartsWith("t"))
						template.bSeed = true;
					return;
				}
				// Every key starting with lcfact adds one factor row, in file order.
				if (splitLine[0].StartsWith("lcfact"))
				{
					char[] lcfactDelimiters = new[] { ',', ' ' };
					// Commas and spaces both separate factors and empty pieces are dropped, so
					// "1.0, 1.6,,0.5" yields 1.0, 1.6 and 0.5.
					string[] stringLoadFactors = splitLine[1].Split(lcfactDelimiters);
					stringLoadFactors = Array.FindAll(stringLoadFactors, s => !string.IsNullOrEmpty(s));

					if (stringLoadFactors.Length > 0)
					{
						// Each row has a fixed 34 slots: missing or unparseable entries become 0,
						// and entries past the 34th are ignored. Values are parsed as float under
						// the current culture, so 1.6 is stored as the nearest float widened to
						// double.
						double[] _loadFactors = new double[34];
						for (int i = 0; i < 34; i++)
						{
							if (i < stringLoadFactors.Length)
							{
								float aFactor;
								if (float.TryParse(stringLoadFactors[i], out aFactor))
									_loadFactors[i] = aFactor;
								else
								{
									_loadFactors[i] = 0.0;
								}
							}
							else
								_loadFactors[i] = 0.0;
						}
						template.LCFactVec.Add(_loadFactors);
					}
					return;
				}
				// Keys not matched above fall through and are ignored.
				if (splitLine[0] == "testson")
				{
					// All whitespace is removed, so "A, B" is stored as "A,B".
					splitLine[1] = new string(splitLine[1].Where((c) => { return (!char.IsWhiteSpace(c)); }).ToArray());
					template.TestsOn = splitLine[1];
				}
			}
		}

		/// <summary>
		/// Reads the load case dependent descriptions.
		/// </summary>
		/// <param name="lcFileName">Name of the lc file.</param>
		public void ReadLoadCaseDependentDescriptions(string lcFileName)
		{
			string loadDependentSeperators = "";
			List<string> loadDependentTokens = new List<string>(4);
			using (var sr = new StreamReader(lcFileName))
			{
				bool dependentSection = false;
				string line;
				int currentIndex = 0;
				// Set to false at the first header after the description section, which ends the
				// loop on the next condition check.
				bool foundToken = true;

				// Phrases must be numbered consecutively from phrase0. A phraseN line is taken
				// only while N is the next expected index, so a gap or an out-of-order line stops
				// all later phrases from matching.
				string currentPhraseTag = string.Concat("phrase", currentIndex);
				while (((line = sr.ReadLine()) != null) && foundToken)
				{
					line = line.TrimStart();
					if (!string.IsNullOrEmpty(line))
					{
						switch (line[0])
						{
							case ';':
								continue;
							case '[':
								if (!dependentSection)
									dependentSection = line.ToLower().StartsWith("[loaddependentdescriptions]");
								else
									foundToken = false;
								break;
							default:
								if (dependentSection)
								{
									if (line.ToLower().StartsWith(currentPhraseTag))
									{
										loadDependentTokens.Add(line);
										currentIndex++;
										currentPhraseTag = string.Concat("phrase", currentIndex);
									}
									else if (line.ToLower().StartsWith("separators"))
										loadDependentSeperators = line;
								}
								break;
						}
					}
				}
			}

			char[] delimiters = new[] { '=', ';' };
			foreach (var aToken in loadDependentTokens)
			{
				string[] splitLine = aToken.Split(delimiters);
				if (splitLine.Length > 1)
				{
					splitLine[1] = splitLine[1].Replace("\"", string.Empty).Trim();
					// The value is split on '^' into phrase text and load set number: 'phrase0 =
					// "Snow^4"' gives "Snow" under load set 4. Values without '^' are skipped, and
					// a non-integer number makes Convert.ToInt32 throw.
					string[] phraseSplit = splitLine[1].Split(new[] { '^' });
					if (phraseSplit.Length > 1)
						BuildLoadCaseDependentEntry(phraseSplit[0], Convert.ToInt32(phraseSplit[1]));
				}
			}

			if (!string.IsNullOrEmpty(loadDependentSeperators))
			{
				// Uses the same split as the phrases, so any text after ';' on the separators line
				// is dropped.
				string[] splitLine = loadDependentSeperators.Split(delimiters);
				splitLine[1] = splitLine[1].Replace("\"", string.Empty).Trim();
				DescriptionSeparators = splitLine[1];
			}
		}

		/// <summary>
		/// Builds the load case dependent entry.
		/// </summary>
		/// <param name="aLoadCaseDependentDescription">A load case dependent description.</param>
		/// <param name="loadSet">The load set.</param>
		private void BuildLoadCaseDependentEntry(string aLoadCaseDependentDescription, int loadSet)
		{
			LoadSetEnum lsLoadSet = (LoadSetEnum)loadSet;
			// Load set numbers of 14 or more are dropped; repeated numbers append to the same list
			// in the order read.
			if ((int)lsLoadSet < 14)
			{
				//Group with load set...
				if (LoadDependentDescriptions.ContainsKey(lsLoadSet))
					LoadDependentDescriptions[lsLoadSet].Add(aLoadCaseDependentDescription);
				else
				{
					var template = new List<string>();
					template.Add(aLoadCaseDependentDescription);
					LoadDependentDescriptions.Add(lsLoadSet, template);
				}
			}
		}

		/// <summary>
		/// Gets the type of the check type enum for loading converts/gets the appropraite CheckTypeEnum from string.
		/// </summary>
		/// <param name="s">The s.</param>
		public static CheckTypeEnum GetCheckTypeEnumForLoading(string s)
		{
			// Empty or unknown text falls back to STRESS_AND_DEFL_CHK. Matching is
			// case-insensitive after trimming, so " Stress " gives STRESS_CHK.
			var checkType = CheckTypeEnum.STRESS_AND_DEFL_CHK;
			s = s.ToLower().Trim();
			if (!string.IsNullOrEmpty(s))
			{
				if (s == "stress")
					checkType = CheckTypeEnum.STRESS_CHK;
				else if (s == "deflection")
					checkType = CheckTypeEnum.DEFL_CHK;
				else if (s == "stress & deflection")
					checkType = CheckTypeEnum.STRESS_AND_DEFL_CHK;
				else if (s == "installation")
					checkType = CheckTypeEnum.INSTALLATION_CHK;
			}
			return checkType;
		}

		#endregion Methods
		#region ICloneable Members

		public override object Clone()
		{
			// The clone has its own list but shares the template items with the original; only
			// the description lists are copied.
			var clone = new LoadCaseTemplateList();
			clone.AddRange(this);
			clone.DescriptionSeparators = DescriptionSeparators;
			clone.LoadDependentDescriptions = new Dictionary<LoadSetEnum, List<string>>();
			foreach (LoadSetEnum key in LoadDependentDescriptions.Keys)
			{
				var cloneList = new List<string>();
				cloneList.AddRange(LoadDependentDescriptions[key]);
				clone.LoadDependentDescriptions.Add(key, cloneList);
			}

			return clone;
		}

		/// <summary>
		/// Copies only the separators and fresh copies of the phrase lists; the templates held in
		/// this list are left as they are. A null source or the same instance does nothing.
		/// </summary>
		public virtual void Copy(LoadCaseTemplateList from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			_DescriptionSeparators = from.DescriptionSeparators;
			_LoadDependentDescriptions = new Dictionary<LoadSetEnum, List<string>>();
			foreach (LoadSetEnum key in from.LoadDependentDescriptions.Keys)
			{
				var cloneList = new List<string>();
				cloneList.AddRange(from.LoadDependentDescriptions[key]);
				_LoadDependentDescriptions.Add(key, cloneList);
			}
		}

		#endregion
	}
}
