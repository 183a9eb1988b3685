/*
 * Holds one report row of per-diaphragm seismic values as a set of named fields kept in the
 * inherited containedFields collection. The default constructor registers each field under a
 * string key, with its name and description string IDs, its declared type and a default value.
 * Each typed property then reads or writes that field's Value through the same key. The copy
 * constructor runs the default constructor first, so every key exists, and then copies all 23
 * values across through the properties: two strings and 21 floats.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet {
  /*<summary>
  This a row description of the per diaphragm seismic data
  </summary>*/
  public class LGCPerDiaphragmSeismicRow : BaseReportingRow {
    /*<summary>
    LevelID
    </summary>*/
    public string LevelID {
      // The getter casts the stored Value back to string and the setter writes through the same
      // key. The key text here must therefore match the one given to containedFields.Add in the
      // constructor, and renaming it in one place means renaming it in both.
      get { return (string)containedFields["LevelID"].Value; }
      set { containedFields["LevelID"].Value = value; }
    }
    /*<summary>
    Level
    </summary>*/
    public string Level {
      get { return (string)containedFields["Level"].Value; }
      set { containedFields["Level"].Value = value; }
    }
    /*<summary>
    H1
    </summary>*/
    public float H1 {
      // Like every float property in this row, the getter casts Value to float. Anything written
      // under this key by other means must therefore be a float, which both the typed setter and
      // the 0f default satisfy.
      get { return (float)containedFields["H1"].Value; }
      set { containedFields["H1"].Value = value; }
    }
    /*<summary>
    CvX
    </summary>*/
    public float CvX {
      // CvX and CvY are kept as two independent fields, and nothing in this row sets one from the
      // other.
      get { return (float)containedFields["CvX"].Value; }
      set { containedFields["CvX"].Value = value; }
    }
    /*<summary>
    CvY
    </summary>*/
    public float CvY {
      get { return (float)containedFields["CvY"].Value; }
      set { containedFields["CvY"].Value = value; }
    }
    /*<summary>
    Fx
    </summary>*/
    public float Fx {
      get { return (float)containedFields["Fx"].Value; }
      set { containedFields["Fx"].Value = value; }
    }
    /*<summary>
    Fy
    </summary>*/
    public float Fy {
      get { return (float)containedFields["Fy"].Value; }
      set { containedFields["Fy"].Value = value; }
    }
    /*<summary>
    EqX
    </summary>*/
    public float EqX {
      get { return (float)containedFields["EqX"].Value; }
      set { containedFields["EqX"].Value = value; }
    }
    /*<summary>
    EqY
    </summary>*/
    public float EqY {
      get { return (float)containedFields["EqY"].Value; }
      set { containedFields["EqY"].Value = value; }
    }
    /*<summary>
    EqXASD
    </summary>*/
    public float EqXASD {
      // The ASD values have their own keys and are stored apart from EqX and EqY; this row
      // computes none of them from another field.
      get { return (float)containedFields["EqXASD"].Value; }
      set { containedFields["EqXASD"].Value = value; }
    }
    /*<summary>
    EqYASD
    </summary>*/
    public float EqYASD {
      get { return (float)containedFields["EqYASD"].Value; }
      set { containedFields["EqYASD"].Value = value; }
    }
    /*<summary>
    FxM3D
    </summary>*/
    public float FxM3D {
      // The M3D fields are likewise separate from Fx, Fy, EqX and EqY, so each one has to be set
      // on its own.
      get { return (float)containedFields["FxM3D"].Value; }
      set { containedFields["FxM3D"].Value = value; }
    }
    /*<summary>
    FyM3D
    </summary>*/
    public float FyM3D {
      get { return (float)containedFields["FyM3D"].Value; }
      set { containedFields["FyM3D"].Value = value; }
    }
    /*<summary>
    EqXM3D
    </summary>*/
    public float EqXM3D {
      get { return (float)containedFields["EqXM3D"].Value; }
      set { containedFields["EqXM3D"].Value = value; }
    }
    /*<summary>
    EqYM3D
    </summary>*/
    public float EqYM3D {
      get { return (float)containedFields["EqYM3D"].Value; }
      set { containedFields["EqYM3D"].Value = value; }
    }
    /*<summary>
    FpMin
    </summary>*/
    public float FpMin {
      // FpMin and FpMax are stored as given. The row applies no ordering or range check between
      // them and the Fpx or Fpy values.
      get { return (float)containedFields["FpMin"].Value; }
      set { containedFields["FpMin"].Value = value; }
    }
    /*<summary>
    FpMax
    </summary>*/
    public float FpMax {
      get { return (float)containedFields["FpMax"].Value; }
      set { containedFields["FpMax"].Value = value; }
    }
    /*<summary>
    FpxCalc
    </summary>*/
    public float FpxCalc {
      get { return (float)containedFields["FpxCalc"].Value; }
      set { containedFields["FpxCalc"].Value = value; }
    }
    /*<summary>
    FpxUsed
    </summary>*/
    public float FpxUsed {
      // FpxUsed and FpxCalc are separate fields, so setting one leaves the other at whatever it
      // held before, which is 0f on a fresh row.
      get { return (float)containedFields["FpxUsed"].Value; }
      set { containedFields["FpxUsed"].Value = value; }
    }
    /*<summary>
    FpyCalc
    </summary>*/
    public float FpyCalc {
      get { return (float)containedFields["FpyCalc"].Value; }
      set { containedFields["FpyCalc"].Value = value; }
    }
    /*<summary>
    FpyUsed
    </summary>*/
    public float FpyUsed {
      get { return (float)containedFields["FpyUsed"].Value; }
      set { containedFields["FpyUsed"].Value = value; }
    }
    /*<summary>
    CumulativeWeight
    </summary>*/
    public float CumulativeWeight {
      // CumulativeWeight is a stored value in its own right and is not summed from LevelWeight by
      // this row.
      get { return (float)containedFields["CumulativeWeight"].Value; }
      set { containedFields["CumulativeWeight"].Value = value; }
    }
    /*<summary>
    LevelWeight
    </summary>*/
    public float LevelWeight {
      get { return (float)containedFields["LevelWeight"].Value; }
      set { containedFields["LevelWeight"].Value = value; }
    }
    
    /*<summary>
    Default Constructor
    </summary>*/
    public LGCPerDiaphragmSeismicRow() {
      // LevelID defaults to the string form of Guid.Empty rather than null. For each field, the
      // key, the first constructor argument and the property must use the same name, and the
      // typeof argument must agree with the property's cast.
      containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_LEVEL_ID_NAME,
        ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_LEVEL_ID_DESCRIPTION, typeof(System.String), Guid.Empty.ToString()));
      // Level starts as an empty string, so it is not null on a fresh row either.
      containedFields.Add("Level", new DataSetInternalField("Level", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_LEVEL_NAME,
        ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_LEVEL_DESCRIPTION, typeof(System.String), ""));
      // Every numeric field is declared as System.Single with a 0f default. The 0f literal keeps
      // the default a float, whereas an int or double literal would not match the float cast in
      // the getter.
      containedFields.Add("H1", new DataSetInternalField("H1", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_H1_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_H1_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("CvX", new DataSetInternalField("CvX", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_CVX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_CVX_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("CvY", new DataSetInternalField("CvY", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_CVY_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_CVY_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("Fx", new DataSetInternalField("Fx", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FX_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("Fy", new DataSetInternalField("Fy", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FY_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FY_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("EqX", new DataSetInternalField("EqX", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQX_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("EqY", new DataSetInternalField("EqY", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQY_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQY_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("EqXASD", new DataSetInternalField("EqXASD", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQXASD_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQXASD_DESCRIPTION,
        typeof(System.Single), 0f));
      containedFields.Add("EqYASD", new DataSetInternalField("EqYASD", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQYASD_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQYASD_DESCRIPTION,
        typeof(System.Single), 0f));
      containedFields.Add("FxM3D", new DataSetInternalField("FxM3D", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FXM3D_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FXM3D_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FyM3D", new DataSetInternalField("FyM3D", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FYM3D_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FYM3D_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("EqXM3D", new DataSetInternalField("EqXM3D", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQXM3D_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQXM3D_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("EqYM3D", new DataSetInternalField("EqYM3D", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQYM3D_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_EQYM3D_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FpMin", new DataSetInternalField("FpMin", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPMIN_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPMIN_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FpMax", new DataSetInternalField("FpMax", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPMAX_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPMAX_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FpxCalc", new DataSetInternalField("FpxCalc", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPXCALC_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPXCALC_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FpxUsed", new DataSetInternalField("FpxUsed", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPXUSED_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPXUSED_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FpyCalc", new DataSetInternalField("FpyCalc", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPYCALC_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPYCALC_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("FpyUsed", new DataSetInternalField("FpyUsed", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPYUSED_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_FPYUSED_DESCRIPTION, 
        typeof(System.Single), 0f));
      // The string IDs for the two weight fields use the shortened names CUMUWEIGHT and LEVWEIGHT,
      // while the keys stay CumulativeWeight and LevelWeight; the properties use only the keys.
      containedFields.Add("CumulativeWeight", new DataSetInternalField("CumulativeWeight", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_CUMUWEIGHT_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_CUMUWEIGHT_DESCRIPTION, 
        typeof(System.Single), 0f));
      containedFields.Add("LevelWeight", new DataSetInternalField("LevelWeight", ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_LEVWEIGHT_NAME, ReportStrings.ID.IDS_LGC_PER_DIAPHRAGM_SEISMIC_LEVWEIGHT_DESCRIPTION, 
        typeof(System.Single), 0f));
    }
    /// <summary>
    /// The copy constructor must chain to this(), because the setters below write into
    /// containedFields by key and no field exists until the default constructor has added it. A
    /// null rowToCopy throws a NullReferenceException at the first read, after the fields have
    /// already been created.
    /// </summary>
    public LGCPerDiaphragmSeismicRow(LGCPerDiaphragmSeismicRow rowToCopy)
      : this() {
      // Values pass through the typed properties, so each goes through the float or string cast on
      // the way out of the source. Each row builds its own fields, and strings are immutable while
      // floats are values, so a later set on either row does not show in the other.
      this.LevelID = rowToCopy.LevelID;
      this.Level = rowToCopy.Level;
      this.H1 = rowToCopy.H1;
      this.CvX = rowToCopy.CvX;
      this.CvY = rowToCopy.CvY;
      this.Fx = rowToCopy.Fx;
      this.Fy = rowToCopy.Fy;
      this.EqX = rowToCopy.EqX;
      this.EqY = rowToCopy.EqY;
      this.EqXASD = rowToCopy.EqXASD;
      this.EqYASD = rowToCopy.EqYASD;
      this.FxM3D = rowToCopy.FxM3D;
      this.FyM3D = rowToCopy.FyM3D;
      this.EqXM3D = rowToCopy.EqXM3D;
      this.EqYM3D = rowToCopy.EqYM3D;
      this.FpMin = rowToCopy.FpMin;
      this.FpMax = rowToCopy.FpMax;
      this.FpxCalc = rowToCopy.FpxCalc;
      this.FpxUsed = rowToCopy.FpxUsed;
      this.FpyCalc = rowToCopy.FpyCalc;
      this.FpyUsed = rowToCopy.FpyUsed;
      this.CumulativeWeight = rowToCopy.CumulativeWeight;
      // A field added to the default constructor also needs a line here; otherwise a copied row
      // keeps that field's default instead of the source value.
      this.LevelWeight = rowToCopy.LevelWeight;
    }
  }
}
