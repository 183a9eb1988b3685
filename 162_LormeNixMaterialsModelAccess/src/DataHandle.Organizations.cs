using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// What the materials API (part 159) asks of the handle: organizations found without selecting
    /// them, the provider's external material and connector lookups, the obsolete material
    /// categories it restores, and the engineering (legacy id) mappings.
    /// </summary>
    public sealed partial class DataHandle
    {
        private ExternalMaterialLookup _externalMaterialLookup;
        private ConnectorLookup _connectorLookup;
        private List<MaterialCategoryHandle> _obsoleteMaterialCategories;
        private EngineeringHandle _engineeringHandle;

        public ExternalMaterialLookup ExternalMaterialLookup => _externalMaterialLookup ?? (_externalMaterialLookup = _provider.GetExternalMaterialLookup());

        public ConnectorLookup ConnectorLookup => _connectorLookup ?? (_connectorLookup = _provider.GetConnectorLookup());

        public EngineeringHandle EngineeringHandle => _engineeringHandle ?? (_engineeringHandle = new EngineeringHandle(_provider.GetEngineeringProvider()));

        /// <summary>
        /// The categories marked obsolete (hidden), read once from the provider.
        /// </summary>
        public List<MaterialCategoryHandle> ObsoleteMaterialCategories =>
            _obsoleteMaterialCategories ?? (_obsoleteMaterialCategories = _provider.GetObsoleteMaterialCategories(null).Select(MaterialCategoryHandle.Create).ToList());

        public MaterialCategoryHandle GetObsoleteMaterialCategory(Guid materialCategoriesId)
        {
            return ObsoleteMaterialCategories.FirstOrDefault(mc => mc.Id == materialCategoriesId);
        }

        public bool SelectOrganization(Guid organizationId)
        {
            return SelectOrganization(organizationId, out _, out _, out _);
        }

        public bool IsValidOrganization(Guid organizationId)
        {
            return GetOrganization(organizationId, out _, out _, out _, out _);
        }

        /// <summary>
        /// Finds the business or facility with the id, as SelectOrganization does but leaving the
        /// selection as it is. blockIDs lists the blocks from the organization's own up through its
        /// owners to the root.
        /// </summary>
        public bool GetOrganization(Guid organizationId, out BusinessHandle business, out FacilityHandle facility, out BlockHandle block, out List<Guid> blockIDs)
        {
            blockIDs = new List<Guid>();
            facility = null;
            block = null;
            business = BusinessCollection.FirstOrDefault(b => b.Id == organizationId);
            if (business == null)
            {
                foreach (BusinessHandle candidate in BusinessCollection)
                {
                    facility = candidate.FacilityCollection.Find(organizationId);
                    if (facility != null)
                    {
                        business = candidate;
                        break;
                    }
                }
                if (business == null)
                    return false;
                block = facility.Block;
                if (block != null)
                    blockIDs.Add(block.Id);
            }
            else
                block = business.Block;

            for (BusinessHandle owner = business; owner != null; owner = owner.ParentID == Guid.Empty ? null : BusinessCollection.FirstOrDefault(b => b.Id == owner.ParentID))
            {
                if (owner.Block != null && !blockIDs.Contains(owner.Block.Id))
                    blockIDs.Add(owner.Block.Id);
            }
            return true;
        }
    }

    /// <summary>
    /// The engineering provider's legacy (V2) mappings: inventory ids of consider lists and legacy
    /// material ids. Each write commits in the provider's own transaction.
    /// </summary>
    public sealed class EngineeringHandle
    {
        private readonly IEngineeringProvider _provider;

        public EngineeringHandle(IEngineeringProvider provider)
        {
            _provider = provider;
        }

        public Guid? GetEngineeringMaterialsIdMapping(int matType, string legacyId)
        {
            return _provider.GetEngineeringMaterialsIdMapping(matType, legacyId);
        }

        public Guid? GetConsiderListIdByInventoryId(Guid idBlock, string invId, Guid appCatId)
        {
            return _provider.GetConsiderListIdByInventoryId(idBlock, invId, appCatId);
        }

        public void AddV2InventoryIdMapping(Guid materialListsId, string inventoryId)
        {
            var transaction = _provider.BeginTransaction();
            _provider.AddV2InventoryIdMapping(transaction, materialListsId, inventoryId);
            transaction.Commit();
        }

        public void AddMappedEngineeringMaterialsId(Guid materialsId, string legacyId, byte materialType)
        {
            var transaction = _provider.BeginTransaction();
            _provider.AddMappedEngineeringMaterialsId(transaction, materialsId, legacyId, materialType);
            transaction.Commit();
        }
    }
}
