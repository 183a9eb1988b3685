using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A configuration block's list of the materials to consider for an application category, in
    /// their order; a list of a child category stands under the parent category's list of the same
    /// name.
    /// </summary>
    [Serializable]
    public class ConsiderList : CacheableEntity, IConsiderList
    {
        private readonly Guid _applicationCategoryId;
        private readonly string _name;
        private readonly bool _isDefault;
        private readonly bool _isIncludedForSeals;
        private readonly Guid _configurationBlocksId;
        private readonly Guid? _materialCostCategoriesId;
        private bool _hasParent;
        private Guid _parentId;
        private bool _isAutoManaged;
        private readonly List<ConsiderMaterial> _considerMaterials = new List<ConsiderMaterial>();
        private readonly List<Organization> _considerFacilities = new List<Organization>();

        public ConsiderList(Guid id, Guid applicationCategoryId, string name, bool isDefault, bool isIncludedForSeals,
            Guid configurationBlocksId, Guid? materialCostCategoriesId, bool hasParent, Guid parentId, bool isAutoManaged,
            SqlBinary timestamp)
            : base(id)
        {
            _applicationCategoryId = applicationCategoryId;
            _name = name;
            _isDefault = isDefault;
            _isIncludedForSeals = isIncludedForSeals;
            _configurationBlocksId = configurationBlocksId;
            _materialCostCategoriesId = materialCostCategoriesId;
            _hasParent = hasParent;
            _parentId = parentId;
            _isAutoManaged = isAutoManaged;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// An empty list, which a serialization surrogate (part 079) fills.
        /// </summary>
        public ConsiderList()
            : this(Guid.NewGuid(), Guid.Empty, null, false, false, Guid.Empty, null, false, Guid.Empty, false, SqlBinary.Null)
        {
        }

        /// <summary>
        /// A new list of the application category in the configuration block (part 079).
        /// </summary>
        public ConsiderList(string name, IApplicationCategory applicationCategory, IConfigurationBlock block)
            : this(Guid.NewGuid(), name, applicationCategory, block)
        {
        }

        public ConsiderList(Guid id, string name, IApplicationCategory applicationCategory, IConfigurationBlock block)
            : this(id, applicationCategory == null ? Guid.Empty : applicationCategory.Id, name, false, false,
                  block == null ? Guid.Empty : block.Id, null, false, Guid.Empty, false, SqlBinary.Null)
        {
            ApplicationCategory = applicationCategory as ApplicationCategory;
            ConfigurationBlock = block;
        }

        /// <summary>
        /// Tells whether an application category is one of the assembly categories; the business
        /// model (part 105) sets it from the store's required categories.
        /// </summary>
        public static Func<Guid, bool> IsAssemblyApplicationCategoryId { get; set; }

        /// <summary>
        /// A list of an assembly application category, whose lists may be managed automatically.
        /// </summary>
        public bool IsAssemblyConsiderList => IsAssemblyApplicationCategoryId != null && IsAssemblyApplicationCategoryId(_applicationCategoryId);

        /// <summary>
        /// The parent list under the older materials API's name (part 079); setting it sets the parent.
        /// </summary>
        public Guid MasterMaterialListsID
        {
            get { return _parentId; }
            set
            {
                _parentId = value;
                _hasParent = value != Guid.Empty;
            }
        }

        public Guid ApplicationCategoryId => _applicationCategoryId;

        public string Name => _name;

        public bool IsDefault => _isDefault;

        public bool IsIncludedForSeals => _isIncludedForSeals;

        public Guid ConfigurationBlocksID => _configurationBlocksId;

        /// <summary>
        /// Null where the list takes the block's default cost category.
        /// </summary>
        public Guid? MaterialCostCategoriesId => _materialCostCategoriesId;

        public bool HasParent => _hasParent;

        public Guid ParentId => _parentId;

        public bool IsAutoManaged
        {
            get { return _isAutoManaged; }
            set { _isAutoManaged = value; }
        }

        public bool HasChildrenConsiderLists { get; set; }

        public IConfigurationBlock ConfigurationBlock { get; set; }

        public ApplicationCategory ApplicationCategory { get; set; }

        IApplicationCategory IConsiderList.ApplicationCategory => ApplicationCategory;

        public MaterialCostCategory MaterialCostCategory { get; set; }

        IMaterialCostCategory IConsiderList.MaterialCostCategory => MaterialCostCategory;

        /// <summary>
        /// The line items, one a material.
        /// </summary>
        public List<ConsiderMaterial> ConsiderMaterialsCollection => _considerMaterials;

        /// <summary>
        /// The line items by their order, as the substitution prompt (part 271) lists them.
        /// </summary>
        public ReadOnlyObservableCollection<ConsiderMaterial> ConsiderMaterials =>
            new ReadOnlyObservableCollection<ConsiderMaterial>(new ObservableCollection<ConsiderMaterial>(_considerMaterials.OrderBy(cm => cm.Order)));

        System.Collections.ICollection IConsiderList.ConsiderMaterials => ConsiderMaterials;

        /// <summary>
        /// The materials of the line items, by their order.
        /// </summary>
        public IEnumerable<IMaterial> Materials => _considerMaterials.OrderBy(cm => cm.Order).Select(cm => cm.Material);

        /// <summary>
        /// The live list of the facilities that use the list.
        /// </summary>
        public List<Organization> GetConsiderFacilities() => _considerFacilities;
    }
}
