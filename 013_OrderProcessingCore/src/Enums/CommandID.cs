namespace OrderProcessingCore.Enums
{
    /// <summary>
    /// Commands make up the <see cref="Interfaces.ITask"/>. They are the specific actions that will be taken on the current job
    /// </summary>
    public enum CommandID
    {
        /// <summary>
        /// Unknown is below the real commands, which count up from zero; Validate rejects it.
        /// </summary>
        Unknown = -1,
        New = 0,
        Open,
        Save,
        ImportIFC,
        ConvertIFC,
        ApplyConversionRules,
        ResetDefaultIntersections,
        ExportIFC,
        AutoMergeOpenings,
        AutoMergeWalls,
        LabelTrusses,
        ExportBCCXML,
        ExportMXF,
        GenerateQCJointReport

    }
}
