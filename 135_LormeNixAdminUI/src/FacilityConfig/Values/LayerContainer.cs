/*
 * Holds one matrix layer: the axis value labelling it, the row containers inside it, and its
 * position as an IOrderable. Only ItemOrder's setter goes through BaseEntity.Set; LayerValue
 * assigns its field directly.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Infrastructure.Entity;
using System;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    [Serializable()]
    public class LayerContainer : BaseEntity, IOrderable
    {
        private AxisValue _layerValue;
        private EntityCollection<RowContainer> _rowContainers;
        private int _itemOrder;

        public LayerContainer()
        {
            _rowContainers = new EntityCollection<RowContainer>();
        }

        /// <summary>
        /// The collection is stored as given and may be null, unlike the parameterless constructor,
        /// which always creates an empty one.
        /// </summary>
        public LayerContainer(AxisValue layerValue, EntityCollection<RowContainer> rowContainers, int itemOrder)
        {
            _layerValue = layerValue;
            _rowContainers = rowContainers;
            _itemOrder = itemOrder;
        }

        public AxisValue LayerValue
        {
            get { return _layerValue; }
            set { _layerValue = value; }
        }

        /// <summary>
        /// Has no setter: callers change rows inside the collection but cannot swap it out.
        /// </summary>
        public EntityCollection<RowContainer> RowContainers
        {
            get { return _rowContainers; }
        }

        public int ItemOrder
        {
            get { return _itemOrder; }
            set { Set(ref _itemOrder, value, "ItemOrder"); }
        }
    }
}
