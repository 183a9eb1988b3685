using System;
using System.Collections.Generic;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessModel;

namespace LormeNix.MaterialManagement.V5Adapter
{
    /// <summary>
    /// Consider lists in the materials model, and the inventory ids of the older (V2) programs
    /// that the model's engineering provider maps to them.
    /// </summary>
    public static class ConsiderListAD
    {
        /// <summary>
        /// Adds the list to the model; it is stored with the next commit.
        /// </summary>
        public static void Insert(ConsiderList considerList)
        {
            DataModel.Instance.ConsiderListCache.Insert(considerList);
        }

        public static Dictionary<Guid, string> GetV2InventoryIDMappings()
        {
            return MaterialCategoryAD.Engineering.GetV2InventoryIdMappings();
        }

        public static string GetInventoryIdByConsiderListsId(Guid considerListsId)
        {
            return MaterialCategoryAD.Engineering.GetInventoryIdByConsiderListsId(considerListsId);
        }

        public static Guid? GetIdByInventoryId(string inventoryId, Guid applicationCategoryId, Guid configurationBlockId)
        {
            return MaterialCategoryAD.Engineering.GetConsiderListIdByInventoryId(configurationBlockId, inventoryId, applicationCategoryId);
        }

        /// <summary>
        /// Stores the inventory id of the list in its own transaction.
        /// </summary>
        public static bool AddV2InventoryIdMapping(Guid considerListsId, string inventoryId)
        {
            var engineering = MaterialCategoryAD.Engineering;
            using (var transaction = engineering.BeginTransaction())
            {
                engineering.AddV2InventoryIdMapping(transaction, considerListsId, inventoryId);
                transaction.Commit();
            }
            return true;
        }
    }
}
