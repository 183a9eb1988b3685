/*
 * Groups the data for one report line item: a component item, an ancillary item, a service item,
 * package data and an ItemAndPieceType value. The constructor stores all five as given, with no
 * null checks. Every property can be replaced afterwards, so any slot may be null, and readers
 * should check which ones are filled.
 */
using LormeNix.Management.Reporting.Entities.DataItems;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Management.Reporting.Entities
{
    public class AllLineItemData
    {
        #region Public Properties

        public ComponentItemData ComponentItem
        {
            get { return _componentItem; }
            set { _componentItem = value; }
        }

        public AncillaryItemData AncillaryItem
        {
            get { return _ancillaryItem; }
            set { _ancillaryItem = value; }
        }

        public ServiceItemData ServiceItem
        {
            get { return _serviceItem; }
            set { _serviceItem = value; }
        }

        public PackageData PackageData
        {
            get { return _packageData; }
            set { _packageData = value; }
        }

        public ItemAndPieceType ItemType
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Each argument is stored unchanged, and nothing here ties ItemType to which of the item
        /// slots is non-null.
        /// </summary>
        public AllLineItemData(ComponentItemData componentItem, AncillaryItemData ancillaryItem, ServiceItemData serviceItem, PackageData packageData, ItemAndPieceType itemType)
        {
            _componentItem = componentItem;
            _ancillaryItem = ancillaryItem;
            _serviceItem = serviceItem;
            _itemType = itemType;
            _packageData = packageData;
        }

        #endregion

        #region Private Fields

        private ComponentItemData _componentItem;
        private AncillaryItemData _ancillaryItem;
        private ServiceItemData _serviceItem;
        private PackageData _packageData;
        private ItemAndPieceType _itemType;

        #endregion
    }
}
