using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of the items that repeat over rows of a data set (table, matrix, list, chart): the
    /// data set they read, their filters and the values worked out before and after their rows,
    /// and the rows a run of them gets.
    /// </summary>
    [Serializable]
    public abstract partial class DataRegion : ReportItem
    {
        private const string RowsCacheName = "dataregionrows";
        private const string EmptyCacheName = "dataregionempty";

        private bool _keepTogether;
        private Expression _noRowsMessage;
        private string _dataSetName;
        private bool _requeryOnUse;
        private bool _repeatContentInCsv;
        private Filters _filters;
        private PrecalculatedValues _beforeCalculatedValues;
        private PrecalculatedValues _afterCalculatedValues;
        private NestedRowsBehaviour? _nestedRowsBehaviour;
        private bool _emptyForLayout;

        protected DataRegion(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
        }

        #region Properties
        internal bool KeepTogether
        {
            get { return _keepTogether; }
            set { _keepTogether = value; }
        }

        internal Expression NoRowsMessage
        {
            get { return _noRowsMessage; }
            set { _noRowsMessage = value; }
        }

        internal string DataSetName
        {
            get { return _dataSetName; }
            set { _dataSetName = value; }
        }

        internal bool RequeryOnUse { get { return _requeryOnUse; } set { _requeryOnUse = value; } }

        /// <summary>
        /// In CSV output, whether the values of the rows around a nested region repeat on each
        /// of its lines rather than being left blank.
        /// </summary>
        internal bool RepeatContentInCsv { get { return _repeatContentInCsv; } set { _repeatContentInCsv = value; } }

        internal Filters Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }

        internal PrecalculatedValues BeforeCalculatedValues
        {
            get { return _beforeCalculatedValues; }
            set { _beforeCalculatedValues = value; }
        }

        internal PrecalculatedValues AfterCalculatedValues
        {
            get { return _afterCalculatedValues; }
            set { _afterCalculatedValues = value; }
        }

        /// <summary>
        /// The rows a nested region reads; Auto when the definition leaves it out (the rows of the
        /// parent's group).
        /// </summary>
        internal NestedRowsBehaviour NestedRowsBehaviour
        {
            get { return _nestedRowsBehaviour ?? Core.NestedRowsBehaviour.Auto; }
            set { _nestedRowsBehaviour = value == Core.NestedRowsBehaviour.Auto ? (NestedRowsBehaviour?)null : value; }
        }

        /// <summary>
        /// The data region this one is nested in, or null.
        /// </summary>
        internal DataRegion ParentDataRegion
        {
            get
            {
                TryGetAncestor(out DataRegion parent);
                return parent;
            }
        }

        /// <summary>
        /// The data set the region reads; setting it names that data set (null: the report's only one).
        /// </summary>
        internal DataSetDefn DataSetDefn
        {
            get { return GetDataSet(); }
            set { _dataSetName = value == null || value.Name == null ? null : value.Name.Nm; }
        }

        /// <summary>
        /// Whether the region is nested in a data region that reads the same data set.
        /// </summary>
        internal bool UsesParentDataSet
        {
            get
            {
                DataRegion parent = ParentDataRegion;
                return parent != null && parent.GetDataSet() != null && parent.GetDataSet() == GetDataSet();
            }
        }

        /// <summary>
        /// Whether the data region this one is nested in groups its rows (a matrix always does).
        /// </summary>
        internal bool ParentDataRegionGrouped
        {
            get
            {
                switch (ParentDataRegion)
                {
                    case Matrix _:
                        return true;
                    case List list:
                        return list.Grouping != null;
                    case Table table:
                        return table.TableGroups != null || (table.Details != null && table.Details.Grouping != null);
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Set by a layout that found no rows, so that a stack panel closes the gap it leaves.
        /// </summary>
        internal bool EmptyForLayout
        {
            get { return _emptyForLayout; }
            set { _emptyForLayout = value; }
        }
        #endregion

        #region Reading the definition
        /// <summary>
        /// Reads an element every data region may have; false for any other.
        /// </summary>
        internal bool DataRegionElement(XmlNode xNode)
        {
            switch (xNode.Name)
            {
                case "KeepTogether":
                    _keepTogether = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                    return true;
                case "NoRows":
                    _noRowsMessage = new Expression(OwnerReport, this, xNode, ExpressionType.String);
                    return true;
                case "DataSetName":
                    _dataSetName = xNode.InnerText;
                    return true;
                case "PageBreakAtStart":
                    PageBreakAtStart = new PageBreakVisibility(OwnerReport, this, xNode);
                    return true;
                case "PageBreakAtEnd":
                    PageBreakAtEnd = new PageBreakVisibility(OwnerReport, this, xNode);
                    return true;
                case "RequeryOnUse":
                    _requeryOnUse = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                    return true;
                case "RepeatContentInCsv":
                    _repeatContentInCsv = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                    return true;
                case "Filters":
                    _filters = new Filters(OwnerReport, this, xNode);
                    return true;
                case "BeforePrecalculatedValues":
                    _beforeCalculatedValues = new PrecalculatedValues(OwnerReport, this, xNode);
                    return true;
                case "AfterPrecalculatedValues":
                    _afterCalculatedValues = new PrecalculatedValues(OwnerReport, this, xNode);
                    return true;
                case "NestedRowsBehaviour":
                    _nestedRowsBehaviour = Style.ParseEnum(xNode.InnerText, Core.NestedRowsBehaviour.ParentDataRegionRows);
                    return true;
                default:
                    return ReportItemElement(xNode);
            }
        }

        /// <summary>
        /// Ends the reading of a data region: registers its name as a scope and checks that it
        /// names a data set where the report has more than one.
        /// </summary>
        internal void DataRegionFinish()
        {
            if (Name != null)
                OwnerReport.AddScope(Name, this);
            if (_dataSetName == null && OwnerReport.DataSetsDefn != null && OwnerReport.DataSetsDefn.ReportDataSetCount > 1)
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataRegion_DataSetRequired"), Name == null ? null : Name.Nm));
        }

        internal override void FinalPass()
        {
            base.FinalPass();
            _noRowsMessage?.FinalPass();
            _filters?.FinalPass();
            _beforeCalculatedValues?.FinalPass();
            _afterCalculatedValues?.FinalPass();
            if (_dataSetName != null && (OwnerReport.DataSetsDefn == null || OwnerReport.DataSetsDefn[_dataSetName] == null))
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataRegion_DataSetNameError"), _dataSetName, Name == null ? null : Name.Nm));
        }
        #endregion

        #region Rows
        /// <summary>
        /// The data set the region reads: the one it names, else the only one of the report.
        /// </summary>
        internal DataSetDefn GetDataSet()
        {
            DataSetsDefn dataSets = OwnerReport.DataSetsDefn;
            if (dataSets == null)
                return null;
            return _dataSetName == null ? (dataSets.ReportDataSetCount <= 1 ? dataSets.First : null) : dataSets[_dataSetName];
        }

        /// <summary>
        /// The rows of this run of the region, as copies of the data set's rows: inside another
        /// region on the same data set, the rows of the group of the parent row (as
        /// NestedRowsBehaviour says); then those the region's filters keep. The rows are kept as
        /// the region's current rows, which aggregates over the region read.
        /// </summary>
        internal Rows GetFilteredData(Report report, Row row)
        {
            DataSetDefn dataSet = GetDataSet();
            Rows rows = new Rows(report, this);
            if (dataSet != null)
            {
                if (_requeryOnUse)
                    report.Cache.Remove(dataSet, "datasetrows");
                dataSet.GetData(report);
                List<Row> source = SourceRows(report, row, dataSet);
                using (report.PushCurrentScopeRow(row))
                {
                    foreach (Row sourceRow in source)
                    {
                        Row copy = sourceRow.CopyTo(rows);
                        if (_filters == null || _filters.Apply(report, copy))
                            rows.Data.Add(copy);
                    }
                    _filters?.ApplySetFilters(report, rows.Data);
                }
                Rows dataSetRows = dataSet.GetRows(report);
                rows.ParentRow = row;
                if (dataSetRows != null)
                {
                    rows.MissingColumns = new HashSet<int>(dataSetRows.MissingColumns);
                    rows.NativeUnitsSet = dataSetRows.NativeUnitsSet;
                    rows.DataSetCheckValue = dataSetRows.DataSetCheckValue;
                }
            }
            report.Cache.AddReplace(this, RowsCacheName, rows);
            report.Cache.AddReplace(this, EmptyCacheName, rows.Data.Count == 0);
            return rows;
        }

        private List<Row> SourceRows(Report report, Row row, DataSetDefn dataSet)
        {
            Rows dataSetRows = dataSet.GetRows(report);
            List<Row> all = dataSetRows == null ? new List<Row>() : dataSetRows.Data;
            DataRegion parent = ParentDataRegion;
            if (row == null || parent == null || _nestedRowsBehaviour == Core.NestedRowsBehaviour.AllDataSetRows || parent.GetDataSet() != dataSet)
                return all;
            if (_nestedRowsBehaviour == Core.NestedRowsBehaviour.ParentDataRegionRow)
                return new List<Row> { row };
            GroupEntry entry = row.R == null ? null : row.R.GetInnermostGroupEntry(row);
            if (entry == null || row.R == null)
                return row.R == null ? all : row.R.Data;
            return row.R.Data.GetRange(entry.StartRow, entry.EndRow - entry.StartRow + 1);
        }

        /// <summary>
        /// Makes the rows those of the region's current run.
        /// </summary>
        internal void SetCurrentRows(Report report, Rows rows)
        {
            report.Cache.AddReplace(this, RowsCacheName, rows);
        }

        /// <summary>
        /// The rows of the region's current run, or null before it ran.
        /// </summary>
        internal Rows GetCurrentRows(Report report)
        {
            return report == null ? null : report.Cache.Get(this, RowsCacheName) as Rows;
        }

        /// <summary>
        /// Tells the renderer that the region has no rows, with its NoRows message.
        /// </summary>
        internal void RunNoRows(IPresent ip, Row row)
        {
            string message = _noRowsMessage == null ? null : _noRowsMessage.EvaluateString(ip.Report(), row);
            ip.DataRegionNoRows(this, message);
        }

        /// <summary>
        /// Places the NoRows message on the page as a text item of the region's size.
        /// </summary>
        internal void RunPageNoRows(Pages pages, Row row)
        {
            Report report = pages.Report;
            _emptyForLayout = true;
            string message = _noRowsMessage == null ? null : _noRowsMessage.EvaluateString(report, row);
            if (string.IsNullOrEmpty(message))
            {
                SetPagePositionEnd(pages, pages.CurrentPage.YOffset);
                return;
            }
            _emptyForLayout = false;
            PageText text = new PageText(message, this);
            SetPagePositionAndStyle(report, text, row, pages);
            SizeFinalPass(report, text, pages, row);
            pages.CurrentPage.AddObject(text);
            SetPagePositionEnd(pages, text.Y + text.H);
        }
        #endregion
    }
}
