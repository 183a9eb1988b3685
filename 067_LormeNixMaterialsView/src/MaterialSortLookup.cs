/*
 * Holds one organization's saved sort settings as a map from application category ID to Criteria.
 * Each Criteria is an ordered list of PropertyInfo entries, which store a property name, an
 * enabled flag, a direction and per-value priorities. FromXmlParent and ToXml convert this tree to
 * and from Organization, Application, Property and Priority elements. UpdateFromSetting applies a
 * stored Criteria to live MaterialSortCriteria objects and reorders them, and
 * CreateOrderIndicators turns stored priorities into OrderIndicator values. SaveToSetting replaces
 * a category's stored Criteria with a snapshot of the live list, leaving persistence to
 * MaterialSortSetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.ModelAccess;
using System.Xml.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View
{
    internal class MaterialSortLookup
    {
        private const string ElementTag = "Organization";
        private const string OrgIdTag = "ID";

        private Guid _idOrganization;
        private Dictionary<Guid, Criteria> _criteria;
  
        public Guid OrganizationID { get { return _idOrganization; } }

        public MaterialSortLookup(Guid idOrganization)
        {
            _idOrganization = idOrganization;
            _criteria = new Dictionary<Guid, Criteria>();
        }

        private MaterialSortLookup(Guid idOrganization, IEnumerable<Criteria> applications)
        {
            _idOrganization = idOrganization;
            // ToDictionary throws ArgumentException if the XML holds two Application elements with
            // the same ID.
            _criteria = applications.ToDictionary(a => a.ApplicationCategoryID, a => a);
        }

        private static MaterialSortLookup FromXmlInternal(XElement element)
        {
            // Guid.Parse throws FormatException on a malformed ID, and a missing ID attribute
            // throws NullReferenceException; MaterialSortSetting's loader catches both.
            return new MaterialSortLookup(
                Guid.Parse(element.Attribute(OrgIdTag).Value),
                Criteria.FromXmlParent(element)
            );
        }

        public static IEnumerable<MaterialSortLookup> FromXmlParent(XElement parent)
        {
            // Deferred: each Organization element is parsed only when the result is enumerated.
            // The ToDictionary and ToArray calls in the nested constructors then force parsing of
            // its Criteria, PropertyInfo and PriorityInfo elements.
            return parent.Elements(ElementTag).Select(e => FromXmlInternal(e));
        }

        public XElement ToXml()
        {
            return new XElement(ElementTag,
                new XAttribute(OrgIdTag, _idOrganization),
                _criteria.Values.Select(a => a.ToXml())
            );
        }

        /// <summary>
        /// When the stored criteria for this category has a property with this criteria's name,
        /// each value gets its saved priority, or 0 if none was saved. With no stored criteria or
        /// no matching property, every value gets 0. The result is a deferred Select, so new
        /// OrderIndicator objects are made on each enumeration.
        /// </summary>
        public IEnumerable<OrderIndicator> CreateOrderIndicators(Guid appCatId, MaterialSortCriteria materialSortCriteria, IEnumerable<string> values)
        {
            Criteria criteria;
            if (_criteria.TryGetValue(appCatId, out criteria))
            {
                var propertyInfo = criteria.FirstOrDefault(pi => pi.PropertyName == materialSortCriteria.PropertyName);
                if (propertyInfo != null)
                {
                    return values.Select(v => new OrderIndicator(v, propertyInfo.GetPriorityOrder(v)));
                }
            }

            return values.Select(v => new OrderIndicator(v, 0));
        }

        /// <summary>
        /// Stored properties come first, in stored order, each copying its enabled flag and
        /// direction onto the live criteria, which raises their change events. Live criteria the
        /// setting does not mention follow. For live [A, B, C] and stored [C, A] the result is [C,
        /// A, B]. Stored names with no live criteria are skipped, and with no stored entry for the
        /// category the input is returned unchanged.
        /// </summary>
        public IEnumerable<MaterialSortCriteria> UpdateFromSetting(Guid appCatId, IEnumerable<MaterialSortCriteria> materialSortList)
        {
            Criteria c;
            if(!_criteria.TryGetValue(appCatId, out c))
            {
                return materialSortList;
            }

            var list = new List<MaterialSortCriteria>();

            // ToDictionary throws if two live criteria share a PropertyName.
            var lu = materialSortList.ToDictionary(m => m.PropertyName, m => m);
            foreach (var pi in c)
            {
                MaterialSortCriteria p;
                if(lu.TryGetValue(pi.PropertyName, out p))
                {
                    p.IsChecked = pi.IsChecked;
                    p.SortDirection = pi.SortDirection;
                    list.Add(p);
                    // Removing the match leaves in lu only the criteria not yet placed, which the
                    // next loop appends; a stored name that appears again later is not found and
                    // so is not added twice.
                    lu.Remove(pi.PropertyName);
                }
            }

            // These follow in the dictionary's enumeration order, which the framework does not
            // promise to match the input order.
            foreach(var p in lu)
            {
                list.Add(p.Value);
            }

            return list;
        }

        /// <summary>
        /// Replaces any stored criteria for the category with the checked state, direction and
        /// indicator priorities of each criterion in the list, in list order. The PropertyInfo and
        /// Criteria constructors materialize the lazy selections at once, so later changes to the
        /// live criteria are not captured. PropertyInfo throws if two indicators share a value.
        /// Only the in-memory map changes.
        /// </summary>
        public void SaveToSetting(Guid appCatId, IEnumerable<MaterialSortCriteria> materialSortList)
        {
            var c = new Criteria(
                appCatId,
                materialSortList.Select(ms => new PropertyInfo(ms.PropertyName, ms.IsChecked, ms.SortDirection, ms.OrderIndicators.Select(oi => new PriorityInfo(oi.Value, oi.OrderPriority))))
            );
            _criteria[appCatId] = c;
        }

        /// <summary>
        /// One saved priority for one property value, written as a Priority element with Name and
        /// Order attributes; int.Parse throws when reading a non-numeric Order.
        /// </summary>
        private class PriorityInfo
        {
            private const string ElementTag = "Priority";
            private const string NameTag = "Name";
            private const string OrderTag = "Order";

            private readonly string _name;
            private int _order;
            public string Name { get { return _name; } }
            public int Order { get { return _order; } set { _order = value; } }

            public PriorityInfo(string name)
            {
                _name = name;
                _order = 0;
            }

            public PriorityInfo(string name, int order)
            {
                _name = name;
                _order = order;
            }

            private static PriorityInfo FromXmlInternal(XElement element)
            {
                var name = element.Attribute(NameTag).Value;
                var order = int.Parse(element.Attribute(OrderTag).Value);

                return new PriorityInfo(name, order);
            }

            public static IEnumerable<PriorityInfo> FromXmlParent(XElement xeParent)
            {
                return xeParent.Elements(ElementTag).Select(xe => FromXmlInternal(xe));
            }

            public XElement ToXml()
            {
                return new XElement(ElementTag,
                    new XAttribute(NameTag, _name),
                    new XAttribute(OrderTag, _order)
                );
            }
        }

        /// <summary>
        /// Saved settings for one sort property: an enabled flag, a direction and a map from value
        /// text to PriorityInfo.
        /// </summary>
        private class PropertyInfo
        {
            private const string ElementTag = "Property";
            private const string NameTag = "Name";
            private const string IsCheckedTag = "IsChecked";
            private const string SortDirectionTag = "SortDirection";

            private readonly string _propertyName;
            private bool _isChecked;
            private SortDirection _sortDirection;
            private Dictionary<string, PriorityInfo> _priorityList;
            public string PropertyName { get { return _propertyName; } }
            public bool IsChecked { get { return _isChecked; } set { _isChecked = value; } }
            public SortDirection SortDirection { get { return _sortDirection; } set { _sortDirection = value; } }

            public PropertyInfo(string propertyName)
            {
                _propertyName = propertyName;
                _isChecked = true;
                _sortDirection = SortDirection.Ascend;
                _priorityList = new Dictionary<string, PriorityInfo>();
            }

            public PropertyInfo(string propertyName, bool isChecked, SortDirection sortDirection, IEnumerable<PriorityInfo> priorityList)
            {
                _propertyName = propertyName;
                _isChecked = isChecked;
                _sortDirection = sortDirection;
                _priorityList = priorityList.ToDictionary(p => p.Name, p => p);
            }

            private static PropertyInfo FromXmlInternal(XElement element)
            {
                var name = element.Attribute(NameTag).Value;
                // Only the exact text "true" counts as checked; ToXml writes the bool through
                // XAttribute, which produces "true" or "false", so the flag survives a round trip.
                var isChecked = element.Attribute(IsCheckedTag).Value == "true";
                // The direction is written by its Name in ToXml and read back here through
                // SortDirection.Parse.
                var sortDirection = SortDirection.Parse(element.Attribute(SortDirectionTag).Value);
                return new PropertyInfo(name, isChecked, sortDirection, PriorityInfo.FromXmlParent(element));
            }

            public static IEnumerable<PropertyInfo> FromXmlParent(XElement xeParent)
            {
                return xeParent.Elements(ElementTag).Select(xe => FromXmlInternal(xe));
            }

            public XElement ToXml()
            {
                return new XElement(ElementTag,
                    new XAttribute(NameTag, _propertyName),
                    new XAttribute(IsCheckedTag, _isChecked),
                    new XAttribute(SortDirectionTag, _sortDirection.Name),
                    _priorityList.Select(p => p.Value.ToXml())
                );
            }

            /// <summary>
            /// A value with no saved priority gets 0, the same default CreateOrderIndicators uses
            /// when nothing is stored.
            /// </summary>
            public int GetPriorityOrder(string name)
            {
                PriorityInfo p;
                if (_priorityList.TryGetValue(name, out p))
                {
                    return p.Order;
                }
                else
                {
                    return 0;
                }
            }

            public void SetPriorityOrder(string name, int order)
            {
                PriorityInfo p;
                if (_priorityList.TryGetValue(name, out p))
                {
                    p.Order = order;
                }
                else
                {
                    p = new PriorityInfo(name, order);
                    _priorityList.Add(name, p);
                }
            }
        }

        /// <summary>
        /// Saved settings for one application category: an array of PropertyInfo enumerated in
        /// stored order, which sets the order in which UpdateFromSetting places the criteria.
        /// </summary>
        private class Criteria : IEnumerable<PropertyInfo>
        {
            private const string ElementTag = "Application";
            private const string AppIdTag = "ID";
            private Guid _appCatId;
            private PropertyInfo[] _propertyList;
            public Guid ApplicationCategoryID { get { return _appCatId; } }

            public Criteria(Guid appCatId)
            {
                _appCatId = appCatId;
                _propertyList = new PropertyInfo[0];
            }

            public Criteria(Guid appCatId, IEnumerable<PropertyInfo> propertyList) 
            {
                _appCatId = appCatId;
                _propertyList = propertyList.ToArray();
            }

            private static Criteria FromXmlInternal(XElement element)
            {
                return new Criteria(
                    Guid.Parse(element.Attribute(AppIdTag).Value),
                    PropertyInfo.FromXmlParent(element)
                );
            }

            public static IEnumerable<Criteria> FromXmlParent(XElement parent)
            {
                return parent.Elements(ElementTag).Select(xe => FromXmlInternal(xe));
            }

            public XElement ToXml()
            {
                return new XElement(ElementTag,
                    new XAttribute(AppIdTag, _appCatId),
                    _propertyList.Select(c => c.ToXml())
                );
            }

            public IEnumerator<PropertyInfo> GetEnumerator()
            {
                foreach (var c in _propertyList)
                {
                    yield return c;
                }
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
