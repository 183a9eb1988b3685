namespace LormeNix.Reporting.DesignerModel.Facade
{
    #region Namespace references

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.Xml;
    using System.Globalization;
    using LormeNix.Reporting.DesignerModel.Attributes;
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.DesignerModel.Helpers;
    using ReportEngine.Core;
    using LormeNix.Reporting.Resources;
    #endregion

    /// <summary>
    /// A design time approximation of a RDL matrix column grouping data item.
    /// </summary>
    public class DesignDynamicColumns : BaseDesignItem
    {
        #region "variable declarations"

        /// <summary>
        /// The RDL matrix column grouping item.
        /// </summary>
        private DynamicColumns _rdlDynamicColumns;

        /// <summary>
        /// The RDL matrix column grouping's grouping.
        /// </summary>
        private DesignGrouping _grouping;

        /// <summary>
        /// The RDL matrix column grouping's sorting.
        /// </summary>
        private DesignSorting _sorting;

        /// <summary>
        /// The RDL matrix column grouping's sub-total.
        /// </summary>
        private DesignSubtotal _subtotal;
        
        /// <summary>
        /// A design time wrapper around a collection of design items.
        /// </summary>
        private DesignItems _designItems;
        
        /// <summary>
        /// The design time approximation of a RDL matrix column grouping visibility collection.
        /// </summary>
        private DesignVisibility _visibility;


        /// <summary>
        /// Whether the sub-total item is visible.
        /// </summary>
        private bool _isSubtotalVisible;

        #endregion
        #region "constructors"

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignDynamicColumns"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="rdlDynamicColumns">The RDL matrix column grouping.</param>
        internal DesignDynamicColumns(BaseDesignItem parent, DynamicColumns rdlDynamicColumns)
            : base(parent, rdlDynamicColumns)
        {
            // Each missing part of the RDL grouping is created before its wrapper is built, so
            // none of the design fields is null after construction and getters need no null
            // checks.
            _rdlDynamicColumns = rdlDynamicColumns;
            if (_rdlDynamicColumns.Grouping == null)
                _rdlDynamicColumns.Grouping = CreateRDLGrouping();

            _grouping = new DesignGrouping(this, _rdlDynamicColumns.Grouping);

            if (_rdlDynamicColumns.Sorting == null)
                _rdlDynamicColumns.Sorting = CreateRDLSorting();

            _sorting = new DesignSorting(this, _rdlDynamicColumns.Sorting);

            // Subtotal visibility is taken from whether the RDL already had a subtotal. A hidden
            // one is still created so the toggle can show it later without rebuilding; ToXml drops
            // it while hidden.
            if (_rdlDynamicColumns.Subtotal == null)
            {
                _isSubtotalVisible = false;
                _rdlDynamicColumns.Subtotal = CreateRDLSubTotal();
            }
            else
            {
                _isSubtotalVisible = true;    
            }

            _subtotal = new DesignSubtotal(this, _rdlDynamicColumns.Subtotal);

            if (_rdlDynamicColumns.ReportItems == null)
                _rdlDynamicColumns.ReportItems = CreateRDLReportItems();

            _designItems = new DesignItems(this, _rdlDynamicColumns.ReportItems);
                
            if (_rdlDynamicColumns.Visibility == null)
                _rdlDynamicColumns.Visibility = CreateRDLVisibility();

            _visibility = new DesignVisibility(this, _rdlDynamicColumns.Visibility);
        }

        #endregion

        #region "public properties"

        /// <summary>
        /// Gets or sets the matrix column grouping's grouping.
        /// </summary>
        /// <value>The grouping.</value>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDynamicColumns_Description_Grouping")]
        [Expandable(ExpansionMode.VisibleAndExpanded)]
        [Priority(9)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.ExpandedOnly)]
        public DesignGrouping Grouping
        {
            get
            {
                return _grouping;
            }

            set
            {
                if (!ReferenceEquals(_grouping, value))
                {
                    _grouping = value;
                    OnPropertyChanged("Grouping");
                }
            }
        }

        /// <summary>
        /// Gets the matrix column grouping's sorting.
        /// </summary>
        /// <value>The sorting.</value>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDynamicColumns_Description_Sorting")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(10)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignSortBy> Sorting
        {
            get
            {
                return _sorting;
            }
        }

        /// <summary>
        /// Gets or sets the matrix column grouping's sub-total.
        /// </summary>
        /// <value>The sub-total.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignSubtotal Subtotal
        {
            get
            {
                return _subtotal;
            }

            set
            {
                if (!ReferenceEquals(_subtotal, value))
                {
                    _subtotal = value;
                    OnPropertyChanged("Subtotal");
                }
            }
        }

        /// <summary>
        /// Gets or sets a design time wrapper around a collection of design items.
        /// </summary>
        /// <value>The design items.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get
            {
                return _designItems;
            }

            set
            {
                if (!ReferenceEquals(_designItems, value))
                {
                    _designItems = value;
                    OnPropertyChanged("DesignItems");
                }
            }
        }

        /// <summary>
        /// Gets or sets the design time approximation of a RDL matrix column grouping visibility collection.
        /// </summary>
        /// <value>The visibility.</value>
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignVisibility Visibility
        {
            get
            {
                return _visibility;
            }

            set
            {
                if (!ReferenceEquals(_visibility, value))
                {
                    _visibility = value;
                    OnPropertyChanged("Visibility");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the sub-total for the dynamic columns item is visible.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignDynamicColumns_Description_IsSubtotalVisible")]
        [Priority(10)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public bool IsSubtotalVisible
        {
            get
            {
                return _isSubtotalVisible;
            }
            set
            {
                if (_isSubtotalVisible != value)
                {
                    // The flag and its notification change even when no matrix or column grouping
                    // ancestor is found, in which case the layout and name updates below are
                    // skipped and the two fall out of step until the next toggle.
                    _isSubtotalVisible = value;
                    OnPropertyChanged("IsSubtotalVisible");
                    DesignMatrix designMatrix;
                    DesignColumnGrouping designColumnGrouping;
                    if (this.TryFindAncestor(out designMatrix) && TryFindAncestor(out designColumnGrouping))
                    {
                        //we can only do this if the right visuals exist
                        DesignReport report = designMatrix.GetDesignReport();

                        if (_isSubtotalVisible)
                        {
                            // Showing again after a hide reuses the existing subtotal items; each
                            // must reclaim a unique name in the report's name registry.
                            if (_subtotal.DesignItems.Count > 0)
                            {
                                foreach (LayoutDesignItem item in _subtotal.DesignItems)
                                {
                                    LayoutDesignItem temp = report.DesignItemNames.Find(item.Name);
                                    // A different item or none is registered under this name, so
                                    // the item is given a fresh unique name and then registered.
                                    if (!ReferenceEquals(temp, item))
                                    {
                                        //the name has changed and we need to update the collection
                                        item.Name = report.DesignItemNames.GenerateNameNoIndex(item.Name, false);
                                        
                                        // Forces registration of the renamed item in the check
                                        // below.
                                        temp = null; //to allow the next IF to trigger
                                    }

                                    if (temp == null)
                                        report.DesignItemNames.Add(item);
                                }
                            }
                            else
                            {
                                // First show with no items: a single textbox with an empty Value
                                // is created under a generated unique name based on the resource
                                // default, e.g. a default of "Subtotal" that is taken would yield
                                // a suffixed variant.
                                string itemName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignSubtotal_DefaultName");
                                string autoName = report.DesignItemNames.GenerateName(itemName, false);
                                Textbox link = new Textbox(GetOwnerReport(), _subtotal.Link, ObservableItem.CreateRDLFragment(string.Format(CultureInfo.CurrentCulture, "<Textbox Name=\"{0}\">\r\n   <Value/>\r\n</Textbox>", autoName)));

                                DesignTextbox item = new DesignTextbox(_subtotal, link);
                                
                                _subtotal.DesignItems.Add(item);
                            }
                            // The subtotal is announced as a new visual child before the size
                            // change is processed, so layout sees it when recomputing.
                            List<VisualDesignItem> newItems = new List<VisualDesignItem>();
                            newItems.Add(_subtotal);
                            designColumnGrouping.OnVisualItemsAdded(newItems);
                            designColumnGrouping.OnNonDesignPropertyChanged("VisualChildren");
                            // The last argument is false for columns; the row version passes true.
                            designMatrix.ProcessSizeChange(DesignMatrix.Component.Subtotal, -1, false);
                        }
                        else
                        {
                            // Hiding deletes the subtotal's visuals, but the _subtotal wrapper and
                            // its RDL node are kept for a later show.
                            _subtotal.Delete();
                            designColumnGrouping.OnNonDesignPropertyChanged("VisualChildren");
                            designMatrix.ProcessSizeChange(DesignMatrix.Component.Subtotal, -1, false);
                        }
                    }
                    
                }
            }
        }

        #endregion

        #region "internal properties"

        /// <summary>
        /// Determines whether this instance is populated with non default values.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is populated; otherwise, <c>false</c>.
        /// </value>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                return (_designItems.IsPopulated && _grouping.IsPopulated);
            }
        }

        #endregion
        #region "public methods"

        /// <summary>
        /// Updates the matrix column grouping's grouping.
        /// </summary>
        /// <param name="grouping">The grouping to use.</param>
        public void UpdateGrouping(DesignGrouping grouping)
        {
            // A null grouping throws here; a grouping whose Link is not an RDL Grouping is ignored
            // without notice.
            Grouping rdlGrouping = grouping.Link as Grouping;
            if (rdlGrouping != null)
            {
                string priorName = _grouping.Name;

                // The new RDL grouping replaces the old one in the definition, and a new wrapper
                // is built around it.
                _rdlDynamicColumns.Grouping = rdlGrouping;
                _grouping = new DesignGrouping(this, rdlGrouping);

                // Aggregates scoped by the old group name are pointed at the new grouping; the
                // prior name must be read before _grouping is replaced.
                GetDesignReport().ReplaceAggregateScope(priorName, _grouping);
                OnPropertyChanged("Grouping");
            }
        }

        /// <summary>
        /// Updates the sorts.
        /// </summary>
        /// <param name="sortCriteria">The sort criteria to use.</param>
        internal void UpdateSorts(ICollection<DesignSortBy> sortCriteria)
        {
            // The sort list is rebuilt as a fresh RDL Sorting node, replacing the old one rather
            // than editing it.
            XmlNode node = CreateRDLCollection("Sorting", sortCriteria);
            var rdlSorting = new Sorting(GetOwnerReport(), this.Link, node);
            _rdlDynamicColumns.Sorting = rdlSorting;
            _sorting = new DesignSorting(this, rdlSorting);
            OnPropertyChanged("Sorting");
        }

        /// <summary>
        /// Persists the item to XML.
        /// </summary>
        /// <param name="writer">The persistence writer.</param>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DynamicColumns");
            _grouping.ToXml(writer);
            _sorting.ToXml(writer);
            // A hidden subtotal is omitted from the output even though its RDL node still exists
            // in memory.
            if (_isSubtotalVisible)
            {
                RdlPersistenceHelper.Serialize(writer, _subtotal);
            }
            
            // In the columns element, Visibility is written before ReportItems; the rows version
            // writes them in the opposite order.
            RdlPersistenceHelper.Serialize(writer, _visibility);
            RdlPersistenceHelper.Serialize(writer, _designItems);
            writer.WriteEndElement();
        }

        #endregion

        #region "overrides"

        /// <summary>
        /// Gets the name of the XML node.
        /// </summary>
        /// <value>The name of the XML node.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("XmlNodeName_DynamicColumns");
            }
        }

        /// <summary>
        /// Sets a named property.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>When overridden in a derived class, this allows for a simplified method of setting properties, which can be useful when doing bulk property updates.</remarks>
        public override void SetNamedProperty(string name, object value)
        {
            // Only the two properties handled here raise an extra non-design notification; others
            // rely on the base implementation.
            bool notify = true;
            switch (name)
            {
                case "Grouping":
                    UpdateGrouping(value as DesignGrouping);
                    break;

                case "Sorting":
                    UpdateSorts(value as ICollection<DesignSortBy>);
                    break;

                // Unknown names fall through to the base class, which handles its own
                // notification.
                default:
                    base.SetNamedProperty(name, value);
                    notify = false;
                    break;
            }

            if (notify)
                OnNonDesignPropertyChanged(name);
        }

        #endregion
    }
}
