/*
 * Stores one PropertyValuesBlock as the user-scoped setting UISetting through
 * ReportingSettingsProvider; the name given to the constructor is the settings key, so each name
 * keeps its own saved block.
 */
namespace LormeNix.Reporting.Controls.WindowStates
{
	using System.Configuration;
	using LormeNix.Reporting.Helper;

	[SettingsProvider(typeof(ReportingSettingsProvider))]
	public class PersistentWindowPropertySettings : ApplicationSettingsBase
	{
		[UserScopedSetting()]
		public PropertyValuesBlock UISetting
		{
			get
			{
				return (PropertyValuesBlock)this["UISetting"];
			}
			set
			{
				this["UISetting"] = value;
			}
		}

		internal PersistentWindowPropertySettings(string name)
			: base(name)
		{
		}
	}
}
