using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Reads an RDL document into a report definition and makes a runtime report of it.
    /// Definitions read for the shared cache are kept by the id of their template, so that
    /// later runs of the same template reuse them until the template changes.
    /// </summary>
    public class RDLParser
    {
        private static readonly object _cacheLock = new object();
        private static readonly Dictionary<Guid, CachedDefinition> _cache = new Dictionary<Guid, CachedDefinition>();

        private readonly string _rdl;
        private readonly Guid _reportDefinitionId;

        public RDLParser(string rdl, Guid reportDefinitionId)
        {
            _rdl = rdl;
            _reportDefinitionId = reportDefinitionId;
        }

        /// <summary>
        /// Reads the document. With includeOwnerReportInLinks the definition is shared through
        /// the cache with other reports of the same template; without it the report gets a
        /// definition of its own that no later parse replaces.
        /// </summary>
        /// <summary>
        /// When false, Parse reads the document afresh and leaves the cache as it is.
        /// </summary>
        public bool UseCachedReports { get; set; } = true;

        /// <summary>
        /// Reads the document afresh, numbering its elements from objectCount on, as the
        /// definition of a subreport is numbered after its host's.
        /// </summary>
        public Report Parse(int objectCount)
        {
            return new Report(ParseDefinition(_rdl, _reportDefinitionId, null, objectCount));
        }

        public Report Parse()
        {
            return Parse(true);
        }

        public Report Parse(bool includeOwnerReportInLinks)
        {
            ReportDefn definition = null;
            includeOwnerReportInLinks &= UseCachedReports;
            if (includeOwnerReportInLinks && _reportDefinitionId != Guid.Empty)
            {
                lock (_cacheLock)
                {
                    if (_cache.TryGetValue(_reportDefinitionId, out CachedDefinition cached) && cached.Rdl == _rdl)
                        definition = cached.Definition;
                }
            }

            if (definition == null)
            {
                definition = ParseDefinition(_rdl, _reportDefinitionId, null);
                if (includeOwnerReportInLinks && _reportDefinitionId != Guid.Empty)
                {
                    lock (_cacheLock)
                        _cache[_reportDefinitionId] = new CachedDefinition(_rdl, definition);
                }
            }
            return new Report(definition);
        }

        /// <summary>
        /// Reads a definition; a subreport's is read for the Subreport item that holds it.
        /// </summary>
        internal static ReportDefn ParseDefinition(string rdl, Guid reportDefinitionId, Subreport subreport)
        {
            return ParseDefinition(rdl, reportDefinitionId, subreport, 0);
        }

        internal static ReportDefn ParseDefinition(string rdl, Guid reportDefinitionId, Subreport subreport, int objectCount)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(rdl ?? string.Empty);
            }
            catch (XmlException ex)
            {
                throw new ParserException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RDLParser_XmlFailed"), ex.Message));
            }

            XmlNode reportNode = document.DocumentElement;
            if (reportNode == null || reportNode.Name != "Report")
                throw new ParserException(EngineResourceHelper.GetResourceString("RDLEngine_RDLParser_RequiredElement"));

            ReportDefn definition = new ReportDefn(reportNode, new ReportLog(), reportDefinitionId, subreport, objectCount);
            definition.FinalPass();
            return definition;
        }

        public static void FlushCache()
        {
            lock (_cacheLock)
                _cache.Clear();
        }

        /// <summary>
        /// Reads a changed template into the cache in place of the definition held for its id.
        /// </summary>
        public static void RefreshTemplate(Guid reportDefinitionId, string rdl)
        {
            ReportDefn definition = ParseDefinition(rdl, reportDefinitionId, null);
            lock (_cacheLock)
                _cache[reportDefinitionId] = new CachedDefinition(rdl, definition);
        }

        private sealed class CachedDefinition
        {
            internal CachedDefinition(string rdl, ReportDefn definition)
            {
                Rdl = rdl;
                Definition = definition;
            }

            internal string Rdl { get; }

            internal ReportDefn Definition { get; }
        }
    }
}
