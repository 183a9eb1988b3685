using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Defines a CRI setting.
  /// </summary>
  [Serializable]
  public class CriSettingDefinition
  {
    private string _group;
    private string _name;
    private string _description;
    private SettingValueType _valueType;
    /// <summary>
    /// Null or empty means free entry; otherwise the value must be one of these.
    /// </summary>
    private List<string> _selectFromValues;
    private string _defaultValue;
    /// <summary>
    /// A delegate field, so serializing this class needs its target to be serializable too; it can
    /// also be null, meaning no validation.
    /// </summary>
    private ValidationHandler _validateValueHandler;
    private string _validationFailureMessage;

    // if _dataProviderSetting is set, setting values are retrieved from a data provider.
    private IDataProviderReportSetting _dataProviderSetting = null;

    /// <summary>
    /// Parameterless for serialization; every field stays null or default until its property is
    /// set.
    /// </summary>
    public CriSettingDefinition() { }

    public CriSettingDefinition(string group, string name,
      string description, SettingValueType valueType,
      List<string> selectFromValues, string defaultValue,
      ValidationHandler validateValueHandler = null, string validationFailureMessage = null)
    {
      _group = group;
      _name = name;
      _description = description;
      _valueType = valueType;
      _selectFromValues = selectFromValues;
      _defaultValue = defaultValue;
      _validateValueHandler = validateValueHandler;
      _validationFailureMessage = validationFailureMessage;
    }

    /// <summary>
    /// Gets or sets the group the setting belongs to (used for display purposes only).
    /// </summary>
    public string Group
    {
      get { return _group; }
      set { _group = value; }
    }

    /// <summary>
    /// Gets or sets the name of the setting.
    /// </summary>
    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    /// <summary>
    /// Gets or sets the description of the setting.
    /// </summary>
    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    /// <summary>
    /// Gets or sets the type of value.
    /// </summary>
    public SettingValueType ValueType
    {
      get { return _valueType; }
      set { _valueType = value; }
    }

    /// <summary>
    /// Gets or sets the list of values from which a value must be selected.
    /// </summary>
    public List<string> SelectFromValues
    {
      get { return _selectFromValues; }
      set { _selectFromValues = value; }
    }

    /// <summary>
    /// Gets or sets the default value of the setting.
    /// </summary>
    public string DefaultValue
    {
      get { return _defaultValue; }
      set { _defaultValue = value; }
    }

    /// <summary>
    /// Gets or sets the validation handler.
    /// </summary>
    public ValidationHandler ValidateValueHandler
    {
      get { return _validateValueHandler; }
      set { _validateValueHandler = value; }
    }

    /// <summary>
    /// Gets or sets the validation failure message.
    /// </summary>
    public string ValidationFailureMessage
    {
      get { return _validationFailureMessage; }
      set { _validationFailureMessage = value; }
    }

    /// <summary>
    /// Gets or sets the <see cref="IDataProviderReportSetting" />.
    /// </summary>
    public IDataProviderReportSetting DataProviderSetting
    {
      get { return _dataProviderSetting; }
      set { _dataProviderSetting = value; }
    }

    /// <summary>
    /// Delegate for a handler that validates a value. 
    /// </summary>
    /// <param name="value">The value to be validated.</param>
    /// <returns>True or False. If False, ValidationFailureMessage will be shown to user.</returns>
    public delegate bool ValidationHandler(string value);
  }
}
