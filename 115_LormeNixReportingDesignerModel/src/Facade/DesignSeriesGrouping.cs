using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using System.Collections.Generic;
using System.Xml;


namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design-time representation of a SeriesGrouping element
    /// </summary>
    public class DesignSeriesGrouping : BaseDesignItem
    {
        private SeriesGrouping _rdlSeriesGrouping;
        /// <summary>
        /// Both child wrappers are created once in the constructor and reused for the item's
        /// lifetime.
        /// </summary>
        private DesignDynamicSeries _dynamicSeries;
        private DesignStaticSeries _staticSeries;


        /// <summary>
        /// Wrapping constructor.
        /// </summary>
        /// <param name="rdlSeriesGrouping">RD.NET <see cref="SeriesGrouping"/> instance wrapped by the created model item.</param>
        /// <param name="parent">Parent <see cref="BaseDesignItem"/> for the item being created</param>
        internal DesignSeriesGrouping(BaseDesignItem parent, SeriesGrouping rdlSeriesGrouping)
            : base(parent, rdlSeriesGrouping)
        {
            _rdlSeriesGrouping = rdlSeriesGrouping;

            // A missing dynamic or static series is created in the underlying definition before
            // wrapping. This means the wrappers never hold null, but just constructing the item
            // can add these elements to the definition.
            if (_rdlSeriesGrouping.DynamicSeries == null)
            {
                _rdlSeriesGrouping.DynamicSeries = CreateRDLDynamicSeries();
            }
            _dynamicSeries = new DesignDynamicSeries(this, _rdlSeriesGrouping.DynamicSeries);

            if (_rdlSeriesGrouping.StaticSeries == null)
            {
                _rdlSeriesGrouping.StaticSeries = CreateRDLStaticSeries();
            }
            _staticSeries = new DesignStaticSeries(this, _rdlSeriesGrouping.StaticSeries);
        }


        /// <summary>
        /// Returns the dynamic (values generated from data) series associated with this series grouping
        /// </summary>
        [Expandable(ExpansionMode.ExpandedOnly)]
        public DesignDynamicSeries DynamicSeries
        {
            get { return _dynamicSeries; }
        }


        /// <summary>
        /// Returns the static series members associated with this series grouping
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Comparable(ExpansionMode.NotVisible)]
        public System.Collections.ObjectModel.ObservableCollection<DesignStaticMember> StaticSeries
        {
            get { return _staticSeries; }
        }


        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Static members are ignored here. A grouping counts as populated only when its
            // dynamic series is.
            get { return _dynamicSeries.IsPopulated; }
        }


        internal override void ToXml(XmlWriter writer)
        {
            // We serialize the content 'around' the DynamicSeries (within the SeriesGrouping),
            // as the DynamicSeries part needs to inherit any defaults from StaticSeries within
            // within the SeriesGroupings IOC
            writer.WriteStartElement("SeriesGrouping");
            RdlPersistenceHelper.Serialize(writer, _dynamicSeries);
            // The static series is written inside the same SeriesGrouping element after the
            // dynamic series, so both share one container in the XML.
            _staticSeries.ToXml(writer);
            writer.WriteEndElement();
        }


        /// <inheritdoc />
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> childList = base.GetComparisonProperties(beingExpanded);

            // These inherited properties are dropped so they do not show up in design comparisons
            // of a series grouping.
            ObservableItem.RemoveProperty(childList, "PageBreakAtStart", typeof(DesignExpression));
            ObservableItem.RemoveProperty(childList, "PageBreakAtEnd", typeof(DesignExpression));

            ObservableItem.RemoveProperty(childList, "DataElementName", typeof(string));
            ObservableItem.RemoveProperty(childList, "DataCollectionName", typeof(string));
            ObservableItem.RemoveProperty(childList, "DataElementOutput", typeof(DataElementOutputEnum));

            return childList;
        }


        /// <inheritdoc />
        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> childList = new List<BaseDesignItem>();

            // The order here sets the comparison order: group expressions, then sorting, then
            // filters, then the base children.
            childList.AddRange(_dynamicSeries.Grouping.GroupExpressions);
            childList.AddRange(_dynamicSeries.Sorting);
            childList.AddRange(_dynamicSeries.Grouping.Filters);
            childList.AddRange(base.GetComparisonChildren());

            return childList;
        }
    }
}
