/*
 * Caches BlockModel instances by block id and maps facility ids to their costing configuration
 * block ids. Each indexer returns the stored model for an id, or creates and stores one from
 * whatever it was given, so each id has one model for the cache's lifetime. Clear resets every
 * model and forgets the facility mappings but keeps the models themselves. Enumeration walks the
 * data handle's businesses and their facilities and yields the model for each block that is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class BlockCache : IEnumerable<BlockModel>
    {
        private readonly DataModel _dataModel;

        /// <summary>
        /// Entries are never removed; Clear resets them in place.
        /// </summary>
        private Dictionary<Guid, BlockModel> _table;

        /// <summary>
        /// Maps facility id to costing block id and is created on the first
        /// GetDistinctCostingBlockIds call; the Guid.Empty key stands for the root organization.
        /// </summary>
        private Dictionary<Guid, Guid> _facilityBlockIds;

        internal DataModel Parent
        {
            get { return _dataModel; }
        }

        public BlockModel this[Guid id]
        {
            get
            {
                BlockModel blockModel;
                // On a miss a key-only model is created and stored, even for Guid.Empty.
                if (!_table.TryGetValue(id, out blockModel))
                {
                    blockModel = new BlockModel(id, _dataModel);
                    _table.Add(id, blockModel);
                }
                return blockModel;
            }
        }

        public BlockModel this[ConfigurationBlock configurationBlock]
        {
            get
            {
                BlockModel blockModel;
                // A block seen first through this indexer keeps the given entity, so its later
                // Entity reads do not go to the manager.
                if (!_table.TryGetValue(configurationBlock.Id, out blockModel))
                {
                    blockModel = new BlockModel(configurationBlock, _dataModel);
                    _table.Add(configurationBlock.Id, blockModel);
                }
                return blockModel;
            }
        }

        public BlockModel this[BlockHandle handle]
        {
            get
            {
                BlockModel blockModel;
                if (!_table.TryGetValue(handle.Id, out blockModel))
                {
                    blockModel = new BlockModel(handle, _dataModel);
                    _table.Add(handle.Id, blockModel);
                }
                return blockModel;
            }
        }

        public BlockCache(DataModel dataModel)
        {
            _dataModel = dataModel;
            _table = new Dictionary<Guid, BlockModel>();
        }

        public void Clear()
        {
            // Models are reset rather than removed, so references held elsewhere stay tied to this
            // cache.
            foreach (var bm in _table.Values)
            {
                bm.Clear();
            }
            if (_facilityBlockIds != null)
            {
                _facilityBlockIds.Clear();
            }
        }

        public IEnumerable<Guid> GetDistinctCostingBlockIds(IEnumerable<Guid> facilityIds)
        {
            if (_facilityBlockIds == null)
            {
                _facilityBlockIds = new Dictionary<Guid, Guid>();
            }
            // A set, so each costing block is returned once: two facilities that share block B
            // give just B.
            HashSet<Guid> blockIds = new HashSet<Guid>();

            foreach (Guid facilityId in facilityIds)
            {
                Guid blockId;
                if (_facilityBlockIds.TryGetValue(facilityId, out blockId))
                {
                    blockIds.Add(blockId);
                    continue;
                }

                OrganizationManagerBC orgMgr = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
                // An empty facility id means the root organization, and its nearest costing block
                // is used.
                if (facilityId == Guid.Empty)
                {
                    blockId = ConfigurationBlockManagerBC.GetNearestConfigurationBlock(orgMgr.GetRootOrganization(), ConfigurationBlockTypeIds.Costing).Id;
                    _facilityBlockIds.Add(facilityId, blockId);
                    blockIds.Add(blockId);
                    continue;
                }

                var facility = orgMgr.Get(facilityId);
                // Ids that are not found, or do not belong to a facility, add nothing and are not
                // stored, so they are looked up again on every call.
                if (facility != null && facility.IsFacility)
                {
                    blockId = ConfigurationBlockManagerBC.GetNearestConfigurationBlock(facility, ConfigurationBlockTypeIds.Costing).Id;
                    _facilityBlockIds.Add(facilityId, blockId);
                    blockIds.Add(blockId);
                }
            }
            return blockIds;
        }

        #region IEnumerable<BlockModel> Members

        /// <summary>
        /// Runs lazily: for each business, yields its own block and then its facilities' blocks, so
        /// a block reached twice is yielded twice.
        /// </summary>
        public IEnumerator<BlockModel> GetEnumerator()
        {
            foreach (var bus in _dataModel.DataHandle.BusinessCollection)
            {
                if(bus.Block != null)
                {
                    yield return this[bus.Block];
                }
                foreach (var fac in bus.FacilityCollection)
                {
                    if (fac.Block != null)
                        yield return this[fac.Block];
                }
            }
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
