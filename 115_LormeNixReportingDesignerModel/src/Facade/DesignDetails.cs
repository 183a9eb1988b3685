/*
 * Wraps the details part of a table for the designer. The constructor creates any missing
 * grouping, sorting, visibility or precalculated values in the underlying definition and then
 * wraps each of them. ToXml writes them in a fixed order, and PerformSearch passes their
 * expressions to a searcher. UpdateGrouping and UpdateSorting swap in new definitions, keeping the
 * report's registry of grouping names and its aggregate scopes in step, and SetNamedProperty sends
 * those two properties to them.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Layout;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    internal class DesignDetails : DesignTablePart
    {
        private ReportEngine.Core.Details _rdlDetails;

        private DesignGrouping _grouping;
        private DesignSorting _sorting;

        private DesignVisibility _visibility;
        private DesignPrecalculatedValues _beforeDetailsPrecalcValues;

        public DesignDetails(BaseDesignItem parent, ReportEngine.Core.Details rdlDetails)
            : base(parent, rdlDetails)
        {
            // Each missing part is created in the underlying definition before it is wrapped, so
            // every wrapper field below is non-null after construction.
            _rdlDetails = rdlDetails;

            //fill it up in case it's null
            if (_rdlDetails.Grouping == null)
            {
                _rdlDetails.Grouping =
                    CreateRDLGrouping();
            }

            _grouping = new DesignGrouping(this, _rdlDetails.Grouping);

            //fill it up in case it's null
            if (_rdlDetails.Sorting == null)
            {
                _rdlDetails.Sorting =
                    CreateRDLSorting();
            }

            _sorting = new DesignSorting(this, _rdlDetails.Sorting);

            //fill it up in case it's null
            if (_rdlDetails.Visibility == null)
            {
                _rdlDetails.Visibility =
                    CreateRDLVisibility();
            }

            _visibility = new DesignVisibility(this, _rdlDetails.Visibility);

            if (_rdlDetails.BeforeDetailsPrecalcValues == null)
            {
                _rdlDetails.BeforeDetailsPrecalcValues = this.CreateRDLPrecalculatedValues();
            }

            // Named "BeforeDetailsPrecalcValues", which is also the label PerformSearch uses for
            // these values.
            _beforeDetailsPrecalcValues = new DesignPrecalculatedValues(this,
                                                                        _rdlDetails.BeforeDetailsPrecalcValues,
                                                                        "BeforeDetailsPrecalcValues");
        }

        #region DesignProperty

        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignList_Description_GroupingSorting")]
        [Priority(15)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignGrouping RowGrouping
        {
            get { return _grouping; }
        }

        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDetails_Description_Sorting")]
        [Priority(16)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignSorting Sorting
        {
            get { return _sorting; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignVisibility Visibility
        {
            get { return _visibility; }
            set
            {
                if (_visibility != value)
                {
                    _visibility = value;
                    // Keeps the definition in step with the wrapper: null clears its visibility,
                    // otherwise the new wrapper's Link is stored as Visibility.
                    _rdlDetails.Visibility = value == null ? null : value.Link as ReportEngine.Core.Visibility;
                    OnPropertyChanged("Visibility");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("XmlNodeName_Details"); }
        }

        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignDetails_Description_BeforeDetailsPrecalcValues")]
        [Priority(61)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        [Expandable(ExpansionMode.VisibleOnly)]
        public DesignPrecalculatedValues BeforeDetailsPrecalcValues
        {
            get { return _beforeDetailsPrecalcValues; }
        }

        #endregion

        #region Extensions

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Details");

            //since we are forcing the grouping to be serialized as DesignElement
            //we should also serialize in "DataRegion.Details" order to get the correct
            //order in the rdl
            base.ToXml(writer);
            _sorting.ToXml(writer);

            // When grouping name restrictions are suspended, the grouping writes itself directly
            // instead of going through RdlPersistenceHelper.
            if (this.GetDesignReport().DesignGroupingNames.AreNameRestrictionsSuspended)
            {
                this._grouping.ToXml(writer);
            }
            else
            {
                RdlPersistenceHelper.Serialize(writer, _grouping);
            }

            RdlPersistenceHelper.Serialize(writer, _visibility);

            _beforeDetailsPrecalcValues.ToXml(writer);

            writer.WriteEndElement();
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            // Every hit is reported against VisualParent under the property name that holds it,
            // and the base search runs last.
            this.RowGrouping.PerformSearch(this.VisualParent, "RowGrouping", searcher);

            foreach (DesignSortBy sortBy in this.Sorting)
            {
                searcher.Search(this.VisualParent, "Sorting", sortBy.SortExpression);
            }

            // The names and expressions of precalculated values are searched only when the
            // collection is populated.
            if (this.BeforeDetailsPrecalcValues.IsPopulated)
            {
                foreach (DesignPrecalculatedValue calcValue in this.BeforeDetailsPrecalcValues)
                {
                    searcher.Search(this.VisualParent, "BeforeDetailsPrecalcValues", calcValue.ValueName);

                    searcher.Search(this.VisualParent, "BeforeDetailsPrecalcValues", calcValue.ValueExpression);
                }
            }

            base.PerformSearch(searcher);
        }

        public void UpdateGrouping(DesignGrouping newGrouping)
        {
            var drep = this.GetDesignReport();

            // The old name is kept because, after the grouping has been replaced, it is still
            // needed to find the aggregate scopes that pointed to the old grouping.
            string oldName = this._grouping.Name;
            drep.DesignGroupingNames.Remove(oldName);
            this._grouping = newGrouping;

            // Points the underlying details at the new grouping's definition, so ToXml and the
            // registry both reflect the swap.
            this._rdlDetails.Grouping = newGrouping.Link as ReportEngine.Core.Grouping;

            drep.DesignGroupingNames.Add(newGrouping.Name, newGrouping);

            // Aggregates scoped to the old name are moved onto the new grouping after it has been
            // registered.
            drep.ReplaceAggregateScope(oldName, newGrouping);

            this.OnPropertyChanged("RowGrouping");
        }

        public void UpdateSorting(System.Collections.Generic.ICollection<DesignSortBy> newSortCriteria)
        {
            // Builds a new Sorting definition from the criteria, owned by this report and parented
            // to this item's Link. It replaces both the stored definition and the wrapper; the old
            // wrapper is not reused.
            var desInternalSortNode = ObservableItem.CreateRDLCollection("Sorting", newSortCriteria);

            var newSorting = new ReportEngine.Core.Sorting(this.GetOwnerReport(), this.Link, desInternalSortNode);

            this._rdlDetails.Sorting = newSorting;
            this._sorting = new DesignSorting(this, newSorting);

            this.OnPropertyChanged("Sorting");
        }

        public override void Delete()
        {
            // The grouping name is unregistered before the base deletion, and only when an owning
            // report is found.
            DesignReport drep = this.GetDesignReport();

            if (drep != null)
            {
                drep.DesignGroupingNames.Remove(this._grouping.Name);
            }

            base.Delete();
        }

        public override void SetNamedProperty(string name, object value)
        {
            // Only RowGrouping and Sorting are handled here, and only they also raise
            // OnNonDesignPropertyChanged; every other name goes to the base with no extra notice.
            bool propsUpdated = true;

            switch (name)
            {
                case "RowGrouping":
                    {
                        this.UpdateGrouping(value as DesignGrouping);
                        break;
                    }
                case "Sorting":
                    {
                        this.UpdateSorting(value as System.Collections.Generic.ICollection<DesignSortBy>);
                        break;
                    }
                default:
                    propsUpdated = false;
                    base.SetNamedProperty(name, value);
                    break;
            }

            if (propsUpdated)
            {
                this.OnNonDesignPropertyChanged(name);
            }
        }

        #endregion //Extensions
    }
}
