/*
 * Shows a dialog for entering a material property's name, description, data type, measurement unit
 * and enum type, all held in the nested ViewModel set as DataContext. OK runs validation first and
 * keeps the window open with an error message when any rule is broken. Once the window closes with
 * a true DialogResult, the Property getters expose the entered values, read straight from the view
 * model. The view model keeps the original name for two reasons: renaming back to it in any casing
 * passes the uniqueness checks, and only a new property may choose its data type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Resources;
using LormeNix.Materials.View.Rules;
using Resource = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.View.UserDefined
{
  /// <summary>
  /// Interaction logic for MaterialPropertyWindow.xaml
  /// </summary>
  public partial class MaterialPropertyWindow : Window
  {
    public string PropertyName
    {
      // Trimmed so surrounding spaces never reach the caller; the uniqueness checks trim the same
      // way.
      get { return ((ViewModel)DataContext).Name.Trim(); }
    }

    public string PropertyDescription
    {
      get { return ((ViewModel)DataContext).Description; }
    }

    public DataType PropertyDataType
    {
      get { return ((ViewModel)DataContext).DataType; }
    }

    public MeasurementType PropertyMeasurementType
    {
      get { return ((ViewModel)DataContext).MeasurementType; }
    }

    public string PropertyEnumType
    {
      get { return ((ViewModel)DataContext).EnumTypeString; }
    }

    public MaterialPropertyWindow()
    {
      InitializeComponent();
    }

    public MaterialPropertyWindow(UserDefinedViewModel parentViewModel, string name, string description, DataType dataType, MeasurementType measurementType, string enumType)
    {
      InitializeComponent();

      DataContext = new ViewModel(parentViewModel, name, description, dataType, measurementType, enumType);
      // Only focus on name if it's not set.
      if (string.IsNullOrEmpty(name))
        _propertyNameTextBox.Focus();
    }

    #region Event Handlers

    /// <summary>
    /// The event handler for the OK button.
    /// </summary>
    /// <param name="sender">The OK button.</param>
    /// <param name="e">The routed event arguments.</param>
    private void OnOK(object sender, RoutedEventArgs e)
    {
      // A null result or an empty list both count as valid.
      IList<BrokenRule> errors = ((ViewModel) DataContext).Validate();
      if (errors != null && errors.Count > 0)
      {
        // The message box is queued at ContextIdle instead of being shown inline, so it opens
        // after the click has been processed; the window stays open because DialogResult is left
        // unset.
        Dispatcher.BeginInvoke(new Action(() => MessageBoxEx.ShowErrorMessages(
                  LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, errors)), DispatcherPriority.ContextIdle);
      }
      else
      {
        // Only reached when validation found no broken rules; true marks the entries as accepted.
        DialogResult = true;
        Close();
      }
    }
    /// <summary>
    /// The event handler for the Cancel button.
    /// </summary>
    /// <param name="sender">The Cancel button.</param>
    /// <param name="e">The routed event arguments.</param>
    private void OnCancel(object sender, RoutedEventArgs e)
    {
      DialogResult = false;
      Close();
    }
    #endregion Event Handlers

    public class ViewModel : ValidatableViewModel, ILocalValidatable, PropertyNameUniqueValidationRule.IValidate
    {
      private readonly UserDefinedViewModel _parentViewModel;

      #region Private Fields

      private string _name;
      private readonly string _originalName;
      private string _description;
      private DataType _dataType;
      /// <summary>
      /// Static, so the unit list is built once and shared by every view model instance.
      /// </summary>
      private static readonly List<EnumItem<MeasurementType>> _propertyUnitTypes;
      #endregion Private Fields

      #region Public Properties

      #region Bound Properties

      public IEnumerable<DataType> DataTypeList
      {
        get { return LormeNix.Materials.View.DataType.List; }
      }

      public Visibility IsNumericType
      {
        get
        {
          // Collapsed for every type but Numeric; the DataType setter raises a change for this
          // property so bound elements update.
          return _dataType.Type != LormeNix.Materials.Model.DataTypeEnum.Numeric ? Visibility.Collapsed : Visibility.Visible;
        }
      }

      public IEnumerable<EnumItem<MeasurementType>> PropertyUnitTypes
      {
        get { return _propertyUnitTypes; }
      }

      public Visibility IsEnumType
      {
        get
        {
          return _dataType.Type != LormeNix.Materials.Model.DataTypeEnum.Enum ? Visibility.Collapsed : Visibility.Visible;
        }
      }

      public IEnumerable<EnumType> ApplicableEnumTypes
      {
        get { return EnumType.List; }
      }
      #endregion Bound Properties

      #region Editable Data Properties

      public string Name
      {
        get { return _name; }
        set
        {
          if (value == _name)
            return;

          _name = value;
          OnPropertyChanged("Name");
        }
      }

      public string Description
      {
        get { return _description; }
        set
        {
          if (value == _description)
            return;

          _description = value;
          OnPropertyChanged("Description");
        }
      }

      public DataType DataType
      {
        get { return _dataType; }
        set
        {
          // Compared by reference, so choosing another DataType instance always raises the three
          // notifications that keep IsNumericType and IsEnumType in step.
          if (ReferenceEquals(value, _dataType))
            return;

          _dataType = value;
          OnPropertyChanged("DataType");
          OnPropertyChanged("IsNumericType");
          OnPropertyChanged("IsEnumType");
        }
      }

      /// <summary>
      /// An empty original name marks a new property; an existing property's data type cannot be
      /// changed.
      /// </summary>
      public bool IsDataTypeEnabled { get { return string.IsNullOrEmpty(_originalName); } }

      #region Public Properties

      /// <summary>
      /// A unit is reported only for a Numeric type with a selection. Switching to a non-numeric
      /// type yields Unknown, even though the earlier selection is kept.
      /// </summary>
      public MeasurementType MeasurementType { get { return _dataType.Type != LormeNix.Materials.Model.DataTypeEnum.Numeric || _selectedPropertyUnitType == null ? MeasurementType.Unknown : _selectedPropertyUnitType.Item; } }

      EnumItem<MeasurementType> _selectedPropertyUnitType;
      public EnumItem<MeasurementType> SelectedPropertyUnitType
      {
        get { return _selectedPropertyUnitType; }
        set
        {
          if (ReferenceEquals(value, _selectedPropertyUnitType))
            return;

          _selectedPropertyUnitType = value;

          OnPropertyChanged("SelectedPropertyUnitType");
        }
      }

      /// <summary>
      /// Likewise empty unless the type is Enum and an enum type is selected, in which case the
      /// selected type's Type.Name is returned.
      /// </summary>
      public String EnumTypeString { get { return _dataType.Type != LormeNix.Materials.Model.DataTypeEnum.Enum || _selectedPropertyEnumType == null ? string.Empty : _selectedPropertyEnumType.Type.Name; } }

      EnumType _selectedPropertyEnumType;
      public EnumType SelectedPropertyEnumType
      {
        get { return _selectedPropertyEnumType; }
        set
        {
          if (ReferenceEquals(value, _selectedPropertyEnumType))
            return;

          _selectedPropertyEnumType = value;

          OnPropertyChanged("SelectedPropertyEnumType");
        }
      }

      #endregion Public Properties
      #endregion Editable Data Properties

      #endregion Public Properties

      #region Constructor

      static ViewModel()
      {
        // The None entry for Unknown goes ahead of the built list, so index 0 is the fallback the
        // constructor uses.
        _propertyUnitTypes = new List<EnumItem<MeasurementType>> { new EnumItem<MeasurementType>(MeasurementType.Unknown, Resource.None) };
        _propertyUnitTypes.AddRange(EnumItem<MeasurementType>.BuildList());
      }

      public ViewModel(UserDefinedViewModel parentViewModel, string name, string description, DataType dataType, MeasurementType measurementType, string enumType)
      {
        _parentViewModel = parentViewModel;

        _name = name;
        _originalName = _name;
        _description = description;
        _dataType = dataType;

        // First returns the earliest match, so Unknown maps to the None entry even if the built
        // list also holds Unknown; a value absent from the list falls back to that entry.
        if (_propertyUnitTypes.Any(t => t.Item == measurementType))
        {
          _selectedPropertyUnitType = _propertyUnitTypes.First(t => t.Item == measurementType);
        }
        else
        {
          _selectedPropertyUnitType = _propertyUnitTypes.First();
        }

        // Left null when no enum type name was given.
        if (!string.IsNullOrEmpty(enumType))
          _selectedPropertyEnumType = EnumType.Find(enumType);
      }

      #endregion Constructor

      #region ILocalValidationRule Implementation

      public bool DoLocalValidate(object value, Foundation.UI.Validation.Rules.RuleBase rule)
      {
        // Only NameUniqueValidationRule is checked; every other rule passes through the final
        // return.
        if (rule is NameUniqueValidationRule)
        {
          // Blank names pass here, leaving emptiness to other rules. A case-insensitive match to
          // the original also passes: renaming "Width" to " width " trims to "width", compares
          // equal and returns true.
          string newName = ((string)value).Trim();
          if (string.IsNullOrEmpty(newName))
            return true;

          if (string.Compare(_originalName, newName, true) == 0)
            return true;

          // Valid when no other property type has the name.
          return _parentViewModel.PropertyTypes.IsNameUnique(newName);
        }

        return true;
      }
      #endregion ILocalValidationRule Implementation

      #region PropertyNameUniqueValidationRule.IValidate

      /// <summary>
      /// Same trimming and original-name rules as DoLocalValidate, but uniqueness is tested by
      /// scanning the parent's property types directly.
      /// </summary>
      public bool CheckPropertyNameUnique(object value)
      {
        string newName = ((string)value).Trim();
        if (string.IsNullOrEmpty(newName))
          return true;

        // It's OK if the name is what it was when we first started.
        if (string.Compare(_originalName, newName, true) == 0)
          return true;

        // Case-insensitive, so "Width" collides with an existing "WIDTH".
        if (_parentViewModel.PropertyTypes.Any(prop =>
              string.Compare(prop.Name, newName, true) == 0))
          return false;

        return true;
      }

      #endregion
    }
  }
}
