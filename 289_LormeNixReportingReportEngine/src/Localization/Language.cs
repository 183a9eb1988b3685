/*
 * Describes an output language by id, display name, description and locale. DefaultLanguage loads
 * the default language once through Connector.Current and keeps it in a static field. When no
 * connector or stored language is available, it builds a fallback from resource strings with the
 * locale "def". The static helpers classify the reserved inherit, default and localization-test
 * ids.
 */
using System;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Resources;
namespace LormeNix.Reporting.ReportEngine.Localization
{
	public class Language
	{
		private const string _defaultLanguageLocale = "def";
		private Guid _id;
		private string _locale;
		private string _displayName;
		private string _description;
		/// <summary>
		/// Shared by every caller for the life of the process; once set, it is never reloaded.
		/// </summary>
		private static Language _defaultLanguage;
		public Language(Guid id, string displayName, string description, string locale)
		{
			_id = id;
			_locale = locale;
			_displayName = displayName;
			_description = description;
		}
		public Guid Id
		{
			get => _id;
			set => _id = value;
		}
		public string Locale
		{
			get => _locale;
			set => _locale = value;
		}
		public virtual string DisplayName
		{
			get => _displayName;
			set => _displayName = value;
		}
		public string Description
		{
			get => _description;
			set => _description = value;
		}
		public static Language DefaultLanguage
		{
			get
			{
				if (_defaultLanguage == null)
				{
					IDataConnector current = Connector.Current;
					// With no current connector, the load is skipped and the built-in fallback
					// below is used.
					_defaultLanguage = current?.LoadLanguage(LanguageConstants.DefaultLanguageId);
					if (_defaultLanguage == null)
					{
						_defaultLanguage = new Language(LanguageConstants.DefaultLanguageId, EngineResourceHelper.GetResourceString("InternalDefaultLanguage_DisplayName"), EngineResourceHelper.GetResourceString("InternalDefaultLanguage_Description"), "def");
					}
				}
				return _defaultLanguage;
			}
		}
		public bool IsInherit => _id == LanguageConstants.InheritLanguageId;
		public bool IsDefault => _id == LanguageConstants.DefaultLanguageId;
		public bool IsLocalizationTest => _id == LanguageConstants.LocalizationTestLanguageId;
		public static Language LoadLanguageOrDefault(Guid id)
		{
			// Unlike DefaultLanguage, this calls Connector.Current without a null check, so it
			// needs a current connector; an unknown id falls back to DefaultLanguage.
			Language language = Connector.Current.LoadLanguage(id);
			if (language == null)
			{
				language = DefaultLanguage;
			}
			return language;
		}

		public static bool IsTranslatableLanguage(Guid languageId)
		{
			// Returns true only for ids that are none of the inherit, default and
			// localization-test ids.
			if (!(languageId == LanguageConstants.InheritLanguageId) && !(languageId == LanguageConstants.DefaultLanguageId))
			{
				return languageId != LanguageConstants.LocalizationTestLanguageId;
			}
			return false;
		}
	}
}
