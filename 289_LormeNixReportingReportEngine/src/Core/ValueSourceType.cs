namespace LormeNix.Reporting.ReportEngine.Core
{
  /// <summary>
  /// Specifies where the parameter's available values are obtained from, when using the Report Designer to display run-time prompts.
  /// </summary>
  public enum ValueSourceType
  {
    // NOTE: it is important to preserve the order of the enum values since they are used by the RDL library to check the report definition

    /// <summary>
    /// No valid option specified.
    /// </summary>
    None = 0,

    /// <summary>
    /// The parameter value is internal, that is provided by the parameter or settings value list.
    /// </summary>
    Internal,

    /// <summary>
    /// The parameter value is a standard value list.
    /// <note>
    /// not supported, for legacy schema v239
    /// </note>
    /// </summary>
    StandardValueList,

    /// <summary>
    ///  The values are provided by a dataset
    /// </summary>
    DataSet,

    /// <summary>
    ///  The values are provided by datafile file (external)
    /// </summary>
    FileName,

    /// <summary>
    /// The values are provided as an embedded value list.
    /// </summary>
    EmbeddedValueList

    // NOTE: in the case where a new parameter value source is introduced, please update the ValidateAvailableValues method in SPGJobManager accordingly
  }
}
