using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// A set of a structure: a named container of items and of other sets, with its type (an
    /// application selection list item), its parent set (by database id) and its datum height.
    /// </summary>
    [Serializable]
    public class Set : CacheableEntity, IItemContainer, IPriceableSet
    {
        private string _name;
        private string _description;
        private string _note;
        private Guid? _setParentId;
        private long? _setParentDbId;
        private Guid _structureId;
        private long _structureDbId;
        private Guid _orderTransactionId;
        private long _orderTransactionDbId;
        private Guid _setTypeId;
        private double? _datumHeight;
        private long _createdTime;

        [Associate(nameof(_setTypeId))]
        private ApplicationSelectionListItem _setType;

        private EntityCollection<Item> _items = new EntityCollection<Item>();
        private EntityCollection<Set> _sets = new EntityCollection<Set>();
        private EntityCollection<Pricing> _pricings = new EntityCollection<Pricing>();

        public Set()
        {
        }

        public Set(string description, string note, long? parentSetDbId, string setName, Guid setId, Guid structureId,
            Guid setTypeId, SqlBinary timeStamp, Guid orderTransactionId, double? datumHeight, long createdTime,
            long setDbId, long structureDbId, long orderTransactionDbId)
            : base(setId)
        {
            _description = description;
            _note = note;
            _setParentDbId = parentSetDbId;
            _name = setName;
            _structureId = structureId;
            _setTypeId = setTypeId;
            TimeStamp = timeStamp;
            _orderTransactionId = orderTransactionId;
            _datumHeight = datumHeight;
            _createdTime = createdTime;
            DatabaseId = setDbId;
            _structureDbId = structureDbId;
            _orderTransactionDbId = orderTransactionDbId;
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value); }
        }

        public string Note
        {
            get { return _note; }
            set { Set(ref _note, value); }
        }

        /// <summary>
        /// The note as plain text (the note is kept as rich text).
        /// </summary>
        public string NoteValue
        {
            get { return Common.BusinessEntities.FilterConfiguration.FlowDocumentXmlHandler.ParsePlainTextFromRichText(_note); }
        }

        /// <summary>
        /// The set that holds this set, if any (null for a set directly in its structure).
        /// </summary>
        public Guid? SetParentId
        {
            get { return _setParentId; }
            set { Set(ref _setParentId, value); }
        }

        public long? SetParentDbId
        {
            get { return _setParentDbId; }
            set { Set(ref _setParentDbId, value); }
        }

        public Guid StructureId
        {
            get { return _structureId; }
            set { Set(ref _structureId, value); }
        }

        public long StructureDbId
        {
            get { return _structureDbId; }
            set { Set(ref _structureDbId, value); }
        }

        public Guid OrderTransactionId
        {
            get { return _orderTransactionId; }
            set { Set(ref _orderTransactionId, value); }
        }

        public long OrderTransactionDbId
        {
            get { return _orderTransactionDbId; }
            set { Set(ref _orderTransactionDbId, value); }
        }

        public Guid SetTypeId
        {
            get { return _setTypeId; }
            set { Set(ref _setTypeId, value); }
        }

        public virtual ApplicationSelectionListItem SetType
        {
            get { return _setType; }
            set { Set(ref _setType, value); }
        }

        public double? DatumHeight
        {
            get { return _datumHeight; }
            set { Set(ref _datumHeight, value); }
        }

        public long CreatedTime
        {
            get { return _createdTime; }
            set { Set(ref _createdTime, value); }
        }

        /// <summary>
        /// The structure that holds the set.
        /// </summary>
        public Guid ParentId
        {
            get { return _structureId; }
        }

        public IEnumerable<Item> Items
        {
            get { return _items; }
        }

        public EntityCollection<Item> GetItems()
        {
            return _items;
        }

        public IEnumerable<Set> SubSets
        {
            get { return _sets; }
        }

        public EntityCollection<Set> GetSets()
        {
            return _sets;
        }

        /// <summary>
        /// The first pricing record stands for the set; with no pricings this is null.
        /// </summary>
        public Pricing Pricing
        {
            get { return _pricings.Count <= 0 ? null : _pricings[0]; }
        }

        internal EntityCollection<Pricing> GetPricings()
        {
            return _pricings;
        }

        public PricingLevel PricingGroupLevel
        {
            get { return PricingLevel.Set; }
        }

        IPricingRecord IPriceableEntity.Pricing
        {
            get { return Pricing; }
        }

        IEnumerable<IPriceableSet> IPriceableSet.SubSets
        {
            get { return _sets; }
        }

        IEnumerable<IPriceableItem> IPriceableSet.Items
        {
            get { return _items.OfType<IPriceableItem>(); }
        }

        /// <summary>
        /// Whether the set hangs in another set (it has a parent set), as an item's IsChildOfSet.
        /// </summary>
        public bool IsChildOfSet
        {
            get { return SetParentId.HasValue || SetParentDbId.HasValue; }
        }

        /// <summary>
        /// Whether the set hangs directly in its structure.
        /// </summary>
        public bool IsChildOfStructure
        {
            get { return !IsChildOfSet; }
        }

        /// <summary>
        /// The type of the set's parent in the project tree: its parent set, else its structure.
        /// </summary>
        public Type ParentType
        {
            get { return IsChildOfSet ? typeof(Set) : typeof(Structure); }
        }

        /// <summary>
        /// The database id of the set's parent, with the same precedence as ParentType.
        /// </summary>
        public long? ParentDbId
        {
            get { return IsChildOfSet ? SetParentDbId : StructureDbId; }
        }

        /// <summary>
        /// The set's reference as an export writes it (its database id; none before it is saved),
        /// by which an import appending to its structure finds it again.
        /// </summary>
        public string OriginalReference
        {
            get { return DatabaseId?.ToString(System.Globalization.CultureInfo.InvariantCulture); }
        }
    }
}
