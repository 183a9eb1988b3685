namespace LormeNix.Administration.BusinessManagers.Scheduling
{
    /// <summary>
    /// The kind of a calendar attribute's column (the work order template's detail columns), as the
    /// scheduling screens (part 183) build their grid columns and editors from it: plain text,
    /// dates, check boxes and true/false values, lists and spinners, the personnel, shop, job site,
    /// inventory and status look-ups, and the columns that are hidden or read-only (defect data).
    /// </summary>
    public enum DetailColumnDataType
    {
        Text,
        Date,
        Checkbox,
        TrueFalse,
        List,
        SpinnerControl,
        FilePath,
        HiddenField,
        Property,
        Status,
        Class,
        Size,
        Shop,
        Jobsite,
        Inventory,
        Employee,
        CadPersonnel,
        ElectricalPersonnel,
        ProjectPlanPersonnel,
        SalesEngineerDesigner,
        SalesEngineerConstraints,
        FacilityCodeList,
        DefectTableStructureLevel
    }
}
