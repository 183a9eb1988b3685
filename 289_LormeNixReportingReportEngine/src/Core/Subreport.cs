using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Subreport: another report definition run inside this one, from the suite's stored
    /// reports or report blocks, or from a file. It runs in the same runtime report as its host;
    /// its parameters take the values of its Parameter expressions for the host's row.
    /// </summary>
    [Serializable]
    public class Subreport : ReportItem
    {
        private string _reportName;
        private Guid _reportId;
        private SubreportSourceEnum _source = SubreportSourceEnum.External;
        private Expression _noRows;
        private bool _mergeTransactions;
        private bool _alwaysLoadData;
        private string _settingsDisplayName;
        private PrecalculatedValues _beforeCalculatedValues;
        private PrecalculatedValues _afterCalculatedValues;
        private SubReportParameters _parametersDefn;
        private ReportDefn _reportDefn;

        internal Subreport(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "ReportName":
                        _reportName = xNode.InnerText;
                        break;
                    case "ReportId":
                        Guid.TryParse(xNode.InnerText, out _reportId);
                        break;
                    case "Source":
                        _source = Style.ParseEnum(xNode.InnerText, SubreportSourceEnum.Unknown);
                        break;
                    case "NoRows":
                        _noRows = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "MergeTransactions":
                        _mergeTransactions = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "AlwaysLoadData":
                        _alwaysLoadData = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "SettingsDisplayName":
                        _settingsDisplayName = xNode.InnerText;
                        break;
                    case "BeforePrecalculatedValues":
                        _beforeCalculatedValues = new PrecalculatedValues(reportDefinition, this, xNode);
                        break;
                    case "AfterPrecalculatedValues":
                        _afterCalculatedValues = new PrecalculatedValues(reportDefinition, this, xNode);
                        break;
                    case "Parameters":
                        _parametersDefn = new SubReportParameters(reportDefinition, this, xNode);
                        foreach (SubreportParameter parameter in _parametersDefn.Items)
                        {
                            if (parameter.Name.Nm == null)
                                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_SubreportParameter_NameRequired"));
                            else if (parameter.Value == null)
                                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_SubreportParameter_ValueRequired"), parameter.Name.Nm));
                        }
                        break;
                    default:
                        if (!ReportItemElement(xNode))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Subreport_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (Name == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Subreport_NameRequired"));
        }

        #region Properties
        /// <summary>
        /// The parameters the subreport passes, as written (the designer edits them in place).
        /// </summary>
        internal SubReportParameters Parameters { get { return _parametersDefn; } set { _parametersDefn = value; } }

        /// <summary>
        /// The named parameter values the subreport passes (those with a name and a value).
        /// </summary>
        private List<KeyValuePair<string, Expression>> _parameters
        {
            get
            {
                List<KeyValuePair<string, Expression>> parameters = new List<KeyValuePair<string, Expression>>();
                if (_parametersDefn != null)
                {
                    foreach (SubreportParameter parameter in _parametersDefn.Items)
                        if (parameter.Name.Nm != null && parameter.Value != null)
                            parameters.Add(new KeyValuePair<string, Expression>(parameter.Name.Nm, parameter.Value));
                }
                return parameters;
            }
        }

        internal string ReportName { get { return _reportName; } set { _reportName = value; } }

        internal Guid ReportId { get { return _reportId; } set { _reportId = value; } }

        internal SubreportSourceEnum Source { get { return _source; } set { _source = value; } }

        /// <summary>
        /// True when the subreport is an instance of a report block.
        /// </summary>
        internal bool IsReportBlock { get { return _source == SubreportSourceEnum.BlockInstance; } }

        internal Expression NoRows { get { return _noRows; } set { _noRows = value; } }

        internal bool MergeTransactions { get { return _mergeTransactions; } set { _mergeTransactions = value; } }

        internal bool AlwaysLoadData { get { return _alwaysLoadData; } set { _alwaysLoadData = value; } }

        internal string SettingsDisplayName { get { return _settingsDisplayName; } }

        /// <summary>
        /// The definition of the subreport, once it is loaded; null when it could not be.
        /// </summary>
        internal ReportDefn ReportDefn { get { return _reportDefn; } }
        #endregion

        /// <summary>
        /// Loads the subreport's definition, numbering its elements after the host's, so that a
        /// number names one element across both.
        /// </summary>
        internal override void FinalPass()
        {
            base.FinalPass();
            _noRows?.FinalPass();
            _beforeCalculatedValues?.FinalPass();
            _afterCalculatedValues?.FinalPass();
            foreach (KeyValuePair<string, Expression> parameter in _parameters)
                parameter.Value.FinalPass();

            try
            {
                Report loaded = null;
                if (_source == SubreportSourceEnum.Database || _source == SubreportSourceEnum.BlockInstance)
                {
                    loaded = ReportingDataProvider.GetReportById(_reportId, _source == SubreportSourceEnum.Database, OwnerReport.ObjectCount);
                }
                else if (!string.IsNullOrEmpty(_reportName))
                {
                    string path = PathHelper.ResolveProgramFolderRelativePath(_reportName.EndsWith(".rdl", StringComparison.OrdinalIgnoreCase) ? _reportName : _reportName + ".rdl");
                    if (File.Exists(path))
                    {
                        RDLParser parser = new RDLParser(File.ReadAllText(path), Guid.Empty);
                        parser.UseCachedReports = false;
                        loaded = parser.Parse(OwnerReport.ObjectCount);
                    }
                }
                if (loaded == null)
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Subreport_MissingDefinition"), Name == null ? null : Name.Nm));
                    return;
                }
                _reportDefn = loaded.ReportDefinition;
                _reportDefn.Subreport = this;
                OwnerReport.ObjectCount = Math.Max(OwnerReport.ObjectCount, _reportDefn.ObjectCount);
                OwnerReport.ContainedSubReports.Add(this);
                if (_reportDefn.Log.MaxSeverity > 4)
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Subreport_CompileErrors"), Name == null ? null : Name.Nm));
            }
            catch (ParserException ex)
            {
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Subreport_Failed"), Name == null ? null : Name.Nm, ex.Message));
            }
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _reportDefn?.LayoutFinalPass();
        }

        /// <summary>
        /// Gives the subreport's parameters their values for the host's row and reads its data
        /// in the host's run; false when it has no definition or no rows.
        /// </summary>
        private bool PrepareRun(Report report, Row row)
        {
            if (_reportDefn == null)
                return false;
            using (report.EnterSubreport(OwnerReport))
            {
                foreach (KeyValuePair<string, Expression> parameter in _parameters)
                {
                    ReportParameter target = _reportDefn.ReportParameters == null ? null : _reportDefn.ReportParameters.FindReportParameterByName(parameter.Key);
                    if (target == null)
                    {
                        report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Subreport_ParameterException"), Name == null ? null : Name.Nm, parameter.Key));
                        continue;
                    }
                    target.SetRuntimeValue(report, parameter.Value.Evaluate(report, row));
                }
                _beforeCalculatedValues?.RunEvaluate(report, row);
                if (_reportDefn.DataSetsDefn != null)
                {
                    foreach (DataSetDefn dataSet in _reportDefn.DataSetsDefn.Items.Values)
                    {
                        if (_alwaysLoadData || dataSet.GetRows(report) == null || _parameters.Count > 0)
                            report.Cache.Remove(dataSet, "datasetrows");
                        dataSet.GetData(report);
                    }
                }
                _afterCalculatedValues?.RunEvaluate(report, row);
            }
            return true;
        }

        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            if (!PrepareRun(report, row))
            {
                string message = _noRows == null ? null : _noRows.EvaluateString(report, row);
                if (!string.IsNullOrEmpty(message))
                    report.Log.LogError(1, message);
                return;
            }
            ip.Subreport(this, row);
        }

        /// <summary>
        /// Lays the subreport's bodies out from this item's position; the frame around them is
        /// the item's page item.
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row) || !PrepareRun(report, row))
                return;
            SetPagePositionBegin(pages);
            PageSubreport pageSubreport = new PageSubreport(this);
            SetPagePositionAndStyle(report, pageSubreport, row, pages);
            pageSubreport.H = 0;
            Page page = pages.CurrentPage;
            page.AddObject(pageSubreport);
            pages.PanelResizeManager.PushPanel(pageSubreport, pages);

            float savedOffset = page.YOffset;
            page.YOffset = pageSubreport.Y;
            foreach (ReportPage reportPage in _reportDefn.ReportPages.Items)
            {
                if (reportPage.Body == null || reportPage.Body.ReportItems == null)
                    continue;
                pages.SubreportMap[reportPage.Body.ObjectNumber] = this;
                reportPage.Body.ReportItems.RunPage(pages, row, GetOffsetCalc(report) + LeftCalc(report));
            }
            if (page == pages.CurrentPage)
                page.YOffset = savedOffset;
            PageItem last = pages.PanelResizeManager.PopPanel(out bool _, out Page _, out int _) ?? pageSubreport;
            SetPagePositionEnd(pages, last.Y + last.H);
        }

        internal PrecalculatedValues AfterCalculatedValues { get { return _afterCalculatedValues; } set { _afterCalculatedValues = value; } }

        internal PrecalculatedValues BeforeCalculatedValues { get { return _beforeCalculatedValues; } set { _beforeCalculatedValues = value; } }
    }
}
