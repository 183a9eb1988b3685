using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// An expression of the definition: its source text, read in the definition's final pass
    /// into an IExpr against the names in scope where it stands.
    /// </summary>
    [Serializable]
    public class Expression : ReportLink, IExpr
    {
        private string _source;
        private readonly ExpressionType _type;
        private IExpr _expr;
        private bool _containsPageNumberExpression;
        private bool _containsAggregateFunction;
        private bool _setsValues;
        private string _parseError;
        private Field _editableField;
        private HashSet<string> _referencedScopeNames;
        private HashSet<string> _referencedNamedValues;
        private HashSet<string> _referencedSchemeNamedValues;

        internal Expression(ReportDefn reportDefinition, ReportLink parent, XmlNode node, ExpressionType type)
            : this(reportDefinition, parent, node == null ? string.Empty : node.InnerText, type)
        {
        }

        internal Expression(ReportDefn reportDefinition, ReportLink parent, string source, ExpressionType type)
            : base(reportDefinition, parent)
        {
            _source = source ?? string.Empty;
            _type = type;
        }

        /// <summary>
        /// The text as written in the definition.
        /// </summary>
        internal string Source
        {
            get { return _source; }
            set
            {
                _source = value ?? string.Empty;
                _expr = null;
            }
        }

        internal ExpressionType Type { get { return _type; } }

        /// <summary>
        /// The type the expression's value is expected to have where it stands.
        /// </summary>
        internal ExpressionType ExpectedType { get { return _type; } }

        /// <summary>
        /// The page or group names the parsed expression is tied to, or null.
        /// </summary>
        internal HashSet<string> ReferencedScopeNames { get { return _referencedScopeNames; } }

        /// <summary>
        /// The named values the parsed expression reads, or null.
        /// </summary>
        internal HashSet<string> ReferencedNamedValues { get { return _referencedNamedValues; } }

        /// <summary>
        /// The scheme named values the parsed expression reads, or null.
        /// </summary>
        internal HashSet<string> ReferencedSchemeNamedValues { get { return _referencedSchemeNamedValues; } }

        /// <summary>
        /// Whether the text is a constant the user typed in: anything not starting with "=".
        /// </summary>
        internal static bool IsConstantExpression(string source)
        {
            return source == null || !source.StartsWith("=", StringComparison.Ordinal);
        }

        /// <summary>
        /// The value of a constant text, without the double quotes around it, if any.
        /// </summary>
        internal static string GetConstantSymbol(string source)
        {
            if (source != null && source.Length >= 2 && source[0] == '"' && source[source.Length - 1] == '"')
                return source.Substring(1, source.Length - 2);
            return source;
        }

        internal bool IsDesignTimeConstant()
        {
            return IsConstantExpression(_source);
        }

        internal string GetConstantSymbol()
        {
            return GetConstantSymbol(_source);
        }

        /// <summary>
        /// Takes the text as the expression's source and parses it: the parser's message, or an
        /// empty string when it parsed.
        /// </summary>
        internal string ParseExpression(string source)
        {
            Source = source;
            FinalPass();
            return _parseError ?? string.Empty;
        }

        /// <summary>
        /// Whether the text is a constant that reads as a size in report units.
        /// </summary>
        internal bool IsRequiredReportUnitExpression()
        {
            return _type == ExpressionType.ReportUnit && IsDesignTimeConstant()
                && RSize.DefineSizeValueAndUnit(_source, out double _, out string _);
        }

        /// <summary>
        /// Widens the range to whole tokens of the complete text and parses that part in this
        /// expression's scope, without logging: the parser's message, or an empty string.
        /// </summary>
        internal string ParsePartialExpression(string completeExpression, ref int startIndex, ref int length)
        {
            if (!CalculatePartialExpressionRange(completeExpression, ref startIndex, ref length))
                return string.Empty;
            string part = completeExpression.Substring(startIndex, length).TrimStart('=');
            Parser parser = new Parser(this, OwnerReport == null ? new List<ICacheData>() : OwnerReport.DataCache);
            parser.LocalizableTextDictionary = OwnerReport == null ? null : OwnerReport.LocalizableTextDictionary;
            try
            {
                parser.Parse(NameLookup.Create(this), "=" + part);
                return string.Empty;
            }
            catch (ParserException ex)
            {
                return ex.Message;
            }
        }

        // String literals, [placeholders], names (with dots and !) and single other characters.
        private static readonly Regex _tokens = new Regex(@"""(?:[^""]|"""")*""?|\[[^\[\]]*\]|[\w.!]+|\S");
        private static readonly Regex _placeholders = new Regex(@"\[[^\[\]\r\n]+\]");

        /// <summary>
        /// The start and length of each [xxx] or [xxx.yyy] placeholder in the text.
        /// </summary>
        internal static IList<Tuple<int, int>> CalculateInsertionRanges(string expression)
        {
            List<Tuple<int, int>> ranges = new List<Tuple<int, int>>();
            if (expression == null)
                return ranges;
            foreach (Match match in _placeholders.Matches(expression))
                ranges.Add(new Tuple<int, int>(match.Index, match.Length));
            return ranges;
        }

        /// <summary>
        /// Widens the range to the tokens it touches: a length of 1 or less selects the token at the
        /// start; else both ends move out to whole tokens. False when no token is there.
        /// </summary>
        internal static bool CalculatePartialExpressionRange(string completeExpression, ref int startIndex, ref int length)
        {
            if (string.IsNullOrEmpty(completeExpression) || startIndex < 0 || startIndex >= completeExpression.Length)
                return false;
            int end = Math.Min(completeExpression.Length, startIndex + Math.Max(length, 1));
            int newStart = -1, newEnd = -1;
            foreach (Match token in _tokens.Matches(completeExpression))
            {
                int tokenEnd = token.Index + token.Length;
                if (tokenEnd <= startIndex || token.Index >= end)
                    continue;
                if (newStart < 0)
                    newStart = token.Index;
                newEnd = tokenEnd;
            }
            if (newStart < 0)
                return false;
            startIndex = newStart;
            length = newEnd - newStart;
            return true;
        }

        /// <summary>
        /// The parsed expression; an expression not yet parsed is parsed on first use.
        /// </summary>
        internal IExpr Expr
        {
            get
            {
                if (_expr == null)
                    FinalPass();
                return _expr;
            }
        }

        internal bool ContainsPageNumberExpression { get { return _containsPageNumberExpression; } }

        internal bool ContainsAggregateFunction { get { return _containsAggregateFunction; } }

        internal bool SetsValues { get { return _setsValues; } }

        /// <summary>
        /// The field the expression shows, when it is a plain field value that can be edited.
        /// </summary>
        internal Field EditableField { get { return _editableField; } }

        /// <summary>
        /// The message of the parse error, or null when the expression parsed.
        /// </summary>
        internal string ParseError { get { return _parseError; } }

        internal override void FinalPass()
        {
            Parser parser = new Parser(this, OwnerReport == null ? new List<ICacheData>() : OwnerReport.DataCache);
            parser.IsParentGrouping = Parent is GroupExpression || Parent is Grouping;
            parser.IsParentFilter = Parent is Filter || Parent is FilterValue;
            parser.IsParentSortBy = Parent is SortBy;
            ReportPage page = Parent as ReportPage;
            parser.IsPageMarginExpression = page != null && page.IsPageMarginExpression(this);
            parser.LocalizableTextDictionary = OwnerReport == null ? null : OwnerReport.LocalizableTextDictionary;
            ReportItem item = ReportItem;
            parser.Context = item == null ? null : item.SourcePath();

            _parseError = null;
            if (_source.Length == 0)
            {
                _expr = new Constant(string.Empty);
                return;
            }
            try
            {
                _expr = parser.Parse(NameLookup.Create(this), _source);
                if (_expr.IsConstant())
                    _expr = _expr.ConstantOptimization();
                _containsPageNumberExpression = parser.ContainsPageNumberExpression;
                _containsAggregateFunction = parser.ContainsAggregateFunction;
                _setsValues = parser.SetsValues;
                _editableField = parser.EditableField;
                _referencedScopeNames = parser.ReferencedScopeNames;
                _referencedNamedValues = parser.ReferencedNamedValues;
                _referencedSchemeNamedValues = parser.ReferencedSchemeNamedValues;
                if (OwnerReport != null)
                {
                    OwnerReport.ApplyUnitsUsed |= parser.ApplyUnitsUsed;
                    OwnerReport.ApplyLocalizationUsed |= parser.ApplyLocalizationUsed;
                    OwnerReport.ContainsPageNumberExpression |= parser.ContainsPageNumberExpression;
                    foreach (RuntimeSymbol symbol in parser.RuntimeSymbols)
                        OwnerReport.RuntimeSymbols[symbol.Name] = symbol;
                }
            }
            catch (ParserException ex)
            {
                _parseError = ex.Message;
                string name = item == null || item.Name == null ? null : item.Name.Nm;
                string message = name == null
                    ? string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Expression_ParseErrorFormat"), _source, ex.Message)
                    : string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Expression_ParseErrorWithParentNameFormat"), name, _source, ex.Message);
                OwnerReport?.Log.LogError(4, message);
                _expr = new ConstantString(message);
            }
        }

        /// <summary>
        /// The report item this expression belongs to, or null.
        /// </summary>
        internal ReportItem ReportItem
        {
            get
            {
                for (ReportLink link = Parent; link != null; link = link.Parent)
                {
                    if (link is ReportItem item)
                        return item;
                }
                return null;
            }
        }

        /// <summary>
        /// The dimension a relative size in this expression is measured in, as its parent says.
        /// </summary>
        internal RelativeTo GetRelativeDimension(out bool isCustomProperty)
        {
            if (Parent == null)
            {
                isCustomProperty = false;
                return RelativeTo.Width;
            }
            return Parent.GetRelativeDimension(this, out isCustomProperty);
        }

        public override string ToString()
        {
            return _source;
        }

        #region IExpr
        public TypeCode GetTypeCode()
        {
            return Expr.GetTypeCode();
        }

        public bool IsConstant()
        {
            return Expr.IsConstant();
        }

        public IExpr ConstantOptimization()
        {
            return this;
        }

        public object Evaluate(Report report, Row row)
        {
            try
            {
                return Expr.Evaluate(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return null;
            }
        }

        public string EvaluateString(Report report, Row row)
        {
            try
            {
                return Expr.EvaluateString(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return null;
            }
        }

        public double EvaluateDouble(Report report, Row row)
        {
            try
            {
                return Expr.EvaluateDouble(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return double.NaN;
            }
        }

        public decimal EvaluateDecimal(Report report, Row row)
        {
            try
            {
                return Expr.EvaluateDecimal(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return decimal.MinValue;
            }
        }

        public int EvaluateInt32(Report report, Row row)
        {
            try
            {
                return Expr.EvaluateInt32(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return int.MinValue;
            }
        }

        public DateTime EvaluateDateTime(Report report, Row row)
        {
            try
            {
                return Expr.EvaluateDateTime(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return DateTime.MinValue;
            }
        }

        public bool EvaluateBoolean(Report report, Row row)
        {
            try
            {
                return Expr.EvaluateBoolean(report, row);
            }
            catch (Exception ex) when (!(ex is Exceptions.ProcessingAbortException) && !(ex is Exceptions.MaxPagesReachedException))
            {
                LogEvaluationError(report, ex);
                return false;
            }
        }
        #endregion

        private void LogEvaluationError(Report report, Exception ex)
        {
            if (report == null)
                return;
            Exception inner = ex.InnerException;
            string message = inner == null
                ? string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Expression_EvaluatingError"), _source, ex.Message)
                : string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Expression_EvaluatingErrorWithInnerFormat"), _source, ex.Message, inner.Message);
            report.Log.LogError(4, message);
        }
    }
}
