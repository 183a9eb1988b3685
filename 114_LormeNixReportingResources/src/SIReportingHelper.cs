/*
 * Maps references to the SI variants of five LormeNix.Reporting assemblies onto the matching suite
 * assemblies. This covers plain assembly names, assembly-qualified type names (including generic
 * arguments), XAML clr-namespace declarations and pack URIs. All fix-ups share one static
 * dictionary keyed by SI name. A type name is rewritten only when the suite assembly actually
 * contains that type, which is checked by loading the assembly. The string fix-ups use regexes
 * that capture the text around the assembly name and put the suite name between the captures.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace LormeNix.Reporting.Resources
{
	public static class SIReportingHelper
	{
		// Suite assemblies
		private const string _resourcesSuiteAssemblyName = "LormeNix.Reporting.Resources";
		private const string _businessEntitiesSuiteAssemblyName = "LormeNix.Reporting.BusinessEntities";
		private const string _businessManagersSuiteAssemblyName = "LormeNix.Reporting.BusinessManagers";
		private const string _controlsSuiteAssemblyName = "LormeNix.Reporting.Controls";
		private const string _viewSuiteAssemblyName = "LormeNix.Reporting.View";
		// SI assemblies
		private const string _resourcesSIAssemblyName = "LormeNix.Reporting.ResourcesSI";
		private const string _businessEntitiesSIAssemblyName = "LormeNix.Reporting.BusinessEntitiesSI";
		private const string _businessManagersSIAssemblyName = "LormeNix.Reporting.BusinessManagersSI";
		private const string _controlsSIAssemblyName = "LormeNix.Reporting.ControlsSI";
		private const string _viewSIAssemblyName = "LormeNix.Reporting.ViewSI";
		// Regex's and replacements
		private const string _genericTypeNameRegex = @".+\[\[.+\](,\[.+\])*\].+";
		/// <summary>
		/// The SI assembly name fills {0}. Group 1 is everything up to "assembly=" and group 2 is
		/// the closing quote, so only the name between them is replaced.
		/// </summary>
		private const string _xmlNamespaceRegexFormat = @"(xmlns:[A-z0-9]+=""clr-namespace:[^;]+;assembly=){0}("")";
		private const string _packUriRegexFormat = @"(pack://application:,,,/){0}(;component/.+)";
		/// <summary>
		/// Keeps both captured groups and puts the suite name between them, e.g.
		/// ...;assembly=LormeNix.Reporting.ViewSI" becomes ...;assembly=LormeNix.Reporting.View".
		/// </summary>
		private const string _regexReplacementFormat = @"$1{0}$2";

		// Define the assembly mappings
		private static Dictionary<string, string> _assemblyMappings;

		static SIReportingHelper()
		{
			_assemblyMappings = new Dictionary<string, string> 
			{
				{ _resourcesSIAssemblyName, _resourcesSuiteAssemblyName },
				{ _businessEntitiesSIAssemblyName, _businessEntitiesSuiteAssemblyName },
				{ _businessManagersSIAssemblyName, _businessManagersSuiteAssemblyName },
				{ _controlsSIAssemblyName, _controlsSuiteAssemblyName },
				{ _viewSIAssemblyName, _viewSuiteAssemblyName },
			};
		}

		/// <summary>
		/// Changes references to the LormeNix.Reporting.XXXSI assemblies to LormeNix.Reporting.XXX.
		/// </summary>
		public static string FixupAssemblyName(string assemblyName)
		{
			string si_AssemblyName;
			// The lookup is an exact, case-sensitive match; any name not in the table, suite names
			// included, is returned unchanged.
			if (_assemblyMappings.TryGetValue(assemblyName, out si_AssemblyName))
			{
				return si_AssemblyName;
			}
			return assemblyName;
		}

		public static string FixupAssemblyQualifiedTypeName(string assemblyQualifiedTypeName)
		{
			// Deal with nested type names (e.g. generic types)
			if (Regex.IsMatch(assemblyQualifiedTypeName, _genericTypeNameRegex))
			{
				assemblyQualifiedTypeName = FixupNestedAssemblyQualifiedTypeNames(assemblyQualifiedTypeName);
			}

			// Deal with the assembly/type name
			int typeNameEnd = assemblyQualifiedTypeName.LastIndexOf(']') + 1;
			string[] nameParts = assemblyQualifiedTypeName.Substring(typeNameEnd).Split(',');
			nameParts[0] = assemblyQualifiedTypeName.Substring(0, typeNameEnd) + nameParts[0];
			// A bare type name with no assembly part skips the mapping and is returned as is.
			if (nameParts.Length >= 2)
			{
				string si_AssemblyName;
				if (_assemblyMappings.TryGetValue(nameParts[1].Trim(), out si_AssemblyName))
				{
					// Nothing here catches a failed load. If the type is absent from the suite
					// assembly, the input string is returned as is.
					Assembly si_Assembly = Assembly.Load(si_AssemblyName);
					Type si_Type = si_Assembly.GetType(nameParts[0]);
					if (si_Type != null)
					{
						// The result carries the loaded type's own version, culture and key token,
						// not those of the input.
						return si_Type.AssemblyQualifiedName;
					}
				}
			}

			return assemblyQualifiedTypeName;
		}

		public static string FixupXmlNamespaceDeclarations(string xmlString)
		{
			// Do assembly-qualified names (e.g. controls)
			foreach (KeyValuePair<string, string> current in _assemblyMappings)
			{
				// Contains is only a quick pre-check. Every mapping is tried, and the regex
				// rewrites the name only where it sits in an xmlns clr-namespace declaration.
				if (xmlString.Contains(current.Key))
				{
					string namespacePattern = string.Format(_xmlNamespaceRegexFormat, current.Key);
					string namespaceReplacement = string.Format(_regexReplacementFormat, current.Value);
					xmlString = Regex.Replace(xmlString, namespacePattern, namespaceReplacement);
				}
			}

			return xmlString;
		}

		public static string FixupPackUri(string uriString)
		{
			foreach (KeyValuePair<string, string> current in _assemblyMappings)
			{
				if (uriString.Contains(current.Key))
				{
					string namespacePattern = string.Format(_packUriRegexFormat, current.Key);
					string namespaceReplacement = string.Format(_regexReplacementFormat, current.Value);
					uriString = Regex.Replace(uriString, namespacePattern, namespaceReplacement);
					// Stops after the first mapping whose name occurs in the URI, so at most one
					// mapping is ever tried, even if its regex did not match.
					break;
				}
			}
			return uriString;
		}

		private static string FixupNestedAssemblyQualifiedTypeNames(string assemblyQualifiedTypeName)
		{
			// Scans between the outermost brackets while tracking depth, collecting characters at
			// depth one or more. When the depth falls back to zero, the collected text is one
			// argument. For "G`2[[A, X],[B, Y]], Z" this yields "A, X" and "B, Y"; the comma
			// between them is at depth zero and is dropped.
			int firstOpenBracket = assemblyQualifiedTypeName.IndexOf('[');
			int lastCloseBracket = assemblyQualifiedTypeName.LastIndexOf(']');

			int bracketCount = 0;
			StringBuilder nestedTypeName = new StringBuilder();
			Dictionary<string, string> replacementDictionary = new Dictionary<string, string>();

			// Find each nested type name (between the square brackets [])
			for (int i = firstOpenBracket + 1; i < lastCloseBracket; i++)
			{
				char currentCharacter = assemblyQualifiedTypeName[i];
				switch (currentCharacter)
				{
					case '[':
					{
						if (bracketCount > 0)
						{
							nestedTypeName.Append(currentCharacter);
						}
						bracketCount++;
						break;
					}

					case ']':
					{
						bracketCount--;
						if (bracketCount == 0)
						{
							// Found the end of the nested type name, process it
							string nestedTypeSimple = nestedTypeName.ToString();
							// Repeated identical arguments are resolved only once. Each one is
							// fixed by recursing through FixupAssemblyQualifiedTypeName, so deeper
							// generic levels are handled too.
							if (!replacementDictionary.ContainsKey(nestedTypeSimple))
							{
								string nestedTypeAfix = FixupAssemblyQualifiedTypeName(nestedTypeSimple);
								replacementDictionary.Add(nestedTypeSimple, nestedTypeAfix);
							}

							nestedTypeName.Clear();
						}
						else if (bracketCount > 0)
						{
							nestedTypeName.Append(currentCharacter);
						}
						break;
					}

					default:
					{
						if (bracketCount > 0)
						{
							// We are in the middle of a nested type name, append character to our stringbuilder
							nestedTypeName.Append(currentCharacter);
						}
						break;
					}
				}
			}

			// Replace any tagged type names
			foreach (KeyValuePair<string, string> replacement in replacementDictionary)
			{
				// Only changed entries are substituted, and Replace swaps every occurrence of the
				// original text in the whole name.
				if (string.CompareOrdinal(replacement.Key, replacement.Value) != 0)
				{
					assemblyQualifiedTypeName = assemblyQualifiedTypeName.Replace(replacement.Key, replacement.Value);
				}
			}

			return assemblyQualifiedTypeName;
		}
	}
}
