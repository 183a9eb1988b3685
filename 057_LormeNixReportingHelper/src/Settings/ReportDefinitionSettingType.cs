namespace LormeNix.Reporting.Helper.Settings {
  /// <summary>Used to specify the type of report definition setting that must be referenced.</summary>
  public enum ReportDefinitionSettingType {
    /// <summary>The setting maintained custom report item categories.</summary>
    ReportSetting,
    /// <summary>The setting maintained custom report item settings</summary>
    CriSetting
  }
}
