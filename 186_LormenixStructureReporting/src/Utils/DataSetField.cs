/*
 * Immutable description of one report data set field: its name, resource IDs for display name and
 * description, a type name string, a default value and a copy flag. Every public constructor
 * chains to the seven-argument string-typed one. The Type-taking overloads store type.ToString(),
 * the full type name such as "System.Double". Values are read back through get-only properties.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;
using System.Security;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using System;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.General.Utils;
using LormeNix.Structure.Reporting.Panel.Utils;
using DataSets = LormeNix.Structure.Reporting.DataSets;
namespace LormeNix.Structure.Reporting.Utils
{
    public class DataSetField
    {
        private readonly string fieldName = string.Empty;
        private readonly bool shouldCopy = true;
        private readonly ReportStrings.ID displayName;
        private readonly ReportStrings.ID description;
        private readonly string type;
        private readonly object defaultValue;
        private readonly bool isLicensed = true;

        /// <summary>
        /// Private, so instances come only from the public constructors that take a name, resource
        /// IDs, a type and a default.
        /// </summary>
        private DataSetField(){ }

        /// <summary>
        /// Short form in which ShouldCopy defaults to true.
        /// </summary>
        public DataSetField(string name, ReportStrings.ID displayName, ReportStrings.ID description, string type, object defaultValue)
            : this(name, displayName, description, type, defaultValue, true, true)
        {      
        }

        public DataSetField(string name, ReportStrings.ID displayName, ReportStrings.ID description, string type, object defaultValue, bool shouldCopy, bool isLicensed)
        {
            this.fieldName = name;
            this.description = description;
            this.displayName = displayName;
            this.type = type;
            this.defaultValue = defaultValue;
            this.shouldCopy = shouldCopy;
        }

        /// <summary>
        /// The type is turned into text with ToString(). Passing a null type throws
        /// NullReferenceException before the chained constructor runs.
        /// </summary>
        public DataSetField(string name, ReportStrings.ID displayName, ReportStrings.ID description, Type type, object defaultValue)
            :this(name, displayName, description, type.ToString(), defaultValue, true, true)
        {
        }

        public DataSetField(string name, ReportStrings.ID displayName, ReportStrings.ID description, Type type, object defaultValue, bool shouldCopy)
            : this(name, displayName, description, type.ToString(), defaultValue, shouldCopy, true)
        {
        }

        public DataSetField(string name, ReportStrings.ID displayName, ReportStrings.ID description, Type type, object defaultValue, bool shouldCopy, bool licensed)
            : this(name, displayName, description, type.ToString(), defaultValue, shouldCopy, licensed)
        {
        }

        

        public string FieldName
        {
            get
            {
                return this.fieldName;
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

        /// <summary>
        /// When built from a Type this is the full name, for example "System.String". The
        /// string-typed constructor stores whatever text it is given.
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }
        }

        public bool ShouldCopy
        {
            get
            {
                return this.shouldCopy;
            }
        }

        /// <summary>
        /// The default exactly as passed to the constructor; it may be null.
        /// </summary>
        public object DefaultValue
        {
            get
            {
                return defaultValue;
            }
        }

        public bool IsLicensed
        {
            get 
            {
                return isLicensed;
            }
        }
       
        
       
    }
}
