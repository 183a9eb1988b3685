using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Filters of a data set, data region or grouping: a row is kept when every filter keeps
    /// it. Top and bottom filters work on the whole set of rows, once the others are applied.
    /// </summary>
    [Serializable]
    internal class Filters : ReportLink
    {
        private readonly List<Filter> _items = new List<Filter>();

        internal Filters(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            if (node == null)
                return;
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "Filter")
                    _items.Add(new Filter(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Filters_UnknownElement"), xNode.Name));
            }
        }

        private Filters(Filters source, IEnumerable<Filter> items)
            : base(source.OwnerReport, source.Parent)
        {
            _items.AddRange(items);
        }

        internal List<Filter> Items { get { return _items; } }

        /// <summary>
        /// These filters less the given ones.
        /// </summary>
        internal Filters Without(ICollection<Filter> excluded)
        {
            return new Filters(this, _items.Where(f => !excluded.Contains(f)));
        }

        internal override void FinalPass()
        {
            foreach (Filter filter in _items)
                filter.FinalPass();
        }

        /// <summary>
        /// True when every row filter keeps the row.
        /// </summary>
        internal bool Apply(Report report, Row row)
        {
            foreach (Filter filter in _items)
            {
                if (!filter.IsSetFilter && !filter.Apply(report, row))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the top or bottom rows that the set filters name.
        /// </summary>
        internal void ApplySetFilters(Report report, List<Row> rows)
        {
            foreach (Filter filter in _items)
            {
                if (filter.IsSetFilter)
                    filter.ApplySet(report, rows);
            }
        }
    }

    /// <summary>
    /// One filter: an expression, an operator and the values it is compared with.
    /// </summary>
    [Serializable]
    internal class Filter : ReportLink
    {
        private Expression _filterExpression;
        private FilterOperatorEnum _filterOperator = FilterOperatorEnum.Unknown;
        private FilterValues _filterValues;
        private bool? _forExternalFiltering;

        internal Filter(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "FilterExpression":
                        _filterExpression = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "Operator":
                        if (!Enum.TryParse(xNode.InnerText, out _filterOperator) || _filterOperator == FilterOperatorEnum.Unknown)
                        {
                            _filterOperator = FilterOperatorEnum.Unknown;
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Filter_UnknownOperator"), xNode.InnerText));
                        }
                        break;
                    case "FilterValues":
                        _filterValues = new FilterValues(reportDefinition, this, xNode);
                        break;
                    case "ForExternalFiltering":
                        _forExternalFiltering = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Filter_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_filterExpression == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Filter_RequiredFilterExpression"));
            if (_filterValues == null)
            {
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Filter_RequiredFilterValues"));
                _filterValues = new FilterValues(reportDefinition, this, null);
            }
            else if (_filterOperator == FilterOperatorEnum.Between && _filterValues.Items.Count != 2)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Filter_TwoValuesRequired"));
            else if (_filterOperator != FilterOperatorEnum.In && _filterOperator != FilterOperatorEnum.NotIn
                && _filterOperator != FilterOperatorEnum.Between && _filterValues.Items.Count != 1)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Filter_OneValueRequired"));
        }

        internal Expression FilterExpression { get { return _filterExpression; } set { _filterExpression = value; } }

        internal FilterOperatorEnum FilterOperator { get { return _filterOperator; } set { _filterOperator = value; } }

        internal FilterValues FilterValues { get { return _filterValues; } set { _filterValues = value; } }

        internal bool? ForExternalFiltering { get { return _forExternalFiltering; } set { _forExternalFiltering = value; } }

        /// <summary>
        /// Whether the designer edits the operator as one that takes a single value.
        /// </summary>
        internal bool FilterOperatorSingleRow { get; set; }

        /// <summary>
        /// Top and bottom filters keep rows by their place in the whole set.
        /// </summary>
        internal bool IsSetFilter
        {
            get
            {
                return _filterOperator == FilterOperatorEnum.TopN || _filterOperator == FilterOperatorEnum.BottomN
                    || _filterOperator == FilterOperatorEnum.TopPercent || _filterOperator == FilterOperatorEnum.BottomPercent;
            }
        }

        internal override void FinalPass()
        {
            if (_filterExpression != null)
                _filterExpression.FinalPass();
            _filterValues.FinalPass();
        }

        internal bool Apply(Report report, Row row)
        {
            if (_filterExpression == null)
                return true;
            object left = _filterExpression.Evaluate(report, row);
            TypeCode typeCode = left == null ? TypeCode.Empty : Type.GetTypeCode(left.GetType());
            IList<FilterValue> values = _filterValues.Items;
            switch (_filterOperator)
            {
                case FilterOperatorEnum.Equal:
                    return Compare(report, row, typeCode, left, values, 0) == 0;
                case FilterOperatorEnum.NotEqual:
                    return Compare(report, row, typeCode, left, values, 0) != 0;
                case FilterOperatorEnum.GreaterThan:
                    return Compare(report, row, typeCode, left, values, 0) > 0;
                case FilterOperatorEnum.GreaterThanOrEqual:
                    return Compare(report, row, typeCode, left, values, 0) >= 0;
                case FilterOperatorEnum.LessThan:
                    return Compare(report, row, typeCode, left, values, 0) < 0;
                case FilterOperatorEnum.LessThanOrEqual:
                    return Compare(report, row, typeCode, left, values, 0) <= 0;
                case FilterOperatorEnum.Like:
                    return left != null && values.Count > 0 && LikePattern(Convert.ToString(values[0].Expression.Evaluate(report, row), CultureInfo.InvariantCulture)).IsMatch(Convert.ToString(left, CultureInfo.InvariantCulture));
                case FilterOperatorEnum.Regex:
                    return left != null && values.Count > 0 && Regex.IsMatch(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(values[0].Expression.Evaluate(report, row), CultureInfo.InvariantCulture) ?? string.Empty);
                case FilterOperatorEnum.Between:
                    return values.Count >= 2 && Compare(report, row, typeCode, left, values, 0) >= 0 && Compare(report, row, typeCode, left, values, 1) <= 0;
                case FilterOperatorEnum.In:
                    return IsIn(report, row, typeCode, left);
                case FilterOperatorEnum.NotIn:
                    return !IsIn(report, row, typeCode, left);
                default:
                    return true;
            }
        }

        private bool IsIn(Report report, Row row, TypeCode typeCode, object left)
        {
            foreach (FilterValue value in _filterValues.Items)
            {
                object right = value.Expression.Evaluate(report, row);
                IEnumerable list = right is string ? null : right as IEnumerable;
                if (list != null)
                {
                    foreach (object item in list)
                    {
                        if (ApplyCompare(typeCode, left, item) == 0)
                            return true;
                    }
                }
                else if (ApplyCompare(typeCode, left, right) == 0)
                    return true;
            }
            return false;
        }

        private static int Compare(Report report, Row row, TypeCode typeCode, object left, IList<FilterValue> values, int index)
        {
            if (values.Count <= index)
                return left == null ? 0 : 1;
            return ApplyCompare(typeCode, left, values[index].Expression.Evaluate(report, row));
        }

        private static Regex LikePattern(string pattern)
        {
            string expression = "^" + Regex.Escape(pattern ?? string.Empty).Replace(@"\*", ".*").Replace(@"\?", ".").Replace("%", ".*") + "$";
            return new Regex(expression, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Compares two values in the type of the first; a null sorts before any value.
        /// </summary>
        internal static int ApplyCompare(TypeCode typeCode, object left, object right)
        {
            if (left == null)
                return right == null ? 0 : -1;
            if (right == null)
                return 1;
            try
            {
                switch (typeCode)
                {
                    case TypeCode.Int16:
                    case TypeCode.Int32:
                    case TypeCode.Int64:
                    case TypeCode.UInt16:
                    case TypeCode.UInt32:
                    case TypeCode.UInt64:
                    case TypeCode.Byte:
                    case TypeCode.SByte:
                    case TypeCode.Decimal:
                        return Convert.ToDecimal(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(right, CultureInfo.InvariantCulture));
                    case TypeCode.Single:
                    case TypeCode.Double:
                        return Convert.ToDouble(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(right, CultureInfo.InvariantCulture));
                    case TypeCode.DateTime:
                        return Convert.ToDateTime(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToDateTime(right, CultureInfo.InvariantCulture));
                    case TypeCode.Boolean:
                        return Convert.ToBoolean(left, CultureInfo.InvariantCulture).CompareTo(Convert.ToBoolean(right, CultureInfo.InvariantCulture));
                    case TypeCode.String:
                    case TypeCode.Char:
                        return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.CurrentCulture);
                    default:
                        if (left is IComparable comparable && left.GetType() == right.GetType())
                            return comparable.CompareTo(right);
                        return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.CurrentCulture);
                }
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.CurrentCulture);
            }
        }

        /// <summary>
        /// Keeps the N (or N percent) rows with the highest or lowest values.
        /// </summary>
        internal void ApplySet(Report report, List<Row> rows)
        {
            if (_filterExpression == null || _filterValues.Items.Count == 0 || rows.Count == 0)
                return;
            double n = Convert.ToDouble(_filterValues.Items[0].Expression.Evaluate(report, null), CultureInfo.InvariantCulture);
            bool percent = _filterOperator == FilterOperatorEnum.TopPercent || _filterOperator == FilterOperatorEnum.BottomPercent;
            bool top = _filterOperator == FilterOperatorEnum.TopN || _filterOperator == FilterOperatorEnum.TopPercent;
            int keep = percent ? (int)Math.Ceiling(rows.Count * n / 100.0) : (int)n;
            if (keep >= rows.Count)
                return;
            var ordered = rows.Select(r => new { Row = r, Value = _filterExpression.Evaluate(report, r) }).ToList();
            TypeCode typeCode = ordered.Select(o => o.Value).Where(v => v != null).Select(v => Type.GetTypeCode(v.GetType())).FirstOrDefault();
            ordered.Sort((a, b) => top ? ApplyCompare(typeCode, b.Value, a.Value) : ApplyCompare(typeCode, a.Value, b.Value));
            HashSet<Row> kept = new HashSet<Row>(ordered.Take(Math.Max(keep, 0)).Select(o => o.Row));
            rows.RemoveAll(r => !kept.Contains(r));
        }
    }

    /// <summary>
    /// The FilterValues of a filter.
    /// </summary>
    [Serializable]
    internal class FilterValues : ReportLink
    {
        private readonly List<FilterValue> _items = new List<FilterValue>();

        internal FilterValues(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            if (node == null)
                return;
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "FilterValue")
                    _items.Add(new FilterValue(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_FilterValues_UnknownElement"), xNode.Name));
            }
        }

        internal List<FilterValue> Items { get { return _items; } }

        internal override void FinalPass()
        {
            foreach (FilterValue value in _items)
                value.FinalPass();
        }
    }
}
