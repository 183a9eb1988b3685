using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over one application category (where materials are used: truss members,
    /// plates, hanger assemblies, or a category a user adds under another), with the materials of
    /// each material category that apply to it.
    /// </summary>
    public sealed class ApplicationCategoryHandle : HandleBase<IApplicationCategoryProvider>
    {
        private string _name;
        private string _description;
        private string _note;
        private bool _isUserDefined;
        private Guid _parent;
        private Guid _substitutionCategoryId;
        private byte _sortType;
        private bool _validConsiderListRequired;
        private ApplicationMaterials _applicationMaterials;

        public string Name
        {
            get { return _name; }
            set { if (value == _name) return; _name = value; OnPropertyChanged(); }
        }

        public string Description
        {
            get { return _description; }
            set { if (value == _description) return; _description = value; OnPropertyChanged(); }
        }

        public string Note
        {
            get { return _note; }
            set { if (value == _note) return; _note = value; OnPropertyChanged(); }
        }

        public bool IsUserDefined
        {
            get { return _isUserDefined; }
            set { if (value == _isUserDefined) return; _isUserDefined = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The parent category, or Guid.Empty for a top-level one.
        /// </summary>
        public Guid Parent
        {
            get { return _parent; }
            set { if (value == _parent) return; _parent = value; OnPropertyChanged(); }
        }

        public Guid SubstitutionCategoryId
        {
            get { return _substitutionCategoryId; }
            set { if (value == _substitutionCategoryId) return; _substitutionCategoryId = value; OnPropertyChanged(); }
        }

        public byte SortType
        {
            get { return _sortType; }
            set { if (value == _sortType) return; _sortType = value; OnPropertyChanged(); }
        }

        public bool ValidConsiderListRequired
        {
            get { return _validConsiderListRequired; }
            set { if (value == _validConsiderListRequired) return; _validConsiderListRequired = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Not stored yet: the next commit inserts it.
        /// </summary>
        public bool IsNew => Provider == null;

        /// <summary>
        /// The applicable materials, per material category, loaded on first use.
        /// </summary>
        public ApplicationMaterials ApplicationMaterials
        {
            get
            {
                if (_applicationMaterials == null)
                    _applicationMaterials = new ApplicationMaterials(Provider);
                return _applicationMaterials;
            }
        }

        /// <summary>
        /// A new user-defined top-level category.
        /// </summary>
        public ApplicationCategoryHandle()
            : this(Guid.NewGuid(), string.Empty, string.Empty, string.Empty, true, Guid.Empty, Guid.Empty, 0)
        {
        }

        public ApplicationCategoryHandle(Guid id, string name, string description, string note, bool isUserDefined,
            Guid parent, Guid substitutionCategoryId, byte sortType)
        {
            Id = id;
            _name = name;
            _description = description;
            _note = note;
            _isUserDefined = isUserDefined;
            _parent = parent;
            _substitutionCategoryId = substitutionCategoryId;
            _sortType = sortType;
            Altered = true;
        }

        internal ApplicationCategoryHandle(IApplicationCategoryProvider provider)
            : base(provider)
        {
            ApplicationCategory item = provider.ApplicationCategory;
            Id = item.Id;
            _name = item.Name;
            _description = item.Description;
            _note = item.Note;
            _isUserDefined = item.IsUserDefined;
            _parent = item.Parent;
            _substitutionCategoryId = item.SubstitutionCategoryId;
            _sortType = item.SortType;
            _validConsiderListRequired = item.ValidConsiderListRequired;
        }

        /// <summary>
        /// The applicable materials of each of the material categories.
        /// </summary>
        public IEnumerable<MaterialCategoryApplicationHandle> GetApplicationMaterials(IEnumerable<Guid> materialCategoryIds)
        {
            return materialCategoryIds.Select(id => ApplicationMaterials[id]).ToList();
        }

        /// <summary>
        /// Whether the material applies to this category.
        /// </summary>
        public bool IsApplicable(MaterialHandle material)
        {
            return ApplicationMaterials[material.MaterialCategoryID][material.Id];
        }

        /// <summary>
        /// Writes the category when it is new or altered, then the applicable materials that were
        /// loaded, under the written category; both are recorded for the data sync under its id.
        /// </summary>
        internal IApplicationCategoryProvider Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
        {
            syncInfo.BeginChanges(DataTransfer.ApplicationCategoriesProviderId, Id.ToString());
            try
            {
                IApplicationCategoryProvider provider = Provider;
                if (Altered || provider == null)
                {
                    var item = new ApplicationCategory(Id, _name, _description, _note, _isUserDefined, _parent,
                        _substitutionCategoryId, _sortType, _validConsiderListRequired);
                    provider = provider != null
                        ? provider.Update(transaction.Provider, item)
                        : parentProvider.InsertApplicationCategory(transaction.Provider, item);
                    syncInfo.SetHasChanges();
                    transaction.AddCallback(OnCommitComplete, provider);
                }

                _applicationMaterials?.Commit(transaction, provider, syncInfo);
                return provider;
            }
            finally
            {
                syncInfo.EndChanges();
            }
        }

        public override string ToString() => _name;
    }
}
