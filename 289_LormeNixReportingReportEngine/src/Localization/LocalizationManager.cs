/*
 * Chooses the text shown for report content, parameters and settings. It looks up translations in
 * dictionaries that Connector.Current fetches by locale and report or block id, and it
 * pseudo-localizes for the test language. Parameter and setting lookups normally use the report's
 * output locale. While an EnableUiLocalization token is undisposed, callers that ask for it get
 * the current UI culture instead. Shared parameters and settings are searched through the whole
 * report definition tree; other ones are searched through the owning report or its contained
 * report blocks.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Resources;
using System.Text.RegularExpressions;
using LormeNix.Reporting.SystemHelper;
namespace LormeNix.Reporting.ReportEngine.Localization
{
	public static class LocalizationManager
	{
		private struct SubstitutionPair
		{
			private char _original;
			private char _substitute;
			public SubstitutionPair(char original, char substitute)
			{
				_original = original;
				_substitute = substitute;
			}
			public char Original => _original;
			public char Substitute => _substitute;
		}
		/// <summary>
		/// Each instance raises the static counter and its disposal lowers it, so nested overrides
		/// stack and UI localization stays on while any of them is undisposed.
		/// </summary>
		private class UiLocalizationOverride : BaseDisposable
		{
			public UiLocalizationOverride()
			{
				Interlocked.Increment(ref _uiLocalizationOverrideCount);
			}
			protected override void DisposeOfManagedResources()
			{
				Interlocked.Decrement(ref _uiLocalizationOverrideCount);
			}
		}
		/// <summary>
		/// Applied in array order after vowels are doubled. No substitute character is itself an
		/// original, so replacements never chain.
		/// </summary>
		private static readonly SubstitutionPair[] _substitutionTable = new SubstitutionPair[]
		{
			new SubstitutionPair('a', 'â'),
			new SubstitutionPair('A', 'À'),
			new SubstitutionPair('c', 'ç'),
			new SubstitutionPair('C', 'Ç'),
			new SubstitutionPair('d', 'đ'),
			new SubstitutionPair('D', 'Đ'),
			new SubstitutionPair('e', 'é'),
			new SubstitutionPair('E', 'É'),
			new SubstitutionPair('i', 'í'),
			new SubstitutionPair('I', 'Í'),
			new SubstitutionPair('o', 'õ'),
			new SubstitutionPair('O', 'Õ'),
			new SubstitutionPair('n', 'ñ'),
			new SubstitutionPair('N', 'Ñ'),
			new SubstitutionPair('r', 'ř'),
			new SubstitutionPair('R', 'Ř'),
			new SubstitutionPair('s', 'ŝ'),
			new SubstitutionPair('S', 'Ŝ'),
			new SubstitutionPair('t', 'ŧ'),
			new SubstitutionPair('T', 'Ŧ'),
			new SubstitutionPair('u', 'ü'),
			new SubstitutionPair('U', 'Ü'),
			new SubstitutionPair('w', 'ŵ'),
			new SubstitutionPair('W', 'Ŵ'),
			new SubstitutionPair('y', 'ŷ'),
			new SubstitutionPair('Y', 'Ŷ')
		};
		private static int _uiLocalizationOverrideCount;
		/// <summary>
		/// Adding zero through Interlocked gives an atomic read of the counter.
		/// </summary>
		private static bool IsUiLocalizationEnabled { get => Interlocked.Add(ref _uiLocalizationOverrideCount, 0) > 0; }
		/// <summary>
		/// The test language always gets pseudo-localized text. The default language always gets
		/// the text unchanged. Any other language uses the report's dictionary entry for the key,
		/// falling back to the given text when there is no dictionary or no entry.
		/// </summary>
		internal static string ApplyLocalization(Report report, string localizationKey, string text)
		{
			if (report != null && report.OutputLanguage != null)
			{
				Guid id = report.OutputLanguage.Id;
				if (id == LanguageConstants.LocalizationTestLanguageId)
				{
					return PseudoLocalize(text);
				}
				string value;
				if (id != LanguageConstants.DefaultLanguageId
					&& report.TranslationDictionary != null
					&& report.TranslationDictionary.TryGetValue(localizationKey, out value))
				{
					return value;
				}
			}
			return text;
		}
		internal static Language LoadDefaultLanguage()
		{
			return Language.DefaultLanguage;
		}
		internal static TranslationDictionary LoadDictionaryForReport(Guid reportDefinitionId, string locale)
		{
			return Connector.Current.GetTranslationDictionary(locale, reportDefinitionId, isBlock: false);
		}
		internal static TranslationDictionary LoadDictionaryForBlock(Guid reportBlockId, string locale)
		{
			return Connector.Current.GetTranslationDictionary(locale, reportBlockId, isBlock: true);
		}
		/// <summary>
		/// Examples: context "Title" with modifier "Sub" becomes "+Sub", giving key "Title+Sub" and
		/// shared false. Modifier "-Common" gives key "Common" and shared true. A lone "+" or "-"
		/// returns false. A modifier with an empty context returns false. An empty modifier leaves
		/// key equal to context and returns true.
		/// </summary>
		internal static bool MakeKey(string context, string keyModifier, out string key, out bool shared)
		{
			key = context;
			shared = false;
			if (!string.IsNullOrEmpty(keyModifier))
			{
				if (keyModifier[0] != '+' && keyModifier[0] != '-')
				{
					keyModifier = keyModifier.Insert(0, "+");
				}
				if (keyModifier.Length == 1)
				{
					return false;
				}
				if (keyModifier[0] == '-')
				{
					key = keyModifier.Substring(1);
					shared = true;
				}
				else if (!string.IsNullOrEmpty(context))
				{
					key = key + keyModifier;
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		internal static string MakeParameterOrSettingKey(string keyFormat, params object[] args)
		{
			// Formatting is culture-invariant, then each whitespace character becomes an
			// underscore, e.g. format "{0} {1}" with "Start" and "Date" gives "Start_Date".
			return Regex.Replace(string.Format(CultureInfo.InvariantCulture, keyFormat, args), "\\s", "_");
		}
		internal static string ApplyUiBlockParameterLocalization(Guid reportBlockId, string localizationKey, string text) 
		{
			// The current UI culture name is used as the locale for the block dictionary lookup.
			TranslationDictionary translations = LoadDictionaryForBlock(reportBlockId, CultureInfo.CurrentUICulture.Name);
			if (translations != null && translations.TryGetValue(localizationKey, out string value))
			{
				return value;
			}
			return text;

		}
		internal static string ApplyParameterOrSettingLocalization(Report report, bool isReportBlock, ReportLink parent, string localizationKey, string text, bool useUiLocalization)
		{
			// The UI culture is used only when the caller asks for it and an override token is
			// active; otherwise the report's OutputLanguage, which must then be non-null, supplies
			// the locale.
			if (useUiLocalization && IsUiLocalizationEnabled)
			{
				return ApplyUiParameterOrSettingLocalization(report.ReportDefinition, isReportBlock, parent, localizationKey, text);
			}
			return ApplyParameterOrSettingLocalization(report.ReportDefinition, isReportBlock, parent, localizationKey, text, report.OutputLanguage.Locale);
		}
		internal static string ApplyUiParameterOrSettingLocalization(ReportDefn reportDefinition, bool isReportBlock, ReportLink parent, string localizationKey, string text)
		{
			return ApplyParameterOrSettingLocalization(reportDefinition, isReportBlock, parent, localizationKey, text, CultureInfo.CurrentUICulture.Name);
		}
		internal static IDisposable EnableUiLocalization()
		{
			return new UiLocalizationOverride();
		}
		/// <summary>
		/// Example: "Date" becomes "Daatee" after lowercase vowels are doubled, then "Đââŧéé" after
		/// substitution, and is returned as "[Đââŧéé]". A null input returns null.
		/// </summary>
		public static string PseudoLocalize(string source)
		{
			if (source == null)
			{
				return null;
			}
			StringBuilder builder = new StringBuilder();
			foreach (char c in source)
			{
				builder.Append(c);
				if ("aeiou".IndexOf(c) != -1)
				{
					builder.Append(c);
				}
			}
			string result = builder.ToString();
			SubstitutionPair[] array = _substitutionTable;
			for (int i = 0; i < array.Length; i++)
			{
				SubstitutionPair pair = array[i];
				result = result.Replace(pair.Original, pair.Substitute);
			}
			return "[" + result + "]";
		}
		/// <summary>
		/// A null key returns the text unchanged. Only a ReportParameter or ReportSettingDefinition
		/// can be marked shared. If the parent has no owner report, the text is returned.
		/// </summary>
		private static string ApplyParameterOrSettingLocalization(ReportDefn reportDefinition, bool isReportBlock, ReportLink parent, string localizationKey, string text, string locale)
		{
			if (localizationKey != null)
			{
				bool isShared = false;
				if (parent is ReportParameter reportParameter)
				{
					isShared = reportParameter.IsShared;
				}
				else if (parent is ReportSettingDefinition reportSettingDefinition)
				{
					isShared = reportSettingDefinition.IsShared;
				}
				if (isShared)
				{
					if (TryApplySharedParameterOrSettingLocalization(reportDefinition, isReportBlock, localizationKey, text, locale, out string localizedValue))
					{
						return localizedValue;
					}
				}
				else if (parent.OwnerReport != null)
				{
					// When the owner's first contained subreport is a report block, each contained
					// subreport's dictionary is tried in order and the first hit wins.
					if (parent.OwnerReport.ContainedSubReports.Count > 0 && parent.OwnerReport.ContainedSubReports[0].IsReportBlock)
					{
						foreach (Subreport subReport in parent.OwnerReport.ContainedSubReports)
						{
							Guid id = subReport.ReportId;
							if (TryGetTranslationDictionary(locale, id, subReport.IsReportBlock, out TranslationDictionary translations) 
								&& translations.TryGetValue(localizationKey, out string value))
							{
								return value;
							}
						}
					}
					else
					{
						Guid id = parent.OwnerReport.ReportDefinitionId;
						if (parent.OwnerReport.Subreport != null)
						{
							// This overrides the caller's isReportBlock flag with the owner's own
							// Subreport flag, or false when it has none.
							isReportBlock = parent.OwnerReport.Subreport.IsReportBlock;
						}
						else
						{
							isReportBlock = false;
						}
						if (TryGetTranslationDictionary(locale, id, isReportBlock, out TranslationDictionary translations) 
							&& translations.TryGetValue(localizationKey, out string value))
						{
							return value;
						}
					}
				}
			}
			return text;
		}
		/// <summary>
		/// Searches depth-first: this definition's dictionary first, then each contained subreport
		/// recursively. On a miss, localizedValue is set to the original text.
		/// </summary>
		private static bool TryApplySharedParameterOrSettingLocalization(ReportDefn reportDefinition, bool isReportBlock, string localizationKey, string text, string locale, out string localizedValue)
		{
			if (TryGetTranslationDictionary(locale, reportDefinition.ReportDefinitionId, isReportBlock, out TranslationDictionary translations)
				&& translations.TryGetValue(localizationKey, out localizedValue))
			{
				return true;
			}
			foreach (Subreport subReport in reportDefinition.ContainedSubReports)
			{
				if (TryApplySharedParameterOrSettingLocalization(subReport.ReportDefn, subReport.IsReportBlock, localizationKey, text, locale, out localizedValue))
				{
					return true;
				}
			}
			localizedValue = text;
			return false;
		}
		private static bool TryGetTranslationDictionary(string locale, Guid id, bool isBlock, out TranslationDictionary dictionary)
		{
			// A null dictionary means there is none for this locale and id.
			dictionary = Connector.Current.GetTranslationDictionary(locale, id, isBlock);
			return dictionary != null;
		}
	}
}
