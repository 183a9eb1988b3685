namespace LormeNix.Reporting.ReportEngine.Integration
{
    /// <summary>
    /// An enumeration of the value types available to a report command parameter.
    /// </summary>
    public enum SettingValueType
    {
        /// <summary>
        /// String is 0 and is the default for an unset type.
        /// </summary>
        String,
        Boolean,
        Integer,
        Real,
        Color,
        Length,
        Font,
        RSize,
        DateTime,

        /// <summary>
        /// DataProvider marks settings whose editing and display are delegated to an
        /// IDataProviderReportSetting.
        /// </summary>
        DataProvider,

        /// <summary>
        /// A setting defined without a value type, or with one that cannot be read.
        /// </summary>
        Undefined,

        /// <summary>
        /// A setting whose value is another setting of the report.
        /// </summary>
        Setting,

        // Part 186's report settings: BOOL is Boolean; a choice of an enumeration's values, a list
        // of integers, a list, and a setting of several values are value types of their own.
        Enumeration = 12,
        IntegerList = 13,
        List = 14,
        Multiple = 15,
        Text
    }
}
