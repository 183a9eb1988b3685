/*
 * Holds an editable copy of one substitution group, loaded either from an
 * ISubstitutionGroupProvider or from plain values, and carries it through rollback and commit. The
 * provider it was loaded from is the baseline: Rollback restores IsCheckStock from it. When the
 * handle is marked Altered, Commit writes an updated group through that provider and then hands
 * the resulting provider to the lazily built order collection. After a commit, the transaction
 * callback installs the new provider as the next baseline. Identity rests on the group id alone.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Class containing substitution group data.
    /// </summary>
    public sealed class SubstitutionGroupHandle : HandleBase
    {
        #region Fields

        /// <summary>
        /// This is the source of the stored baseline values. It is null for handles built with the
        /// public constructor, and OnCommitComplete replaces it with the committed provider.
        /// </summary>
        ISubstitutionGroupProvider _provider;
        readonly Guid _id;
        readonly SubstitutionCategory _category;
        bool _isCheckStock;
        SubstitutionOrderCollection _substitutionOrderCollection;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the substitution category. 
        /// </summary>
        public SubstitutionCategory Category
        {
            get { return _category; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to check for stock in this substitution group.
        /// </summary>
        public bool IsCheckStock
        {
            get { return _isCheckStock; }
            set
            {
                if (value == _isCheckStock) return;
                _isCheckStock = value;
                OnPropertyChanged("IsCheckStock");
            }
        }

        /// <summary>
        /// The current collection of substitutions.
        /// </summary>
        public SubstitutionOrderCollection SubstitutionOrderCollection
        {
            get
            {
                if (_substitutionOrderCollection == null)
                {
                    // Built on first access from the current provider. Rollback and Commit skip it
                    // while it is null, so an untouched order list costs no work.
                    _substitutionOrderCollection = new SubstitutionOrderCollection(_provider);
                }
                return _substitutionOrderCollection;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="provider"></param>
        internal SubstitutionGroupHandle(ISubstitutionGroupProvider provider)
        {
            _provider = provider;
            var substitutionGroup = _provider.SubstitutionGroup;
            _id = substitutionGroup.Id;
            _category = substitutionGroup.SubstitutionCategory;
            _isCheckStock = substitutionGroup.IsCheckStock;
        }

        public SubstitutionGroupHandle(Guid id, SubstitutionCategory category, bool isCheckStock)
        {
            _provider = null;
            _id = id;
            _category = category;
            _isCheckStock = isCheckStock;
            // A handle without a provider has no stored baseline, so it starts out marked as
            // changed.
            Altered = true;
        }

        void Initialize()
        {
            IsCheckStock = false;
        }

        public void Set(SubstitutionGroup substitutionGroup)
        {
            IsCheckStock = substitutionGroup.IsCheckStock;
        }

        /// <summary>
        /// Restores values to the initially loaded values.
        /// </summary>
        internal void Rollback()
        {
            // Handles with a stored baseline reload it. New handles fall back to the default, so
            // IsCheckStock becomes false.
            if (_provider != null)
                Set(_provider.SubstitutionGroup);
            else
                Initialize();
            if (_substitutionOrderCollection != null)
                _substitutionOrderCollection.Rollback();
        }

        /// <summary>
        /// Commits changes to disk.
        /// </summary>
        /// <param name="transaction"></param>
        /// <param name="parentProvider"></param>
        /// <param name="syncInfo"></param>
        /// <returns>An instance of <see cref="ISubstitutionGroupProvider"/></returns>
        /// <exception cref="ApplicationException"></exception>
        internal ISubstitutionGroupProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Only loaded handles can be written, because the update goes through the existing
            // provider.
            if (_provider == null)
                throw new ApplicationException("Substitution Group cannot be new.");
            // Paired with EndChanges in the finally block, so the change scope closes even when
            // Update or the order commit throws.
            syncInfo.BeginChanges(DataTransfer.MaterialSubstitutionCategoriesProviderId, Id.ToString());
            try
            {
                ISubstitutionGroupProvider provider;
                if (Altered)
                {
                    // The group is rebuilt from the current field values. Id and category are
                    // readonly, so only IsCheckStock can differ from the baseline.
                    var substitutionGroup = new SubstitutionGroup(_id, _category, _isCheckStock);
                    provider = _provider.Update(transaction.Provider, substitutionGroup);
                    syncInfo.SetHasChanges();
                    // The baseline is not swapped here. OnCommitComplete does that when the
                    // transaction runs its callbacks, so the old provider stays in place until
                    // then.
                    transaction.AddCallback(OnCommitComplete, provider);
                }
                else
                    provider = _provider;
                // Orders are committed against the provider just produced, or against the existing
                // one when the group itself did not change.
                if (_substitutionOrderCollection != null)
                    _substitutionOrderCollection.Commit(transaction, provider, syncInfo);
                return provider;
            }
            finally
            {
                syncInfo.EndChanges();
            }
        }

        void OnCommitComplete(ISubstitutionGroupProvider arg)
        {
            _provider = arg;
            Altered = false;
        }

        public override bool Equals(object obj)
        {
            var instance = obj as SubstitutionGroupHandle;
            if (instance != null)
                return Id.Equals(instance.Id);
            return false;
        }

        public override int GetHashCode()
        {
            return _id.GetHashCode();
        }

        public override string ToString()
        {
            return _category.Name;
        }
    }
}
