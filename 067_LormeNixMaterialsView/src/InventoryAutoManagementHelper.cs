using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Manage auto inventory for composite materials (e.g. Hanger Assemblies and Wall Products)
    /// containing assembly or member materials.
    /// </summary>
    /// <remarks>
    /// Rules:
    /// 1) When global inventory on an assembly material changes, the component materials are set inventory too. 
    /// 2) When global inventory on a component material is set, the assembly materials that use the component are all set inventory too.
    /// 3) When global inventory on a component material is cleared, the any assembly materials that depend on the component are all cleared inventory.
    /// </remarks>
    public static class InventoryAutoManagementHelper
    {
        /// <summary>
        /// These lookups are built once on first use and kept for the process; later added or
        /// changed assemblies are not reflected.
        /// </summary>
        private static Dictionary<Guid, List<ILormeNixCompositeHandle>> _lookupAssemblyMaterialsByMatCat;
        private static Dictionary<Guid, HashSet<ILormeNixCompositeHandle>> _lookupAssemblyMaterialsByMember;
        /// <summary>
        /// Caches both found and not-found keys; a null entry marks an ID that did not resolve.
        /// </summary>
        private static Dictionary<Guid, MaterialKey> _lookupMaterialKey = new Dictionary<Guid, MaterialKey>();

        private static DataHandle Data
        {
            get { return MMSController.DataHandle; }
        }

        private static BlockHandle Block
        {
            get { return MMSController.DataHandle.SelectedBlockHandle; }
        }

        /// <summary>
        /// Changes are grouped by material category and each group is handled separately; every key
        /// must be a MaterialHandle with a category ID.
        /// </summary>
        public static void RunAutoManagementCheck(List<KeyValuePair<MaterialHandle, bool>> changedMaterials)
        {
            var groups = changedMaterials.GroupBy(kvp => kvp.Key.MaterialCategoryID);
            foreach (var materialInvGroup in groups)
            {
                RunAutoManagementCheck(Data.MaterialCategoryCollection.Find(materialInvGroup.Key), materialInvGroup.ToList());
            }
        }

        /// <summary>
        /// The list is always emptied before returning, so callers can reuse it as a queue of
        /// pending changes. An unknown category drops the changes without acting on them.
        /// </summary>
        public static void RunAutoManagementCheck(MaterialCategoryHandle matCat, List<KeyValuePair<MaterialHandle, bool>> changedMaterials)
        {
            if (matCat == null)
            {
                changedMaterials.Clear();
                return;
            }

            // If the list is empty, there is nothing to do
            if (!changedMaterials.Any())
            {
                return;
            }

            // If the material category doesn't relate to component or assembly materials, then we don't need to do further checks.
            if (!IsAssemblyRelatedMaterialCategory(matCat))
            {
                changedMaterials.Clear();
                return;
            }

            // The first call with an assembly-related category builds both lookup tables.
            if (_lookupAssemblyMaterialsByMatCat == null)
            {
                BuildAssemblyMaterialLookup();
            }

            List<ILormeNixCompositeHandle> assemblyMembers;
            // Categories in this table hold assemblies; any other related category is treated as
            // holding components.
            if (_lookupAssemblyMaterialsByMatCat.TryGetValue(matCat.Id, out assemblyMembers))
            {
                // The materials are all assemblies or wall products

                foreach (KeyValuePair<MaterialHandle, bool> materialInventory in changedMaterials)
                {
                    // Only setting inventory on an assembly reaches its components; clearing it
                    // leaves components unchanged.
                    if (materialInventory.Value)
                    {
                        var assemblyHandle = materialInventory.Key as ILormeNixCompositeHandle;
                        if (assemblyHandle != null)
                        {
                            // Set inventory on every component of the assembly.
                            foreach (var memberGuid in assemblyHandle.CompositeMemberIDs)
                            {
                                MaterialKey memberMaterialkey = LookupMaterialKey(memberGuid);
                                // Component IDs that do not resolve to a material key are skipped.
                                if (memberMaterialkey != null)
                                {
                                    Block.InventoryCollection[memberMaterialkey.MaterialCategoryKey][memberMaterialkey.EntityID] = true;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // The materials are all assembly components

                foreach (var materialInventory in changedMaterials)
                {
                    MaterialHandle memberMaterialHandle = materialInventory.Key;
                    
                    // Components used by no assembly need no further work.
                    if (_lookupAssemblyMaterialsByMember.TryGetValue(memberMaterialHandle.Id, out HashSet<ILormeNixCompositeHandle> assemblyMembersSet))
                    {
                        if (materialInventory.Value)
                        {
                            // If an assembly member is set inventory, set assemblies that use the member to inventory.
                            foreach (var assemblySetupHandle in assemblyMembersSet)
                            {
                                var assemblyMaterialHandle = (MaterialHandle) assemblySetupHandle;
                                // Assemblies already in inventory are skipped, which also avoids
                                // rechecking their other components.
                                if (!Block.InventoryCollection[assemblyMaterialHandle.MaterialCategoryID][assemblyMaterialHandle.Id])
                                {
                                    bool allMembersHaveInventory = true;
                                    foreach (var memberGuid in assemblySetupHandle.CompositeMemberIDs)
                                    {
                                        // The changed component counts as in inventory, whatever
                                        // the collection shows yet.
                                        if (memberGuid != memberMaterialHandle.Id)
                                        {
                                            var memberKey = LookupMaterialKey(memberGuid);
                                            // Unresolved members do not block the assembly; only a
                                            // resolved member without inventory does.
                                            if (memberKey != null && !Block.InventoryCollection[memberKey.MaterialCategoryKey][memberKey.EntityID])
                                            {
                                                allMembersHaveInventory = false;
                                                break;
                                            }
                                        }
                                    }

                                    // In case some non-composite members don't have the inventory set, we must continue checking.
                                    if (allMembersHaveInventory)
                                    {
                                        Block.InventoryCollection[assemblyMaterialHandle.MaterialCategoryID][assemblyMaterialHandle.Id] = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // If the member inventory is cleared, clear the inventory for any assembly using that member.
                            foreach (var assemblySetupHandle in assemblyMembersSet)
                            {
                                var assemblyMaterialHandle = (MaterialHandle) assemblySetupHandle;
                                // Clearing is unconditional: one component without inventory
                                // clears every assembly using it.
                                Block.InventoryCollection[assemblyMaterialHandle.MaterialCategoryID][assemblyMaterialHandle.Id] = false;
                            }
                        }
                    }
                }
            }

            changedMaterials.Clear();            
        }

        /// <summary>
        /// Data.FindMaterialKey is called at most once per ID; an invalid key is cached as null.
        /// </summary>
        private static MaterialKey LookupMaterialKey(Guid materialId)
        {
            // Keep a cache of lookup table because Find is expensive
            if (_lookupMaterialKey.TryGetValue(materialId, out var memberKey))
            {
                return memberKey;
            }

            memberKey = Data.FindMaterialKey(materialId);
            if (memberKey.IsValid)
            {
                // Add throws if the ID is already cached; the TryGetValue above guards that within
                // this method.
                _lookupMaterialKey.Add(materialId, memberKey);
                return memberKey;
            }
            _lookupMaterialKey.Add(materialId, null);
            return null;
        }

        private static void BuildAssemblyMaterialLookup()
        {
            _lookupAssemblyMaterialsByMatCat = new Dictionary<Guid, List<ILormeNixCompositeHandle>>();

            foreach (var matcat in Data.MaterialCategoryCollection.OfType<ILormeNixCompositeAssemblyCategory>())
            {
                var m = (MaterialCategoryHandle) matcat;
                _lookupAssemblyMaterialsByMatCat.Add(m.Id, m.MaterialCollection.OfType<ILormeNixCompositeHandle>().ToList());
            }

            // Reverse map from component ID to the assemblies that use it; the HashSet keeps an
            // assembly listed once even when a component repeats in it.
            _lookupAssemblyMaterialsByMember = new Dictionary<Guid, HashSet<ILormeNixCompositeHandle>>();
            foreach (KeyValuePair<Guid, List<ILormeNixCompositeHandle>> item in _lookupAssemblyMaterialsByMatCat)
            {
                foreach (var handle in item.Value)
                {
                    // Build reverse mapping for assembly member guids
                    foreach (var member in handle.CompositeMemberIDs)
                    {
                        if (!_lookupAssemblyMaterialsByMember.TryGetValue(member, out var memberList))
                        {
                            memberList = new HashSet<ILormeNixCompositeHandle>();
                            _lookupAssemblyMaterialsByMember.Add(member, memberList);
                        }
                        memberList.Add(handle);
                    }
                }
            }

            // Prime the lookup by member key list
            foreach (var memType in Data.MaterialCategoryCollection.OfType<ILormeNixCompositeMemberCategory>())
            {
                foreach (var memb in ((MaterialCategoryHandle) memType).MaterialCollection)
                {
                    // Pre-filling keys for used components saves later lookups; this Add throws if
                    // that ID was cached earlier.
                    if (_lookupAssemblyMaterialsByMember.ContainsKey(memb.Id))
                    {
                        _lookupMaterialKey.Add(memb.Id, memb.Key);
                    }
                }
            }
        }

        /// <summary>
        /// True for assembly or component categories; every other category is ignored by the check.
        /// </summary>
        public static bool IsAssemblyRelatedMaterialCategory(MaterialCategoryHandle matCat)
        {
            return matCat is ILormeNixCompositeAssemblyCategory || matCat is ILormeNixCompositeMemberCategory;
        }
    }
}
