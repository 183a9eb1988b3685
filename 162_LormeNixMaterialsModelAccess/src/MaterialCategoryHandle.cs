using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.Security;
using Model = LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Editable handle over one material category: its record, its materials and aggregate
    /// products, and the rows, filters and property lookups its grids use. Each kind of category
    /// is a subclass; <see cref="Create"/> picks the one for a stored category by its provider.
    /// </summary>
    public abstract partial class MaterialCategoryHandle : HandleBase
    {
        private static readonly Lazy<bool> _isAliasLicensed = new Lazy<bool>(() => new LicenseHelper().IsLicensedForAlias());

        /// <summary>
        /// The stored category, or null for one not stored yet.
        /// </summary>
        protected IMaterialCategoryProvider __provider;

        private readonly Guid _id;
        private string _name;
        private string _description;
        private string _note;
        private bool _isStockLength;
        private bool _canMaterialBeCreated;
        private CostingUnitBaseType _unitBaseType;
        private Guid _imagesId;
        private readonly bool _isPredefined;
        private ShapeType _shapeType;
        private ApplicationGroup _applicationGroup;
        private bool _isObsolete;
        private int _startLength;
        private int _endLength;
        private int _increment;
        private AggregateProductCollection _aggregateProductCollection;
        private DesignRegionLookup _designRegions;

        /// <summary>
        /// The region of the catalogue, which decides some columns.
        /// </summary>
        public static RegionType RegionType => DataHandle.RegionType;

        public Guid Id => _id;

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

        public bool IsStockLength
        {
            get { return _isStockLength; }
            set { if (value == _isStockLength) return; _isStockLength = value; OnPropertyChanged(); }
        }

        public bool CanMaterialBeCreated
        {
            get { return _canMaterialBeCreated; }
            set { if (value == _canMaterialBeCreated) return; _canMaterialBeCreated = value; OnPropertyChanged(); }
        }

        public CostingUnitBaseType UnitBaseType
        {
            get { return _unitBaseType; }
            set { if (value == _unitBaseType) return; _unitBaseType = value; OnPropertyChanged(); }
        }

        public Guid ImagesId
        {
            get { return _imagesId; }
            set { if (value == _imagesId) return; _imagesId = value; OnPropertyChanged(); }
        }

        public ShapeType ShapeType
        {
            get { return _shapeType; }
            set { if (value == _shapeType) return; _shapeType = value; OnPropertyChanged(); }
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

        public int StartLength
        {
            get { return _startLength; }
            set { if (value == _startLength) return; _startLength = value; OnPropertyChanged(); }
        }

        public int EndLength
        {
            get { return _endLength; }
            set { if (value == _endLength) return; _endLength = value; OnPropertyChanged(); }
        }

        public int Increment
        {
            get { return _increment; }
            set { if (value == _increment) return; _increment = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Whether any material of this category applies to the application category.
        /// </summary>
        public bool IsApplicable(ApplicationCategoryHandle applicationCategory)
        {
            return applicationCategory.ApplicationMaterials[Id].Count > 0;
        }

        public virtual bool IsPredefined => _isPredefined;

        /// <summary>
        /// The shape of the category's materials.
        /// </summary>
        public virtual ShapeItem ShapeItem => ShapeItem.Create(_shapeType);

        public abstract IEnumerable<MaterialType> MaterialTypes { get; }

        public virtual bool ShowAliasColumn => IsAliasLicensed();

        public virtual bool ShowColorColumn => false;

        public virtual bool ShowRegionColumn => false;

        public virtual bool ShowSymbolColumn => false;

        public abstract MaterialCollection MaterialCollection { get; }

        protected abstract bool IsMaterialCollectionInstantiated { get; }

        /// <summary>
        /// The materials of a manufacturer the licence grants (all of them for materials that
        /// belong to no manufacturer).
        /// </summary>
        public IEnumerable<MaterialHandle> LicensedMaterials => DataHandle.MaterialLicense.Check(MaterialCollection);

        /// <summary>
        /// The aggregate products (containers) of the category's materials, loaded on first use.
        /// </summary>
        /// <summary>
        /// The row version of the category; the category records (part 161) carry none.
        /// </summary>
        public Timestamp Timestamp => Timestamp.Empty;

        public AggregateProductCollection AggregateProductCollection
        {
            get
            {
                if (_aggregateProductCollection == null)
                    _aggregateProductCollection = new AggregateProductCollection(__provider);
                return _aggregateProductCollection;
            }
        }

        internal MaterialCategoryHandle(IMaterialCategoryProvider provider)
            : this(provider.MaterialCategory)
        {
            __provider = provider;
            Altered = false;
        }

        /// <summary>
        /// A category with the values of the record, not stored yet.
        /// </summary>
        protected MaterialCategoryHandle(MaterialCategory matCat)
        {
            _id = matCat.Id;
            _name = matCat.Name;
            _description = matCat.Description;
            _note = matCat.Note;
            _isStockLength = matCat.IsStockLength;
            _canMaterialBeCreated = matCat.CanMaterialBeCreated;
            _unitBaseType = matCat.UnitBaseType;
            _imagesId = matCat.ImagesId;
            _isPredefined = matCat.IsPredefined;
            _shapeType = matCat.ShapeType;
            _applicationGroup = matCat.ApplicationGroup;
            _isObsolete = matCat.IsObsolete;
            _startLength = matCat.StartLength;
            _endLength = matCat.EndLength;
            _increment = matCat.Increment;
        }

        /// <summary>
        /// A new, empty user category that applies to the given application categories.
        /// </summary>
        protected MaterialCategoryHandle(Guid id, IEnumerable<Guid> idApplicationMaterialCategoryList)
        {
            _id = id;
            _name = string.Empty;
            _description = string.Empty;
            _note = string.Empty;
            _canMaterialBeCreated = true;
            _applicationGroup = new ApplicationGroup(Guid.NewGuid(), idApplicationMaterialCategoryList);
            Altered = true;
        }

        /// <summary>
        /// The handle for a stored category, of the kind its provider is; null for a kind this
        /// layer has no handle for.
        /// </summary>
        public static MaterialCategoryHandle Create(IMaterialCategoryProvider provider)
        {
            switch (provider)
            {
                case ITypedMaterialCategoryProvider<Model.AngleAndStrap> p: return new AngleAndStrapCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.AssemblyWallStripBracing> p: return new AssemblyWallStripBracingCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.BearingPlateWasher> p: return new BearingPlateWasherCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.BottomPlatePacker> p: return new BottomPlatePackerCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.CapAndPost> p: return new CapAndPostCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.CinchNut> p: return new CinchNutCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.ColumnCapAndBase> p: return new ColumnCapAndBaseCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.ConcreteAndMasonry> p: return new ConcreteAndMasonryCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.DiaphragmAssembly> p: return new DiaphragmAssemblyCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Eliminator> p: return new EliminatorCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.EndCap> p: return new EndCapCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Fastener> p: return new FastenerCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.GeneralHardware> p: return new GeneralHardwareCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Hanger> p: return new HangerCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.HangerAssembly> p: return new HangerAssemblyCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Holdown> p: return new HoldownCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.IShapeEWP> p: return new IShapeEWPCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Insulation> p: return new InsulationCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.JoistBox> p: return new JoistBoxCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.MetalBridging> p: return new MetalBridgingCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.MetalWeb> p: return new MetalWebCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.MomentFrame> p: return new MomentFrameCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.NailPlate> p: return new NailPlateCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Plate> p: return new PlateCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.RectangularEWP> p: return new RectangularEWPCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.RodCoupler> p: return new RodCouplerCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Roll> p: return new RollCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.RolledStripBracing> p: return new RolledStripBracingCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.ShearPanel> p: return new ShearPanelCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.ShearWallWood> p: return new ShearWallWoodCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Sheet> p: return new SheetCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Stabilizer> p: return new StabilizerCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.SteelBeam> p: return new SteelBeamCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.SteelFormed> p: return new SteelFormedCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.SteelHeader> p: return new SteelHeaderCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.ThreadedRod> p: return new ThreadedRodCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.Timber> p: return new TimberCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.TrussAndRafterTiedown> p: return new TrussAndRafterTiedownCategoryHandle(p);
                case ITypedMaterialCategoryProvider<Model.WallBracing> p: return new WallBracingCategoryHandle(p);
                case IUDMCShapeCategoryProvider p: return new UDMCShapeCategoryHandle(p);
                case IUDMFastenerCategoryProvider p: return new UDMFastenerCategoryHandle(p);
                case IUDMIShapeCategoryProvider p: return new UDMIShapeCategoryHandle(p);
                case IUDMInsulationCategoryProvider p: return new UDMInsulationCategoryHandle(p);
                case IUDMRectangularCategoryProvider p: return new UDMRectangularCategoryHandle(p);
                case IUDMReceptacleCategoryProvider p: return new UDMReceptacleCategoryHandle(p);
                case IUDMSheetCategoryProvider p: return new UDMSheetCategoryHandle(p);
                case IUDMStripBracingCategoryProvider p: return new UDMStripBracingCategoryHandle(p);
                case ICompositeMaterialCategoryProvider p: return new CompositeMaterialCategoryHandle(p);
                case IGenericMaterialCategoryProvider p: return new GenericMaterialCategoryHandle(p);
                case IHybridCategoryProvider p: return new HybridCategoryHandle(p);
                case IOddSizeCategoryProvider p: return new OddSizeCategoryHandle(p);
                default: return null;
            }
        }

        /// <summary>
        /// Whether the licence grants material aliases (asked once per process).
        /// </summary>
        public static bool IsAliasLicensed() => _isAliasLicensed.Value;

        /// <summary>
        /// The symbol column of connector categories shows for the designer regions only.
        /// </summary>
        protected static bool IsSymbolColumnEnabled(RegionType regionType) =>
            regionType == RegionType.BuildingDesigner || regionType == RegionType.QuickDesigner;

        public MaterialHandle FindMaterial(Guid id) => MaterialCollection.Find(id);

        /// <summary>
        /// Stock-length materials are costed by length, others by the piece.
        /// </summary>
        public static CostingUnitBaseType GetDefaultUnitBaseType(bool isStockLength) =>
            isStockLength ? CostingUnitBaseType.Length : CostingUnitBaseType.Piece;

        /// <summary>
        /// The design regions the material has design values for; none for a category not stored.
        /// </summary>
        public RegionCell GetDesignValueRegion(MaterialHandle material)
        {
            if (__provider == null)
                return new RegionCell(DesignRegion.None);
            if (_designRegions == null)
                _designRegions = __provider.GetDesignRegions();
            return new RegionCell(_designRegions.Regions.TryGetValue(material.Id, out DesignRegion region) ? region : DesignRegion.None);
        }

        public abstract IEnumerable<MaterialPropertyType> GetDisplayPropertyTypes(PropertyTypeCollection propertyTypes);

        public abstract IEnumerable<PropertyAccessor> GetPropertyAccessors(PropertyTypeCollection propertyTypes);

        public abstract IEnumerable<PropertyFilter> GetPropertyFilters(DataHandle data, IEnumerable<MaterialHandle> materials);

        public abstract UnitBaseGroup GetUnitBaseGroup();

        public virtual Enum GetEnumPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) => null;

        public abstract float? GetRealPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle);

        public abstract string GetTextPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle);

        public virtual bool? GetBooleanPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) => null;

        public virtual int? GetIntegerPropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) => null;

        public virtual DateTime? GetDatePropertyValue(Guid propertyId, MaterialKey matKey, DataHandle dataHandle) => null;

        /// <summary>
        /// Orders two materials of the category in lists; by name unless the kind has its own
        /// order.
        /// </summary>
        public virtual int Compare(MaterialHandle a, MaterialHandle b) => string.Compare(a.Name, b.Name);

        public virtual MaterialDimension CreateDimension(MaterialHandle materialHandle, DataHandle data) => MaterialDimension.CreateEmpty(materialHandle);

        public abstract MaterialDisplayHandle CreateMaterialDisplay(MaterialHandle materialHandle, DataHandle data, bool useOriginalName);

        /// <summary>
        /// An inventory row with no column of the kind's own.
        /// </summary>
        public virtual InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, bool inInventory, string color)
        {
            return new InventoryItem(materialHandle, inInventory);
        }

        /// <summary>
        /// The inventory row of the material in a block: whether it is in the block's inventory,
        /// with its colour there.
        /// </summary>
        public virtual InventoryHandle CreateItem(MaterialHandle materialHandle, DataHandle data, MaterialBlockData materialBlockData)
        {
            return CreateItem(materialHandle, data, materialBlockData.InInventory(materialHandle.Id), materialBlockData.ColorString(materialHandle.Id));
        }

        public abstract MaterialCostItem CreateCost(MaterialHandle materialHandle, DataHandle data, ICostInfo costInfo, string tooltip);

        public abstract MaterialPartCodeItem CreatePartCode(MaterialHandle materialHandle, DataHandle data, PartCodeValueHandle partCodeValue, string tooltip);

        public abstract ApplicationHandle CreateApplication(MaterialHandle materialHandle, DataHandle data, ApplicationCategoryNode appCat);

        public abstract AggregateItemHandle CreateAggregate(MaterialHandle materialHandle, DataHandle data, AggregateProductHandle aggregate, bool inInventory);

        /// <summary>
        /// Writes the category when it is new or altered, then what was loaded of its materials,
        /// aggregate products and the kind's own parts, under the written category.
        /// </summary>
        internal IMaterialCategoryProvider Commit(Transaction transaction, IDataProvider parentProvider, DataSyncInfo syncInfo)
        {
            syncInfo.BeginChanges(DataTransfer.MaterialCategoriesProviderId, _id.ToString());
            try
            {
                IMaterialCategoryProvider provider = __provider;
                if (Altered || provider == null)
                {
                    var record = new MaterialCategory(_id, _name, _description, _note, _isStockLength, _canMaterialBeCreated,
                        _unitBaseType, _imagesId, IsPredefined, _shapeType, _applicationGroup, _isObsolete, _startLength, _endLength, _increment);
                    provider = provider != null
                        ? provider.Update(transaction.Provider, record)
                        : parentProvider.InsertMaterialCategory(transaction.Provider, record);
                    syncInfo.SetHasChanges();
                    transaction.AddCallback(OnCommitComplete, provider);
                }

                if (IsMaterialCollectionInstantiated)
                    MaterialCollection.Commit(transaction, provider, syncInfo);
                _aggregateProductCollection?.Commit(transaction, provider, syncInfo);
                CommitOnDemandProperties(transaction, parentProvider, provider, syncInfo);
                return provider;
            }
            finally
            {
                syncInfo.EndChanges();
            }
        }

        protected abstract void RollbackOnDemandProperties();

        protected abstract void CommitOnDemandProperties(Transaction transaction, IDataProvider parentProvider, IMaterialCategoryProvider activeProvider, DataSyncInfo syncInfo);

        private void OnCommitComplete(IMaterialCategoryProvider provider)
        {
            __provider = provider;
            Altered = false;
        }

        public override string ToString() => _name;

        private sealed class InventoryItem : InventoryHandle
        {
            public InventoryItem(MaterialHandle materialHandle, bool inInventory)
                : base(materialHandle, inInventory)
            {
            }
        }
    }
}
