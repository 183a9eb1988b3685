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
        private readonly bool _hasParent;
        private readonly Guid _parentId;
        private readonly bool _isAutoManaged;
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

        public bool IsAutoManaged => _isAutoManaged;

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
