/*
 * Describes the raked-wall data set to the report engine: its fixed name, its localized display
 * text, the two query parameters it accepts, and how to make empty or copied RakedWallRow rows.
 * Licensing and visibility are always true for this set.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using System.Collections.Generic;

namespace LormeNix.Structure.Reporting.DataSets.DataSet;

public class RakedWallTable : BaseReportingTable
{
    public override string DataSetName => "RakedWall";

    public override string DataSetDisplayName => ReportStrings.Text(ReportStrings.ID.RakedWall_Record);

    public override string DataSetDescription => ReportStrings.Text(ReportStrings.ID.RakedWall_RecordDescription);

    public override string DataSetCategory => ReportStrings.Text(ReportStrings.ID.RakedWall_RecordCategory);

    public override bool ValidLicensing => true;

    public override bool IsVisible => true;

    /// <summary>
    /// A new list is built on every read, so a caller that changes it does not alter what later
    /// reads return.
    /// </summary>
    public override List<QueryParameterDescriptor> QueryParameters => new List<QueryParameterDescriptor>
    {
        new QueryParameterDescriptor("WallTypes", ReportStrings.Text(ReportStrings.ID.QueryParameter_RakedWallTypes), ReportStrings.Text(ReportStrings.ID.QueryParameterDescription_RakedWallTypes)),
        new QueryParameterDescriptor("SortOrder", ReportStrings.Text(ReportStrings.ID.QueryParameter_RakedWallSortOrder), ReportStrings.Text(ReportStrings.ID.QueryParameterDescription_RakedWallSortOrder))
    };

    public RakedWallTable() { }

    public override IDataRow NewRow() => new RakedWallRow();

    /// <summary>
    /// Returns null for any row that is not a RakedWallRow, including a null argument. Otherwise
    /// the copy is added to this table before it is returned, unlike NewRow, which only creates a
    /// row.
    /// </summary>
    public override IDataRow GetNewCopiedRow(IDataRow rowToCopy)
    {
        if (rowToCopy is not RakedWallRow) return null;
        var row = new RakedWallRow(rowToCopy as RakedWallRow);
        Add(row);
        return row;
    }

}
