/*
 * Builds and holds the in-memory materials cache that the rest of the program queries:
 * manufacturers, data sources, materials, inventory membership, ConsiderLists, cost categories,
 * colors, part codes and hanger series. A Storage built from data handles runs LoadCache, which
 * turns each handle in the selected block's inventory into an InventoryMaterial subclass and
 * records that inventory's IDs for IsInInventory. A Storage built with a StorageType other than
 * External instead fills a small hard-coded stub set through SetupFromFile. Manufacturers and the
 * material collection are static, so all instances and the static FindMaterial and NewInstance
 * share them, and NewInstance adds each handle it converts on demand to the same collection.
 */
namespace Daldaren.Materials
{
    using LormeNix.Materials.API;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.Materials.ModelAccess;

    using Daldaren.Configuration;
    using Daldaren.Materials.DAL;
    using Daldaren.Materials.External;
    using Daldaren.Persistence;
    using Daldaren.Security;
    using Daldaren.Shared;
    using Daldaren.SuiteHelpers;
    using Daldaren.SuiteHelpers.Common;
    using Daldaren.Utilities;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Implements IMaterialStorage, whose method here is IsInInventory. Inventory IDs,
    /// ConsiderLists, colors, cost categories, part codes and hanger series belong to one instance,
    /// while manufacturers and materials are static and outlive it. A second Storage therefore
    /// appends its materials to the same static collection the first one filled, and it also
    /// replaces the static manufacturers if it runs SetupFromFile.
    /// </summary>
    public class Storage : IMaterialStorage
    {
        /// <summary>
        /// Assigned only by the StorageType constructor; the data-handle constructor leaves it at
        /// the enum's default value.
        /// </summary>
        internal StorageType _storageType;
        /// <summary>
        /// Shared converter that the stub loader uses to turn lengths written in database units
        /// into internal units through DBToInternal.
        /// </summary>
        public static Units UnitConvert = new Units();
        /// <summary>
        /// Unit that the stub literals are written in: each value SetupFromFile passes to
        /// DBToInternal, such as 1.5 or 9.25, is read as inches. The field is static but not const,
        /// so if it were reassigned at run time, conversions made afterwards would read their
        /// inputs in the new unit.
        /// </summary>
        internal static Units.LengthUnits DBUnitsLength = Units.LengthUnits.Inches;

        /// <summary>
        /// Named unit constants: lengths used for weight are in feet, and density is lb_in3 both
        /// when read from and when written to the database.
        /// </summary>
        internal const Units.LengthUnits DBUnitsLengthForWeight = Units.LengthUnits.Feet;
        internal const Units.DensityUnits DBUnitsDensityFromDB = Units.DensityUnits.lb_in3;
        internal const Units.DensityUnits DBUnitsDensityToDB = Units.DensityUnits.lb_in3;

        #region Members
        /// <summary>
        /// Replaced as a whole by LoadManufacturers (from the static constructor) or by
        /// SetupFromFile. Every material constructor in this class receives this object, so it has
        /// to be assigned before any material is built.
        /// </summary>
        private static Manufacturers _manufacturers;
        /// <summary>
        /// Assigned only in SetupFromFile; the data-handle path leaves it null.
        /// </summary>
        private DataSources _dataSources;
        /// <summary>
        /// One collection shared by every instance and by the static FindMaterial and NewInstance.
        /// The loaders and NewInstance append to it, and nothing in this class removes entries or
        /// clears it.
        /// </summary>
        private static Materials _allMaterials = new Materials();


        /// <summary>
        /// IDs of every material listed by any inventory category that yielded at least one handle
        /// to its loader. Both AddToInventory and IsInInventory lock on the set itself, so readers
        /// and writers take turns.
        /// </summary>
        private HashSet<Guid> _inInventory = new HashSet<Guid>();


        /// <summary>
        /// Starts as the root organization's ID. LoadCache replaces it when a FacilityHandle is
        /// supplied. Every ConsiderList built here is stamped with this value, so it has to be
        /// settled before LoadConsiderLists or SetupFromFile builds lists.
        /// </summary>
        private Guid _facilityId = Daldaren.SuiteHelpers.Facilities.RootOrganization.Id;

        /// <summary>
        /// Part codes from the facility; stays null when LoadCache gets no FacilityHandle.
        /// </summary>
        List<PartCodeAll> _partCodes;
        ColorList _materialColors;
        /// <summary>
        /// Replaced as a whole by SetupFromFile or LoadConsiderLists; whichever runs last decides
        /// the lists.
        /// </summary>
        ConsiderLists _considerLists;
        CostCategories _costCategories;

        /// <summary>
        /// Maps a manufacturer ID to the trimmed, distinct, sorted series names of that
        /// manufacturer's metal connectors; LoadHangerSeries fills it.
        /// </summary>
        Dictionary<Guid, List<string>> _hangerSeries;
        #endregion

        #region Properties
        public StorageType Type => _storageType;

        public static Manufacturers Manufacturers => _manufacturers;

        public DataSources DataSources => _dataSources;

        public static Materials AllMaterials => _allMaterials;

        /// <summary>
        /// Filters the shared collection again on each enumeration and takes the inventory lock
        /// once per material, so two enumerations can differ if materials or inventory IDs change
        /// in between.
        /// </summary>
        public IEnumerable<IInventoryMaterial> MaterialsInInventory => _allMaterials.Where(m => IsInInventory(m));

        public List<LormeNix.Materials.Model.PartCodeAll> PartCodes => _partCodes;

        public ColorList MaterialColors => _materialColors;

        public ConsiderLists ConsiderLists => _considerLists;

        public CostCategories CostCategories => _costCategories;

        public Dictionary<Guid, List<string>> HangerSeries => _hangerSeries;

        private Guid FacilityId => _facilityId;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, before the first use of Storage. When ConfigurationRouter.ReadFromDB is true,
        /// it loads manufacturers and categories from the global MaterialApi data handle. Otherwise
        /// _manufacturers stays null until SetupFromFile assigns it.
        /// </summary>
        static Storage()
        {
            if (ConfigurationRouter.ReadFromDB)
            {
                DataHandle dh = MaterialApi.Instance.DataHandle;
                LoadManufacturers(dh);
                LoadMaterialCategories(dh);
            }
        }

        /// <summary>
        /// Builds a database-backed cache. All loading happens inside LoadCache, whose step order
        /// matters.
        /// </summary>
        public Storage(DataHandle dataHandle, FacilityHandle facilityHandle, BlockHandle blockHandle)
        {
            LoadCache(dataHandle, facilityHandle, blockHandle);
        }

        public Storage(StorageType sType)
        {
            // Only External is rejected. Every other StorageType value goes on to the stub loader,
            // even though the message names File as the only valid value.
            if (sType == StorageType.External)
                throw new Exception("Invalid storage type construction, only File is valid");

            _storageType = sType;

            // Loads the stub set, which also overwrites the static manufacturers that every other
            // instance reads.
            SetupFromFile();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This is a stub inventory to provide some initial inventory
        /// </summary>
        public void SetupFromFile()
        {
            // Stub data path: registers one manufacturer and one source, builds seventeen
            // materials, and derives ConsiderLists from them. The manufacturer has to be
            // registered before any stub material is built, because each constructor below calls
            // Manufacturers.Find with this same ID against the collection assigned on the next
            // line.
            MaterialManufacturer mfg1 = new MaterialManufacturer(MaterialManufacturers.LormeNixID, "LormeNix", DateTime.Now, DateTime.Now, "", "USD");

            _manufacturers = new Manufacturers(new MaterialManufacturer[] { mfg1 });

            // The single data source that every stub material receives as its source argument.
            MaterialSource source1 = new MaterialSource(new Guid("3B1F6078-63FE-4545-AA83-37271D421073"), "LormeNix UDM Source", "http://www.udm-source.example", MaterialSourceStatus.Active, DateTime.Now, ConsumptionMethod.Exporter, new Version(1, 1, 1, 1), "1.1.1.1", DateTime.Now);
            MaterialSource[] sources = { source1 };

            _dataSources = new DataSources(sources);

            // Collects every stub material for the shared collection. The lists declared after it
            // only decide which materials each ConsiderList receives, and one material can sit in
            // several of them.
            List<InventoryMaterial> defaultInventory = new List<InventoryMaterial>();

            // Materials that can be shown in certain CLs -->
            List<InventoryMaterial> rollupLumberCL = new List<InventoryMaterial>();
            List<InventoryMaterial> sheathingLumberCL = new List<InventoryMaterial>();
            List<InventoryMaterial> fastenerCL = new List<InventoryMaterial>();
            List<InventoryMaterial> sheetMaterialCL = new List<InventoryMaterial>();
            List<InventoryMaterial> metalPlateCL = new List<InventoryMaterial>();
            List<InventoryMaterial> fastenerParts = new List<InventoryMaterial>();
            List<InventoryMaterial> reinforcementParts = new List<InventoryMaterial>();
            List<InventoryMaterial> jbCL = new List<InventoryMaterial>();
            List<InventoryMaterial> ecCL = new List<InventoryMaterial>();
            // <-- Materials that can be shown in certain CLs

            // Lumber
            InventoryDimensionLumber lumber1 = new InventoryDimensionLumber(new Guid("D39C6BAB-04CD-46D6-BEFB-D8D6DA56CB71"), "2 X 4 DF No.2", UnitConvert.DBToInternal(1.5f, DBUnitsLength), UnitConvert.DBToInternal(3.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "000024", source1, true, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber2 = new InventoryDimensionLumber(new Guid("BB559A10-896C-4839-B1A5-68D9459F587C"), "2 X 10 DF No.2", UnitConvert.DBToInternal(1.5f, DBUnitsLength), UnitConvert.DBToInternal(9.25f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "000051", source1, true, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber3 = new InventoryDimensionLumber(new Guid("D3992F4F-FB9E-41B2-8879-5336534D01B1"), "4 X 4 DF No.2", UnitConvert.DBToInternal(3.5f, DBUnitsLength), UnitConvert.DBToInternal(3.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "000299", source1, true, new ProductTags(new List<ProductTag>()), false);

            // Sheet
            InventorySheetMaterial sheet = new InventorySheetMaterial(new Guid("A2145E8A-0EBD-4E02-9233-93D293353203"), "1/2\" Plywood or OSB (15/32\" APA Rated Sheathing 32/16 Exposure 1)", UnitConvert.DBToInternal(48f, DBUnitsLength), UnitConvert.DBToInternal(0.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "", source1, true, new ProductTags(new List<ProductTag>()), false);
            // Metal Connected Truss
            InventoryMetalPlate plate = new InventoryMetalPlate(new Guid("E6E910EA-850E-4145-80F6-C061CB7BEB3B"), "HU 210", 0, 0, Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "", source1, false, new ProductTags(new List<ProductTag>()), false);

            // Fastener
            InventoryFastener fastener1 = new InventoryFastener(new Guid("689fce6a-6e8d-492d-adf4-000befe60e28"), "1/2\" BOLT", UnitConvert.DBToInternal(0.5f, DBUnitsLength), UnitConvert.DBToInternal(6f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "", source1, false, new ProductTags(new List<ProductTag>()), false, UnitConvert.DBToInternal(6f, DBUnitsLength), UnitConvert.DBToInternal(0.5f, DBUnitsLength), 0, FastenerType.Bolt);
            InventoryFastener fastener2 = new InventoryFastener(new Guid("7016e68f-4b51-148c-0f35-03496a0efec8"), "NA11", UnitConvert.DBToInternal(0.131f, DBUnitsLength), UnitConvert.DBToInternal(1.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "", source1, false, new ProductTags(new List<ProductTag>()), false, UnitConvert.DBToInternal(1.5f, DBUnitsLength), UnitConvert.DBToInternal(0.131f, DBUnitsLength), 0, FastenerType.Nail);

            // fastenerParts feeds the shared collection. fastenerCL, jbCL and ecCL feed the
            // ConsiderLists: both fasteners go to fastenerCL, the joist box to jbCL, and the end
            // cap to ecCL.
            fastenerParts.Add(fastener1);
            fastenerParts.Add(fastener2);

            fastenerCL.Add(fastener1);
            fastenerCL.Add(fastener2);

            // The joist box takes three strings and then three more lengths after the common
            // arguments, and each of those lengths is 6 inches converted.
            InventoryJoistBox jb1 = new InventoryJoistBox(new Guid("F75AA27A-6F0C-41C5-AD19-537DDA540D3B"), "6 X 4 Joist Box", UnitConvert.DBToInternal(6.0f, DBUnitsLength), UnitConvert.DBToInternal(4.0f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "", source1, false, new ProductTags(new List<ProductTag>()), false, "6 X 4 Joist Box", "X34", "Series", UnitConvert.DBToInternal(6f, DBUnitsLength), UnitConvert.DBToInternal(6f, DBUnitsLength), UnitConvert.DBToInternal(6f, DBUnitsLength));

            fastenerParts.Add(jb1);

            jbCL.Add(jb1);

            // The end cap passes its dimensions 6 and 4 as integer literals to DBToInternal; its
            // last argument repeats its name.
            InventoryEndCap ec1 = new InventoryEndCap(new Guid("3430171E-5034-4F54-899F-34895DEB176E"), "6 X 4 End Cap", UnitConvert.DBToInternal(6, DBUnitsLength), UnitConvert.DBToInternal(4, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "", source1, false, new ProductTags(new List<ProductTag>()), false, "6 X 4 End Cap");

            fastenerParts.Add(ec1);

            ecCL.Add(ec1);

            // The eight pieces lumber4 through lumber11 go only into reinforcementParts. That list
            // feeds both the shared collection and the ReinforcementAccessories ConsiderList.
            InventoryDimensionLumber lumber4 = new InventoryDimensionLumber(new Guid("04A9F51C-2D86-4E4C-A961-B82F35B6676C"), "11 7/8\",  3/4\" Cantilever Closure", UnitConvert.DBToInternal(0.75f, DBUnitsLength), UnitConvert.DBToInternal(11.875f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "5022", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber5 = new InventoryDimensionLumber(new Guid("23849FFD-E671-45EA-9714-497226105F4D"), "1' x 11 7/8\", 3/4\" Cantilever Reinforcement", UnitConvert.DBToInternal(0.75f, DBUnitsLength), UnitConvert.DBToInternal(11.875f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "5032", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber6 = new InventoryDimensionLumber(new Guid("C3751E3A-0891-4942-B9B8-57B309E24260"), "4' x 11 7/8\", 3/4\" Cantilever Reinforcement", UnitConvert.DBToInternal(0.75f, DBUnitsLength), UnitConvert.DBToInternal(11.875f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "5033", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber7 = new InventoryDimensionLumber(new Guid("BC2F2315-0BFD-4F23-9284-D5DEE69463A8"), "23/32\" x 2 5/16\" Web Stiffeners", UnitConvert.DBToInternal(0.6875f, DBUnitsLength), UnitConvert.DBToInternal(9.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "6129", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber8 = new InventoryDimensionLumber(new Guid("6033605E-8273-4AA9-B12B-24653844B4A3"), "Beveled 23/32\" x 2 5/16\" Web Stiffeners", UnitConvert.DBToInternal(1.53125f, DBUnitsLength), UnitConvert.DBToInternal(9.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "6130", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber9 = new InventoryDimensionLumber(new Guid("A6989D8E-E8FC-41CC-B08A-E1CA0D2F2F4A"), "23/32\" Backer Blocks", UnitConvert.DBToInternal(0.5625f, DBUnitsLength), UnitConvert.DBToInternal(9.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "6133", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber10 = new InventoryDimensionLumber(new Guid("975179F6-E614-4E50-A06A-9A00A7359DC5"), "1 7/8\" net 4' long Filler", UnitConvert.DBToInternal(0.9625f, DBUnitsLength), UnitConvert.DBToInternal(9.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "6207", source1, false, new ProductTags(new List<ProductTag>()), false);
            InventoryDimensionLumber lumber11 = new InventoryDimensionLumber(new Guid("20CD7AF7-5254-4E5F-A56F-8CBC75D851B1"), "1 7/8\" net Filler Blocks", UnitConvert.DBToInternal(0.5625f, DBUnitsLength), UnitConvert.DBToInternal(9.5f, DBUnitsLength), Manufacturers.Find(MaterialManufacturers.LormeNixID), false, "6209", source1, false, new ProductTags(new List<ProductTag>()), false);

            reinforcementParts.Add(lumber4);
            reinforcementParts.Add(lumber5);
            reinforcementParts.Add(lumber6);
            reinforcementParts.Add(lumber7);
            reinforcementParts.Add(lumber8);
            reinforcementParts.Add(lumber9);
            reinforcementParts.Add(lumber10);
            reinforcementParts.Add(lumber11);

            // Materials are added in this order: four fastener parts (two fasteners, the joist
            // box, the end cap), three lumber sizes, the sheet, the plate, then eight
            // reinforcement pieces. That makes 4 + 3 + 1 + 1 + 8 = 17 materials.
            defaultInventory.AddRange(fastenerParts);
            defaultInventory.Add(lumber1);
            defaultInventory.Add(lumber2);
            defaultInventory.Add(lumber3);
            defaultInventory.Add(sheet);
            defaultInventory.Add(plate);
            defaultInventory.AddRange(reinforcementParts);

            // Appends the 17 materials to the shared static collection. SetupFromFile is public,
            // so a second call appends the same IDs again, and the outcome depends on how
            // Materials handles a repeated ID. No IDs reach _inInventory on this path, so
            // IsInInventory is false for these materials.
            _allMaterials.AddRange(defaultInventory);

            // rollupLumberCL holds the three ordinary lumber sizes and is the source most
            // ConsiderLists below receive. sheathingLumberCL mixes lumber1, lumber2 and the sheet.
            rollupLumberCL.Add(lumber1);
            rollupLumberCL.Add(lumber2);
            rollupLumberCL.Add(lumber3);

            sheathingLumberCL.Add(lumber1);
            sheathingLumberCL.Add(lumber2);
            sheathingLumberCL.Add(sheet);

            sheetMaterialCL.Add(sheet);

            metalPlateCL.Add(plate);

            // Each ConsiderList gets a fresh Guid.NewGuid ID, so IDs differ between runs. Each
            // also gets its own ToArray copy of its source list, so changes to the list afterwards
            // do not reach it. All lists share the name "Empty CL", true in the fourth argument
            // and false in the seventh, and FacilityId, which on the StorageType constructor path
            // is still the root organization ID.
            ConsiderList defaultCL1 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.WallMembers, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL2 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL3 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL4 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Bracing, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL5 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FramingConnectors, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            // Unlike the lumber lists, this one declares MaterialCategory.MetalPlate and receives
            // the one-item plate array.
            ConsiderList defaultCL6 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Sheathing, true, MaterialCategory.MetalPlate, metalPlateCL.ToArray(), false, FacilityId);
            // The reinforcement list receives the eight cantilever, stiffener, backer and filler
            // pieces.
            ConsiderList defaultCL7 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.ReinforcementAccessories, true, MaterialCategory.DimensionLumber, reinforcementParts.ToArray(), false, FacilityId);
            ConsiderList defaultCL8 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Beam, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL9 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Post, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            // defaultCL10 is the only list built from sheathingLumberCL, so its array holds two
            // lumber items and the sheet.
            ConsiderList defaultCL10 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.WallMembers_Filler, true, MaterialCategory.DimensionLumber, sheathingLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL11 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.WallMembers_Header, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL12 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.WallMembers_Wall, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL13 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.WallMembers_45DegreeCornerStud, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL15 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers_Joist, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL16 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers_Joist_Ceiling, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL17 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers_Blocking, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL18 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers_OutlookersRoofOverhang, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL19 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers_ShearBlocking, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL20 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.RoofMembers_HeelBlocking, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL21 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_Joist, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL22 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_ParallelClosure, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL23 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_NonParallelClosure, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL24 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_Blocking, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL25 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_SquashBlocks, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL26 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_CantileverClosure, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL27 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FloorMembers_Ribbon, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL28 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Strongback, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL29 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Bracing_TrussBracing, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL30 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Bracing_Bridging, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL31 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Bracing_SheetBracing, true, MaterialCategory.SheetMaterial, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL32 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Bracing_StripBracing, true, MaterialCategory.SteelBracing, rollupLumberCL.ToArray(), false, FacilityId);
            // The floor sheathing list receives only the sheet.
            ConsiderList defaultCL33 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Sheathing_FloorSheathing, true, MaterialCategory.SheetMaterial, sheetMaterialCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL34 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.FramingConnectors_Hangers, true, MaterialCategory.Hangers, metalPlateCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL35 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Truss, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL36 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Sheathing_RoofBattens, true, MaterialCategory.SheetMaterial, sheetMaterialCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL37 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Sheathing_RoofBattens, true, MaterialCategory.SheetMaterial, sheetMaterialCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL38 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Sheathing_RoofBattens, true, MaterialCategory.SheetMaterial, sheetMaterialCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL39 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Ledgers, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            // The Fasteners list receives the two fasteners. The joist box and end cap lists after
            // it receive one item each.
            ConsiderList defaultCL40 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.Fasteners, true, MaterialCategory.Fastener, fastenerCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL41 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.ReinforcementAccessories_WebStiffeners, true, MaterialCategory.DimensionLumber, rollupLumberCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL42 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.ReinforcementAccessories_JoistBox, true, MaterialCategory.JoistBox, jbCL.ToArray(), false, FacilityId);
            ConsiderList defaultCL43 = new ConsiderList(Guid.NewGuid(), "Empty CL", MaterialApplicationCategory.ReinforcementAccessories_EndCap, true, MaterialCategory.EndCap, ecCL.ToArray(), false, FacilityId);

            // Only the lists named in this array reach _considerLists: 36 of them, in the order
            // written here, with defaultCL16 last. Any ConsiderList created above but not named
            // here is discarded when the method returns.
            ConsiderList[] defaultCLs = { defaultCL1, defaultCL2, defaultCL3, defaultCL4, defaultCL6, defaultCL7, defaultCL8, defaultCL9, defaultCL10, defaultCL11, defaultCL12, defaultCL13, defaultCL15, defaultCL17, defaultCL18, defaultCL19, defaultCL20, defaultCL21, defaultCL22, defaultCL23, defaultCL24, defaultCL25, defaultCL26, defaultCL27, defaultCL28, defaultCL29, defaultCL30, defaultCL31, defaultCL33, defaultCL35, defaultCL38, defaultCL39, defaultCL40, defaultCL42, defaultCL43, defaultCL16 };

            // Replaces any previously held lists, including lists loaded from a block.
            _considerLists = new ConsiderLists(defaultCLs);

            // The stub set has no metal connectors, so the hanger series map starts empty and
            // stays empty.
            _hangerSeries = new Dictionary<Guid, List<string>>();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Wraps the data handle's ManufacturerCollection in a new Manufacturers and replaces the
        /// static field. Only the static constructor calls it.
        /// </summary>
        private static void LoadManufacturers(DataHandle dataHandle)
        {
            _manufacturers = new Manufacturers(dataHandle.ManufacturerCollection);
        }

        /// <summary>
        /// Adds every ID the category inventory lists, not just the IDs of materials the loaders
        /// convert. An ID can therefore count as in inventory while its material was skipped, for
        /// example an odd-size item with no parent or a steel beam of a filtered-out shape. The
        /// HashSet keeps a repeated ID once.
        /// </summary>
        private void AddToInventory(MaterialCategoryInventoryHandle inventory)
        {
            lock (_inInventory)
            {
                foreach (Guid eachMaterialId in inventory.MaterialIDs)
                    _inInventory.Add(eachMaterialId);
            }
        }

        /// <summary>
        /// Deferred iterator: nothing runs, not even the Any check, until the caller's foreach
        /// starts. Any enumerates the source once to find an element, and the loop enumerates it
        /// again, so the caller's Where filter runs twice. For an empty source, no IDs are
        /// recorded. Otherwise the IDs are recorded before the first item is yielded.
        /// </summary>
        private IEnumerable<T> GetInventoryMaterials<T>(MaterialCategoryInventoryHandle inventory, IEnumerable<T> inventoryMaterials)
        {
            if (inventoryMaterials.Any())
            {
                AddToInventory(inventory);
                foreach (T eachItem in inventoryMaterials)
                    yield return eachItem;
            }
        }

        /// <summary>
        /// Converts the selected block's inventory into cached materials. Each category step reads
        /// that category's inventory handle, filters the licensed handles with inventory[m.Id], and
        /// passes both to a loader that appends to cachedMaterials. Only after every category is
        /// processed is the list filtered for suppliers and appended to the shared collection.
        /// </summary>
        private void LoadMaterials(DataHandle dataHandle)
        {
            List<InventoryMaterial> cachedMaterials = new List<InventoryMaterial>();

            MaterialCategoryCollection mcs = dataHandle.MaterialCategoryCollection;

            // These five licensed sequences are copied once with ToList because each is passed to
            // more than one step. Fasteners go to the fastener, hanger assembly and assembly strip
            // bracing steps. Timber goes to lumber, odd-size and hybrid. Rectangular EWP goes to
            // its own loader and to odd-size. Wall bracing and speed brace go to their loaders and
            // to assembly strip bracing.
            List<FastenerHandle> fastenerLicensedMaterials = mcs.FastenerLicensedMaterials.ToList();
            List<WallBracingHandle> wallBracingLicensedMaterials = mcs.WallBracingLicensedMaterials.ToList();
            List<WallBracingHandle> speedBraceLicensedMaterials = mcs.SpeedbraceLicensedMaterials.ToList();
            List<TimberHandle> timberLicensedMaterials = mcs.TimberLicensedMaterials.ToList();
            List<RectangularEWPHandle> rectangularEWPLicensedMaterials = mcs.RectangularEWPLicensedMaterials.ToList();

            // One variable is reassigned for every category, and each Where lambda captures the
            // variable rather than its current value. This works only because every loader
            // enumerates its sequence at once through foreach. If a loader kept the sequence and
            // enumerated it after the next assignment, its filter would test the wrong category's
            // inventory.
            MaterialCategoryInventoryHandle inventory;

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.AngleAndStrapTypeId];
            LoadAngleAndStrap(inventory, mcs.AngleAndStrapLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.ColumnCapAndBaseTypeId];
            LoadColumnCapAndBase(inventory, mcs.ColumnCapAndBaseLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.ConcreteAndMasonryTypeId];
            LoadConcreteAndMasonry(inventory, mcs.ConcreteAndMasonryLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.PlateTypeId];
            LoadMetalPlate(inventory, mcs.PlateLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.EliminatorTypeId];
            LoadEliminator(inventory, mcs.EliminatorLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.EndCapTypeId];
            LoadEndCap(inventory, mcs.EndCapLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.FastenerTypeId];
            LoadFastener(inventory, fastenerLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.HangerTypeId];
            LoadHanger(inventory, mcs.HangerLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.HangerAssemblyTypeId];
            // Builds hanger assemblies from the fastener entries already in cachedMaterials, so
            // this step has to stay after the fastener step.
            LoadHanger(inventory, mcs.HangerAssemblyLicensedMaterials, cachedMaterials, fastenerLicensedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.HoldownTypeId];
            LoadHoldDown(inventory, mcs.HoldownLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.IShapeEWPTypeId];
            LoadJoistEWP(inventory, mcs.IShapeEWPLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.JoistBoxTypeId];
            LoadJoistBox(inventory, mcs.JoistBoxLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.MetalWebTypeId];
            LoadMetalWeb(inventory, mcs.MetalWebLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.TimberTypeId];
            LoadDimensionLumber(inventory, timberLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.RectangularEWPTypeId];
            LoadRectangularEWP(inventory, rectangularEWPLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.OddSizeTypeId];
            // Odd-size items resolve their parent from the full licensed timber and rectangular
            // EWP lists, so a parent does not have to be in inventory to be found.
            LoadOddSizeMaterial(inventory, mcs.OddSizeMaterials.Where(m => inventory[m.Id]), cachedMaterials, timberLicensedMaterials, rectangularEWPLicensedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.HybridTypeId];
            // Hybrid lumber resolves its component timbers from the full licensed timber list, not
            // only from timbers in inventory.
            LoadHybridLumber(inventory, mcs.HybridMaterials.Where(m => inventory[m.Id]), cachedMaterials, timberLicensedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.ShearPanelTypeId];
            LoadShearPanel(inventory, mcs.ShearPanelLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.SheetTypeId];
            LoadSheetMaterial(inventory, mcs.SheetLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.SpeedbraceTypeId];
            // Speed brace items here and wall bracing items later both go through LoadSteelBracing
            // and become InventorySteelBracing entries.
            LoadSteelBracing(inventory, speedBraceLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.SteelBeamTypeId];
            LoadSteelMaterial(inventory, mcs.SteelBeamLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.TrussAndRafterTiedownTypeId];
            LoadTieDown(inventory, mcs.TrussAndRafterTiedownLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            #region User Materials
            // One inventory handle serves two loaders: the user-defined IShape category feeds both
            // the EWP and the ND handles. The rectangular category below feeds three loaders from
            // one handle.
            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMIShapeTypeId];
            LoadUserDefinedIShapeEWP(inventory, mcs.UDMIShapeEWPMaterials.Where(m => inventory[m.Id]), cachedMaterials);
            LoadUserDefinedIShapeND(inventory, mcs.UDMIShapeNDMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMCShapeTypeId];
            LoadUserDefinedCShape(inventory, mcs.UDMCShapeMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMRectangularTypeId];
            LoadUserDefinedRectangularEWP(inventory, mcs.UDMRectangularEWPMaterials.Where(m => inventory[m.Id]), cachedMaterials);
            LoadUserDefinedRectangularND(inventory, mcs.UDMRectangularNDMaterials.Where(m => inventory[m.Id]), cachedMaterials);
            LoadUserDefinedRectangularTimber(inventory, mcs.UDMRectangularTimberMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMSheetTypeId];
            LoadUserDefinedSheet(inventory, mcs.UDMSheetMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMFastenerTypeId];
            LoadUserDefinedFastener(inventory, mcs.UDMFastenerMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.WallBracingTypeId];
            LoadSteelBracing(inventory, wallBracingLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.RolledStripBracingTypeId];
            LoadRolledStripBracing(inventory, mcs.RolledStripBracingLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMStripBracingTypeId];
            LoadUserDefinedStripBracing(inventory, mcs.UDMStripBracingMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.AssemblyWallStripBracingTypeId];
            // Assembly strip bracing receives the three full licensed lists as the sources its
            // constructor draws parent materials from.
            LoadAssemblyWallStripBracing(inventory, mcs.AssemblyWallStripBracingLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials, fastenerLicensedMaterials, wallBracingLicensedMaterials, speedBraceLicensedMaterials);
            #endregion

            #region New set of materials
            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.BottomPlatePackerTypeId];
            LoadBottomPlatePacker(inventory, mcs.BottomPlatePackerLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.InsulationTypeId];
            LoadInsulation(inventory, mcs.InsulationLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.UDMInsulationTypeId];
            LoadUDMInsulation(inventory, mcs.UDMInsulationMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.StabilizerTypeId];
            // Stabilizers go straight to LoadStabilizer with no inventory handle. The captured
            // inventory is used only in the filter, and no stabilizer IDs are recorded in
            // _inInventory.
            LoadStabilizer(mcs.StabilizerLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.GeneralHardwareTypeId];
            LoadGeneralHardware(inventory, mcs.GeneralHardwareLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.CapAndPostTypeId];
            LoadCapAndPost(inventory, mcs.CapAndPostLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.NailPlateTypeId];
            LoadNailPlate(inventory, mcs.NailPlateLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.DiaphragmAssemblyTypeId];
            LoadDiaphragmAssembly(inventory, mcs.DiaphragmAssemblyLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.MomentFrameTypeId];
            LoadMomentFrame(inventory, mcs.MomentFrameLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);

            inventory = dataHandle.SelectedBlockHandle.InventoryCollection[MaterialCategoryKey.ShearWallWoodTypeId];
            LoadShearWallWood(inventory, mcs.ShearWallWoodLicensedMaterials.Where(m => inventory[m.Id]), cachedMaterials);
            #endregion

            #region Flat Dynamic Materials 
            // Each category that is not predefined is handled by its shape. A material in the
            // category's collection is kept when it is in inventory and is of the handle type the
            // loader expects, and is then cast. A Rectangular category can feed three loaders and
            // an IShape category two. A shape without a case adds nothing.
            foreach (MaterialCategoryHandle eachCategory in mcs.Where(mc => !mc.IsPredefined))
            {
                inventory = dataHandle.SelectedBlockHandle.InventoryCollection[eachCategory.Id];
                switch (eachCategory.ShapeItem.Shape)
                {
                    case ShapeType.Flat:
                        LoadUserDefinedSheet(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMSheetHandle).Cast<UDMSheetHandle>(), cachedMaterials);
                        break;
                    case ShapeType.Fastener:
                        LoadUserDefinedFastener(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMFastenerHandle).Cast<UDMFastenerHandle>(), cachedMaterials);
                        break;
                    case ShapeType.IShape:
                        LoadUserDefinedIShapeEWP(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMIShapeEWPHandle).Cast<UDMIShapeEWPHandle>(), cachedMaterials);
                        LoadUserDefinedIShapeND(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMIShapeNDHandle).Cast<UDMIShapeNDHandle>(), cachedMaterials);
                        break;
                    case ShapeType.CShape:
                        LoadUserDefinedCShape(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMCShapeHandle).Cast<UDMCShapeHandle>(), cachedMaterials);
                        break;
                    case ShapeType.Rectangular:
                        LoadUserDefinedRectangularEWP(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMRectangularEWPHandle).Cast<UDMRectangularEWPHandle>(), cachedMaterials);
                        LoadUserDefinedRectangularND(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMRectangularNDHandle).Cast<UDMRectangularNDHandle>(), cachedMaterials);
                        LoadUserDefinedRectangularTimber(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMRectangularTimberHandle).Cast<UDMRectangularTimberHandle>(), cachedMaterials);
                        break;
                    case ShapeType.Strip:
                        LoadUserDefinedStripBracing(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMStripBracingHandle).Cast<UDMStripBracingHandle>(), cachedMaterials);
                        break;
                    case ShapeType.Generic:
                        LoadUserDefinedGeneric(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is GenericMaterialHandle).Cast<GenericMaterialHandle>(), cachedMaterials);
                        break;
                    case ShapeType.Insulation:
                        LoadUDMInsulation(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMInsulationHandle).Cast<UDMInsulationHandle>(), cachedMaterials);
                        break;
                    case ShapeType.Receptacle:
                        LoadUDMReceptacle(inventory, eachCategory.MaterialCollection.Where(m => inventory[m.Id] && m is UDMReceptacleHandle).Cast<UDMReceptacleHandle>(), cachedMaterials);
                        break;
                }
            }
            #endregion

            // MR 5604 -- do not show any supplier items to a TPS
            if (SecurityChecker.IsSupplier)
            {
                // For supplier users, drops every cached material whose manufacturer ID passes the
                // MaterialManufacturers check named in the call. This runs after all loaders, so
                // the IDs of dropped materials stay in _inInventory even though the materials
                // never reach the shared collection.
                cachedMaterials = cachedMaterials.Where(eachMaterial => !MaterialManufacturers.IsSimpsonManufacturer(eachMaterial.Manufacturer.ID)).ToList();
            }

            // Single bulk append. Lookups against the shared collection made during loading
            // therefore do not see this call's materials, and the hanger assembly step reads
            // cachedMaterials instead.
            _allMaterials.AddRange(cachedMaterials);
        }

        /// <summary>
        /// Every loader follows this pattern: it enumerates through GetInventoryMaterials, so the
        /// category's IDs are recorded only when at least one handle arrives, and wraps each handle
        /// together with the shared manufacturers.
        /// </summary>
        private void LoadAngleAndStrap(MaterialCategoryInventoryHandle inventory, IEnumerable<AngleAndStrapHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (AngleAndStrapHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryAngleAndStrap(eachItem, Manufacturers));
            }
        }

        private void LoadFastener(MaterialCategoryInventoryHandle inventory, IEnumerable<FastenerHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (FastenerHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryFastener(eachItem, Manufacturers));
            }
        }

        private void LoadColumnCapAndBase(MaterialCategoryInventoryHandle inventory, IEnumerable<ColumnCapAndBaseHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (ColumnCapAndBaseHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryColumnCapAndBase(eachItem, Manufacturers));
            }
        }

        private void LoadConcreteAndMasonry(MaterialCategoryInventoryHandle inventory, IEnumerable<ConcreteAndMasonryHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (ConcreteAndMasonryHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryConcreteAndMasonry(eachItem, Manufacturers));
            }
        }

        private void LoadMetalPlate(MaterialCategoryInventoryHandle inventory, IEnumerable<PlateHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (PlateHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryMetalPlate(eachItem, Manufacturers));
            }
        }

        private void LoadEliminator(MaterialCategoryInventoryHandle inventory, IEnumerable<EliminatorHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (EliminatorHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryEliminator(eachItem, Manufacturers));
            }
        }

        private void LoadEndCap(MaterialCategoryInventoryHandle inventory, IEnumerable<EndCapHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (EndCapHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryEndCap(eachItem, Manufacturers));
            }
        }

        private void LoadHanger(MaterialCategoryInventoryHandle inventory, IEnumerable<HangerHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (HangerHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryHanger(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// tFasteners is a deferred query over cachedMaterials, so it reflects whatever fastener
        /// entries the list holds when the hanger constructor enumerates it. Those include the
        /// entries from the earlier fastener step.
        /// </summary>
        private void LoadHanger(MaterialCategoryInventoryHandle inventory, IEnumerable<HangerAssemblyHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials, IEnumerable<FastenerHandle> licensedFastenerHandles)
        {
            IEnumerable<InventoryMaterial> tFasteners = cachedMaterials.Where(c => c.MaterialType == MaterialType.Fastener);

            foreach (HangerAssemblyHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryHanger(eachItem, Manufacturers, tFasteners));
            }
        }

        private void LoadHoldDown(MaterialCategoryInventoryHandle inventory, IEnumerable<HoldownHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (HoldownHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryHoldown(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// For each hybrid, keeps the timber handles whose Id appears among the hybrid's
        /// MaterialKeys entity IDs. The key list is projected again for every timber tested, so the
        /// work grows with the number of timbers times the number of keys. builtWithIds stays
        /// deferred until the constructor enumerates it.
        /// </summary>
        private void LoadHybridLumber(MaterialCategoryInventoryHandle inventory, IEnumerable<HybridHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials, IEnumerable<TimberHandle> timberList)
        {
            foreach (HybridHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                var builtWithIds = timberList.Where(p => material.MaterialKeys.Select(mk => mk.EntityID).Contains(p.Id));
                cachedMaterials.Add(new InventoryHybridLumber(material, builtWithIds, Manufacturers));
            }
        }

        private void LoadJoistEWP(MaterialCategoryInventoryHandle inventory, IEnumerable<IShapeEWPHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (IShapeEWPHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryJoistEWP(eachItem, Manufacturers));
            }
        }

        private void LoadJoistBox(MaterialCategoryInventoryHandle inventory, IEnumerable<JoistBoxHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (JoistBoxHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryJoistBox(eachItem, Manufacturers));
            }
        }

        private void LoadMetalWeb(MaterialCategoryInventoryHandle inventory, IEnumerable<MetalWebHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (MetalWebHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryMetalWeb(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// Looks up the parent by ParentLumberKey.EntityID, first among timbers and then among
        /// rectangular EWP, so a timber match wins over an EWP match. When neither matches, nothing
        /// is added, although the category's inventory IDs were already recorded.
        /// </summary>
        private void LoadOddSizeMaterial(MaterialCategoryInventoryHandle inventory, IEnumerable<OddSizeHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials, IEnumerable<TimberHandle> timberList, IEnumerable<RectangularEWPHandle> ewpList)
        {
            foreach (OddSizeHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                TimberHandle parentTimber = timberList.FirstOrDefault(p => p.Id == material.ParentLumberKey.EntityID);
                if (parentTimber != null)
                {
                    cachedMaterials.Add(new InventoryOddSizeMaterial(material, parentTimber, Manufacturers));
                }
                else
                {
                    RectangularEWPHandle parentEWP = ewpList.FirstOrDefault(p => p.Id == material.ParentLumberKey.EntityID);
                    if (parentEWP != null)
                    {
                        cachedMaterials.Add(new InventoryOddSizeMaterial(material, parentEWP, Manufacturers));
                    }
                }
            }
        }

        private void LoadRectangularEWP(MaterialCategoryInventoryHandle inventory, IEnumerable<RectangularEWPHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (RectangularEWPHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryRectangularEWP(material, Manufacturers));
            }
        }

        private void LoadShearPanel(MaterialCategoryInventoryHandle inventory, IEnumerable<ShearPanelHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (ShearPanelHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryShearPanel(material, Manufacturers));
            }
        }

        private void LoadDiaphragmAssembly(MaterialCategoryInventoryHandle inventory, IEnumerable<DiaphragmAssemblyHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (DiaphragmAssemblyHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryDiaphragmAssembly(material, Manufacturers));
            }
        }

        private void LoadMomentFrame(MaterialCategoryInventoryHandle inventory, IEnumerable<MomentFrameHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (MomentFrameHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryMomentFrame(material, Manufacturers));
            }
        }

        private void LoadShearWallWood(MaterialCategoryInventoryHandle inventory, IEnumerable<ShearWallWoodHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (ShearWallWoodHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryShearWallWood(material, Manufacturers));
            }
        }

        /// <summary>
        /// Gypsum board sheets get InventoryGypsumSheetMaterial. Every other SheetProductType
        /// becomes InventorySheetMaterial.
        /// </summary>
        private void LoadSheetMaterial(MaterialCategoryInventoryHandle inventory, IEnumerable<SheetHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (SheetHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                if (material.ProductType == SheetProductType.GypsumBoard)
                {
                    cachedMaterials.Add(new InventoryGypsumSheetMaterial(material, Manufacturers));
                }
                else
                {
                    cachedMaterials.Add(new InventorySheetMaterial(material, Manufacturers));
                }
            }
        }

        private void LoadSteelMaterial(MaterialCategoryInventoryHandle inventory, IEnumerable<SteelBeamHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (SteelBeamHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                SteelMaterialShape shape = (SteelMaterialShape)material.SteelShape;
                if (shape.IsIShape() || shape.IsCShape() || shape.IsHollow())
                {
                    cachedMaterials.Add(new InventorySteelMaterial(material, Manufacturers));
                }
            }
        }

        private void LoadDimensionLumber(MaterialCategoryInventoryHandle inventory, IEnumerable<TimberHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (TimberHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryDimensionLumber(material, Manufacturers));
            }
        }

        private void LoadTieDown(MaterialCategoryInventoryHandle inventory, IEnumerable<TrussAndRafterTiedownHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (TrussAndRafterTiedownHandle material in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryTiedown(material, Manufacturers));
            }
        }

        /// <summary>
        /// User-defined IShape EWP handles reuse InventoryJoistEWP, the class used for the licensed
        /// joists. The ND handles in the next loader get InventoryUserDefinedIShapeMaterial.
        /// </summary>
        private void LoadUserDefinedIShapeEWP(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMIShapeEWPHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMIShapeEWPHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryJoistEWP(eachItem, Manufacturers));
            }
        }


        private void LoadUserDefinedIShapeND(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMIShapeNDHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMIShapeNDHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedIShapeMaterial(eachItem, Manufacturers));
            }
        }


        private void LoadUserDefinedCShape(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMCShapeHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMCShapeHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedCShapeMaterial(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// User-defined rectangular timber handles are cached as InventoryDimensionLumber, the
        /// class used for licensed timber.
        /// </summary>
        private void LoadUserDefinedRectangularTimber(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMRectangularTimberHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMRectangularTimberHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryDimensionLumber(eachItem, Manufacturers));
            }
        }

        private void LoadUserDefinedRectangularEWP(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMRectangularEWPHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMRectangularEWPHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryRectangularEWP(eachItem, Manufacturers));
            }
        }


        private void LoadUserDefinedRectangularND(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMRectangularNDHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMRectangularNDHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedRectangleMaterial(eachItem, Manufacturers));
            }
        }


        private void LoadUserDefinedSheet(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMSheetHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMSheetHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedFlatMaterial(eachItem, Manufacturers));
            }
        }


        private void LoadUserDefinedFastener(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMFastenerHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMFastenerHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedFastenerMaterial(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// Used by both the speed brace step and the wall bracing step, since both supply
        /// WallBracingHandle lists.
        /// </summary>
        private void LoadSteelBracing(MaterialCategoryInventoryHandle inventory, IEnumerable<WallBracingHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (WallBracingHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventorySteelBracing(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// Rolled strip bracing also becomes InventorySteelBracing, through the constructor
        /// overload that takes RolledStripBracingHandle.
        /// </summary>
        private void LoadRolledStripBracing(MaterialCategoryInventoryHandle inventory, IEnumerable<RolledStripBracingHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (RolledStripBracingHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventorySteelBracing(eachItem, Manufacturers));
            }
        }

        private void LoadAssemblyWallStripBracing(MaterialCategoryInventoryHandle inventory, IEnumerable<AssemblyWallStripBracingHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials, IEnumerable<FastenerHandle> parentFasteners, IEnumerable<WallBracingHandle> wallBracing, IEnumerable<WallBracingHandle> speedBracing)
        {
            foreach (AssemblyWallStripBracingHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                // Passes the parent fastener, wall bracing and speed bracing lists along with the
                // handle.
                cachedMaterials.Add(new InventorySteelBracing(eachItem, parentFasteners, wallBracing, speedBracing, Manufacturers));
            }
        }

        private void LoadBottomPlatePacker(MaterialCategoryInventoryHandle inventory, IEnumerable<BottomPlatePackerHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (BottomPlatePackerHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryBottomPlatePacker(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// User-defined strip bracing is cached with the rectangle class, not as
        /// InventorySteelBracing.
        /// </summary>
        private void LoadUserDefinedStripBracing(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMStripBracingHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMStripBracingHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedRectangleMaterial(eachItem, Manufacturers));
            }
        }

        private void LoadUserDefinedGeneric(MaterialCategoryInventoryHandle inventory, IEnumerable<GenericMaterialHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (GenericMaterialHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedMaterial(eachItem, Manufacturers));
            }
        }

        private void LoadGeneralHardware(MaterialCategoryInventoryHandle inventory, IEnumerable<GeneralHardwareHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (GeneralHardwareHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryGeneralHardware(eachItem, Manufacturers));
            }
        }

        private void LoadCapAndPost(MaterialCategoryInventoryHandle inventory, IEnumerable<CapAndPostHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (CapAndPostHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryCapAndPost(eachItem, Manufacturers));
            }
        }

        private void LoadNailPlate(MaterialCategoryInventoryHandle inventory, IEnumerable<NailPlateHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (NailPlateHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryNailPlate(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// Registers every category not marked obsolete with the MaterialCategories singleton. With
        /// ReadFromDB set it runs from the static constructor and again from LoadCache, and the
        /// effect of adding the same category twice is decided by MaterialCategories.
        /// </summary>
        private static void LoadMaterialCategories(DataHandle dataHandle)
        {
            foreach (MaterialCategoryHandle eachCategory in dataHandle.MaterialCategoryCollection.Where(mc => !mc.IsObsolete))
            {
                MaterialCategories.Instance.Add(eachCategory);
            }
        }

        /// <summary>
        /// Takes the list that GetAllPartCodes returns. It runs only when a FacilityHandle is
        /// supplied.
        /// </summary>
        private void LoadPartCodes(FacilityHandle facilityHandle)
        {
            _partCodes = facilityHandle.GetAllPartCodes();
        }

        /// <summary>
        /// Builds ConsiderLists from the block's consider groups for every application category
        /// that maps to a suite ID. Materials are looked up in the shared collection, so this has
        /// to run after LoadMaterials.
        /// </summary>
        private void LoadConsiderLists(BlockHandle blockHandle)
        {
            List<ConsiderList> considerLists = new List<ConsiderList>();

            List<ConsiderGroupHandle> considerGroupHandles = blockHandle.ConsiderGroupCollection.ToList();
            // Walks every MaterialApplicationCategory value. A value that MapToSuiteAppCat cannot
            // map contributes no lists.
            foreach (MaterialApplicationCategory eachAppCat in Enum.GetValues(typeof(MaterialApplicationCategory)))
            {
                Guid suiteAppCatID;
                if (!eachAppCat.MapToSuiteAppCat(out suiteAppCatID))
                    continue;

                // Groups for the mapped ID are ordered by name with IntelligentStringComparer. The
                // outer enum loop sets the primary order, so lists come out grouped by application
                // category and then by name within each category.
                foreach (ConsiderGroupHandle eachConsiderGroup in considerGroupHandles.Where(cl => cl.ApplicationCategoryID == suiteAppCatID).ToArray().OrderBy(cl => cl.Name, new LormeNix.Foundation.Utilities.Comparers.IntelligentStringComparer()))
                {
                    ConsiderMaterialListHandle clHandle = eachConsiderGroup.MaterialList;

                    InventoryMaterials materials = new InventoryMaterials();

                    // A key whose material is missing from the shared collection is dropped
                    // without notice, for instance when it was never loaded or was removed by the
                    // supplier filter. A list can therefore hold fewer materials than its group,
                    // or none.
                    foreach (MaterialKey mk in clHandle)
                    {
                        if (_allMaterials.Contains(mk.EntityID))
                        {
                            InventoryMaterial mat = FindMaterial(mk.EntityID);
                            // Steel materials are kept only in Beam, Post and WallMembers_Header
                            // lists. For example, a steel beam key in a FloorMembers_Joist group
                            // is dropped, while the same key in a Beam group is kept.
                            if (mat.MaterialType == MaterialType.SteelMaterial)
                            {
                                if (eachAppCat == MaterialApplicationCategory.Beam ||
                                    eachAppCat == MaterialApplicationCategory.Post ||
                                    eachAppCat == MaterialApplicationCategory.WallMembers_Header)
                                {
                                    materials.Add(mat);
                                }
                            }
                            else
                            {
                                materials.Add(mat);
                            }
                        }
                    }
                    ConsiderList consider = new ConsiderList(eachConsiderGroup, eachAppCat, materials, FacilityId);
                    considerLists.Add(consider);
                    // IsPerm is set after the list is added, and considerLists holds the same
                    // reference, so the stored object still carries the flag.
                    consider.IsPerm = true;
                }
            }

            // Replaces whatever lists were held before, including lists from SetupFromFile.
            _considerLists = new ConsiderLists(considerLists.ToArray());
        }

        private void LoadCostCategories(BlockHandle blockHandle)
        {
            _costCategories = new CostCategories(blockHandle.CostCategoryCollection);
        }

        /// <summary>
        /// Uses only the block's first color list. When the block has none, a new empty ColorList
        /// named "Empty" with a random ID takes its place, so MaterialColors is not null after this
        /// runs.
        /// </summary>
        private void LoadMaterialColors(BlockHandle blockHandle)
        {
            ColorListHandle handle = blockHandle.ColorListCollection.FirstOrDefault();
            _materialColors = (handle == null) ? new ColorList(Guid.NewGuid(), "Empty", new Dictionary<Guid, string>()) : handle.GetModel();
        }

        /// <summary>
        /// Scans the static collection, so it sees every material loaded so far by any Storage, not
        /// only by this instance. It groups the series names of metal connectors by manufacturer
        /// ID.
        /// </summary>
        private void LoadHangerSeries()
        {
            _hangerSeries = new Dictionary<Guid, List<string>>();
            foreach (InventoryMaterial eachMaterial in Storage._allMaterials)
            {
                if (eachMaterial is InventoryMetalConnector)
                {
                    InventoryMetalConnector metalConnector = (InventoryMetalConnector)eachMaterial;
                    // A null, empty or whitespace series becomes the empty string, and any other
                    // series is trimmed. " X " and "X" therefore collapse into one entry, and all
                    // blank series share a single "" entry.
                    string series = string.IsNullOrWhiteSpace(metalConnector.Series) ? string.Empty : metalConnector.Series.Trim();
                    Guid manufacturerID = metalConnector.Manufacturer.ID;

                    List<string> seriesList;
                    if (!_hangerSeries.TryGetValue(manufacturerID, out seriesList))
                    {
                        seriesList = new List<string>();
                        _hangerSeries.Add(manufacturerID, seriesList);
                    }

                    // Duplicates are detected with List.Contains, which uses default string
                    // equality and is case-sensitive, so "x" and "X" remain separate entries.
                    if (!seriesList.Contains(series))
                        seriesList.Add(series);
                }
            }
            foreach (KeyValuePair<Guid, List<string>> KVP in _hangerSeries)
            {
                // Each list is sorted in place, which puts "" first. Only the lists change during
                // the loop, not the dictionary's keys, so enumerating the dictionary stays valid.
                KVP.Value.Sort();
            }
        }

        /// <summary>
        /// The step order matters. Materials must be loaded before ConsiderLists and hanger series,
        /// because both read the shared collection. The facility ID must be set before
        /// ConsiderLists are stamped with it.
        /// </summary>
        private void LoadCache(DataHandle dataHandle, FacilityHandle facilityHandle, BlockHandle blockHandle)
        {
            LoadMaterialCategories(dataHandle);
            LoadMaterials(dataHandle);
            // With a null FacilityHandle, _facilityId keeps the root organization ID and part
            // codes are not loaded.
            if (facilityHandle != null)
            {
                _facilityId = facilityHandle.Id;
                LoadPartCodes(facilityHandle);
            }
            LoadMaterialColors(blockHandle);
            LoadConsiderLists(blockHandle);
            LoadCostCategories(blockHandle);
            LoadHangerSeries();
        }

        private void LoadInsulation(MaterialCategoryInventoryHandle inventory, IEnumerable<InsulationHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (InsulationHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryInsulation(eachItem, Manufacturers));
            }
        }

        private void LoadUDMInsulation(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMInsulationHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMInsulationHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedInsulationMaterial(eachItem, Manufacturers));
            }
        }

        /// <summary>
        /// Appends an InventoryTrussSpacer for every handle in the first argument, without
        /// GetInventoryMaterials, so no IDs are recorded for this category. The second argument is
        /// the list that receives the entries.
        /// </summary>
        private void LoadStabilizer(IEnumerable<StabilizerHandle> v5Materials, List<InventoryMaterial> v3Materials)
        {
            foreach (StabilizerHandle eachItem in v5Materials)
            {
                v3Materials.Add(new InventoryTrussSpacer(eachItem, Manufacturers));
            }
        }

        private void LoadUDMReceptacle(MaterialCategoryInventoryHandle inventory, IEnumerable<UDMReceptacleHandle> inventoryMaterials, List<InventoryMaterial> cachedMaterials)
        {
            foreach (UDMReceptacleHandle eachItem in GetInventoryMaterials(inventory, inventoryMaterials))
            {
                cachedMaterials.Add(new InventoryUserDefinedReceptacleMaterial(eachItem, Manufacturers));
            }
        }

        #endregion

        #region Internal      
        /// <summary>
        /// Looks up an ID through the shared collection's indexer, so a missing ID behaves as that
        /// indexer does. LoadConsiderLists calls Contains before calling this.
        /// </summary>
        internal static InventoryMaterial FindMaterial(Guid id)
        {
            return _allMaterials[id];
        }
        #endregion

        #region iMaterialStorage Methods
        /// <summary>
        /// Determines if a given 'GUID'ed material is in the user's inventory
        /// </summary>
        /// <param name="material"></param>
        public bool IsInInventory(IInventoryMaterial material)
        {
            // Looks up the material's ID under the same lock AddToInventory takes, so a check
            // cannot overlap an update. Stub materials from SetupFromFile are not recorded, so the
            // result is false for them.
            lock (_inInventory)
            {
                return _inInventory.Contains(material.ID);
            }
        }
        #endregion  

        #region Create New Materials
        /// <summary>
        /// Returns an instance of material of passed in v3 type
        /// </summary>
        /// <param name="v5Material"></param>
        internal static InventoryMaterial NewInstance(MaterialHandle v5Material)
        {
            // Returns the cached material when the handle's ID is already present. Otherwise it
            // picks a subclass from the first handle type that matches in the fixed order below,
            // caches any non-null result, and returns it. Unmatched types give null, and so do the
            // StabilizerHandle, HangerAssemblyHandle and CompositeMaterialHandle branches, which
            // are empty but still stop the later tests. Null results are not cached, so the type
            // chain runs again on each such call.
            InventoryMaterial material = null;

            // A cache hit returns the existing instance, so callers converting the same handle
            // twice share one object.
            if (_allMaterials.TryGetValue(v5Material.Id, out material))
            {
                return material;
            }

            if (v5Material is TimberHandle)
            {
                TimberHandle v5Lumber = (TimberHandle)v5Material;
                material = new InventoryDimensionLumber(v5Lumber, _manufacturers);
            }
            else if (v5Material is OddSizeHandle)
            {
                OddSizeHandle v5DimensionLumber = (OddSizeHandle)v5Material;
                // The parent is looked up through the global MaterialApi data handle rather than
                // the licensed lists. A parent that is neither timber nor rectangular EWP leaves
                // the result null.
                MaterialHandle parentMaterial = MaterialApi.Instance.DataHandle.MaterialCategoryCollection[v5DimensionLumber.ParentLumberKey];

                if (parentMaterial is TimberHandle)
                {
                    TimberHandle v5Lumber = (TimberHandle)parentMaterial;
                    material = new InventoryOddSizeMaterial(v5DimensionLumber, v5Lumber, _manufacturers);
                }
                else if (parentMaterial is RectangularEWPHandle)
                {
                    RectangularEWPHandle v5Ewp = (RectangularEWPHandle)parentMaterial;
                    material = new InventoryOddSizeMaterial(v5DimensionLumber, v5Ewp, _manufacturers);
                }
            }
            else if (v5Material is HybridHandle)
            {
                HybridHandle v5HybridLumber = (HybridHandle)v5Material;

                // Component timbers are resolved key by key from the global collection, and OfType
                // drops keys that resolve to any other handle type. The query stays deferred until
                // the constructor enumerates it.
                var lumberMaterials = v5HybridLumber.MaterialKeys.Select(mk => MaterialApi.Instance.DataHandle.MaterialCategoryCollection[mk]).OfType<TimberHandle>();
                material = new InventoryHybridLumber(v5HybridLumber, lumberMaterials, _manufacturers);
            }
            else if (v5Material is UDMSheetHandle)
            {
                // This test comes before SheetHandle, so a handle matching both types takes the
                // user-defined branch. The same first-match rule holds for every branch in this
                // chain.
                UDMSheetHandle v5Sheet = (UDMSheetHandle)v5Material;
                material = new InventoryUserDefinedFlatMaterial(v5Sheet, _manufacturers);
            }
            else if (v5Material is SheetHandle)
            {
                SheetHandle v5Sheet = (SheetHandle)v5Material;
                if (v5Sheet.ProductType == SheetProductType.GypsumBoard)
                {
                    material = new InventoryGypsumSheetMaterial(v5Sheet, _manufacturers);
                }
                else
                {
                    material = new InventorySheetMaterial(v5Sheet, _manufacturers);
                }
            }
            else if (v5Material is RectangularEWPHandle)
            {
                RectangularEWPHandle v5Ewp = (RectangularEWPHandle)v5Material;
                material = new InventoryRectangularEWP(v5Ewp, _manufacturers);
            }
            else if (v5Material is ShearPanelHandle)
            {
                ShearPanelHandle v5ShearPanel = (ShearPanelHandle)v5Material;
                material = new InventoryShearPanel(v5ShearPanel, _manufacturers);
            }

            else if (v5Material is JoistBoxHandle)
            {
                JoistBoxHandle v5JoistBox = (JoistBoxHandle)v5Material;
                material = new InventoryJoistBox(v5JoistBox, _manufacturers);
            }
            else if (v5Material is EndCapHandle)
            {
                EndCapHandle v5EndCap = (EndCapHandle)v5Material;
                material = new InventoryEndCap(v5EndCap, _manufacturers);
            }
            else if (v5Material is IShapeEWPHandle)
            {
                IShapeEWPHandle v5JoistEwp = (IShapeEWPHandle)v5Material;
                material = new InventoryJoistEWP(v5JoistEwp, _manufacturers);
            }
            else if (v5Material is PlateHandle)
            {
                PlateHandle v5Plate = (PlateHandle)v5Material;
                material = new InventoryMetalPlate(v5Plate, _manufacturers);
            }
            else if (v5Material is AssemblyWallStripBracingHandle)
            {
                AssemblyWallStripBracingHandle v5Steelcracing = (AssemblyWallStripBracingHandle)v5Material;
                // The three licensed lists are read from the global data handle and copied each
                // time this branch runs.
                IEnumerable<FastenerHandle> licensedFastenerHandles = MaterialApi.Instance.DataHandle.MaterialCategoryCollection.FastenerLicensedMaterials.ToList();
                IEnumerable<WallBracingHandle> wallBracing = MaterialApi.Instance.DataHandle.MaterialCategoryCollection.WallBracingLicensedMaterials.ToList();
                IEnumerable<WallBracingHandle> speedBracing = MaterialApi.Instance.DataHandle.MaterialCategoryCollection.SpeedbraceLicensedMaterials.ToList();
                material = new InventorySteelBracing(v5Steelcracing, licensedFastenerHandles, wallBracing, speedBracing, _manufacturers);
            }
            // Test AssemblyWallStripBracingHandle before WallBracingHandle 
            else if (v5Material is WallBracingHandle)
            {
                WallBracingHandle v5Steelcracing = (WallBracingHandle)v5Material;
                material = new InventorySteelBracing(v5Steelcracing, _manufacturers);
            }
            else if (v5Material is RolledStripBracingHandle)
            {
                RolledStripBracingHandle v5Steelcracing = (RolledStripBracingHandle)v5Material;
                material = new InventorySteelBracing(v5Steelcracing, _manufacturers);
            }
            else if (v5Material is UDMStripBracingHandle)
            {
                UDMStripBracingHandle v5Steelcracing = (UDMStripBracingHandle)v5Material;
                material = new InventoryUserDefinedRectangleMaterial(v5Steelcracing, _manufacturers);
            }
            else if (v5Material is StabilizerHandle)
            {
            }
            else if (v5Material is SteelBeamHandle)
            {
                SteelBeamHandle v5SteelMaterial = (SteelBeamHandle)v5Material;
                SteelMaterialShape shape = (SteelMaterialShape)v5SteelMaterial.SteelShape;
                if (shape.IsIShape() || shape.IsCShape())
                {
                    material = new InventorySteelMaterial(v5SteelMaterial, _manufacturers);
                }
            }
            else if (v5Material is HangerAssemblyHandle)
            {
            }
            else if (v5Material is MetalWebHandle)
            {
                MetalWebHandle v5MetalWeb = (MetalWebHandle)v5Material;
                material = new InventoryMetalWeb(v5MetalWeb, _manufacturers);
            }
            else if (v5Material is FastenerHandle)
            {
                FastenerHandle v5Fastener = (FastenerHandle)v5Material;
                material = new InventoryFastener(v5Fastener, _manufacturers);
            }
            else if (v5Material is UDMFastenerHandle)
            {
                UDMFastenerHandle v5Fastener = (UDMFastenerHandle)v5Material;
                material = new InventoryUserDefinedFastenerMaterial(v5Fastener, _manufacturers);
            }
            else if (v5Material is HangerHandle)
            {
                HangerHandle v5Hanger = (HangerHandle)v5Material;
                material = new InventoryHanger(v5Hanger, _manufacturers);
            }
            else if (v5Material is UDMRectangularEWPHandle)
            {
                UDMRectangularEWPHandle v5Rectangle = (UDMRectangularEWPHandle)v5Material;
                material = new InventoryUserDefinedRectangleMaterial(v5Rectangle, _manufacturers);
            }
            else if (v5Material is UDMRectangularNDHandle)
            {
                UDMRectangularNDHandle v5Rectangle = (UDMRectangularNDHandle)v5Material;
                material = new InventoryUserDefinedRectangleMaterial(v5Rectangle, _manufacturers);
            }
            else if (v5Material is UDMRectangularTimberHandle)
            {
                UDMRectangularTimberHandle v5Rectangle = (UDMRectangularTimberHandle)v5Material;
                material = new InventoryUserDefinedRectangleMaterial(v5Rectangle, _manufacturers);
            }
            else if (v5Material is UDMIShapeEWPHandle)
            {
                UDMIShapeEWPHandle v5IShape = (UDMIShapeEWPHandle)v5Material;
                material = new InventoryUserDefinedIShapeMaterial(v5IShape, _manufacturers);
            }
            else if (v5Material is UDMIShapeNDHandle)
            {
                UDMIShapeNDHandle v5IShape = (UDMIShapeNDHandle)v5Material;
                material = new InventoryUserDefinedIShapeMaterial(v5IShape, _manufacturers);
            }
            else if (v5Material is UDMCShapeHandle)
            {
                UDMCShapeHandle v5CShape = (UDMCShapeHandle)v5Material;
                material = new InventoryUserDefinedCShapeMaterial(v5CShape, _manufacturers);
            }
            else if (v5Material is AngleAndStrapHandle)
            {
                AngleAndStrapHandle v5AngleAndStrap = (AngleAndStrapHandle)v5Material;
                material = new InventoryAngleAndStrap(v5AngleAndStrap, _manufacturers);
            }
            else if (v5Material is ConcreteAndMasonryHandle)
            {
                ConcreteAndMasonryHandle v5ConcreteAndMasonry = (ConcreteAndMasonryHandle)v5Material;
                material = new InventoryConcreteAndMasonry(v5ConcreteAndMasonry, _manufacturers);
            }
            else if (v5Material is ColumnCapAndBaseHandle)
            {
                ColumnCapAndBaseHandle v5ColumnCapAndBase = (ColumnCapAndBaseHandle)v5Material;
                material = new InventoryColumnCapAndBase(v5ColumnCapAndBase, _manufacturers);
            }
            else if (v5Material is HoldownHandle)
            {
                HoldownHandle v5Holddown = (HoldownHandle)v5Material;
                material = new InventoryHoldown(v5Holddown, _manufacturers);
            }
            else if (v5Material is TrussAndRafterTiedownHandle)
            {
                TrussAndRafterTiedownHandle v5Tiedown = (TrussAndRafterTiedownHandle)v5Material;
                material = new InventoryTiedown(v5Tiedown, _manufacturers);
            }
            else if (v5Material is EliminatorHandle)
            {
                EliminatorHandle v5Eliminator = (EliminatorHandle)v5Material;
                material = new InventoryEliminator(v5Eliminator, _manufacturers);
            }
            else if (v5Material is CompositeMaterialHandle)
            {
            }
            else if (v5Material is GenericMaterialHandle)
            {
                GenericMaterialHandle v5Generic = (GenericMaterialHandle)v5Material;
                // The handle is cast to UserMaterialHandle and passed alone; no manufacturers
                // collection is given to this constructor.
                material = new InventoryUserDefinedMaterial((LormeNix.Materials.ModelAccess.UserMaterialHandle)v5Generic);
            }
            else if (v5Material is UDMInsulationHandle)
            {
                UDMInsulationHandle v5Insulation = (UDMInsulationHandle)v5Material;
                material = new InventoryUserDefinedInsulationMaterial(v5Insulation, _manufacturers);
            }
            else if (v5Material is GeneralHardwareHandle)
            {
                GeneralHardwareHandle v5GeneralHardware = (GeneralHardwareHandle)v5Material;
                material = new InventoryGeneralHardware(v5GeneralHardware, _manufacturers);
            }
            else if (v5Material is CapAndPostHandle)
            {
                CapAndPostHandle v5CapAndPost = (CapAndPostHandle)v5Material;
                material = new InventoryCapAndPost(v5CapAndPost, _manufacturers);
            }
            else if (v5Material is UDMReceptacleHandle)
            {
                UDMReceptacleHandle v5Receptacle = (UDMReceptacleHandle)v5Material;
                material = new InventoryUserDefinedReceptacleMaterial(v5Receptacle, _manufacturers);
            }
            else if (v5Material is DiaphragmAssemblyHandle)
            {
                DiaphragmAssemblyHandle v5DiaphragmAssembly = (DiaphragmAssemblyHandle)v5Material;
                material = new InventoryDiaphragmAssembly(v5DiaphragmAssembly, _manufacturers);
            }
            else if (v5Material is MomentFrameHandle)
            {
                MomentFrameHandle v5MomentFrame = (MomentFrameHandle)v5Material;
                material = new InventoryMomentFrame(v5MomentFrame, _manufacturers);
            }


            // Caching the result means a later call with the same ID takes the early return at the
            // top of the method.
            if (material != null)
            {
                _allMaterials.Add(material);
            }

            return material;
        }
        #endregion    
    }
}
