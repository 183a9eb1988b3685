using System;
using System.Collections.Generic;
using System.Globalization;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Fields!Name.Value: the value of a field in the row; with a scope (Group.Fields!Name, or
    /// the alias current), in the first row of that scope's current instance.
    /// </summary>
    [Serializable]
    internal class FunctionField : IExpr
    {
        private readonly string _name;
        private Field _field;
        private object _overrideScope;

        public FunctionField(Field field)
        {
            _field = field;
            _name = field == null ? null : field.Name.Nm;
        }

        public FunctionField(string name)
        {
            _name = name;
        }

        internal string Name { get { return _name; } }

        internal Field Fld
        {
            get { return _field; }
            set { _field = value; }
        }

        internal void SetOverrideScope(object scope)
        {
            _overrideScope = scope;
        }

        /// <summary>
        /// True for the values that stand for a missing value: null, DBNull, NaN and the
        /// MinValue of the numeric and date types.
        /// </summary>
        internal static bool IsNullValue(object value)
        {
            switch (value)
            {
                case null: return true;
                case DBNull _: return true;
                case double d: return double.IsNaN(d);
                case float f: return float.IsNaN(f);
                case int i: return i == int.MinValue;
                case decimal m: return m == decimal.MinValue;
                case DateTime t: return t == DateTime.MinValue;
                default: return false;
            }
        }

        /// <summary>
        /// The row the field is read from: the given one, or the first row of the override
        /// scope's current instance, or the current row of the scope for the alias current.
        /// </summary>
        protected Row ResolveRow(Report report, Row row)
        {
            switch (_overrideScope)
            {
                case null:
                    return row;
                case CurrentScopeAccessor accessor:
                    return accessor.GetCurrentRow(report) ?? row;
                default:
                    List<Row> rows = AggregateScope.GetRows(report, row, _overrideScope);
                    return rows == null || rows.Count == 0 ? null : rows[0];
            }
        }

        /// <summary>
        /// The value of the field in a row; a field not known at parse time is found by name
        /// among the fields of the row's data set.
        /// </summary>
        protected object GetValue(Row row)
        {
            if (row == null || row.Data == null)
                return null;
            Field field = _field;
            if (field == null && row.R != null && row.R.Owner != null)
            {
                DataSetDefn dataSet = row.R.Owner.GetDataSet();
                field = dataSet == null || dataSet.Fields == null ? null : dataSet.Fields[_name];
            }
            if (field == null || field.ColumnNumber >= row.Data.Length)
                return null;
            return row.Data[field.ColumnNumber];
        }

        public virtual TypeCode GetTypeCode()
        {
            return _field == null ? TypeCode.Object : _field.Type;
        }

        public virtual bool IsConstant()
        {
            return false;
        }

        public virtual IExpr ConstantOptimization()
        {
            return this;
        }

        public virtual object Evaluate(Report report, Row row)
        {
            return GetValue(ResolveRow(report, row));
        }

        public virtual string EvaluateString(Report report, Row row)
        {
            return Convert.ToString(Evaluate(report, row), CultureInfo.InvariantCulture);
        }

        public virtual double EvaluateDouble(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return IsNullValue(value) ? double.NaN : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public virtual decimal EvaluateDecimal(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return IsNullValue(value) ? decimal.MinValue : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        public virtual int EvaluateInt32(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return IsNullValue(value) ? int.MinValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public virtual DateTime EvaluateDateTime(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return IsNullValue(value) ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public virtual bool EvaluateBoolean(Report report, Row row)
        {
            object value = Evaluate(report, row);
            return !IsNullValue(value) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// ParentFields!Name.Value: the field in the row of the data region around this one.
    /// </summary>
    [Serializable]
    internal class FunctionParentField : FunctionField
    {
        public FunctionParentField(Field field)
            : base(field)
        {
        }

        public FunctionParentField(string name)
            : base(name)
        {
        }

        public override object Evaluate(Report report, Row row)
        {
            Row parent = row == null || row.R == null ? null : row.R.ParentRow;
            return GetValue(parent);
        }
    }

    /// <summary>
    /// Fields!Name.IsMissing: true when the query did not return the field's column.
    /// </summary>
    [Serializable]
    internal class FunctionFieldIsMissing : FunctionField
    {
        public FunctionFieldIsMissing(Field field)
            : base(field)
        {
        }

        public FunctionFieldIsMissing(string name)
            : base(name)
        {
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Boolean;
        }

        public override object Evaluate(Report report, Row row)
        {
            return EvaluateBoolean(report, row);
        }

        public override bool EvaluateBoolean(Report report, Row row)
        {
            if (Fld == null)
                return true;
            Row resolved = ResolveRow(report, row);
            return resolved != null && resolved.R != null && resolved.R.MissingColumns.Contains(Fld.ColumnNumber);
        }

        public override string EvaluateString(Report report, Row row)
        {
            return EvaluateBoolean(report, row).ToString();
        }
    }

    /// <summary>
    /// The scope alias current: the row of the scope a filter or lookup compares its candidate
    /// rows with.
    /// </summary>
    [Serializable]
    internal class CurrentScopeAccessor
    {
        private readonly Expression _expression;

        internal CurrentScopeAccessor(Expression expression)
        {
            _expression = expression;
        }

        internal Expression Expression { get { return _expression; } }

        internal Row GetCurrentRow(Report report)
        {
            return report == null ? null : report.CurrentScopeRow;
        }
    }

    /// <summary>
    /// The rows an aggregate works over, for each kind of scope.
    /// </summary>
    internal static class AggregateScope
    {
        /// <summary>
        /// For a grouping, the rows of its instance that holds the row (or of the instance being
        /// run); for a data region, its current rows; for a data set, all its rows; for the
        /// scope Nothing, the rows of the outermost data region around the row; with no scope,
        /// the rows the row belongs to.
        /// </summary>
        internal static List<Row> GetRows(Report report, Row row, object scope)
        {
            if (scope is CurrentScopeAccessor accessor)
            {
                Row current = accessor.GetCurrentRow(report);
                scope = null;
                row = current ?? row;
            }
            switch (scope)
            {
                case Grouping grouping:
                    GroupEntry entry = row == null ? null : row.GetGroupEntry(grouping);
                    Rows source = entry == null ? null : row.R;
                    if (entry == null)
                    {
                        entry = grouping.GetCurrentEntry(report);
                        DataRegion region = grouping.DataRegionContainer;
                        source = region == null ? null : region.GetCurrentRows(report);
                    }
                    if (entry == null || source == null || entry.EndRow < entry.StartRow || entry.EndRow >= source.Data.Count)
                        return new List<Row>();
                    return source.Data.GetRange(entry.StartRow, entry.EndRow - entry.StartRow + 1);
                case DataRegion dataRegion:
                    if (row != null && row.R != null && row.R.Owner == dataRegion)
                        return row.R.Data;
                    Rows regionRows = dataRegion.GetCurrentRows(report);
                    return regionRows == null ? new List<Row>() : regionRows.Data;
                case DataSetDefn dataSet:
                    dataSet.GetData(report);
                    Rows dataSetRows = dataSet.GetRows(report);
                    return dataSetRows == null ? new List<Row>() : dataSetRows.Data;
                default:
                    if (row == null || row.R == null)
                        return new List<Row>();
                    if (NameLookup.IsNothingScope(scope) && row.R.Owner != null)
                    {
                        DataRegion outer = row.R.Owner;
                        while (outer.ParentDataRegion != null)
                            outer = outer.ParentDataRegion;
                        Rows outerRows = outer.GetCurrentRows(report);
                        if (outerRows != null)
                            return outerRows.Data;
                    }
                    return row.R.Data;
            }
        }

        /// <summary>
        /// An identity of the scope instance, under which an aggregate keeps its value.
        /// </summary>
        internal static object GetInstanceKey(Report report, Row row, object scope)
        {
            if (scope is Grouping grouping)
                return (object)(row == null ? null : row.GetGroupEntry(grouping)) ?? grouping.GetCurrentEntry(report);
            if (scope is DataRegion dataRegion)
                return row != null && row.R != null && row.R.Owner == dataRegion ? row.R : dataRegion.GetCurrentRows(report);
            if (scope is DataSetDefn dataSet)
                return dataSet.GetRows(report);
            if (scope is CurrentScopeAccessor)
                return null;
            return row == null ? null : row.R;
        }
    }

    /// <summary>
    /// A name in an expression that stands for a scope (a group, data region or data set) or
    /// for Nothing.
    /// </summary>
    [Serializable]
    internal class Identifier : IExpr
    {
        private readonly string _name;

        internal Identifier(string name)
        {
            _name = name;
        }

        internal bool IsNothing { get { return string.Equals(_name, "Nothing", StringComparison.OrdinalIgnoreCase); } }

        public TypeCode GetTypeCode() { return TypeCode.Object; }
        public bool IsConstant() { return false; }
        public IExpr ConstantOptimization() { return this; }
        public object Evaluate(Report report, Row row) { return IsNothing ? null : _name; }
        public string EvaluateString(Report report, Row row) { return IsNothing ? null : _name; }
        public double EvaluateDouble(Report report, Row row) { return double.NaN; }
        public decimal EvaluateDecimal(Report report, Row row) { return decimal.MinValue; }
        public int EvaluateInt32(Report report, Row row) { return int.MinValue; }
        public DateTime EvaluateDateTime(Report report, Row row) { return DateTime.MinValue; }
        public bool EvaluateBoolean(Report report, Row row) { return false; }
    }

    /// <summary>
    /// The keyword Recursive or Simple after the scope of an aggregate.
    /// </summary>
    [Serializable]
    internal class IdentifierKey : IExpr
    {
        internal IdentifierKey(IdentifierKeyEnum value)
        {
            Value = value;
        }

        internal IdentifierKeyEnum Value { get; }

        public TypeCode GetTypeCode() { return TypeCode.Object; }
        public bool IsConstant() { return false; }
        public IExpr ConstantOptimization() { return this; }
        public object Evaluate(Report report, Row row) { return Value; }
        public string EvaluateString(Report report, Row row) { return Value.ToString(); }
        public double EvaluateDouble(Report report, Row row) { return double.NaN; }
        public decimal EvaluateDecimal(Report report, Row row) { return decimal.MinValue; }
        public int EvaluateInt32(Report report, Row row) { return int.MinValue; }
        public DateTime EvaluateDateTime(Report report, Row row) { return DateTime.MinValue; }
        public bool EvaluateBoolean(Report report, Row row) { return false; }
    }

    /// <summary>
    /// An aggregate function the parser knows, with the place of its scope argument.
    /// </summary>
    internal class AggregateFunctionDescriptor
    {
        internal AggregateFunctionDescriptor(string methodName, int scopeArgumentPosition)
        {
            MethodName = methodName;
            ScopeArgumentPosition = scopeArgumentPosition;
        }

        internal string MethodName { get; }

        /// <summary>
        /// The place of the scope among the arguments, counted from 1.
        /// </summary>
        internal int ScopeArgumentPosition { get; }
    }
}
