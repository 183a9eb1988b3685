namespace LormeNix.Structure.Reporting.Panel.Utils
{
    // The kinds of rows a report table can also create. The data sets list them as their
    // TableInterfaces, and the tables that can make such rows implement them.

    /// <summary>A table that can also hold notching rows.</summary>
    public interface ICreateNotchingRows
    {
        /// <summary>A copy of the row, added to the table (the reporting table's own copy).</summary>
        LormeNix.Structure.Reporting.OfsDataProvider.IDataRow GetNewCopiedRow(LormeNix.Structure.Reporting.OfsDataProvider.IDataRow rowToCopy);
    }

    /// <summary>A table that can also hold general sheathing fastener rows.</summary>
    public interface ICreateSheathingFastenerGeneralRows
    {
        /// <summary>A copy of the row, added to the table (the reporting table's own copy).</summary>
        LormeNix.Structure.Reporting.OfsDataProvider.IDataRow GetNewCopiedRow(LormeNix.Structure.Reporting.OfsDataProvider.IDataRow rowToCopy);
    }

    /// <summary>A table that can also hold loose member rows.</summary>
    public interface ICreateLooseMemberRows
    {
        /// <summary>A copy of the row, added to the table (the reporting table's own copy).</summary>
        LormeNix.Structure.Reporting.OfsDataProvider.IDataRow GetNewCopiedRow(LormeNix.Structure.Reporting.OfsDataProvider.IDataRow rowToCopy);
    }

    /// <summary>A table that can also hold sheathing fastener costing rows.</summary>
    public interface ICreateSheathingFastenerCostingRows
    {
        /// <summary>A copy of the row, added to the table (the reporting table's own copy).</summary>
        LormeNix.Structure.Reporting.OfsDataProvider.IDataRow GetNewCopiedRow(LormeNix.Structure.Reporting.OfsDataProvider.IDataRow rowToCopy);
    }
}
