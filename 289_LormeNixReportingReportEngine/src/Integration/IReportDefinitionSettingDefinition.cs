using System;

using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Integration {
  /* 
    *  Defines the interface by which a command setting (parameter) interacts
    *  with ReportEngine.  ReportEngine may extract the information necessary
    *  to display the setting in UI form, as well as provide metric translations
    *  where necessary.
    */
  /// <summary>
  /// An interface representing the attribution of a Report Setting to the Report.  This is used as the internal group type for an exposed setting.
  /// </summary>
  public interface IReportDefinitionSettingDefinition
  {
    /// <summary>
    /// Id doubles as the setting name and is a string, not a Guid, unlike SharedDefinitionId.
    /// </summary>
    String Id { get; } // Synnonmous with setting name, reduced cardinality.
    Guid? SharedDefinitionId { get; }
    String DisplayName { get; }
    String Description { get; }
    String Category { get; }
    SettingValueType DataType { get; }
    String DefaultValue { get; }
    UnitsSet NativeUnits { get; }
    SettingSelectFromValuesDictionary SelectFromValues { get; }
    String StandardSelectFromValuesName { get; }
    String EmbeddedSelectFromValuesName { get; }
    int Sequence { get; }
    /// <summary>
    /// The setting named by ControllingSettingId drives visibility and enablement through the
    /// Hide/Disable flags below. UseDefaultIfHidden decides whether a hidden setting falls back to
    /// DefaultValue.
    /// </summary>
    String ControllingSettingId { get; }
    bool ControllingSettingSetActiveState { get; }
    bool HideIfControllingSettingIsActive { get; }
    bool DisableIfControllingSettingIsActive { get; }
    bool UseDefaultIfHidden { get; }
    int IndentLevel { get; }
    /// <summary>
    /// These are used together with DataType DataProvider; the configuration string is passed to
    /// configurable provider settings.
    /// </summary>
    IDataProviderReportSetting DataProviderSetting { get; }
    String DataProviderSettingConfiguration { get; }
    bool IsMultivalue { get; }
    /// <summary>
    /// Returns false with errorMessage set when the value is rejected.
    /// </summary>
    bool Validate(String value, out string errorMessage);
  }

}
