/*
 * Gives the report engine one entry point to report storage: a lazily created singleton whose
 * constructor switches the connector to cached mode, plus static helpers that pass lookups of
 * shared parameters, settings, styles, templates and allowed context types to Connector.Current.
 * GetReportById loads a report or block template definition and parses it into a Report, returning
 * null when nothing is found or anything throws. The internal data source and context data set
 * helpers build XML nodes for a built-in source named ReportEngine and send queries that name the
 * context data set to ContextDataSet rather than to an external connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public class ReportingDataProvider
    {
        /// <summary>
        /// Created on the first read of Instance and held in this static field afterwards.
        /// </summary>
        private static ReportingDataProvider _Instance;
        private const string _internalDataSourceName = "ReportEngine";
        /// <summary>
        /// Composite format with one placeholder for the Name attribute; CreateInternalDataSource
        /// fills it with _internalDataSourceName, giving a DataSource element named ReportEngine
        /// with Internal as both provider and connect string.
        /// </summary>
        private const string _internalDataSourceXml = @"<DataSource Name=""{0}"">
            <ConnectionProperties>
               <DataProvider>Internal</DataProvider>
               <ConnectString>Internal</ConnectString>
            </ConnectionProperties>
         </DataSource>";

        public static ReportingDataProvider Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new ReportingDataProvider();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Private, so only Instance constructs it; the static methods do not run this constructor,
        /// so UseCache is set only once Instance has been read.
        /// </summary>
        private ReportingDataProvider()
        {
            Connector.Current.CachingMode = CachingMode.UseCache;
        }

        public string DefaultConnectionString
        {
            get { return EnvironmentData.Current.DefaultSqlConnectionString; }
        }

        public static string InternalDataSourceName
        {
            get { return _internalDataSourceName; }
        }

        /// <summary>
        /// Reads and writes the connector's global caching mode, so setting it affects every caller
        /// of Connector.Current, not only this instance; setting false restores UseCache rather
        /// than any earlier mode.
        /// </summary>
        public bool BypassReportCache
        {
            get { return Connector.Current.CachingMode == CachingMode.Bypass; }
            set { Connector.Current.CachingMode = (value ? CachingMode.Bypass : CachingMode.UseCache); }
        }

        #region shared definitions

        internal static List<ReportParameter> GetAllSharedParameters(ReportDefn reportDefinition)
        {
            return Connector.Current.GetAllSharedParameters(reportDefinition);
        }

        internal static Dictionary<string, ReportSettingDefinition> GetAllSharedSettings(bool activeOnly)
        {
            return Connector.Current.GetAllSharedSettings(activeOnly);
        }

        public static void GetAllSharedParametersAndSettings(bool activeOnly,
           out IList<ReportParameter> parameters, out IList<ReportSettingDefinition> settings)
        {
            Connector.Current.GetAllSharedParametersAndSettings(activeOnly, out parameters, out settings);
        }

        /// <summary>
        /// isReportDefinition picks between the report template and block template lookups, and
        /// objectCount is handed to the parser unchanged.
        /// </summary>
        public static Report GetReportById(Guid reportId, bool isReportDefinition, int objectCount)
        {
            try
            {
                string definition;
                string description;
                string key;

                if (isReportDefinition)
                {
                    Connector.Current.TryGetReportTemplateById(reportId, out definition, out key, out description);
                }
                else
                {
                    Connector.Current.TryGetBlockTemplateById(reportId, out definition, out key, out description);
                }

                // A null or empty definition skips parsing and returns null.
                if (!string.IsNullOrEmpty(definition))
                {
                    RDLParser rp = new RDLParser(definition, reportId);
                    rp.UseCachedReports = false;
                    Report report = rp.Parse(objectCount);

                    if (report != null)
                    {
                        // Stamps the stored id and description onto the parsed definition so
                        // callers see the values from storage.
                        report.ReportDefinition.ReportDefinitionId = reportId;
                        report.ReportDefinition.Description = description;
                    }
                    return report;
                }
            }
            catch (Exception)
            { }
            return null;
        }

        #endregion

        #region global styles

        public static Styles GetGlobalStyles()
        {
            return Connector.Current.LoadSharedStyles();
        }

        #endregion

        #region internal data sources/sets

        /// <summary>
        /// String equality here is ordinal and case-sensitive, so only the exact name ReportEngine
        /// matches and null returns false.
        /// </summary>
        public static bool IsInternalDataSource(string name)
        {
            return (name == _internalDataSourceName);
        }

        public static bool IsInternalDataSet(string name)
        {
            return (name == ContextDataSet.DataSetName);
        }

        /// <summary>
        /// With embedInCollection the element is wrapped in a DataSources root, and because the
        /// document element is returned, callers then get the wrapper rather than the DataSource
        /// itself.
        /// </summary>
        internal static XmlNode CreateInternalDataSource(bool embedInCollection)
        {
            string xml;

            if (embedInCollection)
            {
                StringBuilder arxml = new StringBuilder();
                arxml.Append("<DataSources>");
                arxml.AppendFormat(_internalDataSourceXml, _internalDataSourceName);
                arxml.Append("</DataSources>");
                xml = arxml.ToString();
            }
            else
            {
                xml = String.Format(_internalDataSourceXml, _internalDataSourceName);
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            return doc.DocumentElement;
        }

        /// <summary>
        /// Mirrors CreateInternalDataSource with a DataSets wrapper; LoadXml throws an XmlException
        /// if the resulting text is not well-formed.
        /// </summary>
        internal static XmlNode CreateContextDataSet(bool embedInCollection)
        {
            string xml;

            if (embedInCollection)
            {
                xml = "<DataSets>" + ContextDataSet.DataSetSource + "</DataSets>";
            }
            else
            {
                xml = ContextDataSet.DataSetSource;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            return doc.DocumentElement;
        }

        /// <summary>
        /// Only the context data set is served internally; any other queryCommand returns null,
        /// which callers must treat as no internal rows.
        /// </summary>
        internal static Rows GetInternalData(Report report, Filters filters, string queryCommand)
        {
            Rows rows = null;

            if (queryCommand == ContextDataSet.DataSetName)
            {
                rows = ContextDataSet.GetContextDataRows(report, filters);
            }
            return rows;
        }
        #endregion


        #region allowed context checks
        /// <summary>
        /// Report allowed types are tried before block allowed types for the same id; a null
        /// report, a missing definition or an empty id returns null, as does an id found by neither
        /// lookup.
        /// </summary>
        internal static IList<DataContext.DataContextType> GetAllowedContextTypesForReport(Report report)
        {
            if (report != null && report.ReportDefinition != null && report.ReportDefinition.ReportDefinitionId != Guid.Empty)
            {
                IList<DataContext.DataContextType> allowedTypes;
                if (Connector.Current.TryGetReportAllowedContextTypesById(report.ReportDefinition.ReportDefinitionId, out allowedTypes))
                {
                    return allowedTypes;
                }
                else if (Connector.Current.TryGetBlockAllowedContextTypesById(report.ReportDefinition.ReportDefinitionId, out allowedTypes))
                {
                    return allowedTypes;
                }
            }
            return null;
        }
        #endregion

        #region create obects

        /// <summary>
        /// Builds the parameter from the root element of definition, with null as the second
        /// constructor argument; malformed XML throws, and the id passed in replaces any id the
        /// constructor set.
        /// </summary>
        internal static ReportParameter CreateSharedParameter(Guid id, string definition, ReportDefn reportDefinition)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(definition);
            ReportParameter sp = new ReportParameter(reportDefinition, null, doc.DocumentElement);
            sp.Id = id;
            return sp;
        }

        #endregion
    }
}
