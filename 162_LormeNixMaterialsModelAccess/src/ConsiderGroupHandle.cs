using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over one consider list of a block: the materials a design may choose from
    /// for an application category, in order.
    /// </summary>
    public sealed class ConsiderGroupHandle : HandleBase<IConsiderGroupProvider>
    {
        private readonly ConsiderGroupKey _key;
        private string _name;
        private bool _isDefault;
        private bool _isSealIncluded;
        private bool _isAutoManaged;
        private Guid _applicationCategoryId;
        private Guid _costCategoryId;
        private ConsiderMaterialListHandle _materialList;

        public ConsiderGroupKey Key => _key;

        public string Name
        {
            get { return _name; }
            set { if (value == _name) return; _name = value; OnPropertyChanged(); }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { if (value == _isDefault) return; _isDefault = value; OnPropertyChanged(); }
        }

        public bool IsSealIncluded
        {
            get { return _isSealIncluded; }
            set { if (value == _isSealIncluded) return; _isSealIncluded = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// An assembly list kept in step with the component list of the same name.
        /// </summary>
        public bool IsAutoManaged
        {
            get { return _isAutoManaged; }
            set { if (value == _isAutoManaged) return; _isAutoManaged = value; OnPropertyChanged(); }
        }

        public Guid ApplicationCategoryID
        {
            get { return _applicationCategoryId; }
            set { if (value == _applicationCategoryId) return; _applicationCategoryId = value; OnPropertyChanged(); }
        }

        public Guid CostCategoryID
        {
            get { return _costCategoryId; }
            set { if (value == _costCategoryId) return; _costCategoryId = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The materials of the list, loaded on first use.
        /// </summary>
        public ConsiderMaterialListHandle MaterialList => _materialList ?? (_materialList = new ConsiderMaterialListHandle(Provider, false));

        /// <summary>
        /// A new list of the given materials.
        /// </summary>
        public ConsiderGroupHandle(ConsiderGroupKey key, string name, Guid applicationCategoryId, IEnumerable<MaterialKey> materialKeys)
        {
            _key = key;
            Id = key.EntityID;
            _name = name;
            _applicationCategoryId = applicationCategoryId;
            _materialList = new ConsiderMaterialListHandle(materialKeys);
            Altered = true;
        }

        internal ConsiderGroupHandle(IConsiderGroupProvider provider)
            : base(provider)
        {
            ConsiderGroup group = provider.ConsiderGroup;
            _key = group.Key;
            Id = group.Id;
            Set(group);
            Altered = false;
        }

        /// <summary>
        /// Takes over the values of a record (not its key or materials).
        /// </summary>
        internal void Set(ConsiderGroup group)
        {
            Name = group.Name;
            IsDefault = group.IsDefault;
            IsSealIncluded = group.IsSealIncluded;
            IsAutoManaged = group.IsAutoManaged;
            ApplicationCategoryID = group.ApplicationCategoryId;
            CostCategoryID = group.CostCategoryId;
        }

        internal IConsiderGroupProvider Commit(Transaction transaction, IBlockProvider parentProvider, DataSyncInfo syncInfo)
        {
            IConsiderGroupProvider provider = Provider;
            if (Altered || provider == null)
            {
                var group = new ConsiderGroup(_key, _name, _isDefault, _isSealIncluded, _isAutoManaged, _applicationCategoryId, _costCategoryId);
                provider = provider != null
                    ? provider.Update(transaction.Provider, group)
                    : parentProvider.InsertConsiderGroup(transaction.Provider, group);
                syncInfo.SetHasChanges();
                transaction.AddCallback(OnCommitComplete, provider);
            }
            _materialList?.Commit(transaction, provider, syncInfo);
            return provider;
        }

        public override string ToString() => _name;

        /// <summary>
        /// A new, unnamed list of the block.
        /// </summary>
        public ConsiderGroupHandle(Guid blockId)
            : this(new ConsiderGroupKey(blockId, Guid.NewGuid()), string.Empty, Guid.Empty, Enumerable.Empty<MaterialKey>())
        {
        }

        /// <summary>
        /// The lists made with this one for the child application categories (same name, same
        /// cost category).
        /// </summary>
        public IList<ConsiderGroupHandle> Children { get; } = new List<ConsiderGroupHandle>();

        /// <summary>
        /// A detached copy of the list as it is now: same key, values and materials.
        /// </summary>
        public ConsiderGroupHandle Copy()
        {
            var copy = new ConsiderGroupHandle(_key, _name, _applicationCategoryId, MaterialList)
            {
                IsDefault = _isDefault,
                IsSealIncluded = _isSealIncluded,
                IsAutoManaged = _isAutoManaged,
                CostCategoryID = _costCategoryId,
            };
            copy.Altered = Altered;
            return copy;
        }

        /// <summary>
        /// Null for a stored list with no change; else the name it had, its values, and the
        /// materials it gained.
        /// </summary>
        internal (string oldName, ConsiderGroup group, List<MaterialKey> addedMaterialKeys)? GetChanges()
        {
            List<MaterialKey> added = _materialList?.GetAddedMaterialKeys() ?? new List<MaterialKey>();
            if (Provider != null && !Altered && added.Count == 0)
                return null;
            var group = new ConsiderGroup(_key, _name, _isDefault, _isSealIncluded, _isAutoManaged, _applicationCategoryId, _costCategoryId);
            return (Provider?.ConsiderGroup.Name ?? _name, group, added);
        }
    }
}
