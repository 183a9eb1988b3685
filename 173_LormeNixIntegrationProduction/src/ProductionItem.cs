/*
 * Mutable record for one production item: the Guid of its entity item, a quantity, decimal setup
 * and production work units, Guids for its management structure and structure model, reference and
 * name pairs for project, order transaction and structure, and delivery and production group
 * references. It implements IProductionItem through properties that only store and return their
 * fields, with no checks. Either constructor can be used, and the longer one fills in just the ids
 * and the quantity.
 */
using System;

namespace LormeNix.Integration.Production
{
    public class ProductionItem : IProductionItem
    {
        /// <summary>
        /// Each Guid field is Guid.Empty until set.
        /// </summary>
        private Guid _entityItemId;
        private int _quantity;
        /// <summary>
        /// Setup and production work units are kept as separate decimals, and nothing here adds
        /// them or scales them by Quantity.
        /// </summary>
        private decimal _setupWorkUnits;
        private decimal _productionWorkUnits;
        private Guid _managementStructureId;
        /// <summary>
        /// Each reference and its matching name are independent strings that stay null until
        /// assigned.
        /// </summary>
        private string _projectReference;
        private string _projectName;
        private string _orderTransactionReference;
        private string _orderTransactionName;
        private string _structureReference;
        private string _structureName;
        private string _deliveryGroupReference;
        private string _productionGroupReference;
        private Guid _structureModelId;

        public Guid EntityItemId { get { return _entityItemId; } set { _entityItemId = value; } }
        public int Quantity { get { return _quantity; } set { _quantity = value; } }
        public decimal SetupWorkUnits { get { return _setupWorkUnits; } set { _setupWorkUnits = value; } }
        public decimal ProductionWorkUnits { get { return _productionWorkUnits; } set { _productionWorkUnits = value; } }
        public Guid ManagementStructureId { get { return _managementStructureId; } set { _managementStructureId = value; } }
        public string ProjectReference { get { return _projectReference; } set { _projectReference = value; } }
        public string ProjectName { get { return _projectName; } set { _projectName = value; } }
        public string OrderTransactionReference { get { return _orderTransactionReference; } set { _orderTransactionReference = value; } }
        public string OrderTransactionName { get { return _orderTransactionName; } set { _orderTransactionName = value; } }
        public string StructureReference { get { return _structureReference; } set { _structureReference = value; } }
        public string StructureName { get { return _structureName; } set { _structureName = value; } }
        public string DeliveryGroupReference { get { return _deliveryGroupReference; } set { _deliveryGroupReference = value; } }
        public string ProductionGroupReference { get { return _productionGroupReference; } set { _productionGroupReference = value; } }
        public Guid StructureModelId { get { return _structureModelId; } set { _structureModelId = value; } }

        public ProductionItem() { }

        /// <summary>
        /// Sets the item id, quantity and both structure Guids only; for example, new
        /// ProductionItem(a, 3, b, c) gives Quantity 3, both work units 0m, and every reference and
        /// name null.
        /// </summary>
        public ProductionItem(Guid entityItemId, int quantity, Guid managementStructureId, Guid structureModelId)
        {
            _entityItemId = entityItemId;
            _quantity = quantity;
            _managementStructureId = managementStructureId;
            _structureModelId = structureModelId;
        }
    }
}
