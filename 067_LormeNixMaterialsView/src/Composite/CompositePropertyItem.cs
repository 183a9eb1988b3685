namespace LormeNix.Materials.View.Composite
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using LormeNix.Common.BusinessEntities.Formulas;
  using LormeNix.Common.UI.UserControls.Formulas;
  using LormeNix.Foundation.Units;
  using LormeNix.Foundation.Utilities;
  using LormeNix.Foundation.Validation;
  using LormeNix.Materials.ModelAccess;
  using LormeNix.Materials.View.Converters;
  using LormeNix.Materials.View.UserDefined;

  /// <summary>Provides information for properties.</summary>
  public class CompositePropertyItem : HandleBase
  {
    /// <summary>
    /// Shared by all instances because it holds no per-item state.
    /// </summary>
    private static readonly DisplayUnitNameConverter _displayUnitNameConverter = new();

    private readonly CompositePropertyValueHandle? _compositeProperty;
    private readonly PropertyEditHandle? _materialPropertyValue;

    // editable display property values
    private IExternalUnit? _externalUnit;
    private string _name;
    private string _description;
    private bool _isModifiable;
    private string _value;
    /// <summary>
    /// Enum values are kept in display form in _value and turned back into stored form through
    /// _enumTypeConverter.
    /// </summary>
    private readonly bool _isEnumProperty; // specialization that allows a better interface to the property values if available (enum types are strings)
    private MaterialEnumTypeConverter? _enumTypeConverter;
    private IEnumerable<string> _standardValues;
    private Formula? _formula; // formula assigned to a composite property, or null
    private string _units;
    private readonly bool _isUserDefined;

    /// <summary>Gets the composite property type identifier.</summary>
    /// <value>The composite property type identifier.</value>
    public Guid CompositePropertyTypeId => this._compositeProperty?.CompositePropertyTypeId ?? Guid.Empty;

    /// <summary>Gets the composite property value.</summary>
    /// <value>The composite property value.</value>
    public CompositePropertyValueHandle? CompositePropertyValue => this._compositeProperty;

    /// <summary>Gets a value indicating whether this instance is a composite property.</summary>
    /// <value>
    /// <c>true</c> if this instance is a composite property; otherwise, <c>false</c>.
    /// </value>
    public bool IsCompositeProperty => this._compositeProperty is not null;

    /// <summary>Gets the material property type identifier.</summary>
    /// <value>The material property type identifier.</value>
    public Guid MaterialPropertyTypeId => this._materialPropertyValue?.PropertyTypeID ?? Guid.Empty;

    /// <summary>Gets the material property value.</summary>
    /// <value>The material property value.</value>
    public PropertyEditHandle? MaterialPropertyValue => this._materialPropertyValue;

    /// <summary>Gets a value indicating whether this instance is a material property.</summary>
    /// <value>
    /// <c>true</c> if this instance is a material property; otherwise, <c>false</c>.
    /// </value>
    public bool IsMaterialProperty => this._materialPropertyValue is not null;

    #region Properties
    /// <summary>Gets or sets the name.</summary>
    /// <value>The name.</value>
    public string Name
    {
      get => this._name;
      set
      {
        if (value == this._name)
        {
          return;
        }

        this._name = value;
        this.OnPropertyChanged("Name");
      }
    }

    /// <summary>Gets the name used for display purposes.</summary>
    /// <value>The display name.</value>
    public string DisplayName
    {
      get
      {
        // Predefined property types show a localized name; all others fall back to the editable
        // name.
        if (PredefinedPropertyType.LookupAll.TryGetValue(this.MaterialPropertyTypeId, out MaterialPropertyType? propertyType))
        {
          return MaterialManagementUIHelpers.GetResourceString(propertyType.DisplayName);
        }

        return this._name;
      }
    }

    /// <summary>Gets or sets the description.</summary>
    /// <value>The description.</value>
    public string Description
    {
      get => this._description;
      set
      {
        if (value == this._description)
        {
          return;
        }

        this._description = value;
        this.OnPropertyChanged("Description");
      }
    }

    /// <summary>Gets or sets a value indicating whether this instance is modifiable.</summary>
    /// <value>
    /// <c>true</c> if this instance is modifiable; otherwise, <c>false</c>.
    /// </value>
    public bool IsModifiable
    {
      get => this._isModifiable;
      set
      {
        if (value == this._isModifiable)
        {
          return;
        }

        this._isModifiable = value;
        this.OnPropertyChanged("IsModifiable");

        // Only one of the two handles is set, depending on which constructor ran; the flag is
        // passed on to whichever one exists.
        if (this._materialPropertyValue is not null)
        {
          this._materialPropertyValue.IsModifiable = this._isModifiable;
        }

        if (this._compositeProperty is not null)
        {
          this._compositeProperty.IsModifiable = this._isModifiable;
        }
      }
    }

    /// <summary>Gets or sets the value.</summary>
    /// <value>The value.</value>
    public string Value
    {
      get
      {
        // _value holds the display string, for enum properties too.
        return this._value;
      }

      set
      {
        if (this._materialPropertyValue is not null)
        {
          // Material values are compared in stored form, so entering the same quantity in
          // different text, for example "1.0" and "1", does not raise a change.
          string internalValue = this.GetInternalValue(value, out var internalVarReference, out IUnitConverter? converter);

          if (this._materialPropertyValue.Value != internalValue)
          {
            this._materialPropertyValue.Value = internalValue;

            if (this._isEnumProperty)
            {
              this._value = value;
            }
            else
            {
              // The displayed text is rebuilt from the converted value, so it takes the
              // converter's normal format, not what was typed.
              this._value = converter is null ? internalValue : converter.ConvertToExternal(internalVarReference, this._externalUnit, null);
            }

            this.OnPropertyChanged("Value");
          }
        }
        else if (this._compositeProperty is not null && this._compositeProperty.Value != value)
        {
          this._compositeProperty.Value = value;
          this._value = value;
          this.OnPropertyChanged("Value");
        }
      }
    }

    /// <summary>Gets the internal value.</summary>
    /// <value>The value.</value>
    public string InternalValue
    {
      get
      {
        return this.GetInternalValue(this._value, out _, out _);
      }
    }

    /// <summary>Gets a value indicating whether this instance is enum property.</summary>
    /// <value>
    /// <c>true</c> if this instance is enum property; otherwise, <c>false</c>.
    /// </value>
    public bool IsEnumProperty => this._isEnumProperty;

    /// <summary>Gets the enum type options.</summary>
    /// <value>The enum type options.</value>
    public IEnumerable<string> EnumTypeOptions
    {
      get
      {
        if (this._materialPropertyValue is null)
        {
          return Array.Empty<string>();
        }

        // A standard setter's list wins over the enum values of the property type.
        if (this._materialPropertyValue.PropertySetter is PropertySetter.StandardSetter setter)
        {
          return setter.StandardValues;
        }

        if (this._isEnumProperty)
        {
          return this._standardValues;
        }

        return Array.Empty<string>();
      }
    }

    /// <summary>Gets or sets the formula.</summary>
    /// <value>The formula.</value>
    public Formula? Formula
    {
      get => this._formula;
      set
      {
        if (value == this._formula)
        {
          return;
        }

        this._formula = value;
        this.OnPropertyChanged("Formula");

        if (this._compositeProperty is not null)
        {
          // Clearing the formula stores Guid.Empty, which the constructor reads back as "no
          // formula".
          this._compositeProperty.FormulaId = this._formula?.Id ?? Guid.Empty;
        }
      }
    }

    /// <summary>Gets or sets the units.</summary>
    /// <value>The units.</value>
    public string Units
    {
      get => this._units;
      set
      {
        if (value == this._units)
        {
          return;
        }

        this._units = value;
        this.OnPropertyChanged("Units");
      }
    }

    /// <summary>Gets a value indicating whether this instance is user defined.</summary>
    /// <value>
    /// <c>true</c> if this instance is user defined; otherwise, <c>false</c>.
    /// </value>
    public bool IsUserDefined => this._isUserDefined;
    #endregion

    /// <summary>Initializes a new instance of the <see cref="CompositePropertyItem"/> class.</summary>
    /// <param name="type">The composite property type.</param>
    /// <param name="compositeProperty">The composite property.</param>
    /// <param name="formulaLookup">The formula lookup view model.</param>
    public CompositePropertyItem(
      CompositePropertyTypeHandle type,
      CompositePropertyValueHandle compositeProperty,
      FormulaLookUpViewModel formulaLookup)
    {
      this._compositeProperty = compositeProperty;
      this._name = type.Name;
      this._description = type.Description;
      this._isModifiable = this._compositeProperty.IsModifiable;

      this._value = this._compositeProperty.Value;
      this._formula = null;

      if (this._compositeProperty.FormulaId != Guid.Empty)
      {
        // A formula id that is not in the lookup leaves Formula null, and the stored id stays
        // unchanged until Formula is set.
        DisplayFormula? formula = formulaLookup.Formulas.FirstOrDefault(df => df.Formula.Id == this._compositeProperty.FormulaId);
        if (formula is not null)
        {
          this._formula = formula.Formula;
        }
      }

      this._units = string.Empty;
      this._isUserDefined = true;
    }

    /// <summary>Initializes a new instance of the <see cref="CompositePropertyItem"/> class.</summary>
    /// <param name="materialPropertyValue">The material property value.</param>
    /// <param name="propertyTypes">The property types.</param>
    /// <param name="propertyDefinitions">The property definitions.</param>
    public CompositePropertyItem(
      PropertyEditHandle materialPropertyValue,
      PropertyTypeCollection propertyTypes,
      PropertyDefinitionCollection propertyDefinitions)
    {
      this._materialPropertyValue = materialPropertyValue;

      PropertyTypeHandle? propertyType = propertyTypes.Find(this._materialPropertyValue.PropertyTypeID);
      PropertyDefinitionHandle? propertyDefinition = propertyDefinitions.FindByPropertyTypeID(this._materialPropertyValue.PropertyTypeID);

      this._name = propertyType is null ? string.Empty : propertyType.Name;
      this._description = propertyType is null ? string.Empty : propertyType.Description;
      this._isModifiable = this._materialPropertyValue.IsModifiable;
      this._formula = null;
      this._isUserDefined = false;
      this._standardValues = Enumerable.Empty<string>();
      this._units = string.Empty;

      // Assumes the property type is always found; a missing type makes this line throw. An enum
      // type takes priority over any display unit.
      if (!string.IsNullOrEmpty(propertyType!.EnumType))
      {
        this._isEnumProperty = true;
        this._enumTypeConverter = new MaterialEnumTypeConverter(propertyType.EnumType);
        this._standardValues = this._enumTypeConverter.EnumValues;
      }
      else if (propertyDefinition is not null && propertyDefinition.DisplayUnitType > -1)
      {
        // A negative DisplayUnitType means no display unit, so the value is shown without
        // conversion.
        ExternalUnits extUnit = (ExternalUnits)propertyDefinition.DisplayUnitType;
        this._externalUnit = extUnit.ToExternalUnit();
      }

      if (this._externalUnit is not null)
      {
        this._units = BuildDisplayUnit(propertyType, propertyDefinition);

        // convert value to external value and load display properties
        if (string.IsNullOrEmpty(this._materialPropertyValue!.Value) ||
          !double.TryParse(this._materialPropertyValue.Value, out double value))
        {
          value = 0.0;
        }

        this._value = UnitsAPI.ConvertToExternal(value, this._externalUnit);
      }
      else
      {
        this._value = this._isEnumProperty
          ? (string)this._enumTypeConverter!.ConvertTo(this._materialPropertyValue.Value, typeof(string))!
          : this._materialPropertyValue.Value;
      }
    }

    private static string BuildDisplayUnit(PropertyTypeHandle propertyType, PropertyDefinitionHandle? propertyDefinition)
    {
      // Finds the display label for the unit among the units of the property's measurement type.
      foreach (EnumItem<ExternalUnits> unit in DisplayUnits.GetUnitList((MeasurementType)propertyType.MeasurementType))
      {
        if ((int)unit.Item == propertyDefinition!.DisplayUnitType)
        {
          return unit.ItemDisplayString;
        }
      }

      // not found: should only happen if unit type was "enum"
      return string.Empty;
    }

    /// <summary>Validates the specified value.</summary>
    /// <param name="valueToValidate">The value to validate.</param>
    /// <returns></returns>
    public bool Validate(string valueToValidate) =>
      this._materialPropertyValue is null ||
      (this._externalUnit is null || UnitsAPI.Instance.GetConverter(this._externalUnit.MeasurementType).ConvertToInternal(valueToValidate, this._externalUnit, out _));

    /// <summary>
    /// Turns display text into stored form: enum text through its converter, quantities through the
    /// unit converter, anything else unchanged. result receives the converted object, or null when
    /// nothing was converted.
    /// </summary>
    private string GetInternalValue(string externalValue, out object? result, out IUnitConverter? unitsConverter)
    {
      string internalValue = externalValue;
      result = null;

      unitsConverter = this._externalUnit is null ? null : UnitsAPI.Instance.GetConverter(this._externalUnit.MeasurementType);

      if (this._isEnumProperty)
      {
        internalValue = (string)this._enumTypeConverter!.ConvertFrom(externalValue)!;
      }
      else if (unitsConverter is not null)
      {
        // Text that fails to convert becomes 0, so invalid input is stored as zero unless it is
        // rejected by Validate first.
        result = unitsConverter.ConvertToInternal(externalValue, this._externalUnit, out result) ? result : 0;
        internalValue = result!.ToString();
      }

      return internalValue;
    }
  }
}
