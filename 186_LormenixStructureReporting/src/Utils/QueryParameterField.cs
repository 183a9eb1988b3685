/*
 * Immutable pairing of a query parameter name with resource string IDs for its display name and
 * description, read back through get-only properties.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using System.Security;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;
using DataSets = LormeNix.Structure.Reporting.DataSets;
namespace LormeNix.Structure.Reporting.Utils
{
    public class QueryParameterField
    {
        private readonly string parameterName = string.Empty;
        /// <summary>
        /// Both IDs start as ReportStrings.ID.None, and the two-argument constructor keeps None for
        /// the description.
        /// </summary>
        private readonly ReportStrings.ID displayName = ReportStrings.ID.None;
        private readonly ReportStrings.ID description = ReportStrings.ID.None;

        /// <summary>
        /// Private, so instances come only from the public constructors, which always take a
        /// parameter name and a display name ID.
        /// </summary>
        private QueryParameterField() { }

        public QueryParameterField(string parameterName, ReportStrings.ID resourceDisplayName, ReportStrings.ID resourceDescription)
        {
            this.parameterName = parameterName;
            this.displayName = resourceDisplayName;
            this.description = resourceDescription;
        }

        public QueryParameterField(string parameterName, ReportStrings.ID resourceDisplayName)
            :this(parameterName, resourceDisplayName, ReportStrings.ID.None)
        {
        }

        public string ParameterName
        {
            get
            {
                return this.parameterName;
            }
        }

        public ReportStrings.ID DisplayName 
        {
            get
            {
                return this.displayName;
            }
        }

        public ReportStrings.ID Description
        {
            get
            {
                return this.description;
            }
        }

     
        
       
    }
}
