/*
 * Gives report items read access to the report's parameters, settings, output language and output
 * units. The constructor captures all of these from the Report once, substituting default language
 * and units where the report has none. Setting names merge the shared setting pool with the
 * report's local definitions; a local setting whose name also exists in the pool is exposed with a
 * "Local:" prefix. Each value lookup first resolves a definition, then a runtime value, then falls
 * back to the definition's default. The typed getters convert with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Constants ;
using System.Collections;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class ReportEnvironmentService : IReportEnvironmentService
	{
		#region Private Members
		/// <summary>
		/// Prefix that forces a setting name to resolve against the report's local definitions,
		/// skipping the shared pool.
		/// </summary>
		const string _localPrefix = "Local:";
		Report _report ;
		Language _outputLanguage;
		UnitsSet _outputUnitsSet;
		/// <summary>
		/// The list is taken from databivation and updated upon change
		/// </summary>
		List<ReportParameter> _usedReportParameters;
		/// <summary>
		/// The dicitonary is taken from report settings and updated upon change
		/// </summary>
		RuntimeReportSettings _reportSettingValues;

		/// <summary>
		/// The dicitonary is taken from report definition and updated upon change
		/// The data supplied to service is used for run time string representation of the setting
		/// Settings could originate from 3 different places: Shared setting pool, report xml, rdd.file, databoundetc.
		/// Basically the service provide single connecting point for settings retrieval
		/// </summary>
		ReportSettingDefinitions _reportSettingDefinitions ;
		Dictionary<string, ReportSettingDefinition> _sharedSettingDefinitions ;

		#endregion
		#region Constructors
		public ReportEnvironmentService(Report report)
		{
			SetReportRequirements(report);
		}

		#endregion
		#region IReportEnvironmentService Members

		public UnitsSet OutputUnitsSet
		{
			get { return _outputUnitsSet; }
		}

		public Language OutputLanguage
		{
			get { return _outputLanguage; }
		}

		public int ReportParametersCount
		{
			// Zero when runtime parameter values were not available at construction, since the
			// list is then null.
			get { return  _usedReportParameters!=null? _usedReportParameters.Count : 0;}
		}

		public System.Collections.IList AvailableReportParameterNames
		{
			get 
			{ 
				List<string> list = new List<string>();
				if (_usedReportParameters !=null)
				{
					foreach(ReportParameter rp in _usedReportParameters)
					{
						list.Add(rp.Name.Nm);
					}
				}
				return new ReadOnlyCollection<string>(list);
			}
		}
		public object GetParameterValue(string name)
		{
			ReportParameter rp = FindReportParameterByName(name);
			if (rp == null)
				throw new ArgumentException (string.Format(CultureInfo.InvariantCulture,  EngineResourceHelper.GetResourceString("DataProvider_ParameterDoesNotExist"), name));
			return rp.GetRuntimeValue(_report);
		}

		public string GetParameterValueAsString(string name)
		{
			object val = GetParameterValue(name);
			return val !=null ? val.ToString() : String.Empty;
		}
		public T GetParameterValueAsType<T>(string name)
		{
			return (T) System.Convert.ChangeType(GetParameterValue(name), typeof(T), CultureInfo.InvariantCulture);
		}
		public T GetParameterValueAsType<T>(string name, T defaultValue)
		{
			try
			{
				// Only FormatException and InvalidCastException map to the default. A null value
				// converted to a value type throws InvalidCastException and so yields the default,
				// while an unknown name still throws ArgumentException.
				return (T) System.Convert.ChangeType(GetParameterValue(name), typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException) { return defaultValue;}
			catch (InvalidCastException) { return defaultValue; }
		}

		public int ReportSettingsCount
		{
			get 
			{
				// A local setting sharing a name with a shared one is counted twice, matching the
				// two entries AvailableReportSettingNames returns for it.
				int whole = _sharedSettingDefinitions.Count;
				if (_reportSettingDefinitions != null)
					whole += _reportSettingDefinitions.Count;

				return whole;
			}
		}

		public IList AvailableReportSettingNames
		{
			get
			{
				List<string> names = new List<string>(ReportSettingsCount);
				foreach (ReportSettingDefinition def in _sharedSettingDefinitions.Values)
				{
					names.Add(def.Name);
				}

				if (_reportSettingDefinitions != null)
				{
					foreach (ReportSettingDefinition def in _reportSettingDefinitions)
					{
						if (_sharedSettingDefinitions.ContainsKey(def.Name))
						{
							// Example: shared "Currency" and local "Currency" give the names
							// "Currency" and "Local:Currency", so both stay addressable.
							names.Add(_localPrefix + def.Name);
						}
						else
						{
							names.Add(def.Name);
						}
					}
				}



				return new ReadOnlyCollection<string>(names);
			}
		}

		public object GetSettingValue(string name)
		{
			ReportSettingDefinition rsd = FindReportSettingDefinitionByName(name);
			// A definition is required; without one no runtime value is looked up.
			if (rsd == null)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataProvider_SettingDoesNotExist"), name));

			object retVal = null;
			RuntimeReportSetting rs = FindReportSettingByName(name);
			if (rs != null)
				retVal = CriSettingsHelper.EvalSettingValue(rs , rsd);
			else if (!string.IsNullOrEmpty(rsd.DefaultValue))
				retVal = CriSettingsHelper.EvalSettingValue(rsd.DefaultValue, rsd.ValueType);

			return retVal;
		
		}

		public string GetSettingValueAsString(string name)
		{
			object val = GetSettingValue(name);
			return val != null ? val.ToString() : String.Empty;
		}
		public T GetSettingValueAsType<T>(string name)
		{
			return (T)System.Convert.ChangeType(GetSettingValue(name), typeof(T), CultureInfo.InvariantCulture);
		}
		public T GetSettingValueAsType<T>(string name, T defaultValue)
		{
			try
			{
				return (T)System.Convert.ChangeType(GetSettingValue(name), typeof(T), CultureInfo.InvariantCulture);
			}
			catch (FormatException) { return defaultValue; }
			catch (InvalidCastException) { return defaultValue; }
		}
		#endregion

		#region Internal Interface
		/// <summary>
		/// After this, shared setting values are no longer read from the report, and parameter
		/// values are evaluated against a null report.
		/// </summary>
		public void DetachFromReport()
		{
			_report = null ;
		}
		internal void UpdateReportSettings(RuntimeReportSettings reportSettings)
		{
			_reportSettingValues = reportSettings;
		}
		#endregion
		#region Private Helper Methods
		private void SetReportRequirements(Report report)
		{
			_report = report;
			// using RuntimeParameterValue we identify the case in which we are server run time.
			// during design time the report definition will contain all parameters and will be enough
			if (report.RuntimeParameterValuesAvailable)
				_usedReportParameters = report.ReportDefinition.RequiredParameters ;
			else
				_usedReportParameters = null;

			_reportSettingValues = report.ReportSettings;
			if (report.ReportDefinition.ExSections != null)
				_reportSettingDefinitions = report.ReportDefinition.ExSections.ReportSettingDefinitions;
			

			_outputLanguage = report.OutputLanguage;
			if (_outputLanguage == null)
				_outputLanguage = LocalizationManager.LoadDefaultLanguage();

			_outputUnitsSet = report.OutputUnitsSet;
			// The units set that carries the default id is replaced by the loaded default output
			// units set, the same as a missing one.
			if (_outputUnitsSet == null || _outputUnitsSet.Id == UnitsConstants.DefaultId)
				_outputUnitsSet = UnitsManager.LoadDefaultOutputUnitsSet();

			// The shared pool is loaded once here, so ReportSettingsCount and the name lookups can
			// use the dictionary without null checks.
			_sharedSettingDefinitions = ReportingDataProvider.GetAllSharedSettings(false);

		}

		private ReportParameter FindReportParameterByName(string name)
		{
			if (_usedReportParameters != null)
			{
				foreach (ReportParameter param in _usedReportParameters)
				{
					if (param.Name.Nm == name)
						return param;
				}
			}
			return null;
		}

		private ReportSettingDefinition FindReportSettingDefinitionByName(string name)
		{
			// A prefixed name skips the shared pool; an unprefixed name tries the pool first and
			// only then the local definitions.
			if (name.StartsWith(_localPrefix))
			{
				name = name.Substring(_localPrefix.Length);
			}
			else
			{
				ReportSettingDefinition ret;
				if (_sharedSettingDefinitions.TryGetValue(name, out ret))
				{
					return ret;
				}
			}

			if (_reportSettingDefinitions != null)
			{
				if (_reportSettingDefinitions.Items.Contains(name))
					return _reportSettingDefinitions.Items[name] as ReportSettingDefinition;
			}


			return null;
		}

		private RuntimeReportSetting FindReportSettingByName(string name)
		{
			if (name.StartsWith(_localPrefix))
			{
				name = name.Substring(_localPrefix.Length);
			}
			else
			{
				RuntimeReportSetting ret;

				// Shared values come from the report by the definition's shared id; if that finds
				// nothing, or the service is detached, the search falls through to the runtime
				// settings by plain name.
				if (_report != null)
				{
					ReportSettingDefinition def;
					if (_sharedSettingDefinitions.TryGetValue(name, out def))
					{
						if (_report.TryGetSharedSettingValue(def.SharedSettingDefinitionId.Value, out ret))
						{
							return ret;
						}
					}
				}
				
			}

			if (_reportSettingValues != null)
			{
				foreach (RuntimeReportSetting setting in _reportSettingValues.Settings)
				{
					if (setting.Name == name)
						return setting;
				}
			}
			return null;
		}

		#endregion
	}
}
