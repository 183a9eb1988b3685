namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.Interfaces;

    /// <summary>
    /// Implements <see cref="IStructureItemApplicationData"/>.
    /// </summary>
    internal class StructureItemApplicationData : IStructureItemApplicationData
    {
        private IEnumerable<Guid> _framingModelIds;
        /// <summary>
        /// This stays nullable, unlike the single-structure class, so callers must handle a missing
        /// structure.
        /// </summary>
        private Nullable<Guid> _structureId;
        private string _mmdlPath;
        private ItemInfo _itemData;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureItemApplicationData"/> class.
        /// </summary>
        /// <param name="itemIds">Enumerable of Database Id of known <see cref="ProjectManagement.BusinessEntities.ProductItemStructures.Item"/>.</param>
        /// <param name="structureId">Database Id of <see cref="ProjectManagement.BusinessEntities.ProductItemStructures.Structure"/>.</param>
        /// <param name="mmdlPath">Path to MMDL (model) files.</param>
        public StructureItemApplicationData(IEnumerable<Guid> itemIds, Nullable<Guid> structureId, string mmdlPath)
        {
            _framingModelIds = itemIds;
            _structureId = structureId;
            _mmdlPath = mmdlPath;
        }

        /// <summary>
        /// Gets the database Id of the <see cref="ProjectManagement.BusinessEntities.ProductItemStructures.Structure"/>.
        /// </summary>
        public Nullable<Guid> StructureID
        {
            get
            {
                return _structureId;
            }
        }

        /// <summary>
        /// Gets path to MMDL (model) files.
        /// </summary>
        public string MMDLPath
        {
            get
            {
                return _mmdlPath;
            }
        }

        /// <summary>
        /// Gets the Id of the entity, which is the <see cref="ItemID"/>.
        /// </summary>
        public Guid EntityID
        {
            // The entity Id follows the item Id, so it carries the same Guid.Empty result for a
            // null or empty sequence.
            get
            {
                return ItemID;
            }
        }

        /// <summary>
        /// Gets the Id of a known Item.
        /// </summary>
        public Guid ItemID
        {
            // Only the first Id in the sequence is used; any further Ids are ignored.
            get
            {
                // A null sequence yields Guid.Empty rather than an exception, and an empty
                // sequence gives Guid.Empty through FirstOrDefault.
                if (_framingModelIds == null)
                {
                    return Guid.Empty;
                }

                // The sequence is enumerated on every read, so a lazily built query is re-run each
                // time this property is read.
                return _framingModelIds.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets or sets already available item data.
        /// </summary>
        public ItemInfo ItemData
        {
            get
            {
                return _itemData;
            }
            set
            {
                _itemData = value;
            }
        }
    }
}
