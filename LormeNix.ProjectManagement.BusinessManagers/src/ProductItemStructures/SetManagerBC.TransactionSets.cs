using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The set reads the projects screens (part 182) make: a transaction's sets, shallow loaded, in
    /// one read (the multiple-structure material list), and the items of a set the consolidation
    /// holds as a <see cref="BaseEntity"/>.
    /// </summary>
    public partial class SetManagerBC
    {
        /// <summary>
        /// The sets of the transaction's structures, without their items, through the set
        /// controller (part 180) and its DAC's stored procedure.
        /// </summary>
        public List<Set> GetShallowLoadedSetsForTransaction(long transactionDbId)
        {
            return (List<Set>)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                SetBC.CustomFunction.GetShallowLoadedSetsForTransaction, typeof(Set), transactionDbId);
        }

        /// <summary>
        /// The items of the set; the entity must be a <see cref="Set"/>.
        /// </summary>
        public EntityCollection<Item> GetItems(BaseEntity set)
        {
            if (set == null)
            {
                throw new ArgumentNullException(nameof(set));
            }

            return GetItems(set as Set ?? throw new ArgumentException($"A {set.GetType().Name} is not a set.", nameof(set)));
        }
    }
}
