/*
 * Edits one accumulation scheme, which has a name, a description, a timestamp and its rules, and
 * writes it back through a provider. A handle built from a provider mirrors the stored scheme. A
 * handle built with no provider is inserted on its first commit. Rollback restores the provider's
 * values or the empty defaults. Commit opens a sync change scope under the scheme id, inserts or
 * updates the scheme if needed, and then commits the rule collection against the resulting
 * provider. The rules are only loaded when first read, so a scheme whose rules were never touched
 * skips them on commit and rollback.
 */
using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class AccumulationSchemeHandle : HandleBase<IAccumulationSchemeProvider>, IAccumulationScheme
    {
        public Timestamp Timestamp => _timestamp;

        /// <summary>
        /// Null becomes an empty string and whitespace is trimmed, so "  A " and "A" count as the
        /// same name and raise no change event.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                var text = value == null ? string.Empty : value.Trim();
                if (text == _name) return;
                _name = text;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                var text = value == null ? string.Empty : value.Trim();
                if (text == _description) return;
                _description = text;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// Loaded lazily from the current provider. A handle with no provider gets an empty
        /// collection, because the collection constructor returns early on null.
        /// </summary>
        public AccumulationRuleCollection AccumulationRules
        {
            get
            {
                if (_accumulationRuleCollection == null)
                {
                    _accumulationRuleCollection = new AccumulationRuleCollection(Provider);
                }
                return _accumulationRuleCollection;
            }
        }
   

        private Timestamp _timestamp;
        private string _name;
        private string _description;
        private AccumulationRuleCollection _accumulationRuleCollection;

        /// <summary>
        /// Has no provider and an empty id, so Commit inserts it through the parent.
        /// </summary>
        public AccumulationSchemeHandle()
        {
            _timestamp = Timestamp.Empty;
            _name = string.Empty;
            _description = string.Empty;
        }

        /// <summary>
        /// Only copies description and rules; the name is left for the user to give.
        /// </summary>
        public AccumulationSchemeHandle(AccumulationSchemeHandle src)
        {
            // The copy starts with an empty name and timestamp and has no provider, so commit
            // inserts it with the source description and copies of the source rules.
            _timestamp = Timestamp.Empty;
            _name = string.Empty;
            _description = src._description;
            _accumulationRuleCollection = new AccumulationRuleCollection(null);
            foreach (var item in src.AccumulationRules)
                _accumulationRuleCollection.Add(item.Copy(item.RuleName));
        }

        /// <summary>
        /// Fields are assigned directly from the stored scheme, so no change notifications are
        /// raised.
        /// </summary>
        internal AccumulationSchemeHandle(IAccumulationSchemeProvider provider) : base(provider)
        {
            AccumulationScheme scheme = Provider.AccumulationScheme;
            Id = scheme.Id;
            _timestamp = scheme.Timestamp;
            _name = scheme.Name;
            _description = scheme.Description;
        }

        /// <summary>
        /// The setters are bypassed, so name and description are neither trimmed nor null-checked.
        /// Altered is marked true.
        /// </summary>
        public AccumulationSchemeHandle(Guid id, string name, string description)
        {
            Id = id;
            _name = name;
            _description = description;
            _timestamp = Timestamp.Empty;
            Altered = true;
        }

        /// <summary>
        /// Uses the setters so that bound listeners see the reset values.
        /// </summary>
        private void Initialize()
        {
            Name = String.Empty;
            Description = String.Empty;
            _timestamp = Timestamp.Empty;
        }

        /// <summary>
        /// Dereferences item, so a null scheme throws here.
        /// </summary>
        public void Set(AccumulationScheme item)
        {
            Name = item.Name;
            Description = item.Description;
            _timestamp = item.Timestamp;
        }

        internal void Rollback()
        {
            if (Provider != null)
            {
                Set(Provider.AccumulationScheme);
            }
            else
            {
                // With no provider there is nothing to restore, so the handle returns to the
                // default-constructed values.
                Initialize();
            }

            // Skipped if the rules were never loaded, since there is then nothing to restore.
            _accumulationRuleCollection?.Rollback();
        }

        internal IAccumulationSchemeProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            // Opens a change scope keyed by this scheme's id. The finally block closes it, even
            // when an insert or update throws.
            syncInfo.BeginChanges(DataTransfer.MaterialAccumulationProviderId, Id.ToString());
            try
            {
                IAccumulationSchemeProvider result;
                // A handle with no provider is always inserted. A loaded handle is written only if
                // it was altered; otherwise its existing provider is reused.
                if (Altered || Provider == null)
                {
                    var value = new AccumulationScheme(Id, _name, _description);
                    result = Provider == null
                                 ? parentProvider.InsertAccumulationScheme(transaction.Provider, value)
                                 : Provider.Update(transaction.Provider, value);
                    syncInfo.SetHasChanges();
                    transaction.AddCallback<IAccumulationSchemeProvider>(OnCommitComplete, result);
                }
                else
                {
                    result = Provider;
                }

                // The rules are committed against the result, so that rules of a newly inserted
                // scheme attach to the new provider.
                _accumulationRuleCollection?.Commit(transaction, result, syncInfo);

                return result;
            }
            finally
            {
                syncInfo.EndChanges();
            }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
