using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Grouping of a data region: the rows that give the same values for its group
    /// expressions form one instance. The instance being run is kept in the report's cache.
    /// </summary>
    [Serializable]
    internal class Grouping : ReportLink
    {
        private const string CurrentEntryCacheName = "groupingentry";

        private Name _name;
        private Expression _label;
        private GroupExpressions _groupExpressions;
        private PageBreakVisibility _pageBreakAtStart;
        private PageBreakVisibility _pageBreakAtEnd;
        private Filters _filters;
        private Expression _parentGroup;
        private string _dataElementName;
        private string _dataCollectionName;
        private Expression _dataElementOutput;
        private Custom _custom;
        private bool _inMatrix;

        internal Grouping(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            XmlAttribute nameAttribute = node.Attributes == null ? null : node.Attributes["Name"];
            if (nameAttribute != null && !string.IsNullOrEmpty(nameAttribute.Value))
                _name = new Name(nameAttribute.Value);

            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Label":
                        _label = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "GroupExpressions":
                        _groupExpressions = new GroupExpressions(reportDefinition, this, xNode);
                        break;
                    case "PageBreakAtStart":
                        _pageBreakAtStart = new PageBreakVisibility(reportDefinition, this, xNode);
                        break;
                    case "PageBreakAtEnd":
                        _pageBreakAtEnd = new PageBreakVisibility(reportDefinition, this, xNode);
                        break;
                    case "Filters":
                        _filters = new Filters(reportDefinition, this, xNode);
                        break;
                    case "Parent":
                        _parentGroup = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "DataElementName":
                        _dataElementName = xNode.InnerText;
                        break;
                    case "DataCollectionName":
                        _dataCollectionName = xNode.InnerText;
                        break;
                    case "Custom":
                        _custom = new Custom(reportDefinition, this, xNode);
                        break;
                    case "DataElementOutput":
                        _dataElementOutput = new Expression(reportDefinition, this, xNode, ExpressionType.Enum);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Grouping_UnknownElement"), xNode.Name));
                        break;
                }
            }

            if (_name == null)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Grouping_Unnamed"));
            else
                OwnerReport.AddScope(_name, this);
        }

        internal Name Name { get { return _name; } }

        internal Expression Label { get { return _label; } set { _label = value; } }

        internal GroupExpressions GroupExpressions { get { return _groupExpressions; } set { _groupExpressions = value; } }

        internal PageBreakVisibility PageBreakAtStart { get { return _pageBreakAtStart; } set { _pageBreakAtStart = value; } }

        internal PageBreakVisibility PageBreakAtEnd { get { return _pageBreakAtEnd; } set { _pageBreakAtEnd = value; } }

        internal Filters Filters { get { return _filters; } set { _filters = value; } }

        internal Expression ParentGroup { get { return _parentGroup; } set { _parentGroup = value; } }

        internal string DataElementName { get { return _dataElementName ?? (_name == null ? null : _name.Nm); } }

        internal string DataCollectionName { get { return _dataCollectionName; } }

        /// <summary>
        /// The data element name as written, null when the definition leaves it out.
        /// </summary>
        internal string OriginalDataElementName { get { return _dataElementName; } set { _dataElementName = value; } }

        internal string OriginalDataCollectionName { get { return _dataCollectionName; } set { _dataCollectionName = value; } }

        internal Expression DataElementOutput { get { return _dataElementOutput; } set { _dataElementOutput = value; } }

        internal Custom Custom { get { return _custom; } set { _custom = value; } }

        /// <summary>
        /// Whether the grouping is a level of a matrix (the designer marks it).
        /// </summary>
        internal bool InMatrix { get { return _inMatrix; } set { _inMatrix = value; } }

        /// <summary>
        /// True when the grouping has group expressions, so that its instances are real groups.
        /// </summary>
        internal bool IsPopulated
        {
            get { return _groupExpressions != null && _groupExpressions.Items.Count > 0; }
        }

        internal override void FinalPass()
        {
            if (_label != null)
                _label.FinalPass();
            if (_groupExpressions != null)
                _groupExpressions.FinalPass();
            if (_pageBreakAtStart != null)
                _pageBreakAtStart.FinalPass();
            if (_pageBreakAtEnd != null)
                _pageBreakAtEnd.FinalPass();
            if (_filters != null)
                _filters.FinalPass();
            if (_parentGroup != null)
                _parentGroup.FinalPass();
        }

        /// <summary>
        /// The values of the group expressions for a row, which rows of one instance share.
        /// </summary>
        internal object[] GetGroupValues(Report report, Row row)
        {
            if (_groupExpressions == null)
                return new object[0];
            object[] values = new object[_groupExpressions.Items.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = _groupExpressions.Items[i].Expression.Evaluate(report, row);
            return values;
        }

        /// <summary>
        /// The instance being run, which aggregates over this grouping work on when the row they
        /// are given does not belong to it.
        /// </summary>
        internal GroupEntry GetCurrentEntry(Report report)
        {
            return report == null ? null : report.Cache.Get(this, CurrentEntryCacheName) as GroupEntry;
        }

        internal void SetCurrentEntry(Report report, GroupEntry entry)
        {
            report.Cache.AddReplace(this, CurrentEntryCacheName, entry);
        }

        /// <summary>
        /// Splits rows, which must already be in group order, into the instances of this
        /// grouping: a new instance starts where the group values change.
        /// </summary>
        internal List<GroupEntry> BuildEntries(Report report, Sorting sorting, List<Row> rows, int start, int end)
        {
            List<GroupEntry> entries = new List<GroupEntry>();
            object[] previous = null;
            GroupEntry current = null;
            for (int i = start; i <= end; i++)
            {
                object[] values = GetGroupValues(report, rows[i]);
                if (current == null || !SameValues(previous, values))
                {
                    if (current != null)
                        current.EndRow = i - 1;
                    current = new GroupEntry(this, sorting, i);
                    entries.Add(current);
                    previous = values;
                }
            }
            if (current != null)
                current.EndRow = end;
            return entries;
        }

        private static bool SameValues(object[] left, object[] right)
        {
            if (left.Length != right.Length)
                return false;
            for (int i = 0; i < left.Length; i++)
            {
                if (!Equals(left[i], right[i]))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// The GroupExpressions of a grouping.
    /// </summary>
    [Serializable]
    internal class GroupExpressions : ReportLink
    {
        private readonly List<GroupExpression> _items = new List<GroupExpression>();

        internal GroupExpressions(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "GroupExpression")
                    _items.Add(new GroupExpression(reportDefinition, this, xNode));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Grouping_GroupExpressionRequired"));
        }

        internal List<GroupExpression> Items { get { return _items; } }

        internal override void FinalPass()
        {
            foreach (GroupExpression expression in _items)
                expression.FinalPass();
        }
    }

    /// <summary>
    /// The Sorting of a data region or group: rows are ordered by each SortBy in turn.
    /// </summary>
    [Serializable]
    internal class Sorting : ReportLink
    {
        private readonly List<SortBy> _items = new List<SortBy>();

        internal Sorting(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "SortBy")
                    _items.Add(new SortBy(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Sorting_UnknownElement"), xNode.Name));
            }
        }

        internal List<SortBy> Items { get { return _items; } }

        internal override void FinalPass()
        {
            foreach (SortBy sortBy in _items)
                sortBy.FinalPass();
        }

        /// <summary>
        /// Orders the rows from start to end in place; rows that compare equal keep their order.
        /// </summary>
        internal void SortRows(Report report, List<Row> rows, int start, int end)
        {
            if (_items.Count == 0 || end <= start)
                return;
            var keyed = new List<KeyValuePair<object[], Row>>();
            for (int i = start; i <= end; i++)
            {
                object[] keys = new object[_items.Count];
                for (int k = 0; k < _items.Count; k++)
                    keys[k] = _items[k].SortExpression.Evaluate(report, rows[i]);
                keyed.Add(new KeyValuePair<object[], Row>(keys, rows[i]));
            }
            var ordered = new List<KeyValuePair<object[], Row>>(keyed);
            ordered.Sort((a, b) =>
            {
                for (int k = 0; k < _items.Count; k++)
                {
                    object left = a.Key[k] ?? b.Key[k];
                    int compare = Filter.ApplyCompare(left == null ? TypeCode.Empty : Type.GetTypeCode(left.GetType()), a.Key[k], b.Key[k]);
                    if (compare != 0)
                        return _items[k].Direction == SortDirectionEnum.Descending ? -compare : compare;
                }
                return keyed.IndexOf(a).CompareTo(keyed.IndexOf(b));
            });
            for (int i = 0; i < ordered.Count; i++)
                rows[start + i] = ordered[i].Value;
        }
    }

    /// <summary>
    /// One sort key: an expression and a direction.
    /// </summary>
    [Serializable]
    internal class SortBy : ReportLink
    {
        private Expression _sortExpression;
        private SortDirectionEnum _direction = SortDirectionEnum.Ascending;

        internal SortBy(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "SortExpression":
                        _sortExpression = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "Direction":
                        _direction = SortDirection.GetStyle(xNode.InnerText, OwnerReport.Log);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_SortBy_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_sortExpression == null)
            {
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_SortBy_RequiredElement"));
                _sortExpression = new Expression(reportDefinition, this, string.Empty, ExpressionType.Variant);
            }
        }

        internal Expression SortExpression { get { return _sortExpression; } set { _sortExpression = value; } }

        internal SortDirectionEnum Direction { get { return _direction; } set { _direction = value; } }

        internal override void FinalPass()
        {
            _sortExpression.FinalPass();
        }
    }

    /// <summary>
    /// The Visibility of an item: hidden when its Hidden expression is true; ToggleItem names
    /// the text box that shows or hides it interactively.
    /// </summary>
    [Serializable]
    internal class Visibility : ReportLink
    {
        private Expression _hidden;
        private string _toggleItem;

        internal Visibility(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Hidden":
                        _hidden = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "ToggleItem":
                        _toggleItem = xNode.InnerText;
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Visibility_UnknownElement"), xNode.Name));
                        break;
                }
            }
        }

        internal Expression Hidden { get { return _hidden; } set { _hidden = value; } }

        internal string ToggleItem { get { return _toggleItem; } set { _toggleItem = value; } }

        internal override void FinalPass()
        {
            if (_hidden != null)
                _hidden.FinalPass();
        }

        internal bool IsHidden(Report report, Row row)
        {
            if (_hidden == null)
                return false;
            string source = _hidden.Source.Trim();
            if (!source.StartsWith("=", StringComparison.Ordinal))
                return string.Equals(source, "true", StringComparison.OrdinalIgnoreCase);
            return _hidden.EvaluateBoolean(report, row);
        }
    }
}
