/*
 * Declares a small references data set with an entity ID, an entity name and a count. It is
 * offered only when the AnyDesignWorkbench license option is selected. Every member computes its
 * result per call and keeps no state.
 */
using System;
using System.Collections.Generic;

using Daldaren.Security;

using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Utils;

namespace LormeNix.Structure.Reporting.DataSets
{
    public class ProxyReferencesDataSet : IDataSetCreator
    {
        /// <summary>
        /// The key "ReferencesData" differs from both the class name and the display-name string
        /// ID.
        /// </summary>
        public string DataSetName { get { return "ReferencesData"; } }

        public List<Type> TableInterfaces { get { return new List<Type>(); } }

        public List<Type> RowInterfaces { get { return new List<Type>(); } }

        public List<QueryParameterField> QueryParameters { get { return new List<QueryParameterField>(); } }

        public ReportStrings.ID DisplayName { get { return ReportStrings.ID.idDatSetNameReferencesDataSet; } }

        public ReportStrings.ID Description { get { return ReportStrings.ID.idDatSetDescReferencesDataSet; } }

        public ReportStrings.ID Category { get { return ReportStrings.ID.idCatReference; } }

        public bool ValidLicensing
        {
            // Queries SecurityChecker on every read instead of caching, so the result is whatever
            // IsOptionSelected reports at that moment.
            get { return SecurityChecker.IsOptionSelected(LicenseCategory.AnyDesignWorkbench); }
        }

        public bool IsVisible
        {
            get { return true; }
        }
        public List<DataSetField> GetDataSetItems()
        {
            // Returns a new three-field list per call. EntityID defaults to Guid.Empty, EntityName
            // to an empty string, and Count is an int defaulting to 0.
            return new List<DataSetField>()
            {
                new DataSetField("EntityID", ReportStrings.ID.fldEntityIDName, ReportStrings.ID.fldEntityIDDesc, typeof(Guid), Guid.Empty),
                new DataSetField("EntityName", ReportStrings.ID.fldEntityNameName, ReportStrings.ID.fldEntityNameDesc, typeof(string), string.Empty),
                new DataSetField("Count", ReportStrings.ID.fldCountName, ReportStrings.ID.fldCountDesc, typeof(int), 0)
            };
        }
    }
}
