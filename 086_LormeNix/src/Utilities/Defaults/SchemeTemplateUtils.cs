using LormeNix.JobManSettings;

namespace LormeNix.Utilities.Defaults
{
	/// <summary>
	/// A couple simple utility functions for managing a scheme template used by the settings management UI.
	/// </summary>
	public class SchemeTemplateUtils
    {
		#region Methods

		/// <summary>
		/// Sets the all schemes to custom.
		/// </summary>
		/// <param name="schemeTemplate">The scheme template.</param>
		public static void SetAllSchemesToCustom(SchemeTemplate schemeTemplate)
		{
			SetAllSchemesToString(schemeTemplate, EngineeringSettingsManager.CustomSettingsSchemeName);
		}

		private static void SetAllSchemesToString(SchemeTemplate schemeTemplate, string value)
		{
			// Cleared first, so entries for scheme types no longer listed do not survive and each
			// listed type is added once.
			schemeTemplate.AllSchemes.Clear();

			var schemes = JobDefaultsSchemeTypeMapper.AllJobSchemeTypes;
			for(int i = 0; i < schemes.Count; i++)
			{
				// Every job scheme type gets the same value. SetAllSchemesToCustom passes "<Custom
				// Settings>".
				schemeTemplate.AllSchemes.Add(schemes[i], value);
			}
		}

		#endregion Methods
	}
}
