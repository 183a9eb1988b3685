/*
 * Holds the item data shared by component and ancillary items: description, calculated and user
 * quantities, volumes, shipping weight, banding pack placement, ply, change-over value and a model
 * entity property dictionary. It owns a nested ItemBaseData that both constructors create with the
 * same item id. ComponentItemData and AncillaryItemData each create one of these through the
 * single-id constructor.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ManufacturingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Management.Reporting.Entities
{
    public class ItemComponentAndAncillaryCommonData : IntData, IModelEntityProperties
    {
        #region Constructors

        /// <summary>
        /// Only the id and a fresh ItemBaseData are set. ModelEntityProperties stays null, and
        /// numeric values stay zero until assigned.
        /// </summary>
        public ItemComponentAndAncillaryCommonData(long itemId) : base(itemId) 
        {
            _itemBaseData = new ItemBaseData(itemId);
        }   

        /// <summary>
        /// Stores description, quantities, volumes, shipping values, banding pack data and ply, and
        /// creates an empty ModelEntityProperties dictionary. The ItemBaseData created here is
        /// built from itemId alone, as in the single-id constructor.
        /// </summary>
        public ItemComponentAndAncillaryCommonData(long itemId, long? setId, long structureId, int quantity, int sortOrder, string note, string reference,
            string product, string reportGroup, string reportHeader, string itemSettings, string organizingRule, string groupComposition,
            int? itemGroupOrder, PricingData pricingData, string description, double calculatedQuantity, double userQuantity, double boardFeet, 
            double actualVolume, double shippingWeight, double shippingVolume, long? bandingPackId, int? bandingPackItemOrder, byte? ply, bool optionalFg)
            : base (itemId)
        {
            _description = description;
            _calculatedQuantity = calculatedQuantity;
            _userQuantity = userQuantity;
            _boardFeet = boardFeet;
            _actualVolume = actualVolume;
            _shippingWeight = shippingWeight;
            _shippingVolume = shippingVolume;
            _modelEntityProperties = new Dictionary<string, object>();
            _bandingPackId = bandingPackId;
            _bandingPackItemOrder = bandingPackItemOrder;
            _ply = ply;
            _itemBaseData = new ItemBaseData(itemId);
        }

        #endregion

        #region Properties

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public double CalculatedQuantity 
        {
            get { return _calculatedQuantity; }
            set { _calculatedQuantity = value; }
        }

        public double UserQuantity
        {
            get { return _userQuantity; }
            set { _userQuantity = value; }
        }

        /// <summary>
        /// Backed by the boardFeet constructor argument; the property and field names differ but
        /// hold the same value.
        /// </summary>
        public double NominalVolume 
        {
            get { return _boardFeet; }
            set { _boardFeet = value; }
        }

        public double ActualVolume
        {
           get { return _actualVolume; }
           set { _actualVolume = value; }
        }

        /// <summary>
        /// Backed by the shippingWeight constructor argument.
        /// </summary>
        public double ShippingWeightDim
        {
           get { return _shippingWeight; }
           set { _shippingWeight = value; }
        }

        public double ShippingVolume
        {
           get { return _shippingVolume; }
           set { _shippingVolume = value; }
        }

        public Dictionary<String, Object> ModelEntityProperties
        {
            get { return _modelEntityProperties; }
            set { _modelEntityProperties = value; }
        }

        /// <summary>
        /// BandingPackId and BandingPackItemOrder are nullable and independent; nothing here
        /// requires one to be set when the other is.
        /// </summary>
        public long? BandingPackId
        {
            get { return _bandingPackId; }
            set { _bandingPackId = value; }
        }

        public int? BandingPackItemOrder
        {
            get { return _bandingPackItemOrder; }
            set { _bandingPackItemOrder = value; }
        }

        public byte? Ply
        {
            get { return _ply; }
            set { _ply = value; }
        }

        /// <summary>
        /// Neither constructor sets this, so both change-over values start null.
        /// </summary>
        public Guid? ChangeOverValueId
        {
            get { return _changeOverValueId; }
            set { _changeOverValueId = value; }
        }

        public string ChangeOverValue
        {
            get { return _changeOverValue; }
            set { _changeOverValue = value; }
        }

        /// <summary>
        /// Replacing this object detaches it from the one created in the constructor, and the new
        /// ItemBaseData's id need not match this object's id.
        /// </summary>
        public ItemBaseData ItemBaseData
        {
            get { return _itemBaseData; }
            set { _itemBaseData = value; }
        }
        #endregion

        #region Private Fields

        private string _description;
        private double _calculatedQuantity, _userQuantity, _boardFeet, _shippingWeight, _shippingVolume;
        private Dictionary<String, Object> _modelEntityProperties;
        private long? _bandingPackId;
        private int? _bandingPackItemOrder;
        private byte? _ply;
        private double _actualVolume;
        private ItemBaseData _itemBaseData;
        private Guid? _changeOverValueId;
        private String _changeOverValue;
        #endregion
    }
}
