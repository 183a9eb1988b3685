/*
 * Turns enum ids of one enum type into display text. The id's name is looked up in a named
 * resource in the enum's own assembly, application name tokens are filled in, and the text is
 * aliased unless the id is exempt. Results are cached per id. InitializeAliasedStrings swaps in
 * the alias table, sorted key list, name settings and culture, and clears that cache, so it must
 * run before any lookup that needs aliasing. AutoAlias wraps never-alias phrases and already
 * aliased spans in << >> markers, replaces whole words from the longest key to the shortest, then
 * strips the markers. HasSuspiciousAlias is a separate check that reports strings whose aliasing
 * looks doubtful.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Infrastructure.Resources.Strings
{
	public partial class AliasedStrings<TEnum>
		: AliasedStrings
		where TEnum : IComparable, IFormattable, IConvertible
	{
		/// <summary>
		/// Base name of the resources, handed to ResourceManager together with the enum's assembly.
		/// </summary>
		readonly string resourceName;
		readonly ResourceManager resourceManager;

		/// <summary>
		/// With this constructor, no id is exempt from aliasing or from the suspicious check.
		/// </summary>
		public AliasedStrings(string resourceName)
			: this(new TEnum[] { }, new TEnum[] { }, resourceName)
		{
		}

		/// <summary>
		/// Cache of finished text per id; it is also the lock object guarding both this cache and
		/// the four settings fields below.
		/// </summary>
		private readonly Dictionary<TEnum, string> stringCollection = new Dictionary<TEnum, string>();
		/// <summary>
		/// Ids whose text is returned without aliasing; only the keys are consulted.
		/// </summary>
		private readonly Dictionary<TEnum, TEnum> doNotAliasTable = new Dictionary<TEnum, TEnum>();
		/// <summary>
		/// Ids that HasSuspiciousAlias never reports.
		/// </summary>
		private readonly Hashtable notSuspiciousTable = new Hashtable();

		public AliasedStrings(TEnum[] doNotAlias, TEnum[] notSuspicious, string resourceName)
		{
			// TEnum's constraints also admit types such as int, so the enum check has to happen at
			// run time.
			if (!EnumType.IsEnum)
			{
				throw new Exception("Invalid type used in TypedStrings construction");
			}

			// Add throws on a repeated id, so a duplicate in either array makes construction fail.
			foreach (TEnum id in doNotAlias)
				this.doNotAliasTable.Add(id, id);

			foreach (TEnum id in notSuspicious)
				this.notSuspiciousTable.Add(id, id);

			this.resourceName = resourceName;
			// Must follow the assignment above, since GetResourceManager reads resourceName.
			this.resourceManager = GetResourceManager();
		}

		internal override string Text(Enum id)
		{
			// Unboxing through object: an Enum of another type throws InvalidCastException here,
			// outside the try, which is why the facade compares EnumType before calling.
			TEnum typedId = (TEnum)(object)id;
			// The cache is read and filled under the lock, so two threads don't both build the same
			// entry and a concurrent clear cannot interleave with a lookup.
			lock (this.stringCollection)
			{
				if (!this.stringCollection.ContainsKey(typedId))
				{
					try
					{
						// look it up in the resource file.
                        this.stringCollection[typedId] = GetAliasedText(typedId, this.resourceManager, this._aliasTable, this._sortedAliasList, this._applicationSettings, this._culture);
					}
					catch (Exception exp)
					{
						// Any failure is cached as "!!!", so the id is not retried until
						// InitializeAliasedStrings clears the cache.
						Debug.WriteLine(exp.ToString());
                        
                        // Upon Failure add a fail "!!!" mark.  
						this.stringCollection[typedId] = "!!!";
					}
				}
				return this.stringCollection[typedId];
			}
		}
        /// <summary>
        /// Settings from the last InitializeAliasedStrings call; they are null until then, and they
        /// are read and written only under the stringCollection lock.
        /// </summary>
        CultureInfo _culture = null;
        Hashtable _aliasTable = null;
        List<string> _sortedAliasList = null;
        ApplicationNameSettings _applicationSettings = null;
        
        /// <summary>
        /// Used for the enum check in the constructor, to find the resource assembly, and by
        /// Strings and the facade to match keys and name providers.
        /// </summary>
        internal override Type EnumType
        {
            get 
            {
                return typeof(TEnum);
            }
        }


        /// <summary>
        /// Clearing under the same lock as Text means no text built with the old settings survives
        /// the switch.
        /// </summary>
        internal override void InitializeAliasedStrings(Hashtable aliasTable, List<string> sortedAliasList, ApplicationNameSettings applicationSettings, CultureInfo culture)
        {
            lock (this.stringCollection)
            {
                stringCollection.Clear();
                this._culture = culture;
                this._aliasTable = aliasTable;
                this._sortedAliasList = sortedAliasList;
                this._applicationSettings = applicationSettings;
            }
        }
		/// <summary>
		/// Resources are read from the assembly that declares TEnum, not from the one declaring
		/// this class.
		/// </summary>
		private ResourceManager GetResourceManager()
		{
			Assembly containingAssembly = this.EnumType.Assembly;
			return new ResourceManager(this.resourceName, containingAssembly);
		}

		/// <summary>
		/// The resource key is id.ToString(), which is the member name for a defined value;
		/// ResourceManager.GetString returns null when the key is missing.
		/// </summary>
		static string TextFromResourceFile(ResourceManager resourceMgr, TEnum id, CultureInfo culture)
		{
			return resourceMgr.GetString(id.ToString(), culture);
		}
        
		/// <summary>
		/// this method is intentionally not static because it depends on the private members of this class to determine
		/// the doNotAliasTable and resource file to use.
		/// </summary>
		private string GetAliasedText(TEnum id, ResourceManager resourceMgr, Hashtable aliasTable, List<string> sortedAliasList, ApplicationNameSettings applicationSettings, CultureInfo culture)
		{
            // The resource is read with the culture passed to InitializeAliasedStrings, or the
            // thread's current culture when none was given.
            string text = AliasedStrings<TEnum>.TextFromResourceFile(resourceMgr, id, culture ?? Thread.CurrentThread.CurrentCulture);

            // Names are inserted before aliasing, so the inserted names are themselves subject to
            // aliasing; a null resource text makes InsertApplicationNames throw, and Text caches
            // that as the failure mark.
            if (applicationSettings != null)
                text = applicationSettings.InsertApplicationNames(text);

			// Exempt ids return here, before bracket removal, so any << >> in their resource text
			// stays.
			if (this.doNotAliasTable.ContainsKey(id))
				return text;

			return AutoAlias(text, id, aliasTable, sortedAliasList);
		}


		/// <summary>
		/// Worked example: text "End Stud and Stud" with aliases End Stud→Jamb and Stud→Post. The
		/// longer key goes first, giving "&lt;&lt;Jamb&gt;&gt; and Stud". The Stud pass skips the
		/// bracketed span and gives "&lt;&lt;Jamb&gt;&gt; and &lt;&lt;Post&gt;&gt;". Removing the
		/// brackets yields "Jamb and Post". Taking Stud first would give "End &lt;&lt;Post&gt;&gt;
		/// and &lt;&lt;Post&gt;&gt;", and End Stud would never match.
		/// </summary>
		public string AutoAlias(string text, TEnum id, Hashtable aliasTable, List<string> sortedAliasList)
		{
			// With no aliases, only the markers are stripped; RemoveBrackets passes null and empty
			// text through unchanged.
			if (aliasTable.Count == 0)
				return AliasingUtility.RemoveBrackets(text);
			// This hook is empty and virtual here, so it has an effect only where a derived class
			// overrides it.
			ValidateTextAliasing(id, text, aliasTable);

			string s = text;

			try
			{
				if (text != null)
				{
					// Longest aliases come first.
					foreach (string key in sortedAliasList)
					{
						string value = aliasTable[key] as string;

						// Keys mapped to themselves, and keys not present in any letter case, are
						// skipped.
						if (value != key && s.IndexOf(key, StringComparison.InvariantCultureIgnoreCase) > -1)
						{
							// see if it matches one of our ignore strings:
							foreach (string neverAliasStr in AliasingUtility.NeverAliasTable.Keys)
							{
								if (s.Contains(neverAliasStr))
								{
									string temp = AliasingUtility.ReplaceIgnoringBrackets(s, neverAliasStr, neverAliasStr, false);
									if (s != temp)
										s = temp;
								}
							}

							// Smart replacement matches whole words, allowing one trailing 's',
							// and wraps the value in markers so that shorter keys later in the
							// loop cannot re-alias it.
							string temp2 = AliasingUtility.ReplaceIgnoringBrackets(s, key, value, true);
							if (s != temp2)
							{
								s = temp2;
							}

						}
					}

					// remove all "<<" and ">>" because those are not needed on our screen aliases or engineers output
					s = AliasingUtility.RemoveBrackets(s);
				}
			}
			catch (Exception exp)
			{
				// One level of wrapping is removed: when an inner exception is present, it is
				// thrown in place of the outer one.
				if (exp.InnerException == null)
					throw;
				throw exp.InnerException;
			}

			return s;
		}


		// get a set of lumber yard products or job parameters that overlap/intersect with the string in the string table (these are our alias vocabulary)
		// and report the suspicious ones.
		protected bool HasSuspiciousAlias(string str, TEnum id, Hashtable libList, out string reasons)
		{
			reasons = "";

			bool suspiciousAliases = true;

			// Exempt ids, and strings that are themselves an alias key (as given or with trailing
			// 's' characters trimmed), are never suspicious.
			if (this.notSuspiciousTable.ContainsKey(id) || libList.ContainsKey(str) || libList.ContainsKey(AliasingUtility.Singular(str)))
				suspiciousAliases = false;
			else
			{
                try
                {
                    // remove all bracket substrings
                    string noBracketString = str;
                    // Every << >> span is cut out; the markers are two characters long, hence the
                    // +2 offsets. For example, with "a <<b>> c": open is 2, close is 5, and
                    // Remove(2, 5) leaves "a  c". An unclosed << is stepped over.
                    int open = noBracketString.IndexOf(AliasingUtility.OpenBracket);
                    while (open > -1)
                    {
                        int close = noBracketString.IndexOf(AliasingUtility.CloseBracket, open + 2);
                        if (close > -1)
                        {
                            noBracketString = noBracketString.Remove(open, close + 2 - open);
                            open = noBracketString.IndexOf(AliasingUtility.OpenBracket, open);
                        }
                        else if (open + 2 < noBracketString.Length)
                        {
                            open = noBracketString.IndexOf(AliasingUtility.OpenBracket, open + 2);
                        }
                        else
                        {
                            open = -1;
                        }
                    }

                    // now get information.
                    // Suspicious strings are strings that include other code.
                    string lowerStr = noBracketString.ToLower();
                    // Each table entry is matched against the lower-cased text.
                    foreach (string suspiciousStr in AliasingUtility.SuspiciousSubstringTable)
                        if (lowerStr.Contains(suspiciousStr))
                            reasons = reasons + "Contains suspicious substring " + suspiciousStr + "\n";

                    // split it with the words and start looking for combinations:
                    string[] splitElements = noBracketString.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    int elementcount = splitElements.Length;
                    string[] aliasesUsed;

                    bool containsAlias = AliasingUtility.ContainsAlias(noBracketString, libList, out aliasesUsed);
                    // Two or three words containing an alias count as suspicious; one word, or
                    // four or more, do not.
                    if (elementcount > 1 && elementcount < 4 && containsAlias)
                    {
                        reasons = reasons + "A few words containing aliases:";
                        foreach (string aliasUsed in aliasesUsed)
                            reasons = reasons + " \"" + aliasUsed + "\"";
                        reasons = reasons + "\n";
                    }

                    string[] shortAliases;
                    // aliasesUsed comes from ContainsAlias above, so only aliases already found in
                    // the text are checked.
                    if (AliasingUtility.AliasesInLongerWord(noBracketString, aliasesUsed, out shortAliases))
                    {
                        reasons = reasons + "Aliases:";
                        foreach (string aliasUsed in shortAliases)
                            reasons = reasons + "  " + aliasUsed;
                        reasons = reasons + " are part of a longer word\n";
                    }
                    // The string is suspicious exactly when at least one reason was recorded.
                    suspiciousAliases = reasons != "";

                }
                catch (Exception exp)
                {
                    if (exp.InnerException == null)
                        throw;
                    throw exp.InnerException;
                }
			}

			return suspiciousAliases;
		}

		protected virtual void ValidateTextAliasing(TEnum id, string text, Hashtable libList)
		{
		}
	}
}
