using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Facade;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Windows;
using System.Xml.Serialization;
using LormeNix.Reporting.Resources;
using System.Reflection;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// A feature-rich design representation of a <see cref="ReportItem"/>.
    /// LayoutDesignItems enhance standard ReportItems to enable
    /// manipulation of layout aspects such as text, streams, styles,
    /// size and position, as well as uninhibited modification of its
    /// child items.
    /// </summary>
    [Serializable]
    public class LayoutDesignItem : VisualDesignItem
    {
        #region Member Fields

        private ReportItem _rdlReportItem = null;

        private bool _isArrangedByParent = false;
        private bool _isSizedByChildren = false;
        private bool _isEditorVisible = false;

        // Design properties
        private DesignAction _designAction = null;
        private DesignExpression _bookmark = null;
        private DesignExpression _toolTip = null;
        private DesignVisibility _visibility = null;
        private DesignExpression _dataElementOutput = null;
        private DesignRSize _top = null;
        private DesignRSize _left = null;
        private DesignRSize _width = null;
        private DesignRSize _height = null;
        private DesignExpression _minSpaceOnPage = null;
        private DesignExpression _minSpaceInColumn = null;
        private DesignStyle _style = null;
        private DesignCustomProperties _customProperties = null;

        /// <summary>
        /// A reference to an empty <see cref="DesignItems"/> collection
        /// that can be supplied as the default to <see cref="_designItems"/>.
        /// </summary>
        private static readonly DesignItems EmptyDesignItems = new DesignItems(null, null);

        /// <summary>
        /// The child design items of this item.
        /// </summary>
        private DesignItems _designItems = EmptyDesignItems;

        /// <summary>
        /// The style overlay which, when set, takes precedence over the item's own style.
        /// </summary>
        [NonSerialized]
        private DesignStyle _overrideStyle = null;

        /// <summary>
        /// The name of the custom property that holds the named style of the item.
        /// </summary>
        private static readonly string LormeNixStylePropName = "LormeNixStyle";

        #endregion Member Fields

        #region Initialisation

        /// <summary>
        /// Base constructor for <see cref="LayoutDesignItem"/>.
        /// </summary>
        /// <param name="parent">The parent design item of this one.</param>
        /// <param name="reportItem">An RDL report item to model.</param>
        public LayoutDesignItem(BaseDesignItem parent, ReportItem reportItem)
            : base(parent, reportItem)
        {
            _rdlReportItem = reportItem;
            _isArrangedByParent = false;
            _isSizedByChildren = false;
            _isEditorVisible = false;
            _designItems = EmptyDesignItems;

            DesignReport designReport = GetDesignReport();
            if (designReport != null)
            {
                // IsInstanceOfType is given this item, so data regions use the data region name
                // rule, as in the Name setter.
                bool canHaveDataRegionName = typeof(DesignDataRegion).IsInstanceOfType(this);
                if (designReport.DesignItemNames.ContainsName(Name, canHaveDataRegionName))
                {
                    // A clashing name has its trailing digits stripped so that a fresh number can
                    // be generated from the stem. For example, "Textbox12" becomes "Textbox", and
                    // GenerateName then picks an unused name from that stem.
                    string name = Name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
                    // A name made only of digits, or only of whitespace, would leave nothing to
                    // build on, so a fixed stem is used in its place.
                    if (string.IsNullOrWhiteSpace(name))
                    {
                        name = "ReportItem";
                    }
                    var newName = designReport.DesignItemNames.GenerateName(name, canHaveDataRegionName);
                    // The renamed value is written straight into the RDL name. This bypasses the
                    // Name setter, so no property change is raised and no uniqueness check runs
                    // during construction.
                    _rdlReportItem.Name.Nm = newName;
                }
                // Every constructed item is registered, whether it was renamed or not. Delete
                // relies on this registration when it removes the name again.
                designReport.DesignItemNames.Add(this);
            }

            ObservableItem ancestor;
            if (TryFindAncestor(typeof(LayoutDesignItem), out ancestor))
            {
                // Only the nearest LayoutDesignItem ancestor is checked. Items inside a table or
                // matrix take their position and size from that ancestor, so their own Left, Top,
                // Width and Height are ignored.
                _isArrangedByParent = ancestor is DesignTable || ancestor is DesignMatrix;
            }

            if (this is DesignTable || this is DesignMatrix)
            {
                // Tables and matrices take their size from their children. Their Width and Height
                // are not written out and cannot be resized directly.
                _isSizedByChildren = true;
            }

            // Connect this LayoutDesignItem with its table cell parent.
            if (_rdlReportItem.TC == null && parent is DesignTableCell)
            {
                // The table cell link is set only when none exists yet, so an existing link is
                // never overwritten.
                _rdlReportItem.TC = parent.Link as TableCell;
            }

            // Mark the item as being in a matrix when its nearest data region is a matrix.
            DataRegion nearestDataRegion;
            // Once IsInMatrix is set it is never cleared here. The ancestor walk only runs when
            // the flag is still false.
            if (!reportItem.IsInMatrix)
            {
                // The cast to ReportLink is needed to reach TryGetAncestor. The walk stops at the
                // first data region found, so a matrix further up behind a table does not count.
                bool isParentDataRegion = ((ReportLink)reportItem).TryGetAncestor(out nearestDataRegion);
                if (isParentDataRegion && nearestDataRegion is LormeNix.Reporting.ReportEngine.Core.Matrix)
                {
                    reportItem.IsInMatrix = true;
                }
            }            

            // LayoutDesignItems are designed to ALWAYS contain valid RDL ReportItems
            // with fully initialised member properties. In the case that member
            // properties are initialised as null these must be created and instatiated
            // by the design wrappers.
            if (_rdlReportItem.Action == null)
            {
                // Each missing RDL member is created before its design wrapper is built. The
                // wrappers are handed the RDL object itself, so edits made through the wrapper
                // land in the report item.
                _rdlReportItem.Action = CreateRDLAction();
            }
            _designAction = new DesignAction(this, _rdlReportItem.Action);
            if (_rdlReportItem.Bookmark == null)
            {
                _rdlReportItem.Bookmark = CreateRDLExpression(ExpressionType.String);
            }
            _bookmark = new DesignExpression(this, _rdlReportItem.Bookmark);
            if (_rdlReportItem.ToolTip == null)
            {
                _rdlReportItem.ToolTip = CreateRDLExpression(ExpressionType.String);
            }
            _toolTip = new DesignExpression(this, _rdlReportItem.ToolTip);
            if (_rdlReportItem.Visibility == null)
            {
                _rdlReportItem.Visibility = CreateRDLVisibility();
            }
            _visibility = new DesignVisibility(this, _rdlReportItem.Visibility);
            if (_rdlReportItem.OriginalDataElementOutput == null)
            {
                _rdlReportItem.OriginalDataElementOutput = CreateRDLExpression(ExpressionType.Enum);
            }
            // The enum type is passed so that the expression is read as a DataElementOutputEnum
            // value. TryGetValidEnumValues limits the choices offered for it.
            _dataElementOutput = new DesignExpression(this, _rdlReportItem.OriginalDataElementOutput,
                typeof(DataElementOutputEnum));
            if (_rdlReportItem.Left == null)
            {
                _rdlReportItem.Left = CreateRDLRSize(RelativeTo.Width);
            }
            _left = new DesignRSize(this, _rdlReportItem.Left);
            if (_rdlReportItem.Top == null)
            {
                _rdlReportItem.Top = CreateRDLRSize(RelativeTo.Height);
            }
            _top = new DesignRSize(this, _rdlReportItem.Top);
            if (_rdlReportItem.MinimumSpaceOnPage == null)
            {
                _rdlReportItem.MinimumSpaceOnPage = CreateRDLExpression(ExpressionType.ReportUnit);
            }
            _minSpaceOnPage = new DesignExpression(this, _rdlReportItem.MinimumSpaceOnPage);
            if (_rdlReportItem.MinimumSpaceInColumn == null)
            {
                _rdlReportItem.MinimumSpaceInColumn = CreateRDLExpression(ExpressionType.ReportUnit);
            }
            _minSpaceInColumn = new DesignExpression(this, _rdlReportItem.MinimumSpaceInColumn);
            if (_rdlReportItem.Height == null)
            {
                // Height is measured relative to Top and Width relative to Left, which matches the
                // axis of each dimension.
                _rdlReportItem.Height = CreateRDLRSize(RelativeTo.Height);
            }
            _height = new DesignRSize(this, _rdlReportItem.Height);
            if (_rdlReportItem.Width == null)
            {
                _rdlReportItem.Width = CreateRDLRSize(RelativeTo.Width);
            }
            _width = new DesignRSize(this, _rdlReportItem.Width);
            if (_rdlReportItem.Style == null)
            {
                _rdlReportItem.Style = CreateRDLStyle();
            }
            _style = new DesignStyle(this, _rdlReportItem.Style);
            if (_rdlReportItem.CustomProperties == null)
            {
                _rdlReportItem.CustomProperties = new List<CustomProperty>();
            }
            _customProperties = new DesignCustomProperties(this, _rdlReportItem.CustomProperties);

            // Initialise a common event to notify properties of size/position changes.
            _left.PropertyChanged += OnPositionPropertyChanged;
            // All four size and position wrappers share one handler. OnPositionPropertyChanged
            // uses the sender to tell them apart.
            _top.PropertyChanged += OnPositionPropertyChanged;
            _width.PropertyChanged += OnPositionPropertyChanged;
            _height.PropertyChanged += OnPositionPropertyChanged;
        }

        /// <summary>
        /// Creates a valid <see cref="LayoutDesignItem"/> for
        /// a given <see cref="ReportItem"/> instance that
        /// can be recognised by the design engine.
        /// </summary>
        /// <param name="parent">The parent LayoutDesignItem of the ReportItem.</param>
        /// <param name="rptItem">A RDL report item</param>
        /// <returns>A LayoutDesignItem based on the <paramref name="rptItem"/>.</returns>
        public static LayoutDesignItem GetDesignItem(BaseDesignItem parent, ReportItem rptItem)
        {
            // The order of these type tests matters if any core type derives from another listed
            // here. The first match wins.
            if (rptItem is LormeNix.Reporting.ReportEngine.Core.Chart)
            {
                return new DesignChart(parent, (LormeNix.Reporting.ReportEngine.Core.Chart)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.CustomReportItem)
            {
                return new DesignCustomReportItem(parent, (LormeNix.Reporting.ReportEngine.Core.CustomReportItem)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.FlowList)
            {
                return new DesignFlowList(parent, (LormeNix.Reporting.ReportEngine.Core.FlowList)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.StackPanel)
            {
                return new DesignStackPanel(parent, (LormeNix.Reporting.ReportEngine.Core.StackPanel)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Image)
            {
                return new DesignImage(parent, (LormeNix.Reporting.ReportEngine.Core.Image)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Line)
            {
                return new DesignLine(parent, (LormeNix.Reporting.ReportEngine.Core.Line)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.List)
            {
                return new DesignList(parent, (LormeNix.Reporting.ReportEngine.Core.List)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Matrix)
            {
                return new DesignMatrix(parent, (LormeNix.Reporting.ReportEngine.Core.Matrix)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.ScalingPanel)
            {
                return new DesignScalingPanel(parent, (LormeNix.Reporting.ReportEngine.Core.ScalingPanel)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.MultiColumnPanel)
            {
                return new DesignMultiColumnPanel(parent, (LormeNix.Reporting.ReportEngine.Core.MultiColumnPanel)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Rectangle)
            {
                return new DesignRectangle(parent, (LormeNix.Reporting.ReportEngine.Core.Rectangle)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Subreport)
            {
                return new DesignSubreport(parent, (LormeNix.Reporting.ReportEngine.Core.Subreport)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Table)
            {
                return new DesignTable(parent, (LormeNix.Reporting.ReportEngine.Core.Table)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.Textbox)
            {
                return new DesignTextbox(parent, (LormeNix.Reporting.ReportEngine.Core.Textbox)rptItem);
            }
            else if (rptItem is LormeNix.Reporting.ReportEngine.Core.ChartExpression)
            {
                return new DesignChartExpression(parent, (LormeNix.Reporting.ReportEngine.Core.ChartExpression)rptItem);
            }
            // Report item types not listed here produce null. Callers must handle a missing design
            // item.
            return null;
        }

        /// <summary>
        /// Determine the maximum width available for a newly created item.
        /// </summary>
        /// <param name="createParams">Parameters used to determine maximum available width.</param>
        /// <param name="defaultMaximumWidth">Default maximum width if not constrained more strictly.</param>
        /// <returns>The maximum allowed width.</returns>
        public static double CalculateMaxAllowedWidth(CreationParameters createParams, double defaultMaximumWidth)
        {
            // By default the maximum width is just the width requested in the creation bounds. It
            // is only changed when a positive default maximum is supplied.
            double maxAllowedWidth = createParams.Bounds.Width;
            if (defaultMaximumWidth > 0)
            {
                VisualDesignItem visualParent = createParams.VisualParent;
                DesignReportPart designReportPart = visualParent as DesignReportPart;

                // We can only restrict maximum width if the parent is a design report part, because we then know
                // where in the page the new item will be placed.  Otherwise, keep the width of the bounds.
                // Also, if we're not constrained to page, then just use existing maximum.
                if (designReportPart != null || createParams.ExpandParentBoundaries)
                {
                    if (createParams.IsConstrainedToPage)
                    {
                        // It's possible that the design report part (parent) hasn't yet been set on
                        // the visual parent in the create parameters (it may only be set later in LayoutDesignItem.Insert()).
                        if (designReportPart == null)
                        {
                            // If no DesignReportPart ancestor exists, designReportPart stays null,
                            // and the next line would throw a NullReferenceException.
                            visualParent.TryFindAncestor<DesignReportPart>(out designReportPart);
                        }

                        Rect bounds = designReportPart.CalculateLegalCanvasBounds();

                        // The top-left corner must lie inside the legal area before the remaining
                        // width is used. For example, with bounds.Right = 500 and X = 120, the
                        // maximum width is 380.
                        if (createParams.Bounds.Y < bounds.Bottom && createParams.Bounds.X < bounds.Right)
                        {
                            maxAllowedWidth = bounds.Right - createParams.Bounds.X;
                        }
                        else
                        {
                            // If the corner falls outside the legal area, the remaining width
                            // would be zero or negative, so the default maximum is used instead.
                            maxAllowedWidth = defaultMaximumWidth;
                        }
                    }
                    else
                    {
                        maxAllowedWidth = defaultMaximumWidth;
                    }
                }
            }

            return maxAllowedWidth;
        }

        /// <summary>
        /// Determine the maximum height available for a newly created item.
        /// </summary>
        /// <param name="createParams">Parameters used to determine maximum available height.</param>
        /// <param name="defaultMaximumHeight">Default maximum height if not constrained more strictly.</param>
        /// <returns>The maximum allowed height.</returns>
        public static double CalculateMaxAllowedHeight(CreationParameters createParams, double defaultMaximumHeight)
        {
            // This mirrors CalculateMaxAllowedWidth on the vertical axis. It uses the same corner
            // test on both X and Y.
            double maxAllowedHeight = createParams.Bounds.Height;
            if (defaultMaximumHeight > 0)
            {
                VisualDesignItem visualParent = createParams.VisualParent;
                DesignReportPart designReportPart = visualParent as DesignReportPart;

                // We can only restrict maximum height if the parent is a design report part, because we then know
                // where in the page the new item will be placed.  Otherwise, keep the height of the bounds.
                // Also, if we're not constrained to page, then just use existing maximum.
                if (designReportPart != null || createParams.ExpandParentBoundaries)
                {
                    if (createParams.IsConstrainedToPage)
                    {
                        // It's possible that the design report part (parent) hasn't yet been set on
                        // the visual parent in the create parameters (it may only be set later in LayoutDesignItem.Insert()).
                        if (designReportPart == null)
                        {
                            visualParent.TryFindAncestor<DesignReportPart>(out designReportPart);
                        }

                        Rect bounds = designReportPart.CalculateLegalCanvasBounds();

                        if (createParams.Bounds.Y < bounds.Bottom && createParams.Bounds.X < bounds.Right)
                        {
                            // For example, with bounds.Bottom = 800 and Y = 650, the maximum
                            // height is 150.
                            maxAllowedHeight = bounds.Bottom - createParams.Bounds.Y;
                        }
                        else
                        {
                            maxAllowedHeight = defaultMaximumHeight;
                        }
                    }
                    else
                    {
                        maxAllowedHeight = defaultMaximumHeight;
                    }
                }
            }

            return maxAllowedHeight;
        }

        #endregion Initialisation

        ///<summary>
        ///Serializes the object to an XML text stream.
        ///</summary>
        internal override void ToXml(XmlWriter writer)
        {
            RdlPersistenceHelper.SerializeAttribute(writer, "Name", Name);
            // Items sized by their parent or by their children write no Height or Width. The
            // layout owner supplies these values.
            if (!_isArrangedByParent && !_isSizedByChildren)
            {
                RdlPersistenceHelper.Serialize(writer, "Height", _height);
                RdlPersistenceHelper.Serialize(writer, "Width", _width);
            }
            RdlPersistenceHelper.Serialize(writer, _style);
            // Position is left out only for items arranged by a parent. Items sized by their
            // children still write Left and Top.
            if (!_isArrangedByParent)
            {
                RdlPersistenceHelper.Serialize(writer, "Left", _left);
                RdlPersistenceHelper.Serialize(writer, "Top", _top);
            }
            RdlPersistenceHelper.Serialize(writer, _designAction);
            RdlPersistenceHelper.Serialize(writer, "Bookmark", _bookmark);
            RdlPersistenceHelper.Serialize(writer, "ToolTip", _toolTip);
            RdlPersistenceHelper.Serialize(writer, _visibility);
            // The last argument is the default value, so a ZIndex equal to 0 is assumed to be left
            // out of the output.
            RdlPersistenceHelper.Serialize(writer, "ZIndex", _rdlReportItem.ZIndex, 0);
            RdlPersistenceHelper.Serialize(writer, _designItems);
            RdlPersistenceHelper.Serialize(writer, "MinimumSpaceOnPage", _minSpaceOnPage);
            RdlPersistenceHelper.Serialize(writer, "MinimumSpaceInColumn", _minSpaceInColumn);
            RdlPersistenceHelper.Serialize(writer, _customProperties);
            RdlPersistenceHelper.Serialize(writer, "DataElementName", _rdlReportItem.OriginalDataElementName);
            RdlPersistenceHelper.Serialize(writer, "DataElementOutput", _dataElementOutput);
        }

        /// <summary>
        /// Perform a search for <paramref name="searcher"/>.Terms in this item, looking in all its properties,
        /// the target of this property's Value and the properties of any children.
        /// </summary>
        /// <param name="searcher">A search object use in this search.</param>
        internal override void PerformSearch(BaseSearcher searcher)
        {
            Type type = GetType();
            searcher.Search(this, "Name", Name);
            searcher.Search(this, "Bookmark", Bookmark);
            // Only the exact DesignLine type is excluded. Subclasses of DesignLine would still be
            // searched.
            if (type != typeof(DesignLine))
            {
                searcher.Search(this, "DataElementName", DataElementName);
                searcher.Search(this, "DataElementOutput", DataElementOutput);
            }
            // The searched properties mirror what RemoveInappropriateProperties shows, so hidden
            // layout values cannot turn up as matches.
            if (!IsArrangedByParent)
            {
                searcher.Search(this, "Left", Left);
                searcher.Search(this, "Top", Top);

                if (!IsSizedByChildren)
                {
                    searcher.Search(this, "Width", Width);
                    searcher.Search(this, "Height", Height);
                }
            }

            // ColumnSpan only means something when the direct parent is a table cell.
            if (DesignParent is DesignTableCell)
            {
                searcher.Search(this, "ColumnSpan", ColumnSpan);
            }

            // Lines and custom report items have no named style to search.
            if (type != typeof(DesignLine) && type != typeof(DesignCustomReportItem))
            {
                searcher.Search(this, "NamedStyle", NamedStyle);
            }

            searcher.Search(this, "MinSpaceOnPage", MinSpaceOnPage);
            searcher.Search(this, "MinSpaceInColumn", MinSpaceInColumn);
            searcher.Search(this, "ZIndex", ZIndex);
            searcher.Search(this, "Hidden", Visibility.Hidden);
            SearchStyle(Style, searcher);


            base.PerformSearch(searcher);
        }

        #region Properties

        /// <summary>
        /// The RDL representation of this <see cref="LayoutDesignItem"/>.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ReportItem ReportItem { get { return _rdlReportItem; } }

        /// <summary>
        /// Provides an interface to various document designer actions
        /// that can be invoked via hyperlinks, images, or textboxes.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignAction DesignAction { get { return _designAction; } }

        #region Design Category

        /// <summary>
        /// A DesignExpression expression which should uniquely
        /// identify an item within a larger collection. 
        /// </summary>
        [CategoryPriority(98)]
        [Category("DesignerModel_CategoryName_Behaviour")]
        [Description("DesignerModel_LayoutDesignItem_Description_Bookmark")]
        [Priority(0)]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public DesignExpression Bookmark { get { return _bookmark; } }

        /// <summary>
        /// An DesignExpression expression that defines the text to
        /// show in a popup tooltip for a report hyperlink action.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression ToolTip { get { return _toolTip; } }

        /// <summary>
        /// A DesignVisibility object which specifies if this <see cref="ReportItem"/>
        /// is visible based on DesignExpression values and interactivity.
        /// </summary>
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.ExpandedOnly)]
        public DesignVisibility Visibility { get { return _visibility; } }

        #endregion Design Category

        #region Design Properties

        /// <summary>
        /// Sets or gets the name value of the design item.
        /// </summary>
        [Category("DesignerModel_CategoryName_Design")]
        [CategoryPriority(0)]
        [Description("DesignerModel_LayoutDesignItem_Description_Name")]
        [MergableProperty(false)]
        [Priority(0)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string Name
        {
            get { return _rdlReportItem.Name.Nm; }
            set
            {
                // Setting the same name again is a no-op. This is needed because TryReplace would
                // otherwise report a clash with the item's own name.
                if (_rdlReportItem.Name.Nm != value)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        throw new Exception(ReportingResourceHelper.GetResourceString("System_FieldRequiredWithoutParameter"));
                    }
                    if (!DesignerValidationHelper.IsValidIdentifierName(value))
                    {
                        throw new Exception(ReportingResourceHelper.GetResourceString("ReportingEntity_NameError_CharacterNotAllowed"));
                    }

                    bool canHaveDataRegionName = typeof(DesignDataRegion).IsInstanceOfType(this);
                    DesignReport designReport = GetDesignReport();
                    // The name registry is updated before the RDL name changes. If the replacement
                    // fails, an exception is thrown and the old name stays in place everywhere.
                    if (designReport != null && !designReport.DesignItemNames.TryReplace(_rdlReportItem.Name.Nm, value, canHaveDataRegionName))
                    {
                        throw new Exception(ReportingResourceHelper.GetResourceString("System_FieldUniqueWithoutParameter"));
                    }

                    // The old name is captured before it is overwritten. Aggregate scopes, report
                    // item references and the custom report item map are all keyed by it.
                    string oldname = _rdlReportItem.Name.Nm;
                    _rdlReportItem.Name.Nm = value;

                    if (canHaveDataRegionName)
                    {
                        // Only data regions can be aggregate scopes, so only they have scope
                        // references to rewrite.
                        designReport?.ReplaceAggregateScope(oldname, this);
                    }

                    designReport?.ReplaceReportItemName(oldname, value);
                    // if this is a CRI, then make sure we keep track of it by its new name.
                    if (this is DesignCustomReportItem)
                    {
                        var designRoot = GetOwnerReport();
                        // if designRoot is null, that means we are still creating the design.
                        // it is fine, it will always take the most up-to-date name (already updated above).
                        // so only call it when we are editing.
                        if (designRoot != null && designRoot.CustomizableCris.TryGetValue(oldname, out var o))
                        {
                            designRoot.CustomizableCris.Remove(oldname);
                            designRoot.CustomizableCris.Add(value, o);
                        }
                    }

                    OnPropertyChanged("Name");
                    // DesignName mirrors Name, so listeners bound to DesignName must be told about
                    // the change as well.
                    OnNonDesignPropertyChanged("DesignName"); // We need this because once a consumer
                                                              // changes the Name, we need to update it
                                                              // in the PageProcessingService
                }
            }
        }

        /// <summary>
        /// The XML element name used when the valued of this <see cref="ReportItem"/> is exported.
        /// </summary>
        [CategoryPriority(99)]
        [Category("DesignerModel_CategoryName_XML")]
        [Description("DesignerModel_LayoutDesignItem_Description_DataElementName")]
        [Priority(0)]
        [Hint(HintMode.Dynamic, "Name")]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public string DataElementName
        {
            get { return _rdlReportItem.OriginalDataElementName; }
            set
            {
                if (_rdlReportItem.OriginalDataElementName != value)
                {
                    // The validity check runs before the value is stored. An invalid tag throws
                    // and leaves the stored name unchanged.
                    if (!XmlUtil.IsValidXmlTag(value))
                    {
                        throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
                    }
                    _rdlReportItem.OriginalDataElementName = value;
                    OnPropertyChanged("DataElementName");
                }
            }
        }

        /// <summary>
        /// A DesignExpression recognised as a DataElementOutputEnum value
        /// that determines how data is output in the final XML output file.
        /// </summary>
        [Category("DesignerModel_CategoryName_XML")]
        [Description("DesignerModel_LayoutDesignItem_Description_DataElementOutput")]
        [TypeConverter(typeof(Converters.DataElementOutputConverter))]
        [Priority(10)]
        [Hint(HintMode.FixedTextKey, "DesignerModel_DataElementOutputEnum_Auto")]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public DesignExpression DataElementOutput { get { return _dataElementOutput; } }

        #endregion Design Properties

        #region Layout Category

        #region Position Category

        /// <summary>
        /// Sets or gets the relative left-hand layout position within the immediate parent item.
        /// </summary>
        [CategoryPriority(10)]
        [Category("DesignerModel_CategoryName_SizePosition")]
        [Description("DesignerModel_DesignLocation_Description_Left")]
        [Priority(2)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Left { get { return _left; } }

        /// <summary>
        /// Sets or gets the relative left-hand position relative to the canvas.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                if (_isArrangedByParent)
                {
                    // Items arranged by a parent sit at the parent's offset. Their own Left value
                    // is ignored.
                    return CalculateParentOffsetLeft();
                }
                return CalculateParentOffsetLeft() + _left.LayoutValue;
            }
            set
            {
                // The canvas value is turned into a position relative to the parent. For example,
                // a canvas value of 150 with a parent offset of 100 stores a Left of 50.
                double adjustedValue = value - CalculateParentOffsetLeft();
                // The comparison uses the unclamped value. A negative adjustedValue therefore
                // still writes 0 when Left is not already 0.
                if (_left.LayoutValue != adjustedValue)
                {
                    // The position is clamped at 0, so an item cannot sit left of its parent's
                    // origin.
                    _left.LayoutValue = Math.Max(adjustedValue, 0);
                }
            }
        }

        /// <summary>
        /// Sets or gets the relative top-hand layout position within the immediate parent item.
        /// </summary>
        [Category("DesignerModel_CategoryName_SizePosition")]
        [Description("DesignerModel_DesignLocation_Description_Top")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(4)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Top { get { return _top; } }

        /// <summary>
        /// Sets or gets the relative top-hand position relative to the canvas.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                if (_isArrangedByParent)
                {
                    return CalculateParentOffsetTop();
                }
                return CalculateParentOffsetTop() + _top.LayoutValue;
            }
            set
            {
                // As with CanvasLeft, the value becomes relative to the parent and is clamped at
                // 0.
                double adjustedValue = value - CalculateParentOffsetTop();
                if (_top.LayoutValue != adjustedValue)
                {
                    _top.LayoutValue = Math.Max(adjustedValue, 0);
                }
            }
        }

        /// <summary>
        /// Sets or gets the relative width layout of this item.
        /// </summary>
        [Category("DesignerModel_CategoryName_SizePosition")]
        [Description("DesignerModel_DesignSize_Description_Width")]
        [Priority(6)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Width { get { return _width; } }

        /// <summary>
        /// Sets or gets the relative layout width of this item from the on-screen canvas.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                if (_isArrangedByParent)
                {
                    ObservableItem ancestor;
                    if (TryFindAncestor(typeof(VisualDesignItem), out ancestor))
                    {
                        // An item arranged by its parent reports the size of its nearest visual
                        // ancestor rather than its own Width.
                        return (ancestor as VisualDesignItem).CanvasWidth;
                    }
                    // 96 is the fallback width when no visual ancestor exists.
                    return 96;
                }
                return _width.LayoutValue;
            }
            set
            {
                // Width set on an item arranged by its parent is ignored. Negative widths are
                // clamped to 0.
                if (!_isArrangedByParent && _width.LayoutValue != value)
                {
                    _width.LayoutValue = Math.Max(value, 0);
                }
            }
        }

        /// <summary>
        /// Sets or gets the relative height layout of this item.
        /// </summary>
        [Category("DesignerModel_CategoryName_SizePosition")]
        [Description("DesignerModel_DesignSize_Description_Height")]
        [Priority(8)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Height { get { return _height; } }

        /// <summary>
        /// Sets or gets the relative layout height of this item from the on-screen canvas.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                if (_isArrangedByParent)
                {
                    ObservableItem ancestor;
                    if (TryFindAncestor(typeof(VisualDesignItem), out ancestor))
                    {
                        return (ancestor as VisualDesignItem).CanvasHeight;
                    }
                    return 96;
                }
                return _height.LayoutValue;
            }
            set
            {
                // Height set on an item arranged by its parent is ignored. Negative heights are
                // clamped to 0.
                if (!_isArrangedByParent && _height.LayoutValue != value)
                {
                    _height.LayoutValue = Math.Max(value, 0);
                }
            }
        }

        #endregion Position Category

        #region Miscellaneous Category

        /// <summary>
        /// The minimum contiguous space in a parent item required before creating this item.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [CategoryPriority(30)]
        [Description("DesignerModel_LayoutDesignItem_Description_MinSpaceOnPage")]
        [Priority(70)]
        [Hint("DesignerModel_Hint_MinSpaceOnPage")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression MinSpaceOnPage { get { return _minSpaceOnPage; } }

        /// <summary>
        /// The minimum contiguous space in a larger <see cref="ReportItem"/> required before this item is created.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [CategoryPriority(30)]
        [Description("DesignerModel_LayoutDesignItem_Description_MinSpaceInColumn")]
        [Priority(71)]
        [Hint("DesignerModel_Hint_MinSpaceOnPage")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression MinSpaceInColumn { get { return _minSpaceInColumn; } }

        /// <summary>
        /// The Z-axis layout index of this <see cref="ReportItem"/>.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_LayoutDesignItem_Description_ZIndex")]
        [Priority(90)]
        [DefaultValue(0)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public override int ZIndex
        {
            get { return _rdlReportItem.ZIndex; }
            set
            {
                if (_rdlReportItem.ZIndex != value)
                {
                    _rdlReportItem.ZIndex = value;
                    OnPropertyChanged("ZIndex");
                }
            }
        }

        #endregion Miscellaneous Category

        #endregion Layout Category

        #region Style Category

        /// <summary>
        /// The named style applied to this item.
        /// </summary>
        [Priority(10)]
        [Category("DesignerModel_CategoryName_Design")]
        [CategoryPriority(0)]
        [Description("DesignerModel_LayoutDesignItem_Description_NamedStyle")]
        [DefaultValue("")]
        [LivePreview(LivePreviewPropertyMode.LiveUpdate)]
        [FormatPainter(ExpansionMode.VisibleOnly)]
        public string NamedStyle
        {
            get
            {
                // This assumes the style custom property always exists. FindProperty must not
                // return null for this name, or the getter throws.
                return _customProperties.FindProperty(LormeNixStylePropName).Value.Expression;
            }
            set
            {
                DesignCustomProperty dcp = _customProperties.FindProperty(LormeNixStylePropName);
                if (value != dcp.Value.Expression)
                {
                    dcp.Value.Expression = value;
                    OnPropertyChanged("NamedStyle");
                    // A null child tells OnChildPropertyChanged to push the change down to every
                    // child design item.
                    OnChildPropertyChanged(null, "NamedStyle");
                }
            }
        }

        /// <summary>
        /// A DesignStyle _style format for this <see cref="ReportItem"/>.
        /// </summary>
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.ExpandedOnly)]
        [FormatPainter(ExpansionMode.ExpandedOnly)]
        public DesignStyle Style { get { return _overrideStyle == null ? _style : _overrideStyle; } }

        #endregion Style Category

        #region Custom Properties Grouping

        /// <summary>
        /// The custom properties of this item.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignCustomProperties CustomProperties { get { return _customProperties; } }

        #endregion

        #endregion Properties

        #region Hierarchial

        /// <summary>
        /// A collection of design items performing a hierarchal task,
        /// that are not an integral part of the design <see cref="ReportItem"/>.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get { return _designItems; }
        }

        #endregion Hierarchial

        #region Table Cell

        /// <summary>
        /// The number of cell positions in a table that this item will span.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_LayoutDesignItem_Description_ColumnSpan")]
        [Priority(4)]
        [DefaultValue(1)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public int ColumnSpan
        {
            get
            {
                DesignTableCell designTableCell = DesignParent as DesignTableCell;
                // Outside a table cell the span is always 1.
                return designTableCell == null ? 1 : designTableCell.ColumnSpan;
            }
            set
            {
                DesignTableCell designTableCell = DesignParent as DesignTableCell;
                // Outside a table cell the value is silently ignored.
                if (designTableCell != null && designTableCell.ColumnSpan != value)
                {
                    designTableCell.ColumnSpan = value;
                    OnPropertyChanged("ColumnSpan");
                }
            }
        }

        #endregion Table Cell

        #region Overrides

        /// <summary>
        /// A flag indicating whether this item and its children should
        /// indicate their active position during design.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override bool IsEditorVisible
        {
            get { return _isEditorVisible; }
            set
            {
                if (_isEditorVisible != value)
                {
                    _isEditorVisible = value;
                    OnNonDesignPropertyChanged(IsEditorVisiblePropertyName);
                    // Child editor states are updated only after the flag and its notification
                    // change. The base implementation does nothing.
                    UpdateChildEditorStates();
                }
            }
        }

        /// <summary>
        /// Supplies visual children of this LayoutDesignItem. By default, 
        /// LayoutDesignItem instances will construct a new list using the items contained in
        /// <see cref="DesignItems"/>. LayoutDesignItem instances do not
        /// contain visual children by default.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // Build a new table if we are a container item.
                if (_designItems.Count > 0)
                {
                    List<VisualDesignItem> childList = new List<VisualDesignItem>(_designItems.Count);
                    // Every child in DesignItems is treated as a LayoutDesignItem. A child of any
                    // other type would make the cast throw.
                    foreach (LayoutDesignItem item in _designItems)
                    {
                        childList.Add(item);
                    }
                    return childList;
                }
                // Items with no children fall back to the base list of visual children.
                return base.VisualChildren;
            }
        }

        /// <summary>
        /// True if this item is layed out by its parent, omitting associated positional and size properties.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsArrangedByParent
        {
            get
            {
                return _isArrangedByParent;
            }
        }

        /// <summary>
        /// True if this item is sized by its children, omitting sizing properties.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public bool IsSizedByChildren
        {
            get
            {
                return _isSizedByChildren;
            }
        }

        /// <summary>
        /// True if this LayoutDesignItem is a parent to other items.
        /// </summary>
        /// 
        [Expandable(ExpansionMode.NotVisible)]
        internal bool IsReportItemParent
        {
            get
            {
                // A reference comparison is used. Only InitialiseReportItems replaces the shared
                // empty collection, so an item counts as a parent even when its collection is now
                // empty.
                return (_designItems != EmptyDesignItems);
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get { return true; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override string DocumentNodeName
        {
            get { return _rdlReportItem.Name.Nm; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override IDocumentPathNode PathNodeParent
        {
            get
            {
                LayoutDesignItem parent = DesignParent as LayoutDesignItem;
                if (parent == null)
                {
                    // Non-layout parents are asked for a DesignItems property by reflection. If
                    // they have none, the path parent is null.
                    PropertyInfo info = DesignParent.GetType().GetProperty("DesignItems");
                    return info != null ?
                        info.GetValue(DesignParent, null) as IDocumentPathNode :
                        null;
                }
                return parent.DesignItems;
            }
        }

        public override bool CanMoveX
        {
            // A position given by an expression cannot be dragged, because its value is not known
            // at design time.
            get { return !_left.IsExpression; }
        }

        public override bool CanMoveY
        {
            get { return !_top.IsExpression; }
        }

        public override bool CanResize
        {
            get { return !_isArrangedByParent && !_isSizedByChildren; }
        }

        public override bool CanResizeNorth
        {
            // Resizing from the top edge changes both Top and Height, so both must be plain
            // values.
            get { return !_top.IsExpression && !_height.IsExpression; }
        }

        public override bool CanResizeEast
        {
            get { return !_width.IsExpression; }
        }

        public override bool CanResizeSouth
        {
            get { return !_height.IsExpression; }
        }

        public override bool CanResizeWest
        {
            // Resizing from the left edge changes both Left and Width, so both must be plain
            // values.
            get { return !_left.IsExpression && !_width.IsExpression; }
        }

        public override DesignRSize ResizeWidth
        {
            get { return _width; }
        }

        public override DesignRSize ResizeHeight
        {
            get { return _height; }
        }

        #endregion Overrides

        #region Public Methods

        /// <summary>
        /// The string representation of this <see cref="LayoutDesignItem"/>.
        /// </summary>
        /// <returns>How the item is represented as a string.</returns>
        public override string ToString()
        {
            return Name + " (" + GetType().ToString() + ")";
        }

        /// <summary>
        /// Returns a list containing the properties of the design item by
        /// reflector, formatted if required by xml-serialisable annotations.
        /// This list is usually augmented by other methods in this library
        /// to deliver design properties not directly accessible by a design
        /// item. The default method doesn't have any knowledge of native
        /// runtime properties, so this implementation is purely to deliver
        /// pure design time reflector-collected properties.
        /// </summary>
        /// <returns></returns>
        public override List<DesignProperty> GetDesignProperties()
        {
            // Base properties are filtered so that layout values the item does not own are hidden.
            // The same filter runs in each property list below.
            return RemoveInappropriateProperties(base.GetDesignProperties());
        }

        /// <summary>
        /// Returns a list containing the properties of the design item,
        /// providing access to properties of the native runtime item,
        /// without the properties that do not apply to this item.
        /// </summary>
        /// <returns>A list of live preview properties.</returns>
        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveInappropriateProperties(base.GetLivePreviewProperties());
        }

        /// <summary>
        /// Gets a list of properties that should be displayed when this
        /// item is expanded as a property grid node in the document outline. The
        /// default implementation takes the visible design properties.
        /// </summary>
        /// <param name="beingExpanded">Whether the request is related to
        /// visibility ("will this property appear on collapse") or
        /// expansion ("will this property appear on expansion").</param>
        /// <returns>A status list of design properties.</returns>
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            return RemoveInappropriateProperties(base.GetComparisonProperties(beingExpanded));
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveInappropriateProperties(base.GetFormatPainterProperties());
        }

        private List<DesignProperty> RemoveInappropriateProperties(List<DesignProperty> properties)
        {
            if (!(DesignParent is DesignTableCell))
            {
                // ColumnSpan is dropped unless the direct parent is a table cell, matching the
                // ColumnSpan getter.
                RemoveProperty(properties, "ColumnSpan", typeof(int));
            }

            if (_isArrangedByParent)
            {
                RemoveProperty(properties, "Left", typeof(DesignRSize));
                RemoveProperty(properties, "Top", typeof(DesignRSize));
            }

            if (_isSizedByChildren || _isArrangedByParent)
            {
                RemoveProperty(properties, "Width", typeof(DesignRSize));
                RemoveProperty(properties, "Height", typeof(DesignRSize));
            }

            return properties;
        }

        internal override bool TryGetValidEnumValues(Type enumType, DesignExpression expression,
            out List<object> validValues)
        {
            if (expression == DataElementOutput && enumType == typeof(DataElementOutputEnum))
            {
                validValues = new List<object> { DataElementOutputEnum.Auto, DataElementOutputEnum.Output,
                    DataElementOutputEnum.ContentsOnly };
                return true;
            }
            return base.TryGetValidEnumValues(enumType, expression, out validValues);
        }

        public override void Delete()
        {
            bool deleted = false;
            ObservableItem parent = this;
            // The walk climbs through visual ancestors until one of them holds this item in its
            // child collection.
            do
            {
                if (parent.TryFindAncestor(typeof(VisualDesignItem), out parent))
                {
                    DesignItems children = ((VisualDesignItem)parent).GetChildItemsCollection();
                    if (children != null)
                    {
                        deleted = children.Remove(this);
                    }
                }
                else
                {
                    // Setting parent to null when no ancestor is left ends the loop, and the item
                    // stays undeleted.
                    parent = null;
                }
            } while ((parent != null) && !deleted);

            DesignReport designReport = GetDesignReport();
            if (deleted && (parent != null))
            {
                // If we're removing an item from the document, regardless of
                // where it is (body, header, footer), we need to inform the
                // report otherwise the UI will not update (notice CommonSite
                // has a binding to change visibility of its children).
                if (parent is DesignBody && designReport != null && designReport.IsReportBlock)
                {
                    designReport.OnNonDesignPropertyChanged("VisualChildren");
                }
                parent.OnNonDesignPropertyChanged("VisualChildren");
            }

            // The name is released only when the registry entry points to this very item. Another
            // item with the same name keeps its registration.
            if (designReport?.DesignItemNames.Find(this.Name) == this)
            {
                designReport.DesignItemNames.Remove(this.Name);
                designReport.RemoveReportItemName(this.Name);
            }

            // Base deletion runs last, after the parent and the registry have been updated.
            base.Delete();
        }

        /// <summary>
        /// Initialise a child <paramref name="rdlReportItems"/> container
        /// for <see cref="ReportItem"/> containing items.
        /// </summary>
        internal void InitialiseReportItems(ReportItems rdlReportItems)
        {
            _designItems = new DesignItems(this, rdlReportItems);
            // Subscribing here gives this item collection change events. The shared empty
            // collection is never subscribed to.
            _designItems.CollectionChanged += OnDesignItemsCollectionChanged;
        }

        /// <summary>
        /// Initialise this item's properties as the report item is created by the ToolManager.
        /// Note this method should never be called outside of ToolManager.
        /// </summary>
        /// <param name="createParams">Whether to use the default size or the size specified in <paramref name="createParams"/>.</param>
        protected internal void InitialiseCreatedItem(CreationParameters createParams)
        {
            InitialiseCreatedItem(createParams, true);
        }

        /// <summary>
        /// Initialise this item's properties as the report item is created by the ToolManager.
        /// Note this method should never be called outside of ToolManager.
        /// </summary>
        /// <param name="createParams">Whether to use the default size or the size specified in <paramref name="createParams"/>.</param>
        /// <param name="useDefaultSize">If true, use the size defined in <seealso cref="CreationParameters.DefaultSize"/>.</param>
        protected internal void InitialiseCreatedItem(CreationParameters createParams, bool useDefaultSize)
        {
            if (!_isArrangedByParent)
            {
                // The creation size is applied unless the item is sized by its children, or a
                // default size exists and useDefaultSize is false.
                if (!_isSizedByChildren && (!createParams.HasDefaultSize || useDefaultSize))
                {
                    // Size is set before position. Both setters clamp negative values to 0.
                    CanvasWidth = createParams.Bounds.Width;
                    CanvasHeight = createParams.Bounds.Height;
                }

                CanvasLeft = createParams.Bounds.Left;
                CanvasTop = createParams.Bounds.Top;
            }
        }

        /// <summary>
        /// Calculates an adjusted delta for a left-hand move, but only if the result is less than zero.
        /// </summary>
        /// <param name="delta">A change in value.</param>
        /// <returns>A delta value adjusted to be within legal bounds.</returns>
        internal override double AdjustCanvasMoveLeftDelta(double delta)
        {
            double angleInRadians = RotationHelper.AngleInRadians(Angle);
            Rect parentBounds = LegalCanvasBounds();
            Rect currentBounds = RotationHelper.CalculateRotatedBounds(this,
                new Point(CanvasLeft, CanvasTop), angleInRadians);

            double revisedDelta = delta;
            // Prevent stretching to left boundary...
            double extraOverlap = 0.0;
            // A move past the left edge of the legal bounds is cut back to the available overlap.
            // The check uses rotated bounds so that turned items stay inside.
            if (currentBounds.X + revisedDelta < parentBounds.X)
            {
                extraOverlap = parentBounds.X - currentBounds.X;
                revisedDelta = RotationHelper.DefineValueClosestToZero(revisedDelta, extraOverlap);
            }

            // ...and right boundary
            if (currentBounds.Right + revisedDelta > parentBounds.Right)
            {
                extraOverlap = parentBounds.Right - currentBounds.Right;
                // DefineMinimumValidDelta keeps the smaller move when the signs agree, and
                // otherwise takes the minimum of the two.
                revisedDelta = DefineMinimumValidDelta(revisedDelta, extraOverlap);
            }

            return revisedDelta;
        }

        /// <summary>
        /// Calculates an adjusted delta for a left-hand stretch.
        /// </summary>
        /// <param name="delta">A change in value.</param>
        /// <returns>A delta value adjusted to be within legal bounds.</returns>
        internal override double AdjustCanvasStretchLeftDelta(double delta)
        {
            BoundsHelper bounds = new BoundsHelper(
                LegalCanvasBounds(),
                new Rect(CanvasLeft, CanvasTop, CanvasWidth, CanvasHeight),
                Angle);

            double revisedDelta = bounds.AdjustLeftDelta(delta);

            // Test the validity of the delta
            double currentWidth = CanvasWidth;
            // Stretching the left edge by a positive delta shrinks the width. For example, a width
            // of 200 with a delta of 30 gives 170.
            double newWidth = currentWidth - revisedDelta;
            if (delta < 0)
            {
                // Prevent growth beyond 96000 points.
                if (newWidth > 96000)
                {
                    // A negative delta grows the width. The result is capped so the new width is
                    // at most 96000.
                    revisedDelta = Math.Max(revisedDelta, currentWidth - 96000);
                }
            }
            else
            {
                // Prevent shrinking beyond minimum width required to fit all children.
                double minWidth = MinimumWidthWithChildren();
                if (newWidth < minWidth)
                {
                    // The shrink is limited so all children still fit. For example, a width of 200
                    // with a minimum of 150 gives a largest delta of 50.
                    revisedDelta = currentWidth - minWidth;
                }
            }

            return revisedDelta;
        }

        /// <summary>
        /// Calculates an adjusted delta for a right-hand stretch.
        /// </summary>
        /// <param name="delta">A change in value.</param>
        /// <returns>A delta value adjusted to be within legal bounds.</returns>
        internal override double AdjustCanvasStretchRightDelta(double delta)
        {
            BoundsHelper bounds = new BoundsHelper(
                LegalCanvasBounds(),
                new Rect(CanvasLeft, CanvasTop, CanvasWidth, CanvasHeight),
                Angle);

            double revisedDelta = bounds.AdjustWidthDelta(delta);

            // Test the validity of the delta
            double currentWidth = CanvasWidth;
            double newWidth = currentWidth + revisedDelta;
            if (delta < 0)
            {
                // Prevent shrinking beyond minimum width required to fit all children.
                double minWidth = MinimumWidthWithChildren();
                if (newWidth < minWidth)
                {
                    // The width is not allowed to fall below the width the children need. This can
                    // produce a positive delta even when the request was a shrink.
                    revisedDelta = minWidth - currentWidth;
                }
            }
            else
            {
                // Prevent growth beyond 96000 points.
                const double MAX_WIDTH = 96000;
                if (newWidth > MAX_WIDTH)
                {
                    revisedDelta = MAX_WIDTH - currentWidth;
                }
            }

            return revisedDelta;
        }

        /// <summary>
        /// Calculates an adjusted delta for a top-hand move, but only if the result is less than zero.
        /// </summary>
        /// <param name="delta">A change in value.</param>
        /// <returns>A delta value adjusted to be within legal bounds.</returns>
        internal override double AdjustCanvasMoveTopDelta(double delta)
        {
            double angleInRadians = RotationHelper.AngleInRadians(Angle);
            Rect parentBounds = LegalCanvasBounds();
            Rect currentBounds = RotationHelper.CalculateRotatedBounds(this,
                new Point(CanvasLeft, CanvasTop), angleInRadians);

            double revisedDelta = delta;
            // Prevent stretching to top boundary...
            double extraOverlap = 0.0;
            // Unlike the left move, these tests use the original delta rather than the revised
            // one.
            if (currentBounds.Y + delta < parentBounds.Y)
            {
                extraOverlap = parentBounds.Y - currentBounds.Y;
                revisedDelta = RotationHelper.DefineValueClosestToZero(revisedDelta, extraOverlap);
            }

            // ...and bottom boundary
            if (currentBounds.Bottom + delta > parentBounds.Bottom)
            {
                extraOverlap = parentBounds.Bottom - currentBounds.Bottom;
                revisedDelta = DefineMinimumValidDelta(revisedDelta, extraOverlap);
            }

            return revisedDelta;
        }

        /// <summary>
        /// Calculates an adjusted delta for a top-hand stretch.
        /// </summary>
        /// <param name="delta">A change in value.</param>
        /// <returns>A delta value adjusted to be within legal bounds.</returns>
        internal override double AdjustCanvasStretchTopDelta(double delta)
        {
            BoundsHelper bounds = new BoundsHelper(
                LegalCanvasBounds(),
                new Rect(CanvasLeft, CanvasTop, CanvasWidth, CanvasHeight),
                Angle);

            double revisedDelta = bounds.AdjustTopDelta(delta);

            // Test the validity of the delta
            double currentHeight = CanvasHeight;
            // Stretching the top edge by a positive delta shrinks the height.
            double newHeight = currentHeight - revisedDelta;
            if (delta < 0)
            {
                // Prevent growth beyond 96000 points.
                if (newHeight > 96000)
                {
                    revisedDelta = Math.Max(revisedDelta, currentHeight - 96000);
                }
            }
            else
            {
                // This recomputes the same value as before. It does not change the result.
                newHeight = currentHeight - revisedDelta;
                // Prevent shrinking beyond minimum height required to fit all children.
                double minHeight = MinimumHeightWithChildren();
                if (newHeight < minHeight)
                {
                    revisedDelta = currentHeight - minHeight;
                }
            }

            return revisedDelta;
        }

        /// <summary>
        /// Vertically restrict the region.
        /// </summary>
        /// <param name="delta">A change in value.</param>
        /// <returns>A delta value adjusted to be within legal bounds.</returns>
        internal override double AdjustCanvasStretchBottomDelta(double delta)
        {
            BoundsHelper bounds = new BoundsHelper(
                LegalCanvasBounds(),
                new Rect(CanvasLeft, CanvasTop, CanvasWidth, CanvasHeight),
                Angle);

            double revisedDelta = bounds.AdjustHeightDelta(delta);

            // Test the validity of the delta
            double currentHeight = CanvasHeight;
            // newHeight is built from revisedDelta, which comes from the bounds helper. The
            // minimum and maximum tests therefore use the adjusted value.
            double newHeight = currentHeight + revisedDelta;
            if (delta < 0)
            {
                // Prevent shrinking beyond minimum height required to fit all children.
                double minHeight = MinimumHeightWithChildren();
                if (newHeight < minHeight)
                {
                    // The height is clamped so all children still fit.
                    revisedDelta = minHeight - currentHeight;
                }
            }
            else
            {
                // Prevent growth beyond 96000 points.
                if (newHeight > 96000)
                {
                    // The growth is capped so the height stays at or below 96000.
                    revisedDelta = Math.Min(revisedDelta, 96000 - currentHeight);
                }
            }

            return revisedDelta;
        }

        internal override void AdjustForNewParent(Rect newParentBounds)
        {
            if (!_isArrangedByParent)
            {
                // A plain value is shifted into the new parent's space. Arranged items keep the
                // values they have.
                Left.AdjustForNewParent(newParentBounds.Left, newParentBounds.Width, newParentBounds.Height);
                Top.AdjustForNewParent(newParentBounds.Top, newParentBounds.Width, newParentBounds.Height);

                if (!_isSizedByChildren)
                {
                    // Sizes are adjusted with a zero origin because they are extents, not
                    // positions.
                    Width.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
                    Height.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
                }
            }
            base.AdjustForNewParent(newParentBounds);
        }

        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Resolve the style information of all item's with style information
        /// This method recures throughout the design hierarchy. 
        /// </summary>
        /// <remarks>
        /// This is an override method used by DesignReport
        /// </remarks>
        protected internal override void ResolveDesignTimeStyle(LormeNix.Reporting.ReportEngine.Core.Style style, StyleManager styleManager, bool styleForLine)
        {
            // First combine this item's style
            style.CombineDesignTimeStyle(_rdlReportItem.Style, styleForLine);
            // The item's own style is combined before the named style, so it takes part first. The
            // order of precedence depends on CombineDesignTimeStyle.
            if (styleManager != null)
            {
                string namedStyle = NamedStyle;
                if (!string.IsNullOrEmpty(namedStyle))
                {
                    // A named style that cannot be found is skipped without an error.
                    LormeNix.Reporting.ReportEngine.Core.Style ns = styleManager.GetStyleByName(namedStyle);
                    if (ns != null)
                    {
                        style.CombineDesignTimeStyle(ns, styleForLine);
                    }
                }
            }
            base.ResolveDesignTimeStyle(style, styleManager, styleForLine);
        }

        protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
        {
            // The base handler always receives null as the child, so the originating child is not
            // passed upward.
            base.OnChildPropertyChanged(null, propertyName);

            bool updateChildStyle = false;
            if (child == null)
            {
                updateChildStyle = true;
            }
            else
            {
                // If the modification happened to a child item of this 
                // style, then we update our own child items with the new style.
                for (ObservableItem parent = child; parent != null && parent != this; parent = parent.DesignParent)
                {
                    if (parent == _style)
                    {
                        updateChildStyle = true;
                        break;
                    }
                }
            }

            if (updateChildStyle)
            {
                // Relay the modification as a combined notification, rather than allowing
                // the child changed events to fire individually, which could result in numerous
                // unnecessary updates in the UI.
                foreach (LayoutDesignItem item in _designItems)
                {
                    // Each child receives a null child, so it passes the change on to its own
                    // children in turn.
                    item.OnChildPropertyChanged(null, propertyName);
                }
            }

        }

        public override string SupplyDynamicHintText(string propertyName)
        {
            string hintText = string.Empty;
            if (propertyName == "DataElementName")
            {

                // The hint is the item name made into a valid XML tag. It stands in for the export
                // name when DataElementName is empty.
                hintText = XmlUtil.MakeValidXmlTag(Name);
            }

            return hintText;
        }

        #endregion Internal Methods

        #region Named Property

        public override object GetNamedProperty(string name)
        {
            DesignCustomProperty customProperty;
            if (_customProperties.TryFindProperty(name, out customProperty))
            {
                return customProperty.Value;
            }
            return base.GetNamedProperty(name);
        }

        public override void SetNamedProperty(string name, object value)
        {
            DesignCustomProperty customProperty;
            if (_customProperties.TryFindProperty(name, out customProperty))
            {
                // Values are stored as expression text through ToString(), so a null value would
                // throw.
                customProperty.Value.Expression = value.ToString();
                if (customProperty.Name.Expression == LormeNixStylePropName)
                {
                    // Changing the named style requires every visual to be redrawn.
                    UpdateAllVisuals();
                }
            }
            else
            {
                base.SetNamedProperty(name, value);
            }
        }

        public override bool AffectsManipulationProperties(string propertyName)
        {
            // These four properties move or resize the item, so the manipulation handles must
            // refresh.
            if (propertyName == "Left" || propertyName == "Top" || propertyName == "Width" || propertyName == "Height")
            {
                return true;
            }

            return base.AffectsManipulationProperties(propertyName);
        }

        #endregion Named Property

        #region Internal Methods

        internal void SetOverrideStyle(DesignStyle overrideStyle)
        {
            _overrideStyle = overrideStyle;
            // Only a non-design change is raised for Style, so the override style is not recorded
            // as a document edit.
            OnNonDesignPropertyChanged("Style");
        }

        #endregion Internal Methods

        #region Private Methods

        private Rect LegalCanvasBounds()
        {
            Rect bounds;
            VisualDesignItem visualParent = DesignParent as VisualDesignItem;
            if (visualParent != null)
            {
                bounds = visualParent.CalculateLegalCanvasBounds();
            }
            else
            {
                // Without a visual parent the bounds are effectively unlimited.
                bounds = new Rect(0, 0, double.MaxValue, double.MaxValue);
            }
            return bounds;
        }

        internal virtual double MinimumWidthWithChildren()
        {
            double minimumWidth = 0.0;
            foreach (LayoutDesignItem child in this.DesignItems)
            {
                // The minimum layout value is used so a child's smallest possible position decides
                // the fit.
                double childLeft = child.Left.MinimumLayoutValue;
                // Children sized by their own children or given a relative width are measured
                // recursively, because their canvas width does not give the needed space.
                double childWidth = child.IsSizedByChildren || child.Width.IsRelative
                    ? child.MinimumWidthWithChildren()
                    : child.CanvasWidth;
                double right = childLeft + childWidth;
                if (child.Angle != 0.0)
                {
                    double radianAngle = RotationHelper.AngleInRadians(child.Angle);
                    double childTop = child.Top.MinimumLayoutValue;
                    // A relative height counts as 0 when the rotated extent is worked out.
                    double childHeight = child.Height.IsRelative ? 0.0 : child.CanvasHeight;
                    Rect childBounds = new Rect(childLeft, childTop, childWidth, childHeight);
                    Rect rotatedBounds = RotationHelper.TransformBounds(
                        childBounds, childBounds.TopLeft, radianAngle);

                    // A rotated child whose transformed bounds are empty falls back to its
                    // unrotated right edge.
                    if (rotatedBounds != Rect.Empty)
                    {
                        right = rotatedBounds.Left + rotatedBounds.Width;
                    }
                }

                // The result is the farthest right edge of any child. An item with no children
                // gives 0.
                minimumWidth = Math.Max(minimumWidth, right);
            }

            return minimumWidth;
        }

        internal virtual double MinimumHeightWithChildren()
        {
            double minimumHeight = 0.0;
            foreach (LayoutDesignItem child in this.DesignItems)
            {
                double childTop = child.Top.MinimumLayoutValue;
                // This mirrors MinimumWidthWithChildren on the vertical axis.
                double childHeight = child.IsSizedByChildren || child.Height.IsRelative
                    ? child.MinimumHeightWithChildren()
                    : child.CanvasHeight;
                double bottom = childTop + childHeight;

                if (child.Angle != 0.0)
                {
                    double radianAngle = RotationHelper.AngleInRadians(child.Angle);
                    double childLeft = child.Left.MinimumLayoutValue;
                    double childWidth = child.Width.IsRelative ? 0.0 : child.CanvasWidth;

                    Rect childBounds = new Rect(childLeft, childTop, childWidth, childHeight);
                    Rect rotatedBounds = RotationHelper.TransformBounds(
                        childBounds, childBounds.TopLeft, radianAngle);

                    if (rotatedBounds != Rect.Empty)
                    {
                        bottom = rotatedBounds.Top + rotatedBounds.Height;
                    }
                }

                minimumHeight = Math.Max(minimumHeight, bottom);
            }

            return minimumHeight;
        }

        protected virtual void UpdateChildEditorStates()
        {
        }

        private void OnPositionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender == _left)
            {
                OnNonDesignPropertyChanged("CanvasLeft");
                OnPropertyChanged("Left");
                // The change to Left cascades to descendants because their canvas positions depend
                // on it.
                OnCascadePropertyChanged("CanvasLeft");

                // Notify the parent report part so that it can update its size.
                if (DesignParent is DesignReportPart)
                {
                    // A report part grows to fit its children. A change to Left affects the width
                    // it needs.
                    OnParentPropertyChanged("CanvasWidth");
                }
            }
            else if (sender == _top)
            {
                OnNonDesignPropertyChanged("CanvasTop");
                OnPropertyChanged("Top");
                OnCascadePropertyChanged("CanvasTop");

                // Notify the parent report part so that it can update its size.
                if (DesignParent is DesignReportPart)
                {
                    OnParentPropertyChanged("CanvasHeight");
                }
            }
            else if (sender == _width)
            {
                OnNonDesignPropertyChanged("CanvasWidth");
                OnPropertyChanged("Width");
                // Size changes cascade only when the linked item defines a size scope for its
                // descendants.
                if (Link is ISizeScope)
                {
                    OnCascadePropertyChanged("CanvasWidth");
                }

                // Notify the parent report part so that it can update its size.
                if (DesignParent is DesignReportPart)
                {
                    OnParentPropertyChanged("CanvasWidth");
                }
            }
            else if (sender == _height)
            {
                OnNonDesignPropertyChanged("CanvasHeight");
                OnPropertyChanged("Height");
                if (Link is ISizeScope)
                {
                    OnCascadePropertyChanged("CanvasHeight");

                    // Notify the parent report part so that it can update its size.
                    if (DesignParent is DesignReportPart)
                    {
                        OnParentPropertyChanged("CanvasHeight");
                    }
                }
                else if (DesignParent is DesignReportPart)
                {
                    OnParentPropertyChanged("CanvasHeight");
                }
            }
        }

        /// <summary>
        /// Refreshes the visual sizing properties for this instance.
        /// </summary>
        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            // The four layout values are refreshed after the base class refresh.
            Left.Refresh();
            Top.Refresh();
            Width.Refresh();
            Height.Refresh();
        }

        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions,
           IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);
            ConvertSizeProperty(Left, convertOptions, context);
            ConvertSizeProperty(Top, convertOptions, context);
            ConvertSizeProperty(Width, convertOptions, context);
            ConvertSizeProperty(Height, convertOptions, context);
        }

        private double DefineMinimumValidDelta(double delta1, double delta2)
        {
            // When the signs agree, the smaller-magnitude delta wins. When they differ, the more
            // negative one is taken. For example, 5 and -3 give -3.
            if (Math.Sign(delta1) == Math.Sign(delta2))
            {
                return RotationHelper.DefineValueClosestToZero(delta1, delta2);
            }

            return Math.Min(delta1, delta2);
        }

        #endregion Private Methods

        #region Intenral / External discrepancies

        /// <summary>
        /// The design name of this item, which is its <see cref="Name"/>.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get
            {
                return this.Name;
            }
        }

        #endregion
    }
}
