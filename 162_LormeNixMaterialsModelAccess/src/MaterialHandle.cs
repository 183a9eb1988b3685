using System;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over one material of the catalogue. The name shown is the alias when one is
    /// set (not blank), else the original name. System materials come from the catalogue as they
    /// are (only their alias is edited, and stored through the alias list); user materials are
    /// edited and committed with their category.
    /// </summary>
    public abstract class MaterialHandle : HandleBase<IMaterialProvider>, Interface.IMaterialProduct
    {
        private readonly MaterialKey _key;
        private string _originalName;
        private string _description;
        private string _alias;
        private ApplicationGroup _applicationGroup;
        private bool _isObsolete;

        public MaterialKey Key => _key;

        public MaterialKey MaterialKey => _key;

        public Guid MaterialCategoryID => _key.MaterialCategoryKey;

        public string Name => string.IsNullOrWhiteSpace(_alias) ? _originalName : _alias;

        public string OriginalName
        {
            get { return _originalName; }
            set { if (value == _originalName) return; _originalName = value; OnPropertyChanged(); OnPropertyChanged(nameof(Name)); }
        }

        public string Alias
        {
            get { return _alias; }
            set { if (value == _alias) return; _alias = value; OnPropertyChanged(); OnPropertyChanged(nameof(Name)); }
        }

        public string Description
        {
            get { return _description; }
            set { if (value == _description) return; _description = value; OnPropertyChanged(); }
        }

        public ApplicationGroup ApplicationGroup
        {
            get { return _applicationGroup; }
            set { if (value == _applicationGroup) return; _applicationGroup = value; OnPropertyChanged(); }
        }

        public bool IsObsolete
        {
            get { return _isObsolete; }
            set { if (value == _isObsolete) return; _isObsolete = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// A material has no picture of its own.
        /// </summary>
        public virtual object Image => null;

        public abstract bool IsUserDefined { get; }

        public abstract MaterialType MaterialType { get; }

        public virtual bool IsComposite => false;

        public virtual bool HasDesignValues => false;

        public virtual bool HasDesignUsage => false;

        /// <summary>
        /// A handle over a stored material.
        /// </summary>
        protected MaterialHandle(IMaterialProvider provider)
            : base(provider)
        {
            Material material = provider.Material;
            _key = material.Key;
            Id = material.Id;
            _originalName = material.Name;
            _description = material.Description;
            _applicationGroup = material.ApplicationGroup;
            _isObsolete = material.IsObsolete;
            _alias = (material as SystemMaterial)?.Alias ?? (material as PredefinedUserMaterial)?.Alias ?? string.Empty;
        }

        /// <summary>
        /// A new material with the given key and values, not stored yet.
        /// </summary>
        protected MaterialHandle(MaterialKey key, string name, string description, string alias, ApplicationGroup applicationGroup, bool isObsolete)
        {
            _key = key;
            Id = key.EntityID;
            _originalName = name;
            _description = description;
            _alias = alias ?? string.Empty;
            _applicationGroup = applicationGroup;
            _isObsolete = isObsolete;
            Altered = true;
        }

        /// <summary>
        /// Takes over the values of a stored record, raising a change for each that differs.
        /// </summary>
        protected void SetMaterial(Material material)
        {
            OriginalName = material.Name;
            Description = material.Description;
            ApplicationGroup = material.ApplicationGroup;
            IsObsolete = material.IsObsolete;
            Alias = (material as SystemMaterial)?.Alias ?? (material as PredefinedUserMaterial)?.Alias ?? Alias;
        }

        /// <summary>
        /// Resets the values to those of a new, empty material.
        /// </summary>
        protected void InitializeMaterial()
        {
            OriginalName = string.Empty;
            Description = string.Empty;
            Alias = string.Empty;
            ApplicationGroup = ApplicationGroup.Empty;
            IsObsolete = false;
        }

        /// <summary>
        /// The entry for this material in a consider list.
        /// </summary>
        public virtual ConsiderMaterialHandle CreateConsiderMaterial(Guid considerListId, DataHandle dataHandle)
        {
            return new ConsiderMaterialHandle<MaterialHandle>(considerListId, this);
        }

        public override string ToString() => Name;
    }
}
