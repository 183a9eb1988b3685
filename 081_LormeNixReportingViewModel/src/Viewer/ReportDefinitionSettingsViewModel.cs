/*
 * Builds the editable view of report definition settings for several owner levels and feeds it to
 * the property grid through a data factory and a sort comparer. The constructor works on the
 * hierarchy returned by CloneHierarchy. It maps every settings group to its owner level, works out
 * which levels the user may select, and fills an observable list of indented group entries behind
 * a sorted and filtered collection view. When a group is selected, the factory builds one property
 * model per setting in it. Each model turns the stored string into an editor value and back,
 * validates edits, and tracks the owner levels that define the setting. Those models report
 * validity changes back to the view model, whose validation walk updates the group and owner-level
 * flags and drives the OK command.
 */
using ActiproSoftware.Shared.Collections;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using LormeNix.Reporting.BusinessEntities.Exceptions;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.Controls;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Settings;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Visibility = System.Windows.Visibility;

namespace LormeNix.Reporting.ViewModel.Viewer
{
  /// <summary>
  /// Top-level view model behind the settings window: it owns the owner-level list, the group list,
  /// the property factory and the OK and close handling, and its private maps are read directly by
  /// the nested property models.
  /// </summary>
  public class ReportDefinitionSettingsViewModel : BaseViewModel
  {
    /// <summary>
    /// Localized group-type text read once when the type is first used; groups are classed as
    /// prerequisite command groups by comparing GroupType with this string.
    /// </summary>
    private static readonly string _prerequisiteCommandGroupType = ReportingResourceHelper.GetResourceString("PrerequisiteCommandSettings_GroupType");
    /// <summary>
    /// Predicates are cached in static fields so the same delegate instances are assigned to the
    /// collection view filter on every construction.
    /// </summary>
    private static readonly Predicate<object> _filterPrerequisiteSettingsPredicate = FilterPrerequisiteCommandSettings;
    private static readonly Predicate<object> _filterRegularSettingsPredicate = FilterRegularSettings;

    #region SettingGroup class

    /// <summary>
    /// Row in the group list: it pairs a settings group with the name it shows and a left margin
    /// for its depth, and holds a validity flag that the parent's validation walk overwrites.
    /// </summary>
    private class SettingGroup : INotifyPropertyChanged
    {
      /// <summary>
      /// Pixels of left margin per nesting level, so a group at level 2 gets a 32-pixel left
      /// margin.
      /// </summary>
      private const double _indentStep = 16.0;
      private readonly Thickness _indent;
      private readonly string _displayName;
      private readonly ReportDefinitionSettingGroup _group;
      private bool _isValid;

      public string DisplayName
      {
        get { return _displayName; }
      }

      public Thickness Indent
      {
        get { return _indent; }
      }

      public ReportDefinitionSettingGroup Group
      {
        get { return _group; }
      }

      public int SortOrder
      {
        get { return _group.SortOrder; }
      }

      /// <summary>
      /// Raises a change notification only when the flag actually flips; IsValid(out, out) on the
      /// parent assigns it for every displayed group on each validation pass.
      /// </summary>
      public bool IsValid
      {
        get { return _isValid; }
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
      /// Sets the starting validity from the stored IsValid flags of the group's settings: one
      /// invalid setting makes the whole row invalid, and an empty group counts as valid.
      /// </summary>
      public SettingGroup(string displayName, ReportDefinitionSettingGroup group, int level)
      {
        _indent = new Thickness(_indentStep * level, 0d, 0d, 0d);
        _displayName = displayName;
        _group = group;
        _isValid = true;
        foreach (ReportDefinitionSetting setting in group.Settings)
        {
          if (!setting.IsValid)
          {
            _isValid = false;
            break;
          }
        }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      private void OnPropertyChanged(string propertyName)
      {
        PropertyChangedEventHandler handler = PropertyChanged;
        if (handler != null)
          handler(this, new PropertyChangedEventArgs(propertyName));
      }

      /// <summary>
      /// Text form shows the display name followed by the report item path in brackets, which helps
      /// tell apart rows whose trimmed names are the same.
      /// </summary>
      public override string ToString()
      {
        return _displayName + " (" + _group.ReportItemPath + ")";
      }
    }
    #endregion SettingGroup class

    #region SettingPropertyModel class

    /// <summary>
    /// Property-grid row for one setting. It keeps an editor-side value (_evaluatedValue) separate
    /// from the stored string in the setting, converts between them according to the setting mode
    /// and data type, and records which owner levels hold a value for this setting.
    /// </summary>
    private class SettingPropertyModel : CachedPropertyModelBase, IDataErrorInfo
    {
      private readonly ReportDefinitionSettingsViewModel _parent;
      private readonly ReportDefinitionSetting _setting;
      /// <summary>
      /// Owner levels at which this setting, or a setting in its inherited or overriding chain, is
      /// initialised; the level indicator columns and the lower-level description are computed from
      /// this set.
      /// </summary>
      private readonly SortedSet<ReportingSettingsOwnerType> _setAtLevels;
      /// <summary>
      /// Owner level of the settings group this setting belongs to, taken from the parent's
      /// group-to-owner map; edits add this level to or remove it from _setAtLevels.
      /// </summary>
      private readonly ReportingSettingsOwnerType _currentOwnerLevel;
      /// <summary>
      /// Value shown to and edited by the grid: a display name for single standard-value settings,
      /// a multivalue string for multivalue settings, and otherwise a UI object or the raw string.
      /// </summary>
      private object _evaluatedValue;
      private string _errorMessage;
      /// <summary>
      /// Set only while OnControllingSettingPropertyChanged re-applies the value after a read-only
      /// change, so that a null written meanwhile to a standard-value setting only clears the
      /// cached value and leaves the stored setting alone.
      /// </summary>
      private bool _inIsReadOnlyChange;
      /// <summary>
      /// Human-readable text for multivalue and data-provider settings, kept apart from Value
      /// because those editors show a summary rather than the raw stored string.
      /// </summary>
      private string _valueRepresentation;
      /// <summary>
      /// One descriptor per allowed value of a multivalue standard-value setting, each carrying a
      /// used flag; the list stays empty for all other settings, which is how
      /// TryEvaluateMultivalueStandardSelectionData tells the cases apart.
      /// </summary>
      private List<SettingValidValueDescriptor> _multivalueSettingValidValueDescriptors;

      /// <summary>
      /// Reads the stored validity flag rather than re-validating, so it reflects the last SetValid
      /// call.
      /// </summary>
      public System.Windows.Visibility ShowValidationIcon
      {
        get
        {
          if (!_setting.IsValid)
            return Visibility.Visible;
          return Visibility.Collapsed;
        }
      }

      public string ValidationErrorMessage
      {
        get { return _errorMessage; }
      }

      /// <summary>
      /// Three-state result: null hides the indicator when levels are not being shown or this level
      /// is not editable (see CanDefineUserLevel), otherwise true or false for whether the level
      /// holds a value; the three sibling properties follow the same rule.
      /// </summary>
      public bool? HasUserLevelValue
      {
        get
        {
          if (_parent.CanDefineUserLevel)
            return _setAtLevels.Contains(ReportingSettingsOwnerType.User);
          return null;
        }
      }

      public bool? HasFacilityLevelValue
      {
        get
        {
          if (_parent.CanDefineFacilityLevel)
            return _setAtLevels.Contains(ReportingSettingsOwnerType.Facility);
          return null;
        }
      }

      public bool? HasCompanyLevelValue
      {
        get
        {
          if (_parent.CanDefineCompanyLevel)
            return _setAtLevels.Contains(ReportingSettingsOwnerType.OperatingCompany);
          return null;
        }
      }

      public bool? HasLormeNixLevelValue
      {
        get
        {
          if (_parent.CanDefineLormeNixLevel)
            return _setAtLevels.Contains(ReportingSettingsOwnerType.LormeNix);
          return null;
        }
      }

      /// <summary>
      /// True when the setting has a value of its own and some other level that sorts after the
      /// current one under CompareSettingsOwnerTypes also holds a value, which the grid can use to
      /// warn that this value is overridden further down.
      /// </summary>
      public bool HasValuesAtLowerLevels
      {
        get
        {
          if (_setting.IsInitialised)
          {
            foreach (ReportingSettingsOwnerType otype in _setAtLevels)
            {
              if (ReportingSettingsManagerBC.CompareSettingsOwnerTypes.Compare(otype, _currentOwnerLevel) > 0)
                return true;
            }
          }
          return false;
        }
      }

      /// <summary>
      /// Builds a sentence listing the levels that sort after the current level. For example, with
      /// sorted levels [A, B, C, D] and current level B, B is found at index 1, indexes 0 and 1 are
      /// removed, and C and D remain; C becomes the leading list and D the last item of the plural
      /// format.
      /// </summary>
      public string DefinedOwnerLevelsDescription
      {
        get
        {
          if (_setAtLevels.Count == 0)
            return string.Empty;
          List<ReportingSettingsOwnerType> ownerTypes = new List<ReportingSettingsOwnerType>(_setAtLevels);
          ownerTypes.Sort(ReportingSettingsManagerBC.CompareSettingsOwnerTypes);
          // BinarySearch returns the bitwise complement of the insertion point when the current
          // level holds no value, so ~index gives the count of levels that sort before it, which
          // are removed; when the level is found, it is removed as well.
          int index = ownerTypes.BinarySearch(_currentOwnerLevel, ReportingSettingsManagerBC.CompareSettingsOwnerTypes);
          if (index < 0)
          {
            index = ~index;
            ownerTypes.RemoveRange(0, index);
          }
          else
          {
            ownerTypes.RemoveRange(0, index + 1);
          }
          if (ownerTypes.Count == 0)
            return string.Empty;
          // One remaining level uses the singular resource format with a single placeholder; two
          // or more use the plural format, which takes a comma-separated leading list and a final
          // name.
          if (ownerTypes.Count == 1)
          {
            string format = ReportingResourceHelper.GetResourceString("ReportDefinitionSettingsViewModel_SettingLevelDefined_Format");
            string ownerTypeName = ReportingSettingsManagerBC.GetNameOfOwnerType(ownerTypes[0]).ToString();
            return string.Format(format, ownerTypeName);
          }
          else
          {
            string format = ReportingResourceHelper.GetResourceString("ReportDefinitionSettingsViewModel_SettingLevelsDefined_Format");
            StringBuilder leadingBuilder = new StringBuilder();
            string last = null;
            // Each name is appended one step late, so the last name is held back for the format's
            // final placeholder: for [B, C, D] the leading text is "B, C" and last is "D".
            foreach (ReportingSettingsOwnerType ownerType in ownerTypes)
            {
              if (last != null)
              {
                if (leadingBuilder.Length > 0)
                  leadingBuilder.Append(", ");
                leadingBuilder.Append(last);
              }
              last = ReportingSettingsManagerBC.GetNameOfOwnerType(ownerType).ToString();
            }
            return string.Format(format, leadingBuilder.ToString(), last);
          }
        }
      }

      public string ValueRepresentation
      {
        get { return _valueRepresentation; }
        set
        {
          if (_valueRepresentation != value)
          {
            _valueRepresentation = value;
            OnPropertyChanged(new PropertyChangedEventArgs("ValueRepresentation"));
          }
        }
      }

      public bool IsMultivalue
      {
        get { return _setting.Definition != null && _setting.Definition.IsMultivalue; }
      }

      public ICommand EditDefaultDPSettingValueCommand { get; private set; }

      public ICommand EditMultivalueDataCommand { get; private set; }

      public ICommand MultivalueStandardSelectionChangedCommand { get; private set; }

      /// <summary>
      /// Order matters here: the descriptors are built first because ReevaluateValue reads them,
      /// the level set is filled before any value is evaluated, and the parent subscription made
      /// here must be undone by Detach.
      /// </summary>
      public SettingPropertyModel(ReportDefinitionSetting setting, ReportDefinitionSettingsViewModel parent)
      {
        _parent = parent;
        _setting = setting;
        _errorMessage = string.Empty;

        _setAtLevels = new SortedSet<ReportingSettingsOwnerType>();
        InitialiseMultivalueStandardValues();

        // A group missing from the parent's map leaves the current level at User and does not
        // record it in the level set.
        if (TryGetOwnerType(setting, out _currentOwnerLevel))
        {
          if (setting.IsInitialised)
            _setAtLevels.Add(_currentOwnerLevel);
        }
        else
        {
          // Something wrong. Assume current level is user for safety.
          _currentOwnerLevel = ReportingSettingsOwnerType.User;
        }
  
        // Walks up the inheritance chain; every initialised ancestor whose group is mapped adds
        // its owner level, so the set covers the levels from which this setting inherits values.
        ReportDefinitionSetting inheritedSetting = _setting.InheritedValue;
        while (inheritedSetting != null)
        {
          ReportingSettingsOwnerType ownerType;
          if (inheritedSetting.IsInitialised && TryGetOwnerType(inheritedSetting, out ownerType))
            _setAtLevels.Add(ownerType);
          inheritedSetting = inheritedSetting.InheritedValue;
        }

        // Walks down the overriding chain in the same way, recording the levels that override this
        // one; HasValuesAtLowerLevels and the description depend on both walks.
        ReportDefinitionSetting overridingSetting = _setting.OverridingSetting;
        while (overridingSetting != null)
        {
          ReportingSettingsOwnerType ownerType;
          if (overridingSetting.IsInitialised && TryGetOwnerType(overridingSetting, out ownerType))
            _setAtLevels.Add(ownerType);
          overridingSetting = overridingSetting.OverridingSetting;
        }

        // The first evaluation also writes the setting's validity through SetValid, which may
        // trigger the parent's validation walk while the grid is still building rows.
        ReevaluateValue();
        _parent.PropertyChanged += ViewModelPropertyChanged;
        EditDefaultDPSettingValueCommand = new DelegateCommand(OnEditDefaultDPSettingValue, CanExecuteEditDefaultDPSettingValue);
        EditMultivalueDataCommand = new DelegateCommand(OnEditMultivalueData);
        MultivalueStandardSelectionChangedCommand = new DelegateCommand(OnMultivalueStandardSelectionChanged);
        // Computes the data-provider summary directly into the field so no change notification is
        // raised during construction; this can call into the provider under a progress monitor.
        if (_setting.Definition.DataProviderSetting != null)
        {
          string value = _evaluatedValue == null ? string.Empty : _evaluatedValue.ToString();
          _valueRepresentation = GetDPSettingValueRepresentation(_setting, value);
        }
      }

      #region Private functions

      /// <summary>
      /// Subscribed by the factory to every setting in the controlling chain. Only a change of
      /// Value matters, and each of the three definition flags is handled separately, so a
      /// definition can get re-evaluation, re-application of the value and a visibility refresh all
      /// from one event.
      /// </summary>
      public void OnControllingSettingPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "Value")
        {
          if (_setting.Definition.UseDefaultIfHidden)
          {
            // If the controlling settings active state has changed and we're configured to use
            // the default value if the value is hidden then reevaluate the setting value and signal.
            ReevaluateValue();
            this.Refresh(PropertyRefreshReason.ValueChanged);
            OnPropertyChanged(new PropertyChangedEventArgs("Value"));
            OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
          }
          if (_setting.Definition.DisableIfControllingSettingIsActive)
          {
            // If the controlling settings active state has changed and we're configured to disable
            // changing the value if the value is disabled then reset the value for the new state.
            _inIsReadOnlyChange = true;
            // The value is captured before IsReadOnly is raised; the flag is set only for the
            // duration of this sequence, and the captured value is then assigned back through the
            // Value setter, which re-runs validation and level bookkeeping for the new read-only
            // state.
            object value = _evaluatedValue;
            OnPropertyChanged(new PropertyChangedEventArgs("IsReadOnly"));
            this.Value = value;
            _inIsReadOnlyChange = false;
          }
          if (_setting.Definition.HideIfControllingSettingIsActive)
          {
            // If the controlling settings active state has changed and we're configured to hide
            // this value if the value is active then reset the value for the new state.
            OnPropertyChanged(new PropertyChangedEventArgs("IsHidden"));
          }
        }
      }

      /// <summary>
      /// Raises change notifications for every property derived from _setAtLevels and the parent's
      /// level visibility, after any edit or reset that can change which levels hold a value.
      /// </summary>
      public void DefinitionDisplayStateChanged()
      {
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasUserLevelValue"));
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasFacilityLevelValue"));
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasCompanyLevelValue"));
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasLormeNixLevelValue"));
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasValuesAtLowerLevels"));
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DefinedOwnerLevelsDescription"));
      }

      /// <summary>
      /// Removes the subscriptions made by the constructor and the factory; the factory calls this
      /// on every old model before building a new set, otherwise discarded rows would keep reacting
      /// to parent and controlling-setting changes.
      /// </summary>
      public void Detach()
      {
        _parent.PropertyChanged -= ViewModelPropertyChanged;
        for (ReportDefinitionSetting controlling = _setting.ControllingSetting; controlling != null; controlling = controlling.ControllingSetting)
          controlling.PropertyChanged -= OnControllingSettingPropertyChanged;
      }

      /// <summary>
      /// Looks up the owner level through the group the setting belongs to, using the map the
      /// parent fills in InitialiseFromSettings.
      /// </summary>
      private bool TryGetOwnerType(ReportDefinitionSetting settingValue, out ReportingSettingsOwnerType ownerType)
      {
        return _parent._ownerTypeBySettingsGroup.TryGetValue(settingValue.Parent, out ownerType);
      }

      /// <summary>
      /// Rebuilds _evaluatedValue, ValueRepresentation and the validity from the stored string.
      /// SettingFinal settings keep their multivalue text and store raw values; other modes go
      /// through ValuePersistenceHelper conversions. A null stored value skips conversion and is
      /// only validated as null.
      /// </summary>
      private void ReevaluateValue()
      {
        #region Processing logic for hard-coded settings processing
        if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
        {
          if (_setting.Value != null)
          {
            if (this.IsLimitedToStandardValues)
            {
               if (this.IsMultivalue)
               {
                 string multivalue;
                 string valueRepresentation;
                 // If no descriptors exist the evaluated value keeps its previous content, since
                 // only a successful evaluation replaces it.
                 if (TryEvaluateMultivalueStandardSelectionData(out multivalue, out valueRepresentation))
                 {
                   _evaluatedValue = multivalue;
                   ValueRepresentation = valueRepresentation;
                 }
               }
               else
               {
                 _evaluatedValue = StandardValuesValueToName(_setting.Value);
               }
            }
            else
            {
              if (this.IsMultivalue)
              {
                // NOTE: Values in the H-C model are in multivalue format. UI representation should be
                // the same because UI rep doesn't consider the possibility of selection of multiple
                // values from a list of standards: (v ,V)(x, X)(X, x) are all rendered as such without modification.
                IList<string> settingValue = StringMultivalueHelper.StringToMultivalue(_setting.Value == null ? string.Empty : _setting.Value.ToString());
                _evaluatedValue = StringMultivalueHelper.MultivalueToString(settingValue);
                ValueRepresentation = _evaluatedValue as string;
              }
              else if (_setting.Definition.DataProviderSetting != null)
              {
                _evaluatedValue = _setting.Value;

                string value = _evaluatedValue == null ? string.Empty : _evaluatedValue.ToString();
                ValueRepresentation = ValueRepresentation = GetDPSettingValueRepresentation(_setting, value);
              }
              else
              {
                _evaluatedValue = _setting.Value;
              }
            }
            // Validation always runs on the stored string, not on the display form that was just
            // derived, and its message lands in _errorMessage for Error and the indexer.
            SetValid(_setting.Definition.Validate(_setting.Value, out _errorMessage));
          }
          else
          {
            SetValid(_setting.Definition.Validate((string)null, out _errorMessage));
          }
        }
        #endregion
        #region Processing logic for run-time-settings processing
        else
        {
          // Non-final settings store strings in persistence format, so each branch below converts
          // the stored string into something an editor can bind to.
          string value = _setting.Value;
          if (value != null)
          {
            if (IsLimitedToStandardValues)
            {
              if (IsMultivalue)
              {
                // Unlike the SettingFinal branch, this path clears and re-marks the descriptors
                // from the stored value first, so a re-evaluation after a controlling change
                // reflects the current stored selection.
                InitializeDescriptorSelectionState(/*resetValidStates*/ true);
                string multivalue;
                string valueRepresentation;
                if (TryEvaluateMultivalueStandardSelectionData(out multivalue, out valueRepresentation))
                {
                  _evaluatedValue = multivalue;
                  ValueRepresentation = valueRepresentation;
                }
              }
              else
              {
                _evaluatedValue = StandardValuesValueToName(value);
              }
            }
            else
            {
              if (IsMultivalue)
              {
                // NOTE: Values in the H-C model are in multivalue format. UI representation should be
                // the same because UI rep doesn't consider the possibility of selection of multiple
                // values from a list of standards: (v ,V)(x, X)(X, x) are all rendered as such without modification.
                string s = value == null ? string.Empty : value.ToString();
                _evaluatedValue = s;
                IEnumerable<string> valueStrings = ValuePersistenceHelper.SplitMultiValueString(s);
                IEnumerable<string> userStrings = ValuePersistenceHelper.ObjectsToUserStrings(ValuePersistenceHelper.StringsToObjects(valueStrings, _setting.Definition.DataType), _setting.Definition.DataType);
                ValueRepresentation = ValuePersistenceHelper.MakeMultiValueUserDisplayString(userStrings);
              }
              else if (_setting.Definition.DataProviderSetting != null)
              {
                string s = value == null ? string.Empty : value.ToString();
                _evaluatedValue = s;
                ValueRepresentation = GetDPSettingValueRepresentation(_setting, s);
              }
              else
              {
                object value2;
                // The parse result is discarded; it only decides whether the stored string can be
                // turned into a UI object, and a string that fails to parse is shown as it is.
                if (ValuePersistenceHelper.TryStringToObject(value, _setting.Definition.DataType, out value2))
                {
                  _evaluatedValue = ValuePersistenceHelper.StringToUiObject(value, _setting.Definition.DataType);
                }
                else
                {
                  _evaluatedValue = value;
                }
              }
            }
            SetValid(_setting.Definition.Validate(value, out _errorMessage));
          }
          else
          {
            SetValid(_setting.Definition.Validate((string)null, out _errorMessage));
          }
        }
        #endregion
      }

      /// <summary>
      /// Reverse lookup in SelectFromValues, where each key is a display name and each value the
      /// stored form. For example, with entries Yes→"1" and No→"0", a value of "0" returns "No".
      /// The first matching entry wins, and no match, a null value or a setting without standard
      /// values gives an empty string.
      /// </summary>
      private string StandardValuesValueToName(object value)
      {
        if (IsLimitedToStandardValues && value != null)
        {
          if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
          {
            foreach (KeyValuePair<string, string> name in _setting.Definition.SelectFromValues)
            {
              if (name.Value.Equals(value.ToString()))
                return name.Key;
            }
          }
          else
          {
            // In non-final mode a non-string value is first turned into its persistence string for
            // the data type, so it can be compared with the stored forms; ToString is the last
            // resort.
            string valueString;
            string valueStringAsString = value as string;
            if (valueStringAsString != null)
            {
              valueString = valueStringAsString;
            }
            else if (ValuePersistenceHelper.TryObjectToString(value, _setting.Definition.DataType, out valueStringAsString))
            {
              valueString = valueStringAsString;
            }
            else
            {
              valueString = value.ToString();
            }
            foreach (KeyValuePair<string, string> name in _setting.Definition.SelectFromValues)
            {
              if (name.Value.Equals(valueString))
                return name.Key;
            }
          }
        }
        return string.Empty;
      }

      /// <summary>
      /// Stores validity on the setting itself, where the parent's validation walk reads it. The
      /// whole-window walk runs only when the flag changes, but the icon and message notifications
      /// are raised on every call because the message may change while the flag does not.
      /// </summary>
      private void SetValid(bool updatedValidationState)
      {
        bool currentValidationState = _setting.IsValid;
        _setting.IsValid = updatedValidationState;
        if (currentValidationState != updatedValidationState)
          _parent.IsValid();
        OnPropertyChanged(new PropertyChangedEventArgs("ShowValidationIcon"));
        OnPropertyChanged(new PropertyChangedEventArgs("ValidationErrorMessage"));
      }

      /// <summary>
      /// Formats a length given in the definition's native units back into input notation using
      /// UnitsManager, passing NativeUnits as both unit arguments, so the definition's validator
      /// sees text in the form a user would type.
      /// </summary>
      private string ConvertLengthToInputFormat(string value)
      {
        // NOTE: Converting from estimated native value to computed value doesn't change the
        // value but changes what input format is used to get it. In this case we're trying
        // to validate "[value]" where the value is in native format so we need it to be
        // expressed in the computed format. It's a bit risky because we assume that the
        // NativeUnits match the original input format. In reality NativeUnits pretty much
        // match the input format so it's okay here.
        string computedValue = UnitsManager.ApplyUnits((double)CriSettingsHelper.EvalSettingValue(value, _setting.Definition.DataType), "Length", true, false, "f=fis",
                                                       _setting.Definition.NativeUnits, _setting.Definition.NativeUnits);
        return computedValue;
      }

      /// <summary>
      /// Reacts to the parent's ShowDefinedOwnershipLevels switch, which changes whether the level
      /// indicator properties return null.
      /// </summary>
      private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "ShowDefinedOwnershipLevels")
        {
          DefinitionDisplayStateChanged();
        }
      }

      /// <summary>
      /// Creates one descriptor per entry of SelectFromValues.Names for multivalue standard-value
      /// settings and marks those found in the stored value; for every other setting the list is
      /// left empty.
      /// </summary>
      private void InitialiseMultivalueStandardValues()
      {
        IReportDefinitionSettingDefinition definition = _setting.Definition;
        _multivalueSettingValidValueDescriptors = new List<SettingValidValueDescriptor>();

        if (definition != null && this.IsLimitedToStandardValues && definition.IsMultivalue)
        {
          // Get all the valid values.
          SettingSelectFromValuesDictionary validValues = definition.SelectFromValues;
          foreach (string key in validValues.Names)
          {
            // At this point the descriptors aren't initialized to indicate the ones used in the current values.
            _multivalueSettingValidValueDescriptors.Add(new SettingValidValueDescriptor(key, validValues[key]));
          }
          InitializeDescriptorSelectionState(false);
        }
      }

      /// <summary>
      /// Marks descriptors whose stored form appears in the current stored value, parsed with the
      /// helper for the setting mode. Without reset, flags already set remain set, so the initial
      /// call relies on new descriptors starting unused.
      /// </summary>
      private void InitializeDescriptorSelectionState(bool reset)
      {
        if (reset)
        {
          foreach (SettingValidValueDescriptor descriptor in _multivalueSettingValidValueDescriptors)
            descriptor.IsValueUsed = false;
        }

        string value = _setting.Value == null ? string.Empty : _setting.Value.ToString();
        IEnumerable<string> values;
        if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
        {
          values = StringMultivalueHelper.StringToMultivalue(value);
        }
        else
        {
          values = ValuePersistenceHelper.SplitMultiValueString(value);
        }
        if (values != null)
        {
          // Each parsed value marks only the first descriptor with that stored form, and parsed
          // values that match no descriptor are ignored.
          foreach (string val in values)
          {
            foreach (SettingValidValueDescriptor descriptor in _multivalueSettingValidValueDescriptors)
            {
              if (descriptor.Value == val)
              {
                descriptor.IsValueUsed = true;
                break;
              }
            }
          }
        }
      }

      /// <summary>
      /// Keeps the data-provider edit command disabled for settings that have no data-provider
      /// backing.
      /// </summary>
      private bool CanExecuteEditDefaultDPSettingValue(object parameter)
      {
        return _setting.Definition.DataProviderSetting != null;
      }

      /// <summary>
      /// Opens the provider's editor with the current value, under a help topic override and a
      /// monitored progress task, then stores the result through the Value setter so validation and
      /// level bookkeeping run as they do for a typed edit.
      /// </summary>
      private void OnEditDefaultDPSettingValue(object parameter)
      {
        IReportDefinitionSettingDefinition sdef = _setting.Definition;
        if (sdef != null && sdef.DataProviderSetting != null)
        {
          string curValue = _evaluatedValue == null ? string.Empty : _evaluatedValue.ToString();
          string value = string.Empty;
          using (new TopicOverride("Shared\\ExternalWindows\\ConfigureDataProviderReportSettingWindow.htm"))
          {
            using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("DataProviderSettings_LaunchingEditingDialogFormat"), sdef.DisplayName))
            {
              Window owner = WindowHelper.GetActiveWindow();
              IDataProviderReportSetting dpSetting = sdef.DataProviderSetting;

              IDataProviderReportSettingConfigurable dpConfigSetting = dpSetting as IDataProviderReportSettingConfigurable;
              IDataProviderReportSettingContextual dpContextualSetting = dpSetting as IDataProviderReportSettingContextual;
              IDataProviderReportSettingMergeable dpMergeableSetting = dpSetting as IDataProviderReportSettingMergeable;
              // The provider interfaces are tried in a fixed priority: configurable, then
              // contextual (with or without merge values), then mergeable, then the plain
              // EditSetting. A provider that implements more than one gets only the first matching
              // call.
              if (dpConfigSetting != null)
              {
                value = dpConfigSetting.EditSetting(owner, sdef.DataProviderSettingConfiguration, curValue);
              }
              else if (dpContextualSetting != null)
              {
                Dictionary<string, object> contextualValues = GetContextualSettingValues();
                IDataProviderReportSettingContextualMergeable mergeableDpSetting = dpContextualSetting as IDataProviderReportSettingContextualMergeable;
                if (mergeableDpSetting != null)
                {
                  List<string> mergeableValues = _setting.GetMergeableValues();
                  value = mergeableDpSetting.EditSetting(owner, contextualValues, mergeableValues, curValue);
                }
                else
                {
                  value = dpContextualSetting.EditSetting(owner, contextualValues, curValue);
                }
              }
              else if (dpMergeableSetting != null)
              {
                List<string> mergeableValues = _setting.GetMergeableValues();
                value = dpMergeableSetting.EditSetting(owner, mergeableValues, curValue);
              }
              else
              {
                value = sdef.DataProviderSetting.EditSetting(owner, curValue);
              }
            }
          }

          // Whatever the editor returns is assigned, including an empty string; the summary is
          // then recomputed for the new value.
          Value = value;
          ValueRepresentation = GetDPSettingValueRepresentation(_setting, value);
        }
      }

      /// <summary>
      /// Asks the provider for display text under a monitored task; mergeable providers also
      /// receive the setting's mergeable values. Without a data-provider definition the summary is
      /// empty.
      /// </summary>
      private string GetDPSettingValueRepresentation(ReportDefinitionSetting setting, string value)
      {
        if (setting != null && setting.Definition != null && setting.Definition.DataProviderSetting != null)
        {
          using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("DataProviderSettings_GetDisplayRepresentationFormat"), setting.Definition.DisplayName))
          {
            IDataProviderReportSettingMergeable dpMergeableSetting = setting.Definition.DataProviderSetting as IDataProviderReportSettingMergeable;
            if (dpMergeableSetting != null)
            {
              List<string> settingValues = setting.GetMergeableValues();
              return dpMergeableSetting.GetDisplayRepresentation(settingValues, value);
            }
            else
              return setting.Definition.DataProviderSetting.GetDisplayRepresentation(value);
          }
        }
        return string.Empty;
      }

      /// <summary>
      /// Opens a list editor for a multivalue setting and writes the accepted list back through
      /// Value. SettingFinal settings use the plain dialog and multivalue string format; other
      /// modes use the extended dialog with typed UI objects and persistence strings.
      /// </summary>
      private void OnEditMultivalueData(object parameter)
      {
        IReportDefinitionSettingDefinition definition = _setting.Definition;
        if (definition != null)
        {
          if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
          {
            IList<string> settingValue = StringMultivalueHelper.StringToMultivalue(_evaluatedValue == null ? string.Empty : _evaluatedValue.ToString());
            EditMultiValueListViewModel model = new EditMultiValueListViewModel(definition.DataType, settingValue);
            EditMultiValueListWindow dialog = new EditMultiValueListWindow() { DataContext = model };
            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult.GetValueOrDefault())
            {
              List<string> values = new List<string>();
              foreach (object item in model.DefinedValues)
              {
                values.Add(item.ToString());
              }
              Value = StringMultivalueHelper.MultivalueToString(values);
            }
          }
          else
          {
            // Splits the stored multivalue text and converts every part to a UI object, so the
            // extended dialog edits typed values rather than raw strings.
            IEnumerable<object> settingValues = ValuePersistenceHelper.StringsToUiObjects(ValuePersistenceHelper.SplitMultiValueString(_evaluatedValue == null ? string.Empty : _evaluatedValue.ToString()), definition.DataType);
            EditMultiValueListExViewModel model = new EditMultiValueListExViewModel(definition.DataType, settingValues);
            EditMultiValueListExWindow dialog = new EditMultiValueListExWindow() { DataContext = model };
            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult.GetValueOrDefault())
            {
              List<string> values = new List<string>();
              foreach (object item in model.DefinedValues)
              {
                // String items returned by the dialog are user input: those that parse for the
                // data type are stored in persistence form, those that do not are kept verbatim,
                // and non-string items are converted directly.
                string itemAsString = item as string;
                if (itemAsString != null)
                {
                  object obj;
                  if (ValuePersistenceHelper.TryUserStringToObject(itemAsString, definition.DataType, out obj))
                  {
                    values.Add(ValuePersistenceHelper.ObjectToString(obj, definition.DataType));
                  }
                  else
                  {
                    values.Add(itemAsString);
                  }
                }
                else
                {
                  values.Add(ValuePersistenceHelper.ObjectToString(item, definition.DataType));
                }
              }
              Value = (object)ValuePersistenceHelper.MakeMultiValueString(values);
            }
          }
        }
      }

      /// <summary>
      /// Receives a tuple from the selection list whose first item holds the list entries.
      /// Descriptors are matched by position, and the used flag is copied only where the display
      /// values at the same index agree.
      /// </summary>
      private void OnMultivalueStandardSelectionChanged(object parameter)
      {
        Tuple<List<View.MultiValueSelectionListUC.MultiValueSelectItem>, object> args = parameter as Tuple<List<View.MultiValueSelectionListUC.MultiValueSelectItem>, object>;
        if (args != null)
        {
          List<View.MultiValueSelectionListUC.MultiValueSelectItem> items = args.Item1;
          for (int index = 0; index < _multivalueSettingValidValueDescriptors.Count; index++)
          {
            if (_multivalueSettingValidValueDescriptors[index].DisplayValue.Equals(items[index].DisplayValue))
              _multivalueSettingValidValueDescriptors[index].IsValueUsed = items[index].IsSelected;
          }
          string multivalue;
          string valueRepresentation;
          if (!TryEvaluateMultivalueStandardSelectionData(out multivalue, out valueRepresentation))
          {
            multivalue = string.Empty;
            valueRepresentation = string.Empty;
          }
          // Value is set first because the multivalue branch of the setter fills
          // ValueRepresentation with the raw stored string; the assignment after it replaces that
          // with the display-name summary.
          Value = multivalue;
          ValueRepresentation = valueRepresentation;
        }
      }

      /// <summary>
      /// Joins the used descriptors into a stored string and a display string. For example,
      /// descriptors Red/"R" used, Blue/"B" unused and Green/"G" used give stored parts R and G and
      /// display parts Red and Green. It returns false with empty outputs when there are no
      /// descriptors, and true even when none are used.
      /// </summary>
      private bool TryEvaluateMultivalueStandardSelectionData(out string multivalue, out string valueRepresentation)
      {
        if (_multivalueSettingValidValueDescriptors?.Count > 0)
        {
          List<string> selectedKeys = new List<string>();
          List<string> selectedValues = new List<string>();
          foreach (SettingValidValueDescriptor descriptor in _multivalueSettingValidValueDescriptors)
          {
            if (descriptor.IsValueUsed)
            {
              selectedKeys.Add(descriptor.DisplayValue);
              selectedValues.Add(descriptor.Value);
            }
          }

          // SettingFinal settings use the StringMultivalueHelper format for both strings; other
          // modes use the persistence format for storage and the user display format for the text
          // shown.
          if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
          {
            multivalue = StringMultivalueHelper.MultivalueToString(selectedValues);
            valueRepresentation = StringMultivalueHelper.MultivalueToString(selectedKeys);
          }
          else
          {
            multivalue = ValuePersistenceHelper.MakeMultiValueString(selectedValues);
            valueRepresentation = ValuePersistenceHelper.MakeMultiValueUserDisplayString(selectedKeys);
          }

          return true;
        }
        multivalue = string.Empty;
        valueRepresentation = string.Empty;
        return false;
      }

      /// <summary>
      /// Collects the other settings of the same group as evaluated values keyed by display name,
      /// for contextual data-provider editors. Display names must be distinct within the group,
      /// because Dictionary.Add throws on a repeated key.
      /// </summary>
      private Dictionary<string, object> GetContextualSettingValues()
      {
        Dictionary<string, object> values = new Dictionary<string, object>();
        if (_setting.Parent != null)
        {
          foreach (ReportDefinitionSetting setting in _setting.Parent.Settings)
          {
            // Reference comparison excludes only this setting, so the editor never receives its
            // own current value as context.
            if (!object.ReferenceEquals(_setting, setting))
            {
              object value;
              // Data-provider siblings with a mergeable provider supply their merged value; every
              // other sibling is evaluated from its stored string for its data type.
              if (setting.Definition.DataType == SettingValueType.DataProvider)
              {
                IDataProviderReportSettingMergeable mergeableDpSetting = setting.Definition.DataProviderSetting as IDataProviderReportSettingMergeable;
                if (mergeableDpSetting != null)
                {
                  List<string> mergeableValues = setting.GetMergeableValues();
                  value = mergeableDpSetting.GetMergedValue(mergeableValues, setting.Value);
                }
                else
                {
                  value = CriSettingsHelper.EvalSettingValue(setting.Value, setting.Definition.DataType);
                }
              }
              else
              {
                value = CriSettingsHelper.EvalSettingValue(setting.Value, setting.Definition.DataType);
              }
              values.Add(setting.Definition.DisplayName, value);
            }
          }
        }
        return values;
      }

      #endregion

      #region CachedPropertyModelBase implementation

      /// <summary>
      /// The Core overrides required by the grid base class forward to the public members, so each
      /// behaviour is defined in one place.
      /// </summary>
      protected override bool CanResetValueCore
      {
        get { return CanResetValue; }
      }

      public override string Category
      {
        // A blank or whitespace category is reported as null, which leaves the setting without a
        // category heading.
        get { return string.IsNullOrWhiteSpace(_setting.Definition.Category) ? null : _setting.Definition.Category; }
      }

      protected override bool IsMergeableCore
      {
        get { return IsMergeable; }
      }

      protected override bool IsModifiedCore
      {
        get { return IsModified; }
      }

      /// <summary>
      /// A setting counts as modified whenever it has a value of its own at the current level,
      /// whether or not that value differs from an inherited one.
      /// </summary>
      public override bool IsModified
      {
        get { return _setting.IsInitialised; }
      }

      protected override bool IsValueReadOnlyCore
      {
        get { return IsValueReadOnly; }
      }

      /// <summary>
      /// Read-only only when there is a controlling setting, the definition asks to disable, and
      /// the controlling value parses as a boolean equal to ControllingSettingSetActiveState. For
      /// example, with active state true, "True" makes it read-only, while "yes" fails to parse and
      /// leaves it editable.
      /// </summary>
      public override bool IsValueReadOnly
      {
        get
        {
          bool controllingValue;
          return _setting.ControllingSetting != null && _setting.Definition.DisableIfControllingSettingIsActive && bool.TryParse(_setting.ControllingSetting.Value, out controllingValue) && controllingValue == _setting.Definition.ControllingSettingSetActiveState;
        }
      }

      /// <summary>
      /// Same test as IsValueReadOnly but driven by the hide flag of the definition.
      /// </summary>
      public bool IsHidden
      {
        get
        {
          bool controllingValue;
          return _setting.ControllingSetting != null && _setting.Definition.HideIfControllingSettingIsActive && bool.TryParse(_setting.ControllingSetting.Value, out controllingValue) && controllingValue == _setting.Definition.ControllingSettingSetActiveState;
        }
      }

      protected override string NameCore
      {
        get { return Name; }
      }

      public override string Name
      {
        get { return _setting.Definition.DisplayName; }
      }

      public override object Target
      {
        get { return _setting; }
      }

      protected override object TargetCore
      {
        get { return Target; }
      }

      protected override object ValueCore
      {
        get { return Value; }
        set { Value = value; }
      }

      protected override Type ValueTypeCore
      {
        get { return ValueType; }
      }

      /// <summary>
      /// A non-empty SelectFromValues makes the setting a pick list; this decides the template,
      /// value type, conversions and the setter path.
      /// </summary>
      public override bool IsLimitedToStandardValues
      {
        get { return _setting.Definition.SelectFromValues != null && _setting.Definition.SelectFromValues.Count > 0; }
      }

      /// <summary>
      /// Multivalue pick lists expose the descriptor objects so the selection control can show used
      /// flags; single pick lists expose the display names, which is what Value returns for them.
      /// </summary>
      public override System.Collections.IEnumerable StandardValues
      {
        get
        {
          if (IsLimitedToStandardValues)
          {
            if (IsMultivalue)
              return _multivalueSettingValidValueDescriptors;
            return _setting.Definition.SelectFromValues.Keys;
          }
          return null;
        }
      }

      /// <summary>
      /// Cycling is allowed only for single-valued pick lists, because a multivalue selection has
      /// no single next value.
      /// </summary>
      public override bool CycleToNextStandardValue()
      {
        return IsLimitedToStandardValues && !IsMultivalue ? base.CycleToNextStandardValue() : false;
      }

      public override bool IsMergeable
      {
        get { return false; }
      }

      public override DataTemplate NameTemplate
      {
        get { return null; }
      }

      public override object NameTemplateKey
      {
        get { return View.DesignerKeys.ReportSettingNameTemplateKey; }
      }

      public override System.Windows.Controls.DataTemplateSelector NameTemplateSelector
      {
        get { return null; }
      }

      /// <summary>
      /// Getter converting _evaluatedValue for the editor. Pick lists return the display name when
      /// the reverse lookup succeeds; in SettingFinal mode DateTime and Font types get typed
      /// objects; in other modes strings go through StringToUiObject. Anything else, including
      /// multivalue strings, is returned unchanged.
      /// </summary>
      public override object Value
      {
        get
        {
          if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
          {
            // Use resolved view of proxied shared value and special handling of select from lists.
            if (IsLimitedToStandardValues && _evaluatedValue != null)
            {
              if (IsMultivalue == false)
              {
                // NOTE: Probably unsafe, used to mean specifically a selection from a known list.
                string keyToBeUsed = StandardValuesValueToName(_evaluatedValue);
                if (string.IsNullOrEmpty(keyToBeUsed) == false)
                  return keyToBeUsed;
              }
              // Multivalue standard values use the strings.
            }
            else
            {
              // A DateTime string that does not parse, or a null value, falls through and returns
              // the cached value unchanged.
              if (_setting.Definition.DataType == SettingValueType.DateTime)
              {
                DateTime dt;
                if (_evaluatedValue != null && DateTime.TryParse(_evaluatedValue.ToString(), out dt))
                  return dt;
              }
              else if (_setting.Definition.DataType == SettingValueType.Font && _evaluatedValue != null)
              {
                string fontName = _evaluatedValue.ToString();
                if (CriSettingsHelper.IsValidFontName(fontName) == false)
                  return null;
                return new FontFamily(fontName);
              }
            }
          }
          else
          {
            if (IsLimitedToStandardValues && _evaluatedValue != null)
            {
              if (IsMultivalue == false)
              {
                // NOTE: Probably unsafe, used to mean specifically a selection from a known list.
                string keyToBeUsed = StandardValuesValueToName(_evaluatedValue);
                if (string.IsNullOrEmpty(keyToBeUsed) == false)
                  return keyToBeUsed;
              }
              // Multivalue standard values use the strings.
            }
            else
            {
              // Non-string cached values, such as the UI objects the setter stores, are returned
              // directly without conversion.
              string valueAsString = _evaluatedValue as string;
              if (valueAsString != null)
                return ValuePersistenceHelper.StringToUiObject(valueAsString, _setting.Definition.DataType);
            }
          }
          return _evaluatedValue;
        }
        // Setter that writes an edit to the stored setting. SettingFinal mode stores strings and
        // pick-list values directly; other modes convert user text to persistence strings. Invalid
        // input is still stored and marked invalid, and an ArgumentException then carries the
        // message to the caller. The tail updates the level set and raises notifications.
        set
        {
          // This is a reference comparison on object, so an equal string held in a different
          // instance still takes the full path; when the same instance is assigned, only the tail
          // below runs.
          if (_evaluatedValue != value)
          {
            if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
            {
              string valueString;
              if (value == null)
              {
                // During a read-only re-application a null for a pick list only clears the cached
                // value and returns at once, skipping the stored value, validation and all
                // notifications.
                if (_inIsReadOnlyChange && IsLimitedToStandardValues)
                {
                  _evaluatedValue = null;
                  return;
                }
  
                valueString = string.Empty;
                // Clearing the value removes the current level from the set here; the tail adds it
                // back if the setting still reports itself initialised.
                _setAtLevels.Remove(_currentOwnerLevel);
              }
              else
              {
                valueString = value.ToString();
              }
              _evaluatedValue = valueString;

              // Multivalue text is stored as given and marked valid without calling the definition
              // validator, and the raw text also becomes the representation.
              if (IsMultivalue)
              {
                _setting.Value = valueString;
                SetValid(true);
                ValueRepresentation = valueString;
              }
              else
              {
                // The value is treated as a display name and looked up in SelectFromValues; the
                // result is valid only when the lookup gives a non-null stored value.
                if (IsLimitedToStandardValues)
                {
                  // NOTE: Possibly unsafe assumption, indicates that value is the key from an ordered list.
                  _setting.Value = _setting.Definition.SelectFromValues[valueString];
                  SetValid(_setting.Value != null);
                }
                else
                {
                  string valueToValidate = valueString;

                  // NOTE: Don't validate the string directly because we don't know the user's units convention,
                  //       only the value in native units (which is too large because of e.g. conversion from inches to mm).
                  //       Use the internal method to convert back and count on the regex only allowing for computed value inputs.
                  double resultDouble;
                  // Only length values that parse as a number are reformatted for validation; the
                  // string stored is still valueString itself.
                  if (_setting.Definition.DataType == SettingValueType.Length && double.TryParse(valueString, out resultDouble))
                  {
                    valueToValidate = ConvertLengthToInputFormat(valueString);
                  }

                  if (_setting.Definition.Validate(valueToValidate, out _errorMessage))
                  {
                    _setting.Value = valueString;
                    SetValid(true);
                  }
                  else
                  {
                    // The rejected text is still written to the setting so the grid keeps showing
                    // it. Notifications are raised here because the throw below skips the shared
                    // tail, and a missing validator message is replaced by a generic resource
                    // string.
                    _setting.Value = valueString;
                    SetValid(false);
                    _setAtLevels.Remove(_currentOwnerLevel);
                    OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
                    OnPropertyChanged(new PropertyChangedEventArgs("CanResetValue"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
                    DefinitionDisplayStateChanged();
                    if (string.IsNullOrEmpty(_errorMessage))
                      _errorMessage = ReportingResourceHelper.GetResourceString("ReportSettings_InvalidDataType");
                    throw new ArgumentException(_errorMessage);
                  }
                }
              }
            }
            else
            {
              // Non-final mode keeps three forms of the input: the persistence string that is
              // stored, the text shown to the user, and the UI object cached for the editor.
              string valueString;
              string valueRepresentationString;
              object uiObject;

              if (value == null)
              {
                if (_inIsReadOnlyChange && IsLimitedToStandardValues)
                {
                  _evaluatedValue = null;
                  return;
                }
  
                valueString = string.Empty;
                valueRepresentationString = string.Empty;
                uiObject = string.Empty;
                _setAtLevels.Remove(_currentOwnerLevel);
              }
              else
              {
                if (IsMultivalue)
                {
                  valueString = value.ToString();
                  valueRepresentationString = value.ToString();
                  uiObject = value.ToString();
                }
                else
                {
                  // User text that parses for the data type is normalised to persistence form;
                  // text that does not parse is stored as typed and left for the validator to
                  // reject.
                  string valueAsString = value as string;
                  if (valueAsString != null)
                  {
                    object valueObject;
                    if (ValuePersistenceHelper.TryUserStringToObject(valueAsString, _setting.Definition.DataType, out valueObject))
                    {
                      valueString = ValuePersistenceHelper.ObjectToString(valueObject, _setting.Definition.DataType);
                      valueRepresentationString = valueAsString;
                      uiObject = ValuePersistenceHelper.StringToUiObject(valueAsString, _setting.Definition.DataType);
                    }
                    else
                    {
                      valueString = valueAsString;
                      valueRepresentationString = valueAsString;
                      uiObject = value;
                    }
                  }
                  else
                  {
                    // Typed objects from editors such as colour or date pickers are converted both
                    // to persistence form and to user text.
                    valueString = ValuePersistenceHelper.ObjectToString(value, _setting.Definition.DataType);
                    valueRepresentationString = ValuePersistenceHelper.ObjectToUserString(value, _setting.Definition.DataType);
                    uiObject = value;
                  }
                }
              }

              // For multivalue settings the user text is split, parsed and reformatted into the
              // display form, so the representation matches what ReevaluateValue would build from
              // the stored value.
              if (IsMultivalue)
              {
                _setting.Value = valueString;
                if (!string.IsNullOrEmpty(valueRepresentationString))
                {
                  IEnumerable<string> valueStrings = ValuePersistenceHelper.SplitMultiValueString(valueRepresentationString);
                  valueRepresentationString = ValuePersistenceHelper.MakeMultiValueUserDisplayString(ValuePersistenceHelper.ObjectsToUserStrings(ValuePersistenceHelper.StringsToObjects(valueStrings, _setting.Definition.DataType), _setting.Definition.DataType));
                }
                _evaluatedValue = valueString;
                ValueRepresentation = valueRepresentationString;
                SetValid(true);
              }
              else
              {
                // The representation string is the display name picked in the editor; it is cached
                // as the value and mapped to its stored form.
                if (IsLimitedToStandardValues)
                {
                  // NOTE: Possibly unsafe assumption, indicates that value is the key from an ordered list.
                  _evaluatedValue = valueRepresentationString;
                  _setting.Value = _setting.Definition.SelectFromValues[valueRepresentationString];
                  SetValid(_setting.Value != null);
                }
                else
                {
                  // The UI object is cached before validation, so a rejected edit still leaves the
                  // editor showing the entered value.
                  _evaluatedValue = uiObject;
                  if (_setting.Definition.Validate(valueString, out _errorMessage))
                  {
                    _setting.Value = valueString;
                    SetValid(true);
                  }
                  else
                  {
                    _setting.Value = valueString;
                    SetValid(false);
                    _setAtLevels.Remove(_currentOwnerLevel);
                    OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
                    OnPropertyChanged(new PropertyChangedEventArgs("CanResetValue"));
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
                    DefinitionDisplayStateChanged();
                    if (string.IsNullOrEmpty(_errorMessage))
                      _errorMessage = ReportingResourceHelper.GetResourceString("ReportSettings_InvalidDataType");
                    throw new ArgumentException(_errorMessage);
                  }
                }
              }
            }
          }

          // Keeps the level set in line with the setting after every non-throwing change,
          // including the case where an identical reference was assigned.
          if (_setting.IsInitialised)
            _setAtLevels.Add(_currentOwnerLevel);
          else
            _setAtLevels.Remove(_currentOwnerLevel);

          OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
          OnPropertyChanged(new PropertyChangedEventArgs("CanResetValue"));
          OnPropertyChanged(new PropertyChangedEventArgs("Value"));
          DefinitionDisplayStateChanged();
        }
      }

      public override DataTemplate ValueTemplate
      {
        get { return null; }
      }

      /// <summary>
      /// Template keys are picked in order: pick lists first (single or multivalue), then free
      /// multivalue editors, then one key per data type; an unlisted type gives null.
      /// </summary>
      public override object ValueTemplateKey
      {
        get
        {
          if (IsLimitedToStandardValues)
          {
            if (_setting.Definition.IsMultivalue == false)
              return "SelectFromTemplate";
          
            return "MultivalueSelectFromTemplate";
          }
          if (_setting.Definition.IsMultivalue == true)
          {
            return "MultivalueEditorTemplate";
          }
          switch (_setting.Definition.DataType)
          {
            case SettingValueType.String:
            case SettingValueType.Integer:
            case SettingValueType.Real:
              return "TextBoxTemplate";
            case SettingValueType.Length:
              return "LengthEditorTemplate";
            case SettingValueType.Boolean:
              return "BooleanValueTemplate";
            case SettingValueType.Color:
              return "ColorEditorTemplate";
            case SettingValueType.Font:
              return "FontEditorTemplate";
            case SettingValueType.RSize:
              return "RSizeEditorTemplate";
            case SettingValueType.DateTime:
              return "DateTimeEditorTemplate";
            case SettingValueType.DataProvider:
              return "DataProviderValueEditorTemplate";
          }
          return null;
        }
      }

      public override System.Windows.Controls.DataTemplateSelector ValueTemplateSelector
      {
        get { return null; }
      }

      /// <summary>
      /// Pick lists edit display-name strings, so their value type is string whatever the
      /// underlying data type is.
      /// </summary>
      public override Type ValueType
      {
        get
        {
          if (IsLimitedToStandardValues)
            return typeof(string);
          return CriSettingsHelper.SystemTypeFromSettingValueType(_setting.Definition.DataType);
        }
      }

      public override System.Collections.Generic.IList<object> Values
      {
        get { return null; }
      }

      #region IDataModel implementation

      public override string Description
      {
        get { return _setting.Definition.Description; }
      }

      public override string DisplayName
      {
        get { return _setting.Definition.DisplayName; }
      }

      public override DataModelSortImportance SortImportance
      {
        get { return DataModelSortImportance.Low; }
      }

      #endregion

      #region IEditableDataModelBase implementation

      /// <summary>
      /// Delegates to the setting, which decides whether a value exists at this level that can be
      /// removed.
      /// </summary>
      public override bool CanResetValue
      {
        get
        {
          return _setting.CanReset;
        }
      }

      /// <summary>
      /// Resets the setting, then rebuilds the cached value, validity, representation and
      /// descriptor state from the value the setting holds afterwards, and removes the current
      /// level from the set. Nothing changes if Reset reports false.
      /// </summary>
      public override void ResetValue()
      {
        if (_setting.Reset())
        {
          #region Processing logic for hard-coded settings processing
          if (_setting.SettingAndParameterMode == SettingAndParameterMode.SettingFinal)
          {
            // After a reset the stored value may be null; it is replaced by an empty string so
            // ToString and validation below have a value to work on.
            _evaluatedValue = string.IsNullOrEmpty(_setting.Value) ? string.Empty : _setting.Value;
            SetValid(_setting.Definition.Validate(_evaluatedValue.ToString(), out _errorMessage));
            _setAtLevels.Remove(_currentOwnerLevel);
            if (IsMultivalue)
            {
              InitializeDescriptorSelectionState(/*resetValidStates*/ true);
              string multivalue;
              string fallBackValue;
              if (!TryEvaluateMultivalueStandardSelectionData(out multivalue, out fallBackValue))
                fallBackValue = _evaluatedValue.ToString();
              ValueRepresentation = fallBackValue;
              OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StandardValues"));
            }
            else if (_setting.Definition.DataProviderSetting != null)
            {
              string value = _evaluatedValue.ToString();
              ValueRepresentation = GetDPSettingValueRepresentation(_setting, value);
            }
          }
          #endregion
          #region Processing logic for run-time-settings processing
          else
          {
            // Non-final mode tries to produce a UI object from the remaining stored string; the
            // parsed result itself is discarded, and text that does not parse is cached as the raw
            // string.
            string s = string.IsNullOrEmpty(_setting.Value) ? string.Empty : _setting.Value;
            object value;
            if (ValuePersistenceHelper.TryStringToObject(s, _setting.Definition.DataType, out value))
            {
              _evaluatedValue = ValuePersistenceHelper.StringToUiObject(s, _setting.Definition.DataType);
            }
            else
            {
              _evaluatedValue = s;
            }
            SetValid(_setting.Definition.Validate(s, out _errorMessage));
            _setAtLevels.Remove(_currentOwnerLevel);
            if (IsMultivalue)
            {
              string multivalue;
              string fallBackValue;
              // Pick-list multivalues re-mark the descriptors from the remaining value; free
              // multivalues rebuild the user display string directly from the stored text.
              if (_multivalueSettingValidValueDescriptors?.Count > 0)
              {
                InitializeDescriptorSelectionState(/*resetValidStates*/ true);
                if (!TryEvaluateMultivalueStandardSelectionData(out multivalue, out fallBackValue))
                  fallBackValue = _evaluatedValue.ToString();
              }
              else if (string.IsNullOrEmpty(_setting.Value))
              {
                fallBackValue = string.Empty;
              }
              else
              {
                IEnumerable<string> valueStrings = ValuePersistenceHelper.SplitMultiValueString(_setting.Value);
                IEnumerable<string> userStrings = ValuePersistenceHelper.ObjectsToUserStrings(ValuePersistenceHelper.StringsToObjects(valueStrings, _setting.Definition.DataType), _setting.Definition.DataType);
                fallBackValue = ValuePersistenceHelper.MakeMultiValueUserDisplayString(userStrings);
              }
              ValueRepresentation = fallBackValue;
              OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StandardValues"));
            }
            else if (_setting.Definition.DataProviderSetting != null)
            {
              string value2 = _evaluatedValue == null ? string.Empty : _evaluatedValue.ToString();
              ValueRepresentation = GetDPSettingValueRepresentation(_setting, value2);
            }
          }
          #endregion
          // These notifications run only when Reset succeeded, and they cover the same properties
          // the Value setter refreshes.
          OnPropertyChanged(new PropertyChangedEventArgs("IsModified"));
          OnPropertyChanged(new PropertyChangedEventArgs("CanResetValue"));
          OnPropertyChanged(new PropertyChangedEventArgs("Value"));
          DefinitionDisplayStateChanged();
        }
      }

      #endregion

      public override bool CanRemove
      {
        get { return false; }
      }

      public override void Remove()
      {
      }

      public override bool CanAddChild
      {
        get { return false; }
      }

      public override void AddChild()
      {
      }

      #endregion

      #region IDataErrorInfo implementation

      /// <summary>
      /// Both the whole-object error and every per-column error return the last validation message
      /// while the setting is invalid, and null otherwise.
      /// </summary>
      public string Error
      {
        get
        {
          if (!_setting.IsValid)
            return _errorMessage;
          return null;
        }
      }

      public string this[string columnName]
      {
        get
        {
          if (!_setting.IsValid)
            return _errorMessage;
          return null;
        }
      }

      #endregion
    }
    #endregion SettingPropertyModel class

    #region SettingCategoryModel class

    /// <summary>
    /// Category row for the grid. The two level-related properties mirror those of setting rows
    /// with fixed values, so bindings shared between row kinds also resolve on categories.
    /// </summary>
    private class SettingCategoryModel : CategoryModel
    {
      public bool HasValuesAtLowerLevels
      {
        get { return false; }
      }

      public string DefinedOwnerLevelsDescription
      {
        get { return string.Empty; }
      }

      /// <summary>
      /// The incoming category name is used as a resource key and the resource text becomes the
      /// displayed heading.
      /// </summary>
      public SettingCategoryModel(string displayName)
        : base(ReportingResourceHelper.GetResourceString(displayName))
      {
      }
    }
    #endregion SettingCategoryModel class

    #region ReportDefinitionSettingFactory class

    /// <summary>
    /// Class that describes the <see cref="ReportDefinitionSetting"/> object based on request from UI control.
    /// </summary>
    private class ReportDefinitionSettingFactory : DataFactoryBase
    {
      private readonly ReportDefinitionSettingsViewModel _parent;
      /// <summary>
      /// Models handed out by the last request, kept so they can be detached before the next set is
      /// built.
      /// </summary>
      private readonly List<SettingPropertyModel> _models = new List<SettingPropertyModel>();

      public ReportDefinitionSettingFactory(ReportDefinitionSettingsViewModel parent)
      {
        _parent = parent;
      }

      /// <summary>
      /// Builds property models for the selected group. The first request for a group only installs
      /// a matching sort comparer on the parent and returns null; models are built when the
      /// comparer's group already matches. With no comparer and a null object both sides are null,
      /// so an empty list is returned.
      /// </summary>
      protected override IList<IPropertyModel> GetPropertyModels(object dataObject, IDataFactoryRequest request)
      {
        List<IPropertyModel> propertyModels = new List<IPropertyModel>();

        ReportDefinitionSettingGroup group = dataObject as ReportDefinitionSettingGroup;
        if (object.ReferenceEquals(_parent.PropertySortComparer?.Group, group) == false)
        {
          _parent.PropertySortComparer = new ReportDefinitionSettingsViewModel.SettingModelComparer(group);
          return null;
        }

        if (group != null)
        {
          // Old rows are detached before the list is cleared so they stop listening to the parent
          // and to controlling settings.
          foreach (SettingPropertyModel oldModel in _models)
            oldModel.Detach();
          _models.Clear();
          foreach (ReportDefinitionSetting definitionSetting in group.Settings)
          {
            SettingPropertyModel model = new SettingPropertyModel(definitionSetting, _parent);
            propertyModels.Add(model);
            _models.Add(model);
            // Each new row subscribes to every setting in its controlling chain, not just the
            // nearest one; Detach walks the same chain to unsubscribe.
            for (ReportDefinitionSetting controlling = definitionSetting.ControllingSetting; controlling != null; controlling = controlling.ControllingSetting)
              controlling.PropertyChanged += model.OnControllingSettingPropertyChanged;
          }
        }

        return propertyModels;
      }

      protected override ICategoryModel CreateCategoryModel(string displayName, IDataFactoryRequest request)
      {
        return new SettingCategoryModel(displayName);
      }
    }
    #endregion ReportDefinitionSettingFactory class

    /// <summary>
    /// Orders grid rows for one group: categories by where their first setting appears in the
    /// group, and settings by the definition Sequence number.
    /// </summary>
    public class SettingModelComparer : DataModelSortComparer
    {
      private readonly ReportDefinitionSettingGroup _settingGroup;
      private readonly Dictionary<string, int> _groupCategoryMap = new Dictionary<string, int>();

      public SettingModelComparer(ReportDefinitionSettingGroup group)
      {
        _settingGroup = group;
      }

      internal ReportDefinitionSettingGroup Group
      {
        get { return _settingGroup; }
      }

      public override int Compare(IDataModel lhs, IDataModel rhs)
      {
        if (lhs is CategoryModel)
          return CompareCategorySequence(lhs as CategoryModel, rhs as CategoryModel);
        return CompareSettingSequence(lhs as SettingPropertyModel, rhs as SettingPropertyModel);
      }

      /// <summary>
      /// The same instance compares equal without a lookup; otherwise the first-appearance
      /// positions of the two category names decide the order.
      /// </summary>
      private int CompareCategorySequence(CategoryModel lhsCategoryModel, CategoryModel rhsCategoryModel)
      {
        #region Error checking s

        if (object.ReferenceEquals(lhsCategoryModel, rhsCategoryModel))
          return 0;

        #endregion Error checking s

        int lsequence = LookupCategorySequence(lhsCategoryModel.DisplayName);
        int rsequence = LookupCategorySequence(rhsCategoryModel.DisplayName);
        if (lsequence == rsequence)
          return 0;
        // Equal positions were handled above, so this is in effect a strict greater-than test.
        if (lsequence >= rsequence)
          return 1;
        return -1;
      }

      /// <summary>
      /// Returns the index of the first setting in the group whose category equals the name,
      /// caching found names. For example, settings with categories [none, Page, Page, Data] give
      /// Page 1 and Data 3; a name found nowhere gives the setting count, 4, and is not cached.
      /// </summary>
      private int LookupCategorySequence(string categoryName)
      {
        if (_groupCategoryMap.ContainsKey(categoryName) == true)
          return _groupCategoryMap[categoryName];
        int result = 0;
        foreach (ReportDefinitionSetting setting in _settingGroup.Settings)
        {
          if (setting.Definition.Category == categoryName)
          {
            _groupCategoryMap.Add(categoryName, result);
            return result;
          }
          result += 1;
        }
        return result;
      }

      /// <summary>
      /// Settings are ordered only by Definition.Sequence; equal sequence numbers compare as equal,
      /// leaving their order to the grid's sort.
      /// </summary>
      private static int CompareSettingSequence(SettingPropertyModel lhsSettingPropertyModel, SettingPropertyModel rhsSettingPropertyModel)
      {
        #region Error checking

        if (object.ReferenceEquals(lhsSettingPropertyModel, rhsSettingPropertyModel))
          return 0;

        #endregion Error checking

        int lsequence = ((ReportDefinitionSetting)lhsSettingPropertyModel.Target).Definition.Sequence;
        int rsequence = ((ReportDefinitionSetting)rhsSettingPropertyModel.Target).Definition.Sequence;
        if (lsequence == rsequence)
          return 0;
        if (lsequence >= rsequence)
          return 1;
        return -1;
      }
    }

    /// <summary>
    /// Chooses which groups the collection view shows: all of them, all but prerequisite command
    /// groups, or only prerequisite command groups.
    /// </summary>
    public enum DisplayMode
    {
      DisplayAll = 0,
      HidePrerequisiteCommand = 1,
      ShowOnlyPrerequisiteCommand = 2
    }

    /// <summary>
    /// Owner level to settings, as returned by CloneHierarchy; every edit, validation and owner
    /// switch reads this map.
    /// </summary>
    private readonly IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> _settingsByOwner;
    /// <summary>
    /// Reverse map from group to owner level, filled in InitialiseFromSettings and read by each
    /// property model to find its own level.
    /// </summary>
    private readonly Dictionary<ReportDefinitionSettingGroup, ReportingSettingsOwnerType> _ownerTypeBySettingsGroup;
    private readonly ReportDefinitionSettingFactory _factory;
    private SettingModelComparer _propertySortComparer;
    private readonly DisplayMode _displayMode;
    /// <summary>
    /// Owner levels whose settings report CanEdit, gathered in InitialiseFromSettings.
    /// </summary>
    private readonly SortedSet<ReportingSettingsOwnerType> _editableOwnerTypes;

    /// <summary>
    /// Selectable owner levels in comparer order, each carrying a validity flag that IsValid(out,
    /// out) updates.
    /// </summary>
    private NamedSelectFromValue[] _ownerTypes;
    private NamedSelectFromValue _selectedOwnerType;
    private readonly ObservableCollection<SettingGroup> _groups;
    private readonly ICollectionView _groupsView;
    private bool _showGroupsList;
    private bool _isPreviewMode;

    /// <summary>
    /// Gets the value indicating whether to show the panel with settings groups.
    /// </summary>
    public bool ShowGroupsList
    {
      get
      {
        return _showGroupsList;
      }
      set
      {
        if (_showGroupsList != value)
        {
          _showGroupsList = value;
          OnNonEntityPropertyChanged("ShowGroupsList");
        }
      }
    }

    /// <summary>
    /// Gets the value indicating whether to show settings for the purpose of preview.
    /// </summary>
    public bool IsPreviewMode
    {
      get
      {
        return _isPreviewMode;
      }
      set
      {
        if (_isPreviewMode != value)
        {
          _isPreviewMode = value;
          OnNonEntityPropertyChanged("IsPreviewMode");
          OnNonEntityPropertyChanged("CloseButtonText");
          // Preview mode forces the group list closed; the close button text is notified because
          // its resource key depends on this flag.
          if (_isPreviewMode)
            ShowGroupsList = false;
        }
      }
    }

    /// <summary>
    /// Preview uses the Close caption, since OK there does not commit settings; otherwise the
    /// caption reads Cancel.
    /// </summary>
    public string CloseButtonText
    {
      get { return ReportingResourceHelper.GetResourceString(_isPreviewMode ? "ButtonText_Close" : "ButtonText_Cancel"); }
    }

    /// <summary>
    /// Gets the factory implementation that will prepare the <see cref="ReportDefinitionSetting"/> object to be displayed.
    /// </summary>
    public ActiproSoftware.Windows.Controls.Grids.PropertyData.IDataFactory SettingFactory
    {
      get { return _factory; }
    }

    public SettingModelComparer PropertySortComparer
    {
      get
      {
        return _propertySortComparer;
      }
      set
      {
        if (_propertySortComparer != value)
        {
          _propertySortComparer = value;
          OnPropertyChanged("PropertySortComparer");
        }
      }
    }

    public IDictionary<ReportingSettingsOwnerType, ReportDefinitionSettings> SettingsByOwner
    {
      get { return _settingsByOwner; }
    }

    public NamedSelectFromValue[] OwnerTypes
    {
      get { return _ownerTypes; }
    }

    /// <summary>
    /// The getter assumes an item is selected. The setter finds the entry whose value matches, and
    /// clears the selection when the level is not among the selectable entries.
    /// </summary>
    public ReportingSettingsOwnerType SelectedOwnerType
    {
      get { return (ReportingSettingsOwnerType)_selectedOwnerType.Value; }
      set
      {
        if (_selectedOwnerType == null || (ReportingSettingsOwnerType)_selectedOwnerType.Value != value)
        {
          foreach (NamedSelectFromValue entry in _ownerTypes)
          {
            if ((ReportingSettingsOwnerType)entry.Value == value)
            {
              SelectedOwnerTypeItem = entry;
              return;
            }
          }
          SelectedOwnerTypeItem = null;
        }
      }
    }

    /// <summary>
    /// Choosing an owner level rebuilds the group list from that level's settings, keeping the
    /// current group when its path exists there; a null selection leaves the old groups in place.
    /// </summary>
    public NamedSelectFromValue SelectedOwnerTypeItem
    {
      get { return _selectedOwnerType; }
      set
      {
        if (_selectedOwnerType != value)
        {
          _selectedOwnerType = value;
          if (_selectedOwnerType != null)
          {
            ReportDefinitionSettings settings = _settingsByOwner[SelectedOwnerType];
            CreateDisplayGroups(settings);
          }
          OnNonEntityPropertyChanged("SelectedGroup");
          OnNonEntityPropertyChanged("SelectedOwnerType");
          OnNonEntityPropertyChanged("SelectedOwnerTypeItem");
        }
      }
    }

    public ICollectionView SettingGroups
    {
      get { return _groupsView; }
    }

    /// <summary>
    /// Gets the current configured display mode.
    /// </summary>
    public DisplayMode CurrentDisplayMode
    {
      get { return _displayMode; }
    }

    #region UI for Defined At Level preference

    private bool _showDefinedOwnershipLevels;
    /// <summary>
    /// Writes the choice into the shared viewer settings so it persists once those are saved, and
    /// notifies the four level properties that depend on it; property rows watch for this name on
    /// the view model's PropertyChanged.
    /// </summary>
    public bool ShowDefinedOwnershipLevels
    {
      get
      {
        return _showDefinedOwnershipLevels;
      }
      set
      {
        if (_showDefinedOwnershipLevels != value)
        {
          _showDefinedOwnershipLevels = value;
          ReportViewerSettings.Instance.ShowSettingValueOwnerLevels = value;
          OnNonEntityPropertyChanged("ShowDefinedOwnershipLevels");
          OnNonEntityPropertyChanged("CanDefineLormeNixLevel");
          OnNonEntityPropertyChanged("CanDefineCompanyLevel");
          OnNonEntityPropertyChanged("CanDefineFacilityLevel");
          OnNonEntityPropertyChanged("CanDefineUserLevel");
        }
      }
    }

    private bool _canSeeLormeNixLevel;
    public bool CanDefineLormeNixLevel
    {
      get
      {
        return _canSeeLormeNixLevel && _showDefinedOwnershipLevels;
      }
    }

    private bool _canSeeCompanyLevel;
    public bool CanDefineCompanyLevel
    {
      get
      {
        return _canSeeCompanyLevel && _showDefinedOwnershipLevels;
      }
    }

    private bool _canSeeFacilityLevel;
    public bool CanDefineFacilityLevel
    {
      get
      {
        return _canSeeFacilityLevel && _showDefinedOwnershipLevels;
      }
    }

    /// <summary>
    /// The user level column is also hidden in preview mode, unlike the other three.
    /// </summary>
    private bool _canSeeUserLevel;
    public bool CanDefineUserLevel
    {
      get
      {
        return _canSeeUserLevel && _showDefinedOwnershipLevels && !_isPreviewMode;
      }
    }

    #endregion

    public ICommand OkCommand { get; private set; }

    /// <summary>
    /// Convenience overload that shows all groups.
    /// </summary>
    public ReportDefinitionSettingsViewModel(IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> ownerSettings, ReportDefn reportDefinition, bool isSchemeLevel)
      : this(ownerSettings, reportDefinition, DisplayMode.DisplayAll, isSchemeLevel)
    {
    }

    #region ReportDefinitionSettingsViewModel constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportDefinitionSettingsViewModel"/> class.
    /// </summary>
    public ReportDefinitionSettingsViewModel(IEnumerable<KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings>> ownerSettings, ReportDefn reportDefinition, DisplayMode displayMode, bool isSchemeLevel)
    {
      _showGroupsList = true;//set to fix issue with search in files instead of report settings
      // All later reads and edits go through the object returned here, not through ownerSettings
      // directly.
      _settingsByOwner = ReportDefinitionSettingsHelper.CloneHierarchy(ownerSettings);
      _ownerTypeBySettingsGroup = new Dictionary<ReportDefinitionSettingGroup, ReportingSettingsOwnerType>();
      _factory = new ReportDefinitionSettingFactory(this);
      _groups = new ObservableCollection<SettingGroup>();
      _groupsView = CollectionViewSource.GetDefaultView(_groups);
      // The view orders rows by the group's SortOrder, so the order of insertion in
      // CreateDisplayGroups affects only depth calculation, not the order shown.
      _groupsView.SortDescriptions.Add(new SortDescription("SortOrder", ListSortDirection.Ascending));
      _editableOwnerTypes = new SortedSet<ReportingSettingsOwnerType>();
      _displayMode = displayMode;
      OkCommand = new DelegateCommand(OnOk);

      // The level display preference starts from the persisted viewer setting; the four visibility
      // fields start false and are switched on in InitialiseFromSettings.
      _showDefinedOwnershipLevels = ReportViewerSettings.Instance.ShowSettingValueOwnerLevels;
      _canSeeLormeNixLevel = false;
      _canSeeCompanyLevel = false;
      _canSeeFacilityLevel = false;
      _canSeeUserLevel = false;

      // Localization is set up on every owner's settings before groups are built, and Close clears
      // it again.
      if (reportDefinition != null)
      {
        foreach (ReportDefinitionSettings settings in _settingsByOwner.Values)
        {
          settings.InitialiseUiLocalization(reportDefinition);
        }
      }

      InitialiseFromSettings(isSchemeLevel);

      // The filter is applied after the groups are built; a view without a filter shows every
      // group.
      switch (_displayMode)
      {
        case DisplayMode.DisplayAll:
          _groupsView.Filter = null;
          break;

        case DisplayMode.HidePrerequisiteCommand:
          _groupsView.Filter = _filterPrerequisiteSettingsPredicate;
          break;

        case DisplayMode.ShowOnlyPrerequisiteCommand:
          _groupsView.Filter = _filterRegularSettingsPredicate;
          break;
      }
    }
    #endregion ReportDefinitionSettingsViewModel constructor

    #region Private static functions

    /// <summary>
    /// Used for HidePrerequisiteCommand: keeps every group whose type differs from the prerequisite
    /// command type; non-group items are dropped.
    /// </summary>
    private static bool FilterPrerequisiteCommandSettings(object filterItem)
    {
      SettingGroup settingGroup = filterItem as SettingGroup;
      if (settingGroup != null && settingGroup.Group.GroupType != _prerequisiteCommandGroupType)
        return true;
      return false;
    }

    /// <summary>
    /// Used for ShowOnlyPrerequisiteCommand: keeps only prerequisite command groups.
    /// </summary>
    private static bool FilterRegularSettings(object filterItem)
    {
      SettingGroup settingGroup = filterItem as SettingGroup;
      if (settingGroup != null && settingGroup.Group.GroupType == _prerequisiteCommandGroupType)
        return true;
      return false;
    }
    #endregion Private static functions

    #region Private functions

    /// <summary>
    /// Prepares owner-level state in a fixed order: permissions, editable levels and the group map,
    /// the selectable entries and selection, the displayed groups, shared controlling settings, and
    /// finally a validation pass that marks groups and owner entries.
    /// </summary>
    private void InitialiseFromSettings(bool isSchemeLevel)
    {
      List<ReportingSettingsOwnerType> editableOwnerTypes = new List<ReportingSettingsOwnerType>(_settingsByOwner.Count);
      _ownerTypeBySettingsGroup.Clear();
      _editableOwnerTypes.Clear();

      // With permissions not enforced every level may be chosen; otherwise the scheme or report
      // permission decides, and without it only the user level is offered.
      bool canSeeAll;
      if (!ReportingSecurityManager.IsRespectingPermissions)
        canSeeAll = true;
      else
      {
        if (isSchemeLevel)
          canSeeAll = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageSchemeSettings);
        else
          canSeeAll = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.ManageReportSettings);
      }

      // Every owner's groups go into the reverse map, editable or not, so property models can find
      // levels for inherited and overriding settings too.
      foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> entry in _settingsByOwner)
      {
        if (entry.Value.CanEdit)
        {
          editableOwnerTypes.Add(entry.Key);
          _editableOwnerTypes.Add(entry.Key);
          if (entry.Key == ReportingSettingsOwnerType.LormeNix)
            _canSeeLormeNixLevel = true;
          else if (entry.Key == ReportingSettingsOwnerType.OperatingCompany)
            _canSeeCompanyLevel = true;
          else if (entry.Key == ReportingSettingsOwnerType.Facility)
            _canSeeFacilityLevel = true;
          else if (entry.Key == ReportingSettingsOwnerType.User)
            _canSeeUserLevel = true;
        }
        foreach (ReportDefinitionSettingGroup group in entry.Value.Groups)
        {
          _ownerTypeBySettingsGroup[group] = entry.Key;
        }
      }

      // With full access the starting level is the first editable one in the input order, taken
      // before sorting; without it the start is User.
      ReportingSettingsOwnerType currentOwnerType;
      if (canSeeAll)
      {
        currentOwnerType = editableOwnerTypes[0];
      }
      else
      {
        currentOwnerType = ReportingSettingsOwnerType.User;
      }
      editableOwnerTypes.Sort(ReportingSettingsManagerBC.CompareSettingsOwnerTypes);

      List<NamedSelectFromValue> ownerTypeEntries = new List<NamedSelectFromValue>(editableOwnerTypes.Count);
      foreach (ReportingSettingsOwnerType entry in editableOwnerTypes)
      {
        // Without full access only the user entry is listed. The selection is the entry matching
        // the starting level, or else the first listed entry.
        if (canSeeAll || entry == ReportingSettingsOwnerType.User)
        {
          NamedSelectFromValue selectionEntry = new NamedSelectFromValue(ReportingSettingsManagerBC.GetNameOfOwnerType(entry) as string, entry);
          ownerTypeEntries.Add(selectionEntry);
          if (currentOwnerType == entry)
            _selectedOwnerType = selectionEntry;
          else if (_selectedOwnerType == null)
            _selectedOwnerType = selectionEntry;
        }
      }
      _ownerTypes = ownerTypeEntries.ToArray();

      // If the starting level has no settings, the first editable level in sorted order is shown
      // instead.
      ReportDefinitionSettings currentSettings;
      if (!_settingsByOwner.TryGetValue(currentOwnerType, out currentSettings))
      {
        currentSettings = _settingsByOwner[editableOwnerTypes[0]];
      }

      // The selection field was set directly above, bypassing the SelectedOwnerTypeItem setter, so
      // the groups are built here explicitly.
      CreateDisplayGroups(currentSettings);
      foreach (KeyValuePair<ReportingSettingsOwnerType, ReportDefinitionSettings> entry in _settingsByOwner)
      {
        entry.Value.UpdateSharedControllingSettings();
      }
      IsValid();
      _groupsView.MoveCurrentToFirst();
    }

    /// <summary>
    /// Replaces the group list with one entry per report item path of the given settings, trimming
    /// each display name by the depth of its nearest listed ancestor and indenting it by that
    /// depth. The selection is kept by path, or else moved to the first entry.
    /// </summary>
    private void CreateDisplayGroups(ReportDefinitionSettings settings)
    {
      // Keep track of the path of the group that is currently selected for later after we've renewed the grouping info
      string currentGroupPath = null;
      SettingGroup newCurrentGroup = null;
      if (_groupsView.CurrentItem != null)
      {
        SettingGroup currentGroupSelection = _groupsView.CurrentItem as SettingGroup;
        if (currentGroupSelection != null)
        {
          currentGroupPath = currentGroupSelection.Group.ReportItemPath;
        }
      }

      // Re-create the group list and add all group indents appropriately etc.
      _groups.Clear();
      if (settings != null)
      {
        List<SettingGroup> newGroups = new List<SettingGroup>();
        // Depth calculation depends on parents being listed before their children in
        // ReportItemPaths, because only paths already processed can be found in levelByPath.
        List<string> paths = new List<string>(settings.ReportItemPaths);
        SortedDictionary<string, int> levelByPath = new SortedDictionary<string, int>();
        string[] delim = { "\\" };
        foreach (string path in paths)
        {
          int displayNameStart;
          string displayName;
          // The empty path is the root group: it keeps its full display name at depth 0 and is not
          // recorded in levelByPath.
          ReportDefinitionSettingGroup groupSettings = settings[path];
          if (string.IsNullOrEmpty(path))
          {
            displayName = groupSettings.DisplayName;
            displayNameStart = 0;
          }
          else
          {
            // Each prefix of the path is looked up, and the deepest recorded one sets the depth.
            // For example, after A (depth 1) and A\B (depth 2), the path A\B\C finds A→1 and
            // A\B→2, so displayNameStart is 2.
            string[] splitName = path.Split(delim, StringSplitOptions.None);
            StringBuilder prospectivePathBuilder = new StringBuilder(path.Length);
            displayNameStart = 0;
            foreach (string nameComponent in splitName)
            {
              if (prospectivePathBuilder.Length > 0)
                prospectivePathBuilder.Append("\\");
              prospectivePathBuilder.Append(nameComponent);
              string prospectivePath = prospectivePathBuilder.ToString();
              int testLevel;
              if (levelByPath.TryGetValue(prospectivePath, out testLevel))
              {
                displayNameStart = Math.Max(testLevel, displayNameStart);
              }
            }
            // The path is recorded with its component count; each path must be unique in the list,
            // since Add throws on a repeated key.
            levelByPath.Add(path, splitName.Length);
            prospectivePathBuilder.Clear();
            // The display name is assumed to have the same backslash structure as the path. Its
            // leading components are dropped: with depth 2, "X\Y\Z" becomes "Z" and is indented by
            // 32.
            string[] displayNameComponents = groupSettings.DisplayName.Split(delim, StringSplitOptions.None);
            for (int i = displayNameStart; i < displayNameComponents.Length; i++)
            {
              if (prospectivePathBuilder.Length > 0)
                prospectivePathBuilder.Append("\\");
              prospectivePathBuilder.Append(displayNameComponents[i]);
            }
            displayName = prospectivePathBuilder.ToString();
          }
          // The depth serves both as the display-name trim count and as the indent level.
          SettingGroup newEntry = new SettingGroup(displayName, groupSettings, displayNameStart);
          _groups.Add(newEntry);
          if (currentGroupPath == path)
          {
            newCurrentGroup = newEntry;
          }
        }

        // Falling back to the first entry keeps the view's current item valid when the previously
        // selected path is not in the new owner's list.
        if (newCurrentGroup == null)
        {
          _groupsView.MoveCurrentToFirst();
        }
        else
        {
          // Move to the path in the new group list that matches the previously selected item
          _groupsView.MoveCurrentTo(newCurrentGroup);
        }
      }
    }

    /// <summary>
    /// In preview only the viewer preferences are saved and the window closes without committing.
    /// Otherwise validation must pass before saving and closing with a true result; on failure the
    /// first invalid owner and group are selected and a warning is shown.
    /// </summary>
    private void OnOk(object parameter)
    {
      if (_isPreviewMode)
      {
        // This is less than ideal. The settings are being saved to file BEFORE the user saves
        // the report? It's a bit confusing for the user and for the code management because all
        // the settings changes should really go out around the same time. But they aren't.
        ReportViewerSettings.Instance.Save();
        Close(false);
        return;
      }
      NamedSelectFromValue invalidOwnerItem;
      int invalidGroupIndex;
      if (IsValid(out invalidOwnerItem, out invalidGroupIndex))
      {
        ReportViewerSettings.Instance.Save();
        Close(true);
      }
      else
      {
        // Switching the owner rebuilds _groups first, then the recorded index selects the group at
        // that position in the rebuilt list.
        SelectedOwnerTypeItem = invalidOwnerItem;
        _groupsView.MoveCurrentTo(_groups[invalidGroupIndex]);
        MessageBox.Show(WindowHelper.GetActiveWindow(), ReportingResourceHelper.GetResourceString("ReportDefinitionSettings_Error_InvalidValues"), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
      }
    }

    /// <summary>
    /// Validation without the location outputs; SetValid on property rows calls this to refresh the
    /// flags of groups and owner entries.
    /// </summary>
    private bool IsValid()
    {
      NamedSelectFromValue invalidOwnerItem;
      int invalidGroupIndex;
      return IsValid(out invalidOwnerItem, out invalidGroupIndex);
    }

    /// <summary>
    /// Checks every selectable owner level and records the first invalid level and group index. The
    /// user level accepts a setting that has an inherited value or is valid; other levels check
    /// only initialised settings. Each owner entry's flag is set, and the result is true only when
    /// every level passes.
    /// </summary>
    private bool IsValid(out NamedSelectFromValue invalidOwnerItem, out int invalidGroupIndex)
    {
      bool result = true;
      invalidOwnerItem = null;
      invalidGroupIndex = -1;
      foreach (NamedSelectFromValue entry in _ownerTypes)
      {
        bool ownerTypeResult = true;
        ReportingSettingsOwnerType ownerType = (ReportingSettingsOwnerType)entry.Value;
        ReportDefinitionSettings settings = _settingsByOwner[ownerType];
        bool isUser = (ownerType == ReportingSettingsOwnerType.User);
        // For the selected level the displayed group rows are walked, so their IsValid flags can
        // be updated for the list; other levels are checked through their raw groups without
        // touching display rows.
        if (ownerType == (ReportingSettingsOwnerType)SelectedOwnerType)
        {
          // Prepare the _groups collection for display
          int groupIndex = 0;
          foreach (SettingGroup group in _groups)
          {
            bool groupResult = true;
            foreach (ReportDefinitionSetting setting in group.Group.Settings)
            {
              bool settingResult = true;
              // The user level must end up with a valid value for every setting, either its own or
              // an inherited one, while other levels may leave settings unset.
              if (isUser)
              {
                settingResult = setting.HasInheritedValue || setting.IsValid;
              }
              else if (setting.IsInitialised)
              {
                settingResult = setting.IsValid;
              }
              if (!settingResult)
              {
                groupResult = false;
                // Scanning of a group stops at its first invalid setting, and only the first
                // invalid group across all levels is recorded.
                if (invalidGroupIndex >= 0)
                  break;
                invalidGroupIndex = groupIndex;
                invalidOwnerItem = entry;
                break;
              }
            }
            group.IsValid = groupResult;
            ownerTypeResult &= groupResult;
            groupIndex += 1;
          }
        }
        else
        {
          // Need to mark this as invalid if one of its children is invalid
          int groupIndex = 0;
          // For levels not shown, every setting is checked and the group index counts positions in
          // settings.Groups.
          foreach (ReportDefinitionSettingGroup group in settings.Groups)
          {
            bool groupResult = true;
            foreach (ReportDefinitionSetting setting in group.Settings)
            {
              if (isUser)
              {
                groupResult &= setting.HasInheritedValue || setting.IsValid;
              }
              else if (setting.IsInitialised)
              {
                groupResult &= setting.IsValid;
              }
            }
            // The first failing group is recorded only if no earlier level or group has already
            // been recorded.
            if (!groupResult && invalidGroupIndex < 0)
            {
              invalidGroupIndex = groupIndex;
              invalidOwnerItem = entry;
            }
            ownerTypeResult &= groupResult;
            groupIndex += 1;
          }
        }

        // The flag on the owner entry lets the owner picker mark levels that contain invalid
        // settings.
        entry.IsValid = ownerTypeResult;
        result &= ownerTypeResult;
      }

      return result;
    }

    /// <summary>
    /// Closing without committing is always allowed; a committing close defers to the base class
    /// check.
    /// </summary>
    public override bool CanClose(bool closeResult)
    {
      return !closeResult || base.CanClose(closeResult);
    }

    /// <summary>
    /// Localization set up in the constructor is cleared on every owner's settings before the base
    /// close runs, whatever the close result.
    /// </summary>
    public override void Close(bool closeResult)
    {
      foreach (ReportDefinitionSettings settings in _settingsByOwner.Values)
      {
        settings.ClearUiLocalization();
      }
      base.Close(closeResult);
    }
    #endregion Private functions
  }
}
