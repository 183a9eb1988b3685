using System.Collections.Generic;
using System;
using System.Xml;
using System.Windows.Media;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataCollation;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{


	public static class CriSettingsHelper
	{
		// Provides a mapping from enum value to framework type for data validation.
		static public Type SystemTypeFromSettingValueType(SettingValueType valueType)
		{
			switch (valueType)
			{
				default:
				case SettingValueType.DataProvider:
					return typeof(object);
				case SettingValueType.String:
					return typeof(string);
				case SettingValueType.Boolean:
					return typeof(bool);
				case SettingValueType.Integer:
					return typeof(int);
				case SettingValueType.Real:
					return typeof(double);
				case SettingValueType.Color:
					return typeof(Color);
				case SettingValueType.Length:
					return typeof(double);
				case SettingValueType.DateTime:
					return typeof(DateTime);
			};
		}

		// Determines if the given setting value data is appropriate for the given setting value type
		static public bool IsValidDataForType(string value, SettingValueType type)
		{
			if(type == SettingValueType.DataProvider)
				return true;

			if(value == null)
				return false;

			if(type == SettingValueType.Color)
			{
				return IsValidColor(value);
			}
			if(type == SettingValueType.Length)
			{
				try
				{
					UnitsManager.ConvertLengthString(value, Guid.Empty);
					return true;
				}
				catch
				{
					return false;
				}
			}

			if(type == SettingValueType.Font)
			{
				return IsValidFontName(value) || value == string.Empty;
			}

			if(type == SettingValueType.RSize)
			{
				string error;
				return RSize.IsValidSize(value, out error) || value == string.Empty;
			}

			// Allow an empty value for DateTime values
			// Used for MinDateValue and MaxDateValue of ReportParameters
			if(type == SettingValueType.DateTime && value == string.Empty)
				return true;

			try
			{
				Convert.ChangeType(value, SystemTypeFromSettingValueType(type), System.Globalization.CultureInfo.CurrentUICulture);
				return true;
			}
			catch
			{
				return false;
			}
		}

		// Converts a RuntimeReportSetting to the actual value represented
		public static object EvalSettingValue(RuntimeReportSetting setting, ReportSettingDefinition settingDefinition)
		{
			if(settingDefinition.ValueType == SettingValueType.DataProvider)
			{
				IDataProviderReportSettingMergeable dataProviderSetting = settingDefinition.DataProviderSetting as IDataProviderReportSettingMergeable;
				if(dataProviderSetting != null && setting.IsMergeable && (setting.MergeableValues != null && setting.MergeableValues.Count > 0))
				{
					return dataProviderSetting.GetMergedValue(setting.MergeableValues, setting.Value);
				}
			}
			
			return EvalSettingValue(setting.Value, settingDefinition.ValueType);
		}

		// Converts a RuntimeCriSettingValue to the actual value represented
		public static object EvalSettingValue(RuntimeCriSettingValue settingValue, CriSettingDefinition criSettingDefinition)
		{
			if(criSettingDefinition.ValueType == SettingValueType.DataProvider)
			{
				IDataProviderReportSettingMergeable dataProviderSetting = criSettingDefinition.DataProviderSetting as IDataProviderReportSettingMergeable;
				if(dataProviderSetting != null && settingValue.IsMergeable && (settingValue.MergeableValues != null && settingValue.MergeableValues.Count > 0))
				{
					return dataProviderSetting.GetMergedValue(settingValue.MergeableValues, settingValue.Value);
				}
			}

			return EvalSettingValue(settingValue.Value, criSettingDefinition.ValueType);
		}

		// Converts a string/SettingValueType pair to a native type.  It successfuly converts
		//  anything and throws no exceptions
		static public object EvalSettingValue(string value, SettingValueType type)
		{
			switch (type)
			{
				default:
				case SettingValueType.String:
					return value;

				case SettingValueType.Boolean:
					bool boolValue;
					return bool.TryParse(value, out boolValue) ? boolValue : false;

				case SettingValueType.Integer:
					int intValue;
					return int.TryParse(value, out intValue) ? intValue : 0;
					
				case SettingValueType.Real:
					double doubleValue;
					return double.TryParse(value, out doubleValue) ? doubleValue : 0.0;
					
				case SettingValueType.Color:
					return IsValidColor(value) ? (Color)ColorConverter.ConvertFromString(value) : Colors.Transparent;

				case SettingValueType.Length:
					double units;
					if (double.TryParse(value, out units))
						return units;
					try
					{
						return UnitsManager.ConvertLengthString(value, Guid.Empty);
					}
					catch
					{
						return 0.0;
					}

				case SettingValueType.Font:
					return IsValidFontName(value) ? (object)value : "Arial";

				case SettingValueType.RSize:
					string err;
					return RSize.IsValidSize(value, out err) ? (object)value : RSize.Format(0.0, RSizeUnit.Points);

				case SettingValueType.DateTime:
					DateTime time;
					return DateTime.TryParse(value, out time) ? (object)time : DateTime.MinValue;

				case SettingValueType.DataProvider:
					return value;
			}
		}

		// Allows you to navigate the dictionary without knowing if it is present
		static public object GetSettingValue(string key, Dictionary<string, object> settings, List<CriSettingDefinition> settingDefinitions)
		{
			if (settings != null && settings.ContainsKey(key))
			{
				return settings[key];
			}
			else
			{
				foreach(CriSettingDefinition def in settingDefinitions)
				{
					if (def.Name == key)
					{
						return (EvalSettingValue(def.DefaultValue, def.ValueType));
					}
				}
			}
			return null;
		}

		// compares two CRI setting definitions to establish if they reside in the same group or not, and if they do, what their alphabetical position is
		public static readonly IComparer<CriSettingDefinition> CompareDefinitionsByGroupAndName = new CriSettingDefinitionComparer();

		class CriSettingDefinitionComparer : Comparer<CriSettingDefinition>
		{
			public override int Compare(CriSettingDefinition lhs, CriSettingDefinition rhs)
			{
				int groupComparison = lhs.Group.CompareTo(rhs.Group);

				if (groupComparison == 0)
				{
					return lhs.Name.CompareTo(rhs.Name);
				}

				return groupComparison;
			}
		}

		public static bool IsValidColor(string value)
		{
			return ValuePersistenceHelper.IsValidColor(value);
		}

		public static bool IsValidFontName(string value)
		{
			return ValuePersistenceHelper.IsValidFontName(value);
		}

		/// <summary>
		/// Provides a settings collection. This collects the setting values that are provided for the
		/// setting definitions of the settings manager.
		/// </summary>
		/// <param name="settingsManager">The settings manager to get setting definitions from.</param>
		/// <param name="settingValues">The xml node store representing the runtime setting values.</param>
		/// <returns>The settings collection.</returns> 
		public static Dictionary<string, object> ProcessSettingValues(ICriSettingsManager settingsManager, RuntimeCriSetting settingValues)
		{
			Dictionary<string, object> settings = new Dictionary<string, object>();

			// get the static list of setting definitions
			List<CriSettingDefinition> settingDefinitions = settingsManager.GetSettingDefinitions();

			if (settingValues != null)
			{
				foreach (CriSettingDefinition settingDefinition in settingDefinitions)
				{
					RuntimeCriSettingValue settingValue = settingValues[settingDefinition.Name];
					if (settingValue != null)
					{
						// A setting is provided by the report definition.
						// We can associate the setting value with the setting definition.

						settings.Add(settingDefinition.Name, EvalSettingValue(settingValue, settingDefinition));
					}
				}
			}

			return settings;
		}

		public static void ApplyProcessingCommandSettings(ProcessingCommand command, string settingValuesXml)
		{
			ICriSettingsManager settingsManager = command as ICriSettingsManager;

			if (settingsManager != null)
			{
				RuntimeCriSetting criSettings;

				// Interpret the setting-related components of the ProcessingCommand.
				if (string.IsNullOrWhiteSpace(settingValuesXml))
				{
					// There are no setting values.
					criSettings = null;
				}
				else
				{
					// There is a setting values xml document.

					// Parse into a useful xml node collection.
					XmlDocument settingValuesNodeStore = new XmlDocument();
					settingValuesNodeStore.XmlResolver = null;

					settingValuesNodeStore.LoadXml(settingValuesXml);

					// Create a new setting data store using the root node of the document.
					criSettings = new RuntimeCriSetting(settingValuesNodeStore.DocumentElement);
				}

				// Extract setting values using definitions from the setting manager with overrides provided through settings data store.
				var settings = ProcessSettingValues(settingsManager, criSettings);

				// Apply settings to the setting manager's in memory cache.
				settingsManager.ApplySettings(settings);
			}
		}
	}
}
