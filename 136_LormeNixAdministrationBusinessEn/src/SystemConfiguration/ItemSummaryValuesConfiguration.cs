using System;
using LormeNix.Foundation.Utilities.Serialization;
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    /// <summary>
    /// Flags that choose which summary totals are shown for a structure, a delivery group or a
    /// production group. Every flag defaults to false, so a new instance shows no totals until
    /// flags are set.
    /// </summary>
    [Serializable]
    [PersistentlySerializable]
    public class ItemSummaryValuesConfiguration
    {
        /// <summary>
        /// Only bool fields are declared here, so the memberwise copy in Clone gives a fully
        /// independent copy with no shared references.
        /// </summary>
        private bool _structureTotalArea, _structureTotalLength,
                       _structureTotalComponentNominalVolume, _structureTotalComponentQuantity,
                       _structureTotalNumberOfUniqueDesigns, _structureTotalComponentLumberPieces,
                       _structureMaximumComponentShippingHeight, _structureMaximumComponentShippingLength,
                       _structureTotalItemWeight, _structureTotalComponentPlateCost,
                       _structureTotalComponentLumberCost, _structureTotalComponentLaborCost,
                       _structureTotalLooseItemCost, _deliveryGroupTotalComponentQuantity,
                       _deliveryGroupTotalNumberOfUniqueDesigns, _deliveryGroupMaximumComponentShippingHeight,
                       _deliveryGroupMaximumComponentShippingLength,
                       _deliveryGroupTotalItemWeight, _productionGroupTotalComponentQuantity,
                       _productionGroupTotalNumberOfUniqueDesigns, _productionGroupTotalComponentLumberPieces,
                       _productionGroupMaximumComponentShippingHeight, _productionGroupMaximumComponentShippingLength,
                       _productionGroupTotalComponentNominalVolume, _structureTotalComponentPlateWeight,
                       _productionGroupTotalComponentPlateWeight, _structureTotalEWPLength, _structureTotalWorkUnits,
                       _structureTotalSpecialOrderItemQuantity, _productionGroupTotalWorkUnits,
                       _deliveryGroupTotalSpecialOrderItemQuantity, _productionGroupTotalItemWeight, _structureMaximumComponentAlternateShippingHeight,
                       _structureMaximumComponentAlternateShippingLength, _deliveryGroupMaximumComponentAlternateShippingHeight,
                       _deliveryGroupMaximumComponentAlternateShippingLength, _productionGroupMaximumComponentAlternateShippingHeight,
                       _productionGroupMaximumComponentAlternateShippingLength, _deliveryGroupTotalComponentNominalVolume;

        #region Structure Summaries Properties

        /// <summary>
        /// Gets or sets a value indicating whether, a value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalArea</c>.</value>
        public bool StructureTotalArea
        {
            // Structure-level flags follow. Each property is a plain field pass-through with no
            // change notification and no validation.
            get { return _structureTotalArea; }
            set { _structureTotalArea = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalLength</c>.</value>
        public bool StructureTotalLength
        {
            get { return _structureTotalLength; }
            set { _structureTotalLength = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentNominalVolume</c>.</value>
        public bool StructureTotalComponentNominalVolume
        {
            get { return _structureTotalComponentNominalVolume; }
            set { _structureTotalComponentNominalVolume = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentQuantity</c>.</value>
        public bool StructureTotalComponentQuantity
        {
            get { return _structureTotalComponentQuantity; }
            set { _structureTotalComponentQuantity = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalNumberOfUniqueDesigns</c>.</value>
        public bool StructureTotalNumberOfUniqueDesigns
        {
            get { return _structureTotalNumberOfUniqueDesigns; }
            set { _structureTotalNumberOfUniqueDesigns = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentLumberPieces</c>.</value>
        public bool StructureTotalComponentLumberPieces
        {
            get { return _structureTotalComponentLumberPieces; }
            set { _structureTotalComponentLumberPieces = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureMaximumComponentShippingHeight</c>.</value>
        public bool StructureMaximumComponentShippingHeight
        {
            get { return _structureMaximumComponentShippingHeight; }
            set { _structureMaximumComponentShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureMaximumComponentShippingLength</c>.</value>
        public bool StructureMaximumComponentShippingLength
        {
            get { return _structureMaximumComponentShippingLength; }
            set { _structureMaximumComponentShippingLength = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalItemWeight</c>.</value>
        public bool StructureTotalItemWeight
        {
            get { return _structureTotalItemWeight; }
            set { _structureTotalItemWeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentPlateCost</c>.</value>
        public bool StructureTotalComponentPlateCost
        {
            get { return _structureTotalComponentPlateCost; }
            set { _structureTotalComponentPlateCost = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentLumberCost</c>.</value>
        public bool StructureTotalComponentLumberCost
        {
            get { return _structureTotalComponentLumberCost; }
            set { _structureTotalComponentLumberCost = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentLaborCost</c>.</value>
        public bool StructureTotalComponentLaborCost
        {
            get { return _structureTotalComponentLaborCost; }
            set { _structureTotalComponentLaborCost = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalLooseItemCost</c>.</value>
        public bool StructureTotalLooseItemCost
        {
            get { return _structureTotalLooseItemCost; }
            set { _structureTotalLooseItemCost = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalComponentPlateWeight</c>.</value>
        public bool StructureTotalComponentPlateWeight
        {
            get { return _structureTotalComponentPlateWeight; }
            set { _structureTotalComponentPlateWeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalEWPLength</c>.</value>
        public bool StructureTotalEWPLength
        {
            get { return _structureTotalEWPLength; }
            set { _structureTotalEWPLength = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalWorkUnits</c>.</value>
        public bool StructureTotalWorkUnits
        {
            get { return _structureTotalWorkUnits; }
            set { _structureTotalWorkUnits = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureTotalSpecialOrderItemQuantity</c>.</value>
        public bool StructureTotalSpecialOrderItemQuantity
        {
            get { return _structureTotalSpecialOrderItemQuantity; }
            set { _structureTotalSpecialOrderItemQuantity = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureMaximumComponentAlternateShippingHeight</c>.</value>
        public bool StructureMaximumComponentAlternateShippingHeight
        {
            get { return _structureMaximumComponentAlternateShippingHeight; }
            set { _structureMaximumComponentAlternateShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>StructureMaximumComponentAlternateShippingLength</c>.</value>
        public bool StructureMaximumComponentAlternateShippingLength
        {
            get { return _structureMaximumComponentAlternateShippingLength; }
            set { _structureMaximumComponentAlternateShippingLength = value; }
        }

        #endregion

        #region Delivery Group Summaries Properties

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupTotalComponentQuantity</c>.</value>
        public bool DeliveryGroupTotalComponentQuantity
        {
            // Delivery-group flags are a subset of the structure flags. There are no flags for
            // area, length, lumber pieces, costs or work units at this level.
            get { return _deliveryGroupTotalComponentQuantity; }
            set { _deliveryGroupTotalComponentQuantity = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupTotalNumberOfUniqueDesigns</c>.</value>
        public bool DeliveryGroupTotalNumberOfUniqueDesigns
        {
            get { return _deliveryGroupTotalNumberOfUniqueDesigns; }
            set { _deliveryGroupTotalNumberOfUniqueDesigns = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupMaximumComponentShippingHeight</c>.</value>
        public bool DeliveryGroupMaximumComponentShippingHeight
        {
            get { return _deliveryGroupMaximumComponentShippingHeight; }
            set { _deliveryGroupMaximumComponentShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupMaximumComponentShippingLength</c>.</value>
        public bool DeliveryGroupMaximumComponentShippingLength
        {
            get { return _deliveryGroupMaximumComponentShippingLength; }
            set { _deliveryGroupMaximumComponentShippingLength = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupTotalItemWeight</c>.</value>
        public bool DeliveryGroupTotalItemWeight
        {
            get { return _deliveryGroupTotalItemWeight; }
            set { _deliveryGroupTotalItemWeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupTotalSpecialOrderItemQuantity</c>.</value>
        public bool DeliveryGroupTotalSpecialOrderItemQuantity
        {
            get { return _deliveryGroupTotalSpecialOrderItemQuantity; }
            set { _deliveryGroupTotalSpecialOrderItemQuantity = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupMaximumComponentAlternateShippingHeight</c>.</value>
        public bool DeliveryGroupMaximumComponentAlternateShippingHeight
        {
            get { return _deliveryGroupMaximumComponentAlternateShippingHeight; }
            set { _deliveryGroupMaximumComponentAlternateShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupMaximumComponentAlternateShippingLength</c>.</value>
        public bool DeliveryGroupMaximumComponentAlternateShippingLength
        {
            get { return _deliveryGroupMaximumComponentAlternateShippingLength; }
            set { _deliveryGroupMaximumComponentAlternateShippingLength = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>DeliveryGroupTotalComponentNominalVolume</c>.</value>
        public bool DeliveryGroupTotalComponentNominalVolume
        {
            get { return _deliveryGroupTotalComponentNominalVolume; }
            set { _deliveryGroupTotalComponentNominalVolume = value; }
        }
        #endregion

        #region Production Group Summaries Properties

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalComponentQuantity</c>.</value>
        public bool ProductionGroupTotalComponentQuantity
        {
            // Production-group flags have their own subset. There are no cost flags here, and the
            // item weight and alternate shipping flags come after the plate weight and work-unit
            // flags.
            get { return _productionGroupTotalComponentQuantity; }
            set { _productionGroupTotalComponentQuantity = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalNumberOfUniqueDesigns</c>.</value>
        public bool ProductionGroupTotalNumberOfUniqueDesigns
        {
            get { return _productionGroupTotalNumberOfUniqueDesigns; }
            set { _productionGroupTotalNumberOfUniqueDesigns = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalComponentLumberPieces</c>.</value>
        public bool ProductionGroupTotalComponentLumberPieces
        {
            get { return _productionGroupTotalComponentLumberPieces; }
            set { _productionGroupTotalComponentLumberPieces = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupMaximumComponentShippingHeight</c>.</value>
        public bool ProductionGroupMaximumComponentShippingHeight
        {
            get { return _productionGroupMaximumComponentShippingHeight; }
            set { _productionGroupMaximumComponentShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupMaximumComponentShippingLength</c>.</value>
        public bool ProductionGroupMaximumComponentShippingLength
        {
            get { return _productionGroupMaximumComponentShippingLength; }
            set { _productionGroupMaximumComponentShippingLength = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalComponentNominalVolume</c>.</value>
        public bool ProductionGroupTotalComponentNominalVolume
        {
            get { return _productionGroupTotalComponentNominalVolume; }
            set { _productionGroupTotalComponentNominalVolume = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalComponentPlateWeight</c>.</value>
        public bool ProductionGroupTotalComponentPlateWeight
        {
            get { return _productionGroupTotalComponentPlateWeight; }
            set { _productionGroupTotalComponentPlateWeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalWorkUnits</c>.</value>
        public bool ProductionGroupTotalWorkUnits
        {
            get { return _productionGroupTotalWorkUnits; }
            set { _productionGroupTotalWorkUnits = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not
        /// </summary>
        /// <value><c>ProductionGroupTotalItemWeight</c>.</value>
        public bool ProductionGroupTotalItemWeight
        {
            get { return _productionGroupTotalItemWeight; }
            set { _productionGroupTotalItemWeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>ProductionGroupMaximumComponentAlternateShippingHeight</c>.</value>
        public bool ProductionGroupMaximumComponentAlternateShippingHeight
        {
            get { return _productionGroupMaximumComponentAlternateShippingHeight; }
            set { _productionGroupMaximumComponentAlternateShippingHeight = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether, the value is to be shown or not.
        /// </summary>
        /// <value><c>ProductionGroupMaximumComponentAlternateShippingLength</c>.</value>
        public bool ProductionGroupMaximumComponentAlternateShippingLength
        {
            get { return _productionGroupMaximumComponentAlternateShippingLength; }
            set { _productionGroupMaximumComponentAlternateShippingLength = value; }
        }
        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned Instance</returns>
        public ItemSummaryValuesConfiguration Clone()
        {
            // A shallow copy is enough because every field is a bool value. Changing the clone
            // never affects the original.
            return (ItemSummaryValuesConfiguration)MemberwiseClone();
        }
    }
}
