using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// AddValue(name, value): adds the value to the named value of the run (numbers are added,
    /// other values appended as text) and gives the new total.
    /// </summary>
    [Serializable]
    internal class FunctionAddValue : FunctionBase
    {
        private readonly IExpr _name;
        private readonly IExpr _value;
        private readonly bool _schemeValue;

        public FunctionAddValue(IExpr name, IExpr value, bool schemeValue)
        {
            _name = name;
            _value = value;
            _schemeValue = schemeValue;
        }

        /// <summary>
        /// Numbers and text can be added to a named value.
        /// </summary>
        internal static bool IsValidValueTypeCode(TypeCode typeCode)
        {
            switch (typeCode)
            {
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                case TypeCode.String:
                case TypeCode.Object:
                    return true;
                default:
                    return false;
            }
        }

        public override TypeCode GetTypeCode()
        {
            return _value.GetTypeCode();
        }

        public override object Evaluate(Report report, Row row)
        {
            if (report == null)
                return null;
            string name = _name.EvaluateString(report, row);
            object value = _value.Evaluate(report, row);
            report.TryGetNamedValue(name, _schemeValue, out object current);
            object total;
            if (current == null)
                total = value;
            else if (value == null)
                total = current;
            else if (current is string || value is string)
                total = Convert.ToString(current, CultureInfo.InvariantCulture) + Convert.ToString(value, CultureInfo.InvariantCulture);
            else if (current is decimal || value is decimal)
                total = Convert.ToDecimal(current, CultureInfo.InvariantCulture) + Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            else if ((current is int || current is long || current is short) && (value is int || value is long || value is short))
                total = Convert.ToInt64(current, CultureInfo.InvariantCulture) + Convert.ToInt64(value, CultureInfo.InvariantCulture);
            else
                total = Convert.ToDouble(current, CultureInfo.InvariantCulture) + Convert.ToDouble(value, CultureInfo.InvariantCulture);
            report.SetNamedValue(name, total, _schemeValue);
            return total;
        }
    }

    /// <summary>
    /// HasValue(name): true when the run has a named value of that name.
    /// </summary>
    [Serializable]
    internal class FunctionHasValue : FunctionBase
    {
        private readonly IExpr _name;
        private readonly bool _schemeValue;

        public FunctionHasValue(IExpr name, bool schemeValue)
        {
            _name = name;
            _schemeValue = schemeValue;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Boolean;
        }

        public override object Evaluate(Report report, Row row)
        {
            return report != null && report.TryGetNamedValue(_name.EvaluateString(report, row), _schemeValue, out object _);
        }
    }

    /// <summary>
    /// LogError(message, severity): writes the message to the run's log and gives it back.
    /// </summary>
    [Serializable]
    internal class FunctionLogError : FunctionBase
    {
        private readonly IExpr _message;
        private readonly int _severity;

        public FunctionLogError(IExpr message, int severity)
        {
            _message = message;
            _severity = severity;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public override object Evaluate(Report report, Row row)
        {
            string message = _message.EvaluateString(report, row);
            report?.Log.LogError(_severity, message);
            return message;
        }
    }

    /// <summary>
    /// ApplyLocalization(text[, key]): the text in the run's output language.
    /// </summary>
    [Serializable]
    internal class FunctionApplyLocalization : FunctionBase
    {
        private readonly string _key;
        private readonly string _text;

        public FunctionApplyLocalization(string key, string text)
        {
            _key = key;
            _text = text;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public override object Evaluate(Report report, Row row)
        {
            return LocalizationManager.ApplyLocalization(report, _key, _text);
        }
    }

    /// <summary>
    /// ApplyUnits(value, unitType, addUnitText[, suppressZero[, hint]]): a value in the row's
    /// native units as text in the run's output units.
    /// </summary>
    [Serializable]
    internal class FunctionApplyUnits : FunctionBase
    {
        private readonly IExpr _value;
        private readonly IExpr _unitType;
        private readonly IExpr _addUnitText;
        private readonly IExpr _suppressZero;
        private readonly IExpr _hint;

        public FunctionApplyUnits(IExpr value, IExpr unitType, IExpr addUnitText, IExpr suppressZero, IExpr hint)
        {
            _value = value;
            _unitType = unitType;
            _addUnitText = addUnitText;
            _suppressZero = suppressZero;
            _hint = hint;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        internal static UnitsSet NativeUnitsSet(Row row)
        {
            return row != null && row.R != null ? UnitsManager.LoadNativeUnitsSet(row.R.NativeUnitsSet) : UnitsManager.LoadDefaultNativeUnitsSet();
        }

        public override object Evaluate(Report report, Row row)
        {
            return UnitsManager.ApplyUnits(_value.EvaluateDouble(report, row), _unitType.EvaluateString(report, row),
                _addUnitText.EvaluateBoolean(report, row), _suppressZero.EvaluateBoolean(report, row), _hint.EvaluateString(report, row),
                NativeUnitsSet(row), report == null ? null : report.OutputUnitsSet);
        }
    }

    /// <summary>
    /// ApplySuiteUnits(value, externalType[, displayMode[, suppressZero[, hint]]]): a value in
    /// the row's native units as text in the run's output units, by the suite's unit types.
    /// </summary>
    [Serializable]
    internal class FunctionApplySuiteUnits : FunctionBase
    {
        private readonly IExpr _value;
        private readonly IExpr _externalType;
        private readonly IExpr _displayMode;
        private readonly IExpr _suppressZero;
        private readonly IExpr _hint;

        public FunctionApplySuiteUnits(IExpr value, IExpr externalType, IExpr displayMode, IExpr suppressZero, IExpr hint)
        {
            _value = value;
            _externalType = externalType;
            _displayMode = displayMode;
            _suppressZero = suppressZero;
            _hint = hint;
        }

        internal static bool CheckExternalTypeName(string name)
        {
            return SuiteUnitsConverterHelper.TryGetExternalUnitKey(name, out _);
        }

        /// <summary>
        /// An empty mode is the default; otherwise ValueOnly or ValueAndUnits, in any case.
        /// </summary>
        internal static bool CheckDisplayModeName(string name)
        {
            return string.IsNullOrWhiteSpace(name) || Enum.TryParse(name, true, out DisplayMode _);
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public override object Evaluate(Report report, Row row)
        {
            return UnitsManager.ApplySuiteUnits(_value.EvaluateDouble(report, row), _externalType.EvaluateString(report, row),
                _displayMode.EvaluateString(report, row), _suppressZero.EvaluateBoolean(report, row), _hint.EvaluateString(report, row),
                FunctionApplyUnits.NativeUnitsSet(row), report == null ? null : report.OutputUnitsSet);
        }
    }

    /// <summary>
    /// DateDiff(interval, date1, date2[, firstDayOfWeek[, firstWeekOfYear]]): the number of
    /// interval boundaries from date1 to date2, as Visual Basic counts them.
    /// </summary>
    [Serializable]
    internal class FunctionDateDiff : FunctionBase
    {
        private static readonly string[] _intervals = { "yyyy", "q", "m", "y", "d", "w", "ww", "h", "n", "s" };
        private static readonly string[] _firstWeeksOfYear = { "System", "Jan1", "FirstFourDays", "FirstFullWeek" };

        private readonly IExpr _interval;
        private readonly IExpr _date1;
        private readonly IExpr _date2;
        private readonly IExpr _firstDayOfWeek;
        private readonly IExpr _firstWeekOfYear;
        private readonly int _column;

        public FunctionDateDiff(IExpr interval, IExpr date1, IExpr date2, IExpr firstDayOfWeek, IExpr firstWeekOfYear, int column)
        {
            _interval = interval;
            _date1 = date1;
            _date2 = date2;
            _firstDayOfWeek = firstDayOfWeek;
            _firstWeekOfYear = firstWeekOfYear;
            _column = column;
        }

        internal static bool CheckDateInterval(string interval)
        {
            return interval != null && _intervals.Contains(interval.ToLowerInvariant());
        }

        internal static bool CheckFirstDayOfWeek(string day)
        {
            return day != null && (string.Equals(day, "System", StringComparison.OrdinalIgnoreCase) || Enum.TryParse(day, true, out DayOfWeek _));
        }

        internal static bool CheckFirstWeekOfYear(string week)
        {
            return week != null && _firstWeeksOfYear.Any(w => string.Equals(w, week, StringComparison.OrdinalIgnoreCase));
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Int64;
        }

        public override object Evaluate(Report report, Row row)
        {
            string interval = _interval.EvaluateString(report, row);
            if (!CheckDateInterval(interval))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Parser_DateDiffFunctionFirstArgumentException"), _column));
            DateTime date1 = _date1.EvaluateDateTime(report, row);
            DateTime date2 = _date2.EvaluateDateTime(report, row);
            string day = _firstDayOfWeek.EvaluateString(report, row);
            DayOfWeek firstDay = string.Equals(day, "System", StringComparison.OrdinalIgnoreCase) || !Enum.TryParse(day, true, out DayOfWeek parsed)
                ? CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek
                : parsed;
            switch (interval.ToLowerInvariant())
            {
                case "yyyy":
                    return (long)(date2.Year - date1.Year);
                case "q":
                    return (long)((date2.Year - date1.Year) * 4 + ((date2.Month - 1) / 3) - ((date1.Month - 1) / 3));
                case "m":
                    return (long)((date2.Year - date1.Year) * 12 + date2.Month - date1.Month);
                case "y":
                case "d":
                    return (long)(date2.Date - date1.Date).TotalDays;
                case "w":
                    return (long)((date2.Date - date1.Date).TotalDays / 7);
                case "ww":
                    DateTime start1 = date1.Date.AddDays(-(((int)date1.DayOfWeek - (int)firstDay + 7) % 7));
                    DateTime start2 = date2.Date.AddDays(-(((int)date2.DayOfWeek - (int)firstDay + 7) % 7));
                    return (long)((start2 - start1).TotalDays / 7);
                case "h":
                    return (long)(Truncate(date2, TimeSpan.TicksPerHour) - Truncate(date1, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "n":
                    return (long)(Truncate(date2, TimeSpan.TicksPerMinute) - Truncate(date1, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                default:
                    return (long)(Truncate(date2, TimeSpan.TicksPerSecond) - Truncate(date1, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
            }
        }

        private static long Truncate(DateTime date, long ticks)
        {
            return date.Ticks - (date.Ticks % ticks);
        }
    }

    /// <summary>
    /// ContextSort(contextPart, sortId[, configuration]): a sort key that orders rows by a sort
    /// of the data context manager; the value is the row's context part.
    /// </summary>
    [Serializable]
    internal class FunctionContextSort : FunctionBase
    {
        public FunctionContextSort(IExpr contextPart, IExpr sortId)
            : this(contextPart, sortId, null)
        {
        }

        public FunctionContextSort(IExpr contextPart, IExpr sortId, IExpr configuration)
        {
            ContextPartExpression = contextPart;
            SortIdExpression = sortId;
            Configuration = configuration;
        }

        internal IExpr ContextPartExpression { get; }

        internal IExpr SortIdExpression { get; }

        internal IExpr Configuration { get; }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Object;
        }

        public override object Evaluate(Report report, Row row)
        {
            return ContextPartExpression.Evaluate(report, row);
        }
    }

    /// <summary>
    /// ContextFilter(contextPart, filterId[, configuration]): true when a filter of the data
    /// context manager keeps the row's context part.
    /// </summary>
    [Serializable]
    internal class FunctionContextFilter : FunctionBase
    {
        private readonly IExpr _contextPart;
        private readonly IExpr _filterId;
        private readonly IExpr _configuration;

        public FunctionContextFilter(IExpr contextPart, IExpr filterId)
            : this(contextPart, filterId, null)
        {
        }

        public FunctionContextFilter(IExpr contextPart, IExpr filterId, IExpr configuration)
        {
            _contextPart = contextPart;
            _filterId = filterId;
            _configuration = configuration;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Boolean;
        }

        public override object Evaluate(Report report, Row row)
        {
            DataContextPart part = _contextPart.Evaluate(report, row) as DataContextPart;
            if (part == null || !Guid.TryParse(_filterId.EvaluateString(report, row), out Guid filterId))
                return false;
            IContextManager manager = DataProviderHelper.GetContextManagerFromTypeName(part.ContextManagerTypeName);
            if (manager == null)
                return false;
            ReadOnlyCollection<DataFilter> filters = manager.GetFilters(new ReadOnlyCollection<Guid>(new[] { filterId }));
            if (filters == null || filters.Count == 0)
                return false;
            string configuration = _configuration == null ? string.Empty : _configuration.EvaluateString(report, row) ?? string.Empty;
            return filters[0].IsValid(part, configuration);
        }
    }

    /// <summary>
    /// ColumnNumber([ancestor]): the number, from 1, of the table column the expression stands
    /// in; with an ancestor count, of the cell that many tables further out.
    /// </summary>
    [Serializable]
    internal class FunctionColumnNum : FunctionBase
    {
        private readonly int _columnNumber;

        public FunctionColumnNum(int columnNumber)
        {
            _columnNumber = columnNumber;
        }

        internal static bool TryResolveColumn(ReportLink parent, int ancestorIndex, out int columnNumber)
        {
            columnNumber = 0;
            int found = -1;
            for (ReportLink link = parent; link != null; link = link.Parent)
            {
                if (link is TableCell cell)
                {
                    found++;
                    if (found == ancestorIndex)
                    {
                        columnNumber = cell.ColumnIndex + 1;
                        return true;
                    }
                }
            }
            return false;
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.Int32;
        }

        public override bool IsConstant()
        {
            return true;
        }

        public override IExpr ConstantOptimization()
        {
            return new ConstantInteger(_columnNumber.ToString(CultureInfo.InvariantCulture));
        }

        public override object Evaluate(Report report, Row row)
        {
            return _columnNumber;
        }
    }

    /// <summary>
    /// The property names ColumnKey accepts: names made of letters, digits and underscores.
    /// </summary>
    internal static class DynamicColumnLookupKeys
    {
        internal static bool IsValidPropertyName(string name)
        {
            return !string.IsNullOrEmpty(name) && char.IsLetter(name[0]) && name.All(c => char.IsLetterOrDigit(c) || c == '_');
        }
    }

    /// <summary>
    /// ColumnKey(property[, offset]): the name under which a value of a table column is kept
    /// (with SetValue and GetValue), for the column the expression stands in, or the one offset
    /// columns to its left.
    /// </summary>
    [Serializable]
    internal class FunctionColumnKey : FunctionBase
    {
        private readonly string _key;

        public FunctionColumnKey(int columnNumber, string propertyName, int offset)
        {
            _key = string.Format(CultureInfo.InvariantCulture, "Column{0}.{1}", columnNumber - offset, propertyName);
        }

        public override TypeCode GetTypeCode()
        {
            return TypeCode.String;
        }

        public override bool IsConstant()
        {
            return true;
        }

        public override IExpr ConstantOptimization()
        {
            return new ConstantString(_key);
        }

        public override object Evaluate(Report report, Row row)
        {
            return _key;
        }
    }

    /// <summary>
    /// ChartToken(name): a value of the chart point being drawn (its value, category, series
    /// or share of the category total).
    /// </summary>
    [Serializable]
    internal class FunctionChartToken : FunctionBase
    {
        internal enum Token
        {
            Value,
            Category,
            Series,
            Percent,
            Total
        }

        private readonly Chart _chart;
        private readonly Token _token;

        public FunctionChartToken(Chart chart, Token token)
        {
            _chart = chart;
            _token = token;
        }

        internal static bool TryParseToken(string text, out Token token)
        {
            string name = text == null ? null : text.Trim().TrimStart('#');
            return Enum.TryParse(name, true, out token) && Enum.IsDefined(typeof(Token), token);
        }

        public override TypeCode GetTypeCode()
        {
            return _token == Token.Category || _token == Token.Series ? TypeCode.String : TypeCode.Double;
        }

        public override object Evaluate(Report report, Row row)
        {
            return _chart.GetTokenValue(report, _token);
        }
    }

    /// <summary>
    /// Base of the calls to code: the arguments are evaluated, and the method is found by their
    /// types when it is called.
    /// </summary>
    [Serializable]
    internal abstract class FunctionInvoke : FunctionBase
    {
        private readonly string _function;
        private readonly IExpr[] _arguments;
        private readonly TypeCode _returnType;
        private readonly string _invalidMethodKey;

        protected FunctionInvoke(string function, IExpr[] arguments, TypeCode returnType, string invalidMethodKey)
        {
            _function = function;
            _arguments = arguments ?? new IExpr[0];
            _returnType = returnType;
            _invalidMethodKey = invalidMethodKey;
        }

        protected abstract Type TargetType(Report report);

        protected abstract object TargetInstance(Report report);

        public override TypeCode GetTypeCode()
        {
            return _returnType;
        }

        public override object Evaluate(Report report, Row row)
        {
            object[] values = _arguments.Select(a => a.Evaluate(report, row)).ToArray();
            Type type = TargetType(report);
            Type[] types = values.Select((v, i) => v == null ? XmlUtil.GetTypeFromTypeCode(_arguments[i].GetTypeCode()) : v.GetType()).ToArray();
            MethodInfo method = type == null ? null : XmlUtil.GetMethod(type, _function, types);
            if (method == null)
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(_invalidMethodKey), _function));
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < values.Length && i < parameters.Length; i++)
            {
                if (values[i] != null && !parameters[i].ParameterType.IsInstanceOfType(values[i]) && values[i] is IConvertible)
                    values[i] = Convert.ChangeType(values[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            }
            return method.Invoke(method.IsStatic ? null : TargetInstance(report), values);
        }
    }

    /// <summary>
    /// Code.Name(...): a member of the report's own code.
    /// </summary>
    [Serializable]
    internal class FunctionCode : FunctionInvoke
    {
        public FunctionCode(string function, IExpr[] arguments, TypeCode returnType)
            : base(function, arguments, returnType, "RDLEngine_FunctionCode_InvalidMethod")
        {
        }

        protected override Type TargetType(Report report)
        {
            return report?.ReportDefinition.Code?.CodeType;
        }

        protected override object TargetInstance(Report report)
        {
            return report?.ReportDefinition.Code?.GetInstance(report);
        }
    }

    /// <summary>
    /// Class.Method(...): a static method of a class of the report's code modules.
    /// </summary>
    [Serializable]
    internal class FunctionCustomStatic : FunctionInvoke
    {
        private readonly CodeModules _codeModules;
        private readonly string _className;

        public FunctionCustomStatic(CodeModules codeModules, string className, string function, IExpr[] arguments, TypeCode returnType)
            : base(function, arguments, returnType, "RDLEngine_FunctionCustomStatic_InvalidMethod")
        {
            _codeModules = codeModules;
            _className = className;
        }

        protected override Type TargetType(Report report)
        {
            return _codeModules == null ? null : _codeModules[_className];
        }

        protected override object TargetInstance(Report report)
        {
            return null;
        }
    }

    /// <summary>
    /// Instance.Method(...): a method of a named class instance of the report.
    /// </summary>
    [Serializable]
    internal class FunctionCustomInstance : FunctionInvoke
    {
        private readonly ReportClass _instance;

        public FunctionCustomInstance(ReportClass instance, string function, IExpr[] arguments, TypeCode returnType)
            : base(function, arguments, returnType, "RDLEngine_FunctionCustomInstance_InvalidMethod")
        {
            _instance = instance;
        }

        protected override Type TargetType(Report report)
        {
            return _instance.GetInstance(report)?.GetType();
        }

        protected override object TargetInstance(Report report)
        {
            return _instance.GetInstance(report);
        }
    }
}
