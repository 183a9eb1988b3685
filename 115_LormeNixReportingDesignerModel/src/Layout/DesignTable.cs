/*
 * Wraps an RDL Table as an editable designer item. The constructor fills in any RDL part that is
 * missing (columns, groups, header, details, footer, repeat count, detail output) and then wraps
 * each part in a design-side object. Column edits (insert, duplicate, swap) change the column
 * collection first. They then notify every row in the header, details, footer and each group's
 * header and footer, and finish with OnLayoutChanged, which recomputes star sizing and raises
 * position and size notifications down the tree. The star-sizing caches (_fixedColumnsWidth,
 * _hasStarSizedColumns and the RDL StarSizingWidth) are rebuilt by UpdateStarSizeWidth from the
 * columns and the table's Left. Static helpers build new tables from either a fixed XML template
 * or TableCreationOptions, and ToXml writes the table back out as RDL.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    /// <summary>
    /// Design-time counterpart of an RDL Table, derived from DesignDataRegion. Each RDL-backed
    /// field below wraps the matching part of the same _rdlTable instance that the constructor
    /// received.
    /// </summary>
    [Serializable]
    internal class DesignTable : DesignDataRegion
    {
        #region Fields

        // Members serializable using RDL
        private Table _rdlTable;
        /// <summary>
        /// Ordered column wrappers. A column's position here is the logical column index that the
        /// row callbacks (OnColumnInserted, OnColumnDuplicated, OnColumnsSwapped) and
        /// MinimumTablePartWidth work with.
        /// </summary>
        private DesignTableColumns _columns;
        /// <summary>
        /// Table groups. Layout code visits their headers in list order and their footers in
        /// reverse order, so index 0 is treated as the group that wraps all the others.
        /// </summary>
        private DesignTableGroups _groups;
        private DesignHeader _header;
        private DesignDetails _details;
        private DesignFooter _footer;
        /// <summary>
        /// Expression wrappers created by the constructor, so neither is null after construction.
        /// The detail output wrapper is typed by DataElementOutputEnum.
        /// </summary>
        private DesignExpression _repeatCount;
        private DesignExpression _detailDataElementOutput;

        // Non-serializable members
        private double _fixedColumnsWidth;
        /// <summary>
        /// Set by UpdateStarSizeWidth together with _fixedColumnsWidth (the points total of the
        /// non-star columns). Both stay stale until that method runs again, so anything that
        /// changes column widths or Left needs to end in a call to it.
        /// </summary>
        private bool _hasStarSizedColumns;
        /// <summary>
        /// Editor-only state. It is raised through OnNonDesignPropertyChanged, and the property is
        /// marked UndoRedoInvisible.
        /// </summary>
        private bool _inRearrangeMode;

        #endregion

        #region Constructor

        /// <summary>
        /// Each missing RDL part is created on _rdlTable before its wrapper is built, so every
        /// wrapper field is non-null once construction ends. CanvasHeight, ToXml, OnLayoutChanged
        /// and the column edit methods read these fields without null checks.
        /// </summary>
        public DesignTable(BaseDesignItem parent, Table rdlTable)
            : base(parent, rdlTable)
        {
            UsesEditor = true;
            //
            // Initialize RDL
            //
            _rdlTable = rdlTable;
            
            // If TableColumns is null, make sure to create a default one.
            if (_rdlTable.TableColumns == null)
            {
                _rdlTable.TableColumns = CreateRDLTableColumns();
            }

            _columns = new DesignTableColumns(this, _rdlTable.TableColumns);

            // If TableGroups is null, make sure to create a default one.
            if (_rdlTable.TableGroups == null)
            {
                _rdlTable.TableGroups = CreateRDLTableGroups();
            }

            _groups = new DesignTableGroups(this, _rdlTable.TableGroups);
            // Subscribed before the first AssignGroupBrushIndexes call. The call here numbers the
            // groups that came with the RDL, and the handler renumbers them on every later
            // collection change.
            _groups.CollectionChanged += OnGroupsCollectionChanged;
            AssignGroupBrushIndexes();

            // If Header is null, make sure to create a default one.
            if (rdlTable.Header == null)
            {
                rdlTable.Header = CreateRDLHeader();
            }

            _header = new DesignHeader(this, rdlTable.Header);

            // If Details is null, make sure to create it.
            if (rdlTable.Details == null)
            {
                rdlTable.Details = CreateRDLDetails();
            }

            _details = new DesignDetails(this, rdlTable.Details);

            // If Footer is null, make sure to create it.
            if (rdlTable.Footer == null)
            {
                rdlTable.Footer = CreateRDLFooter();
            }

            _footer = new DesignFooter(this, rdlTable.Footer);

            if (_rdlTable.RepeatCount == null)
            {
                // A missing RepeatCount gets an empty String expression. A missing
                // DetailDataElementOutput gets an Enum expression whose wrapper is typed to
                // DataElementOutputEnum, and TryGetValidEnumValues narrows its choices.
                _rdlTable.RepeatCount = CreateRDLExpression(ExpressionType.String);
            }

            _repeatCount = new DesignExpression(this, _rdlTable.RepeatCount);

            if (_rdlTable.DetailDataElementOutput == null)
            {
                _rdlTable.DetailDataElementOutput = CreateRDLExpression(ExpressionType.Enum);
            }

            _detailDataElementOutput = new DesignExpression(this, _rdlTable.DetailDataElementOutput, typeof(DataElementOutputEnum));

            //
            // Initialize Non-Serializable members
            //
            UpdateStarSizeWidth();
            // UpdateStarSizeWidth runs just above, after _columns exists, because it iterates the
            // columns. It also subtracts Left.Points from the parent width, so a change to Left's
            // LayoutValue has to redo the layout whenever star columns exist.
            Left.PropertyChanged += OnLeftPropertyChanged;
        }

        #endregion

        #region Properties
        
        // Canvas coordinates. Read only.
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth 
        { 
            // Sum of the columns' layout widths. For example, columns of 72 and 36 give 108. With
            // no columns the result is 0.
            get
            {
                double width = 0.0;
                foreach (DesignTableColumn column in _columns)
                {
                    width += column.Width.LayoutValue;
                }
                return width;
            }
            // Assignments are ignored, so the width can only change through the columns.
            set
            {
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight 
        { 
            // Header plus footer, plus either the first group's canvas height or, when there are
            // no groups, the details height. When groups exist, only _groups[0] is added and
            // _details is not added separately, so the inner groups and details have to show up in
            // that first group's height.
            get
            {
                double height = _header.CanvasHeight + _footer.CanvasHeight;
                if (_groups.Count > 0)
                {
                    height += _groups[0].CanvasHeight;
                }
                else
                {
                    height += _details.CanvasHeight;
                }
                return height;
            }
            set
            {   //For a table, the Height in layout coordiantes and the height in the canvase are not equal to each other
            }
        }

        /// <summary>
        /// Structural column edits go through InsertColumnAt, DuplicateColumn and SwapColumns,
        /// which also update every row so that cells stay aligned with columns.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignTableColumn> Columns
        {
            get { return _columns;}
        }

        /// <summary>
        /// Every change to this collection runs OnGroupsCollectionChanged, which renumbers the
        /// editor brush indexes.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignTableGroup> Groups
        {
            get
            {
                return _groups;
            }
        }
        
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignHeader Header
        { 
            get
            {
                return _header;
            }
        }

        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignDetails Details
        { 
            get
            {
                return _details;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignFooter Footer
        { 
            get
            {
                return _footer;
            }
        }

        [Priority(70)] // Visible, so go after data region
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignTable_Description_RepeatCount")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression RepeatCount
        {
            get
            {
                return _repeatCount;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Category("DesignerModel_CategoryName_Layout")]
        public bool FillPage
        {
            // The setter raises a design change only when the value actually differs, so assigning
            // the same value again produces no notification.
            get
            {
                return _rdlTable.FillPage;
            }
            set
            {
                if (_rdlTable.FillPage != value)
                {
                    _rdlTable.FillPage = value;
                    OnPropertyChanged("FillPage");
                }
            }
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_XML")]
        [Description("DesignerModel_DesignTable_Description_DetailDataElementName")]
        [Hint(HintMode.Dynamic, "RowGrouping")]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public string DetailDataElementName
        {
            get
            {
                // We get the original value not the potentially derived value 
                return _rdlTable.OriginalDetailDataElementName;
            }
            // Validation happens only when the value differs. An invalid XML tag throws
            // ArgumentException with a localized message, and the stored name is left unchanged.
            // The getter and setter both work on the Original value, while ToXml writes the
            // derived one.
            set
            {
                if (_rdlTable.OriginalDetailDataElementName != value)
                {
                    if (!XmlUtil.IsValidXmlTag(value))
                    {
                        throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
                    }
                    _rdlTable.OriginalDetailDataElementName = value;
                    OnPropertyChanged("DetailDataElementName");
                }
            }
        }

        /// <summary>
        /// The dynamic hint comes from SupplyDynamicHintText, which returns null while groups
        /// exist. It is shaped by the "{0}_Collection" format, which matches the
        /// "Details_Collection" default that ToXml passes.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_XML")]
        [Description("DesignerModel_DesignTable_Description_DetailDataCollectionName")]
        [Hint(HintMode.Dynamic, "RowGrouping,DetailDataElementName", HintFormat = "{0}_Collection", SetReadonlyIfNoHint = true)]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public string DetailDataCollectionName
        {
            get
            {
                // We get the original value not the potentially derived value 
                return _rdlTable.OriginalDetailDataCollectionName;
            }
            // Same rule as DetailDataElementName: an invalid tag throws before anything is stored,
            // and an unchanged value is skipped without validation.
            set
            {
                if (_rdlTable.OriginalDetailDataCollectionName != value)
                {
                    if (!XmlUtil.IsValidXmlTag(value))
                    {
                        throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
                    }
                    _rdlTable.OriginalDetailDataCollectionName = value;
                    OnPropertyChanged("DetailDataCollectionName");
                }
            }
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_XML")]
        [Description("DesignerModel_DesignTable_Description_DetailDataElementOutput")]
        [TypeConverter(typeof(DataElementOutputConverter))]
        [Hint(HintMode.FixedTextKey, "DesignerModel_DataElementOutputEnum_Output")]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public DesignExpression DetailDataElementOutput
        {
            get
            {
                return _detailDataElementOutput;
            }
        }

        /// <summary>
        /// Flat list in this order: columns, header rows, details rows, footer rows, then the group
        /// objects. Group header and footer rows are not listed directly. MinimumHeightWithChildren
        /// reaches them through each group's own VisualChildren. EnumerateVisualChildren builds a
        /// different, top-to-bottom order.
        /// </summary>
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                List<VisualDesignItem> visualChildren = new List<VisualDesignItem>();

                foreach (DesignTableColumn column in _columns)
                {
                    visualChildren.Add(column);
                }

                foreach (DesignTableRow headerTableRow in _header.TableRows)
                {
                    visualChildren.Add(headerTableRow);
                }

                foreach (DesignTableRow detailsTableRow in _details.TableRows)
                {
                    visualChildren.Add(detailsTableRow);
                }

                foreach (DesignTableRow footerTableRow in _footer.TableRows)
                {
                    visualChildren.Add(footerTableRow);
                }

                foreach (DesignTableGroup group in _groups)
                {
                    visualChildren.Add(group);
                }

                return visualChildren;
            }
        }

        /// <summary>
        /// True when at least one column had a star width at the last UpdateStarSizeWidth. It gates
        /// AdjustCanvasMoveLeftDelta and OnLeftPropertyChanged.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal bool HasStarSizedColumns
        {
            get
            {
                return _hasStarSizedColumns;
            }
        }

        /// <summary>
        /// Points total of the non-star columns from the last UpdateStarSizeWidth.
        /// AdjustCanvasMoveLeftDelta converts it to canvas units before using it.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal double FixedColumnsWidth
        {
            get
            {
                return _fixedColumnsWidth;
            }
        }

        /// <summary>
        /// Toggled by the editor. The notification goes through the non-design path, and an
        /// unchanged value raises nothing.
        /// </summary>
        [UndoRedoInvisible]
        [Expandable(ExpansionMode.NotVisible)]
        public bool InRearrangeMode
        {
            get
            {
                return _inRearrangeMode;
            }
            set
            {
                if(_inRearrangeMode != value)
                {
                    _inRearrangeMode = value;
                    OnNonDesignPropertyChanged("InRearrangeMode");
                }
            }
        }
        #endregion

        #region Persistence methods

        /// <summary>
        /// Writes a &lt;Table&gt; element: the base data-region content first, then columns,
        /// groups, FillPage, the detail data settings, header, details and footer. The detail names
        /// come from DetailDataElementName and DetailDataCollectionName on _rdlTable, not from the
        /// Original* values the properties expose. "Details" and "Details_Collection" are the
        /// defaults passed to the helper for them.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Table");
            base.ToXml(writer);

            _columns.ToXml(writer);
            _groups.ToXml(writer);

            RdlPersistenceHelper.Serialize(writer, "FillPage", _rdlTable.FillPage, true);

            RdlPersistenceHelper.Serialize(writer, "RepeatCount", _repeatCount);
            RdlPersistenceHelper.Serialize(writer, "DetailDataElementName", _rdlTable.DetailDataElementName, "Details");
            RdlPersistenceHelper.Serialize(writer, "DetailDataCollectionName", _rdlTable.DetailDataCollectionName, "Details_Collection");
            RdlPersistenceHelper.Serialize(writer, "DetailDataElementOutput", _detailDataElementOutput);

            RdlPersistenceHelper.Serialize(writer, _header);
            RdlPersistenceHelper.Serialize(writer, _details);

            RdlPersistenceHelper.Serialize(writer, _footer);

            writer.WriteEndElement(); // Table end;
        }

        #endregion

        #region Search methods

        /// <summary>
        /// Passes the four table-level properties to the searcher under their property names, then
        /// lets the header and details search themselves, and finally runs the base data-region
        /// search.
        /// </summary>
        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "RepeatCount", RepeatCount);
            searcher.Search(this, "DetailDataElementName", DetailDataElementName);
            searcher.Search(this, "DetailDataCollectionName", DetailDataCollectionName);
            searcher.Search(this, "DetailDataElementOutput", DetailDataElementOutput);

            if (Header != null)
            {
                Header.PerformSearch(searcher);
            }

            if (Details != null)
            {
                Details.PerformSearch(searcher);
            }
            
            base.PerformSearch(searcher);
        }

        #endregion

        #region Layout management methods
        /// <summary>
        /// Deletes the details first. If a DesignReport is still reachable, it removes each group's
        /// grouping name from the report-wide DesignGroupingNames registry before base deletion.
        /// Without a report, that name cleanup is skipped.
        /// </summary>
        public override void Delete()
        {
            // We need to remove reference to group names.
            _details.Delete();

            DesignReport designReport = GetDesignReport();
            if (designReport != null)
            {
                foreach (DesignTableGroup group in _groups)
                {
                    designReport.DesignGroupingNames.Remove(group.Grouping.Name);
                }
            }

            base.Delete();
        }

        /// <summary>
        /// Recomputes star sizing first, because the widths raised below depend on StarSizingWidth.
        /// Each row, cell item, column, group and the table itself then gets all eight position and
        /// size notifications. Parts are visited top to bottom: header, group headers from the
        /// first group on, details, group footers from the last group back, footer. All visuals are
        /// refreshed at the end.
        /// </summary>
        internal void OnLayoutChanged()
        {
            UpdateStarSizeWidth();
            
            // This part is needed while dragging and resizing column heigth

            PropertyChangedEventArgs topProperty = new PropertyChangedEventArgs("Top");
            PropertyChangedEventArgs leftProperty = new PropertyChangedEventArgs("Left");
            PropertyChangedEventArgs widthProperty = new PropertyChangedEventArgs("Width");
            PropertyChangedEventArgs heightProperty = new PropertyChangedEventArgs("Height");
            PropertyChangedEventArgs canvasTopProperty = new PropertyChangedEventArgs("CanvasTop");
            PropertyChangedEventArgs canvasLeftProperty = new PropertyChangedEventArgs("CanvasLeft");
            PropertyChangedEventArgs canvasWidthProperty = new PropertyChangedEventArgs("CanvasWidth");
            PropertyChangedEventArgs canvasHeightProperty = new PropertyChangedEventArgs("CanvasHeight");

            // Each layout-unit property is paired with its canvas counterpart, so listeners of
            // either coordinate system get updated.
            PropertyChangedEventArgs[] propertiesToAlert = new PropertyChangedEventArgs[]{ leftProperty, canvasLeftProperty, topProperty, canvasTopProperty, widthProperty, canvasWidthProperty, heightProperty, canvasHeightProperty};

            foreach (DesignTableColumn column in _columns)
            {
                InvalidateProperties(column, propertiesToAlert);
            }

            InvalidateTablePartProperties(_header, propertiesToAlert);
            
            foreach (DesignTableGroup group in _groups)
            {
                InvalidateTablePartProperties(group.Header, propertiesToAlert);
            }

            InvalidateTablePartProperties(_details, propertiesToAlert);

            // Reverse order matches the visual stacking of footers, with the innermost group's
            // footer first. Each group object is notified right after its own footer rows.
            for (int iGroup = _groups.Count - 1; iGroup >= 0; iGroup--)
            {
                DesignTableGroup group = _groups[iGroup];
                InvalidateTablePartProperties(group.Footer, propertiesToAlert);
                InvalidateProperties(group, propertiesToAlert);
            }

            InvalidateTablePartProperties(_footer, propertiesToAlert);
            InvalidateProperties(this, propertiesToAlert);

            UpdateAllVisuals();
        }

        /// <summary>
        /// For every row in the part, each design item in each cell gets every non-design
        /// notification, followed by OnCascadePropertyChanged with the same names. The row itself
        /// is notified after its cells.
        /// </summary>
        private static void InvalidateTablePartProperties(DesignTablePart part, PropertyChangedEventArgs[] properties)
        {
            foreach (DesignTableRow row in part.TableRows)
            {
                foreach (DesignTableCell cell in row.DesignTableCells)
                {
                    foreach (LayoutDesignItem item in cell.DesignItems)
                    {
                        InvalidateProperties(item, properties);

                        foreach (PropertyChangedEventArgs property in properties)
                        {
                            item.OnCascadePropertyChanged(property.PropertyName);
                        }
                    }
                }
                InvalidateProperties(row, properties);
            }
        }

        /// <summary>
        /// Raises each prepared event through OnNonDesignPropertyChanged. This is the same path
        /// that InRearrangeMode uses, not OnPropertyChanged.
        /// </summary>
        private static void InvalidateProperties(ObservableItem item, PropertyChangedEventArgs[] properties)
        {
            foreach (PropertyChangedEventArgs property in properties)
            {
                item.OnNonDesignPropertyChanged(property);
            }
        }

        /// <summary>
        /// On Add, every new group has the rows of its header and footer padded through
        /// AdjustHeightForPadding. The groups are then reported through OnVisualItemsAdded, and
        /// VisualChildren is announced. Brush indexes are reassigned after every action, not only
        /// Add.
        /// </summary>
        void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                List<VisualDesignItem> addedGroups = new List<VisualDesignItem>();
                foreach (object newItem in e.NewItems)
                {
                    DesignTableGroup group = newItem as DesignTableGroup;

                    foreach (DesignTableRow headerRow in group.Header.TableRows)
                    {
                        headerRow.AdjustHeightForPadding();
                    }

                    foreach (DesignTableRow footerRow in @group.Footer.TableRows)
                    {
                        footerRow.AdjustHeightForPadding();
                    }

                    if (group != null)
                    {
                        addedGroups.Add(group);
                    }
                }

                if (addedGroups.Count > 0)
                {
                    OnVisualItemsAdded(addedGroups);
                    OnPropertyChanged("VisualChildren");
                }
            }

            // Renumbering after removals, moves and resets keeps the indexes contiguous, from 0 to
            // Count-1.
            AssignGroupBrushIndexes();
        }

        /// <summary>
        /// Default insertion uses a single 1in-wide column fragment.
        /// </summary>
        internal DesignTableColumn InsertColumnAt(int insertColumnIndex)
        {
            string rdlSource = @"<TableColumn>
            <Width>1in</Width>
         </TableColumn>";

            return InsertColumnAt(insertColumnIndex, rdlSource);
        }

        internal DesignTableColumn InsertColumnAt(int insertColumnIndex, string rdlSource)
        {
            // Clamps the index into 0..Count, so an index past the end appends. For example, with
            // 3 columns, 7 becomes 3 and -2 becomes 0.
            insertColumnIndex = Math.Max(Math.Min(insertColumnIndex, _columns.Count), 0);

            XmlNode rdlFragment = CreateRDLFragment(rdlSource);
            // The RDL column is built from the parsed fragment against the owner report and this
            // item's Link, then wrapped and placed into _columns before any row is told about it.
            TableColumn tableColumn = new TableColumn(GetOwnerReport(), Link, rdlFragment);
            DesignTableColumn designTableColumn = new DesignTableColumn(this, tableColumn);
            _columns.Insert(insertColumnIndex, designTableColumn);

            // Next, add the column to all tables/matrices with which you need to be consistent.
            // This is important for things like undo/redo and MathMemento comparisons.
            foreach (DesignTableRow row in _header.TableRows)
            {
                row.OnColumnInserted(insertColumnIndex);
            }

            foreach (DesignTableRow row in _details.TableRows)
            {
                row.OnColumnInserted(insertColumnIndex);
            }

            foreach (DesignTableRow row in _footer.TableRows)
            {
                row.OnColumnInserted(insertColumnIndex);
            }

            foreach (DesignTableGroup group in _groups)
            {
                foreach (DesignTableRow row in group.Header.TableRows)
                {
                    row.OnColumnInserted(insertColumnIndex);
                }

                foreach (DesignTableRow row in group.Footer.TableRows)
                {
                    row.OnColumnInserted(insertColumnIndex);
                }
            }

            List<VisualDesignItem> newColumnItems = new List<VisualDesignItem>();
            newColumnItems.Add(designTableColumn);
            // The new column is announced as an added visual, VisualChildren changes through the
            // non-design path, and OnLayoutChanged recomputes star sizing, because the new column
            // may be fixed or star-sized.
            OnVisualItemsAdded(newColumnItems);
            OnNonDesignPropertyChanged("VisualChildren");
            OnLayoutChanged();

            return designTableColumn;
        }

        /// <summary>
        /// Clamps the index into 0..Count-1, copies the source column's RDL text through ToXml into
        /// a new fragment, and inserts the copy right after the source. For example, duplicating
        /// index 1 of 4 columns places the copy at 2, while rows receive OnColumnDuplicated(1).
        /// This requires at least one column.
        /// </summary>
        internal DesignTableColumn DuplicateColumn(int duplicateColumnIndex)
        {
            duplicateColumnIndex = Math.Min(Math.Max(duplicateColumnIndex, 0), _columns.Count - 1);

            XmlNode rdlFragment = CreateRDLFragment(ToXml(_columns[duplicateColumnIndex]));
            TableColumn tableColumn = new TableColumn(GetOwnerReport(), Link, rdlFragment);
            DesignTableColumn designTableColumn = new DesignTableColumn(this, tableColumn);
            _columns.Insert(duplicateColumnIndex + 1, designTableColumn);

            // Next, add the column to all tables/matrices with which you need to be consistent.
            // This is important for things like undos and MathMemento comparisons.
            foreach (DesignTableRow row in _header.TableRows)
            {
                row.OnColumnDuplicated(duplicateColumnIndex);
            }

            foreach (DesignTableRow row in _details.TableRows)
            {
                row.OnColumnDuplicated(duplicateColumnIndex);
            }

            foreach (DesignTableRow row in _footer.TableRows)
            {
                row.OnColumnDuplicated(duplicateColumnIndex);
            }

            foreach (DesignTableGroup group in _groups)
            {
                foreach (DesignTableRow row in group.Header.TableRows)
                {
                    row.OnColumnDuplicated(duplicateColumnIndex);
                }

                foreach (DesignTableRow row in group.Footer.TableRows)
                {
                    row.OnColumnDuplicated(duplicateColumnIndex);
                }
            }

            List<VisualDesignItem> newColumnItems = new List<VisualDesignItem>();
            newColumnItems.Add(designTableColumn);
            OnVisualItemsAdded(newColumnItems);
            OnNonDesignPropertyChanged("VisualChildren");
            OnLayoutChanged();

            return designTableColumn;
        }

        /// <summary>
        /// Both indexes are clamped into 0..Count-1 first. Swapping 5 and 9 in a 3-column table
        /// clamps both to 2, which makes it a no-op with no notifications. Otherwise the columns
        /// and every row's cells are swapped at the same indexes. "Columns" is raised as a design
        /// change, and VisualChildren is raised through the non-design path.
        /// </summary>
        internal void SwapColumns(int firstColumnIndex, int secondColumnIndex)
        {
            firstColumnIndex = Math.Min(Math.Max(firstColumnIndex, 0), _columns.Count - 1);
            secondColumnIndex = Math.Min(Math.Max(secondColumnIndex, 0), _columns.Count - 1);

            if (firstColumnIndex != secondColumnIndex)
            {
                DesignTableColumn firstColumn = _columns[firstColumnIndex];
                _columns[firstColumnIndex] = _columns[secondColumnIndex];
                _columns[secondColumnIndex] = firstColumn;

                // Next, swap the columns in all tables/matrices with which you need to be consistent.
                // This is important for things like undos and MathMemento comparisons.
                foreach (DesignTableRow row in _header.TableRows)
                {
                    row.OnColumnsSwapped(firstColumnIndex, secondColumnIndex);
                }

                foreach (DesignTableRow row in _details.TableRows)
                {
                    row.OnColumnsSwapped(firstColumnIndex, secondColumnIndex);
                }

                foreach (DesignTableRow row in _footer.TableRows)
                {
                    row.OnColumnsSwapped(firstColumnIndex, secondColumnIndex);
                }

                foreach (DesignTableGroup group in _groups)
                {
                    foreach (DesignTableRow row in group.Header.TableRows)
                    {
                        row.OnColumnsSwapped(firstColumnIndex, secondColumnIndex);
                    }

                    foreach (DesignTableRow row in group.Footer.TableRows)
                    {
                        row.OnColumnsSwapped(firstColumnIndex, secondColumnIndex);
                    }
                }

                OnPropertyChanged("Columns");
                OnNonDesignPropertyChanged("VisualChildren");
                OnLayoutChanged();
            }
        }
        #endregion

        #region Creation methods

        /// <summary>
        /// With no TableCreationOptions in ExtraParameters, the table is built from a fixed
        /// one-column template. Otherwise CreateTableFromOptions builds the XML.
        /// </summary>
        public static DesignTable CreateInstance(CreationParameters createParams)
        {
            XmlNode tableTemplate;
            TableCreationOptions options = createParams.ExtraParameters as TableCreationOptions;
            if (options == null)
            {
                string textBoxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
                string tableName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTable_DefaultName");

                // {0} is the table name, {1} is the header textbox name and {2} is the details
                // textbox name. The doubled quotes are escapes of the verbatim string.
                string tableTemplateString = @"<Table Name=""{0}"">
            <TableColumns>
               <TableColumn>
                  <Width>1in</Width>
               </TableColumn>
            </TableColumns>
            <Header>
               <TableRows>
                  <TableRow>
                     <Height>12pt</Height>
                     <TableCells>
                        <TableCell>
                           <ReportItems>
                              <Textbox Name=""{1}""><Value/></Textbox>
                           </ReportItems>
                        </TableCell>
                     </TableCells>
                  </TableRow>
               </TableRows>
            </Header>
            <Details>
               <TableRows>
                  <TableRow>
                     <Height>12pt</Height>
                     <TableCells>
                        <TableCell>
                           <ReportItems>
                              <Textbox Name=""{2}""><Value/></Textbox>
                           </ReportItems>
                        </TableCell>
                     </TableCells>
                  </TableRow>
               </TableRows>
            </Details>
         </Table>";

                LayoutItemNames items = createParams.VisualParent.GetDesignReport().DesignItemNames;

                // A local set of names handed out during this creation. Without it, both textboxes
                // could get the same generated name, because neither is registered in the report
                // yet.
                HashSet<string> usedNames = new HashSet<string>();

                string generatedTableName = items.GenerateVirtualName(tableName, true, usedNames);
                usedNames.Add(generatedTableName);
                string generatedTextBoxName = items.GenerateVirtualName(textBoxName, false, usedNames);
                usedNames.Add(generatedTextBoxName);
                string generatedTextBoxName2 = items.GenerateVirtualName(textBoxName, false, usedNames);

                tableTemplate = CreateRDLFragment(String.Format(tableTemplateString, generatedTableName, generatedTextBoxName, generatedTextBoxName2));
            }
            else
            {
                tableTemplate = CreateTableFromOptions(createParams, options);
            }

            // Both paths end the same way: build the RDL Table from the fragment, wrap it, pad the
            // first header row and first details row (each template writes exactly one of each),
            // and place the table at the requested bounds' top-left corner.
            Table table = new Table(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, tableTemplate);
            DesignTable designTable = new DesignTable(createParams.VisualParent, table);
            designTable.Header.TableRows[0].AdjustHeightForPadding();
            designTable.Details.TableRows[0].AdjustHeightForPadding();

            // Only the position is set. The size follows from the columns and rows, because the
            // CanvasWidth and CanvasHeight setters ignore assignments.
            designTable.CanvasLeft = createParams.Bounds.Left;
            designTable.CanvasTop = createParams.Bounds.Top;

            return designTable;
        }

        /// <summary>
        /// Writes the whole &lt;Table&gt; with an XmlWriter into a StringBuilder and parses the
        /// result through CreateRDLFragment. The element order is: Name attribute, style,
        /// DataSetName (with Filters only when a data set name is given), columns, header, then
        /// details, with Sorting nested inside Details.
        /// </summary>
        private static XmlNode CreateTableFromOptions(CreationParameters createParams, TableCreationOptions options)
        {
            StringBuilder sb = new StringBuilder();
            LayoutItemNames itemNames = createParams.VisualParent.GetDesignReport().DesignItemNames;
            
            HashSet<string> usedNames = new HashSet<string>();

            bool hasFields = options.Fields.Count > 0;
            // Disposing the writer at the end of the using block flushes it into sb. sb.ToString()
            // is therefore read only after the block closes.
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("Table");
                writer.WriteAttributeString("Name", options.Name);

                options.WriteStyle(writer);

                if (!String.IsNullOrEmpty(options.DataSetName))
                {
                    writer.WriteElementString("DataSetName", options.DataSetName);
                    if (options.Filters.Count > 0)
                    {
                        writer.WriteStartElement("Filters");
                        foreach (DesignFilter filter in options.Filters)
                        {
                            filter.ToXml(writer);
                        }
                        writer.WriteEndElement(); //end Filters
                    }
                }

                writer.WriteStartElement("TableColumns");

                // When the table fills its parent with relative sizes, every column gets the star
                // width "*". There is one column per field, or a single column when there are no
                // fields.
                if (createParams.FillParentBoundaries && createParams.UseRelativeSizes)
                {
                    int columns = Math.Max(options.Fields.Count, 1);
                    for (int iColumn = 0; iColumn < columns; iColumn++)
                    {
                        writer.WriteStartElement("TableColumn");
                        writer.WriteElementString("Width", "*");
                        writer.WriteEndElement(); // TableColumn end;
                    }
                }
                else
                {
                    if (hasFields)
                    {
                        double columnWidth = 0.0;

                        // Fixed widths are either a default computed for the field count or the
                        // bounds width split evenly. For example, a bounds width of 300 with 4
                        // fields gives 75 per column, each written through WriteWpfSizeAsPoints.
                        if (UseDefaultSize(createParams))
                        {
                            columnWidth = CalculateDefaultChildWidth(createParams, options.Fields.Count);
                        }
                        else
                        {
                            columnWidth = createParams.Bounds.Width / options.Fields.Count;
                        }

                        for (int i = 0; i < options.Fields.Count; i++)
                        {
                            writer.WriteStartElement("TableColumn");
                            RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Width", columnWidth);
                            writer.WriteEndElement(); // TableColumn end;
                        }
                    }
                    else
                    {
                        // With no fields there is a single column as wide as the bounds.
                        writer.WriteStartElement("TableColumn");
                        RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Width", createParams.Bounds.Width);
                        writer.WriteEndElement(); // TableColumn end;
                    }
                }
                writer.WriteEndElement(); // TableColumns end

                // The header row and details row get the same computed height.
                double rowHeigth = CalculateDefaultChildHeight(createParams, 2);
                // With fields, header textbox names are the field name plus a localized header
                // suffix, and details names are the bare field name. Without fields, both rows
                // start from the default textbox name.
                if (hasFields)
                {
                    string headerName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTable_HeaderName");

                    writer.WriteStartElement("Header");
                    WriteTableRow(writer, usedNames, headerName, itemNames, options, true, rowHeigth);
                    writer.WriteEndElement(); // Header end;

                    writer.WriteStartElement("Details");
                    // The Details element is left open so that Sorting can be written inside it.
                    // It is closed afterwards together with Table.
                    WriteTableRow(writer, usedNames, String.Empty, itemNames, options, false, rowHeigth);
                }
                else
                {
                    string textBoxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");

                    writer.WriteStartElement("Header");
                    WriteTableRow(writer, usedNames, textBoxName, itemNames, options, true, rowHeigth);
                    writer.WriteEndElement(); // Header end;

                    writer.WriteStartElement("Details");
                    WriteTableRow(writer, usedNames, textBoxName, itemNames, options, false, rowHeigth);
                }

                if (options.Sorts.Count > 0)
                {
                    writer.WriteStartElement("Sorting");
                    foreach (DesignSortBy sort in options.Sorts)
                    {
                        sort.ToXml(writer);
                    }
                    writer.WriteEndElement(); //End Sorting
                }
                writer.WriteEndElement(); // Details end;
                writer.WriteEndElement(); // Table end;
            }
            return CreateRDLFragment(sb.ToString());
        }

        /// <summary>
        /// Writes one TableRows/TableRow with the given height and one cell per field, or a single
        /// empty-valued cell when there are no fields. Header cells get label text from
        /// GenerateLabelContent, and details cells get a field expression: a field named Amount
        /// gives "=Fields!Amount". The usedNames set is shared across rows, so header and details
        /// names cannot collide.
        /// </summary>
        private static void WriteTableRow(XmlWriter writer, HashSet<string> usedNames, string nameSuffix, LayoutItemNames itemNamespace, TableCreationOptions options, bool headerRow, double rowHeigth)
        {
            writer.WriteStartElement("TableRows");
            writer.WriteStartElement("TableRow");
            RdlPersistenceHelper.WriteWpfSizeAsPoints(writer, "Height", rowHeigth);
            writer.WriteStartElement("TableCells");

            string name;
            string value;

            if (options.Fields.Count > 0)
            {
                foreach (DesignField field in options.Fields)
                {
                    // Field-based names go through GenerateVirtualNameNoIndex, while the no-field
                    // case below uses GenerateVirtualName.
                    name = itemNamespace.GenerateVirtualNameNoIndex(field.Name + nameSuffix, false, usedNames);

                    if (headerRow)
                    {
                        value = GenerateLabelContent(field, options.LabelStyle);
                    }
                    else
                    {
                        value = string.Format("=Fields!{0}", field.Name);
                    }

                    WriteTableCell(writer, name, value, usedNames);
                }
            }
            else
            {
                name = itemNamespace.GenerateVirtualName(nameSuffix, false, usedNames);
                value = string.Empty;
                WriteTableCell(writer, name, value, usedNames);
            }

            writer.WriteEndElement(); // TableCells end;
            writer.WriteEndElement(); // TableRow end;
            writer.WriteEndElement(); // TableRows
        }

        /// <summary>
        /// Writes a TableCell holding one Textbox with the given name and value. The name is
        /// recorded in usedNames afterwards, so later name generation within the same creation
        /// avoids it.
        /// </summary>
        private static void WriteTableCell(XmlWriter writer, string name, string value, HashSet<string> usedNames)
        {
            writer.WriteStartElement("TableCell");
            writer.WriteStartElement("ReportItems");
            writer.WriteStartElement("Textbox");
            writer.WriteAttributeString("Name", name);
            writer.WriteElementString("Value", value);
            writer.WriteEndElement(); // </Textbox>
            writer.WriteEndElement(); // </ReportItems>
            writer.WriteEndElement(); // </TableCell>

            usedNames.Add(name);
        }

        #endregion

        /// <summary>
        /// Builds a new group but does not add it. The grouping name is unique across the report
        /// through DesignGroupingNames, the group has one empty GroupExpression, and its header has
        /// one 12pt row with one textbox cell per current column. Returns null when no DesignReport
        /// is reachable. Adding the group to Groups is left to the caller, which then triggers
        /// OnGroupsCollectionChanged.
        /// </summary>
        public DesignTableGroup CreateTableGroup()
        {
            // Make sure that the group name is unique crossing the whole report.
            // Ignore undo tracker when getting a name recorded by the visual, so a design change is not generated,
            // and only bother doing it if it wasn't recorded.
            DesignTableGroup group = null;
            DesignReport designReport = GetDesignReport();
            if (designReport != null)
            {
                string groupingPrefix = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTableGroup_DefaultName");
                string groupingDefaultName = designReport.DesignGroupingNames.GenerateName(groupingPrefix);

                string tableGroupTemplate = @"<TableGroup>
            <Grouping Name=""{0}"">
               <GroupExpressions>
                  <GroupExpression/>
               </GroupExpressions>
            </Grouping>
            <Header>
               <TableRows>
                  <TableRow>
                     <Height>12pt</Height>
                     <TableCells>{1}</TableCells>
                  </TableRow>
               </TableRows>
            </Header>
         </TableGroup>";

                string tableCellTemplate = @"<TableCell>
            <ReportItems>
              <Textbox Name=""{0}""/>
            </ReportItems>
         </TableCell>";

                string textBoxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
                LayoutItemNames itemNames = designReport.DesignItemNames;
                HashSet<string> usedNames = new HashSet<string>();
                StringBuilder cellsSb = new StringBuilder();
                // One cell per column keeps the new header row aligned with the table. For
                // example, 3 columns give 3 textbox cells whose names are made distinct through
                // the same usedNames set.
                int columnCount = Columns.Count;
                for (int i = 0; i < columnCount; i++)
                {
                    string cellTextBoxName = itemNames.GenerateVirtualName(textBoxName, false, usedNames);
                    usedNames.Add(cellTextBoxName);
                    cellsSb.AppendFormat(tableCellTemplate, cellTextBoxName);
                }

                XmlNode tableGroupFragment = CreateRDLFragment(String.Format(tableGroupTemplate, groupingDefaultName, cellsSb.ToString()));
                TableGroup groupingGroup = new TableGroup(GetOwnerReport(), Link, tableGroupFragment);
                group = new DesignTableGroup(this, groupingGroup);
            }
            return group;
        }

        /// <summary>
        /// After the base update, the IsEditorVisible change is pushed to each column, to every row
        /// of the header, details and footer, and, for each group, to its header rows, its footer
        /// rows and the group itself.
        /// </summary>
        protected override void UpdateChildEditorStates()
        {
            base.UpdateChildEditorStates();

            PropertyChangedEventArgs isEditorVisibleEventArgs = new PropertyChangedEventArgs(IsEditorVisiblePropertyName);
            foreach (DesignTableColumn column in _columns)
            {
                column.OnNonDesignPropertyChanged(isEditorVisibleEventArgs);
            }

            UpdatePartProperty(_header, isEditorVisibleEventArgs);
            UpdatePartProperty(_details, isEditorVisibleEventArgs);
            UpdatePartProperty(_footer, isEditorVisibleEventArgs);

            foreach (DesignTableGroup group in _groups)
            {
                UpdatePartProperty(group.Header, isEditorVisibleEventArgs);
                UpdatePartProperty(group.Footer, isEditorVisibleEventArgs);
                group.OnNonDesignPropertyChanged(isEditorVisibleEventArgs);
            }
        }

        private void UpdatePartProperty(DesignTablePart tablePart, PropertyChangedEventArgs e)
        {
            foreach (DesignTableRow row in tablePart.TableRows)
            {
                row.OnNonDesignPropertyChanged(e);
            }
        }

        /// <summary>
        /// Numbers the groups 0, 1, 2 and so on in list order. For example, after the first of
        /// three groups is removed, the remaining two get 0 and 1.
        /// </summary>
        private void AssignGroupBrushIndexes()
        {
            int brushIndex = 0;
            foreach (DesignTableGroup group in _groups)
            {
                group.EditorBackgroundBrushIndex = brushIndex++;
            }
        }

        /// <summary>
        /// Walks up DesignParent from the child toward this table. If the walk reaches this table's
        /// Style, the flag becomes false and base handling is skipped. Otherwise base runs, and if
        /// a DesignRSize changed while this table's parent is a DesignReportPart, the parent is
        /// told CanvasWidth for a column size or CanvasHeight for a row size. A null child counts
        /// as non-style. UpdateAllVisuals runs in every case.
        /// </summary>
        protected override void OnChildPropertyChanged(ObservableItem child, String propertyName)
        {
            bool isTableLevelStyleChild = true;
            if (child != null)
            {
                for (ObservableItem item = child; item != null && item != this; item = item.DesignParent)
                {
                    if (item == Style)
                    {
                        isTableLevelStyleChild = false;
                        break;
                    }
                }
            }

            if (isTableLevelStyleChild)
            {
                base.OnChildPropertyChanged(child, propertyName);
                if ((child is DesignRSize && DesignParent is DesignReportPart))
                {
                    if (child.DesignParent is DesignTableColumn)
                    {
                        OnParentPropertyChanged("CanvasWidth");
                    }
                    else if (child.DesignParent is DesignTableRow)
                    {
                        OnParentPropertyChanged("CanvasHeight");
                    }
                }
            }
            UpdateAllVisuals();
        }

        /// <summary>
        /// For DetailDataCollectionName there is no hint while groups exist. Otherwise the hint is
        /// the XML-valid form of DetailDataElementName; failing that, the details row grouping name
        /// when it has group expressions; failing that, "Details". DetailDataElementName uses only
        /// the last two steps. Any other property falls through to base.
        /// </summary>
        public override string SupplyDynamicHintText(string propertyName)
        {
            //Name the DetailDataCollectionName the same as the detail value
            if (propertyName == "DetailDataCollectionName")
            {
                //the name gets set to association name
                if (_groups != null && _groups.Count > 0)
                {
                    return null;
                }

                //The name gets set to detail item name
                if (!string.IsNullOrEmpty(DetailDataElementName))
                {
                    return XmlUtil.MakeValidXmlTag(DetailDataElementName);
                }

                DesignGrouping rowGrouping = _details.RowGrouping;

                if (rowGrouping != null && rowGrouping.GroupExpressions != null && rowGrouping.GroupExpressions.Count > 0)
                {
                    return XmlUtil.MakeValidXmlTag(rowGrouping.Name);
                }

                return "Details";
            }
            if (propertyName == "DetailDataElementName")
            {
                DesignGrouping rowGrouping = _details.RowGrouping;

                if (rowGrouping != null && rowGrouping.GroupExpressions != null && rowGrouping.GroupExpressions.Count > 0)
                {
                    return XmlUtil.MakeValidXmlTag(rowGrouping.Name);
                }

                return "Details";
            }
            return base.SupplyDynamicHintText(propertyName);
        }

        #region Relayouting

        /// <summary>
        /// This applies only to rightward moves (delta &gt; 0) of a table with star columns. Star
        /// widths shrink as Left grows (UpdateStarSizeWidth subtracts Left), so the right edge
        /// checked is CanvasLeft plus the fixed columns only, in canvas units. Other cases use
        /// base.
        /// </summary>
        internal override double AdjustCanvasMoveLeftDelta(double delta)
        {
            if (HasStarSizedColumns && delta > 0)
            {
                VisualDesignItem parent = DesignParent as VisualDesignItem;

                if (parent != null)
                {
                    // FixedColumnsWidth is converted from points to canvas (WPF) units here before
                    // it is added to CanvasLeft.
                    double newCanvasLeftTeoretical = CanvasLeft + RSize.ConvertDouble(FixedColumnsWidth, RSizeUnit.Points, RSizeUnit.WpfUnits);
                    Rect legalBounds = parent.CalculateLegalCanvasBounds();
                    // For example, with an edge at 150, a bound of 200 and a delta of 80, 230
                    // exceeds the bound and the closest legal delta is 50. Both are positive, so
                    // the same-sign branch runs. With an edge of 220 the closest legal delta is
                    // -20, and Math.Min(80, -20) returns -20.
                    if (newCanvasLeftTeoretical + delta > legalBounds.Right)
                    {
                        double closestLegalDelta = legalBounds.Right - newCanvasLeftTeoretical;
                        if (Math.Sign(delta) == Math.Sign(closestLegalDelta))
                        {
                            return RotationHelper.DefineValueClosestToZero(delta, closestLegalDelta);
                        }
                        else
                        {
                            return Math.Min(delta, closestLegalDelta);
                        }
                    }
                }

                // A rightward move that stays within the bound, or a table with no parent to check
                // against, keeps the delta unchanged.
                return delta;
            }

            return base.AdjustCanvasMoveLeftDelta(delta);
        }

        /// <summary>
        /// Every column width and every row height in all parts, including group headers and
        /// footers, is adjusted to the new parent's width and height. A column whose DynamicWidth
        /// is a constant expression has that expression reset to the width's Original text, so the
        /// two stay equal. Base runs last.
        /// </summary>
        internal override void AdjustForNewParent(Rect newParentBounds)
        {
            foreach (DesignTableColumn column in _columns)
            {
                column.Width.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);

                if (column.DynamicWidth.IsConstantExpression())
                {
                    column.DynamicWidth.Expression = column.Width.Original;
                }
            }

            foreach (DesignTableRow row in _header.TableRows)
            {
                row.Height.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
            }

            foreach (DesignTableRow row in _details.TableRows)
            {
                row.Height.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
            }

            foreach (DesignTableRow row in _footer.TableRows)
            {
                row.Height.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
            }

            foreach (DesignTableGroup group in _groups)
            {
                foreach (DesignTableRow row in group.Header.TableRows)
                {
                    row.Height.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
                }

                foreach (DesignTableRow row in group.Footer.TableRows)
                {
                    row.Height.AdjustForNewParent(0, newParentBounds.Width, newParentBounds.Height);
                }
            }

            //Reload the basic properties also from the desinger core to take effect!
            base.AdjustForNewParent(newParentBounds);
        }

        /// <summary>
        /// Star sizing is recomputed after the base refresh, because the base refresh may change
        /// Left or the parent width.
        /// </summary>
        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            UpdateStarSizeWidth();
        }

        /// <summary>
        /// For each row in VisualChildren (header, details and footer rows), walks the cells left
        /// to right, mapping each cell to the columns it spans. A cell needs the larger of its
        /// spanned columns' minimum widths and its first item's minimum width. The result is the
        /// widest row. For example, spans of 2 and 1 over column minimums 10, 20 and 30, with a
        /// first item needing 50, give 50 + 30 = 80.
        /// </summary>
        internal override double MinimumWidthWithChildren()
        {
            double minWidth = 0;
            foreach (VisualDesignItem visualChild in VisualChildren)
            {
                DesignTableRow tableRow = visualChild as DesignTableRow;
                if (tableRow != null)
                {
                    double tableRowWidth = 0.0;
                    int currentColumn = 0;
                    for (int iCell = 0; iCell < tableRow.DesignTableCells.Count; iCell++)
                    {
                        DesignTableCell cell = tableRow.DesignTableCells[iCell];
                        double cellWith = 0;
                        for (int iColumn = currentColumn; iColumn < currentColumn + cell.ColumnSpan; iColumn++)
                        {
                            cellWith += Columns[iColumn].Width.MinimumLayoutValue;
                        }
                        currentColumn += cell.ColumnSpan;
                        if (cell.DesignItems.Count > 0)
                        {
                            LayoutDesignItem item = cell.DesignItems[0];
                            cellWith = Math.Max(cellWith, item.MinimumWidthWithChildren());
                        }
                        tableRowWidth += cellWith;
                    }
                    minWidth = Math.Max(minWidth, tableRowWidth);
                }
            }
            return minWidth;
        }

        /// <summary>
        /// Sums row heights, using MinimumHeightRequired for relative heights and LayoutValue
        /// otherwise. Table-level rows come straight from VisualChildren, and each group
        /// contributes the rows found in its own VisualChildren.
        /// </summary>
        internal override double MinimumHeightWithChildren()
        {
            double minHeight = 0;

            foreach (VisualDesignItem visualChild in VisualChildren)
            {
                DesignTableRow visualRow = visualChild as DesignTableRow;

                if (visualRow != null)
                {
                    //We create the table-rows first so we can start adding the children

                    if (visualRow.Height.IsRelative)
                    {
                        minHeight += visualRow.MinimumHeightRequired;
                    }
                    else
                    {
                        minHeight += visualRow.Height.LayoutValue;
                    }
                }
                else if (visualChild is DesignTableGroup)
                {
                    foreach (VisualDesignItem child in ((DesignTableGroup)visualChild).VisualChildren)
                    {
                        DesignTableRow row = child as DesignTableRow;
                        if (row != null)
                        {
                            if (row.Height.IsRelative)
                            {
                                minHeight += row.MinimumHeightRequired;
                            }
                            else
                            {
                                minHeight += row.Height.LayoutValue;
                            }
                        }
                    }
                }
            }

            return minHeight;
        }

        #endregion

        /// <summary>
        /// Top-to-bottom order: columns, header rows, group header rows from the first group on,
        /// details rows, group footer rows from the last group back, footer rows, then the group
        /// objects themselves.
        /// </summary>
        public override List<VisualDesignItem> EnumerateVisualChildren()
        {
            List<VisualDesignItem> visualChildren = new List<VisualDesignItem>();

            foreach (DesignTableColumn column in _columns)
            {
                visualChildren.Add(column);
            }

            foreach (DesignTableRow headerTableRow in _header.TableRows)
            {
                visualChildren.Add(headerTableRow);
            }

            foreach (DesignTableGroup group in _groups)
            {
                if (group.Header.TableRows.Count > 0)
                {
                    visualChildren.AddRange(group.Header.TableRows);
                }
            }

            foreach (DesignTableRow detailsTableRow in _details.TableRows)
            {
                visualChildren.Add(detailsTableRow);
            }

            for (int groupIndex = _groups.Count - 1; groupIndex >= 0; groupIndex--)
            {
                if (_groups[groupIndex].Footer.TableRows.Count > 0)
                {
                    visualChildren.AddRange(_groups[groupIndex].Footer.TableRows);
                }
            }

            foreach (DesignTableRow footerTableRow in _footer.TableRows)
            {
                visualChildren.Add(footerTableRow);
            }

            foreach (DesignTableGroup group in _groups)
            {
                visualChildren.Add(group);
            }

            return visualChildren;
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            // We don't include columns, headers and footers, because they affect layout but don't really represent the data
            // flow. Changing the structure of them isn't evident, especially when the cell items change, but not the cells. Additionally
            // we want to avoid unnecessary work when dealing with multiple groups. However, we do wish to include rowgroupings,
            // sorting, and pre-calculations, because they do represent structural changes.

            List<BaseDesignItem> comparisonChildren = base.GetComparisonChildren();

            // The populated details row grouping goes in first, then the populated sorts, all at
            // the front of the base list in that order.
            int insertIndex = 0;
            if (_details.RowGrouping.IsPopulated)
            {
                comparisonChildren.Insert(insertIndex++, _details.RowGrouping);
            }

            foreach (DesignSortBy sort in _details.Sorting)
            {
                if (sort.IsPopulated)
                {
                    comparisonChildren.Insert(insertIndex++, sort);
                }
            }

            // Skips past any filters and precalculated values that follow, so the before-details
            // precalculated values land after them. For example, base [Filter, X] with a grouping
            // and one sort becomes [Grouping, Sort, Filter, Precalc, X].
            for (; insertIndex < comparisonChildren.Count && 
                   (comparisonChildren[insertIndex] is DesignFilter || comparisonChildren[insertIndex] is DesignPrecalculatedValue); insertIndex++)
            {

            }

            foreach (DesignPrecalculatedValue preCalc in _details.BeforeDetailsPrecalcValues)
            {
                if (preCalc.IsPopulated)
                {
                    comparisonChildren.Insert(insertIndex++, preCalc);
                }
            }
            
            return comparisonChildren;
        }

        /// <summary>
        /// For DetailDataElementOutput only Auto and Output are offered. The check compares against
        /// this table's own expression instance, so other expressions of the same enum type go to
        /// base.
        /// </summary>
        internal override bool TryGetValidEnumValues(Type enumType, DesignExpression expression, out List<object> validValues)
        {
            if (expression == DetailDataElementOutput && enumType == typeof(DataElementOutputEnum))
            {
                validValues = new List<object> { DataElementOutputEnum.Auto, DataElementOutputEnum.Output };
                    
                return true;
            }
            return base.TryGetValidEnumValues(enumType, expression, out validValues);
        }

        #region  Private functions

        /// <summary>
        /// The available width is the parent width minus Left in points. Fixed columns add their
        /// points, and star columns add their magnitudes. The remainder, floored at 0, is divided
        /// by the star total to give the width of one star unit. For example, parent 500, Left 20,
        /// fixed 100 and stars 1* + 2* give (480 - 100) / 3 ≈ 126.67 per unit.
        /// </summary>
        void UpdateStarSizeWidth()
        {
            double parentWidth = _rdlTable.TableColumns.GetParentWidth() - Left.Points;
            _fixedColumnsWidth = 0;
            _hasStarSizedColumns = false;
            double starSizedCount = 0;
            foreach (DesignTableColumn column in _columns)
            {
                if (column.Width.IsStarSize)
                {
                    _hasStarSizedColumns = true;
                    starSizedCount += column.Width.StarSizeMagnitude;
                }
                else
                {
                    _fixedColumnsWidth += column.Width.Points;
                }
            }

            // Reset first, so a table without star columns (or with a zero star total) ends up
            // with 0.
            _rdlTable.StarSizingWidth = 0.0;
            if (_hasStarSizedColumns && starSizedCount > 0.0)
            {
                parentWidth = Math.Max(parentWidth - _fixedColumnsWidth, 0.0);
                _rdlTable.StarSizingWidth = parentWidth / starSizedCount;
            }
        }

        /// <summary>
        /// Only layout-value changes of Left matter, and only when star columns exist, because only
        /// then does the star width depend on Left.
        /// </summary>
        private void OnLeftPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (HasStarSizedColumns && e.PropertyName == "LayoutValue")
            {
                OnLayoutChanged();
            }
        }

        #endregion

        /// <summary>
        /// Indicates what is the minimum allowed width of a cell (or cells) at a specified column in a part of the table
        /// (e.g. the header, the details, or one of the group headers or footers).
        /// 
        /// Calculated minimum width includes all of the occupying cells. E.g. when a textbox is placed to a cell with a col-span 2 after the header label, then
        /// the cell width will be calculated for those 2 cells, and this method will return the width for the second column of the span.
        /// </summary>
        /// <param name="tablePart">Table header, details, or a group header or footer.</param>
        /// <param name="logicalColumnIndex">Index of column for which we try to calculate if there is enough space in the part rows</param>
        /// <returns>Point value for the minimum allowed width.</returns>
        public double MinimumTablePartWidth(DesignTablePart tablePart, int logicalColumnIndex)
        {
            double minPartWidth = 0.0;

            foreach (DesignTableRow row in tablePart.TableRows)
            {
                // cell index can be different than the column index because of the col-spans.
                int cellIndex;
                // The returned cell is the one covering the logical column, and cellIndex receives
                // its position in the row.
                DesignTableCell modifiedCell = row.GetCellFromLogicalColumn(logicalColumnIndex, out cellIndex);

                // First, calculate the maximum width without this candidate column (any number of hidden columns can fit into space).
                double columnsWidthWithoutCandidate = 0.0;
                int till = cellIndex + modifiedCell.ColumnSpan;
                for (int iColumn = cellIndex; iColumn < till; iColumn++)
                {
                    if (iColumn != logicalColumnIndex)
                    {
                        columnsWidthWithoutCandidate += _columns[iColumn].Width.LayoutValue;
                    }
                }

                // Then loop all design items in modified cell (typically only 0 or 1 design items)
                double minAllowableTotalSpace = 0.0; // this will include all occupying cells.
                foreach (VisualDesignItem item in modifiedCell.DesignItems)
                {
                    foreach (VisualDesignItem child in item.VisualChildren)
                    {
                        LayoutDesignItem itemChild = child as LayoutDesignItem;
                        if (itemChild != null)
                        {
                            // Each child needs its minimum Left plus its minimum Width. For
                            // example, a child with minimum Left 5 and minimum Width 40 needs 45.
                            minAllowableTotalSpace = Math.Max(minAllowableTotalSpace, itemChild.Left.MinimumLayoutValue + itemChild.Width.MinimumLayoutValue);
                        }
                    }
                }

                // the space difference between merged columns and the cell items.
                double candidateColumnMinimumWidth = minAllowableTotalSpace - columnsWidthWithoutCandidate;

                // The candidate can be negative when the other spanned columns already give enough
                // room, and the 0.0 start keeps the result at zero or above. For example, needing
                // 45 with 30 elsewhere leaves 15 for this column.
                minPartWidth = Math.Max(minPartWidth, candidateColumnMinimumWidth);
            }

            return minPartWidth;
        }
    }
}
