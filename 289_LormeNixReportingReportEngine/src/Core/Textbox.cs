using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Textbox: the value of its expression as text, in its style's format. On a page it can
    /// grow or shrink to its text; a value that repeats the one above it can be hidden.
    /// </summary>
    [Serializable]
    public class Textbox : ReportItem
    {
        private const string LastValueCacheName = "textboxlastvalue";
        private const string PreviousTextCacheName = "textboxprevioustext";

        private Expression _value;
        private double _angle;
        private bool _canGrow;
        private bool _canShrink;
        private Expression _maximumAllowedHeight;
        private Expression _minimumAllowedHeight;
        private Expression _minimumAllowedWidth;
        private bool _autoFitText;
        private Expression _minimumFontSize;
        private Expression _maximumFontSize;
        private LineBreakBehaviour _lineBreakBehaviour = LineBreakBehaviour.Keep;
        private TextSplitBehaviour _textSplitBehaviour = TextSplitBehaviour.NoSplit;
        private string _hideDuplicates;
        private Expression _allowEdit;
        private Expression _displayTrailingSpaces;
        private bool _saveToDataSet;
        private bool _multilineEdit;
        private ActivePreviewValues _activePreviewValues;
        private DataElementStyleEnum _dataElementStyle = DataElementStyleEnum.Auto;
        private ToggleImage _toggleImage;
        private System.Windows.TextTrimming _textTrimming = System.Windows.TextTrimming.None;
        private bool _isToggle;
        private readonly HashSet<string> _expressionReferences = new HashSet<string>();

        internal Textbox(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Value":
                        _value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "Angle":
                        _angle = double.Parse(xNode.InnerText, NumberStyles.Float, CultureInfo.InvariantCulture);
                        break;
                    case "CanGrow":
                        _canGrow = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "CanShrink":
                        _canShrink = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "MaximumAllowedHeight":
                        _maximumAllowedHeight = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "MinimumAllowedHeight":
                        _minimumAllowedHeight = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "MinimumAllowedWidth":
                        _minimumAllowedWidth = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "AutoFitText":
                        _autoFitText = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "MinimumFontSize":
                        _minimumFontSize = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "MaximumFontSize":
                        _maximumFontSize = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "LineBreakBehaviour":
                        _lineBreakBehaviour = Style.ParseEnum(xNode.InnerText, LineBreakBehaviour.Keep);
                        break;
                    case "TextSplitBehaviour":
                        _textSplitBehaviour = Style.ParseEnum(xNode.InnerText, TextSplitBehaviour.NoSplit);
                        break;
                    case "HideDuplicates":
                        _hideDuplicates = xNode.InnerText;
                        break;
                    case "AllowEdit":
                        _allowEdit = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "DisplayTrailingSpaces":
                        _displayTrailingSpaces = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "SaveToDataSet":
                        _saveToDataSet = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "MultilineEdit":
                        _multilineEdit = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "ActivePreviewValues":
                        _activePreviewValues = new ActivePreviewValues(reportDefinition, this, xNode);
                        break;
                    case "DataElementStyle":
                        _dataElementStyle = Core.DataElementStyle.GetStyle(xNode.InnerText, OwnerReport.Log);
                        break;
                    // Interactive toggling and trimming marks are drawn by viewers, not by the
                    // engine; their values are kept for the designer.
                    case "ToggleImage":
                        _toggleImage = new ToggleImage(reportDefinition, this, xNode);
                        break;
                    case "TextTrimming":
                        if (!Enum.TryParse(xNode.InnerText, true, out _textTrimming))
                            _textTrimming = System.Windows.TextTrimming.None;
                        break;
                    case "ToggleInitial":
                        _isToggle = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    default:
                        if (ReportItemElement(xNode))
                            break;
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Textbox_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (Name == null)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Textbox_NameNotSpecified"));
            if (_value == null)
                _value = new Expression(reportDefinition, this, string.Empty, ExpressionType.Variant);
        }

        #region Properties
        internal Expression Value { get { return _value; } set { _value = value; } }

        internal double Angle { get { return _angle; } set { _angle = value; } }

        internal bool CanGrow { get { return _canGrow; } set { _canGrow = value; } }

        internal bool CanShrink { get { return _canShrink; } set { _canShrink = value; } }

        internal bool AutoFitText { get { return _autoFitText; } set { _autoFitText = value; } }

        internal LineBreakBehaviour LineBreakBehaviour { get { return _lineBreakBehaviour; } set { _lineBreakBehaviour = value; } }

        internal TextSplitBehaviour TextSplitBehaviour { get { return _textSplitBehaviour; } set { _textSplitBehaviour = value; } }

        /// <summary>
        /// The scope (data set, data region or group) in which a value equal to the one before
        /// it is hidden; null when duplicates show.
        /// </summary>
        internal string HideDuplicates { get { return _hideDuplicates; } set { _hideDuplicates = value; } }

        internal Expression DisplayTrailingSpaces { get { return _displayTrailingSpaces; } set { _displayTrailingSpaces = value; } }

        internal bool SaveToDataSet { get { return _saveToDataSet; } set { _saveToDataSet = value; } }

        internal bool MultilineEdit { get { return _multilineEdit; } set { _multilineEdit = value; } }

        internal ActivePreviewValues ActivePreviewValues { get { return _activePreviewValues; } set { _activePreviewValues = value; } }

        internal DataElementStyleEnum DataElementStyle { get { return _dataElementStyle; } }

        /// <summary>
        /// The textbox's own data element style as written (Auto when left out).
        /// </summary>
        internal DataElementStyleEnum OverrideDataElementStyle { get { return _dataElementStyle; } set { _dataElementStyle = value; } }

        internal ToggleImage ToggleImage { get { return _toggleImage; } set { _toggleImage = value; } }

        internal System.Windows.TextTrimming TextTrimming { get { return _textTrimming; } set { _textTrimming = value; } }

        /// <summary>
        /// The ToggleInitial element: whether the textbox is initially shown.
        /// </summary>
        internal bool IsToggle { get { return _isToggle; } set { _isToggle = value; } }

        /// <summary>
        /// The text with its trailing spaces made non-breaking, so that they are shown.
        /// </summary>
        internal static string AddNonBreakingTrailingSpaces(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string trimmed = text.TrimEnd(' ');
            return trimmed + new string('\u00A0', text.Length - trimmed.Length);
        }
        #endregion

        internal override void FinalPass()
        {
            base.FinalPass();
            _value.FinalPass();
            _maximumAllowedHeight?.FinalPass();
            _minimumAllowedHeight?.FinalPass();
            _minimumAllowedWidth?.FinalPass();
            _minimumFontSize?.FinalPass();
            _maximumFontSize?.FinalPass();
            _allowEdit?.FinalPass();
            _activePreviewValues?.FinalPass();
            if (_hideDuplicates != null && OwnerReport.LUAggrScope.Count > 0 && !OwnerReport.LUAggrScope.ContainsKey(_hideDuplicates)
                && (OwnerReport.DataSetsDefn == null || OwnerReport.DataSetsDefn[_hideDuplicates] == null))
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Textbox_HideDuplicateError"), _hideDuplicates));
        }

        internal override RelativeTo GetRelativeDimension(Expression expression, out bool isCustomProperty)
        {
            isCustomProperty = false;
            if (ReferenceEquals(expression, _minimumAllowedWidth))
                return RelativeTo.Width;
            if (ReferenceEquals(expression, _maximumAllowedHeight) || ReferenceEquals(expression, _minimumAllowedHeight)
                || ReferenceEquals(expression, _minimumFontSize) || ReferenceEquals(expression, _maximumFontSize))
                return RelativeTo.Height;
            return base.GetRelativeDimension(expression, out isCustomProperty);
        }

        /// <summary>
        /// Notes an expression elsewhere that reads this text box's value (ReportItems!Name).
        /// </summary>
        internal void AddExpressionReference(string name)
        {
            _expressionReferences.Add(name);
        }

        /// <summary>
        /// The value for a row; without a row, the value the text box last showed in this run.
        /// </summary>
        internal object Evaluate(Report report, Row row)
        {
            if (row == null && report != null)
            {
                object last = report.Cache.Get(this, LastValueCacheName);
                if (last != null)
                    return last;
            }
            return _value.Evaluate(report, row);
        }

        /// <summary>
        /// The text shown for a row: the value formatted by the style, localized when the
        /// expression asks for it, with its line breaks treated as the text box says.
        /// </summary>
        internal string RunText(Report report, Row row)
        {
            object value = _value.Evaluate(report, row);
            return FormatText(report, row, value);
        }

        private string FormatText(Report report, Row row, object value)
        {
            string text = Style.GetFormatedString(report, Style, row, value, _value.GetTypeCode());
            switch (_lineBreakBehaviour)
            {
                case LineBreakBehaviour.Remove:
                    text = text.Replace("\r", string.Empty).Replace("\n", string.Empty);
                    break;
                case LineBreakBehaviour.Replace:
                    text = text.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
                    break;
            }
            if (_displayTrailingSpaces == null || !_displayTrailingSpaces.EvaluateBoolean(report, row))
                text = text.TrimEnd(' ');
            return text;
        }

        /// <summary>
        /// True when the text equals the one shown before it in the HideDuplicates scope; the
        /// text is kept as the one to compare the next with.
        /// </summary>
        private bool IsDuplicate(Report report, string text)
        {
            if (_hideDuplicates == null)
                return false;
            string previous = report.Cache.Get(this, PreviousTextCacheName) as string;
            report.Cache.AddReplace(this, PreviousTextCacheName, text);
            return previous != null && previous == text;
        }

        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            object value = _value.Evaluate(report, row);
            string text = FormatText(report, row, value);
            if (value != null)
                report.Cache.AddReplace(this, LastValueCacheName, value);
            bool isHidden = IsHidden(report, row);
            bool isDuplicate = !isHidden && IsDuplicate(report, text);
            ip.Textbox(this, text, value, row, isHidden, isDuplicate);
        }

        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);

            object value = _value.Evaluate(report, row);
            if (value != null)
                report.Cache.AddReplace(this, LastValueCacheName, value);
            string text = FormatText(report, row, value);
            if (IsDuplicate(report, text))
                text = string.Empty;
            if (report.ExcludedPageNumItem && _value.ContainsPageNumberExpression)
                report.AddExcludedPageNumItem(this);

            PageText pageText;
            if (FlowDocumentHelper.TryGetFlowDocument(text, out System.Windows.Documents.FlowDocument _))
                pageText = new PageRichText(text, this, text);
            else if (text.TrimStart().StartsWith("<html", StringComparison.OrdinalIgnoreCase))
                pageText = new PageTextHtml(text, this);
            else
                pageText = new PageText(text, this);
            SetPagePositionAndStyle(report, pageText, row, pages);
            pageText.CanGrow = _canGrow;
            pageText.NoClip = _canGrow;
            if (Math.Abs(_angle) > double.Epsilon)
                pageText.Angle = _angle;

            if (_autoFitText)
                FitFontSize(report, row, pageText);
            if (_canGrow || _canShrink)
                SizeToText(report, row, pageText);

            if (_allowEdit != null && _allowEdit.EvaluateBoolean(report, row))
            {
                pageText.ActivePreviewSource = ActivePreviewSource.Create(this, value, row);
                if (_activePreviewValues != null)
                    pageText.ActivePreviewValues = _activePreviewValues.SupplyValues(report);
            }

            if (EnforceMinimumSpaceRequirements(pages, report, row, pageText) && YParents != null)
                pageText.Y = pages.CurrentPage.YOffset;
            SizeFinalPass(report, pageText, pages, row);
            if (pageText.Excluded)
                return;
            pages.CurrentPage.AddObject(pageText);
            SetPagePositionEnd(pages, pageText.Y + pageText.H);
        }

        /// <summary>
        /// Grows (CanGrow) or shrinks (CanShrink) the text item to the height of its text,
        /// within MaximumAllowedHeight and MinimumAllowedHeight.
        /// </summary>
        private void SizeToText(Report report, Row row, PageText pageText)
        {
            StyleInfo si = pageText.SI;
            float width = Math.Max(0, pageText.W - si.PaddingLeft - si.PaddingRight);
            SizeF size = WpfHelper.MeasureStringPoints(si, pageText.Text, width, float.MaxValue);
            float height = size.Height + si.PaddingTop + si.PaddingBottom;
            if (_canGrow && height > pageText.H)
            {
                float maximum = SizeOf(report, row, _maximumAllowedHeight, "RDLEngine_Textbox_MaximumHeightParseExceptionFormat");
                pageText.H = maximum > 0 ? Math.Min(height, maximum) : height;
            }
            else if (_canShrink && height < pageText.H)
            {
                float minimum = SizeOf(report, row, _minimumAllowedHeight, "RDLEngine_Textbox_MinimumHeightParseExceptionFormat");
                pageText.H = Math.Max(height, minimum);
                float minimumWidth = SizeOf(report, row, _minimumAllowedWidth, "RDLEngine_Textbox_MinimumWidthParseExceptionFormat");
                if (minimumWidth > 0)
                    pageText.W = Math.Max(minimumWidth, Math.Min(pageText.W, size.Width + si.PaddingLeft + si.PaddingRight));
            }
        }

        /// <summary>
        /// Takes the largest font size, from MaximumFontSize down to MinimumFontSize, at which the
        /// text fits the item.
        /// </summary>
        private void FitFontSize(Report report, Row row, PageText pageText)
        {
            StyleInfo si = pageText.SI;
            float maximum = SizeOf(report, row, _maximumFontSize, "RDLEngine_Textbox_MaximumFontSizeParseExceptionFormat");
            float minimum = SizeOf(report, row, _minimumFontSize, "RDLEngine_Textbox_MinimumFontSizeParseExceptionFormat");
            if (maximum <= 0)
                maximum = si.FontSize;
            if (minimum <= 0 || minimum > maximum)
                minimum = Math.Min(maximum, 1f);
            float width = Math.Max(0, pageText.W - si.PaddingLeft - si.PaddingRight);
            float height = Math.Max(0, pageText.H - si.PaddingTop - si.PaddingBottom);
            for (float size = maximum; size >= minimum; size -= 0.5f)
            {
                si.FontSize = size;
                SizeF measured = WpfHelper.MeasureStringPoints(si, pageText.Text, width, float.MaxValue);
                if (measured.Height <= height && measured.Width <= width)
                    return;
            }
            si.FontSize = minimum;
            report.Log.LogError(1, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Textbox_AutoFitText_Error"), Name == null ? null : Name.Nm));
        }

        private float SizeOf(Report report, Row row, Expression expression, string errorKey)
        {
            if (expression == null || string.IsNullOrWhiteSpace(expression.Source))
                return 0;
            return (float)RSize.Evaluate(report, row, expression, RSizeUnit.Points, errorKey, Name == null ? null : Name.Nm);
        }

        internal Expression AllowEdit { get { return _allowEdit; } set { _allowEdit = value; } }

        internal Expression MaximumAllowedHeight { get { return _maximumAllowedHeight; } set { _maximumAllowedHeight = value; } }

        internal Expression MaximumFontSize { get { return _maximumFontSize; } set { _maximumFontSize = value; } }

        internal Expression MinimumAllowedHeight { get { return _minimumAllowedHeight; } set { _minimumAllowedHeight = value; } }

        internal Expression MinimumAllowedWidth { get { return _minimumAllowedWidth; } set { _minimumAllowedWidth = value; } }

        internal Expression MinimumFontSize { get { return _minimumFontSize; } set { _minimumFontSize = value; } }
    }
}
