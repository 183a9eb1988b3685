using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A List: its report items laid out once for each entry, an entry being a row of the data
    /// set or, with a Grouping, an instance of the group. Entries go one below the other; a
    /// derived list (FlowList) places them in columns through the repeat actions.
    /// </summary>
    [Serializable]
    public class List : DataRegion
    {
        private const string WorkCacheName = "listwork";

        private Grouping _grouping;
        private Sorting _sorting;
        private ReportItems _reportItems;
        private Expression _repeatCount;
        private bool _canShrink;
        private PrecalculatedValues _beforeRowCalculatedValues;
        private PrecalculatedValues _afterRowCalculatedValues;
        private string _dataInstanceName;
        private DataInstanceElementOutputEnum _dataInstanceElementOutput = DataInstanceElementOutputEnum.Output;

        internal List(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : this(reportDefinition, parent, node, true)
        {
        }

        /// <summary>
        /// With readElements false the caller reads the child elements itself, handing those of
        /// a list to ListElement, and then calls DataRegionFinish.
        /// </summary>
        internal List(ReportDefn reportDefinition, ReportLink parent, XmlNode node, bool readElements)
            : base(reportDefinition, parent, node)
        {
            if (!readElements)
                return;
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (!ListElement(xNode))
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_List_UnknownElement"), xNode.Name));
            }
            DataRegionFinish();
        }

        /// <summary>
        /// Reads an element of a list, or one every data region may have; false for any other.
        /// </summary>
        internal bool ListElement(XmlNode xNode)
        {
            switch (xNode.Name)
            {
                case "Grouping":
                    _grouping = new Grouping(OwnerReport, this, xNode);
                    return true;
                case "Sorting":
                    _sorting = new Sorting(OwnerReport, this, xNode);
                    return true;
                case "ReportItems":
                    _reportItems = new ReportItems(OwnerReport, this, xNode);
                    return true;
                case "RepeatCount":
                    _repeatCount = new Expression(OwnerReport, this, xNode, ExpressionType.Integer);
                    return true;
                case "CanShrink":
                    _canShrink = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                    return true;
                case "BeforeRowPrecalculatedValues":
                    _beforeRowCalculatedValues = new PrecalculatedValues(OwnerReport, this, xNode);
                    return true;
                case "AfterRowPrecalculatedValues":
                    _afterRowCalculatedValues = new PrecalculatedValues(OwnerReport, this, xNode);
                    return true;
                case "DataInstanceName":
                    _dataInstanceName = xNode.InnerText;
                    return true;
                case "DataInstanceElementOutput":
                    if (!Enum.TryParse(xNode.InnerText, true, out _dataInstanceElementOutput))
                        _dataInstanceElementOutput = DataInstanceElementOutputEnum.Output;
                    return true;
                default:
                    return DataRegionElement(xNode);
            }
        }

        #region Properties
        /// <summary>
        /// The data instance name as written, null when the definition leaves it out.
        /// </summary>
        internal string OriginalDataInstanceName { get { return _dataInstanceName; } set { _dataInstanceName = value; } }

        internal DataInstanceElementOutputEnum DataInstanceElementOutput { get { return _dataInstanceElementOutput; } set { _dataInstanceElementOutput = value; } }

        internal PrecalculatedValues BeforeRowPrecalcValues { get { return _beforeRowCalculatedValues; } set { _beforeRowCalculatedValues = value; } }

        internal PrecalculatedValues AfterRowPrecalcValues { get { return _afterRowCalculatedValues; } set { _afterRowCalculatedValues = value; } }

        internal Grouping Grouping { get { return _grouping; } set { _grouping = value; } }

        internal Sorting Sorting { get { return _sorting; } set { _sorting = value; } }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        /// <summary>
        /// When true an entry takes only the height of what it holds, not less than nothing;
        /// otherwise each entry takes at least the list's Height.
        /// </summary>
        internal bool CanShrink { get { return _canShrink; } set { _canShrink = value; } }
        #endregion

        internal override void FinalPass()
        {
            base.FinalPass();
            _grouping?.FinalPass();
            _sorting?.FinalPass();
            _reportItems?.FinalPass();
            _repeatCount?.FinalPass();
            _beforeRowCalculatedValues?.FinalPass();
            _afterRowCalculatedValues?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _reportItems?.LayoutFinalPass();
        }

        #region Entries
        /// <summary>
        /// The first row of each entry: each row, or the first row of each group instance.
        /// </summary>
        private List<Row> GetEntries(Report report, Rows rows)
        {
            var levels = new List<KeyValuePair<Grouping, Sorting>>();
            if (_grouping != null)
                levels.Add(new KeyValuePair<Grouping, Sorting>(_grouping, _sorting));
            List<Row> entries = new List<Row>();
            if (rows.Data.Count == 0)
                return entries;
            OrderRows(report, rows.Data, 0, rows.Data.Count - 1, levels, 0, _grouping == null ? _sorting : null);
            if (_grouping == null)
            {
                entries.AddRange(rows.Data);
                return entries;
            }
            foreach (GroupEntry entry in GroupRows(report, rows, 0, rows.Data.Count - 1, _grouping, _sorting))
                entries.Add(rows.Data[entry.StartRow]);
            return entries;
        }

        /// <summary>
        /// How many times an entry is laid out: the RepeatCount of its row, at least once.
        /// </summary>
        private int GetRepeatCount(Report report, Row row)
        {
            if (_repeatCount == null)
                return 1;
            return Math.Max(1, _repeatCount.EvaluateInt32(report, row));
        }

        private void SetCurrentEntry(Report report, Row row)
        {
            if (_grouping != null)
                _grouping.SetCurrentEntry(report, row.GetGroupEntry(_grouping));
        }
        #endregion

        #region Run
        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            Rows rows = GetFilteredData(report, row);
            List<Row> entries = GetEntries(report, rows);
            if (!ip.ListStart(this, row))
                return;
            if (entries.Count == 0)
            {
                RunNoRows(ip, row);
                ip.ListEnd(this, row);
                return;
            }
            BeforeCalculatedValues?.RunEvaluate(report, entries[0]);
            foreach (Row entry in entries)
            {
                SetCurrentEntry(report, entry);
                for (int repeat = GetRepeatCount(report, entry); repeat > 0; repeat--)
                {
                    ip.ListEntryBegin(this, entry);
                    _beforeRowCalculatedValues?.RunEvaluate(report, entry);
                    _reportItems?.Run(ip, entry);
                    _afterRowCalculatedValues?.RunEvaluate(report, entry);
                    ip.ListEntryEnd(this, entry);
                }
            }
            AfterCalculatedValues?.RunEvaluate(report, entries[entries.Count - 1]);
            ip.ListEnd(this, row);
        }
        #endregion

        #region RunPage
        /// <summary>
        /// Lays the entries out from the list's position: before each entry the repeat action
        /// places it, the items of the entry are laid out there, and the next one starts below
        /// them (at least a list Height below unless the list can shrink).
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);
            EmptyForLayout = false;
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();

            Rows rows = GetFilteredData(report, row);
            List<Row> entries = GetEntries(report, rows);
            PageRectangle frame = new PageRectangle(this);
            SetPagePositionAndStyle(report, frame, row, pages);
            if (EnforceMinimumSpaceRequirements(pages, report, row, frame) && YParents != null)
                frame.Y = pages.CurrentPage.YOffset;
            if (entries.Count == 0)
            {
                EmptyForLayout = NoRowsMessage == null;
                if (NoRowsMessage != null)
                {
                    pages.CurrentPage.YOffset = frame.Y;
                    RunPageNoRows(pages, row);
                }
                else
                {
                    SetPagePositionEnd(pages, frame.Y);
                }
                return;
            }

            Page page = pages.CurrentPage;
            float savedYOffset = page.YOffset;
            float savedXOffset = page.XOffset;
            float listHeight = Height == null ? 0 : Height.Points;
            page.YOffset = frame.Y;
            InitializeRepeatAction(report, page.XOffset, frame.Y);
            GetWork(report).FirstItemIndex = page.Count;
            BeforeCalculatedValues?.RunEvaluate(report, entries[0]);

            int remaining = 0;
            foreach (Row entry in entries)
                remaining += GetRepeatCount(report, entry);
            float prevYOffset = frame.Y;
            float bottom = frame.Y;
            foreach (Row entry in entries)
            {
                SetCurrentEntry(report, entry);
                for (int repeat = GetRepeatCount(report, entry); repeat > 0; repeat--, remaining--)
                {
                    Page entryPage = pages.CurrentPage;
                    ProcessRepeatAction(listHeight, prevYOffset, report, entryPage, remaining, pages);
                    if (entryPage != pages.CurrentPage)
                    {
                        entryPage = pages.CurrentPage;
                        ResetRepeatAction(report, entryPage);
                    }
                    float entryTop = entryPage.YOffset;
                    int firstIndex = entryPage.Count;
                    prevYOffset = entryTop;

                    _beforeRowCalculatedValues?.RunEvaluate(report, entry);
                    SetContainerTop(pages, entryTop);
                    _reportItems?.RunPage(pages, entry, GetOffsetCalc(report) + LeftCalc(report));
                    _afterRowCalculatedValues?.RunEvaluate(report, entry);

                    Page endPage = pages.CurrentPage;
                    if (endPage != entryPage)
                    {
                        ResetRepeatAction(report, endPage);
                        GetWork(report).FirstItemIndex = 0;
                        firstIndex = 0;
                        entryTop = endPage.TopOfPage;
                    }
                    bottom = _canShrink ? entryTop : entryTop + listHeight;
                    if (pages.TryFindLowestDescendentData(this, firstIndex, out float lowest, out PageItem _))
                        bottom = _canShrink ? lowest : Math.Max(bottom, lowest);
                    endPage.YOffset = bottom;
                }
            }
            AfterCalculatedValues?.RunEvaluate(report, entries[entries.Count - 1]);

            // The list ends below the lowest entry of its last group of entries on the page.
            Page lastPage = pages.CurrentPage;
            int groupFirstIndex = GetRepeatGroupCount(report) > 0 ? GetRepeatGroupFirstItemIndex(report) : GetWork(report).FirstItemIndex;
            if (pages.TryFindLowestDescendentData(this, groupFirstIndex, out float listBottom, out PageItem _))
                bottom = Math.Max(bottom, listBottom);
            lastPage.XOffset = savedXOffset;
            lastPage.YOffset = lastPage == page ? savedYOffset : lastPage.YOffset;
            RemoveWork(report);
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();
            SetPagePositionEnd(pages, bottom);
        }
        #endregion

        #region Repeat actions
        /// <summary>
        /// Notes where the list starts, before its first entry is placed.
        /// </summary>
        protected virtual void InitializeRepeatAction(Report report, float listLeft, float listTop)
        {
            GetWork(report).ListLeft = listLeft;
        }

        /// <summary>
        /// Places the next entry: below the previous one, on a new page when the list keeps its
        /// entries together and the entry's Height no longer fits on a page that holds other
        /// items.
        /// </summary>
        protected virtual void ProcessRepeatAction(float listHeight, float prevYOffset, Report report, Page page, int remainingRows, Pages pages)
        {
            page.XOffset = GetWork(report).ListLeft;
            if (KeepTogether && page.YOffset + listHeight > page.BottomOfPage && !page.IsEmpty())
                pages.NextOrNew();
        }

        /// <summary>
        /// The entries went on to a new page: they start again from the list's left there.
        /// </summary>
        protected virtual void ResetRepeatAction(Report report, Page page)
        {
            page.XOffset = GetWork(report).ListLeft;
        }

        /// <summary>
        /// How many further groups of entries the list started beside the first: a list whose
        /// entries go one below the other keeps them all in one group.
        /// </summary>
        protected virtual int GetRepeatGroupCount(Report report)
        {
            return 0;
        }

        /// <summary>
        /// The index on the current page of the first item of the last group of entries.
        /// </summary>
        protected virtual int GetRepeatGroupFirstItemIndex(Report report)
        {
            return GetWork(report).FirstItemIndex;
        }

        private ListWork GetWork(Report report)
        {
            ListWork work = report.Cache.Get(this, WorkCacheName) as ListWork;
            if (work == null)
            {
                work = new ListWork();
                report.Cache.Add(this, WorkCacheName, work);
            }
            return work;
        }

        private void RemoveWork(Report report)
        {
            report.Cache.Remove(this, WorkCacheName);
        }

        private sealed class ListWork
        {
            internal float ListLeft;
            internal int FirstItemIndex;
        }
        #endregion

        internal Expression RepeatCount { get { return _repeatCount; } set { _repeatCount = value; } }
    }
}
