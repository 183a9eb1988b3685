using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.Helper.SettingAndParameterValueHelpers;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.Helper.Settings
{
	public class ReportDefinitionSetting : INotifyPropertyChanged, ICloneable
	{
		// Definition.
		private readonly ReportDefinitionSettingType _settingSource;
		private readonly IReportDefinitionSettingDefinition _definition;

		// Parentage.
		private ReportDefinitionSettingGroup _parent;

		// Controller.
		private ReportDefinitionSetting _controllingSetting;
		private ReportDefinitionSetting _inheritedSetting;
		private ReportDefinitionSetting _overridingSetting;

		// State.
		private string _value;
		private bool _isValid;
		private bool _isInitialised;

		// Access.

		public ReportDefinitionSettingType Source
		{
			get { return _settingSource; }
		}

		public IReportDefinitionSettingDefinition Definition
		{
			get { return _definition; }
		}

		public ReportDefinitionSettingGroup Parent
		{
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>
		/// Precedence is: forced default when hidden or disabled and UseDefaultIfHidden is set,
		/// then this setting's own value, then the inherited chain, then the definition default,
		/// then the type default.
		/// </summary>
		public string Value 
		{
			get
			{
				// A hidden setting with UseDefaultIfHidden ignores both its own stored value and
				// any inherited one, so a user value reappears once the controlling setting
				// changes back.
				if (_definition.UseDefaultIfHidden &&
					IsHiddenOrDisabled)
				{
					if (_definition.DefaultValue == null)
					{
						return ReportSettingDefinition.GetDefaultValueForType(_definition.DataType);
					}
					return _definition.DefaultValue;
				}
				if (_isInitialised)
				{
					return _value;
				}
				if (_inheritedSetting != null)
				{
					return _inheritedSetting.Value; 
				}
				if (_definition.DefaultValue == null)
				{
					return ReportSettingDefinition.GetDefaultValueForType(_definition.DataType);
				}
				return _definition.DefaultValue; 
			}
			set
			{
				// Assigning while uninitialised always marks the setting initialised and raises
				// Value, even when the new value equals the currently reported inherited or
				// default value.
				if (!_isInitialised || _value != value)
				{
					_value = value;
					_isInitialised = true;
					OnPropertyChanged("Value");
				}
			}
		}

		/// <summary>
		/// Walks the whole inheritance chain, so a grandparent that holds its own value still
		/// counts even when the direct parent is uninitialised.
		/// </summary>
		public bool HasInheritedValue
		{
			get
			{
				var inherited = _inheritedSetting;
				while (inherited != null)
				{
					if (inherited._isInitialised)
					{
						return true;
					}
					inherited = inherited._inheritedSetting;
				}
				return false; 
			}
		}

		public ReportDefinitionSetting InheritedValue
		{
			get
			{
				return _inheritedSetting;
			}
		}

		/// <summary>
		/// Mirrors HasInheritedValue in the other direction, following the child links that Inherit
		/// sets up.
		/// </summary>
		public bool HasOverrideValue
		{
			get
			{
				var overriding = _overridingSetting;
				while (overriding != null)
				{
					if (overriding._isInitialised)
					{
						return true;
					}
					overriding = overriding._overridingSetting;
				}
				return false; 
			}
		}


		public ReportDefinitionSetting OverridingSetting
		{
			get
			{
				return _overridingSetting;
			}
		}

		/// <summary>
		/// Reports false while a default is forced by hiding, so Merge and GetMergeableValues skip
		/// such a setting even if _isInitialised is true.
		/// </summary>
		public bool IsInitialised
		{
			get
			{
				if (_definition.UseDefaultIfHidden &&
					IsHiddenOrDisabled)
				{
					return false;
				}
				return _isInitialised;
			}
		}

		/// <summary>
		/// A controlling value that does not parse as a boolean, including null, counts as false;
		/// with ControllingSettingSetActiveState false, such a value therefore hides or disables
		/// this setting.
		/// </summary>
		public bool IsHiddenOrDisabled
		{
			get
			{
				if (_controllingSetting != null)
				{
					if (_definition.HideIfControllingSettingIsActive ||
							_definition.DisableIfControllingSettingIsActive)
					{
						bool bool_controllingValue;
						if (!bool.TryParse(_controllingSetting.Value, out bool_controllingValue))
						{
							bool_controllingValue = false;
						}
						return bool_controllingValue == _definition.ControllingSettingSetActiveState;
					}
				}
				return false;
			}
		}

		public bool IsValid
		{
			get
			{
				return _isValid;
			}
			set
			{
				if (_isValid != value)
				{
					_isValid = value;
					OnPropertyChanged("IsValid");
				}
			}
		}

		/// <summary>
		/// Reset is offered only when clearing the own value would leave something to fall back to;
		/// an empty default without an inherited setting does not qualify.
		/// </summary>
		public bool CanReset
		{
			get
			{
				return _isInitialised && (_inheritedSetting != null || !string.IsNullOrEmpty(_definition.DefaultValue)); 
			}
		}

		public ReportDefinitionSetting ControllingSetting
		{
			set
			{
				_controllingSetting = value;
			}
			get
			{
				return _controllingSetting;
			}
		}

		/// <summary>
		/// Only multivalue strings whose data provider setting supports merging take part in
		/// GetMergeableValues.
		/// </summary>
		public bool IsMergeable
		{
			get
			{
				return _definition.IsMultivalue && _definition.DataType == SettingValueType.String &&
							 _definition.DataProviderSetting is IDataProviderReportSettingMergeable;
			}
		}

		public SettingAndParameterMode SettingAndParameterMode
		{
			get
			{
				return _settingAndParameterMode;
			}
		}

		private readonly SettingAndParameterMode _settingAndParameterMode;

		// Constructors.

		/// <param name="settingToClone">Source from which to clone this instance.</param>
		private ReportDefinitionSetting(ReportDefinitionSetting settingToClone)
		{
			// Inheritance links are copied as they are, so the clone points at the same inherited
			// and overriding settings, while those settings still link back only to the original.
			_value = settingToClone._value;
			_isValid = settingToClone._isValid;
			_settingSource = settingToClone._settingSource;
			_definition = settingToClone._definition;
			_isInitialised = settingToClone._isInitialised;
			_inheritedSetting = settingToClone._inheritedSetting;
			_overridingSetting = settingToClone._overridingSetting;
			_settingAndParameterMode = settingToClone._settingAndParameterMode;

			// These should be set by a subsequent call to Inherit() and IDataProviderReportSetting (if these are indeed implemented).
			_parent = null;
			_controllingSetting = null;
		}

		/// <param name="definition">The setting definition to base this upon. Will get wrapper in new adapter class.</param>
		public ReportDefinitionSetting(CriSettingDefinition definition, CriSettingValue value, int sequence)
		{
			_settingSource = ReportDefinitionSettingType.CriSetting;
			_settingAndParameterMode = SettingAndParameterMode.Legacy;
			_definition = new CriSettingDefinitionAdapter(definition, sequence);
			if (value != null)
			{
				_isInitialised = true;
				_value = value.Value;
			}
			// Validity is computed from the effective Value, so an absent value is checked against
			// the default or type default; the error message is dropped here.
			string notUsed;
			_isValid = _definition.Validate(this.Value, out notUsed);
		}

		/// <param name="definition">The setting definition to base this upon. Will get wrapper in new adapter class.</param>
		public ReportDefinitionSetting(ReportSettingDefinition definition, ReportSetting value, IEnumerable<IOutputDataProvider> dataProviders, 
			SettingAndParameterMode settingAndParameterMode)
		{
			_settingSource = ReportDefinitionSettingType.ReportSetting;
			_settingAndParameterMode = settingAndParameterMode;
			_definition = new ReportSettingDefinitionAdapter(definition, dataProviders, settingAndParameterMode);
			if (value != null)
			{
				_isInitialised = true;
				_value = value.Value;               
			}
			string notUsed;
			_isValid = _definition.Validate(this.Value, out notUsed);
		}	

		// Operations.

		/// <returns>True if the setting was previously initialised (and thus something has been reset),
		/// or false if it was not initialised before.</returns>
		/// <remarks>
		/// This will cause the Value to revert to the inherited value or the default if there is no inherited value.
		/// </remarks>
		public bool Reset()
		{
			// Clearing the flag before validating makes Validate see the inherited or default
			// value that will now be reported.
			var wasInitialised = _isInitialised;
			_isInitialised = false;
			string notUsed;
			IsValid = _definition.Validate(this.Value, out notUsed);
			// Raised unconditionally, because the reported value may change even though the Value
			// setter is bypassed.
			OnPropertyChanged("Value");
			return wasInitialised;
		}

		/// <summary>
		/// Copies another setting's value only into an uninitialised setting; an existing own value
		/// always wins. Returns true when a value was taken.
		/// </summary>
		public bool Merge(ReportDefinitionSetting setting)
		{
			if (setting.IsInitialised && !_isInitialised)
			{
				Value = setting.Value;
				return true;
			}
			return false;
		}

		/// <remarks>This will cause this setting to inherit the Value from the parent setting. 
		/// If the parent in turn has an inherited Value from a grandparent setting, then the Value reported by our setting will be that of the grandparent.</remarks>
		public void Inherit(ReportDefinitionSetting parentSetting)
		{
			// Links both ways; the parent's overriding link is replaced, so a parent tracks only
			// the most recent child that inherited from it.
			_inheritedSetting = parentSetting;
			parentSetting._overridingSetting = this;
		}

		/// <summary> The supplied definition will be used to load any available setting localization for display purposes. </summary>
		public void InitialiseUiLocalization(ReportDefn reportDefinition)
		{
			if (_definition is ReportSettingDefinitionAdapter)
			{
				((ReportSettingDefinitionAdapter)_definition).InitialiseUiLocalization(reportDefinition);
			}
		}

		public void ClearUiLocalization()
		{
			if (_definition is ReportSettingDefinitionAdapter)
			{
				((ReportSettingDefinitionAdapter)_definition).ClearUiLocalization();
			}
		}


		/// <summary>
		/// Collects the own values found up the inheritance chain, then reverses them so the most
		/// distant ancestor comes first. Example: grandparent A, parent uninitialised, this setting
		/// C gives [A]; this setting's own value is never included.
		/// </summary>
		public List<string> GetMergeableValues()
		{
			List<string> mergeableValues = new List<string>();

			var setting = this;
			// Stops once no further ancestor holds an own value, so uninitialised links in between
			// are still stepped over.
			while (setting.HasInheritedValue == true)
			{
				setting = setting.InheritedValue;
				if (setting.IsInitialised == true)
				{
					mergeableValues.Add(setting.Value);
				}
			}
			mergeableValues.Reverse();
			return mergeableValues;
		}

		// Events.

		// PropertyChanged is just for use within the UI instead of implementing a full MVC/MVVM
		// pattern to control the setting's values etc. Once we have such a pattern we should make the setter 
		// methods non-public. The ReportContext should own and monitor the ReportSettings. 
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		// Object methods.

		public override string ToString()
		{
			return  string.Format(CultureInfo.InvariantCulture, "{0} ({1})", _definition.Id, _definition.DataType);
		}

		// ICloneable implementation.

		public object Clone()
		{
			return new ReportDefinitionSetting(this);
		}

		#region Nested helper classes

		/// <summary>
		/// Wraps a ReportSettingDefinition, resolving display names, units and select lists from
		/// the data providers and allowing UI localization to override them.
		/// </summary>
		private class ReportSettingDefinitionAdapter : IReportDefinitionSettingDefinition
		{
			private readonly ReportSettingDefinition _definition;
			private readonly UnitsSet _nativeUnits;			
			private SettingSelectFromValuesDictionary _selectFromValues;
			private readonly string _displayName;
			private readonly IReportSettingsHelper _selectFromValuesHelper;
			private readonly SettingAndParameterMode _settingAndParameterMode;
			
			// Transient values.
			public string Id
			{
				get
				{
					if (_definition.SharedSettingDefinitionId.HasValue)
					{
						return _definition.SharedSettingDefinitionId.ToString();
					}
					return _definition.Name;
				}
			}
			public Guid? SharedDefinitionId { get { return _definition.SharedSettingDefinitionId; } }
			public string DisplayName { get { return _localizedDisplayName ?? _displayName; } }
			public string Description { get { return _localizedDescription ?? _definition.Description; } }
			public string Category { get { return _localizedGroup ?? _definition.Group; } }			
			public SettingValueType DataType { get { return _definition.ValueType; } }
			public string DefaultValue { get { return _definition.DefaultValue; } }
			public UnitsSet NativeUnits { get { return _nativeUnits; } }


			/// <summary>
			/// Localized lists take priority; otherwise the list comes from a provider helper or an
			/// embedded value list of the owner report and is cached on first access.
			/// </summary>
			public SettingSelectFromValuesDictionary SelectFromValues
			{
				get 
				{
					// Return the localized set if we have one.
					if (_localizedSelectFromValues != null)
					{
						return _localizedSelectFromValues;
					}
					if (_selectFromValues == null)
					{
						// load and cache from data provider
						if (_selectFromValuesHelper != null)
						{
							_selectFromValues = _selectFromValuesHelper.GetSelectFromValuesSet(_definition.StandardSelectFromValuesName);
						}
						// load from OwnerReport if embedded
						else if (((ReportLink)_definition).OwnerReport != null && !string.IsNullOrWhiteSpace(_definition.EmbeddedSelectFromValuesName))
						{							
							// The cast assumes the named entry in the owner report's lookup is an
							// EmbeddedValueList.
							var embeddedValueList = (EmbeddedValueList)((ReportLink)_definition).OwnerReport.LUEmbeddedValueLists[_definition.EmbeddedSelectFromValuesName];
							_selectFromValues = embeddedValueList.GetSettingSelectFromValues();
						}						
					}
					return _selectFromValues;					
				}
			}

			public string StandardSelectFromValuesName { get { return _definition.StandardSelectFromValuesName; } }
			public string EmbeddedSelectFromValuesName { get { return _definition.EmbeddedSelectFromValuesName; } }
			public int Sequence { get { return _definition.SortOrder; } }
			public string ControllingSettingId { get { return _definition.ControllingSettingName; } }
			public bool ControllingSettingSetActiveState { get { return _definition.ControllingSettingSetState; } }
			public bool HideIfControllingSettingIsActive { get { return _definition.HideIfControllingSettingIsSet; } }
			public bool DisableIfControllingSettingIsActive { get { return _definition.DisableIfControllingSettingIsSet; } }
			public bool UseDefaultIfHidden { get { return _definition.UseDefaultIfHidden; } }
			/// <summary>
			/// Negative indent levels are clamped to zero.
			/// </summary>
			public int IndentLevel { get { return Math.Max(_definition.IndentLevel, 0); } }
			public IDataProviderReportSetting DataProviderSetting { get { return _definition.DataProviderSetting; } }
			public string DataProviderSettingConfiguration { get { return _definition.DataProviderSettingConfiguration; } }
			public bool IsMultivalue { get { return _definition.IsMultivalue; } }

			private string _localizedGroup;
			private string _localizedDisplayName;
			private string _localizedDescription;
			private SettingSelectFromValuesDictionary _localizedSelectFromValues;

			public ReportSettingDefinitionAdapter(ReportSettingDefinition definition, IEnumerable<IOutputDataProvider> dataProviders, 
				SettingAndParameterMode settingAndParameterMode)
			{
				_definition = definition;
				// Falls back to the internal name when no display name is given; a provider may
				// still replace it below.
				_displayName = string.IsNullOrEmpty(_definition.DisplayName)? _definition.Name : _definition.DisplayName;

				_nativeUnits = BestNativeUnits(dataProviders);
				if (string.IsNullOrEmpty(definition.StandardSelectFromValuesName) == true)
				{
					// In this case, _selectFromValues may be null here -- it will be in other cases, but if it's not 
					// we don't support any embedded select values sets within. In that case the retrieval of the 
					// select values set is delayed to the 'get' through the SelectFromValues property.
					_selectFromValues = definition.SelectFromValues;
				}
				else
				{
					_selectFromValuesHelper = FindSelectFromValuesHelper(definition.StandardSelectFromValuesName, dataProviders);
				}
				string transientDisplayName;
				if (TryLookupDisplayName(_displayName, dataProviders, out transientDisplayName))
				{
					_displayName = transientDisplayName;
				}
				_settingAndParameterMode = settingAndParameterMode;
			}

			public override string ToString()
			{
				return _definition.Name;
			}

			/// <summary>
			/// A null list from the multivalue split skips the loop and counts as valid.
			/// </summary>
			public bool Validate(string value, out string errorMessage)
			{
				// Single-value strings contian a single value to validate, multivalue strings may contain multiple.
				IList<string> values;
				if (IsMultivalue == true)
				{
					values = StringMultivalueHelper.StringToMultivalue(value).ToList();
				}
				else
				{
					values = new List<string>();
					values.Add(value);
				}
				
				if (values != null)
				{
					foreach (var val in values)
					{
						if (_settingAndParameterMode == SettingAndParameterMode.Legacy)
						{
							// Report setting values use the older context-free check.
							if (CriSettingsHelper.IsValidDataForType(val, _definition.ValueType) == false)
							{
								errorMessage = ReportingResourceHelper.GetResourceString("ReportSettings_InvalidDataType");
								return false;
							}
						}
						else
						{
							// Parameters use the newer context-aware check.
							if (ValuePersistenceHelper.IsValidDataForType(val, _definition.ValueType, true) == false)
							{
								errorMessage = ReportingResourceHelper.GetResourceString("ReportSettings_InvalidDataType");
								return false;
							}
						}
					}
				}	
				errorMessage = string.Empty;

				return true;
			}

			/// <summary> The supplied report definition will be used to obtain localized setting strings and localized select from lists,
			/// with the localized versions overriding the native versions for UI purposes. </summary>
			public void InitialiseUiLocalization(ReportDefn report)
			{
				//This helper is for use from the definition only.
				_localizedGroup = LocalizationManager.ApplyUiParameterOrSettingLocalization(report, report.IsReportBlock == true,
					_definition, _definition.GroupLocalizationKey, _definition.Group);
				_localizedDisplayName = LocalizationManager.ApplyUiParameterOrSettingLocalization(report, report.IsReportBlock == true,
					_definition, _definition.DisplayNameLocalizationKey, _displayName);
				_localizedDescription = LocalizationManager.ApplyUiParameterOrSettingLocalization(report, report.IsReportBlock == true,
					_definition, _definition.DescriptionLocalizationKey, _definition.Description);

				// Localize select from values set if it isn't a standard set. Standard sets generally have their 
				// localization (if any) done by the provider code in ISettingsHelper. There are exceptions where a fixed
				// value needs to be localized, e.g. Yes/No lists.
				if (_selectFromValues != null && _selectFromValuesHelper == null && _definition.SelectFromValuesLocalizationKeys != null)
				{
					_localizedSelectFromValues = new SettingSelectFromValuesDictionary();
					foreach (var setting in _selectFromValues.Names)
					{
						var localized = LocalizationManager.ApplyUiParameterOrSettingLocalization(report, report.IsReportBlock == true,
							_definition, _definition.SelectFromValuesLocalizationKeys[setting], setting);
						_localizedSelectFromValues.Add(localized, _selectFromValues[setting]);
					}
				}
			}

			public void ClearUiLocalization()
			{
				_localizedGroup = null;
				_localizedDisplayName = null;
				_localizedDescription = null;
				_localizedSelectFromValues = null;
			}

			/// <summary> Used in situations where native units (if any) are not known a priori. The 
			/// first from the output providers is used. </summary>
			private UnitsSet BestNativeUnits(IEnumerable<IOutputDataProvider> dataProviders)
			{
				// Take the nominal units from the first provider. If there isn't one just use the system ones.
				IOutputDataProvider firstProvider = null;
				if (dataProviders != null)
				{
					firstProvider = dataProviders.FirstOrDefault();
				}

				if (firstProvider != null)
				{
					return UnitsManager.LoadNativeUnitsSet(firstProvider.GetSuppliedNativeUnitsSetId());
				}
				return UnitsManager.LoadDefaultNativeUnitsSet();
			}

			// Find helper for supplied select from set name.
			private IReportSettingsHelper FindSelectFromValuesHelper(string valueSetName, IEnumerable<IOutputDataProvider> dataProviders)
			{
				if (string.IsNullOrEmpty(valueSetName) == true || dataProviders == null)
				{
					return null;
				}

				foreach (var dataProvider in dataProviders)
				{
					var settingsHelper = dataProvider as IReportSettingsHelper;
					if (settingsHelper != null)
					{
						var names = settingsHelper.SelectFromValuesSetsNames;
						if (names != null && names.Contains(valueSetName) == true)
						{
							return settingsHelper;
						}
					}
				}
				return null;
			}

			/// <summary>Looks up the display name for a name in the form provider__name.</summary>
			/// <param name="inputDisplayName">Setting definition's display name as present in the report model.</param>
			/// <param name="dataProviders">Collection of DataProviders. Data provider which can lookup for name is queried for setting's displayname</param>
			/// <returns>True if a data provider supplied a display name, else false and the input name is returned.</returns>
			private bool TryLookupDisplayName(string inputDisplayName, IEnumerable<IOutputDataProvider> dataProviders, out string displayName)
			{
				if (dataProviders != null)
				{
					// Example: "prov__Width" gives provider "prov" and name "Width"; "__Width"
					// gives an empty provider name; "prov__" has nothing after the separator, so
					// the whole input is used as the name.
					int index = inputDisplayName.IndexOf("__");
					if (index >= 0)
					{
						string providerName;
						if (index > 0)
						{
							providerName = _displayName.Substring(0, index);
						}
						else
						{
							providerName = string.Empty;
						}

						index = index + 2;

						string name;
						if (index < inputDisplayName.Length)
						{
							name = inputDisplayName.Substring(index);
						}
						else
						{
							name = inputDisplayName;
						}

						foreach (IOutputDataProvider dataProvider in dataProviders)
						{
							IReportSettingsHelper helper = dataProvider as IReportSettingsHelper;
							if (helper != null)
							{
								displayName = helper.LookupDisplayName(providerName, name);
								// A helper that returns the name unchanged is treated as not
								// knowing it, and the next provider is tried.
								if (displayName != name)
								{
									return true;
								}
							}
						}
					}
				}
				displayName = inputDisplayName;
				return false;
			}
		}

		/// <summary>
		/// Adapter for CRI setting definitions, which have no controlling setting, localization or
		/// multivalue support, so those members return fixed values.
		/// </summary>
		private class CriSettingDefinitionAdapter : IReportDefinitionSettingDefinition
		{
			private readonly CriSettingDefinition _definition;
			private SettingSelectFromValuesDictionary _selectFromValues;
			private int _sequence;

			// Transient values.
			public string Id { get { return _definition.Name; } }
			public Guid? SharedDefinitionId { get { return null; } }
			public string DisplayName { get { return _definition.Name; } }
			public string Description { get { return _definition.Description; } }
			public string Category { get { return _definition.Group; } }			
			public SettingValueType DataType { get { return _definition.ValueType; } }
			public string DefaultValue { get { return _definition.DefaultValue; } }
			public UnitsSet NativeUnits { get { return UnitsManager.LoadDefaultNativeUnitsSet(); } }
			public SettingSelectFromValuesDictionary SelectFromValues
			{
				get
				{
					return _selectFromValues;
				}
			}
			public string StandardSelectFromValuesName { get { return string.Empty; } }
			public string EmbeddedSelectFromValuesName { get { return string.Empty; } }
			public int Sequence{ get { return _sequence; } }
			public string ControllingSettingId { get { return string.Empty; } }
			public bool ControllingSettingSetActiveState { get { return true; } }
			public bool HideIfControllingSettingIsActive { get { return false; } }
			public bool DisableIfControllingSettingIsActive { get { return false; } }
			public bool UseDefaultIfHidden { get { return false; } }
			public int IndentLevel { get { return 0; } }
			public IDataProviderReportSetting DataProviderSetting { get { return _definition.DataProviderSetting; } }
			public string DataProviderSettingConfiguration { get { return string.Empty; } }
			public bool IsMultivalue { get { return false; } }

			public CriSettingDefinitionAdapter(CriSettingDefinition definition, int sequence)
			{
				_definition = definition;
				_sequence = sequence;
				// An empty list is treated like none, so SelectFromValues is null rather than an
				// empty dictionary.
				if (_definition.SelectFromValues == null || _definition.SelectFromValues.Count < 1)
				{
					_selectFromValues = null;
				}
				else
				{
					_selectFromValues = new SettingSelectFromValuesDictionary();
					foreach (string selectValue in _definition.SelectFromValues)
					{
						// Each entry maps to itself, so the shown name is also the stored value;
						// duplicates collapse into one entry.
						_selectFromValues[selectValue] = selectValue;
					}
				}
			}

			public override string ToString()
			{
				return _definition.Name;
			}

			public bool Validate(string value, out string errorMessage)
			{
				// A custom handler runs first and, when it fails, supplies its own message.
				if (_definition.ValidateValueHandler != null &&
						_definition.ValidateValueHandler(value) == false)
				{
					errorMessage = _definition.ValidationFailureMessage;
					return false;
				}
				// An empty string is accepted for every type; null is still passed to the type
				// check.
				if (value != string.Empty)
				{
					if (CriSettingsHelper.IsValidDataForType(value, _definition.ValueType) == false)
					{
						errorMessage = ReportingResourceHelper.GetResourceString("CriSettings_InvalidInput");
						return false;
					}
				}
				errorMessage = string.Empty;
				
				return true;
			}
		}
		#endregion Nested helper classes
	}
}
