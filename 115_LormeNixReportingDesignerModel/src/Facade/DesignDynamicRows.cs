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
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.Resources;

    #endregion

    /// <summary>
    /// A design time approximation of a RDL matrix row grouping data item.
    /// </summary>
    public class DesignDynamicRows : BaseDesignItem
    {
        #region "variable declarations"

        /// <summary>
        /// The RDL matrix row grouping item.
        /// </summary>
        private DynamicRows _rdlDynamicRows;

        /// <summary>
        /// The RDL matrix row grouping's grouping.
        /// </summary>
        private DesignGrouping _grouping;

        /// <summary>
        /// The RDL matrix row grouping's sorting.
        /// </summary>
        private DesignSorting _sorting;

        /// <summary>
        /// The RDL matrix row grouping's sub-total.
        /// </summary>
        private DesignSubtotal _subtotal;
        
        /// <summary>
        /// A design time wrapper around a collection of design items.
        /// </summary>
        private DesignItems _designItems;
        
        /// <summary>
        /// The design time approximation of a RDL matrix row grouping visibility collection.
        /// </summary>
        private DesignVisibility _visibility;

        /// <summary>
        /// Whether the sub-total is visible.
        /// </summary>
        private bool _isSubtotalVisible;

        #endregion

        #region "constructors"
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignDynamicRows"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="rdlDynamicRows">The RDL matrix row grouping.</param>
        internal DesignDynamicRows(BaseDesignItem parent, DynamicRows rdlDynamicRows)
            : base(parent, rdlDynamicRows)
        {
            // As with columns, every missing part is created before wrapping so no design field is
            // null afterwards and the RDL definition is filled in.
            _rdlDynamicRows = rdlDynamicRows;

            if (_rdlDynamicRows.Grouping == null)
                _rdlDynamicRows.Grouping = CreateRDLGrouping();

            _grouping = new DesignGrouping(this, _rdlDynamicRows.Grouping);

            if (_rdlDynamicRows.Sorting == null)
                _rdlDynamicRows.Sorting = CreateRDLSorting();

            _sorting = new DesignSorting(this, _rdlDynamicRows.Sorting);

            // A subtotal is created even when absent so it can be shown later; the flag records
            // whether it existed and ToXml respects it.
            if (_rdlDynamicRows.Subtotal == null)
            {
                _isSubtotalVisible = false;
                _rdlDynamicRows.Subtotal = CreateRDLSubTotal();
            }
            else
            {
                _isSubtotalVisible = true;
            }

            _subtotal = new DesignSubtotal(this, _rdlDynamicRows.Subtotal);

            if (_rdlDynamicRows.ReportItems == null)
                _rdlDynamicRows.ReportItems = CreateRDLReportItems();

            _designItems = new DesignItems(this, _rdlDynamicRows.ReportItems);

            if (_rdlDynamicRows.Visibility == null)
                _rdlDynamicRows.Visibility = CreateRDLVisibility();

            _visibility = new DesignVisibility(this, _rdlDynamicRows.Visibility);
            
        }

        #endregion

        #region "public properties"

        /// <summary>
        /// Gets or sets the matrix row grouping's grouping.
        /// </summary>
        /// <value>The grouping.</value>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDynamicRows_Description_Grouping")]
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
        /// Gets the matrix row grouping's sorting.
        /// </summary>
        /// <value>The sorting.</value>
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDynamicRows_Description_Sorting")]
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
        /// Gets or sets the matrix row grouping's sub-total.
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
        /// Gets or sets the design time approximation of a RDL matrix row grouping visibility collection.
        /// </summary>
        /// <value>The visibility.</value>
        [Expandable(ExpansionMode.ExpandedOnly)]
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
                // Visibility, sorting and subtotal do not count toward being populated.
                return (_grouping.IsPopulated && _designItems.IsPopulated);
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets whether the sub-total for the dynamic rows item is visible.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignDynamicRows_Description_IsSubtotalVisible")]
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
                    // The flag changes and is notified even if the matrix or row grouping ancestor
                    // is missing, in which case no layout or name work is done.
                    _isSubtotalVisible = value;
                    OnPropertyChanged("IsSubtotalVisible");

                    DesignMatrix designMatrix;
                    DesignRowGrouping designRowGrouping;
                    if (this.TryFindAncestor(out designMatrix) && this.TryFindAncestor(out designRowGrouping))
                    {
                        //we can only do this if the right visuals exist
                        DesignReport report = designMatrix.GetDesignReport();

                        if (_isSubtotalVisible)
                        {
                            // Reshown subtotal items must be re-registered in the report's name
                            // registry, renamed if their name now belongs to another item or is
                            // free.
                            if (_subtotal.DesignItems.Count > 0)
                            {
                                foreach (LayoutDesignItem item in _subtotal.DesignItems)
                                {
                                    LayoutDesignItem temp = report.DesignItemNames.Find(item.Name);
                                    if (!ReferenceEquals(temp, item))
                                    {
                                        //the name has changed and we need to update the collection
                                        item.Name = report.DesignItemNames.GenerateNameNoIndex(item.Name, false);

                                        // Makes the registration below run for the renamed item.
                                        temp = null; //to allow the next IF to trigger
                                    }

                                    if (temp == null)
                                        report.DesignItemNames.Add(item);
                                }
                            }
                            else
                            {
                                // With no existing items, one empty textbox is created under a
                                // unique generated name derived from the resource default.
                                string itemName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignSubtotal_DefaultName");
                                string autoName = report.DesignItemNames.GenerateName(itemName, false);
                                Textbox link = new Textbox(GetOwnerReport(), _subtotal.Link, ObservableItem.CreateRDLFragment(string.Format(CultureInfo.CurrentCulture, "<Textbox Name=\"{0}\">\r\n   <Value/>\r\n</Textbox>", autoName)));

                                DesignTextbox item = new DesignTextbox(_subtotal, link);
                                _subtotal.DesignItems.Add(item);
                            }
                            
                            // The subtotal is added as a visual child before the size change so
                            // layout includes it.
                            List<VisualDesignItem> newItems = new List<VisualDesignItem>();
                            newItems.Add(_subtotal);
                            designRowGrouping.OnVisualItemsAdded(newItems);
                            designRowGrouping.OnNonDesignPropertyChanged("VisualChildren");
                            // true marks the row axis; the columns version passes false.
                            designMatrix.ProcessSizeChange(DesignMatrix.Component.Subtotal, -1, true);
                        }
                        else
                        {
                            // Deleting removes the visuals only; the wrapper and RDL node stay for
                            // a later show.
                            _subtotal.Delete();
                            designRowGrouping.OnNonDesignPropertyChanged("VisualChildren");
                            designMatrix.ProcessSizeChange(DesignMatrix.Component.Subtotal, -1, true);
                        }
                    }
                }
            }
        }

        #region "public methods"

        /// <summary>
        /// Updates the matrix row grouping's grouping.
        /// </summary>
        /// <param name="grouping">The grouping to use.</param>
        public void UpdateGrouping(DesignGrouping grouping)
        {
            // A null grouping throws here; a Link that is not an RDL Grouping is silently ignored.
            Grouping rdlGrouping = grouping.Link as Grouping;
            if (rdlGrouping != null)
            {
                // Captured before _grouping is replaced so aggregate scopes naming the old group
                // can be redirected.
                string priorName = _grouping.Name;

                _rdlDynamicRows.Grouping = rdlGrouping;
                _grouping = new DesignGrouping(this, rdlGrouping);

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
            // A new Sorting node is built from the criteria and replaces the previous one
            // entirely.
            XmlNode node = CreateRDLCollection("Sorting", sortCriteria);
            var rdlSorting = new Sorting(GetOwnerReport(), this.Link, node);
            _rdlDynamicRows.Sorting = rdlSorting;
            _sorting = new DesignSorting(this, rdlSorting);
            OnPropertyChanged("Sorting");
        }

        #endregion

        #region "overrides"

        /// <summary>
        /// Sets a named property.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>When overridden in a derived class, this allows for a simplified method of setting properties, which can be useful when doing bulk property updates.</remarks>
        public override void SetNamedProperty(string name, object value)
        {
            // Only Grouping and Sorting raise an extra non-design notification here.
            bool notify = true;
            switch (name)
            {
                case "Grouping":
                    UpdateGrouping(value as DesignGrouping);
                    break;

                case "Sorting":
                    UpdateSorts(value as ICollection<DesignSortBy>);
                    break;

                default:
                    base.SetNamedProperty(name, value);
                    notify = false;
                    break;
            }

            if (notify)
                OnNonDesignPropertyChanged(name);
        }

        /// <summary>
        /// Persists the item to XML.
        /// </summary>
        /// <param name="writer">The persistence writer.</param>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DynamicRows");
            _grouping.ToXml(writer);
            _sorting.ToXml(writer);
            // A hidden subtotal is left out of the XML though it remains in memory.
            if (_isSubtotalVisible)
            {
                RdlPersistenceHelper.Serialize(writer, _subtotal);
            }

            // Rows write ReportItems before Visibility, the reverse of the columns order.
            RdlPersistenceHelper.Serialize(writer, _designItems);
            RdlPersistenceHelper.Serialize(writer, _visibility);
            
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gets the name of the XML node.
        /// </summary>
        /// <value>The name of the XML node.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get
            {
                return ReportingResourceHelper.GetResourceString("XmlNodeName_DynamicRows");
            }
        }

        #endregion
    }
}
