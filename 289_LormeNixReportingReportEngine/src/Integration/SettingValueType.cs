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

        /// <summary>
        /// The other names of Boolean that part 186's report settings give: a check box, a yes/no
        /// choice and a bit are each a Boolean setting.
        /// </summary>
        Bool = Boolean,
        YesNoBoolean = Boolean,
        YesNo = Boolean,
        Check = Boolean,
        bit = Boolean,
    }
}
