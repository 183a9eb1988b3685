/*
 * Declares the field schema of a site-wide data set in the LGC category. It has a JobID held as
 * text, three other text fields (RiskCategory, SiteClass, SpectrumType) and thirty-six Single
 * values, all with empty or zero defaults. Like the other creators it holds no state.
 * GetDataSetItems and every property compute their result on each call, so the reporting layer may
 * query them in any order.
 */
using System;
using System.Collections.Generic;

using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    /// <summary>
    /// Has no query parameters, table interfaces or row interfaces, so the forty fields declared in
    /// GetDataSetItems are the whole description of a row.
    /// </summary>
    public class LGCDataSetSiteWideSeismic : IDataSetCreator
    {
        public List<DataSetField> GetDataSetItems()
        {
            // Returns a new list of forty fields per call. JobID is typed as string rather than
            // Guid, and its default is Guid.Empty.ToString(), the text form of an empty Guid, so
            // consumers receive text and not a Guid value. Every Single field defaults to 0.0f, a
            // float literal matching the declared type, and the other three string fields default
            // to String.Empty. After JobID the keys run in case-insensitive alphabetical order up
            // to Xy, with TotalWeight placed last, and this list order is the order in which the
            // fields are returned.
            return new List<DataSetField>()
                {
                new DataSetField("JobID", ReportStrings.ID.fldJobIDName, ReportStrings.ID.flnJobIDDesc,typeof(string), Guid.Empty.ToString()),
                new DataSetField("CsMaxX", ReportStrings.ID.fldCsMaxXName, ReportStrings.ID.fldCsMaxXDesc,typeof(Single), 0.0f),
                new DataSetField("CsMaxY", ReportStrings.ID.fldCsMaxYName, ReportStrings.ID.fldCsMaxYDesc,typeof(Single), 0.0f),
                new DataSetField("CsMinX", ReportStrings.ID.fldCsMinXName, ReportStrings.ID.fldCsMinXDesc,typeof(Single), 0.0f),
                new DataSetField("CsMinY", ReportStrings.ID.fldCsMinYName, ReportStrings.ID.fldCsMinYDesc,typeof(Single), 0.0f),
                new DataSetField("CsX", ReportStrings.ID.fldCsXName, ReportStrings.ID.fldCsXDesc,typeof(Single), 0.0f),
                new DataSetField("CsY", ReportStrings.ID.fldCsYName, ReportStrings.ID.fldCsYDesc,typeof(Single), 0.0f),
                new DataSetField("CtX", ReportStrings.ID.fldCtXName, ReportStrings.ID.fldCtXDesc,typeof(Single), 0.0f),
                new DataSetField("CtY", ReportStrings.ID.fldCtYName, ReportStrings.ID.fldCtYDesc,typeof(Single), 0.0f),
                new DataSetField("Cu", ReportStrings.ID.fldCuName, ReportStrings.ID.fldCuDesc,typeof(Single), 0.0f),
                new DataSetField("Fa", ReportStrings.ID.fldFaName, ReportStrings.ID.fldFaDesc,typeof(Single), 0.0f),
                new DataSetField("Fv", ReportStrings.ID.fldFvName, ReportStrings.ID.fldFvDesc,typeof(Single), 0.0f),
                new DataSetField("Hn", ReportStrings.ID.fldHnName, ReportStrings.ID.fldHnDesc,typeof(Single), 0.0f),
                new DataSetField("Kx", ReportStrings.ID.fldKxName, ReportStrings.ID.fldKxDesc,typeof(Single), 0.0f),
                new DataSetField("Ky", ReportStrings.ID.fldKyName, ReportStrings.ID.fldKyDesc,typeof(Single), 0.0f),
                new DataSetField("RiskCategory", ReportStrings.ID.fldRiskCategoryName, ReportStrings.ID.fldRiskCategoryDesc,typeof(string), String.Empty),
                new DataSetField("Rx", ReportStrings.ID.fldRxName, ReportStrings.ID.fldRxDesc,typeof(Single), 0.0f),
                new DataSetField("Ry", ReportStrings.ID.fldRyName, ReportStrings.ID.fldRyDesc,typeof(Single), 0.0f),
                new DataSetField("Sa", ReportStrings.ID.fldSaName, ReportStrings.ID.fldSaDesc,typeof(Single), 0.0f),
                new DataSetField("Sd1", ReportStrings.ID.fldSd1Name, ReportStrings.ID.fldSd1Desc,typeof(Single), 0.0f),
                new DataSetField("SdsUsedX", ReportStrings.ID.fldSdsUsedXName, ReportStrings.ID.fldSdsUsedXName,typeof(Single), 0.0f),
                new DataSetField("SdsUsedY", ReportStrings.ID.fldSdsUsedYName, ReportStrings.ID.fldSdsUsedYName, typeof(Single), 0.0f),
                new DataSetField("SiteClass", ReportStrings.ID.fldSiteClassName, ReportStrings.ID.fldSiteClassDesc,typeof(string), String.Empty),
                new DataSetField("Sm1", ReportStrings.ID.fldSm1Name, ReportStrings.ID.fldSm1Desc,typeof(Single), 0.0f),
                new DataSetField("Sms", ReportStrings.ID.fldSmsName, ReportStrings.ID.fldSmsDesc,typeof(Single), 0.0f),
                new DataSetField("SpectrumType", ReportStrings.ID.fldSpectrumTypeName, ReportStrings.ID.fldSpectrumTypeName,typeof(string), String.Empty),
                new DataSetField("Ss", ReportStrings.ID.fldSsName, ReportStrings.ID.fldSsDesc,typeof(Single), 0.0f),
                new DataSetField("TaX", ReportStrings.ID.fldTaXName, ReportStrings.ID.fldTaXDesc,typeof(Single), 0.0f),
                new DataSetField("TaY", ReportStrings.ID.fldTaYName, ReportStrings.ID.fldTaYDesc,typeof(Single), 0.0f),
                new DataSetField("TMaxX", ReportStrings.ID.fldTMaxXName, ReportStrings.ID.fldTMaxXName, typeof(Single), 0.0f),
                new DataSetField("TMaxY", ReportStrings.ID.fldTMaxYName, ReportStrings.ID.fldTMaxYName, typeof(Single), 0.0f),
                new DataSetField("TUsedX", ReportStrings.ID.fldTUsedXName, ReportStrings.ID.fldTUsedXDesc,typeof(Single), 0.0f),
                new DataSetField("TUsedY", ReportStrings.ID.fldTUsedYName, ReportStrings.ID.fldTUsedYDesc,typeof(Single), 0.0f),
                new DataSetField("Tx", ReportStrings.ID.fldTxName, ReportStrings.ID.fldTxDesc,typeof(Single), 0.0f),
                new DataSetField("Ty", ReportStrings.ID.fldTyName, ReportStrings.ID.fldTyDesc,typeof(Single), 0.0f),
                new DataSetField("Vx", ReportStrings.ID.fldVxName, ReportStrings.ID.fldVxDesc,typeof(Single), 0.0f),
                new DataSetField("Vy", ReportStrings.ID.fldVyName, ReportStrings.ID.fldVyDesc,typeof(Single), 0.0f),
                new DataSetField("Xx", ReportStrings.ID.fldXxName, ReportStrings.ID.fldXxDesc,typeof(Single), 0.0f),
                new DataSetField("Xy", ReportStrings.ID.fldXyName, ReportStrings.ID.fldXyDesc,typeof(Single), 0.0f),
                new DataSetField("TotalWeight", ReportStrings.ID.fldTotalWeightName, ReportStrings.ID.fldTotalWeightDesc,typeof(Single), 0.0f)
            };
        }
              
        /// <summary>
        /// The key is "LGCSiteWideSeismic" although the class is named LGCDataSetSiteWideSeismic,
        /// so a lookup by key must use this string and not the class name.
        /// </summary>
        public string DataSetName { get { return "LGCSiteWideSeismic"; } }

        /// <summary>
        /// Each of these getters builds a new empty list on every read, so callers never share a
        /// list instance and adding to one has no effect on this creator.
        /// </summary>
        public List<Type> TableInterfaces { get { return new List<Type>(); } }

        public List<Type> RowInterfaces { get { return new List<Type>(); } }

        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }

        /// <summary>
        /// DisplayName and Description return ReportStrings.ID values rather than text. The string
        /// used as a key in code is DataSetName.
        /// </summary>
        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.idDatSetSiteWideSeismicName; } }

        public ReportStrings.ID Description { get { return ReportStrings.ID.idDatSetSiteWideSeismicDesc; } }

        /// <summary>
        /// Files this data set under the LGC category, unlike the additional-materials set
        /// (miscellaneous category) and the references set (reference category).
        /// </summary>
        public ReportStrings.ID Category { get { return ReportStrings.ID.idCatLGC; } }

        /// <summary>
        /// Hard-coded true: no license option is checked before this data set is offered, unlike
        /// ProxyReferencesDataSet.
        /// </summary>
        public bool ValidLicensing
        {
            get { return true; }
        }

        /// <summary>
        /// Always true, so this flag never hides the data set.
        /// </summary>
        public bool IsVisible
        {
            get { return true; }
        }
    }
}
