using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet {
  /*<summary>
  This is the Elevation View Drawing table
  </summary>*/
  
  public class Elevation_View_DrawingTable : BaseReportingTable {
    
    public override string DataSetName {
      // Report layouts bind to this fixed name, which is why it is a literal and not localized.
      get { return "Elevation_View_Drawing"; }
    }

    public override string DataSetDisplayName {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_ELEVATION_VIEW_DRAWING_DISPLAY_NAME); }
    }

    public override string DataSetDescription {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_ELEVATION_VIEW_DRAWING_DESCRIPTION); }
    }

    public override string DataSetCategory {
      // The category text comes from ReportStrings, so the table is grouped under whatever heading
      // that ID resolves to.
      get { return ReportStrings.Text(ReportStrings.ID.IDS_PROVIDER_HEADER_SLOPE_AND_DEFLECTION); }
    }

    public override bool ValidLicensing {
      get { return true; }
    }

    public override bool IsVisible {
      get { return true; }
    }

    public override List<QueryParameterDescriptor> QueryParameters {
      get { return new List<QueryParameterDescriptor>(); }//No query parameters needed for this data table
    }

    /*<summary>
    Default Constructor
    </summary>*/
    public Elevation_View_DrawingTable()
      : base() {
    }
    /*<summary>
    Creates a new row of the data table
    </summary>
    <returns>A new row of the data table format</returns>*/
    public override IDataRow NewRow() {
      // The row is created empty and is not added to the table.
      return new Elevation_View_DrawingRow();
    }
    /*<summary>
    returns a new copied row of the data table from rowToCopy.
    </summary>
    <returns>A new copied row of the data table format</returns>*/
    public override IDataRow GetNewCopiedRow(IDataRow rowToCopy) {
      // Only an Elevation_View_DrawingRow, or a subclass, is copied. Any other input, or null,
      // returns null and nothing is added.
      if (rowToCopy is Elevation_View_DrawingRow) {
        Elevation_View_DrawingRow row = new Elevation_View_DrawingRow(rowToCopy as Elevation_View_DrawingRow);
        // The copy is stored in this table before it is returned.
        base.Add(row);
        return row;
      }
      return null;
    }
  }
}
