/*
 * Holds the shared reporting fields of one item: quantity, ordering, note, reference text, report
 * grouping, pricing, set and structure ids, and flags. Four getters (OptionalFg, ReportGroup,
 * ReportHeader and GroupOrder) prefer an attached ReportGroup entity. Each read copies the
 * entity's value into the backing field before returning it, so the entity overrides whatever the
 * constructor or setter stored. TotalSellingPrice, UnitCost and TotalCost are computed from
 * Pricing and Quantity on every read.
 */
using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ManufacturingConfiguration;

namespace LormeNix.Management.Reporting.Entities
{
    public class ItemBaseData : IntData, ITrackingPointFields, IUserDefinedFields
    {

        #region Properties

        public bool OptionalFg
        {
            get
            {
                // While ReportGroupEntity is set, a value written through this setter is replaced
                // on the next read by IncludeAsOptional. If the entity is later cleared, the last
                // copied value remains, not the one set before.
                if (_reportGroupEntity != null)
                {
                    _optionalFg = _reportGroupEntity.IncludeAsOptional;
                }

                return _optionalFg;
            }
            set { _optionalFg = value; }
        }

        public long? SetId
        {
            get { return _setId; }
            set { _setId = value; }
        }

        public long StructureId
        {
            get { return _structureId; }
            set { _structureId = value; }
        }

        /// <summary>
        /// Signed int with no range check; whatever is stored here feeds straight into
        /// TotalSellingPrice and TotalCost.
        /// </summary>
        public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        public NoteData Note
        {
            get { return _note; }
            set { _note = value; }
        }

        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        public string ReferenceSuffix
        {
            get { return _referenceSuffix; }
            set { _referenceSuffix = value; }
        }

        public string Product
        {
            get { return _product; }
            set { _product = value; }
        }

        public string ReportGroup
        {
            get
            {
                // Same pattern as OptionalFg: the entity's Name wins while attached and stays in
                // the field after the entity is removed.
                if (_reportGroupEntity != null)
                {
                    _reportGroup = _reportGroupEntity.Name;
                }

                return _reportGroup;
            }
            set { _reportGroup = value; }
        }

        public string ReportHeader
        {
            get
            {
                // Header follows the same copy-on-read rule as Name.
                if (_reportGroupEntity != null)
                {
                    _reportHeader = _reportGroupEntity.Header;
                }

                return _reportHeader;
            }
            set { _reportHeader = value; }
        }

        public string ItemSettings
        {
            get { return _itemSettings; }
            set { _itemSettings = value; }
        }

        public string OrganizingRule
        {
            get { return _organizingRule; }
            set { _organizingRule = value; }
        }

        public string GroupComposition
        {
            get { return _groupComposition; }
            set { _groupComposition = value; }
        }

        public int? GroupOrder
        {
            get
            {
                // Copies the entity's ItemOrder into the field the same way, so the entity's order
                // takes precedence over the constructor's itemGroupOrder.
                if (_reportGroupEntity != null)
                {
                    _itemGroupOrder = _reportGroupEntity.ItemOrder;
                }

                return _itemGroupOrder;
            }
            set { _itemGroupOrder = value; }
        }

        public PricingData Pricing
        {
            get { return _pricingData; }
            set { _pricingData = value; }
        }

        public Dictionary<String, Object> TrackingPointFields
        {
            get { return _trackingPointFields; }
            set { _trackingPointFields = value; }
        }

        public decimal TotalSellingPrice
        {
            // The unit price is multiplied by quantity, and the undistributed amount is added
            // once. Example: UnitSellingPrice 10, Quantity 3 and UnitSellingPriceNotDistributed 5
            // give 35. Pricing must be non-null, and the single-id constructor leaves it null.
            get { return (_pricingData.UnitSellingPrice * _quantity) + _pricingData.UnitSellingPriceNotDistributed; }
        }

        public decimal UnitCost
        {
            // Per-unit cost is material plus labor, without the quantity.
            get { return (_pricingData.MaterialCost + _pricingData.LaborCost); }
        }

        public decimal TotalCost
        {
            // Builds on UnitCost, so MaterialCost 4, LaborCost 6 and Quantity 3 give 30. Quantity
            // converts to decimal before the multiply.
            get { return (UnitCost * _quantity); }
        }

        /// <summary>
        /// Setting this entity changes what OptionalFg, ReportGroup, ReportHeader and GroupOrder
        /// return on their next read.
        /// </summary>
        public ReportGroup ReportGroupEntity
        {
            get { return _reportGroupEntity; }
            set { _reportGroupEntity = value; }
        }

        public string MarkupCalculationMethod
        {
            get { return _markupCalculationMethod; }
            set { _markupCalculationMethod = value; }
        }

        /// <summary>
        /// Stored only; none of the price getters here use it.
        /// </summary>
        public int StructurePricingMultiplier
        {
            get { return _structurePricingMultiplier; }
            set { _structurePricingMultiplier = value; }
        }

        public Dictionary<String, Object> UserDefinedFields
        {
            get { return _userDefinedFields; }
            set { _userDefinedFields = value; }
        }

        public bool IsSpecialOrder
        {
            get { return _isSpecialOrder; }
            set { _isSpecialOrder = value; }
        }

        public bool IsPackaged
        {
            get { return _isPackaged; }
            set { _isPackaged = value; }
        }

        public long? StructureDeliveryGroupId
        {
            get { return _structureDeliveryGroupId; }
            set { _structureDeliveryGroupId = value; }
        }

        public long? StructureProdGroupId
        {
            get { return _structureProdGroupId; }
            set { _structureProdGroupId = value; }
        }

        public bool IsBOMItem
        {
            get { return _isBOMItem; }
            set { _isBOMItem = value; }
        }

        public string BeamLocation
        {
            get
            {
                return _beamLocation;
            }
            set
            {
                _beamLocation = value;
            }
        }

        public bool IsRoundToStockLength
        {
            get { return _isRoundToStockLength; }
            set { _isRoundToStockLength = value; }
        }

        #endregion
        
        #region Constructors

        /// <summary>
        /// Sets only the id. Pricing, note and both dictionaries stay null, and strings are null
        /// except BeamLocation, which starts empty.
        /// </summary>
        public ItemBaseData(long itemId) : base(itemId) { }

        /// <summary>
        /// The note is wrapped in a new NoteData, and the tracking point and user-defined field
        /// dictionaries start empty. The delivery group, production group, special order, packaged,
        /// BOM and round-to-stock values are not parameters and keep their defaults.
        /// </summary>
        public ItemBaseData(long itemId, long? setId, long structureId, int quantity, int sortOrder, string formattedNote, string reference, 
            string product, string reportGroup, string reportHeader, string itemSettings, string organizingRule, string groupComposition, 
            int? itemGroupOrder, PricingData pricingData, bool optionalFg, string markupCalculationMethod, int structurePricingMultiplier, string referenceSuffix)
            : base(itemId)
        {
            _setId = setId;
            _structureId = structureId;
            _quantity = quantity;
            _sortOrder = sortOrder;
            _note = new NoteData(formattedNote);
            _reference = reference;
            _referenceSuffix = referenceSuffix;
            _product = product;
            _reportGroup = reportGroup;
            _reportHeader = reportHeader;
            _itemSettings = itemSettings;
            _organizingRule = organizingRule;
            _groupComposition = groupComposition;
            _itemGroupOrder = itemGroupOrder;
            _pricingData = pricingData;
            _trackingPointFields = new Dictionary<string, object>();
            _optionalFg = optionalFg;
            _markupCalculationMethod = markupCalculationMethod;
            _structurePricingMultiplier = structurePricingMultiplier;
            _userDefinedFields = new Dictionary<string, object>();
        }

        #endregion

        #region Private Fields

        long? _setId, _structureDeliveryGroupId, _structureProdGroupId;
        long _structureId;
        int _quantity, _sortOrder;
        NoteData _note;
        string _reference, _referenceSuffix, _product, _reportGroup, _reportHeader, _itemSettings, _organizingRule, _groupComposition;
        int? _itemGroupOrder;
        PricingData _pricingData;
        Dictionary<string, object> _trackingPointFields;
        bool _optionalFg, _isSpecialOrder, _isPackaged, _isBOMItem, _isRoundToStockLength;
        ReportGroup _reportGroupEntity;
        string _markupCalculationMethod;
        int _structurePricingMultiplier;
        Dictionary<string, object> _userDefinedFields;
        /// <summary>
        /// Initialised to an empty string so BeamLocation is non-null even though neither
        /// constructor sets it.
        /// </summary>
        private string _beamLocation = string.Empty;
        #endregion
    }
}
