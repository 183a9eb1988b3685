using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using System.Data.SqlTypes;
using System.Collections.Generic;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Represents a framing model based product item.
    /// </summary>
    [Serializable]
    public class FramingModelReference : CacheableEntity, IParentId
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FramingModelReference"/> class.
        /// </summary>
        public FramingModelReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FramingModelReference"/> class.
        /// </summary>
        /// <param name="id">Unique <see cref="Guid"/> id.</param>
        public FramingModelReference(Guid id) : base(id)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FramingModelReference"/> class.
        /// </summary>
        /// <param name="itemsId">Unique <see cref="Guid"/> itemId.</param>
        /// <param name="modelEntitiesId">Unique <see cref="Guid"/> modelEntitiesId.</param>
        public FramingModelReference(Guid itemsId, Guid modelEntitiesId)
        {
            // Id is left to the base default here; only the full constructor assigns one.
            _itemsId = itemsId;
            _modelEntitiesId = modelEntitiesId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FramingModelReference"/> class.
        /// </summary>
        /// <param name="databaseId">Unique database Id.</param>
        /// <param name="id">Unique <see cref="Guid"/> id.</param>
        /// <param name="itemsId">Unique <see cref="Guid"/> itemId.</param>
        /// <param name="itemsDbId">Unique database itemId.</param>
        /// <param name="modelEntitiesId">Unique <see cref="Guid"/> modelEntitiesId.</param>
        /// <param name="modelEntitiesLength">Length of model entities.</param>
        /// <param name="modelEntitiesPlies">Plies of model entities.</param>
        /// <param name="quantity">Quantity.</param>
        /// <param name="timeStamp"><see cref="SqlBinary"/> timeStamp.</param>
        /// <param name="modelEntitiesLevelName">The _modelEntitiesLevelName.</param>
        /// <param name="parentWallModelId">Wall model id of child panel item.</param>
        public FramingModelReference(long databaseId, Guid id, Guid itemsId, long itemsDbId, Guid modelEntitiesId, double? modelEntitiesLength, int? modelEntitiesPlies, int quantity, SqlBinary timeStamp, string? modelEntitiesLevelName, Guid? parentWallModelId) : this(itemsId, modelEntitiesId)
        {
            _databaseId = databaseId;
            Id = id;
            TimeStamp = timeStamp;
            _itemsDbId = itemsDbId;
            _modelEntitiesLength = modelEntitiesLength;
            _modelEntitiesPlies = modelEntitiesPlies;
            _quantity = quantity;
            _modelEntitiesLevelName = modelEntitiesLevelName;
            _parentWallModelId = parentWallModelId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FramingModelReference"/> class.
        /// </summary>
        /// <param name="toCopy">Instance of <see cref="FramingModelReference"/> to copy from.</param>
        protected FramingModelReference(FramingModelReference toCopy) : base(toCopy._id, toCopy._databaseId)
        {
            // The copy constructor keeps the same id and goes through CopyContentsTo, so both copy
            // paths set the same fields.
            var copyContext = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
            toCopy.CopyContentsTo(copyContext, this);
        }

        #region Fields

        private Guid _itemsId;
        private long _itemsDbId;
        private Guid _modelEntitiesId;
        private double? _modelEntitiesLength;
        private int? _modelEntitiesPlies;
        /// <summary>
        /// A reference counts once unless a quantity is given.
        /// </summary>
        private int _quantity = 1;
        private string? _modelEntitiesLevelName;
        private Guid? _parentWallModelId;
        /// <summary>
        /// Not serialized, so a deserialized instance always raises notifications.
        /// </summary>
        [NonSerialized] private bool _ignoreChangeNotifications;

        #endregion

        /// <summary>
        /// Gets unique <see cref="Guid"/> itemId.
        /// </summary>
        public Guid ItemsId => _itemsId;

        /// <summary>
        /// Gets or sets unique database itemId.
        /// </summary>
        public long ItemsDbId
        {
            get => _itemsDbId;
            set => _itemsDbId = value;
        }

        /// <summary>
        /// Gets unique <see cref="Guid"/> modelEntitiesId.
        /// </summary>
        public Guid ModelEntitiesId => _modelEntitiesId;

        /// <summary>
        /// Gets or sets length of model entity.
        /// </summary>
        public double? ModelEntitiesLength
        {
            get => _modelEntitiesLength;
            set => _modelEntitiesLength = value;
        }

        /// <summary>
        /// Gets or sets plies of model entity.
        /// </summary>
        public int? ModelEntitiesPlies
        {
            get => _modelEntitiesPlies;
            set => _modelEntitiesPlies = value;
        }

        /// <summary>
        /// Gets or sets the framing quantity.
        /// </summary>
        public int Quantity
        {
            get => _quantity;
            set => _quantity = value;
        }

        /// <summary>
        /// Gets or sets name of the floor or level where the model entity is located.
        /// </summary>
        public string? ModelEntitiesLevelName
        {
            get => _modelEntitiesLevelName;
            set => _modelEntitiesLevelName = value;
        }

        /// <summary>
        /// Gets or sets id of parent wall where the model is located.
        /// </summary>
        public Guid? ParentWallModelId
        {
            get => _parentWallModelId;
            set => _parentWallModelId = value;
        }

        /// <inheritdoc />
        public override object Clone()
        {
            return new FramingModelReference(this);
        }

        #region Override

        /// <inheritdoc />
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            var castTarget = (FramingModelReference)target;
            // Notifications stay quiet during the copy when child collections are ignored, and are
            // turned back on afterwards.
            castTarget._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            castTarget.Id = _id;
            castTarget.DatabaseId = _databaseId;
            castTarget.HasChildChanged = HasChildChanged;
            castTarget.TimeStamp = TimeStamp;
            castTarget._itemsId = _itemsId;
            castTarget.ItemsDbId = _itemsDbId;
            castTarget._modelEntitiesId = _modelEntitiesId;
            castTarget.ModelEntitiesLength = _modelEntitiesLength;
            castTarget.ModelEntitiesPlies = _modelEntitiesPlies;
            castTarget.Quantity = _quantity;
            castTarget.ModelEntitiesLevelName = _modelEntitiesLevelName;
            castTarget.ParentWallModelId = _parentWallModelId;
            castTarget._ignoreChangeNotifications = false;
            
            return true;
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Every notification is dropped while a copy is in progress.
            if (!_ignoreChangeNotifications)
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        /// <inheritdoc />
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            var baseResult = base.CheckIfHasChanges(context, target);
            if (baseResult == true)
            {
                return true;
            }

            if (target is not FramingModelReference castedTarget)
            {
                return true;
            }

            // Length compares within tolerance because it is a double; every other field,
            // including ids, must match exactly.
            if (_id == castedTarget._id
                && _databaseId == castedTarget._databaseId
                && _itemsId == castedTarget._itemsId
                && _itemsDbId == castedTarget._itemsDbId
                && _modelEntitiesId == castedTarget._modelEntitiesId
                && PrecisionHelper.IsWithinTolerance(_modelEntitiesLength, castedTarget._modelEntitiesLength, PrecisionHelper.PropertyType.Regular)
                && _modelEntitiesPlies == castedTarget._modelEntitiesPlies
                && _quantity == castedTarget._quantity
                && _modelEntitiesLevelName == castedTarget._modelEntitiesLevelName
                && _parentWallModelId == castedTarget._parentWallModelId)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        protected override LinkedCollection<ChangedEntity>? GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            // This entity has no child collections, so there is never a child change to report.
            var changedEntities = new LinkedCollection<ChangedEntity>();
            return changedEntities;
        }

        /// <inheritdoc />
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            var castCopy = (FramingModelReference)copy;
            // The item id must be in the map; a missing key throws KeyNotFoundException.
            castCopy._itemsId = idDictionary[_itemsId];
            // Zero clears the database id so the copy is not tied to the original item's row.
            castCopy.ItemsDbId = 0;
        }

        /// <inheritdoc />
        public Guid ParentId => _itemsId;

        #endregion
    }
}
