/*
 * Declares the report table for site-wide wind values and its row type, built the same way as the
 * per-diaphragm wind table but holding a JobID instead of a LevelID. The table reports a fixed
 * dataset name, display texts and a category from ReportStrings, true for licensing and
 * visibility, and an empty parameter list, and it creates or copies LGCSiteWideWindRow instances.
 * The row keeps JobID and eight floats in containedFields under string keys shared by its
 * constructor and properties.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet {
  /*<summary>
  This is the site wide wind Data Table
  </summary>*/
  public class LGCSiteWideWindTable : BaseReportingTable {
    /// <summary>
    /// The dataset name is a literal that does not go through ReportStrings, unlike the display
    /// name and description below.
    /// </summary>
    public override string DataSetName {
      get { return "LGCSiteWideWind"; }
    }
    public override string DataSetDisplayName {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_NAME); }
    }
    public override string DataSetDescription {
      get { return ReportStrings.Text(ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_DESCRIPTION); }
    }
    /// <summary>
    /// The category uses the same job information string ID as the per-diaphragm wind table.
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
    /// A fresh empty list is returned on each read, so changes a caller makes to it are not kept.
    /// </summary>
    public override List<QueryParameterDescriptor> QueryParameters {
      get { return new List<QueryParameterDescriptor>(); }//No query parameters needed for this data table
    }
    /*<summary>
    Default Constructor
    </summary>*/
    public LGCSiteWideWindTable()
      : base() {
    }
    /*<summary>
    Creates a new row of the data table
    </summary>
    <returns>A new row of the data table format</returns>*/
    public override IDataRow NewRow() {
      // The new row holds default values only and is not added to the table; only GetNewCopiedRow
      // adds its result.
      return new LGCSiteWideWindRow();
    }
    /*<summary>
    returns a new copied row of the data table from rowToCopy.
    </summary>
    <returns>A new copied row of the data table format</returns>*/
    public override IDataRow GetNewCopiedRow(IDataRow rowToCopy) {
      // The is test rejects null and every other row type, so such input adds nothing and returns
      // null.
      if (rowToCopy is LGCSiteWideWindRow) {
        LGCSiteWideWindRow row = new LGCSiteWideWindRow(rowToCopy as LGCSiteWideWindRow);
        // The copy goes into this table before it is handed back to the caller.
        base.Add(row);
        return row;
      }
      return null;
    }
  }

  /*<summary>
  This a row description of LGCSiteWideWindTable
  </summary>*/
  public class LGCSiteWideWindRow : BaseReportingRow {
    /*<summary>
    JobID
    </summary>*/
    public string JobID {
      // The key here must match the one registered in the constructor, and the same holds for each
      // property below.
      get { return (string)containedFields["JobID"].Value; }
      set { containedFields["JobID"].Value = value; }
    }
    /*<summary>
    Alpha
    </summary>*/
    public float Alpha {
      get { return (float)containedFields["Alpha"].Value; }
      set { containedFields["Alpha"].Value = value; }
    }
    /*<summary>
    Ke
    </summary>*/
    public float Ke {
      get { return (float)containedFields["Ke"].Value; }
      set { containedFields["Ke"].Value = value; }
    }
    /*<summary>
    Kh
    </summary>*/
    public float Kh {
      get { return (float)containedFields["Kh"].Value; }
      set { containedFields["Kh"].Value = value; }
    }
    /*<summary>
    Kp
    </summary>*/
    public float Kp {
      get { return (float)containedFields["Kp"].Value; }
      set { containedFields["Kp"].Value = value; }
    }
    /*<summary>
    PwParapet
    </summary>*/
    public float PwParapet {
      get { return (float)containedFields["PwParapet"].Value; }
      set { containedFields["PwParapet"].Value = value; }
    }
    /*<summary>
    qh
    </summary>*/
    public float qh {
      // qh and qp are separate stored fields with lower-case keys, and this row derives neither
      // one from the other.
      get { return (float)containedFields["qh"].Value; }
      set { containedFields["qh"].Value = value; }
    }
    /*<summary>
    qp
    </summary>*/
    public float qp {
      get { return (float)containedFields["qp"].Value; }
      set { containedFields["qp"].Value = value; }
    }
    /*<summary>
    Zg
    </summary>*/
    public float Zg {
      get { return (float)containedFields["Zg"].Value; }
      set { containedFields["Zg"].Value = value; }
    }

    /*<summary>
    Default Constructor
    </summary>*/
    public LGCSiteWideWindRow() {
      // JobID uses the general job ID string IDs rather than site-wide wind ones, and it defaults
      // to the string form of Guid.Empty instead of null.
      containedFields.Add("JobID", new DataSetInternalField("JobID", ReportStrings.ID.IDS_FIELD_NAME_JOB_ID_NAME, ReportStrings.ID.IDS_FIELD_NAME_JOB_ID_DESCRIPTION, typeof(System.String), Guid.Empty.ToString()));
      // Each numeric field is typed System.Single with a 0f default, which keeps the float casts
      // in the getters valid on a fresh row.
      containedFields.Add("Alpha", new DataSetInternalField("Alpha", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_ALPHA_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_ALPHA_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Ke", new DataSetInternalField("Ke", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_KE_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_KE_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Kh", new DataSetInternalField("Kh", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_KH_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_KH_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Kp", new DataSetInternalField("Kp", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_KP_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_KP_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("PwParapet", new DataSetInternalField("PwParapet", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_PWPARAPET_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_PWPARAPET_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("qh", new DataSetInternalField("qh", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_QH_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_QH_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("qp", new DataSetInternalField("qp", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_QP_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_QP_DESCRIPTION, typeof(System.Single), 0f));
      containedFields.Add("Zg", new DataSetInternalField("Zg", ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_ZG_NAME, ReportStrings.ID.IDS_LGC_SITEWIDE_WIND_ZG_DESCRIPTION, typeof(System.Single), 0f));
    }
    /// <summary>
    /// The copy constructor chains to this() so the keys exist before the setters below write into
    /// them. A null rowToCopy throws a NullReferenceException at the JobID read.
    /// </summary>
    public LGCSiteWideWindRow(LGCSiteWideWindRow rowToCopy)
      : this() {
      this.JobID = rowToCopy.JobID;
      this.Alpha = rowToCopy.Alpha;
      this.Ke = rowToCopy.Ke;
      this.Kh = rowToCopy.Kh;
      this.Kp = rowToCopy.Kp;
      this.PwParapet = rowToCopy.PwParapet;
      this.qh = rowToCopy.qh;
      this.qp = rowToCopy.qp;
      // This copies the last field. Any field added to the default constructor needs its own line
      // here too, or copies keep that field's default.
      this.Zg = rowToCopy.Zg;
    }
  }
}
