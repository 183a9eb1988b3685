/*
 * Wraps a project item in the sort engine's sortable form and holds the key values the sort engine
 * reads. A SortableItem stores the item, its quantity and the sort product type id, and exposes
 * the item's database ids as strings. For each order filter key it computes a value by evaluating
 * the matching component detail mapping against the item and, for a component item, its component.
 * SortableTypeInformation is a plain holder for a sortable type's id, display name and product
 * type flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.SortEngine.Shared;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared.Costing.Labor;

namespace LormeNix.Management.Integration.Production
{
    public class SortableItem : ISortable
    {
        Item _item;

        /// <summary>
        /// Filled only by AddKeyValue and empty until it is called.
        /// </summary>
        private KeyValueContainer _values = new KeyValueContainer();
        private float _itemQuantity;
        private Guid _sortProductTypeId;

        private readonly IComponentDetailMappingEvaluator _componentDetailMappingEvaluator;

        /// <summary>
        /// Evaluation inputs: the item is stored under the key "ComponentItem" whatever its actual
        /// type, and a component item also adds its Component under "Component".
        /// </summary>
        private IDictionary<String, Object> dictionary = new Dictionary<String, Object>();

        public SortableItem(Item item, float itemQuantity, Guid sortProductId)
        {
            _item = item;
            _itemQuantity = itemQuantity;
            _sortProductTypeId = sortProductId;
            _componentDetailMappingEvaluator = new ComponentDetailMappingEvaluator();
            dictionary.Add(typeof(ComponentItem).Name, _item);
            if (_item is ComponentItem)
            {
                Component comp = ((ComponentItem)_item).Component;
                dictionary.Add("Component", comp);
            }
        }

        #region ISortable Members

        public String SortableItemId
        {
            get
            {
                return _item.DatabaseId.ToString();
            }
        }

        public String SortableItemParentId
        {
            get
            {
                return _item.ParentDbId.ToString();
            }
        }

        public Guid SortProductTypeId
        {
            get
            {
                return _sortProductTypeId;
            }
        }

        public KeyValueContainer Values
        {
            get { return _values; }
        }

        #endregion
        public Item Item
        {
            get
            {
                return _item;
            }
        }

        public String Name
        {
            get
            {
                return _item.Name;
            }
        }

        public float ItemQuantity
        {
            get
            {
                return _itemQuantity;
            }
        }

        public void AddKeyValue(IEnumerable<OrderFilterKey> orderFilterKeys, IList<ComponentDetailMapping> mappings)
        {
            foreach (OrderFilterKey orderFilterKey in orderFilterKeys)
            {
                // SingleOrDefault throws InvalidOperationException when two mappings share the
                // key's id; keys with no mapping are skipped and get no value.
                ComponentDetailMapping componentDetailMapping = mappings.SingleOrDefault(delegate (ComponentDetailMapping cp)
                {
                    return cp.Id == orderFilterKey.Id;
                });

                if (componentDetailMapping != null)
                {
                    // A mapping with an output unit type is shallow-cloned before its unit type is
                    // blanked. The mapping in the shared list stays unchanged, and evaluation runs
                    // with no output unit.
                    if (!String.IsNullOrWhiteSpace(componentDetailMapping.OutputUnitType))
                    {
                        componentDetailMapping = (ComponentDetailMapping)componentDetailMapping.ShallowClone();
                        componentDetailMapping.OutputUnitType = "";
                    }

                    Object calculatedValue = _componentDetailMappingEvaluator.Evaluate(componentDetailMapping, dictionary, Enumerable.Empty<object>());
                    
                    // OutputDataType must be a name Type.GetType can resolve. Double results are
                    // rounded to four decimals with the default to-even midpoint rule, e.g.
                    // 2.345678 becomes 2.3457.
                    if (Type.GetType(componentDetailMapping.OutputDataType).Equals(typeof(Double)))
                    {
                        calculatedValue = Math.Round(Convert.ToDouble(calculatedValue), 4);
                    }

                    // Only keys with a matching mapping reach this point, so Values holds an entry
                    // just for those keys.
                    _values.Set(orderFilterKey, calculatedValue);
                }
            }
        }
    }

    public class SortableTypeInformation
    {
        private Guid _Id;
        private String _displayName;
        private Boolean _isProductType = false;

        public SortableTypeInformation(Guid id, Boolean isProductType, String displayName)
        {
            _Id = id;
            _isProductType = isProductType;
            _displayName = displayName;
        }

        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        public String DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public Boolean IsProductType
        {
            get { return _isProductType; }
            set { _isProductType = value; }
        }
    }
}
