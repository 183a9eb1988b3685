/*
 * Forwards ICriSettingsManager calls on top of BaseConfigurableUnitsCriProxy. The constructor
 * throws ArgumentException after the base checks if the wrapped object does not implement
 * ICriSettingsManager.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems.Proxy
{
	public abstract class BaseSettingsConfigurableUnitsCriProxy : BaseConfigurableUnitsCriProxy, ICriSettingsManager
	{
		private const string _invalidTypeMessage = "Attempting to create settings manager proxy for non settings manager CRI.";

		public BaseSettingsConfigurableUnitsCriProxy(string criClassName, ICriObjectFactory objectFactory) :
			base(criClassName, objectFactory)
		{
			if(SettingsManagerCri == null)
				throw new ArgumentException(_invalidTypeMessage);
		}

		#region ICriSettingsManager

		public string GetCriDescription()
		{
			return SettingsManagerCri.GetCriDescription();
		}

		public List<CriSettingDefinition> GetSettingDefinitions()
		{
			// The wrapped object's list is passed back as is; the proxy makes no copy.
			return SettingsManagerCri.GetSettingDefinitions();
		}

		public void ApplySettings(Dictionary<string, object> settings)
		{
			// The settings dictionary goes through unchanged and is not checked here.
			SettingsManagerCri.ApplySettings(settings);
		}
		#endregion ICriSettingsManager

		private ICriSettingsManager SettingsManagerCri
		{
			get { return _realCri as ICriSettingsManager; }
		}
	}
}
