namespace LormeNix.Reporting.DesignerModel.Facade
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Xml;

    using Attributes;

    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.DesignerModel.Search;
    using LormeNix.Reporting.ReportEngine.Core;

    /// <summary>
    /// Represents the design information for a single table group definition.
    /// </summary>
    public class DesignTableGroup : VisualDesignItem
    {
        private TableGroup _rdlTableGroup;
        private DesignGrouping _grouping;
        private DesignSorting _sorting;
        private DesignHeader _header;
        private DesignFooter _footer;
        private DesignVisibility _visibility;
        /// <summary>
        /// -1 means no editor background has been assigned yet.
        /// </summary>
        private int _editorBackgroundBrushIndex = -1;

        /// <summary>
        /// As with columns, each absent RDL part is created before its wrapper is built, so none of
        /// the wrappers ever wraps null.
        /// </summary>
        internal DesignTableGroup(BaseDesignItem parent, TableGroup rdlTableGroup)
            : base(parent, rdlTableGroup)
        {
            UsesEditor = true;
            _rdlTableGroup = rdlTableGroup;
            if (_rdlTableGroup.Grouping == null)
            {
                _rdlTableGroup.Grouping = CreateRDLGrouping();
            }

            _grouping = new DesignGrouping(this, _rdlTableGroup.Grouping);

            if (_rdlTableGroup.Sorting == null)
            {
                _rdlTableGroup.Sorting = CreateRDLSorting();
            }

            _sorting = new DesignSorting(this, _rdlTableGroup.Sorting);

            if (_rdlTableGroup.Header == null)
            {
                _rdlTableGroup.Header = CreateRDLHeader();
            }

            _header = new DesignHeader(this, _rdlTableGroup.Header);

            if (_rdlTableGroup.Footer == null)
            {
                _rdlTableGroup.Footer = CreateRDLFooter();
            }

            _footer = new DesignFooter(this, _rdlTableGroup.Footer);

            if (_rdlTableGroup.Visibility == null)
            {
                _rdlTableGroup.Visibility = CreateRDLVisibility();
            }

            _visibility = new DesignVisibility(this, _rdlTableGroup.Visibility);
        }

        /// <summary>
        /// Gets the left offset of the table group.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                double pageOffsetLeft = this.CalculateParentOffsetLeft();
                return pageOffsetLeft;
            }

            set { }
        }

        /// <summary>
        /// Gets the top offset of the table group.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                // The group's top sits below the table header and the headers of every earlier
                // group; nested groups stack their headers in list order.
                double pageOffsetTop = 0.0;
                ObservableItem table;
                if (TryFindAncestor(typeof(DesignTable), out table))
                {
                    DesignTable designTable = table as DesignTable;
                    pageOffsetTop = designTable.CanvasTop;
                    pageOffsetTop += designTable.Header.CanvasHeight;

                    int index = designTable.Groups.IndexOf(this);
                    for (int i = 0; i < index; i++)
                    {
                        pageOffsetTop += designTable.Groups[i].Header.CanvasHeight;
                    }
                }

                return pageOffsetTop;
            }

            set { }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get { return (DesignParent as DesignTable).CanvasWidth; }

            set { }
        }

        /// <summary>
        /// Gets the total height of the table group, including header/footer row grouping, inner group.
        /// and the details row.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                // The height covers the details rows plus the header and footer of this group and
                // of every later, inner group. It is only the details height if the group is not
                // in the list.
                double height = 0.0;
                ObservableItem table;
                if (TryFindAncestor(typeof(DesignTable), out table))
                {
                    DesignTable designTable = table as DesignTable;
                    height = designTable.Details.CanvasHeight;

                    int startIndex = designTable.Groups.IndexOf(this);
                    int count = designTable.Groups.Count;
                    if (startIndex >= 0)
                    {
                        for (int i = startIndex; i < count; i++)
                        {
                            DesignTableGroup group = designTable.Groups[i];
                            height += group.Header.CanvasHeight;
                            height += group.Footer.CanvasHeight;
                        }
                    }
                }

                return height;
            }

            set { }
        }

        /// <summary>
        /// Gets and sets the index of the editor background to use with this report item.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public int EditorBackgroundBrushIndex
        {
            get
            {
                return _editorBackgroundBrushIndex;
            }

            set
            {
                // Setting the same index again does nothing, which avoids repeated notifications
                // and propagation to the rows.
                if (value != _editorBackgroundBrushIndex)
                {
                    _editorBackgroundBrushIndex = value;
                    OnNonDesignPropertyChanged("EditorBackgroundBrushIndex");

                    // propagate the change to the contents of this group
                    this.PropagateBrushIndexToRows();
                }
            }
        }

        /// <summary>
        /// Returns the visual children.
        /// </summary>
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // When the group has no header or footer rows, the base children are returned
                // instead of an empty list.
                if (Header.TableRows.Count > 0 || Footer.TableRows.Count > 0)
                {
                    List<VisualDesignItem> result = new List<VisualDesignItem>();

                    // Add this group's header rows
                    foreach (DesignTableRow row in Header.TableRows)
                    {
                        result.Add(row);
                    }

                    // Add this group's footer rows
                    foreach (DesignTableRow row in Footer.TableRows)
                    {
                        result.Add(row);
                    }

                    return result;
                }

                return base.VisualChildren;
            }
        }

        /// <summary>
        /// Gets a string identifier describing the table group.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return _rdlTableGroup.Grouping.Name.Nm; }
        }

        /// <summary>
        /// Gets the grouping definition.
        /// </summary>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignTableGroup_Description_Grouping")]
        [Expandable(ExpansionMode.VisibleAndExpanded)]
        [Priority(9)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.ExpandedOnly)]
        public DesignGrouping Grouping
        {
            get { return _grouping; }
        }

        /// <summary>
        /// Gets the sorting definition for elements within the grouping.
        /// </summary>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignTableGroup_Description_Sorting")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(10)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignSortBy> Sorting
        {
            get { return _sorting; }
        }

        /// <summary>
        /// Gets the header rows for this table group.
        /// </summary>
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignHeader Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Gets the footer rows for this table group.
        /// </summary>
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignFooter Footer
        {
            get { return _footer; }
        }

        /// <summary>
        /// Gets the design visibility settings.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignVisibility Visibility
        {
            get { return _visibility; }
        }

        /// <summary>
        /// Internal initializer for derived classes that are not fully populated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get { return _grouping.IsPopulated; }
        }

        /// <summary>
        /// Gets whether the table group can be moved horizontally.
        /// </summary>
        public override bool CanMoveX
        {
            get
            {
                DesignTable designTable = DesignParent as DesignTable;
                return designTable != null && designTable.CanMoveX;
            }
        }

        /// <summary>
        /// Gets whether the table group can be moved vertically.
        /// </summary>
        public override bool CanMoveY
        {
            get
            {
                DesignTable designTable = DesignParent as DesignTable;
                return designTable != null && designTable.CanMoveY;
            }
        }

        /// <summary>
        /// Gets whether the table group can be resized.
        /// </summary>
        public override bool CanResize
        {
            get { return false; }
        }

        /// <summary>
        /// Handle conversion of the design item to RDL element information.
        /// </summary>
        /// <param name="writer">Primary container used to write XML.</param>
        internal override void ToXml(XmlWriter writer)
        {
            // Children are written in a fixed order: Grouping, Sorting, Header, Footer,
            // Visibility.
            writer.WriteStartElement("TableGroup");
            _grouping.ToXml(writer);
            _sorting.ToXml(writer);
            RdlPersistenceHelper.Serialize(writer, _header);
            RdlPersistenceHelper.Serialize(writer, _footer);
            RdlPersistenceHelper.Serialize(writer, _visibility);
            writer.WriteEndElement();
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            if (Grouping.IsPopulated)
            {
                Grouping.PerformSearch(this, "Grouping", searcher);
            }

            foreach (DesignSortBy sortBy in Sorting)
            {
                searcher.Search(this, "Sorting", sortBy.SortExpression);
            }

            Header.PerformSearch(searcher);
            Footer.PerformSearch(searcher);
            searcher.Search(this, "Hidden", Visibility.Hidden);

            base.PerformSearch(searcher);
        }

        /// <summary>
        /// Deletes this table group.
        /// </summary>
        public override void Delete()
        {
            DesignTable designTable = DesignParent as DesignTable;
            // Deleting a group that is no longer in the table does nothing at all.
            int index = designTable.Groups.IndexOf(this);
            if (index >= 0)
            {
                designTable.Groups.RemoveAt(index);
                base.Delete();
                designTable.OnLayoutChanged();

                // The group's rows are deleted after the group leaves the table, and its name is
                // then removed from the report's grouping names and aggregate scopes so later
                // expressions no longer resolve to it.
                foreach (DesignTableRow row in _header.TableRows)
                {
                    row.InternalDelete();
                }

                foreach (DesignTableRow row in _footer.TableRows)
                {
                    row.InternalDelete();
                }

                // Manipulate the aggregate scope dictionary directly for this specific grouping scenario.
                DesignReport report = GetDesignReport();
                if (report != null)
                {
                    report.DesignGroupingNames.Remove(_grouping.Name);
                    report.RemoveAggregateScope(_grouping.Name);
                }

                designTable.OnNonDesignPropertyChanged("VisualChildren");
                designTable.OnPropertyChanged("DetailDataElementName");
            }
        }

        /// <summary>
        /// Overridden to enumerate the children of this table group.
        /// </summary>
        /// <returns>Reference to the child visual items in this report item.</returns>
        public override List<VisualDesignItem> EnumerateVisualChildren()
        {
            // Table group does not have any children.
            return EmptyChildList;
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> children = new List<BaseDesignItem>() { Grouping };
            children.AddRange(Sorting);
            children.AddRange(base.GetComparisonChildren());
            return children;
        }

        public void UpdateGroupExpressions(DesignGrouping newDesignGrouping)
        {
            // The old name is captured before replacing the grouping, so the report can move its
            // aggregate scope to the new grouping. The RDL element is relinked to the new
            // grouping's link.
            string originalName = _grouping.Name;
            _grouping = newDesignGrouping;
            _rdlTableGroup.Grouping = _grouping.Link as Grouping;

            GetDesignReport().ReplaceAggregateScope(originalName, _grouping);
            OnPropertyChanged("Grouping");
            OnNonDesignPropertyChanged("DesignName");
        }

        public void UpdateSorting(ICollection<DesignSortBy> newSortings)
        {
            // The old sort items are cleared and a fresh RDL Sorting plus a new design wrapper
            // replace them. Anything holding the previous Sorting collection sees the cleared,
            // stale object.
            _rdlTableGroup.Sorting.Items.Clear();

            // Update collection within RDL.
            System.Xml.XmlNode newSortCollection = CreateRDLCollection("Sorting", newSortings);
            Sorting rdlSortings = new Sorting(GetOwnerReport(), this.Link, newSortCollection);
            _rdlTableGroup.Sorting = rdlSortings;

            // Update DesignItem with new Sorting element.
            _sorting = new DesignSorting(this, rdlSortings);
            OnPropertyChanged("Sorting");
        }

        /// <summary>
        /// Propagates the <see cref="EditorBackgroundBrushIndex"/> property to all members
        /// of the group.
        /// </summary>
        private void PropagateBrushIndexToRows()
        {
            foreach (DesignTableRow header in _header.TableRows)
            {
                header.EditorBackgroundBrushIndex = this.EditorBackgroundBrushIndex;
            }

            foreach (DesignTableRow footer in _footer.TableRows)
            {
                footer.EditorBackgroundBrushIndex = this.EditorBackgroundBrushIndex;
            }
        }

        public override void SetNamedProperty(string name, object value)
        {
            // Grouping and Sorting raise an extra non-design change notification here; other names
            // leave notification to the base class.
            bool firePropertyChanged = true;

            switch (name)
            {
                case "Grouping":
                    UpdateGroupExpressions(value as DesignGrouping);
                    break;

                case "Sorting":
                    UpdateSorting(value as ICollection<DesignSortBy>);
                    break;

                default:
                    base.SetNamedProperty(name, value);
                    firePropertyChanged = false;
                    break;
            }

            if (firePropertyChanged)
            {
                OnNonDesignPropertyChanged(name);
            }
        }
    }
}
