using System;
using System.Collections.Generic;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Specialization of <see cref="ListHandle{MaterialId, AccumulationMaterialListProvider}"/> 
    /// which supports reorder and data transfer commit semantics.
    /// </summary>
    public sealed class AccumulationMaterialListHandle : ListHandle<Guid, IAccumulationMaterialListProvider>
    {
        /// <summary>
        /// Constructs an empty list.
        /// </summary>
        public AccumulationMaterialListHandle()
        {
        }

        /// <summary>
        /// Constructs a list of material ids.
        /// </summary>
        /// <param name="materialIds"> The ids to add to the nascent list.</param>
        public AccumulationMaterialListHandle(IEnumerable<Guid> materialIds) 
            : base(materialIds)
        {
        }

        /// <summary>
        /// Loads the stored ids when a parent provider exists; with a null parent the list starts
        /// empty and Provider stays null, so the next commit inserts it.
        /// </summary>
        internal AccumulationMaterialListHandle(IAccumulationRuleProvider parentProvider)
        {
            if (parentProvider != null)
            {
                Provider = parentProvider.GetAccumulationMaterialList();
                ActiveList.AddRange(Provider.MaterialIds);
            }
        }

        internal IAccumulationMaterialListProvider Commit(Transaction transaction, IAccumulationRuleProvider parentProvider,
            DataSyncInfo syncInfo)
        {
            IAccumulationMaterialListProvider result;
            // A list with no provider has never been stored, so it is written even when unaltered
            // and empty.
            if (Altered || Provider == null)
            {
                IEnumerable<Guid> map = ActiveList;

                // Insert goes through the parent rule, while update passes the rule id so the list
                // stays tied to that rule.
                result = Provider == null
                    ? parentProvider.InsertAccumulationMaterialList(transaction.Provider, map)
                    : Provider.Update(transaction.Provider, parentProvider.AccumulationRule.Id, map);
                syncInfo.SetHasChanges();
                // The handle adopts the returned provider only once the transaction completes,
                // through this callback.
                transaction.AddCallback<IAccumulationMaterialListProvider>(OnCommitComplete, result);
            }
            else
            {
                // Unchanged lists keep their provider, so callers always get one back for the
                // parent.
                result = Provider;
            }

            return result;
        }

    }
}
