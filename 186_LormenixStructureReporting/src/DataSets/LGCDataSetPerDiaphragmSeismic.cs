/*
 * Defines three report data set creators that follow one pattern. Each returns a fixed name, fixed
 * string IDs for its display name, description and category, and a list of typed fields with
 * defaults from GetDataSetItems. The seismic and wind per-diaphragm sets are keyed by LevelID, and
 * the site-wide wind set by JobID. All three report the same LGCDataSetCategory, declare no table,
 * row or query interfaces, and are always licensed and visible. None of them keeps state, so every
 * getter call builds new lists.
 */
using System;
using System.Collections.Generic;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Common_Queries;

namespace LormeNix.Structure.Reporting.DataSets
{
    #region PerDiaphragmSeismic Dataset

    /// <summary>
    /// Creator for the per-diaphragm seismic data set. It is described only through the
    /// IDataSetCreator members below.
    /// </summary>
    public class LGCDataSetPerDiaphragmSeismic : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // The list holds 23 fields. LevelID and Level are strings, and the other 21 are Single
            // values that all default to 0f. LevelID stores a Guid as text, so its default is
            // Guid.Empty.ToString() rather than an empty string.
            return new List<DataSetField>()
            {
                new DataSetField("LevelID", ReportStrings.ID.LGCPerDiaphragmSeismicLevelIDDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicLevelIDDSdescription, typeof(string), Guid.Empty.ToString()),
                new DataSetField("Level", ReportStrings.ID.LGCPerDiaphragmSeismicLevelDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicLevelDSdescription, typeof(string), ""),
                new DataSetField("H1", ReportStrings.ID.LGCPerDiaphragmSeismicH1DStitle, ReportStrings.ID.LGCPerDiaphragmSeismicH1DSdescription, typeof(Single), 0f),
                new DataSetField("CvX", ReportStrings.ID.LGCPerDiaphragmSeismicChi_VxDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicChi_VxDSdescription, typeof(Single), 0f),
                new DataSetField("CvY", ReportStrings.ID.LGCPerDiaphragmSeismicChi_VyDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicChi_VyDSdescription, typeof(Single), 0f),
                new DataSetField("Fx", ReportStrings.ID.LGCPerDiaphragmSeismicFxDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFxDSdescription, typeof(Single), 0f),
                new DataSetField("Fy", ReportStrings.ID.LGCPerDiaphragmSeismicFyDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFyDSdescription, typeof(Single), 0f),
                new DataSetField("EqX", ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VxDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VxDSdescription, typeof(Single), 0f),
                new DataSetField("EqY", ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VyDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VyDSdescription, typeof(Single), 0f),
                new DataSetField("EqXASD", ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VxASDDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VxASDDSdescription, typeof(Single), 0f),
                new DataSetField("EqYASD", ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VyASDDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicEQ_VyASDDSdescription, typeof(Single), 0f),
                new DataSetField("FxM3D", ReportStrings.ID.LGCPerDiaphragmSeismicFx_M3DDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFx_M3DDSdescription, typeof(Single), 0f),
                new DataSetField("FyM3D", ReportStrings.ID.LGCPerDiaphragmSeismicFy_M3DDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFy_M3DDSdescription, typeof(Single), 0f),
                new DataSetField("EqXM3D", ReportStrings.ID.LGCPerDiaphragmSeismicEQ_Vx_M3DDStitle,ReportStrings.ID.LGCPerDiaphragmSeismicEQ_Vx_M3DDSdescription, typeof(Single), 0f),
                new DataSetField("EqYM3D", ReportStrings.ID.LGCPerDiaphragmSeismicEQ_Vy_M3DDStitle, ReportStrings.ID. LGCPerDiaphragmSeismicEQ_Vy_M3DDSdescription, typeof(Single), 0f),

                new DataSetField("FpMin", ReportStrings.ID.LGCPerDiaphragmSeismicFp_MinDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFp_MinDSdescription, typeof(Single), 0f),
                new DataSetField("FpMax", ReportStrings.ID.LGCPerDiaphragmSeismicFp_MaxDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFp_MaxDSdescription, typeof(Single), 0f),
                new DataSetField("FpxCalc", ReportStrings.ID.LGCPerDiaphragmSeismicFpxCalcDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFpxCalcDSdescription, typeof(Single), 0f),
                new DataSetField("FpxUsed", ReportStrings.ID.LGCPerDiaphragmSeismicFpxDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFpxDSdescription, typeof(Single), 0f),
                new DataSetField("FpyCalc", ReportStrings.ID.LGCPerDiaphragmSeismicFpyCalcDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFpyCalcDSdescription, typeof(Single), 0f),
                new DataSetField("FpyUsed", ReportStrings.ID.LGCPerDiaphragmSeismicFpyDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicFpyDSdescription, typeof(Single), 0f),
                new DataSetField("CumulativeWeight", ReportStrings.ID.LGCPerDiaphragmSeismicCumulativeWeightDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicCumulativeWeightDSdescription, typeof(Single), 0f),
              new DataSetField("LevelWeight", ReportStrings.ID.LGCPerDiaphragmSeismicLevelWeightDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicLevelWeightDSdescription, typeof(Single), 0f),
            };
        }

        public string DataSetName
        {
            // The name is the class name with "DataSet" removed. The two sibling classes follow
            // the same rule, giving "LGCSiteWideWind" and "LGCPerDiaphragmWind".
            get { return "LGCPerDiaphragmSeismic"; }
        }

        public List<Type> TableInterfaces
        {
            // Both interface lists are empty, unlike ElevationViewDrawingDataSet, which names
            // IDrawElevation as its row interface.
            get { return new List<Type>() { }; }
        }

        public List<Type> RowInterfaces
        {
            get { return new List<Type>() { }; }
        }

        public List<QueryParameterField> QueryParameters
        {
            get 
            {
                // No query parameters are declared, but an empty list is returned rather than
                // null.
                var parameters = new List<QueryParameterField>() { };
                return  parameters;
            }
        }

        public ReportStrings.ID DisplayName
        {
            // DisplayName and Description are IDs specific to this class, while Category is
            // shared.
            get { return ReportStrings.ID.LGCPerDiaphragmSeismicDisplayNameDataSetCat; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.LGCPerDiaphragmSeismicDescriptionDataSetCat; }
        }

        public ReportStrings.ID Category
        {
            // Category is LGCDataSetCategory, the same ID that the site-wide wind and
            // per-diaphragm wind classes return.
            get { return ReportStrings.ID.LGCDataSetCategory; }
        }

        public bool ValidLicensing
        {
            // Always true, because no licence check is made here.
            get { return true; }
        }

        public bool IsVisible
        {
            // Always true, so visibility does not vary with any input.
            get { return true; }
        }
    }

    #endregion PerDiaphragmSeismic Dataset


    #region SiteWideWind Dataset

    /// <summary>
    /// Creator for the site-wide wind data set. It has one JobID key and eight Single values, and
    /// no per-level key.
    /// </summary>
    public class LGCDataSetSiteWideWind : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // JobID is typed as string and defaults to Guid.Empty.ToString(), the same convention
            // used for LevelID in the other two classes. The remaining eight fields, from Alpha to
            // Zg, are Single and default to 0f.
            return new List<DataSetField>()
            {
                new DataSetField("JobID", ReportStrings.ID.LGCSiteWideWindJobID, ReportStrings.ID.LGCSiteWideWindJobIDDSdescription, typeof(string), Guid.Empty.ToString()),
                new DataSetField("Alpha", ReportStrings.ID.LGCSiteWideWindShieldingAlphaDStitle, ReportStrings.ID.LGCSiteWideWindShieldingAlphaDSdescription, typeof(Single) ,0f),
                new DataSetField("Ke", ReportStrings.ID.LGCSiteWideWindKe_Resonance_CorrectionFactorDStitle, ReportStrings.ID.LGCSiteWideWindKe_Resonance_CorrectionFactorDSdescription, typeof(Single), 0f),
                new DataSetField("Kh", ReportStrings.ID.LGCSiteWideWindTopographicalFactorKhDStitle, ReportStrings.ID.LGCSiteWideWindTopographicalFactorKhDSdescription, typeof(Single), 0f),
                new DataSetField("Kp", ReportStrings.ID.LGCSiteWideWindPlan_Aspect_RatioKpDStitle, ReportStrings.ID.LGCSiteWideWindPlan_Aspect_RatioKpDSdescription, typeof(Single), 0f),
                new DataSetField("PwParapet", ReportStrings.ID.LGCSiteWideWindParapetPressurePwDStitle, ReportStrings.ID.LGCSiteWideWindParapetPressurePwDSdescription, typeof(Single), 0f),
                new DataSetField("qh", ReportStrings.ID.LGCSiteWideWindMeanVelocityPressureVelPressqhDStitle, ReportStrings.ID.LGCSiteWideWindMeanVelocityPressureVelPressqhDSdescription, typeof(Single), 0f),
                new DataSetField("qp", ReportStrings.ID.LGCSiteWideWindPeakVelocityPressureVelPressqpDStitle, ReportStrings.ID.LGCSiteWideWindPeakVelocityPressureVelPressqpDSdescription, typeof(Single), 0f),
                new DataSetField("Zg", ReportStrings.ID.LGCSiteWideWindGust_SpeedEffect_ZgDStitle, ReportStrings.ID.LGCSiteWideWindGust_SpeedEffect_ZgDSdescription, typeof(Single), 0f)
            };
        }

        public string DataSetName
        {
            // The name is the class name with "DataSet" removed.
            get { return "LGCSiteWideWind"; }
        }

        public List<Type> TableInterfaces
        {
            // No table or row interfaces are declared, and both getters return new empty lists.
            get { return new List<Type>() { }; }
        }

        public List<Type> RowInterfaces
        {
            get { return new List<Type>() { }; }
        }

        public List<QueryParameterField> QueryParameters
        {
            get
            {
                // An empty, non-null parameter list is returned.
                var parameters = new List<QueryParameterField>() { };
                return parameters;
            }
        }

        public ReportStrings.ID DisplayName
        {
            get { return ReportStrings.ID.LGCSiteWideWindDisplayNameDataSetCat; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.LGCSiteWideWindDescriptionDataSetCat; }
        }

        public ReportStrings.ID Category
        {
            // This uses the shared LGC category, so the three LGC data sets report one common
            // category ID.
            get { return ReportStrings.ID.LGCDataSetCategory; }
        }

        public bool ValidLicensing
        {
            // Licensing and visibility are fixed at true, as in the other creators.
            get { return true; }
        }

        public bool IsVisible
        {
            get { return true; }
        }
    }

    #endregion SiteWideWind Dataset

    #region PerDiaphragmWind Dataset

    /// <summary>
    /// Creator for the per-diaphragm wind data set. It is keyed by LevelID, like the seismic set.
    /// </summary>
    public class LGCDataSetPerDiaphragmWind : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // LevelID reuses the seismic set's LevelID title and description IDs, so both data
            // sets show the same label for that key. The other eight fields are Single and default
            // to 0f.
            return new List<DataSetField>()
            {
                new DataSetField("LevelID", ReportStrings.ID.LGCPerDiaphragmSeismicLevelIDDStitle, ReportStrings.ID.LGCPerDiaphragmSeismicLevelIDDSdescription, typeof(string), Guid.Empty.ToString()),
                new DataSetField("CpLeewardX", ReportStrings.ID.LGCPerDiaphragmWindCpLeewardXDStitle, ReportStrings.ID.LGCPerDiaphragmWindCpLeewardXDSdescription, typeof(Single) ,0f),
                new DataSetField("CpLeewardY", ReportStrings.ID.LGCPerDiaphragmWindCpLeewardYDStitle, ReportStrings.ID.LGCPerDiaphragmWindCpLeewardYDSdescription, typeof(Single), 0f),
                new DataSetField("Gx", ReportStrings.ID.LGCPerDiaphragmWindGXDStitle, ReportStrings.ID.LGCPerDiaphragmWindGXDSdescription, typeof(Single), 0f),
                new DataSetField("Gy", ReportStrings.ID.LGCPerDiaphragmWindGYDStitle, ReportStrings.ID.LGCPerDiaphragmWindGYDSdescription, typeof(Single), 0f),
                new DataSetField("Kz", ReportStrings.ID.LGCPerDiaphragmWindKzDStitle, ReportStrings.ID.LGCPerDiaphragmWindKzDSdescription, typeof(Single), 0f),
                new DataSetField("PwX", ReportStrings.ID.LGCPerDiaphragmWindPWXDStitle, ReportStrings.ID.LGCPerDiaphragmWindPWXDSdescription, typeof(Single), 0f),
                new DataSetField("PwY", ReportStrings.ID.LGCPerDiaphragmWindPWYDStitle, ReportStrings.ID.LGCPerDiaphragmWindPWYDSdescription, typeof(Single), 0f),
                new DataSetField("qz", ReportStrings.ID.LGCPerDiaphragmWindVelocityPressureDStitle, ReportStrings.ID.LGCPerDiaphragmWindVelocityPressureDSdescription, typeof(Single), 0f)

                
            };
        }

        public string DataSetName
        {
            // The name is the class name with "DataSet" removed.
            get { return "LGCPerDiaphragmWind"; }
        }

        public List<Type> TableInterfaces
        {
            // No table or row interfaces are declared, so both getters return new empty lists.
            get { return new List<Type>() { }; }
        }

        public List<Type> RowInterfaces
        {
            get { return new List<Type>() { }; }
        }

        public List<QueryParameterField> QueryParameters
        {
            get
            {
                // An empty, non-null parameter list is returned.
                var parameters = new List<QueryParameterField>() { };
                return parameters;
            }
        }

        public ReportStrings.ID DisplayName
        {
            get { return ReportStrings.ID.LGCPerDiaphragmWindDisplayNameDataSetCat; }
        }

        public ReportStrings.ID Description
        {
            get { return ReportStrings.ID.LGCPerDiaphragmWindDescriptionDataSetCat; }
        }

        public ReportStrings.ID Category
        {
            // Category is the shared LGCDataSetCategory.
            get { return ReportStrings.ID.LGCDataSetCategory; }
        }

        public bool ValidLicensing
        {
            // Always true, because no licence check is made.
            get { return true; }
        }

        public bool IsVisible
        {
            // Always true, so the data set's visibility is fixed.
            get { return true; }
        }
    }

    #endregion PerDiaphragmWind Dataset
}
