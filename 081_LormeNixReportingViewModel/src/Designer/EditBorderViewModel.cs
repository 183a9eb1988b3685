/*
 * Backs a dialog that edits the border line type, colour and width of one or more DesignStyle
 * objects at once. Both constructors gather the target styles and clone the first one, then
 * Initialise builds five BorderEdgeInfo objects (default, left, top, right and bottom), each
 * holding cloned expressions filled with the values merged across every gathered style. The dialog
 * binds to these clones, so the real styles stay untouched while the user edits. OkCmd runs
 * Validate and, only when no broken rules are recorded, calls CommitChanges to copy the edited
 * values into every gathered style's expressions and then closes the dialog.
 */
namespace LormeNix.Reporting.ViewModel.Designer
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using ActiproSoftware.Windows.Controls.Ribbon.Controls;
    using ActiproSoftware.Windows.Controls.Grids.PropertyData;
    using LormeNix.Foundation.Validation;
    using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
    using LormeNix.Reporting.Controls;
    using LormeNix.Reporting.DesignerModel;
    using LormeNix.Reporting.DesignerModel.Facade;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.Resources;
    using LormeNix.Reporting.SystemHelper;
    using LormeNix.Reporting.View.Designer;
    using LormeNix.Reporting.View.Main;
    using LormeNix.Reporting.ViewModel.Commands;
    using ReportEngine.Core;

    /// <summary>
    /// The dialog used to analyse or modify the border settings on a DesignStyle style node
    /// in the designer.
    /// </summary>
    internal class EditBorderViewModel : BaseViewModel<ReportDefinition>
    {
        /// <summary>
        /// The three command fields start null and are created on first read of their properties.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _designExpressionEditorCommand;
        private ICommand _updateColourCommand;
        /// <summary>
        /// Clone of the first gathered style; the per-edge expressions read from it become the
        /// editable clones inside each BorderEdgeInfo.
        /// </summary>
        private DesignStyle _clonedStyle;
        private BorderEdgeInfo _defaultEdge;
        private BorderEdgeInfo _leftEdge;
        private BorderEdgeInfo _topEdge;
        private BorderEdgeInfo _rightEdge;
        private BorderEdgeInfo _bottomEdge;
        /// <summary>
        /// Taken from the cloned style's HintText; while it is non-null the inherit options are
        /// hidden and this text replaces the multiple-value and inherited hints.
        /// </summary>
        private string _overrideHintText;

        /// <summary>
        /// Selects which member of a border collection the BorderEdgeInfo Get helpers return; any
        /// value without its own case falls back to Default.
        /// </summary>
        internal enum BorderEdge
        {
            Default,
            Left,
            Top,
            Right,
            Bottom
        };

        /// <summary>
        /// Shared by every instance and created once, on first need; it is handed to the base class
        /// for styles that sit under a DesignStyleManager rather than a DesignReport.
        /// </summary>
        private static ReportDefinition _dummyReportDefinition = null;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the EditBorderViewModel class.
        /// </summary>
        public EditBorderViewModel(IPropertyModel propertyModel)
            : base(ReportEntityFromProperty(propertyModel), EditMode.View)
        {
            // A merged property model can yield several styles, and a non-style value yields none;
            // the edges are built only when at least one style was found.
            List<DesignStyle> styles = StylesFromProperty(propertyModel);

            if (styles.Count > 0)
            {
                // The clone's expression values are replaced by merged values in each
                // BorderEdgeInfo, and its colour expression is what CommitChanges uses to look up
                // the report and parent style for undo recording.
                _clonedStyle = styles[0].Clone() as DesignStyle;
                Initialise(styles);
            }
        }

        /// <summary>
        /// Initializes a new instance of the EditBorderViewModel class.
        /// </summary>
        public EditBorderViewModel(DesignStyle style)
            : base(ReportEntityFromDesignItem(style), EditMode.View)
        {
            // A one-element list lets this constructor share the same Initialise path as the
            // property-grid constructor.
            List<DesignStyle> styles = new List<DesignStyle>(1);
            styles.Add(style);

            _clonedStyle = style.Clone() as DesignStyle;
            Initialise(styles);
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns a copy of the static colour list with an empty entry inserted first, which lets
        /// an edge's colour be set to an empty expression; the copy keeps the shared list
        /// unchanged. A list of 3 colours yields 4 entries, with "" at index 0.
        /// </summary>
        public string[] PaletteList
        {
            get
            {
                var colours = new List<string>(DesignerUtility.StaticLists.ColorListColorSort);
                colours.Insert(0, "");
                return colours.ToArray();
            }
        }

        public String DefaultHintText
        {
            get { return ReportingResourceHelper.GetResourceString("EditBorderWindow_DefaultHintText"); }
        }

        /// <summary>
        /// Falls back to the style's own hint text when the inherit options are not available.
        /// </summary>
        public String MultipleValuesHintText
        {
            get { return IsInheritOptionsAvailable ? ReportingResourceHelper.GetResourceString("EditBorderWindow_MultipleValuesHintText") : _overrideHintText; }
        }

        public String InheritedHintText
        {
            get { return IsInheritOptionsAvailable ? ReportingResourceHelper.GetResourceString("EditBorderWindow_InheritedHintText") : _overrideHintText; }
        }

        /// <summary>
        /// True only when the cloned style has no HintText.
        /// </summary>
        public Boolean IsInheritOptionsAvailable
        {
            get { return _overrideHintText == null; }
        }

        /// <summary>
        /// Gets a collection of border style line types - eg. single-line, double-line, dotted, etc...
        /// </summary>
        public DesignStyleBorderStyle BorderStyle
        {
            // The border collections come from the clone, so their edge expressions are the same
            // objects the BorderEdgeInfo instances hold as clones.
            get { return _clonedStyle.BorderStyle; }
        }

        /// <summary>
        /// Gets a collection of border colour - eg. red, blue, etc...
        /// </summary>
        public DesignStyleBorderColor BorderColour
        {
            get { return _clonedStyle.BorderColor; }
        }

        /// <summary>
        /// Gets the collection of border widths
        /// </summary>
        public DesignStyleBorderWidth BorderWidth
        {
            get { return _clonedStyle.BorderWidth; }
        }

        /// <summary>
        /// Gets the general edge style information.
        /// </summary>
        public BorderEdgeInfo DefaultBorder
        {
            get { return _defaultEdge; }
        }

        /// <summary>
        /// Gets the left edge style information.
        /// </summary>
        public BorderEdgeInfo LeftBorder
        {
            get { return _leftEdge; }
        }

        /// <summary>
        /// Gets the top edge style information.
        /// </summary>
        public BorderEdgeInfo TopBorder
        {
            get { return _topEdge; }
        }

        /// <summary>
        /// Gets the right edge style information.
        /// </summary>
        public BorderEdgeInfo RightBorder
        {
            get { return _rightEdge; }
        }

        /// <summary>
        /// Gets the bottom edge style information.
        /// </summary>
        public BorderEdgeInfo BottomBorder
        {
            get { return _bottomEdge; }
        }

        /// <summary>
        /// Assigned in Initialise; it expects a BorderEdgeInfo as its command parameter.
        /// </summary>
        public ICommand EditWidthExpressionCommand { get; private set; }

        /// <summary>
        /// Ok Click command.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                // Created on first access and reused on every later access.
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }

                return _okCommand;
            }
        }

        /// <summary>
        /// Expression Editor command.
        /// </summary>
        public ICommand DesignExpressionEditorCommand
        {
            get
            {
                if (_designExpressionEditorCommand == null)
                {
                    _designExpressionEditorCommand = new DesignExpressionEditorCmd(this);
                }

                return _designExpressionEditorCommand;
            }
        }

        /// <summary>
        /// Update colour command.
        /// </summary>
        public ICommand UpdateColourCommand
        {
            get
            {
                if (_updateColourCommand == null)
                {
                    _updateColourCommand = new UpdateColourCmd(this);
                }

                return _updateColourCommand;
            }
        }
        #endregion  Properties

        #region Methods
        public override void Validate()
        {
            // Cleared first so that repeated OK presses do not accumulate old broken rules; each
            // run can add up to 15 rules, three for each of the five edges.
            Errors.Clear();

            /* Check all individual border expressions can be evaluated */
            string[] edgeDescriptions = new String[]
            {
                "DesignStyleBorder_Default",
                "DesignStyleBorder_Left",
                "DesignStyleBorder_Top",
                "DesignStyleBorder_Right",
                "DesignStyleBorder_Bottom"
            };
            // This order must match edgeDescriptions, because index i is used to pair each edge
            // with its resource key.
            var borders = new BorderEdgeInfo[]
            {
                _defaultEdge, _leftEdge, _topEdge, _rightEdge, _bottomEdge
            };

            for (int i = 0; i < borders.Length; ++i)
            {
                var border = borders[i];

                // Each edge is checked for line type, colour and width, and every invalid
                // expression adds its own broken rule.
                ValidateBorderExpression(border.LineType, edgeDescriptions[i], "DesignStyleBorder_Style", "DesignStyleBorder_InvalidStyle");
                ValidateBorderExpression(border.Colour, edgeDescriptions[i], "DesignStyleBorder_Colour", "DesignStyleBorder_InvalidColour");
                ValidateBorderExpression(border.Width, edgeDescriptions[i], "DesignStyleBorder_Size", "DesignStyleBorder_InvalidSize");
            }
        }

        public override bool CanClose(bool closeResult)
        {
            // Closing without accepting is always allowed and skips the base class checks; only an
            // accepting close goes through them.
            if (!closeResult)
            {
                return true;
            }

            return base.CanClose(closeResult);
        }

        private void Initialise(List<DesignStyle> styles)
        {
            // Every edge is built from the same clone and the same full style list, and each one
            // overwrites its clone expressions with the values merged across the styles.
            _defaultEdge = new BorderEdgeInfo(BorderEdge.Default, _clonedStyle, styles);
            _leftEdge = new BorderEdgeInfo(BorderEdge.Left, _clonedStyle, styles);
            _topEdge = new BorderEdgeInfo(BorderEdge.Top, _clonedStyle, styles);
            _rightEdge = new BorderEdgeInfo(BorderEdge.Right, _clonedStyle, styles);
            _bottomEdge = new BorderEdgeInfo(BorderEdge.Bottom, _clonedStyle, styles);

            // The hint text is read from the clone after the edges are built; the edges do not
            // depend on it.
            _overrideHintText = _clonedStyle.HintText;
            EditWidthExpressionCommand = new DelegateCommand(EditWidthExpression);
        }

        private void EditWidthExpression(object parameter)
        {
            // Parameters that are not a BorderEdgeInfo, or that have no width expression, are
            // ignored.
            BorderEdgeInfo borderParam = parameter as BorderEdgeInfo;

            if (borderParam != null && borderParam.Width != null)
            {
                // The editor works directly on the cloned width expression, so the edit bypasses
                // the WidthValue setter and its change notification.
                ExpressionEditorViewModel expressionlogicVM = new ExpressionEditorViewModel(borderParam.Width);
                ExpressionEditorWindow expressionlogicWindow = new ExpressionEditorWindow();

                expressionlogicWindow.DataContext = expressionlogicVM;

                // A WidthValue change is raised by hand on acceptance so that the bound width text
                // reloads the value the editor wrote.
                if (expressionlogicWindow.ShowDialog() == true)
                {
                    borderParam.OnPropertyChanged("WidthValue");
                }
            }
        }

        private void ValidateBorderExpression(DesignExpression expr, string edgeNameKey, string fieldNameKey, string errorMessageKey)
        {
            // The message resource gets the field description as {0} and the expression text as
            // {1}. For example, an invalid left colour yields the left-edge resource string and
            // the colour resource string joined by a space.
            if (!expr.IsValidExpression)
            {
                var message = ReportingResourceHelper.GetResourceString(errorMessageKey);
                var edgeName = ReportingResourceHelper.GetResourceString(edgeNameKey);
                var fieldName = ReportingResourceHelper.GetResourceString(fieldNameKey);
                var fieldDescription = edgeName + " " + fieldName;
                var brokenRuleMessage = string.Format(message, fieldDescription, expr.Expression);

                // The broken rule is recorded against the base Entity, using the combined edge and
                // field text as its property name.
                Errors.Add(new BrokenRule(Entity, fieldDescription, brokenRuleMessage));
            }
        }

        private static ReportDefinition ReportEntityFromProperty(IPropertyModel propertyModel)
        {
            // Only a DesignItemPropertyModel yields an entity, and only when its RawValue is an
            // ObservableItem; any other model gives null.
            DesignItemPropertyModel designModelOrNull = propertyModel as DesignItemPropertyModel;

            if (designModelOrNull != null)
            {
                return ReportEntityFromDesignItem(designModelOrNull.RawValue as ObservableItem);
            }

            return null;
        }

        private static ReportDefinition ReportEntityFromDesignItem(ObservableItem designItem)
        {
            if (designItem != null)
            {
                ObservableItem ancestor;

                // A DesignReport ancestor is checked first and supplies the real report entity;
                // failing that, a DesignStyleManager ancestor gets the shared dummy definition,
                // and anything else gets null.
                if (designItem.TryFindAncestor(typeof(DesignReport), out ancestor))
                {
                    return (ancestor as DesignReport).ReportEntity;
                }
                else if (designItem.TryFindAncestor(typeof(DesignStyleManager), out ancestor))
                {
                    if (_dummyReportDefinition == null)
                    {
                        _dummyReportDefinition = new ReportDefinition();
                    }

                    return _dummyReportDefinition;
                }
            }

            return null;
        }

        private static List<DesignStyle> StylesFromProperty(IPropertyModel propertyModel)
        {
            var styles = new List<DesignStyle>();
            // A merged model contributes one style for each sub-model that resolves to one, so the
            // list can hold several entries or none.
            MergedDesignItemPropertyModel mergedModelOrNull = propertyModel as MergedDesignItemPropertyModel;

            if (mergedModelOrNull != null)
            {
                foreach (DesignItemPropertyModel dataModel in mergedModelOrNull.PropertyModels)
                {
                    DesignStyle style = StyleFromDesignItemModel(dataModel);

                    if (style != null)
                    {
                        styles.Add(style);
                    }
                }
            }
            else
            {
                // For a plain model, a value that does not resolve to a style leaves the list
                // empty.
                DesignStyle style = StyleFromDesignItemModel(propertyModel as DesignItemPropertyModel);

                if (style != null)
                {
                    styles.Add(style);
                }
            }

            return styles;
        }

        private static DesignStyle StyleFromDesignItemModel(DesignItemPropertyModel designDataModel)
        {
            DesignStyle desStyle = null;

            // The value is either the style itself or an item beneath a style, such as one of its
            // border collections, which is resolved by searching for a DesignStyle ancestor.
            if (designDataModel.Value is DesignStyle)
            {
                desStyle = designDataModel.Value as DesignStyle;
            }
            else
            {
                ObservableItem styleItem;

                if (designDataModel.Value is ObservableItem && (designDataModel.Value as ObservableItem).TryFindAncestor(typeof(DesignStyle), out styleItem))
                {
                    desStyle = styleItem as DesignStyle;
                }
            }

            return desStyle;
        }

        /// <summary>
        /// Each edge commits on its own, so each one opens and releases its own undo change record.
        /// </summary>
        private void CommitChanges()
        {
            _defaultEdge.CommitChanges();
            _leftEdge.CommitChanges();
            _topEdge.CommitChanges();
            _rightEdge.CommitChanges();
            _bottomEdge.CommitChanges();
        }
        #endregion Methods

        #region BorderEdgeInfo

        /// <summary>
        /// Class that is databound to the ui representing an edge
        /// </summary>
        public class BorderEdgeInfo : BaseObservable
        {
            private static Array _edges = Enum.GetValues(typeof(BorderEdge));

            private BorderEdge _edge;

            /// <summary>
            /// Each flag becomes true when the gathered styles disagree on that value for this
            /// edge.
            /// </summary>
            private bool _multipleLineTypeValues;
            private bool _multipleColourValues;
            private bool _multipleWidthValues;

            /// <summary>
            /// The merged values found at load time: null before any style is read, and empty when
            /// the styles disagree. CommitChanges compares them with the edited clones.
            /// </summary>
            private string _originalLineType;
            private string _originalColour;
            private string _originalWidth;

            /// <summary>
            /// The expressions taken from the cloned style; the dialog edits these.
            /// </summary>
            private DesignExpression _clonedLineType;
            private DesignExpression _clonedColour;
            private DesignExpression _clonedWidth;

            /// <summary>
            /// The real expressions of this edge from every gathered style, in style order;
            /// CommitChanges writes the edited value into these.
            /// </summary>
            private List<DesignExpression> _lineTypes;
            private List<DesignExpression> _colours;
            private List<DesignExpression> _widths;

            public bool HasMultipleLineTypes
            {
                get { return _multipleLineTypeValues; }
            }

            public DesignExpression LineType
            {
                get { return _clonedLineType; }
            }

            public bool HasMultipleColours
            {
                get { return _multipleColourValues; }
            }

            public DesignExpression Colour
            {
                get { return _clonedColour; }
            }

            public bool HasMultipleWidths
            {
                get { return _multipleWidthValues; }
            }

            public string WidthValue
            {
                get
                {
                    // A non-constant expression is shown as written, while a constant size is
                    // converted from its stored invariant form into the current culture for
                    // display.
                    if (!_clonedWidth.IsConstantExpression())
                    {
                        return _clonedWidth.Expression;
                    }

                    return DesignRSize.ConvertSizeToCurrentCulture(_clonedWidth.Expression);
                }
                set
                {
                    // A constant typed in the current culture is stored in invariant form; the
                    // change event fires only when the stored text actually changes.
                    string sizeValue = Expression.IsConstantExpression(value) ? DesignRSize.ConvertSizeToInvariantCulture(value) : value;

                    if (_clonedWidth.Expression != sizeValue)
                    {
                        _clonedWidth.Expression = sizeValue;
                        this.OnPropertyChanged("WidthValue");
                    }
                }
            }

            public DesignExpression Width
            {
                get { return _clonedWidth; }
            }

            internal BorderEdgeInfo(BorderEdge edge, DesignStyle clonedStyle, IEnumerable<DesignStyle> styles)
            {
                // Worked example: three styles with left colours "Red", "Red" and "Blue" merge
                // first to "Red", stay "Red", and then set the multiple flag and become ""; that
                // empty value ends up in the cloned colour.
                _edge = edge;
                _lineTypes = new List<DesignExpression>();
                _colours = new List<DesignExpression>();
                _widths = new List<DesignExpression>();

                /* Initialize the expressions variables with the initial values of the style */
                _originalLineType = null;
                _originalColour = null;
                _originalWidth = null;

                // Reading the clones from clonedStyle ties this edge to the same expression
                // objects that the view model exposes through BorderStyle, BorderColour and
                // BorderWidth.
                _clonedLineType = GetLineStyle(clonedStyle.BorderStyle, edge);
                _clonedColour = GetColour(clonedStyle.BorderColor, edge);
                _clonedWidth = GetWidth(clonedStyle.BorderWidth, edge);

                /* Check if we have multiple values and prepare the clone accordingly */
                foreach (DesignStyle curStyle in styles)
                {
                    // The same edge is read from every style, and a null or empty expression
                    // counts as "" when merging.
                    DesignExpression styleLineType = GetLineStyle(curStyle.BorderStyle, edge);
                    DesignExpression styleColour = GetColour(curStyle.BorderColor, edge);
                    DesignExpression styleWidth = GetWidth(curStyle.BorderWidth, edge);

                    _originalLineType = MergeExpressions(_originalLineType, styleLineType.Expression, ref _multipleLineTypeValues);
                    _originalColour = MergeExpressions(_originalColour, styleColour.Expression, ref _multipleColourValues);
                    _originalWidth = MergeExpressions(_originalWidth, styleWidth.Expression, ref _multipleWidthValues);

                    _lineTypes.Add(styleLineType);
                    _colours.Add(styleColour);
                    _widths.Add(styleWidth);
                }

                // The clones are overwritten so the dialog shows either the value all the styles
                // share or an empty value when they differ.
                _clonedLineType.Expression = _originalLineType;
                _clonedColour.Expression = _originalColour;
                _clonedWidth.Expression = _originalWidth;
            }

            public void CommitChanges()
            {
                // An undo record is opened only when a report is found, it is recording, and the
                // clone's parent style is not a preset; otherwise change stays null and the values
                // are still written.
                DesignReport desRep = _clonedColour.GetDesignReport();
                IDocumentChangeContext change = null;
                DesignStyle parentStyle;
    
                // If this is a custom style that needs to be changed, track the change in the undo/redo stack...
                if (desRep != null && desRep.UndoRedo.IsRecording)
                {
                    if (_clonedColour.TryFindAncestor(out parentStyle) && !parentStyle.IsPreset)
                    {
                        change = desRep.UndoRedo.RecordChange(string.Empty);
                    }
                }

                // The finally block releases the change record even when an update throws.
                try
                {
                    if (IsUpdateRequired (_clonedLineType.Expression, _originalLineType, _multipleLineTypeValues))
                    {
                        UpdateExpressions(_lineTypes, _clonedLineType.Expression, change);
                    }
                    if (IsUpdateRequired (_clonedColour.Expression, _originalColour, _multipleColourValues))
                    {
                        UpdateExpressions(_colours, _clonedColour.Expression, change);
                    }
                    if (IsUpdateRequired (_clonedWidth.Expression, _originalWidth, _multipleWidthValues))
                    {
                        UpdateExpressions(_widths, _clonedWidth.Expression, change);
                    }
                }
                finally
                {
                    BaseDisposable.Release(ref change);
                }
            }

            private static bool IsUpdateRequired(
                String editedExpr,
                String originaExpr,
                Boolean hadMultipleValues)
            {
                Boolean updateRequired = false;

                // When the styles disagreed, an empty edit means "keep each style's own value",
                // and any non-empty edit is written to all of them. Otherwise a write happens only
                // on a real change. For example, original "Red" edited to "" writes "", but a
                // mixed edge left at "" writes nothing.
                if (hadMultipleValues)
                {
                    updateRequired = !String.IsNullOrEmpty(editedExpr);
                }
                else
                {
                    updateRequired = originaExpr != editedExpr;
                }

                return updateRequired;
            }

            private static void UpdateExpressions(IEnumerable<DesignExpression> expressions, string value, IDocumentChangeContext change)
            {
                // Only an expression whose value actually differs is registered with the change
                // record, and it is registered before its Expression is assigned.
                foreach (DesignExpression expr in expressions)
                {
                    if (change != null && expr.Expression != value)
                    {
                        change.AddChangeSource(expr);
                    }

                    expr.Expression = value;
                }
            }

            private static string MergeExpressions(string original, string expression, ref bool hasMultipleValues)
            {
                // Once hasMultipleValues is set, the merged value stays "" for all later styles,
                // because original is returned unchanged.
                string mergedExpr = original;
                string current = string.IsNullOrEmpty(expression) ? string.Empty : expression;

                // A null original marks the first style, whose normalised value is taken as it is.
                if (original == null)
                {
                    mergedExpr = current;
                }
                else if (!hasMultipleValues && original != current)
                {
                    hasMultipleValues = true;
                    mergedExpr = string.Empty;
                }

                return mergedExpr;
            }

            private static DesignExpression GetColour(DesignStyleBorderColor borderColours, BorderEdge edge)
            {
                // These three helpers share one mapping from edge to collection member, so a new
                // edge would need a case added to each.
                switch (edge)
                {
                    case BorderEdge.Left:
                        return borderColours.Left;
                    case BorderEdge.Top:
                        return borderColours.Top;
                    case BorderEdge.Right:
                        return borderColours.Right;
                    case BorderEdge.Bottom:
                        return borderColours.Bottom;
                    case BorderEdge.Default:
                    default:
                        return borderColours.Default;
                }
            }

            private static DesignExpression GetLineStyle(DesignStyleBorderStyle lineStyles, BorderEdge edge)
            {
                switch (edge)
                {
                    case BorderEdge.Left:
                        return lineStyles.Left;
                    case BorderEdge.Top:
                        return lineStyles.Top;
                    case BorderEdge.Right:
                        return lineStyles.Right;
                    case BorderEdge.Bottom:
                        return lineStyles.Bottom;
                    case BorderEdge.Default:
                    default:
                        return lineStyles.Default;
                }
            }

            private static DesignExpression GetWidth(DesignStyleBorderWidth widths, BorderEdge edge)
            {
                switch (edge)
                {
                    case BorderEdge.Left:
                        return widths.Left;
                    case BorderEdge.Top:
                        return widths.Top;
                    case BorderEdge.Right:
                        return widths.Right;
                    case BorderEdge.Bottom:
                        return widths.Bottom;
                    case BorderEdge.Default:
                    default:
                        return widths.Default;
                }
            }
        }
        #endregion BorderEdgeInfo

        #region Commands

        /// <summary>
        /// Handles OK button click
        /// </summary>
        internal class OkCmd : BaseCommand<EditBorderViewModel>
        {
            public OkCmd(EditBorderViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// When validation finds errors, the dialog stays open and nothing is committed;
            /// otherwise the changes are written before Close(true), which then passes through
            /// CanClose.
            /// </summary>
            public override void Execute(object parameter)
            {
                ViewModel.Validate();

                if (ViewModel.Errors.Count == 0)
                {
                    ViewModel.CommitChanges();
                    ViewModel.Close(true);
                }
            }
        }

        internal class DesignExpressionEditorCmd : BaseCommand<EditBorderViewModel>
        {
            public DesignExpressionEditorCmd(EditBorderViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Edits the passed expression in place; the dialog result is ignored, and no property
            /// change is raised afterwards, unlike the width command.
            /// </summary>
            public override void Execute(object parameter)
            {
                DesignExpression designExpr = parameter as DesignExpression;

                if (designExpr != null)
                {
                    ExpressionEditorViewModel expressionlogicVM = new ExpressionEditorViewModel(designExpr);
                    ExpressionEditorWindow expressionlogicWindow = new ExpressionEditorWindow();

                    expressionlogicWindow.DataContext = expressionlogicVM;
                    expressionlogicWindow.ShowDialog();
                }
            }
        }

        internal class UpdateColourCmd : BaseCommand<EditBorderViewModel>
        {
            public UpdateColourCmd(EditBorderViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Only closes the popup of the SplitButton passed as the parameter; any other
            /// parameter is ignored.
            /// </summary>
            public override void Execute(object parameter)
            {
                SplitButton cBox = parameter as SplitButton;

                if (cBox != null)
                {
                    cBox.IsPopupOpen = false;
                }
            }
        }
        #endregion Commands
    }
}
