using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The root of the editable materials catalogue over one data provider: the organizations and
    /// their blocks, manufacturers, symbols, application and material categories, property types,
    /// aliases and part codes. Each part loads from the provider on first use; <see cref="Commit"/>
    /// writes what was loaded in one transaction, and <see cref="Rollback"/> drops the edits.
    /// </summary>
    public sealed partial class DataHandle
    {
        public delegate string RealConverterDelegate(float value, MaterialPropertyType propertyType);
        public delegate string IntegerConverterDelegate(int value, MaterialPropertyType propertyType);
        public delegate string BooleanConverterDelegate(bool value, MaterialPropertyType propertyType);
        public delegate string EnumConverterDelegate(Enum value, MaterialPropertyType propertyType);
        public delegate string ResourceConverterDelegate(string value, MaterialPropertyType propertyType);

        /// <summary>
        /// How values show as text; the host sets unit-aware and localized converters, the plain
        /// invariant forms stand until it does.
        /// </summary>
        public static RealConverterDelegate RealConverter = (v, t) => v.ToString(CultureInfo.InvariantCulture);
        public static IntegerConverterDelegate IntegerConverter = (v, t) => v.ToString(CultureInfo.InvariantCulture);
        public static BooleanConverterDelegate BooleanConverter = (v, t) => PropertyPresentation.BooleanPresentation.GetYesNo(v);
        public static EnumConverterDelegate EnumConverter = (v, t) => v.ToString();
        public static ResourceConverterDelegate ResourceConverter = (v, t) => v ?? string.Empty;

        /// <summary>
        /// Whether lumber lists sort by species, size and grade rather than by name (the host sets
        /// it for the regions that use it).
        /// </summary>
        public static bool AllowSpecialSorting { get; set; }

        /// <summary>
        /// The region of the catalogue.
        /// </summary>
        public static RegionType RegionType { get; set; }

        /// <summary>
        /// The manufacturer licences, asked once per manufacturer.
        /// </summary>
        public static MaterialLicense MaterialLicense { get; } = new MaterialLicense();

        private readonly string _name;
        private readonly IDataProvider _provider;
        private BusinessCollection _businessCollection;
        private ManufacturerCollection _manufacturerCollection;
        private SymbolCollection _symbolCollection;
        private ApplicationCategoryCollection _applicationCategoryCollection;
        private MaterialCategoryCollection _materialCategoryCollection;
        private PropertyTypeCollection _propertyTypeCollection;
        private CompositePropertyTypeCollection _compositePropertyTypeCollection;
        private FacilityCostingCollection _facilityCostingCollection;
        private MaterialAliasCollection _aliasCollection;
        private PartCodeMaterialCollection _partCodeMaterialCollection;
        private SubstitutionRuleCollection _substitutionRuleCollection;

        public string Name => _name;

        public IDataProvider Provider => _provider;

        public BusinessCollection BusinessCollection => _businessCollection ?? (_businessCollection = new BusinessCollection(this));

        public ManufacturerCollection ManufacturerCollection => _manufacturerCollection ?? (_manufacturerCollection = new ManufacturerCollection(_provider));

        public SymbolCollection SymbolCollection => _symbolCollection ?? (_symbolCollection = new SymbolCollection(_provider));

        public ApplicationCategoryCollection ApplicationCategoryCollection => _applicationCategoryCollection ?? (_applicationCategoryCollection = new ApplicationCategoryCollection(_provider));

        public MaterialCategoryCollection MaterialCategoryCollection => _materialCategoryCollection ?? (_materialCategoryCollection = new MaterialCategoryCollection(_provider));

        public PropertyTypeCollection PropertyTypeCollection => _propertyTypeCollection ?? (_propertyTypeCollection = new PropertyTypeCollection(_provider));

        public CompositePropertyTypeCollection CompositePropertyTypeCollection => _compositePropertyTypeCollection ?? (_compositePropertyTypeCollection = new CompositePropertyTypeCollection(_provider));

        public FacilityCostingCollection FacilityCostingCollection => _facilityCostingCollection ?? (_facilityCostingCollection = new FacilityCostingCollection(_provider));

        public MaterialAliasCollection AliasCollection => _aliasCollection ?? (_aliasCollection = new MaterialAliasCollection(_provider));

        public PartCodeMaterialCollection PartCodeMaterialCollection => _partCodeMaterialCollection ?? (_partCodeMaterialCollection = new PartCodeMaterialCollection(_provider));

        public SubstitutionRuleCollection SubstitutionRuleCollection =>
            _substitutionRuleCollection ?? (_substitutionRuleCollection = new SubstitutionRuleCollection(_provider.GetSubstitutionRules().Select(r => new SubstitutionRuleHandle(r))));

        /// <summary>
        /// The organization (business or facility) whose block is being edited, or Guid.Empty.
        /// </summary>
        public Guid SelectedOrganizationID { get; private set; }

        public BlockHandle SelectedBlockHandle { get; private set; }

        /// <summary>
        /// The organizations a user's privileges are asked for: the selected one, or none.
        /// </summary>
        public IList<Guid> Qualifiers => SelectedOrganizationID == Guid.Empty ? new List<Guid>() : new List<Guid> { SelectedOrganizationID };

        /// <summary>
        /// Reads nothing yet: each part loads on first use.
        /// </summary>
        public DataHandle(string name, IDataProvider provider)
        {
            _name = name;
            _provider = provider ?? throw new ArgumentNullException(nameof(provider));
        }

        /// <summary>
        /// The name of the manufacturer, or an empty string for an unknown one.
        /// </summary>
        public string GetManufacturerName(Guid manufacturerId)
        {
            return ManufacturerCollection.Find(manufacturerId)?.Name ?? string.Empty;
        }

        /// <summary>
        /// A filter value per manufacturer (its name shown, its id matched), by name.
        /// </summary>
        public IEnumerable<FilterValue> GetManufacturerFilterValues(IEnumerable<Guid> manufacturerIds)
        {
            return manufacturerIds.Select(id => new FilterValue(GetManufacturerName(id), id)).OrderBy(v => v.DisplayValue).ToList();
        }

        /// <summary>
        /// The business at the top of the organization tree, or null.
        /// </summary>
        public BusinessHandle GetRootOrganization()
        {
            return BusinessCollection.FirstOrDefault(b => b.ParentID == Guid.Empty);
        }

        public BlockHandle GetRootBlock() => GetRootOrganization()?.Block;

        /// <summary>
        /// Selects the root organization and returns its block.
        /// </summary>
        public BlockHandle SelectRootBlock()
        {
            BusinessHandle root = GetRootOrganization();
            if (root == null)
                return null;
            SelectOrganization(root.Id, out _, out _, out BlockHandle block);
            return block;
        }

        /// <summary>
        /// Selects the business or facility with the id and its block; false when there is none.
        /// For a facility, business is its owner.
        /// </summary>
        public bool SelectOrganization(Guid organizationId, out BusinessHandle business, out FacilityHandle facility, out BlockHandle block)
        {
            foreach (BusinessHandle candidate in BusinessCollection)
            {
                if (candidate.Id == organizationId)
                {
                    business = candidate;
                    facility = null;
                    block = candidate.Block;
                    Select(organizationId, block);
                    return true;
                }
                FacilityHandle found = candidate.FacilityCollection.Find(organizationId);
                if (found != null)
                {
                    business = candidate;
                    facility = found;
                    block = found.Block;
                    Select(organizationId, block);
                    return true;
                }
            }
            business = null;
            facility = null;
            block = null;
            return false;
        }

        /// <summary>
        /// Selects the organization that owns the block and returns the block, or null.
        /// </summary>
        public BlockHandle SelectBlockHandle(Guid blockId)
        {
            foreach (BusinessHandle business in BusinessCollection)
            {
                if (business.Block != null && business.Block.Id == blockId)
                {
                    Select(business.Id, business.Block);
                    return business.Block;
                }
                FacilityHandle facility = business.FacilityCollection.FirstOrDefault(f => f.Block != null && f.Block.Id == blockId);
                if (facility != null)
                {
                    Select(facility.Id, facility.Block);
                    return facility.Block;
                }
            }
            return null;
        }

        private void Select(Guid organizationId, BlockHandle block)
        {
            SelectedOrganizationID = organizationId;
            SelectedBlockHandle = block;
        }

        /// <summary>
        /// The assemblies of the assembly application category whose members are all in the
        /// component consider list, so the assembly list can follow the component list.
        /// </summary>
        public HashSet<MaterialKey> GetAutoManagedAssemblyList(Guid assemblyApplicationCategoryId, ConsiderGroupHandle componentList)
        {
            ApplicationCategoryHandle appCat = ApplicationCategoryCollection.Find(assemblyApplicationCategoryId);
            if (appCat == null)
                return new HashSet<MaterialKey>();
            return MaterialCategoryCollection.OfType<ILormeNixCompositeAssemblyCategory>().Cast<MaterialCategoryHandle>()
                .SelectMany(category => category.MaterialCollection)
                .Where(material => !material.IsObsolete && appCat.IsApplicable(material))
                .OfType<ILormeNixCompositeHandle>()
                .Where(assembly => assembly.CompositeMemberIDs.All(componentList.MaterialList.Contains))
                .Select(assembly => ((MaterialHandle)assembly).Key)
                .ToHashSet();
        }

        /// <summary>
        /// Writes every loaded part in one transaction and records the changes for the selected
        /// organization's data sync. Nothing is kept from a failed commit: the handles keep their
        /// edits and their stored baseline.
        /// </summary>
        public void Commit()
        {
            var syncInfo = new DataSyncInfo(SelectedOrganizationID);
            // Out of date until the commit has gone through (a failed one leaves edits the store lacks).
            DataOutOfDate = true;
            using (Transaction transaction = new Transaction(_provider.BeginTransaction()))
            {
                _manufacturerCollection?.Commit(transaction, _provider);
                _symbolCollection?.Commit(transaction, _provider, syncInfo);
                _propertyTypeCollection?.Commit(transaction, _provider);
                _compositePropertyTypeCollection?.Commit(transaction, _provider);
                _applicationCategoryCollection?.Commit(transaction, _provider, syncInfo);
                _materialCategoryCollection?.Commit(transaction, _provider, syncInfo);
                _facilityCostingCollection?.Commit(transaction, _provider);
                _aliasCollection?.Commit(transaction, _provider, syncInfo);
                _partCodeMaterialCollection?.Commit(transaction, _provider, syncInfo);
                _businessCollection?.Commit(transaction, syncInfo);
                transaction.Commit();
            }
            DataOutOfDate = false;
            _materialsVersion++;
            DataSyncEventManager.SaveEvents(_provider.DataContext, syncInfo);
        }

        /// <summary>
        /// Drops the edits of every loaded part.
        /// </summary>
        public void Rollback()
        {
            _manufacturerCollection?.Rollback();
            _symbolCollection?.Rollback();
            _propertyTypeCollection?.Rollback();
            _compositePropertyTypeCollection?.Rollback();
            _applicationCategoryCollection?.Rollback();
            _materialCategoryCollection?.Rollback();
            _facilityCostingCollection?.Rollback();
            _aliasCollection?.Rollback();
            _partCodeMaterialCollection?.Rollback();
            if (_businessCollection != null)
            {
                foreach (BusinessHandle business in _businessCollection)
                    business.Rollback();
            }
            _materialsVersion++;
        }
    }
}
