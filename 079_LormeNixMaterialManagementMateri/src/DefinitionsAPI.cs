using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.V5Adapter;
using LormeNix.Materials.Common;
using LormeNix.Materials.Security;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent;

using static LormeNix.MaterialManagement.BusinessEntities.MaterialDataSets;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
	#region DefinitionsAPI

	public class DefinitionsAPI
	{
		#region static

		// The Definitions API is a singleton. A private constructor is used and the 
		// Instance property provides the interface for getting a handle on the object.

		static DefinitionsAPI _instance;

        // for fallback support, caching each definition as we go may be more effective than preloading everything
        // but a future release should switch to the later, since it will be more reliable

        /// <summary>
        /// This Controls whether DefinitionsAPI preloads building all the engineering mappings for v2 materials.
        /// </summary>
        internal static bool _preloadEngineeringMappings;

		/// <summary>
		/// The instance is created lazily with no locking, so two threads making the first call at
		/// once could each build an instance.
		/// </summary>
		static internal DefinitionsAPI Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new DefinitionsAPI();
				}

				return _instance;
			}
		}

		#endregion

		private const char kIdentifierSeprator = '~';

		private bool _loadedEngineeringMappings;

		private readonly MaterialApi _materialApi;

		#region ctor

		private DefinitionsAPI()
		{
			_metadataMappings = new MetadataMapping[]
			{
                new MetadataMapping("oddSizeLumber", typeof(IOddSizeLumber), typeof(OddSizeLumberItem), new OddSizeLumberMetadataSearcher()),
                new MetadataMapping("hybridLumber", typeof(IAlternateLumber), typeof(AlternateLumberItem), new AlternateLumberMetadataSearcher()),
                new MetadataMapping("udmRectangular", typeof(IUserdefinedRectangular), typeof(UDMRectangularItem), new UserDefinedRectangularMetadataSearcher()),
                new MetadataMapping("udmFastener", typeof(IUserdefinedFastener), typeof(UDMFastenerItem), new UserDefinedFastenerMetadataSearcher()),
                new MetadataMapping("udmSheet", typeof(IUserdefinedSheet), typeof(UDMSheetItem), new UserDefinedSheetMetadataSearcher()),
                new MetadataMapping("udmStrip", typeof(IUserdefinedStrip), typeof(UDMStripItem), new UserDefinedStripMetadataSearcher()),
                new MetadataMapping("udmIShape", typeof(IUserdefinedIShape), typeof(UDMIShapeItem), new UserDefinedIShapeMetadataSearcher()),
                new MetadataMapping("udmCShape", typeof(IUserdefinedCShape), typeof(UDMCShapeItem), new UserDefinedCShapeMetadataSearcher()),
                new MetadataMapping("udmTShape", typeof(IUserdefinedTShape), typeof(UDMTShapeItem), new UserDefinedTShapeMetadataSearcher()),
            };

			_engineeringMaterialsIdMappings = new Dictionary<string, Guid>();
            _engineeringMaterialsReverseMappings = new Dictionary<Guid, string>();

			_materialApi = MaterialApi.Instance;

            if (_preloadEngineeringMappings)
            {
                // Preload groups every stored legacy id by material Guid and saves each group as
                // one comma-joined id under the type of its first row. This flag must be set
                // before Instance is first read; later changes have no effect.
                var mappedLegacies = MaterialCategoryAD.GetAllMappedEngineeringMaterialsIds()
                    .GroupBy(lmi => lmi.Id);

                foreach (var legacies in mappedLegacies)
                {
                    var legacyId = String.Join(",", legacies.Select(l => l.LegacyId).ToArray());
                    SaveEngineeringMaterialsIdMapping((MATERIAL_TYPE)legacies.First().MaterialType, legacyId, legacies.Key); 
                }

                _loadedEngineeringMappings = true;
            }

		}

		#endregion

		private class MetadataMapping {
            public MetadataMapping(string typeAttribute, Type materialType, Type udmType, IMaterialMetadataSearcher searcher) {
                TypeAttribute = typeAttribute;
                MaterialType = materialType;
                UDMType = udmType;
                Searcher = searcher;
                Translator = searcher.Translator;
            }
            public string TypeAttribute { get; private set; }
            public Type MaterialType { get; private set; }
            public Type UDMType { get; private set; }
            public IMaterialMetadataSearcher Searcher { get; private set; }
            public IMaterialMetadataTranslator Translator { get; private set; }
        }

		private MetadataMapping[] _metadataMappings;

		private readonly Dictionary<String, Guid> _engineeringMaterialsIdMappings;

        private readonly Dictionary<Guid, String> _engineeringMaterialsReverseMappings;


        #region method

        // Get MaterialCategory

        /// <summary>
        /// Gets the disk/Office-side Engineering material base of the V5 Engineering type passed in
        /// </summary>
        /// <returns> The IMaterialCategory mapped to the type. </returns>
        public IMaterialCategory GetMaterialCategory(MATERIAL_TYPE matType)
        {
            Guid materialCategoryId = MaterialManagementManagerBCHelper.Instance.GetUSTypesMappedMaterialCategoriesID(matType);

            return GetMaterialCategory(materialCategoryId);
        }

        /// <summary>
        /// Gets the Material Category Id of the Engineering Material Type passed in.
        /// </summary>
        public Guid GetEntityTypeAndMaterialCategoryMapping(Type matClassType)
        {
            return MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(matClassType);
        }

		/// <summary>
		/// Gets the mapped Engineering Material Type of the Material Category passed in.
		/// </summary>
		public Type GetEntityTypeAndMaterialCategoryMapping(MaterialCategory materialCategory)
		{
			return MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(materialCategory);
		}

        /// <summary>
        /// Get the mapped Material Category of the Class Type passed in.
        /// </summary>
        public IMaterialCategory GetMaterialCategory(MaterialClassType matClassType)
        {
            Guid materialCategoriesId = MaterialManagementManagerBCHelper.Instance.GetEntityTypeAndMaterialCategoryMapping(matClassType);

            return GetMaterialCategory(materialCategoriesId);
        }

        /// <summary>
        /// Gets the MaterialCategory defined for the passed id.
        /// </summary>
        /// <param name="materialCategoriesId">Id of the MaterialCategory</param>
        /// <returns></returns>
		public IMaterialCategory GetMaterialCategory(Guid materialCategoriesId)
		{
			return MaterialCategoryManagerBC.Get(materialCategoriesId);
		}

        public MaterialCategoryModel GetMaterialCategoryModel(Guid matCatId)
        {
            if (matCatId == Guid.Empty)
            {
                return null;
            }

            return DataModel.Instance.MaterialCategoryCache[matCatId];
        }

        public IEnumerable<MaterialCategoryProperty> GetMaterialCategoryProperties(Guid idMaterialCategory)
        {
            return MaterialCategoryPropertyManagerBC.GetByMaterialCategory(idMaterialCategory);
        }

        public IMaterial FindMaterial(MaterialCategory materialCategory, Guid materialsId)
        {
            return materialCategory.Materials[materialsId];
        }

        /// <summary>
        /// Gets the Material defined for the passed id.
        /// </summary>
        /// <param name="materialsId">Id of the Material</param>
        public IMaterial FindMaterial(Guid materialCategoriesId, Guid materialsId)
        {
            // The null-material sentinel is answered without a category lookup.
            if (materialsId == MaterialCategory.NullMaterial.Id)
                return MaterialCategory.NullMaterial;

            return MaterialCategoryManagerBC.GetMaterial(materialsId, materialCategoriesId);
        }

        /// <summary>
        /// Gets a list of my Material Categories.
        /// </summary>
        public IList<IMaterialCategory> GetMaterialCategories()
        {
            EntityCollection<MaterialCategory> mats = new EntityCollection<MaterialCategory>();

            MaterialCategoryManagerBC.GetByParent(_materialApi.RootOrganization, mats);

            return new EntityCollection<IMaterialCategory>(mats.Cast<IMaterialCategory>());
        }

		/// <summary>
		/// Simple readonly containers for important data on material categories
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ReadOnlyMaterialCategory> GetMaterialCategoriesLightweight()
		{
			return ReadOnlyCategoryManagerBC.GetMaterialCategories();
		}

		/// <summary>
		/// Simple readonly containers for important data on material categories
		/// </summary>
		/// <returns></returns>
		public ReadOnlyMaterialCategory GetMaterialCategoryLightweight(Guid materialCategoryId)
		{
			return ReadOnlyCategoryManagerBC.GetMaterialCategory(materialCategoryId);
		}

        /// <summary>
        /// Gets a list of my Material Categories, lightweight version.
        /// </summary>
        public List<MaterialCategoryModel> GetMaterialCategoryModels()
        {
            return DataModel.Instance.MaterialCategoryCache
                .Where(mc => mc.IsValid && !mc.IsObsolete).ToList();
        }

        public IList<IMaterialCategory> GetUserDefinedMaterialCategories()
        {
            return
                new EntityCollection<IMaterialCategory>(
                    from mc in GetMaterialCategories() where mc.IsUserDefined select mc);
        }

        public IReadOnlyList<IMaterial> GetMaterials(IMaterialCategory materialCategory)
        {
            if (materialCategory == null || materialCategory.Id == Guid.Empty)
            {
                return null;
            }

            var eMC = GetMaterialCategoryEntity(materialCategory);
            if (eMC == null)
            {
                return null;
            }

            return new System.Collections.ObjectModel.ReadOnlyObservableCollection<IMaterial>(eMC.Materials);
        }

        private static MaterialCategory GetMaterialCategoryEntity(IMaterialCategory materialCategory)
        {
            if (materialCategory == null)
            {
                return null;
            }

            MaterialCategory eMC = materialCategory as MaterialCategory;
            if (eMC == null)
            {
                eMC = MaterialCategoryManagerBC.Get(materialCategory.Id);
            }
            return eMC;
        }

        public IReadOnlyList<IMaterial> GetMaterials(IMaterialCategory mCategory, IOrganization org, bool isInventoryOnly)
        {
            if (mCategory == null ||
                mCategory.Id == Guid.Empty)
            {
                return null;
            }

            
            MaterialCategory eMC = GetMaterialCategoryEntity(mCategory);

            if (eMC == null)
            {
                return null;
            }

            EntityCollection<IMaterial> materials = eMC.Materials;

            if (isInventoryOnly)
            {
                var matCatId = eMC.Id;
                var config = _materialApi.GetCostingConfigurationBlock(org);

                // The inventory filter reads the organisation's costing block from the block
                // cache. The inventory collection is indexed by category, then by material id,
                // which gives true when the material is in stock.
                var block = DataModel.Instance.BlockCache[config.Id];
                var inv = block.Handle.InventoryCollection[matCatId];

                var invMaterials = new EntityCollection<IMaterial>();
                foreach (var m in materials)
                {
                    if (inv[m.Id])
                    {
                        invMaterials.Add(m);
                    }
                }
                materials = invMaterials;
            }

            return new System.Collections.ObjectModel.ReadOnlyObservableCollection<IMaterial>(materials);
               
        }

        public IEnumerable<MaterialModel> GetMaterials(MaterialCategoryModel matCat, IOrganization org, bool isInventoryOnly)
        {
            if (matCat == null ||
                matCat.Id == Guid.Empty ||
                !matCat.IsValid)
            {
                return null;
            }

            // If we don't want just inventory then give 'em what they came for!
            if (!isInventoryOnly)
            {
                return matCat.Materials;
            }

            // all we need now is an inventory list
            
            var matCatId = matCat.Id;
            var config = _materialApi.GetCostingConfigurationBlock(org);

            var block = DataModel.Instance.BlockCache[config.Id];
            var inv = block.Handle.InventoryCollection[matCatId];

            // and filter the materials according to inventory
            return
                matCat.Materials.Where(m => inv[m.Id]);
        }

        public IList<IMaterial> GetMaterials(IEnumerable<IMaterialCategory> mCategories, IOrganization org, bool isInventoryOnly)
        {
            var materials = new EntityCollection<IMaterial>();
            if (mCategories != null)
            {

                foreach (var mc in mCategories)
                {
                    // AddRange receives null for a category that is null, empty or not found, and
                    // how that is handled depends on EntityCollection.
                    materials.AddRange(GetMaterials(mc, org, isInventoryOnly));
                }
            }

            return materials;
        }

        public IList<IMaterial> GetInventoryMaterials(IMaterialCategory matCat, IConfigurationBlock block, bool excludeObsoleteMaterials)
        {
            if (matCat == null ||
               matCat.Id == Guid.Empty)
            {
                return null;
            }

            var eMC = GetMaterialCategoryEntity(matCat);
            if (eMC == null)
            {
                return null;
            }

            var matCatId = eMC.Id;
            
            var cache = DataModel.Instance.BlockCache[block.Id];
            var inv = cache.Handle.InventoryCollection[matCatId];

            // obsolescence flag filter
            var materials = eMC.Materials as IEnumerable<IMaterial>;
            if (excludeObsoleteMaterials)
            {
                materials = materials.Where(m => !m.IsObsolete);
            }

            // inventory filter
            var invMaterials = new List<IMaterial>();
            foreach (var m in materials)
            {
                if (inv[m.Id])
                {
                    invMaterials.Add(m);
                }
            }

            return invMaterials;                   
        }

        public IList<Tuple<IMaterial,bool>> GetMaterialInventoryStates(IMaterialCategory matCat, IConfigurationBlock block, bool excludeObsoleteMaterials)
        {
            if (matCat == null || matCat.Id == Guid.Empty)
            {
                return null;
            }

            var eMC = GetMaterialCategoryEntity(matCat);
            if (eMC == null)
            {
                return null;
            }

            var matCatId = eMC.Id;

            var cache = DataModel.Instance.BlockCache[block.Id];
            var inv = cache.Handle.InventoryCollection[matCatId];

            // obsolescence flag filter
            var materials = eMC.Materials as IEnumerable<IMaterial>;
            if (excludeObsoleteMaterials)
            {
                materials = materials.Where(m => !m.IsObsolete);
            }

            // inventory filter
            var invMaterials = new List<Tuple<IMaterial, bool>>();
            foreach (var m in materials)
            {
                // Unlike GetInventoryMaterials, every material is kept and paired with its
                // inventory flag, which lets callers show stock state.
                invMaterials.Add(new Tuple<IMaterial, bool>(m, inv[m.Id]));
            }

            return invMaterials;  
        }

        /// <summary>
        /// Retrieves the color for the material assigned within the costing configuration block
        /// of the given organization.
        /// </summary>
        /// <param name="material"></param>
        /// <param name="org"></param>
        /// <returns></returns>
        public string GetMaterialColor(IMaterial material, IOrganization org)
        {
            var costBlock = _materialApi.GetCostingConfigurationBlock(org) as ConfigurationBlock;
            var block = DataModel.Instance.BlockCache[costBlock];

            // Only the first colour list of the costing block is consulted.
            return block.Handle.ColorListCollection[0][material.Id];
        }

        /// <summary>
        /// Gets a dictionary of FastenerMemberManagers for a Connector. The dictionary represents a list of
        /// Fasteners to be used on a slave member supported by the Connector. The value for the fasteners in 
        /// the Dictionary is the preferred number of fasteners to be used. The method will return null if
        /// no SlaveFasteners exist for the connector.
        /// </summary>
        /// <returns>A new Dictionary{IFastener,int} containing the SlaveFastener managers.</returns>
        public Dictionary<IFastener, int> GetSupportingMemberFasteners(IConnector connector)
        {
            return ConnectorManagerBC.GetSupportingMemberFasteners(connector as Connector);
        }

        /// <summary>
        /// Gets a dictionary of FastenerMemberManagers for a Connector. The dictionary represents a list of
        /// Fasteners to be used on a member supported by the Connector. The value for the fasteners in 
        /// the Dictionary is the preferred number of fasteners to be used. The method will return null if
        /// no SlaveFasteners exist for the connector.
        /// </summary>
        /// <returns>A new Dictionary{IFastener,int} containing the supported member managers.</returns>
        public Dictionary<IFastener, int> GetSupportedMemberFasteners(IConnector connector)
        {
            return ConnectorManagerBC.GetSupportedMemberFasteners(connector as Connector);
        }

        /// <summary>
        /// Gets the IMaterial Member Material that is used for a Connector.
        /// </summary>
        /// <param name="connector">The Connector to get the Member Material for.</param>
        /// <returns>The IMaterial that is used for the Connector.</returns>
        public IMaterial GetMemberMaterial(Connector connector)
        {
            return ConnectorManagerBC.GetMemberMaterial(connector);
        }

        #region  Material Definition Load

        /// <summary>
        /// Gets the Material defined for the passed type and legacy id.
        /// </summary>
        /// <param name="matType">MaterialType of passed ID</param>
        /// <returns></returns>
        public IMaterial FindMaterial(MATERIAL_TYPE matType, string materialStringID)
        {
            return FindMaterial(matType, materialStringID, null);
        }

        /// <summary>
        /// Gets the Material defined for the passed type with a secondary kludge.
        /// </summary>
        /// <param name="matType">MaterialType of passed ID</param>
        /// <param name="materialStringID">Material ID in v2.x string format</param>
        /// <param name="nameExtension">a second form of kludge to give a specific discriminator instance materials</param>
        /// <returns></returns>
        
        public IMaterial FindMaterial(MATERIAL_TYPE matType, string materialStringID, string nameExtension)
        {
            // Adjust for V2 type inconsistencies
            matType = MaterialApi.Instance.NormalizeLegacyType(matType);
            materialStringID = MaterialApi.Instance.NormalizeLegacyId(matType, materialStringID);

            // Normalisation runs before this check, so the null-material sentinel must be written
            // as the default type with id "-1" after normalising.
            if (matType == default(MATERIAL_TYPE) && materialStringID == "-1")
            {
                return MaterialCategory.NullMaterial;
            }

            var mid = GetEngineeringMaterialsIdMapping(matType, materialStringID);
            // This repeats the timber reclassification on the raw id. The changed matType also
            // decides which rebuild branch runs below, so a lumber id shaped like a sheet is
            // rebuilt as a sheet.
            if (!mid.HasValue && (matType == MATERIAL_TYPE.MATERIAL_TIMBER))
            {
                // Some legacy lumber materials were stored as UDMs. Check if the type matches a udm instead.
                matType = CheckLegacyTimberType(materialStringID);
                mid = GetEngineeringMaterialsIdMapping(matType, materialStringID);
            }

            if (!mid.HasValue)
            {
                // if it's any of the obsolete types, we're likely dealing with some form of
                // legacy identifier that's unmapped. do an easily matched string parse instead
                switch (matType)
                {
                    case MATERIAL_TYPE.MATERIAL_ODD_SIZE_LUMBER:
                        return FindOddSizeMaterial(materialStringID, nameExtension);
                    case MATERIAL_TYPE.MATERIAL_ALTERNATE_LUMBER:
                        return FindAlternateMaterial(materialStringID, nameExtension);
                    case MATERIAL_TYPE.MATERIAL_USER_DEFINED_RECTANGULAR:
                        return FindUserDefinedRectangularMaterial(materialStringID, nameExtension);
                    case MATERIAL_TYPE.MATERIAL_USER_DEFINED_SHEET:
                        return FindUserDefinedSheetMaterial(materialStringID, nameExtension);
                    case MATERIAL_TYPE.USER_DEFINED_STRIP:
                        return FindUserDefinedStripMaterial(materialStringID, nameExtension);
                    default:
                        break;
                }

                return null;
            }
            else
            {
                return FindMaterial(mid.Value);
            }
        }

        private MATERIAL_TYPE CheckLegacyTimberType(string legacyId)
        {
            // Works out which user-defined layout a '~'-separated lumber id follows by checking
            // whether a trailing name field starts with the first field, the species id. Sheet
            // (name at piece 9) is tried first because its layout is the longest and least likely
            // to be truncated, then strip (piece 8), then rectangular. Reordering these checks can
            // misclassify ids that match more than one layout.
            var identifierPieces = legacyId.Split(kIdentifierSeprator);
            // udmThickness is the most specific and least likely to be truncated
            if (identifierPieces.Length > 9 && identifierPieces[9].StartsWith(identifierPieces[0]))
            {
                return MATERIAL_TYPE.MATERIAL_USER_DEFINED_SHEET;
            }
            if (identifierPieces.Length > 8 && identifierPieces[8].StartsWith(identifierPieces[0]))
            {
                return MATERIAL_TYPE.USER_DEFINED_STRIP;
            }
            // The rectangular check requires more than 6 pieces and looks at piece 6, where
            // FindUserDefinedRectangularMaterial reads the name.
            if (identifierPieces.Length > 6 && identifierPieces[6].StartsWith(identifierPieces[0]))
            {
                return MATERIAL_TYPE.MATERIAL_USER_DEFINED_RECTANGULAR;
            }
            return MATERIAL_TYPE.MATERIAL_TIMBER;
        }

        private IMaterial FindUserDefinedRectangularMaterial(String legacyId, String nameExtension)
        {
            string udmSpeciesID;
            string udmGradeID;
            float udmOriginalWidth;
            float udmOriginalDepth;
            float udmWeight;
            string udmDescription;

            var identifierPieces = legacyId.Split(kIdentifierSeprator);
            // The rectangular layout is species~grade~description~width~depth~weight~name, with at
            // least 7 pieces. Convert.ToSingle uses the invariant culture and throws on text that is
            // not numeric. For example, "SP~2~desc~1.5~3.5~2.1~MyName" gives width 1.5, depth 3.5
            // and weight 2.1.
            if (identifierPieces.Length < 7)
            {
                return null;
            }

            udmSpeciesID = identifierPieces[0];
            udmGradeID = identifierPieces[1];
            udmDescription = identifierPieces[2];
            udmOriginalWidth = Convert.ToSingle(identifierPieces[3], System.Globalization.CultureInfo.InvariantCulture);
            udmOriginalDepth = Convert.ToSingle(identifierPieces[4], System.Globalization.CultureInfo.InvariantCulture);
            udmWeight = Convert.ToSingle(identifierPieces[5], System.Globalization.CultureInfo.InvariantCulture);
            var udmName = identifierPieces[6];

            float mWidth = udmOriginalWidth;
            float mDepth = udmOriginalDepth;

            // An 8th piece starting with "1U" or "7U" is not treated as a visual width. Any other
            // 8th piece makes pieces 7 and 8 the visual width and depth, so pieces 3 and 4 stay
            // the original size. Both pieces 7 and 8 must be present.
            if ((identifierPieces.Length > 8) && (!identifierPieces[7].StartsWith("1U")) && (!identifierPieces[7].StartsWith("7U")))
            {
                // deal with the case of UDM lumbers with separate visual and original width/depths/maxLengths paste
                mWidth = Convert.ToSingle(identifierPieces[7], System.Globalization.CultureInfo.InvariantCulture);
                mDepth = Convert.ToSingle(identifierPieces[8], System.Globalization.CultureInfo.InvariantCulture);
            }

            IMaterial udm = null;
            // A name of zero or one character yields null instead of creating a material. The same
            // rule applies to sheets and strips.
            if (udmName.Length > 1)
            {
                if (!String.IsNullOrEmpty(nameExtension))
                {
                    udmName += nameExtension;
                }
                udm = MaterialApi.Instance.AddUserDefinedRectangular(null, legacyId, udmName,
                            udmSpeciesID, mWidth, mDepth, udmOriginalWidth, udmOriginalDepth, udmGradeID,
                            udmWeight, String.Empty, String.Empty, udmSpeciesID);
            }
            return udm;
        }

        private IMaterial FindUserDefinedSheetMaterial(String legacyId, String nameExtension)
        {
            string udmSpeciesID;
            string udmGradeID;
            float udmOriginalWidth;
            float udmOriginalDepth;
            float udmOriginalThickness;
            float udmVisWidth;
            float udmWeight;
            int udmConditionType;
            string udmDescription;
            string udmName;
            IMaterial udm = null;

            var identifierPieces = legacyId.Split(kIdentifierSeprator);
            // The sheet layout needs at least 10 pieces: species, grade, description, width,
            // depth, thickness, visual width, weight, condition type, name. Anything shorter
            // returns null.
            if (identifierPieces.Length > 9)
            {
                udmSpeciesID = identifierPieces[0];
                udmGradeID = identifierPieces[1];
                udmDescription = identifierPieces[2];
                udmOriginalWidth = Convert.ToSingle(identifierPieces[3], System.Globalization.CultureInfo.InvariantCulture);
                udmOriginalDepth = Convert.ToSingle(identifierPieces[4], System.Globalization.CultureInfo.InvariantCulture);
                udmOriginalThickness = Convert.ToSingle(identifierPieces[5], System.Globalization.CultureInfo.InvariantCulture);
                udmVisWidth = Convert.ToSingle(identifierPieces[6], System.Globalization.CultureInfo.InvariantCulture);
                udmWeight = Convert.ToSingle(identifierPieces[7], System.Globalization.CultureInfo.InvariantCulture);
                udmConditionType = Convert.ToInt32(identifierPieces[8]);
                udmName = identifierPieces[9];

                if (udmName.Length > 1)
                {
                    if (!String.IsNullOrEmpty(nameExtension))
                    {
                        udmName += nameExtension;
                    }
                    // The arguments go in the order depth, thickness, width, visual width, which
                    // differs from the order of the parsed pieces.
                    udm = MaterialApi.Instance.AddUserDefinedSheet(null, legacyId, udmName, udmSpeciesID,
                                udmOriginalDepth, udmOriginalThickness, udmOriginalWidth, udmVisWidth,
                                udmGradeID, SheetProductTypeEnum.None);
                }
            }
            return udm;
        }

        private IMaterial FindUserDefinedStripMaterial(String legacyId, String nameExtension)
        {
            string udmSpeciesID;
            string udmGradeID;
            float udmOriginalWidth;
            float udmOriginalDepth;
            float udmOriginalThickness;
            float udmVisWidth;
            float udmWeight;
            string udmDescription;
            string udmName;
            IMaterial udm = null;

            var identifierPieces = legacyId.Split(kIdentifierSeprator);
            // The strip layout needs at least 9 pieces, with the name at piece 8. Anything shorter
            // returns null.
            if (identifierPieces.Length > 8)
            {
                udmSpeciesID = identifierPieces[0];
                udmGradeID = identifierPieces[1];
                udmDescription = identifierPieces[2];
                udmOriginalWidth = Convert.ToSingle(identifierPieces[3], System.Globalization.CultureInfo.InvariantCulture);
                udmOriginalDepth = Convert.ToSingle(identifierPieces[4], System.Globalization.CultureInfo.InvariantCulture);
                udmOriginalThickness = Convert.ToSingle(identifierPieces[5], System.Globalization.CultureInfo.InvariantCulture);
                udmVisWidth = Convert.ToSingle(identifierPieces[6], System.Globalization.CultureInfo.InvariantCulture);
                udmWeight = Convert.ToSingle(identifierPieces[7], System.Globalization.CultureInfo.InvariantCulture);
                udmName = identifierPieces[8];

                if (udmName.Length > 1)
                {
                    if (!String.IsNullOrEmpty(nameExtension))
                    {
                        udmName += nameExtension;
                    }
                    // Strip takes depth, width, thickness. The parsed visual width and weight are
                    // not passed.
                    udm = MaterialApi.Instance.AddUserDefinedStrip(null, legacyId, udmName, udmSpeciesID,
                                udmOriginalDepth, udmOriginalWidth, udmOriginalThickness, udmDescription);
                }
            }
            return udm;
        }

        private IMaterial FindOddSizeMaterial(String legacyId, String nameExtension)
        {
            IMaterial oddSizeMaterial = null;

            // Get the constituent pieces
            MATERIAL_TYPE matType;
            string matId;
            string osW;
            string osD;
            // The odd-size id is split into a base material type and id plus width and depth
            // strings. NONE_USED means the parse failed, and null is returned.
            MaterialApi.Instance.ParseOddSizeLumberLegacyId(legacyId, out matType, out matId, out osW, out osD);

            // Get this material ready to repopulate
            if (matType != MATERIAL_TYPE.NONE)
            {
                // The invariant culture is used so "1.5" parses the same under any regional
                // setting, as in the user-defined parsers above.
                var englishCulture = System.Globalization.CultureInfo.InvariantCulture;
                float W = Convert.ToSingle(osW, englishCulture);
                float D = Convert.ToSingle(osD, englishCulture);

                // Resolves the base lumber through the full FindMaterial path, which can recurse
                // into another legacy reconstruction. If the base is missing or not wood, the
                // result is null.
                var baseLumber = FindMaterial(matType, matId) as IWoodMaterial;
                // Create it like the code that creates it in the UI.
                if (baseLumber != null)
                {
                    // AddOddSizeLumber takes depth before width.
                    oddSizeMaterial = MaterialApi.Instance.AddOddSizeLumber(null, legacyId, baseLumber, D, W, OddSizeTreatmentType.RotateAsRequired, String.Empty, false, 0, 0, 0, false, nameExtension);
                }
            }
            return oddSizeMaterial;
        }

        private IMaterial FindAlternateMaterial(String legacyId, String nameExtension)
        {
            IMaterial hybridMaterial = null;
            var alternateLumber = GetLumberFromAlternateID(legacyId);
            // A hybrid needs at least two resolvable lumbers. Parts that fail to resolve are
            // dropped, so a two-part id with one unknown part returns null.
            if (alternateLumber.Count > 1)
            {
                hybridMaterial = MaterialApi.Instance.AddAlternateLumber(null, legacyId, alternateLumber.ToArray(), false, nameExtension);
            }
            return hybridMaterial;
        }

        private IList<ILumber> GetLumberFromAlternateID(string legacyId)
        {
            var idmClist = MaterialApi.Instance.ParseAlternateLumberLegacyId(legacyId);
            var alternateLumber = new List<ILumber>();
            foreach (var idpair in idmClist)
            {
                var matLumber = FindMaterial(idpair.matType, idpair.matId) as ILumber;
                if (matLumber != null)
                {
                    alternateLumber.Add(matLumber);
                }
            }
            return alternateLumber;
        }

        #endregion  Material Definition Load

        #region IDefinitionsProvider Members

        public IMaterial FindMaterial(string xmlMaterialDataString)
        {
            if (String.IsNullOrEmpty(xmlMaterialDataString))
            {
                return null;
            }

            XmlSerializer xSerializer = new XmlSerializer(typeof(MaterialXMLData));

            // The string is encoded as ASCII, so any non-ASCII character becomes '?' before
            // parsing. DTD processing is ignored and no external resolver is set. The deserialised
            // data is discarded and null is always returned.
            MemoryStream ms = new MemoryStream(Encoding.ASCII.GetBytes(xmlMaterialDataString));

            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(ms, readerSettings))
            {
                MaterialXMLData mData = (MaterialXMLData)xSerializer.Deserialize(reader);
            }

            return null;
        }

        private string GetMaterialMetadata(string innerXml, MetadataMapping map)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.OmitXmlDeclaration = true;
            // Disposing the writer closes the Material element and flushes into sb. The inner XML
            // is written raw without escaping, so it must already be well formed. The result looks
            // like <Material type="udmSheet">...</Material>.
            using (XmlWriter xw = XmlWriter.Create(sb, settings)) {
                xw.WriteStartElement("Material");
                xw.WriteAttributeString("type", map.TypeAttribute);
                xw.WriteRaw(innerXml);
            }
            return sb.ToString();
        }

		public string GetMaterialMetadata(IMaterial material)
		{
			// The first mapping whose interface the material implements is used, so the array
			// order decides the result when a material matches several interfaces.
			var map = _metadataMappings.FirstOrDefault(mapping => mapping.MaterialType.IsInstanceOfType(material));
			if (map == null) { return null; }
			var metadata = map.Translator.GetMetadata(material);
			return GetMaterialMetadata(metadata, map);
		}

        public string GetMaterialMetadata(IUserDefinedMaterialItem material) {
			var map = _metadataMappings.FirstOrDefault(mapping => mapping.UDMType.IsInstanceOfType(material));
			if (map == null) { return null; }
            var metadata = map.Translator.GetReplicaMetadata(material);
            return GetMaterialMetadata(metadata, map);
        }

        public IMaterial FindMaterialByMetadata(Guid materialId, string metadata)
        {
			string innerMetadata;
			var map = ParseMetadataByType(metadata, out innerMetadata);
			if (map != null) {
				return map.Searcher.FindOrCreate(materialId, innerMetadata);
			}
			return null;
        }

		
        public IMaterial FindMemberMaterialByMetadata(Guid materialId, string metadata)
        {
            var material = FindMaterialByMetadata(materialId, metadata);
        	var memberMaterial = material as IMemberMaterial;
        	if (memberMaterial != null) {
        		return memberMaterial;
        	}
            
			// Update 6/10/13 - Moving from 8.3 to 9.0 there is discussion about removal of the 
			// EWP-specific IUserdefinedRectangular classes, like this well-behaved downcast.
			// So we'll convert the standard UDM to EWP late here.
			var legacyEWP = material as UserDefinedRectangular;
			if (legacyEWP != null) {
				return new UserDefinedRectangularEWP(
					legacyEWP.Id,
					legacyEWP.MaterialCategoriesId,
					legacyEWP.OriginalName,
					legacyEWP.Description,
					legacyEWP.ImagesID,
					legacyEWP.Image,
					String.Empty,
					String.Empty,
					legacyEWP.Grade,
					legacyEWP.Size,
					legacyEWP.Condition,
					legacyEWP.Treatment,
					legacyEWP.Width,
					legacyEWP.Depth,
					legacyEWP.Weight,
					legacyEWP.IsObsolete,
					legacyEWP.DesignUsage,
					legacyEWP.TimeStamp,
					legacyEWP.MaxLength,
					legacyEWP.CanBeRotated
					);
			}
		    return material;
        }

        public IMaterial FindMaterialByMetadata(string metadata, out MaterialClassType matClassType)
        {
            matClassType = MaterialClassType.None;

            string innerMetadata;

            IMaterial material = null;

            var map = ParseMetadataByType(metadata, out innerMetadata);
            if (map != null) {
                var translator = map.Translator;
                matClassType = translator.MatClassType;
                var mMetadata = translator.ParseMetadata(innerMetadata);
                material = UserDefinedMaterialManagerBC.FindByMetadata((UserDefinedMaterialMetadata)mMetadata, matClassType);
            }

            return material;
        }

		/// <summary>
		/// Reads the type attribute and inner XML of the first Material element. If there is no
		/// such element or the type is unknown, the result is null and innerMetadata may be empty.
		/// Malformed XML throws.
		/// </summary>
		private MetadataMapping ParseMetadataByType(string metadata, out string innerMetadata) {
            string matType;
            using (var srdr = new StringReader(metadata))
            using (var xrdr = XmlReader.Create(srdr)) {
                xrdr.ReadToFollowing("Material");
                matType = xrdr["type"];
                innerMetadata = xrdr.ReadInnerXml();
            }
			return _metadataMappings.FirstOrDefault(item => item.TypeAttribute == matType);
		}

        #endregion

        public IMaterial FindMaterial(Guid materialsId)
        {
            var val = materialsId;

            // NullMaterial is checked before Guid.Empty, so the sentinel still wins if its Id is
            // empty.
            if (val.Equals(MaterialApi.NullMaterial.Id))
                return MaterialApi.NullMaterial;
            
            if (val.Equals(Guid.Empty))
                return null;

            return MaterialCategoryManagerBC.GetMaterial(val);
        }

        /// <summary>
        /// The the IMaterial object from the supplied MaterialCategoryType and the ID
        /// </summary>
        /// <param name="materialType">Material Category Type for the material desired</param>
        /// <param name="matId">The ID of the desired material</param>
        public IMemberMaterial FindMemberMaterial(MATERIAL_TYPE materialType, string matId)
        {
            return FindMaterial(materialType, matId) as IMemberMaterial;
        }

        /// <summary>
        /// Find a material given a MaterialId and MaterialCategoryId.  Requires that both IDs are passed.  Do not use if you don't know both.
        /// </summary>
        /// <param name="matId"></param>
        /// <param name="matCatId"></param>
        /// <returns></returns>
        public IMemberMaterial FindMemberMaterial(Guid matId, Guid matCatId)
        {
            return FindMaterial(matCatId, matId) as IMemberMaterial;
        }

        /// <summary>
        /// Get the lumber material specified by the alt ID
        /// </summary>
        /// <param name="lumid"></param>
        /// <returns></returns>
        public ILumber FindLumberMaterial(string lumid)
        {
            return FindMaterial(MATERIAL_TYPE.MATERIAL_TIMBER, lumid) as ILumber;
        }

        /// <summary>
        /// Get the plate material specified by the alt ID using the engineering type method.
        /// </summary>
        /// <param name="plateid"></param>
        /// <returns></returns>
        public IPlate FindPlateMaterial(string plateid)
        {
            return FindMaterial(MATERIAL_TYPE.MATERIAL_METAL_PLATE, plateid) as IPlate;
        }

        /// <summary>
        /// Get the hanger material specified by the alt ID
        /// </summary>
        /// <param name="hangerid"></param>
        /// <returns></returns>
        public IHanger FindHangerMaterial(string hangerid)
        {
            return FindMaterial(MATERIAL_TYPE.MATTYPE_HANGER, hangerid) as IHanger;
        }

        /// <summary>
        /// Get the Fastener material specified by the alt ID
        /// </summary>
        /// <param name="fastenerid"></param>
        /// <returns></returns>
        public IFastener FindFastenerMaterial(string fastenerid)
        {
            return FindMaterial(MATERIAL_TYPE.FASTENER, fastenerid) as IFastener;
        }

        /// <summary>
        /// Get the material category given the engineering material type
        /// </summary>
        /// <param name="materialType"></param>
        /// <returns></returns>
        public IMaterialCategory FindMaterialCategory(MATERIAL_TYPE materialType)
        {
			return GetMaterialCategory(materialType);
        }

		#region V3/V2 Conversion


        /// <summary>
        /// Derive the V2 Material Type from a V3 Material
        /// </summary>
        /// <param name="material">The material to derive the type of</param>
        /// <returns></returns>
		public MATERIAL_TYPE GetV2MaterialType(IMaterial material)
		{
			if (material == null)
			{
				return MATERIAL_TYPE.NONE;
			}

            var matCategoryType = material.GetType();
			return SeekingMaterialType(matCategoryType);
		}

		/// <summary>
		/// Recursive method to resolve BaseType mirroring Type Hierarchy of V3 Materials, and their mapped V2 type.
		/// </summary>
		private MATERIAL_TYPE SeekingMaterialType(Type mType)
		{
			// The walk stops at Material and returns NONE_USED. Each level scans every enum value
			// against the mapper, and the first exact type match wins, so a derived type takes its
			// nearest mapped ancestor.
			if (mType == typeof(Material))
			{
				return MATERIAL_TYPE.NONE;
			}

			foreach (MATERIAL_TYPE tIter in Enum.GetValues(typeof(MATERIAL_TYPE)))
			{
				if (mType == ConstantTable.USMaterialTypeEnumMapper[tIter])
				{
					return tIter;
				}
			}

			return SeekingMaterialType(mType.BaseType);
		}

		#endregion V3/V2 Conversion

        public Bitmap GetBitmap(IMaterial material)
        {
            throw new NotImplementedException("GetBitmap");
        }

		#region Engineering Compatibility


		/// <summary>
		/// Returns an array of engineering strings that match the material passed in.
		/// </summary>
		/// <param name="material">The material to get the engineering ids for</param>
		/// <returns></returns>
		public string[] GetEngineeringMaterialsId(IMaterial material)
		{
            // For materials not in the cache and not preloaded, the reverse ids are fetched once
            // and cached. When preloaded, a miss is final. The result is the joined legacy ids
            // split back on ','.
            if (MaterialApi.IsNullMaterial(material))
            {
                return null;
            }

            var matId = material.Id;

            String mIds;

            if (!_engineeringMaterialsReverseMappings.TryGetValue(matId, out mIds)) {
                if (_loadedEngineeringMappings)
                {
                    return null;
                }

			    var lumberIds = MaterialCategoryAD.GetMappedEngineeringMaterialsId(matId);
			    // did it succeed?
			    if (lumberIds == null || lumberIds.Any() == false)
			    {
                    return null;
			    }
                mIds = String.Join(",", lumberIds.Select(l => l.LegacyId).ToArray());

                // Every id is saved under the first row's material type, so a material whose
                // legacy ids come from different types gets a single combined key.
                SaveEngineeringMaterialsIdMapping((MATERIAL_TYPE)lumberIds.First().MaterialType, mIds, matId);
			}

            if (mIds == null)
            {
                return null;
            }

            return mIds.Split(',');
		}

        public string GetLegacyEngineeringMaterialsId(Guid id)
        {
            //ASSUMPTION: this is a fallback method and only called in cases where a reverse mapping SHOULD exist
            // according to the engineering library.

            // we do this in a loop in case the material has been remapped to a new id,
            // although it is unlikely anything like that will be fed in at least once.

            string mId;
            // Follows the reverse map through chained remappings. When the stored value parses as
            // a Guid, that Guid becomes the next key. The walk stops when no entry exists or the
            // value is not a Guid. If the final lookup misses, mId is null and the last Guid
            // reached is returned as text. Two entries that point at each other through Guid
            // strings would never end this loop.
            do
            {
                // will not always loop, eventually this will hit the case where an id has no further mapping.
                _engineeringMaterialsReverseMappings.TryGetValue(id, out mId);
            } while (mId != null && Guid.TryParse(mId, out id));

            // With no mapping at all, the result is the input Guid's string form and not null, so
            // callers always get a non-null value.
            return mId ?? id.ToString();
        }

        /// <summary>
        /// Gets material given for the matCatId and matId defined by the V2 mapping made by the engineering code.
        /// </summary>
        /// <param name="matType"></param>
        /// <param name="v2Id"></param>
        /// <returns></returns>
        public Guid? GetEngineeringMaterialsIdMapping(MATERIAL_TYPE matType, string v2Id)
        {
			// "__" is rejected before normalisation, so the raw value is what counts. Such an id
			// is never looked up or cached.
			if (v2Id == "__")
			{
                return null;
			}

            // Adjust for V2 type inconsistencies
            matType = MaterialApi.Instance.NormalizeLegacyType(matType);
            v2Id = MaterialApi.Instance.NormalizeLegacyId(matType, v2Id);

			var legacyKey = Util.GenerateEngineeringMaterialsMappingKey(matType, v2Id);

            // Is this existing in the cache?
			Guid matId;
			
            // Checks the cache first. When mappings were preloaded this is the only source, and a
            // miss here (and in the timber retry below) returns null without querying storage.
            if (_engineeringMaterialsIdMappings.TryGetValue(legacyKey, out matId))
			{
                return matId;
			}

            // v3.1.3 fix for discovery of "truncated identifier" legacy type confusion in library
            if (matType == MATERIAL_TYPE.MATERIAL_TIMBER)
            {
                // Some legacy lumber materials were stored as UDMs. Check if the type matches a udm instead.
                matType = CheckLegacyTimberType(v2Id);
                legacyKey = Util.GenerateEngineeringMaterialsMappingKey(matType, v2Id);
                
                if (_engineeringMaterialsIdMappings.TryGetValue(legacyKey, out matId))
                {
                    return matId;
                }
            }

			// Once everything was preloaded, a cache miss means no mapping exists, so the per-id
			// query is skipped.
			if (_loadedEngineeringMappings)
			{
				return null;
			}

			// On demand, only hits are cached. A miss is queried again on every call because
			// nothing records it.
			var mId = MaterialCategoryAD.GetEngineeringMaterialsIdMapping(matType, v2Id);
			if (mId.HasValue) {
				SaveEngineeringMaterialsIdMapping(legacyKey, v2Id, mId.Value);
			}
			return mId;
        }

        internal void SaveEngineeringMaterialsIdMapping(MATERIAL_TYPE matType, string v2Id, Guid materialId)
        {
            var legacyKey = Util.GenerateEngineeringMaterialsMappingKey(matType, v2Id);
            SaveEngineeringMaterialsIdMapping(legacyKey, v2Id, materialId);
        }

        /// <summary>
        /// Stores both directions of a legacy mapping. The forward map is keyed by the
        /// type-qualified key, so a later save for the same key overwrites it. The reverse map
        /// appends instead: a material reached from several legacy ids ends up with "a,b,c".
        /// GetEngineeringMaterialsId depends on that by splitting on ','. Saving the same legacy id
        /// twice appends it twice.
        /// </summary>
        private void SaveEngineeringMaterialsIdMapping(String legacyKey, String v2Id, Guid materialId)
        {
            // v2Ids in the form of typeenum:id, or a comma-separated list.
            _engineeringMaterialsIdMappings[legacyKey] = materialId;
            if (!(_engineeringMaterialsReverseMappings.ContainsKey(materialId)))
            {
                _engineeringMaterialsReverseMappings.Add(materialId, v2Id);
            }
            else
            {
                var mId = _engineeringMaterialsReverseMappings[materialId];
                _engineeringMaterialsReverseMappings[materialId] = string.Format("{0},{1}", mId, v2Id);
            }
        }
        

		#endregion

        #region MaterialBase Links

        /// <summary>
        /// Gets a material based on its alternate id. If a material has not been mapped with the id,
        /// this method will return null.
        /// </summary>
        /// <param name="alternateId">The Alternate Id to check for.</param>
        /// <returns>A new IMaterial for the defined Material Id.</returns>
        public IMaterial FindMaterialUsingAlternateID(string alternateId)
        {
            return FindMaterialUsingAlternateID(alternateId, null);
        }

        /// <summary>
        /// Gets a material based on its alternate id. If a material has not been mapped with the id,
        /// this method will return null.
        /// </summary>
        /// <param name="alternateId">The Alternate Id to check for.</param>
        /// <returns>A new IMaterial for the defined Material Id.</returns>
        public IMaterial FindMaterialUsingAlternateID(string alternateId, IManufacturer manufacturer)
        {
            var retVal = ExternalMaterialMappingManagerBC.GetMaterialIDUsingAlternateID(alternateId, manufacturer);
            // Guid.Empty from the mapping means there is no mapping, and null is returned without
            // any lookup.
            return retVal != Guid.Empty ? FindMaterial(retVal) : null;
        }

        /// <summary>
        /// Gets the Alternate Id that is mapped to a material. An Alternate Id will not always be found since it
        /// depends on whether or not a manufacturer has mapped an ExternalMaterial to this global material.
        /// Because of this, it is highly suggested to use the overload taking mappingCode so that the correct
        /// result is returned from the system.
        /// </summary>
        /// <param name="material">The IMaterial to get the alternate Id for.</param>
        /// <returns>A string value of the alternate Id.</returns>
        public string GetAlternateID(IMaterial material, bool systemDefined)
        {
            return ExternalMaterialMappingManagerBC.GetAlternateID(material, systemDefined);
        }

        /// <summary>
        /// Gets the Alternate Id that is mapped to a material. An Alternate Id will not always be found since it
        /// depends on whether or not a manufacturer has mapped an ExternalMaterial to this global material.
        /// </summary>
        /// <param name="material">The IMaterial to get the alternate Id for.</param>
        /// <returns>A string value of the alternate Id.</returns>
        public string GetAlternateID(IMaterial material, IManufacturer manufacturer)
        {
            return ExternalMaterialMappingManagerBC.GetAlternateID(material, manufacturer);
        }

        /// <summary>
        /// Gets the Alternate Id that is mapped to a material. An Alternate Id will not always be found since it
        /// depends on whether or not a manufacturer has mapped an ExternalMaterial to this global material.
        /// </summary>
        /// <param name="material">The IMaterial to get the alternate Id for.</param>
        /// <returns>A string value of the alternate Id.</returns>
        public string GetAlternateID(IMaterial material, Guid mappingCode)
        {
            return ExternalMaterialMappingManagerBC.GetAlternateID(material, mappingCode);
        }

        #endregion

        /// <summary>
        /// Retrieves the Feature set for the given manufacturer.
        /// </summary>
        /// <returns></returns>
        public LicensedFeatures GetManufacturerFeatures(Guid manufacturerId)
        {
			return GetManufacturerFeatures(manufacturerId, null);
        }
		/// <summary>
		/// Retrieves the Feature set for the given manufacturer.
		/// </summary>
		/// <returns></returns>
		internal LicensedFeatures GetManufacturerFeatures(Guid manufacturerId, ILicenseService licService)
		{
			var lHelper = new LicenseHelper();
			// A caller-supplied licence service replaces the helper's default one, so a different
			// service can be substituted.
			if (licService != null)
			{
				lHelper.LicenseService = licService;
			}
			return lHelper.GetManufacturerFeatures(manufacturerId);
		}

        public void Invalidate()
        {
        }

        #endregion  method
    }

	#endregion

}
