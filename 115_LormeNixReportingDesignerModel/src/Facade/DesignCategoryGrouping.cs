/*
 * Wraps an engine CategoryGrouping for the designer as a pair of wrappers, one for dynamic
 * categories and one for static categories. The constructor creates either engine part if it is
 * missing, so both wrappers are always non-null. IsPopulated is true when either part has content.
 * Serialization and comparison draw on both parts.
 */
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    public class DesignCategoryGrouping : BaseDesignItem
    {
        LormeNix.Reporting.ReportEngine.Core.CategoryGrouping _rdlCategoryGrouping;
        DesignDynamicCategories _dynamicCategories;
        DesignStaticCategories _staticCategories;

        internal DesignCategoryGrouping(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.CategoryGrouping rdlCategoryGrouping)
                      : base(parent, rdlCategoryGrouping)
        {
            _rdlCategoryGrouping = rdlCategoryGrouping;

            if (_rdlCategoryGrouping.DynamicCategories == null)
            {
                // The engine object is filled in with an empty part here, so building the wrapper
                // also changes the underlying model.
                _rdlCategoryGrouping.DynamicCategories = this.CreateRDLDynamicCategories();
            }
            _dynamicCategories = new DesignDynamicCategories(this, _rdlCategoryGrouping.DynamicCategories);
            if (_rdlCategoryGrouping.StaticCategories == null)
            {
                _rdlCategoryGrouping.StaticCategories = this.CreateRDLStaticCategories();
            }
            _staticCategories = new DesignStaticCategories(this, _rdlCategoryGrouping.StaticCategories);

        }

        [Expandable(ExpansionMode.ExpandedOnly)]
        public DesignDynamicCategories DynamicCategories
        {
            get { return _dynamicCategories; }
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        [Comparable(ExpansionMode.NotVisible)]
        public System.Collections.ObjectModel.ObservableCollection<DesignStaticMember> StaticCategories
        {
            get { return _staticCategories; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // Populated when either part has content; for example, static categories alone are
                // enough.
                return _dynamicCategories.IsPopulated || _staticCategories.IsPopulated;
            }
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("CategoryGrouping");
            // Dynamic categories go through the shared persistence helper, while static categories
            // write their own XML; both sit inside one CategoryGrouping element in that order.
            RdlPersistenceHelper.Serialize(writer, (ObservableItem)_dynamicCategories);
            _staticCategories.ToXml(writer);
            writer.WriteEndElement();
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> list = base.GetComparisonProperties(beingExpanded);
            // These properties are removed from the comparison list so that they are not shown
            // when two category groupings are compared.
            RemoveProperty(list, "PageBreakAtStart", typeof(DesignExpression));
            RemoveProperty(list, "PageBreakAtEnd", typeof(DesignExpression));
            RemoveProperty(list, "DataElementName", typeof(string));
            RemoveProperty(list, "DataCollectionName", typeof(string));
            RemoveProperty(list, "DataElementOutput", typeof(DataElementOutputEnum));
            return list;
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> list = new List<BaseDesignItem>();
            // The grouping's expressions, then its sort entries, then its filters are listed ahead
            // of the base children. This puts the dynamic grouping's parts first in comparison
            // order.
            list.AddRange(DynamicCategories.Grouping.GroupExpressions);
            list.AddRange(DynamicCategories.Sorting);
            list.AddRange(DynamicCategories.Grouping.Filters);
            list.AddRange(base.GetComparisonChildren());
            return list;
        }
    }
}
