using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using UserDefinedMaterial = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;

namespace LormeNix.Materials.View.UserDefined
{
    /// <summary>
    /// The view model of the window that creates a user-defined material of a category, or edits one
    /// of its materials: name, description, property values, design values and the application
    /// categories the material is used in. Nothing reaches the category before <see cref="Save"/>.
    /// </summary>
    public sealed class CommonMaterialViewModel : ValidatableViewModel
    {
        /// <summary>
        /// The object the material properties grid shows: the editors of the material's property values.
        /// </summary>
        public sealed class MaterialItem
        {
            internal MaterialItem(IEnumerable<PropertyEditHandle> properties)
            {
                Properties = properties;
            }

            public IEnumerable<PropertyEditHandle> Properties { get; }
        }

        private readonly CommonMaterialWindow _view;
        private readonly UserDefinedViewModel _parentViewModel;
        private readonly UserDefinedMaterialCategoryHandle _materialCategory;
        private readonly MaterialType _materialType;
        private readonly UserDefinedMaterialHandle _material;
        private readonly bool _isNew;
        private readonly List<PropertyEditHandle> _properties;
        private readonly MaterialItem _materialItem;
        private readonly List<ApplicationCategoryItem> _applicationCategories;
        private readonly ObservableCollection<ValidationError> _validationErrors = new ObservableCollection<ValidationError>();
        private readonly Dictionary<DesignStandard, IDesignValues> _designValuesLookup = new Dictionary<DesignStandard, IDesignValues>();
        private readonly MaterialPropertiesValidator _matPropsValidator = new MaterialPropertiesValidator();
        private string _materialName;
        private string _description;
        private DesignStandard _selectedDesignStandard = DesignStandard.DefaultDesignStandard;
        private UserDefinedMaterial _v4Material;

        /// <summary>
        /// Guid.Empty as <paramref name="materialId"/> makes a new material of <paramref name="materialType"/>;
        /// any other id edits that material of the category.
        /// </summary>
        public CommonMaterialViewModel(CommonMaterialWindow view,
                                       UserDefinedViewModel parentViewModel,
                                       UserDefinedMaterialCategoryHandle selectedMaterialCategory,
                                       MaterialType materialType,
                                       Guid materialId,
                                       IEnumerable<ApplicationCategoryItem> applicationCategories)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _parentViewModel = parentViewModel ?? throw new ArgumentNullException(nameof(parentViewModel));
            _materialCategory = selectedMaterialCategory ?? throw new ArgumentNullException(nameof(selectedMaterialCategory));
            _materialType = materialType;
            _isNew = materialId == Guid.Empty;
            _material = _isNew
                ? _materialCategory.CreateMaterial(materialType)
                : _materialCategory.MaterialCollection.OfType<UserDefinedMaterialHandle>().First(m => m.Id == materialId);
            _materialName = _material.OriginalName;
            _description = _material.Description;

            // The property editors hold their values until Save applies them.
            _properties = _material.GetEditProperties(_materialCategory.GetEditPropertyTypes(_parentViewModel.PropertyTypes), false).ToList();
            _materialItem = new MaterialItem(_properties);

            _applicationCategories = (applicationCategories ?? Enumerable.Empty<ApplicationCategoryItem>()).ToList();
            foreach (ApplicationCategoryItem applicationCategory in _applicationCategories)
            {
                applicationCategory.SetMaterialID(_material.Id, _materialCategory.Id);
            }
        }

        public string WindowTitle => _materialCategory.Name;

        public bool IsNew => _isNew;

        public MaterialType MaterialType => _materialType;

        public string MaterialName
        {
            get { return _materialName; }
            set
            {
                if (Set(ref _materialName, value, nameof(MaterialName)))
                {
                    HasChanges = true;
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                if (Set(ref _description, value, nameof(Description)))
                {
                    HasChanges = true;
                }
            }
        }

        public MaterialItem Material => _materialItem;

        public IEnumerable<ApplicationCategoryItem> ApplicationCategories => _applicationCategories;

        /// <summary>The errors the property grids report, kept for a binding to Validator.Errors.</summary>
        public ObservableCollection<ValidationError> ValidationErrors => _validationErrors;

        public IEnumerable<DesignStandard> DesignStandards => DesignStandard.List;

        public DesignStandard SelectedDesignStandard
        {
            get { return _selectedDesignStandard; }
            set
            {
                if (Set(ref _selectedDesignStandard, value, nameof(SelectedDesignStandard)))
                {
                    OnPropertyChanged(nameof(DesignValues));
                }
            }
        }

        public bool HasDesignValues => _material.HasDesignValues;

        /// <summary>
        /// The design values of the selected design standard: those stored with the material, else
        /// the provider's defaults for it; null where the material has none. Each standard is read
        /// once, and the values read are the ones edited and written back by Save.
        /// </summary>
        public IDesignValues DesignValues
        {
            get
            {
                if (!_material.HasDesignValues || !(_material is IDesignMaterialHandle designMaterial) || _selectedDesignStandard == null)
                {
                    return null;
                }
                if (!_designValuesLookup.TryGetValue(_selectedDesignStandard, out IDesignValues designValues))
                {
                    byte designCode = _selectedDesignStandard.DesignCode;
                    DesignDataHandle designDataHandle = designMaterial.DesignDataCollection.FindByDesignCode(designCode);
                    designValues = designDataHandle is null
                        ? GetProvider(designCode)?.CreateDefaultProperties(V4Material)
                        : DesignValuesBase.FromXml(designDataHandle.DesignValuesXml, designDataHandle.DesignValuesTypeName);
                    _designValuesLookup.Add(_selectedDesignStandard, designValues);
                }
                return designValues;
            }
        }

        /// <summary>
        /// Checks the name, description and property values against the rules of the materials
        /// screens, beside the rules of the base view model.
        /// </summary>
        public override IList<BrokenRule> Validate()
        {
            IList<BrokenRule> rules = base.Validate();
            foreach (BrokenRule rule in _matPropsValidator.GetBrokenRules(_materialName, _description, _materialType, _properties))
            {
                rules.Add(rule);
            }
            return rules;
        }

        /// <summary>
        /// Writes the edits into the material (a new one joins the category) and the application
        /// categories; false, with nothing written, while an error stands.
        /// </summary>
        public bool Save()
        {
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
            {
                return false;
            }
            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, brokenRules);
                _view.SetFocusOnMaterialName();
                return false;
            }

            _material.OriginalName = _materialName;
            _material.Description = _description;
            foreach (PropertyEditHandle property in _properties)
            {
                property.Apply();
            }
            ApplyDesignValues();
            if (_isNew)
            {
                _materialCategory.MaterialCollection.Add(_material);
            }
            foreach (ApplicationCategoryItem applicationCategory in _applicationCategories)
            {
                applicationCategory.Apply();
            }

            _parentViewModel.HasChanges = true;
            HasChanges = false;
            return true;
        }

        /// <summary>Stores the design values read that differ from the provider's defaults; an existing entry is overwritten even with them.</summary>
        private void ApplyDesignValues()
        {
            if (!_material.HasDesignValues || !(_material is IDesignMaterialHandle designMaterial))
            {
                return;
            }
            // The defaults are worked out again from the values just applied.
            _v4Material = null;
            string typeName = null;
            foreach (KeyValuePair<DesignStandard, IDesignValues> pair in _designValuesLookup)
            {
                byte designCode = pair.Key.DesignCode;
                IBasicModifiableProvider provider = GetProvider(designCode);
                DesignDataHandle designDataHandle = designMaterial.DesignDataCollection.FindByDesignCode(designCode);
                if (provider == null || pair.Value == null || (designDataHandle is null && provider.CreateDefaultProperties(V4Material).Equals(pair.Value)))
                {
                    continue;
                }
                if (designDataHandle is null)
                {
                    designDataHandle = new DesignDataHandle(_material.Id, designCode);
                    designMaterial.DesignDataCollection.Add(designDataHandle);
                }
                designDataHandle.SetDesignValues(pair.Value.ToXml(out typeName), typeName, pair.Value.DesignableTypes);
            }
        }

        /// <summary>The material's business object, as the engineering providers read it; made once.</summary>
        private UserDefinedMaterial V4Material => _v4Material ?? (_v4Material = (UserDefinedMaterial)MaterialExchange.CreateMaterial(_material));

        private IBasicModifiableProvider GetProvider(byte designCode)
        {
            return global::EngineeringProperties.EngineeringPropertiesFactory.Instance
                .GetPropertiesForDesignCode((LormeNix.EngineeringInterfaces.DesignStandard)designCode)
                .GetProvider(V4Material.MaterialClassType) as IBasicModifiableProvider;
        }
    }
}
