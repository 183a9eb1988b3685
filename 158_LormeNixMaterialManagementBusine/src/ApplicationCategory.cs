using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A category of the applications materials are used for (beams, sheathing, ...), under a
    /// parent category or at the root.
    /// </summary>
    [Serializable]
    public class ApplicationCategory : CacheableEntity, IApplicationCategory
    {
        private readonly string _name;
        private readonly string _description;
        private readonly string _note;
        private readonly bool _isUserDefined;
        private ApplicationCategory _parent;
        private readonly Guid? _parentApplicationCategoryId;
        private readonly Guid? _substitutionCategoriesId;
        private readonly SortPropertyEnum _sortPropertyEnum;
        private readonly List<MaterialCategory> _applicationMaterialCategories = new List<MaterialCategory>();
        private readonly List<ApplicationMaterial> _applicationMaterials = new List<ApplicationMaterial>();
        private IExcludedMaterialsProvider _excludedMaterialsProvider;
        private EntityCollection<IMaterial> _excludedMaterials;

        public ApplicationCategory(Guid id, string name, string description, string note, bool isUserDefined, ApplicationCategory parent)
            : base(id)
        {
            _name = name;
            _description = description;
            _note = note;
            _isUserDefined = isUserDefined;
            _parent = parent;
            _parentApplicationCategoryId = parent?.Id;
        }

        /// <summary>
        /// (database loading constructor) The parent entity, when there is one, is linked after.
        /// </summary>
        public ApplicationCategory(Guid id, string name, string description, string note, bool isUserDefined,
            Guid? parentApplicationCategoryId, SqlBinary timestamp, Guid? substitutionCategoriesId, SortPropertyEnum sortPropertyEnum)
            : this(id, name, description, note, isUserDefined, null)
        {
            _parentApplicationCategoryId = parentApplicationCategoryId;
            _substitutionCategoriesId = substitutionCategoriesId;
            _sortPropertyEnum = sortPropertyEnum;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// Loads the materials excluded from a category into the list given, once, when they are
        /// first read.
        /// </summary>
        public interface IExcludedMaterialsProvider
        {
            void Realize(ApplicationCategory appCat, EntityCollection<IMaterial> materials);
        }

        public string Name => _name;

        public string Description => _description;

        public string Note => _note;

        public bool IsUserDefined => _isUserDefined;

        public ApplicationCategory Parent => _parent;

        public ApplicationCategory ParentApplicationCategory
        {
            get => _parent;
            set => _parent = value;
        }

        public Guid? ParentApplicationCategoryId => _parentApplicationCategoryId;

        public Guid? SubstitutionCategoriesId => _substitutionCategoriesId;

        public SubstitutionCategory SubstitutionCategory { get; set; }

        /// <summary>
        /// How the category's materials sort in its lists.
        /// </summary>
        public SortPropertyEnum SortPropertyEnum => _sortPropertyEnum;

        /// <summary>
        /// The material categories whose materials apply (a predefined category's).
        /// </summary>
        public IEnumerable<MaterialCategory> ApplicationMaterialCategories => _applicationMaterialCategories;

        public List<MaterialCategory> GetApplicationMaterialCategories() => _applicationMaterialCategories;

        /// <summary>
        /// The live list of the materials that apply.
        /// </summary>
        public List<ApplicationMaterial> GetApplicationMaterials() => _applicationMaterials;

        public IEnumerable<ApplicationMaterial> ApplicationMaterials => _applicationMaterials;

        public void SetExcludedMaterialsProvider(IExcludedMaterialsProvider provider)
        {
            _excludedMaterialsProvider = provider;
            _excludedMaterials = null;
        }

        /// <summary>
        /// The materials excluded from the category, loaded by its provider on first read.
        /// </summary>
        public EntityCollection<IMaterial> ExcludedMaterials
        {
            get
            {
                if (_excludedMaterials == null)
                {
                    _excludedMaterials = new EntityCollection<IMaterial>();
                    _excludedMaterialsProvider?.Realize(this, _excludedMaterials);
                }
                return _excludedMaterials;
            }
        }

        IApplicationCategory IApplicationCategory.ParentApplicationCategory => _parent;

        public string FullName => GetFullName(this);

        /// <summary>
        /// Joins the names from the root down with backslashes, e.g. parent "Walls" and child
        /// "Brick" give "Walls\Brick".
        /// </summary>
        public static string GetFullName(IApplicationCategory category)
        {
            var names = new List<string>();
            for (var current = category; current != null; current = current.ParentApplicationCategory)
            {
                names.Insert(0, current.Name);
            }
            return string.Join(@"\", names);
        }
    }
}
