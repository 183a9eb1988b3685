/*
 * Declares the report table for per-diaphragm wind values together with its row type. The table
 * gives a fixed dataset identifier, display texts and a category from ReportStrings, true for
 * licensing and visibility, and no query parameters. NewRow and GetNewCopiedRow both produce
 * LGCPerDiaphragmWindRow instances. The row registers a LevelID string and eight floats in
 * containedFields, and its properties and copy constructor reach them through the same keys.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet {
  /*<summary>
  This is the per diaphragm wind Data Table
  </summary>*/
  public class LGCPerDiaphragmWindTable : BaseReportingTable {
    /// <summary>
    /// DataSetName is a fixed literal, unlike the display name and description, which are looked up
    /// through ReportStrings.Text on every read.
    /// </summary>
    public override string DataSetName {
      get { return "LGCPerDiaphragmWind"; }
    }
    public override string DataSetDisplayName {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_NAME); }
    }
    public override string DataSetDescription {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_DESCRIPTION); }
    }
    /// <summary>
    /// This table returns the same category string ID as LGCSiteWideWindTable, not a wind-specific
    /// one.
    /// </summary>
    public override string DataSetCategory {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_FIELD_CATEGORY_JOB_INFORMATION); }
    }
    public override bool ValidLicensing {
      get { return true; }
    }
    public override bool IsVisible {
      get { return true; }
    }
    /// <summary>
    /// A new empty list is built on each read, so a caller that adds to it changes nothing the
    /// table keeps.
    /// </summary>
    public override List<QueryParameterDescriptor> QueryParameters {
      get { return new List<QueryParameterDescriptor>(); }//No query parameters needed for this data table
    }
    /*<summary>
    Default Constructor
    </summary>*/
    public LGCPerDiaphragmWindTable()
      : base() {
    }
    /*<summary>
    Creates a new row of the data table
    </summary>
    <returns>A new row of the data table format</returns>*/
    public override IDataRow NewRow() {
      // NewRow only builds a row holding default values. Unlike GetNewCopiedRow, it does not add
      // the row to the table.
      return new LGCPerDiaphragmWindRow();
    }
    /*<summary>
    returns a new copied row of the data table from rowToCopy.
    </summary>
    <returns>A new copied row of the data table format</returns>*/
    public override IDataRow GetNewCopiedRow(IDataRow rowToCopy) {
      // The is test fails for null as well as for any other row type, and then nothing is added
      // and null is returned. For example, passing an LGCSiteWideWindRow here yields null.
      if (rowToCopy is LGCPerDiaphragmWindRow) {
        LGCPerDiaphragmWindRow row = new LGCPerDiaphragmWindRow(rowToCopy as LGCPerDiaphragmWindRow);
        // The copy is added to this table before it is returned, so the caller receives a row that
        // is already in the table.
        base.Add(row);
        return row;
      }
      return null;
    }
  }

  /*<summary>
  This a row description of LGCPerDiaphragmWindTable
  </summary>*/
  public class LGCPerDiaphragmWindRow : BaseReportingRow {
    /*<summary>
    LevelID
    </summary>*/
    public string LevelID {
      // Each property reaches its field through the key given to containedFields.Add in the
      // constructor, and the float getters cast Value back to float.
      get { return (string)containedFields["LevelID"].Value; }
      set { containedFields["LevelID"].Value = value; }
    }
    /*<summary>
    CpLeewardX
    </summary>*/
    public float CpLeewardX {
      get { return (float)containedFields["CpLeewardX"].Value; }
      set { containedFields["CpLeewardX"].Value = value; }
    }
    /*<summary>
    CpLeewardY
    </summary>*/
    public float CpLeewardY {
      get { return (float)containedFields["CpLeewardY"].Value; }
      set { containedFields["CpLeewardY"].Value = value; }
    }
    /*<summary>
    Gx
    </summary>*/
    public float Gx {
      get { return (float)containedFields["Gx"].Value; }
      set { containedFields["Gx"].Value = value; }
    }
    /*<summary>
    Gy
    </summary>*/
    public float Gy {
      get { return (float)containedFields["Gy"].Value; }
      set { containedFields["Gy"].Value = value; }
    }
    /*<summary>
    Kz
    </summary>*/
    public float Kz {
      get { return (float)containedFields["Kz"].Value; }
      set { containedFields["Kz"].Value = value; }
    }
    /*<summary>
    PwX
    </summary>*/
    public float PwX {
      get { return (float)containedFields["PwX"].Value; }
      set { containedFields["PwX"].Value = value; }
    }
    /*<summary>
    PwY
    </summary>*/
    public float PwY {
      get { return (float)containedFields["PwY"].Value; }
      set { containedFields["PwY"].Value = value; }
    }
    /*<summary>
    qz
    </summary>*/
    public float qz {
      get { return (float)containedFields["qz"].Value; }
      set { containedFields["qz"].Value = value; }
    }

    /*<summary>
    Default Constructor
    </summary>*/
    public LGCPerDiaphragmWindRow() {
      // LevelID defaults to the string form of Guid.Empty rather than null, while the eight float
      // fields below are declared as System.Single with 0f defaults to match the casts in their
      // properties.
      containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.IDS_LGC_WIND_LEVEL_ID_NAME, ReportStrings.ID.IDS_LGC_WIND_LEVEL_ID_DESCRIPTION, typeof(System.String), Guid.Empty.ToString()));
      containedFields.Add("CpLeewardX", new DataSetInternalField("CpLeewardX", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_CPLEEWARDX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_CPLEEWARDX_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("CpLeewardY", new DataSetInternalField("CpLeewardY", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_CPLEEWARDY_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_CPLEEWARDY_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Gx", new DataSetInternalField("Gx", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_GX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_GX_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Gy", new DataSetInternalField("Gy", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_GY_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_GY_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Kz", new DataSetInternalField("Kz", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_KZ_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_KZ_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("PwX", new DataSetInternalField("PwX", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_PWX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_PWX_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("PwY", new DataSetInternalField("PwY", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_PWY_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_PWY_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("qz", new DataSetInternalField("qz", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_QZ_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_WIND_QZ_DESCRIPTION, typeof(System.Single), 0f));
    }
    /// <summary>
    /// The copy constructor chains to this() so that every key exists before the setters write to
    /// it. A field added above needs a matching copy line here, or copies keep that field's
    /// default.
    /// </summary>
    public LGCPerDiaphragmWindRow(LGCPerDiaphragmWindRow rowToCopy)
      : this() {
      this.LevelID = rowToCopy.LevelID;
      this.CpLeewardX = rowToCopy.CpLeewardX;
      this.CpLeewardY = rowToCopy.CpLeewardY;
      this.Gx = rowToCopy.Gx;
      this.Gy = rowToCopy.Gy;
      this.Kz = rowToCopy.Kz;
      this.PwX = rowToCopy.PwX;
      this.PwY = rowToCopy.PwY;
      this.qz = rowToCopy.qz;
    }

  }
}
