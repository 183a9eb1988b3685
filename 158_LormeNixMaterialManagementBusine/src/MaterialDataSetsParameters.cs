using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using LormeNix.Materials.Common;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    ///<summary>
    /// The MaterialDataSetsParameters class contains data used to get Material information from the server.
    ///</summary>
    ///<remarks>
    /// Create only one instance at a time and reference that same instance until the call is made to get the MaterialDataSets.
    /// <example>
    /// <code>
    /// // Initialize parameters
    /// var parameters = new MaterialDataSetsParameters();
    /// parameters.IsSimplified = true;
    /// parameters.SelectedConsiderListIds = savedConsideredMaterialsCheckListIds;
    /// parameters.SelectedCostCategoryIds = savedCostingMethodologyCostCategoryIds;
    /// 
    /// // Once all IDs are collected, make the call to get the Materials
    /// MaterialDataSets = designFacility.MaterialServices.GetMaterialDataSets(parameters);
    /// </code>
    ///  <code>
    /// var result = designFacility.MaterialServices.GetMaterialDataSets(new MaterialDataSetsParameters());
    /// </code>
    /// </example>
    ///</remarks>
    public sealed class MaterialDataSetsParameters
    {
        /// <summary>
        /// Every collection field starts as an empty sequence and each setter turns null back into
        /// empty, so readers of these properties never have to check for null.
        /// </summary>
        IEnumerable<Guid> _selectedConsiderListIds = Enumerable.Empty<Guid>();
        IEnumerable<Guid> _dependencyConsiderListIds = Enumerable.Empty<Guid>();
        IEnumerable<Guid> _selectedCostCategoryIds = Enumerable.Empty<Guid>();
        IEnumerable<Guid> _dependencyCostCategoryIds = Enumerable.Empty<Guid>();
        IEnumerable<Guid> _wastageSchemeIds = Enumerable.Empty<Guid>();
        IEnumerable<Guid> _substitutionCategoryIds = Enumerable.Empty<Guid>();
        IEnumerable<PartCodeLevel> _partCodeLevels = Enumerable.Empty<PartCodeLevel>();
        IEnumerable<Guid> _materialDefaultsIds = Enumerable.Empty<Guid>();
        /// <summary>
        /// Organization has no null guard, unlike the id lists; null passes through as given.
        /// </summary>
        private IOrganization _organization;
        /// <summary>
        /// The map is created once and only exposed through a getter, so callers fill this same
        /// dictionary instead of replacing it; this is one reason to keep a single instance until
        /// the call is made.
        /// </summary>
        private readonly Dictionary<Guid, Guid> _idMap = new Dictionary<Guid, Guid>();
        private bool _importedPossiblyDirtyBlobs;
        private IEnumerable<Guid> _accumulationSchemeIds = Enumerable.Empty<Guid>();
        private IEnumerable<Guid> _materialCostSchemeIds = Enumerable.Empty<Guid>();
        private bool _includeMaterialSymbols;
        private bool _includeMaterialAliases;
        private bool _includeSymbolsDefinitions;
        private bool _includeAllInventory;
        private IEnumerable<Guid> _udmCategoryIds = Enumerable.Empty<Guid>();
        private IEnumerable<Guid> _udAppCatIds = Enumerable.Empty<Guid>();

        /// <summary>
        /// Only load materials on these considered material lists.
        /// </summary>
        /// <remarks>
        /// By default when a Consider list is specified no materials will be loaded from a Consider list. That will need to be overridden by other parameters.
        /// </remarks>
        public IEnumerable<Guid> SelectedConsiderListIds
        {
            get { return _selectedConsiderListIds; }
            // Assigning null resets the filter to empty rather than storing null.
            set { _selectedConsiderListIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Ids of the materials in these considered material lists are required even if those considered material lists are not included in the results.
        /// </summary>
        /// <remarks>
        /// Presently these are only the lists that are on the selected cost category. Indirectly when asking for either of the required types of lists they are loaded but those lists are not otherwise included in the results.
        /// </remarks>
        public IEnumerable<Guid> DependencyConsiderListIds
        {
            get { return _dependencyConsiderListIds; }
            set { _dependencyConsiderListIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Only load material costs and prices for these cost categories.
        /// </summary>
        /// <remarks>
        /// By default when a Cost Category is specified materials will be loaded for the Cost Category and no other Cost Categories unless they are required such as an alternate price method and then they are as noted in SelectedConsiderListIds.
        /// </remarks>
        public IEnumerable<Guid> SelectedCostCategoryIds
        {
            get { return _selectedCostCategoryIds; }
            set { _selectedCostCategoryIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// These blends are required even if the cost category that uses them is not included in the results.
        /// </summary>
        /// <remarks>
        /// These are used when determining if the specified cost categories are able to be loaded those cost categories that need a blend must have the materials for the blend loaded also even if the blend is not otherwise included in the results.
        /// </remarks>
        public IEnumerable<Guid> DependencyCostCategoryIds
        {
            get { return _dependencyCostCategoryIds; }
            set { _dependencyCostCategoryIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// What schemes should be active.
        /// </summary>
        /// <remarks>
        /// By defaults all schemes are loaded, but only those specified in this will be marked as active in the results.
        /// </remarks>
        public IEnumerable<Guid> WastageSchemeIds
        {
            get { return _wastageSchemeIds; }
            set { _wastageSchemeIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Null is stored as an empty sequence, like the other id filters.
        /// </summary>
        public IEnumerable<Guid> MaterialDefaultsIds
        {
            get { return _materialDefaultsIds; }
            set { _materialDefaultsIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Load the Materials with the minimum information to support calculations.
        /// </summary>
        /// <remarks>
        /// When set only the minimal information needed to price and substitute materials is loaded. This the fastest way to load materials.
        /// </remarks>
        public bool IsSimplified { get; set; }

        /// <summary>
        /// Set all costs and prices to zero.
        /// </summary>
        public bool SetCostAndPriceToZero { get; set; }

        /// <summary>
        /// Include materials that have costs that are blank (hide by default).
        /// </summary>
        public bool IncludeMaterialBlankCosts { get; set; }

        /// <summary>
        /// Include every cost effective date for materials from anytime.
        /// </summary>
        public bool IncludeAllCostEffectiveDates { get; set; }

        /// <summary>
        /// Do not include costs or prices for any cost category.
        /// </summary>
        public bool ExcludeAllCostCategories { get; set; }

        /// <summary>
        /// Substitution categories to load.
        /// </summary>
        /// <remarks>
        /// By default all substitution categories will be loaded. Specifying a list will cause only those substitution categories to be loaded. In this case a 
        /// substitution category that has materials that are substituted on other categories will be checked to see if they are substitutable and any of those materials that are not 
        /// substitutable to materials across the entire system will be substituted if it would cause a type with a required flag to be lost on the category.
        /// </remarks>
        public IEnumerable<Guid> SubstitutionCategoryIds
        {
            get { return _substitutionCategoryIds; }
            set { _substitutionCategoryIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Part code levels to load.
        /// </summary>
        /// <remarks>
        /// By default all part code levels will be loaded. Specifying a list will cause only those part code levels to be loaded. In this case part type information may be affected.
        /// </remarks>
        public IEnumerable<PartCodeLevel> PartCodeLevels
        {
            get { return _partCodeLevels; }
            set { _partCodeLevels = value ?? Enumerable.Empty<PartCodeLevel>(); }
        }

        public IOrganization Organization
        {
            get { return _organization; }
            set { _organization = value; }
        }

        /// <summary>
        /// No setter: the dictionary instance lives as long as the parameters object.
        /// </summary>
        public Dictionary<Guid, Guid> IdMap
        {
            get { return _idMap; }
        }

        ///<summary>
        /// Used by the system when import objects may have blobs that might be resolved so a stricter check can be made on blobs.
        ///</summary>
        /// <remarks>
        /// On import just assume the worst all blobs might come in incorrect.
        /// </remarks>
        public bool ImportedPossiblyDirtyBlobs
        {
            get { return _importedPossiblyDirtyBlobs; }
            set { _importedPossiblyDirtyBlobs = value; }
        }

        /// <summary>
        /// Null is stored as an empty sequence.
        /// </summary>
        public IEnumerable<Guid> AccumulationSchemeIds
        {
            get { return _accumulationSchemeIds; }
            set { _accumulationSchemeIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Null is stored as an empty sequence.
        /// </summary>
        public IEnumerable<Guid> MaterialCostSchemeIds
        {
            get { return _materialCostSchemeIds; }
            set { _materialCostSchemeIds = value ?? Enumerable.Empty<Guid>(); }
        }

        /// <summary>
        /// Do load MaterialSymbols
        /// </summary>
        /// <remarks>
        /// Do not load them by default.
        /// </remarks>
        public bool IncludeMaterialSymbols
        {
            get { return _includeMaterialSymbols; }
            set { _includeMaterialSymbols = value; }
        }

        /// <summary>
        /// Include Material Aliases.
        /// </summary>
        /// <remarks>
        /// This parameter controls whether the MaterialAliases should be loaded.
        /// By default it is set to false, which means the MaterialAliases will not be loaded.
        /// </remarks>
        public bool IncludeMaterialAliases
        {
            get { return _includeMaterialAliases; }
            set { _includeMaterialAliases = value; }
        }

        /// <summary>
        /// Do load SymbolsDefinitions
        /// </summary>
        /// <remarks>
        /// Do not load them by default.
        /// </remarks>
        public bool IncludeSymbolsDefinitions
        {
            // Symbols need their definitions, so asking for material symbols also reports
            // definitions as included, even when this flag was set to false.
            get { return _includeSymbolsDefinitions || _includeMaterialSymbols; }
            // Only the stored flag changes; the getter still returns true while
            // IncludeMaterialSymbols is set.
            set { _includeSymbolsDefinitions = value; }
        }

        /// <summary>
        /// Does not respect other settings about what orgs or classifications etc inventory should be returned, returns all available inventory
        /// </summary>
        /// <remarks>
        /// Rules for inventory are based on  business entity versions respected or not respected(wishlist), so we do not want 
        /// the UI to have to look up business entity information from a remote client. So the server must do that by default. This overrides that.
        /// </remarks>
        public bool IncludeAllInventory 
        { 
            get { return _includeAllInventory; } 
            set { _includeAllInventory = value; } 
        }

        ///<summary>
        /// Only get the Material Author and Categry for this list of Category Ids.
        ///</summary>
        /// <remarks>
        /// This is intended to conserve memory and speed the UDM Designer.  Use with caution, when the List is empty all categories will be returned.
        /// </remarks>
        public IEnumerable<Guid> UDMCategoryIds
        {
            get { return _udmCategoryIds; }
            // Null becomes empty, which by the remarks above means every category is returned, not
            // none.
            set { _udmCategoryIds = value ?? Enumerable.Empty<Guid>(); }
        }
        ///<summary>
        /// Only get the Material Catgry & AuthApp for this list of UDApp Ids.
        ///</summary>
        /// <remarks>
        /// This is intended to conserve memory and speed the UDM Designer.  Use with caution, when the List is empty all UD Apps will be returned.
        /// </remarks>
        public IEnumerable<Guid> UDAppCatIds
        {
            get { return _udAppCatIds; }
            // Null becomes empty, which by the remarks above means every UD App is returned.
            set { _udAppCatIds = value ?? Enumerable.Empty<Guid>(); }
        }
    }
}
