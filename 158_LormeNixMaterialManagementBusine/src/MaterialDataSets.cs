/*
 * Holds one complete set of material configuration data as arrays of item records, one array per
 * kind of data, and answers queries over them. The query methods gather material IDs from lists,
 * cost categories, wastage schemes, accumulation rules, symbols, aliases and application
 * categories into hash sets. Most of them then pass the set to GetDependentMaterialIds, which
 * keeps adding the materials that user-defined materials refer to until nothing new turns up.
 * Block material IDs become material IDs through the map built by GetBlockMaterialIdMapping from
 * the block material categories. The trim methods change the arrays in place, so the ID queries
 * give different results after TrimForSimplifiedProcessing or TrimBlockMaterials has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using LormeNix.Common.SyncService;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities.DBReplication;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common.BE;

namespace LormeNix.MaterialManagement.BusinessEntities
{
	/// <summary>
	/// Database representation of a complete set of configuration data
	/// </summary>
	[PersistentlySerializable]
	public sealed class MaterialDataSets
	{
		#region User-Defined Data Sets

		#region --- Materials ---

		/// <summary>
		/// Abstract base for cost entries tied to a block material; every value is written as an
		/// XML attribute and not as a child element.
		/// </summary>
		[PersistentlySerializable]
		public abstract class MaterialCostItem
		{
			private Guid _blockMatId;
			private float _cost;
			private float _price;
			private Int32 _basedUnitsType;
			private bool _isStocked;
			private bool _isUsed;

			[XmlAttribute]
			public Guid BlockMatID
			{
				get { return _blockMatId; }
				set { _blockMatId = value; }
			}

			[XmlAttribute]
			public float Cost
			{
				get { return _cost; }
				set { _cost = value; }
			}

			[XmlAttribute]
			public float Price
			{
				get { return _price; }
				set { _price = value; }
			}

			[XmlAttribute]
			public Int32 BasedUnitsType
			{
				get { return _basedUnitsType; }
				set { _basedUnitsType = value; }
			}

			[XmlAttribute]
			public bool IsStocked
			{
				get { return _isStocked; }
				set { _isStocked = value; }
			}

			[XmlAttribute]
			public bool IsUsed
			{
				get { return _isUsed; }
				set { _isUsed = value; }
			}
		}

		#endregion
		#endregion
		#region Internal data sets

		#region --- Miscellaneous ---

		/// <summary>
		/// The small interfaces below let code read an ID, name, description, block or category ID
		/// from items of different concrete types through one shared type.
		/// </summary>
		public interface IHasID
		{
			Guid ID { get; set; }
		}
		public interface IHasName
		{
			string Name { get; set; }
		}
		public interface IHasDescription
		{
			string Descr { get; set; }
		}
		public interface IBlockItem
		{
			Guid BlocksID { get; set; }
		}
		public interface IHasMaterialCategoriesID
		{
			Guid MaterialCategoriesID { get; set; }
		}
		public interface IHasApplicationCategoriesID
		{
			Guid ApplicationCategoriesID { get; set; }
		}
		/// <summary>
		/// Common view of every user-defined material kind, so that the many typed arrays can be
		/// merged into one list by GetUserDefinedMaterials. GetDependentMaterialIds calls
		/// GetAssociatedMaterialIds with false, once per pass, while GetUserDefinedMaterialIds
		/// calls it with true.
		/// </summary>
		public interface IUserDefinedMaterialItem : IHasID, IHasName, IHasDescription
		{
			Guid MatCatID { get; set; }
			bool IsObsolete { get; set; }

			/// <summary>
			/// Gets the IDs of any materials (normally Hybrid parts or any part based on Hybrid parts) which are
			/// referenced by the UDMs properties.
			/// </summary>
			IEnumerable<Guid> GetAssociatedMaterialIds(bool getFullDependencies);
		}
		#endregion
		#region --- Supporting Properties ---

		/// <summary>
		/// Every array starts empty and every setter turns null into a new empty array, so these
		/// fields are never null. IsEmpty and the query methods read Length or enumerate them with
		/// no null checks, and assigning null through a property empties that collection.
		/// </summary>
		private UDMPropertyItem[] _userDefinedMaterialProperties = new UDMPropertyItem[0];
		private UDMCategoryItem[] _userDefinedMaterialCategories = new UDMCategoryItem[0];
		private UDMItemType[] _userDefinedMaterials = new UDMItemType[0];
		private UDMFastenerItem[] _userDefinedFasteners = new UDMFastenerItem[0];
		private UDMInsulationItem[] _userDefinedInsulations = new UDMInsulationItem[0];
		private UDMSheetItem[] _userDefinedSheets = new UDMSheetItem[0];
		private UDMRectangularItem[] _userDefinedRectangulars = new UDMRectangularItem[0];
		private UDMLumberItem[] _userDefinedLumbers = new UDMLumberItem[0];
		private UDMRectangularEWPItem[] _userDefinedRectangularEWPs = new UDMRectangularEWPItem[0];
		private UDMIShapeItem[] _userDefinedIShapes = new UDMIShapeItem[0];
		private UDMIShapeEWPItem[] _userDefinedIShapeEWPs = new UDMIShapeEWPItem[0];
		private UDMCShapeItem[] _userDefinedCShapes = new UDMCShapeItem[0];
		private UDMTShapeItem[] _userDefinedTShapes = new UDMTShapeItem[0];
		private UDMReceptacleItem[] _userDefinedReceptacles = new UDMReceptacleItem[0];
		private UDMStripItem[] _userDefinedStrips = new UDMStripItem[0];
		private UDMCompositeItem[] _userDefinedComposites = new UDMCompositeItem[0];
		private AggregateMaterialItem[] _aggregateMaterials = new AggregateMaterialItem[0];
		private AlternateLumberItem[] _alternateLumbers = new AlternateLumberItem[0];
		private OddSizeLumberItem[] _oddSizeLumbers = new OddSizeLumberItem[0];
		private UDAppCatItem[] _userDefinedApplicationCategories = new UDAppCatItem[0];
		private BlockMatCatItem[] _blockMaterialCategories = new BlockMatCatItem[0];
		private MatListItem[] _materialLists = new MatListItem[0];
		private MatCostCategoryItem[] _materialCostCategories = new MatCostCategoryItem[0];
		private SubstitutionCategoryItem[] _substitutionCategories = new SubstitutionCategoryItem[0];
		private EngConsListItem[] _engineeringConsiderLists = new EngConsListItem[0];
		private WastageSchemeItem[] _wastageSchemes = new WastageSchemeItem[0];
		private PartCodeItem[] _partCodes = new PartCodeItem[0];
		private EngineeringPropertiesDataItem[] _udmEngineeringProperties = new EngineeringPropertiesDataItem[0];
		private MaterialDefaultsSchemeItem[] _materialDefaults = new MaterialDefaultsSchemeItem[0];
		private AccumulationSchemeItem[] _accumulationSchemes = new AccumulationSchemeItem[0];
		private SymbolMaterialItem[] _symbolMaterials = new SymbolMaterialItem[0];
		private AliasMaterialItem[] _aliasMaterials = new AliasMaterialItem[0];
		private SymbolItem[] _symbolsDefinitions = new SymbolItem[0];
		private MaterialCostSchemeItem[] _materialCostSchemes = new MaterialCostSchemeItem[0];

		public UDMPropertyItem[] UserDefinedMaterialProperties
		{
			get { return _userDefinedMaterialProperties; }
			set { _userDefinedMaterialProperties = value ?? new UDMPropertyItem[0]; }
		}

		public UDMCategoryItem[] UserDefinedMaterialCategories
		{
			get { return _userDefinedMaterialCategories; }
			set { _userDefinedMaterialCategories = value ?? new UDMCategoryItem[0]; }
		}

		public UDMItemType[] UserDefinedMaterials
		{
			get { return _userDefinedMaterials; }
			set { _userDefinedMaterials = value ?? new UDMItemType[0]; }
		}

		public UDMFastenerItem[] UserDefinedFasteners
		{
			get { return _userDefinedFasteners; }
			set { _userDefinedFasteners = value ?? new UDMFastenerItem[0]; }
		}

		public UDMInsulationItem[] UserDefinedInsulations
		{
			get { return _userDefinedInsulations; }
			set { _userDefinedInsulations = value ?? new UDMInsulationItem[0]; }
		}

		public UDMSheetItem[] UserDefinedSheets
		{
			get { return _userDefinedSheets; }
			set { _userDefinedSheets = value ?? new UDMSheetItem[0]; }
		}

		public UDMCompositeItem[] UserDefinedComposites
		{
			get { return _userDefinedComposites; }
			set { _userDefinedComposites = value ?? new UDMCompositeItem[0]; }
		}

		public UDMRectangularItem[] UserDefinedRectangulars
		{
			get { return _userDefinedRectangulars; }
			set { _userDefinedRectangulars = value ?? new UDMRectangularItem[0]; }
		}

		public UDMLumberItem[] UserDefinedLumbers
		{
			get { return _userDefinedLumbers; }
			set { _userDefinedLumbers = value ?? new UDMLumberItem[0]; }
		}

		public UDMRectangularEWPItem[] UserDefinedRectangularEWPs
		{
			get { return _userDefinedRectangularEWPs; }
			set { _userDefinedRectangularEWPs = value ?? new UDMRectangularEWPItem[0]; }
		}

		public UDMIShapeItem[] UserDefinedIShapes
		{
			get { return _userDefinedIShapes; }
			set { _userDefinedIShapes = value ?? new UDMIShapeItem[0]; }
		}

		public UDMIShapeEWPItem[] UserDefinedIShapeEWPs
		{
			get { return _userDefinedIShapeEWPs; }
			set { _userDefinedIShapeEWPs = value ?? new UDMIShapeEWPItem[0]; }
		}

		public UDMCShapeItem[] UserDefinedCShapes
		{
			get { return _userDefinedCShapes; }
			set { _userDefinedCShapes = value ?? new UDMCShapeItem[0]; }
		}

		public UDMTShapeItem[] UserDefinedTShapes
		{
			get { return _userDefinedTShapes; }
			set { _userDefinedTShapes = value ?? new UDMTShapeItem[0]; }
		}

		public UDMReceptacleItem[] UserDefinedReceptacles
		{
			get { return _userDefinedReceptacles; }
			set { _userDefinedReceptacles = value ?? new UDMReceptacleItem[0]; }
		}

		public UDMStripItem[] UserDefinedStrips
		{
			get { return _userDefinedStrips; }
			set { _userDefinedStrips = value ?? new UDMStripItem[0]; }
		}

		public AggregateMaterialItem[] AggregateMaterials
		{
			get { return _aggregateMaterials; }
			set { _aggregateMaterials = value ?? new AggregateMaterialItem[0]; }
		}

		public AlternateLumberItem[] AlternateLumbers
		{
			get { return _alternateLumbers; }
			set { _alternateLumbers = value ?? new AlternateLumberItem[0]; }
		}

		public OddSizeLumberItem[] OddSizeLumbers
		{
			get { return _oddSizeLumbers; }
			set { _oddSizeLumbers = value ?? new OddSizeLumberItem[0]; }
		}

		public UDAppCatItem[] UserDefinedApplicationCategories
		{
			get { return _userDefinedApplicationCategories; }
			set { _userDefinedApplicationCategories = value ?? new UDAppCatItem[0]; }
		}

		public BlockMatCatItem[] BlockMaterialCategories
		{
			get { return _blockMaterialCategories; }
			set { _blockMaterialCategories = value ?? new BlockMatCatItem[0]; }
		}

		public MatListItem[] MaterialLists
		{
			get { return _materialLists; }
			set { _materialLists = value ?? new MatListItem[0]; }
		}

		public MatCostCategoryItem[] MaterialCostCategories
		{
			get { return _materialCostCategories; }
			set { _materialCostCategories = value ?? new MatCostCategoryItem[0]; }
		}

		public SubstitutionCategoryItem[] SubstitutionCategories
		{
			get { return _substitutionCategories; }
			set { _substitutionCategories = value ?? new SubstitutionCategoryItem[0]; }
		}

		public EngConsListItem[] EngineeringConsiderLists
		{
			get { return _engineeringConsiderLists; }
			set { _engineeringConsiderLists = value ?? new EngConsListItem[0]; }
		}

		public WastageSchemeItem[] WastageSchemes
		{
			get { return _wastageSchemes; }
			set { _wastageSchemes = value ?? new WastageSchemeItem[0]; }
		}

		public PartCodeItem[] PartCodes
		{
			get { return _partCodes; }
			set { _partCodes = value ?? new PartCodeItem[0]; }
		}

		public EngineeringPropertiesDataItem[] UDMEngineeringProperties
		{
			get { return _udmEngineeringProperties; }
			set { _udmEngineeringProperties = value ?? new EngineeringPropertiesDataItem[0]; }
		}

		/// <summary>
		/// MaterialDefaults is left out of both XML and data-contract serialization; its contents
		/// are written and read through MaterialDefaultsBlob instead.
		/// </summary>
		[XmlIgnore]
		[IgnoreDataMember]
		public MaterialDefaultsSchemeItem[] MaterialDefaults
		{
			get { return _materialDefaults; }
			set { _materialDefaults = value ?? new MaterialDefaultsSchemeItem[0]; }
		}

		public AccumulationSchemeItem[] AccumulationSchemes
		{
			get { return _accumulationSchemes; }
			set { _accumulationSchemes = value ?? new AccumulationSchemeItem[0]; }
		}

		public SymbolMaterialItem[] SymbolMaterials
		{
			get { return _symbolMaterials; }
			set { _symbolMaterials = value ?? new SymbolMaterialItem[0]; }
		}

		public AliasMaterialItem[] AliasMaterials
		{
			get { return _aliasMaterials; }
			set { _aliasMaterials = value ?? new AliasMaterialItem[0]; }
		}

		public SymbolItem[] SymbolsDefinitions
		{
			get { return _symbolsDefinitions; }
			set { _symbolsDefinitions = value ?? new SymbolItem[0]; }
		}

		public MaterialCostSchemeItem[] MaterialCostSchemes
		{
			get { return _materialCostSchemes; }
			set { _materialCostSchemes = value ?? new MaterialCostSchemeItem[0]; }
		}

		/// <summary>
		/// Serializes MaterialDefaults into a blob under the XML element name "MaterialDefaults".
		/// If ToObject yields null when reading, the MaterialDefaults setter stores an empty array.
		/// </summary>
		[XmlElement("MaterialDefaults")]
		public MemoryBlob MaterialDefaultsBlob
		{
			get { return SerializationHelper.ToBlob(MaterialDefaults); }
			set { MaterialDefaults = SerializationHelper.ToObject<MaterialDefaultsSchemeItem[]>(value); }
		}

		/// <summary>
		/// Collects the BlocksID of every item in nine of the collections. The hash set merges
		/// repeats, so a block used by both a material list and a wastage scheme shows up once.
		/// </summary>
		internal IEnumerable<Guid> GetConfigurationBlockIds()
		{
			var blockIds = new HashSet<Guid>();
			blockIds.UnionWith(BlockMaterialCategories.Select((item) => item.BlocksID));
			blockIds.UnionWith(SubstitutionCategories.Select((item) => item.BlocksID));
			blockIds.UnionWith(MaterialCostCategories.Select((item) => item.BlocksID));
			blockIds.UnionWith(MaterialLists.Select((item) => item.BlocksID));
			blockIds.UnionWith(WastageSchemes.Select((item) => item.BlocksID));
			blockIds.UnionWith(MaterialDefaults.Select((item) => item.BlocksID));
			blockIds.UnionWith(AccumulationSchemes.Select((item) => item.BlocksID));
			blockIds.UnionWith(SymbolMaterials.Select((item) => item.BlocksID));
			blockIds.UnionWith(MaterialCostSchemes.Select((item) => item.BlocksID));
			return blockIds;
		}

		/// <summary>
		/// Public form that returns every kind, alternate lumbers included.
		/// </summary>
		public IEnumerable<IUserDefinedMaterialItem> GetUserDefinedMaterials()
		{
			return GetUserDefinedMaterials(false);
		}

		/// <summary>
		/// Concatenates the typed arrays as they are at call time, in a fixed order. With
		/// isSimplified true the alternate lumbers are left out; TrimForSimplifiedProcessing uses
		/// that form when choosing which block materials to remove.
		/// </summary>
		private IEnumerable<IUserDefinedMaterialItem> GetUserDefinedMaterials(Boolean isSimplified)
		{

			var materials = new List<IUserDefinedMaterialItem>();
			materials.AddRange(_userDefinedMaterials);
			materials.AddRange(_userDefinedIShapes);
			materials.AddRange(_userDefinedIShapeEWPs);
			materials.AddRange(_userDefinedCShapes);
			materials.AddRange(_userDefinedTShapes);
			materials.AddRange(_userDefinedReceptacles);
			materials.AddRange(_userDefinedRectangulars);
			materials.AddRange(_userDefinedLumbers);
			materials.AddRange(_userDefinedRectangularEWPs);
			materials.AddRange(_userDefinedFasteners);
			materials.AddRange(_userDefinedInsulations);
			materials.AddRange(_userDefinedSheets);
			materials.AddRange(_userDefinedStrips);
			materials.AddRange(_userDefinedComposites);
			materials.AddRange(_aggregateMaterials);
			materials.AddRange(_oddSizeLumbers);
			if (!isSimplified)
			{
				materials.AddRange(_alternateLumbers);
			}
			return materials;
		}

		/// <summary>
		/// Result is the ID of each user-defined material plus the IDs each one reports from
		/// GetAssociatedMaterialIds(true); the hash set removes repeats. GetDependentMaterialIds is
		/// not run here.
		/// </summary>
		internal IEnumerable<Guid> GetUserDefinedMaterialIds()
		{
			var materials = GetUserDefinedMaterials();
			var materialIds = new HashSet<Guid>(materials.Select((mat) => mat.ID));
			materialIds.UnionWith(materials.SelectMany((udm) => udm.GetAssociatedMaterialIds(true)));

			return materialIds;
		}

		/// <summary>
		/// A null parameters object counts the same as IncludeAllInventory being false, because the
		/// ?. yields null and null == true is false.
		/// </summary>
		internal IEnumerable<Guid> GetInventoryMaterialIds(Boolean includeUserDefinedMaterials, MaterialDataSetsParameters parameters)
		{
			HashSet<Guid> materialIds = new HashSet<Guid>();

			if (parameters?.IncludeAllInventory == true)
			{
				// Include all Hybrid materials (normally we only include materials referenced by config data)
				materialIds.UnionWith(GetAllBlockMaterialIds());
			}
			else
			{
				// Include only materials used by current engineering Must Consider lists
				materialIds.UnionWith(GetConsiderMaterialIds());
				// Include only materials used by cost data based on current material lists
				materialIds.UnionWith(GetCostMaterialIds());
				// Include only materials used by wastage based on current material lists
				materialIds.UnionWith(GetWastageMaterialIds());
				// Include only materials used by accumulation based on material lists
				materialIds.UnionWith(GetAccumulationRuleMaterialIds());
			}

			// User-defined materials are added in both branches when asked for, so they do not
			// depend on the inventory choice above.
			if (includeUserDefinedMaterials)
			{
				materialIds.UnionWith(GetUserDefinedMaterialIds());
			}

			return materialIds;
		}

		/// <summary>
		/// Gets the IDs of materials referenced by the material Consider lists.
		/// </summary>
		internal IEnumerable<Guid> GetConsiderMaterialIds()
		{
			// From configuration data in material Consider lists
			var materialIds = new HashSet<Guid>(_materialLists.SelectMany((list) => list.GetMaterialIds()));
			// Adds, in place, whatever the listed user-defined materials depend on.
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Gets the IDs of materials referenced by meterial cost data.
		/// </summary>
		internal IEnumerable<Guid> GetCostMaterialIds()
		{
			// Cost categories refer to block material IDs, not material IDs, so these are gathered
			// first and then translated.
			var materialIds = new HashSet<Guid>();

			// From configuration material costs.
			// Build up a set of all block materials with pricing data.
			foreach (MatCostCategoryItem matCost in _materialCostCategories)
			{
				materialIds.UnionWith(matCost.GetBlockMaterialIds());
			}

			// Block material IDs with no entry in the block category map are dropped here, so only
			// cost data for known block materials adds anything.
			var hybridMatIds = new HashSet<Guid>(GetBlockMatMaterialIds(materialIds));

			// Dependencies are expanded from the translated IDs, not from the block material IDs.
			GetDependentMaterialIds(hybridMatIds);
			return hybridMatIds;
		}

		/// <summary>
		/// Gets the IDs of materials referenced by wastage calculation data.
		/// </summary>
		internal IEnumerable<Guid> GetWastageMaterialIds()
		{
			// Only quantity wastage rules add a material; rules of any other type in a scheme add
			// nothing.
			var materialIds = new HashSet<Guid>(_wastageSchemes.SelectMany((scheme) => scheme.Rules.OfType<QuantityWastageRuleItem>().Select((qtyRule) => qtyRule.MaterialID)));
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Gets the IDs of materials referenced by accumulation rules data.
		/// </summary>
		internal IEnumerable<Guid> GetAccumulationRuleMaterialIds()
		{
			// Flattens two levels: every material of every rule of every accumulation scheme.
			var materialIds = new HashSet<Guid>(_accumulationSchemes.SelectMany((scheme) => scheme.AccumulationRules.SelectMany((rule) => rule.RuleMaterials)));
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Gets the IDs of materials referenced for symbol materials.
		/// </summary>
		internal IEnumerable<Guid> GetSymbolMaterialIds()
		{
			// Only the MaterialId of each symbol material is used, plus the dependents of those
			// materials.
			var materialIds = new HashSet<Guid>(_symbolMaterials.Select((list) => list.MaterialId));
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Gets the IDs of materials referenced for alias materials.
		/// </summary>
		internal IEnumerable<Guid> GetAliasMaterialIds()
		{
			// Same approach as GetSymbolMaterialIds, but for alias materials.
			var materialIds = new HashSet<Guid>(_aliasMaterials.Select((item) => item.MaterialId));
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Looks up each requested application category by ID with a linear search over the array.
		/// IDs that match no category are skipped without error, and an empty input gives an empty
		/// set.
		/// </summary>
		internal IEnumerable<Guid> GetAppCatMaterialIds(IEnumerable<Guid> appCatIds)
		{
			var materialIds = new HashSet<Guid>();
			foreach (var appCatId in appCatIds)
			{
				var appCat = _userDefinedApplicationCategories.FirstOrDefault((cat) => cat.ID == appCatId);
				if (appCat != null)
				{
					materialIds.UnionWith(appCat.AppMatItemCollection.Select((item) => item.MatID));
				}
			}
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Translates block material IDs to material IDs. A caller that translates several batches
		/// can build the map once and pass it in, since otherwise every call rebuilds it from all
		/// block categories. Example: with map {B1 to M1, B2 to M1} and input {B1, B2, B3}, the
		/// result is {M1}; B3 has no entry and is dropped.
		/// </summary>
		public IEnumerable<Guid> GetBlockMatMaterialIds(IEnumerable<Guid> blockMatIds, IDictionary<Guid, Guid> blockMatIdMapping = null)
		{
			if (blockMatIdMapping == null)
			{
				blockMatIdMapping = GetBlockMaterialIdMapping();
			}
			var materialIds = new HashSet<Guid>();
			foreach (var blockMatId in blockMatIds)
			{
				if (blockMatIdMapping.TryGetValue(blockMatId, out Guid hybridMatId))
				{
					materialIds.Add(hybridMatId);
				}
			}
			return materialIds;
		}

		/// <summary>
		/// Takes every material that any block material points to, then adds their dependents; the
		/// IncludeAllInventory branch uses it.
		/// </summary>
		public HashSet<Guid> GetAllBlockMaterialIds()
		{
			var materialIds = new HashSet<Guid>(GetBlockMaterialIdMapping().Values);
			GetDependentMaterialIds(materialIds);
			return materialIds;
		}

		/// <summary>
		/// Merges the material list IDs referenced by all defaults schemes, with repeats removed.
		/// </summary>
		public IEnumerable<Guid> GetMaterialDefaultsListIds()
		{
			return _materialDefaults.SelectMany((md) => md.GetReferencedMaterialListIds()).ToHashSet();
		}

		/// <summary>
		/// Scans every block material in every category; if two block materials share an ID, the
		/// one seen last sets the value.
		/// </summary>
		public IDictionary<Guid, Guid> GetBlockMaterialIdMapping()
		{
			// Map of BlockMatIds to HybridMatIds
			var blockMatIdMapping = new Dictionary<Guid, Guid>();
			foreach (BlockMatCatItem matCat in _blockMaterialCategories)
			{
				foreach (BlockMatItem blockMat in matCat.BlockMatItemCollection)
				{
					// The indexer overwrites instead of throwing, unlike Dictionary.Add on a
					// repeated key.
					blockMatIdMapping[blockMat.ID] = blockMat.OrigMatID;
				}
			}
			return blockMatIdMapping;
		}

		/// <summary>
		/// True only when every one of the 34 collections has no items; relies on the fields never
		/// being null.
		/// </summary>
		public Boolean IsEmpty()
		{
			return _userDefinedMaterialProperties.Length == 0
				&& _userDefinedMaterialCategories.Length == 0
				&& _userDefinedMaterials.Length == 0
				&& _userDefinedFasteners.Length == 0
				&& _userDefinedInsulations.Length == 0
				&& _userDefinedSheets.Length == 0
				&& _userDefinedRectangulars.Length == 0
				&& _userDefinedLumbers.Length == 0
				&& _userDefinedRectangularEWPs.Length == 0
				&& _userDefinedIShapes.Length == 0
				&& _userDefinedIShapeEWPs.Length == 0
				&& _userDefinedCShapes.Length == 0
				&& _userDefinedTShapes.Length == 0
				&& _userDefinedReceptacles.Length == 0
				&& _userDefinedStrips.Length == 0
				&& _userDefinedComposites.Length == 0
				&& _aggregateMaterials.Length == 0
				&& _alternateLumbers.Length == 0
				&& _oddSizeLumbers.Length == 0
				&& _userDefinedApplicationCategories.Length == 0
				&& _blockMaterialCategories.Length == 0
				&& _materialLists.Length == 0
				&& _materialCostCategories.Length == 0
				&& _substitutionCategories.Length == 0
				&& _engineeringConsiderLists.Length == 0
				&& _wastageSchemes.Length == 0
				&& _partCodes.Length == 0
				&& _udmEngineeringProperties.Length == 0
				&& _materialDefaults.Length == 0
				&& _accumulationSchemes.Length == 0
				&& _symbolMaterials.Length == 0
				&& _aliasMaterials.Length == 0
				&& _symbolsDefinitions.Length == 0
				&& _materialCostSchemes.Length == 0;
		}

		/// <summary>
		/// Reduces the data set to what simplified processing keeps. It first removes block
		/// materials that point at user-defined materials, then empties the user-defined arrays and
		/// several supporting collections.
		/// </summary>
		internal void TrimForSimplifiedProcessing()
		{
			// The IDs come from the list built here, which is taken before the setters below swap
			// the arrays for empty ones. Alternate lumbers are left out, so block materials that
			// point at them stay.
			var matIds = GetUserDefinedMaterials(true).Select((item) => item.ID);
			// isInclusive false means matching block materials are removed, not kept.
			TrimBlockMaterials(matIds, false);

			// Each assignment of null goes through the setter and leaves an empty array;
			// AlternateLumbers is not cleared here.
			OddSizeLumbers = null;
			AggregateMaterials = null;
			UserDefinedComposites = null;
			UserDefinedIShapeEWPs = null;
			UserDefinedIShapes = null;
			UserDefinedCShapes = null;
			UserDefinedTShapes = null;
			UserDefinedReceptacles = null;
			UserDefinedLumbers = null;
			UserDefinedMaterials = null;
			UserDefinedRectangularEWPs = null;
			UserDefinedRectangulars = null;
			UserDefinedFasteners = null;
			UserDefinedInsulations = null;
			UserDefinedSheets = null;
			UserDefinedStrips = null;

			// Material lists belonging to application categories not flagged as Lormenix-defined
			// are removed; this must run before the application categories themselves are cleared.
			if (UserDefinedApplicationCategories.Any())
			{
				// Only categories with IsLormenixDefined false are collected; lists of
				// Lormenix-defined categories stay.
				var udAppCatIds = new HashSet<Guid>(UserDefinedApplicationCategories
						.Where((udAppCat) => !udAppCat.IsLormenixDefined)
						.Select((udAppCat) => udAppCat.ID)
					);
				_materialLists = _materialLists.Where((ml) => !udAppCatIds.Contains(ml.AppCatID)).ToArray();
			}
			UDMEngineeringProperties = null;
			UserDefinedApplicationCategories = null;
			// Keeps only the category whose ID equals MaterialCategoryKey.HybridTypeId, so the
			// result holds one entry or none.
			UserDefinedMaterialCategories = _userDefinedMaterialCategories
				.Where((udmmc) => udmmc.ID == MaterialCategoryKey.HybridTypeId)
				?.ToArray();
			UserDefinedMaterialProperties = null;
			SymbolMaterials = null;
			AliasMaterials = null;
			SymbolsDefinitions = null;
		}

		/// <summary>
		/// Filters block materials in every block category by their OrigMatID. With isInclusive
		/// true only materials in matIds are kept; with false those in matIds are removed.
		/// Categories left with no block materials are then dropped from the array. Example: a
		/// category holding M1 and M2, with matIds {M1} and isInclusive false, keeps only M2; if
		/// matIds were {M1, M2}, the category would become empty and be removed.
		/// </summary>
		internal void TrimBlockMaterials(IEnumerable<Guid> matIds, Boolean isInclusive)
		{
			// Building the set here reads a lazy matIds sequence once, and makes each Contains
			// check a hash lookup.
			var matIdsAsHashSet = new HashSet<Guid>(matIds);
			foreach (BlockMatCatItem blockMatCat in _blockMaterialCategories)
			{
				var blockMats = new List<BlockMatItem>();
				Boolean hasAllSelectedBlockMats = true;
				foreach (BlockMatItem blockMat in blockMatCat.BlockMatItemCollection)
				{
					if (matIdsAsHashSet.Contains(blockMat.OrigMatID) == isInclusive)
					{
						blockMats.Add(blockMat);
					}
					else
					{
						hasAllSelectedBlockMats = false;
					}
				}
				// The collection is only replaced when at least one block material was left out,
				// so untouched categories keep the same array.
				if (!hasAllSelectedBlockMats)
				{
					blockMatCat.BlockMatItemCollection = blockMats.ToArray();
				}
			}

			var matCategories = new List<BlockMatCatItem>();
			Boolean hasAllMatCategories = true;
			// This second pass also drops categories that were already empty before this call.
			foreach (BlockMatCatItem matCat in _blockMaterialCategories)
			{
				if (matCat.BlockMatItemCollection.Any())
				{
					matCategories.Add(matCat);
				}
				else
				{
					hasAllMatCategories = false;
				}
			}
			if (!hasAllMatCategories)
			{
				_blockMaterialCategories = matCategories.ToArray();
			}
		}

		/// <summary>
		/// Grows materialIds in place until it is closed under GetAssociatedMaterialIds(false) for
		/// user-defined materials. Each pass looks up every ID in the set and gathers what that
		/// material refers to; the pass ends the loop when it found nothing missing from the set.
		/// Example: with {A}, where A refers to B and B refers to C, pass one finds B, pass two
		/// adds B and finds C, pass three adds C and finds nothing new.
		/// </summary>
		private void GetDependentMaterialIds(HashSet<Guid> materialIds)
		{
			var udms = GetUserDefinedMaterials();

			var newMaterials = new HashSet<Guid>();
			while (true)
			{
				// New IDs are merged at the top of the loop, outside the foreach, because a
				// HashSet cannot be changed while it is being enumerated.
				materialIds.UnionWith(newMaterials);
				newMaterials.Clear();

				foreach (Guid materialId in materialIds)
				{
					// IDs that are not user-defined materials, such as Hybrid materials, find
					// nothing here and add no dependents.
					var udm = udms.FirstOrDefault((item) => item.ID == materialId);
					if (udm != null)
					{
						newMaterials.UnionWith(udm.GetAssociatedMaterialIds(false));
					}
				}
				if (newMaterials.IsSubsetOf(materialIds))
				{
					break;
				}
			}
		}

		/// <summary>
		/// Grows appCatIds in place with every application category linked to one already in the
		/// set, through a parent link in either direction. Passes repeat until one adds nothing, so
		/// a whole tree is reached. Example: with {A}, where B has parent A and C has parent B, B
		/// is added and then C, in the same pass or in a later one depending on array order; a
		/// sibling D of B with parent A is added as well.
		/// </summary>
		internal void AddRelatedAppCats(HashSet<Guid> appCatIds)
		{
			var foundNewItems = true;
			while (foundNewItems)
			{
				foundNewItems = false;
				// Categories whose ParentAppCatID is Guid.Empty have no link and are skipped; they
				// join only if they are already in the set.
				var appCats = _userDefinedApplicationCategories.Where((ac) => ac.ParentAppCatID != Guid.Empty);
				foreach (var appCat in appCats)
				{
					// Calls in both directions: a child pulls in its parent, and a parent pulls in
					// its child.
					AddRelatedAppCat(appCatIds, appCat.ID, appCat.ParentAppCatID, ref foundNewItems);
					AddRelatedAppCat(appCatIds, appCat.ParentAppCatID, appCat.ID, ref foundNewItems);
				}
			}
		}

		/// <summary>
		/// Adds id2 when id1 is already present. HashSet.Add returns false for an ID that is
		/// already in the set, so the flag is only set by a real addition, which lets the loop in
		/// AddRelatedAppCats stop.
		/// </summary>
		private static void AddRelatedAppCat(HashSet<Guid> appCatIds, Guid id1, Guid id2, ref Boolean added)
		{
			if (appCatIds.Contains(id1))
			{
				if (appCatIds.Add(id2))
				{
					added = true;
				}
			}
		}

		#endregion
		#endregion
	}
}
