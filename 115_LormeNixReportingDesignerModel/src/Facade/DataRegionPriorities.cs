namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// The order of a data region's properties in the property grid.
    /// </summary>
    public enum PropertyPriorities
    {
        KeepTogether = 10,
        NoRows = 20,
        DataSetName = 30,
        NestedRowsBehaviour = 40,
        PageBreakAtStart = 50,
        PageBreakAtEnd = 60,
        Filters = 70,
        RequeryOnUse = 80,
        RepeatContentInCsv = 90,
        BeforePrecalculatedValues = 100,
        AfterPrecalculatedValues = 110
    }

    /// <summary>
    /// The order of a data region's property categories, as the other design items give them.
    /// </summary>
    public enum CategoryPriorities
    {
        Layout = 15,
        DataRegion = 20
    }

    /// <summary>
    /// The category order a data region puts in place of its base's.
    /// </summary>
    public enum DesignerModelCategoryPriorities
    {
        Layout = 15
    }
}
