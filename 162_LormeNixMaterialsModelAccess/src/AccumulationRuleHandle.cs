using System;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Abstract base class encapsulate an <see cref="AccumulationRule" />
    /// for insertion into the database or during editting.
    /// A subclass is needed for each accumulation rule type.
    /// </summary>
    public abstract class AccumulationRuleHandle: HandleBase<IAccumulationRuleProvider>, IAccumulationRule
    {
        #region Properties

        /// <summary>
        /// <see cref="IAccumulationRule.RuleName" />
        /// </summary>
        public string RuleName
        {
            get { return _name;}
            set
            {
                // Null becomes an empty string and whitespace is trimmed, so "  A " and "A" count
                // as the same name and raise no change.
                string text = value == null ? string.Empty : value.Trim();
                if (text == _name) return;
                _name = text;
                // Both names are raised so bindings on either "Name" or "RuleName" refresh.
                OnPropertyChanged("Name");
                OnPropertyChanged(nameof(RuleName));
            }
        }
        private string _name = string.Empty;

        /// <summary>
        /// <see cref="IAccumulationRule.SortOrder" />
        /// </summary>
        public short SortOrder
        {
            get { return _sortOrder; }
            set
            {
                if (value == _sortOrder) return;
                _sortOrder = value;
                OnPropertyChanged(nameof(SortOrder));
            }
        }
        private short _sortOrder;

        /// <summary>
        /// <see cref="IAccumulationRule.RuleType" />
        /// </summary>
        public abstract AccumulationRuleType RuleType { get; }

        /// <summary>
        /// <see cref="IAccumulationRule.MaterialList" />
        /// </summary>
        public AccumulationMaterialListHandle MaterialList
        {
            get
            {
                // Created on first use so rules whose materials are never opened skip loading and
                // committing them.
                if (_materialList == null)
                {
                    _materialList = new AccumulationMaterialListHandle(Provider);
                }
                return _materialList;
            }
        }
        private AccumulationMaterialListHandle _materialList;

        IAccumulationRuleProperties IAccumulationRule.Properties => InterfaceProperties;

        /// <summary>
        /// Get the <see cref="IAccumulationRuleProperties" /> for this rule.
        /// </summary>
        /// <remarks>
        /// Derived classes must implement and return the type specific <see cref="IAccumulationRuleProperties" />. 
        /// </remarks>
        protected abstract IAccumulationRuleProperties InterfaceProperties { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// <see cref="AccumulationRuleHandle" />
        /// For creating new instances.
        /// </summary>
        public AccumulationRuleHandle()
        {
        }

        /// <summary>
        /// Supports the <paramref name="rule" /> copy semantics.
        /// </summary>
        /// <param name="name">The name for the new rule.</param>
        /// <param name="rule">The rule instance to copy.</param>
        public AccumulationRuleHandle(string name, AccumulationRuleHandle rule)
        {
            // The copy gets the source's sort order and is marked unaltered; it has no provider,
            // so it is still inserted on commit.
            Initialize(name, rule.SortOrder, true);
            // The copy takes the source's material ids into a list with no provider, so they are
            // inserted under the new rule.
            _materialList = new AccumulationMaterialListHandle(rule.MaterialList);
        }

        /// <summary>
        /// <see cref="AccumulationRuleHandle" />
        /// For use with a database connection.
        /// </summary>
        /// <param name="provider">The instance generating this component.</param>
        internal AccumulationRuleHandle(IAccumulationRuleProvider provider)
            : base(provider)
        {
            AccumulationRule value = Provider.AccumulationRule;
            Id = value.Id;
            // Passing true clears Altered, so a freshly loaded rule writes nothing unless it is
            // edited.
            Initialize(value.RuleName, value.SortOrder, true);
        }

        #endregion Constructor

        #region Methods

        private void Initialize(string name, short sortOrder, bool isConstructing)
        {
            RuleName = name;
            SortOrder = sortOrder;

            // Only construction resets Altered; Set and Initialize leave the setter changes
            // marking the handle as altered.
            if (isConstructing)
            {
                Altered = false;
            }
        }

        /// <summary>
        /// Initialize the object to the same state as if default constructed.
        /// </summary>
        protected virtual void Initialize()
        {
            Initialize(null, 0, false);
        }

        /// <summary>
        /// Initialize the object to the specified <see cref="AccumulationRule" />.
        /// </summary>
        /// <param name="value">
        /// The value to used to initialize the object; 
        /// Otherwise the object is initialize to empty if value is null.
        /// </param>
        public virtual void Set(AccumulationRule value)
        {
            // A null value resets the name to empty and the sort order to 0.
            Initialize(value?.RuleName, value?.SortOrder ?? (short)0, false);
        }

        /// <summary>
        /// Create an copy with name <paramref name="name" />.
        /// </summary>
        /// <param name="name">The name for the new rule.</param>
        /// <returns>An <see cref="AccumulationRuleHandle" /> copy.</returns>
        public abstract AccumulationRuleHandle Copy(string name);

        internal IAccumulationRuleProvider Commit(Transaction transaction, IAccumulationSchemeProvider parentProvider,
            DataSyncInfo syncInfo)
        {
            IAccumulationRuleProvider result;
            // if provider is null, it's new
            if (Altered || Provider == null)
            {
                AccumulationRule rule = CreateRule();
                result = Provider == null
                    ? parentProvider.Insert(transaction.Provider, rule)
                    : Provider.Update(transaction.Provider, rule);
                syncInfo.SetHasChanges();
                transaction.AddCallback<IAccumulationRuleProvider>(OnCommitComplete, result);
            }
            else
            {
                result = Provider;
            }

            // The material list is committed after the rule so it can use the rule provider,
            // including one just inserted; an unloaded list is skipped.
            _materialList?.Commit(transaction, result, syncInfo);

            return result;
        }

        /// <summary>
        /// Create a type specific <see cref="AccumulationRule" />.
        /// </summary>
        /// <returns>The created rule.</returns>
        protected abstract AccumulationRule CreateRule();

        #endregion
    }
}
