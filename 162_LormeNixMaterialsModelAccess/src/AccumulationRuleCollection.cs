using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// <see cref="SelectableHandleCollection{TItem, TProvider}"/> specialization
    /// for a collection of <see cref="AccumulationRuleHandle"/> objects.
    /// </summary>
    public sealed class AccumulationRuleCollection : SelectableHandleCollection<AccumulationRuleHandle, IAccumulationRuleProvider>
    {
        /// <summary>
        /// Cosntructs a collection of <see cref="AccumulationRuleHandle"/>.
        /// </summary>
        /// <param name="parentProvider"><see cref="IAccumulationSchemeProvider"/> holding the rules.</param>
        public AccumulationRuleCollection(IAccumulationSchemeProvider parentProvider)
        {
            // A null parent gives an empty collection with nothing selected, used when a scheme is
            // copied.
            if (parentProvider == null) return;

            // After the providers load, the first rule is selected, or none when the scheme has no
            // rules.
            InitializeProviders(parentProvider.GetAccumulationRules(), () => Selected = ActiveList.FirstOrDefault());
        }

        internal void Commit(Transaction transaction, IAccumulationSchemeProvider parentProvider, DataSyncInfo syncInfo)
        {
            // we do not want to call delete on a provider retrieved calling this.Initialize() 
            // because a call to delete marks the provider as if it was deleted in the database by decrementing its timestamp.
            // that will be a problem if another user inserts a new rule using the same data that the provider handed back.
            // instead do not call delete at all unless we really need to.

            HashSet<Guid> activeListIds;
            // Only rules that were loaded and are no longer active get deleted; new rules never
            // had a provider.
            List<IAccumulationRuleProvider> removed;
            // The snapshot is taken under the lock so edits on another thread cannot change the
            // lists while they are compared.
            lock (Lock)
            {
                activeListIds = new HashSet<Guid>(ActiveList.Select(r => r.Id));
                removed = OriginalProviders.Where(p => !activeListIds.Contains(p.AccumulationRule.Id)).ToList();
            }

            // Deletes run before inserts and updates in the same transaction.
            foreach (IAccumulationRuleProvider provider in removed)
            {
                syncInfo.SetHasChanges();
                provider.Delete(transaction.Provider, provider);
            }

            var changed = new List<IAccumulationRuleProvider>();
            // Every active rule is committed, and each one decides for itself whether it writes
            // anything.
            foreach (AccumulationRuleHandle item in this)
            {
                changed.Add(item.Commit(transaction, parentProvider, syncInfo));
            }
            // The collection takes the new provider set only after the transaction completes.
            transaction.AddCallback<IAccumulationRuleProvider[]>(OnCommitComplete, changed.ToArray());
        }

        /// <summary>
        /// <see cref="SelectableHandleCollection{THandle,TProvider}.CreateItem"/>
        /// </summary>
        /// <param name="provider"><see cref="IAccumulationRuleProvider"/> holding the rule.</param>
        /// <returns>An <see cref="AccumulationRuleHandle"/> object.</returns>
        protected override AccumulationRuleHandle CreateItem(IAccumulationRuleProvider provider)
        {
            // Each rule type maps to its own handle class; a new enum value must get a case here
            // or loading throws.
            switch (provider.AccumulationRule.RuleType)
            {
                case AccumulationRuleType.RandomLength:
                   return new RandomLengthRuleHandle(provider);
                case AccumulationRuleType.Range:
                   return new RangeRuleHandle(provider);
                case AccumulationRuleType.TotalLinearFootage:
                   return new TotalLinearFootageRuleHandle(provider);
                case AccumulationRuleType.StockLengthOptimization:
                   return new StockLengthOptimizationRuleHandle(provider);
                default:
                   throw new ArgumentOutOfRangeException(nameof(provider) + "." + nameof(provider.AccumulationRule) + "." + 
                                                         nameof(provider.AccumulationRule.RuleType), provider.AccumulationRule.RuleType,
                                                         "Value was not expected. Did we forget to implement it?");
            }
        }
    }
}
