#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using LormeNix.Common;
using LormeNix.Common.BusinessManagers.Logic;
using LormeNix.Common.BusinessManagers.Logic.OMR;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.ConfigurationBlockComponent.Logic;

using LormeNix.EngineeringProperties.API;
using LormeNix.EngineeringProperties.Logic;

using LormeNix.Foundation.PluginsAPI;
using LormeNix.Foundation.PluginsAPI.Extensibility;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;

using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.PluginHost;

using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.Message;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessManagers.Logic;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.BusinessModel.Ex;
using LormeNix.MaterialManagement.Resources;

using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.API.BusinessLogic;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess.Common;
using static LormeNix.Materials.ModelAccess.PropertyPresentation;

using LormeNix.Configuration;
using LormeNix.Utilities.Configuration;
using LormeNix.Foundation.Units;
using MaterialCost = LormeNix.MaterialManagement.BusinessModel.Ex.MaterialCost;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;
using SubstitutionSchemeCategory = LormeNix.Materials.Model.SubstitutionSchemeCategory;
using StockLengthMaterialCost = LormeNix.MaterialManagement.BusinessModel.Ex.StockLengthMaterialCost;

#endregion Using Directives



namespace LormeNix.Materials.API
{
	public class MaterialApi
	{
		private static readonly Lazy<MaterialApi> _instance = new Lazy<MaterialApi>(() => new MaterialApi());

		private const float dsDimension = 1e-05f;

		public static MaterialApi Instance
		{
			get { return _instance.Value; }
		}

		/// <summary>
		/// Used to specify a null material in places where materials are assigned
		/// as opposed to specifying a material via a key.
		/// </summary>
		public static IMemberMaterial NullMaterial
		{
			get { return null; }
		}

		private readonly DataHandle _dataHandle;

		public DataHandle DataHandle
		{
			get { return _dataHandle; }
		}


		public static DefinitionsAPI Definitions
		{
			get { return DefinitionsAPI.Instance; }
		}

		public static MaterialListsAPI MaterialLists
		{
			get { return MaterialListsAPI.Instance; }
		}

		public static CostsAPI Costs
		{
			get { return CostsAPI.Instance; }
		}

		public static SubstitutionsAPI Substitutions
		{
			get { return SubstitutionsAPI.Instance; }
		}

		public static RoundingWastageAPI RoundingWastage
		{
			get { return RoundingWastageAPI.Instance; }
		}

		public static PartCodeAPI PartCode
		{
			get { return PartCodeAPI.Instance; }
		}

		// A short hand for accessing API.Instance.DataHandle
		public static DataHandle Data
		{
			get { return Instance.DataHandle; }
		}

		public IOrganization RootOrganization
		{
			get
			{
				return ManagerBCMapper.Instance.
								GetManagerBC<OrganizationManagerBC, LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetRootOrganization();
			}
		}


		/// <summary>
		/// The static constructor runs SystemInitializer before the Lazy instance can be built. Any
		/// dependency of the private constructor has to be initialized here first.
		/// </summary>
		static MaterialApi()
		{
			//Initialize all dependencies first. Any code that relies on these MUST have the static constructor for Lazy<>.
			LormeNix.Infrastructure.InfrastructureAPI.SystemInitializer.Initialize<LormeNix.Materials.API.Initializer>();
		}

		private MaterialApi()
		{
			// Set up the data handle.
			int commandTimeout = ConfigLibrary.GetCommandTimeout();
			var ctx = DataContextBuilder.DefaultContext;
			string connectionString;
			DatabaseFactoryWrapper.GetConnectionString(ctx.Mode, out connectionString);
			var v4Handle = new V4Handle("SQL Server", connectionString, commandTimeout, ctx);

			SysInfo sysInfo = SysInfoManagerBC.GetSysInfo(DataContextBuilder.DefaultContext);
			// Special sorting is enabled only for the US_Imperial and SI_Metric regions. It is set
			// before the DataHandle is built from the V4 handle.
			DataHandle.AllowSpecialSorting = sysInfo.Region == RegionType.US_Imperial || sysInfo.Region == RegionType.SI_Metric;

			_dataHandle = new DataHandle(v4Handle.Name, v4Handle.Initialize());

			// Register may create primary materials in a new database. In that case no block is
			// selected yet, so the root organization is selected below.
			DataModel.Register(_dataHandle);

			//If DataModel.Register created primary materials (i.e. a new database)
			if (DataHandle.SelectedBlockHandle == null)
			{
				// Select the root block (Costing Configuration Block).
				BusinessHandle rootBusiness = DataHandle.GetRootOrganization();
				// A database without a root organization cannot be used, because every block
				// lookup relies on it.
				if (rootBusiness == null)
					throw new NotSupportedException("Cannot locate a Root Orgainization in the database.");
				BusinessHandle _;
				FacilityHandle __;
				BlockHandle ___;
				DataHandle.SelectOrganization(rootBusiness.Id, out _, out __, out ___);
			}

			// Real values are shown in the external unit of their property type. When no unit
			// applies, they are formatted with the invariant culture so the text does not depend
			// on the machine locale.
			DataHandle.RealConverter = new DataHandle.RealConverterDelegate((v, t) => {
				int? units = null;
				var realProp = t as RealPropertyType;
				if (realProp != null)
					units = realProp.ExternalUnits;
				else
				{
					var userProp = t as UserDeclaredPropertyType;
					if (userProp != null)
						units = userProp.ExternalUnits;
				}

				var externalUnit = units.HasValue ? ((ExternalUnits)units).ToExternalUnit() : null;

				if (externalUnit == null)
					return Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
				else
					return UnitsAPI.Instance.GetConverter(externalUnit.MeasurementType).ConvertToExternal(v, externalUnit);
			});
			DataHandle.IntegerConverter = new DataHandle.IntegerConverterDelegate((v, r) => v.ToString());

			DataHandle.EnumConverter =
				new DataHandle.EnumConverterDelegate((v, r) => GetResourceString(string.Format(r.PropertyValueResString, v.ToString())));

			DataHandle.BooleanConverter = new DataHandle.BooleanConverterDelegate((bool v, MaterialPropertyType r) => BooleanPresentation.GetYesNo(v));

			// Null or empty values give an empty string. Otherwise the value is looked up as a
			// resource only when the property type says it is a resource string.
			DataHandle.ResourceConverter = new DataHandle.ResourceConverterDelegate((string v, MaterialPropertyType r) =>
				string.IsNullOrEmpty(v) ? string.Empty :
				r.IsResourceString ? GetResourceString(string.Format(r.PropertyValueResString, v)) : v);

			// Set up the rankings.
			GradeCell.Rankings = LormeNix.Infrastructure.ManagerBC.GradeRankingsManagerBC.GetGradeRankings();

			// Localize the design usages.
			DesignUsageBase.None.DisplayName = GetResourceString(DesignUsageBase.None.ResourceName);
			DesignUsageBase.SingleMember.DisplayName = GetResourceString(DesignUsageBase.SingleMember.ResourceName);
			DesignUsageBase.Truss.DisplayName = GetResourceString(DesignUsageBase.Truss.ResourceName);

			StringResource.Differs = Resource.MMS_Text_Differs;

		}

		/// <summary>
		/// Reading Instance forces the singleton to be built, which runs the static and instance
		/// constructors.
		/// </summary>
		public static void Initialize()
		{
			var m = Instance;
		}

		/// <summary>
		/// Create a consider list that is independent of the DataModel lifetime. We won't
		/// be able to resolve any material from any cached material model, but we'll be
		/// able to cost the list since we will resolve the handles directly.
		///
		/// Use this method when you require the ConsiderList to persist beyond changes
		/// in the database (e.g. when building reports for shared truss projects)
		/// </summary>
		/// <param name="givenConsiderList"></param>
		/// <returns></returns>
		public ConsiderGroupHandle CreateAnonymousConsiderList(IOrganization org, Guid considerListId, string considerGroupName, Guid appCatId, IEnumerable<MaterialKey> materialKeys)
		{
			// The new key is tied to the organization's costing configuration block. The handle is
			// built directly, without going through the DataModel cache.
			BlockHandle ownerBlock = GetCostingConfigurationBlock(org);

			var newKey = new ConsiderGroupKey(ownerBlock.Id, considerListId);

			var handle = new ConsiderGroupHandle(newKey, considerGroupName, appCatId, materialKeys);

			return handle;
		}

		public ConsiderGroupHandle CreateAnonymousConsiderList(ConsiderGroupKey key, string considerGroupName, Guid appCatId, IEnumerable<MaterialKey> materialKeys)
		{
			var handle = new ConsiderGroupHandle(key, considerGroupName, appCatId, materialKeys);

			return handle;
		}

		public ConsiderGroupHandle CreateAnonymousConsiderList(ConsiderGroupHandle givenConsiderList)
		{

			var results = CreateAnonymousConsiderList(givenConsiderList.Key, givenConsiderList.Name, givenConsiderList.ApplicationCategoryID,
				givenConsiderList.MaterialList);
			// The two-step copy does not carry CostCategoryID, so it is copied here separately.
			results.CostCategoryID = givenConsiderList.CostCategoryID;
			return results;
		}

		/// <summary>
		/// Get all the manufacturers, regardless of what block they reside.
		/// </summary>
		/// <returns></returns>
		public IList<ManufacturerHandle> GetManufacturers()
		{
			return DataHandle.ManufacturerCollection.ToList();
		}

		public ManufacturerHandle GetManufacturer(Guid manufacturerId)
		{
			return DataHandle.ManufacturerCollection.Where(mh => mh.Id == manufacturerId).FirstOrDefault();
		}

		/// <summary>
		/// Check if the specified material is the Null (Empty) material.
		/// </summary>
		/// <param name="material"></param>
		/// <returns></returns>
		public static bool IsNullMaterial(MaterialHandle material)
		{
			// A material counts as null when it is missing, has no category, has an empty id, or
			// has this reserved id.
			return material == null || material.MaterialCategoryID == Guid.Empty ||
				material.Id == new Guid("6938B0F3-E305-4262-BBB6-75183918E71E") || material.Id == Guid.Empty;
		}

		/// <summary>
		/// Check to see if the specified material is material in the selected inventory.
		/// </summary>
		/// <param name="material"></param>
		/// <returns></returns>
		public bool IsMaterialInInventory(MaterialHandle material, IOrganization organization)
		{
			// Make sure the merterial category is valid.
			var cosingConfigBlock = GetCostingConfigurationBlock(organization);
			// An unknown category is rejected before the inventory is read, so a bad material
			// raises an ArgumentException.
			var materialCategory = DataHandle.MaterialCategoryCollection.Where(mc => mc.Id == material.MaterialCategoryID).FirstOrDefault();
			if (materialCategory == null)
				throw new ArgumentException("Invalid material category.", "material");

			// Enumerate the materials in Inventory only (i.e. blockMaterials).
			var materials = cosingConfigBlock.GetActiveInventoryMaterials(materialCategory);
			return materials.Where(kvp => kvp.Key == material.Id).Any();
		}

		public bool IsMaterialInInventory(MaterialKey materialKey, IOrganization organization)
		{
			var cosingConfigBlock = GetCostingConfigurationBlock(organization);

			return cosingConfigBlock.InventoryCollection[materialKey.MaterialCategoryKey][materialKey.EntityID];
		}

		public bool IsMaterialInInventory(Guid idBlock, MaterialHandle material)
		{
			var block = DataModel.Instance.BlockCache[idBlock];

			return block.Handle.InventoryCollection[material.Key.MaterialCategoryKey][material.Id];
		}

		public bool IsMaterialInInventory(Guid idBlock, LormeNix.Materials.ModelAccess.Interface.IMaterialProduct material)
		{
			var block = DataModel.Instance.BlockCache[idBlock];

			return block.Handle.InventoryCollection[material.Key.MaterialCategoryKey][material.Key.EntityID];
		}

		public bool IsMaterialInInventory(Guid idBlock, IMaterialModel material)
		{
			var block = DataModel.Instance.BlockCache[idBlock];

			return block.Handle.InventoryCollection[material.MaterialCategoryId][material.Id];
		}

		/// <summary>
		/// Each link in the chain, from effective date to cost category, material and block, must
		/// still be valid in the cache. A stale or deleted entry gives false and never throws.
		/// </summary>
		public bool IsMaterialInInventory(MaterialCost materialCost)
		{
			if (materialCost == null)
				return false;

			var ecdKey = materialCost.Key.EffectiveDateKey;
			if (!DataModel.Instance.CostEffectiveDateCache[ecdKey].IsValid)
				return false;

			var ccKey = ecdKey.CostCategoryKey;
			if (!DataModel.Instance.MaterialCostCategoryCache[ccKey].IsValid)
				return false;

			MaterialKey matKey = materialCost.Key.MaterialKey;
			// An all-empty material id never counts as being in inventory.
			if (matKey.EntityID == new Guid())
				return false;

			if (!DataModel.Instance.MaterialCache[matKey].IsValid)
				return false;

			var blockModel = DataModel.Instance.BlockCache[ccKey.BlockKey];
			if (!blockModel.IsValid)
				return false;

			return blockModel.Handle.InventoryCollection[matKey.MaterialCategoryKey][matKey.EntityID];
		}

		public static string GetResourceString(string resKey)
		{
			var r = Resource.ResourceManager.GetString(resKey);
			// The materials resource table is tried first, then the global resources. The result
			// can still be null or empty if neither table has the key.
			if (string.IsNullOrEmpty(r))
				r = GlobalResources.GetString(resKey);
			return r;
		}

		public void RegisterModel()
		{
			DataModel.Register(_dataHandle);
		}

		/// <summary>
		///  Returns all the aggregate materials of the specified material category.
		/// </summary>
		/// <param name="matCatModel"></param>
		/// <param name="org"></param>
		/// <param name="isOnlyInventory"></param>
		/// <returns></returns>
		public IEnumerable<AggregateMaterialModel> GetAggregateMaterials(MaterialCategoryModel matCatModel, IOrganization org, bool isOnlyInventory)
		{
			if (matCatModel == null)
				throw new ArgumentNullException("matCatModel");

			// Get all the aggregate material of the material category.
			var matCatId = matCatModel.Id;
			var aggregateMaterials = DataModel.Instance.AggregateMaterialCache.GetByMaterialCategory(matCatId);

			// If specified, filter out the materials not in inventory.
			if (isOnlyInventory)
			{
				var block = GetCostingConfigurationBlock(org);
				var inventory = block.InventoryCollection[AggregateProduct.TypeId];
				// Inventory is looked up under the aggregate product type id, not under the
				// category id.
				aggregateMaterials = aggregateMaterials.Where(p => inventory[p.Id]);
			}

			return aggregateMaterials;
		}

		#region Material Calculation Utilities

		/// <summary>
		/// Calculates the volume of the specified material. This method only works for materials in the sheet category.
		/// If the material is in the sheet category, and if it is a partial, specify the partial length and partial width.
		/// </summary>
		/// <param name="matId"></param>
		/// <param name="partialLength"></param>
		/// <param name="partialWidth"></param>
		/// <returns></returns>
		public float CalculateVolumeOfSheetMaterial(Guid matId, float partialLength = 0, float partialWidth = 0)
		{
			MaterialKey matKey = DataHandle.FindMaterialKey(matId);
			return CalculateVolumeOfSheetMaterial(matKey, partialLength, partialWidth);
		}

		/// <summary>
		/// Calculates the volume of the specified material. This method only works for materials in the sheet category.
		/// If the material is in the sheet category, and if it is a partial, specify the partial length and partial width.
		/// </summary>
		/// <param name="matKey"></param>
		/// <param name="partialLength"></param>
		/// <param name="partialWidth"></param>
		/// <returns></returns>
		public float CalculateVolumeOfSheetMaterial(MaterialKey matKey, float partialLength = 0, float partialWidth = 0)
		{
			if (matKey == null)
				throw new ArgumentNullException("matKey");
			if (partialLength < 0)
				throw new ArgumentOutOfRangeException("partialLength", "must be greater than or equal zero.");
			if (partialWidth < 0)
				throw new ArgumentOutOfRangeException("partialWidth", "must be greater than or equal zero.");

			// Try to get the material category and all the needed properties (length, width, thickness).
			MaterialCategoryHandle matCat = DataHandle.MaterialCategoryCollection.Find(matKey.MaterialCategoryKey);

			if (matCat is SheetCategoryHandle || matCat is UDMSheetCategoryHandle)
			{
				// A partial size replaces the stored length or width only when it is above zero.
				// Zero means the full sheet is used. Thickness always comes from the material.
				float? len = partialLength > 0 ? partialLength : matCat.GetRealPropertyValue(PredefinedPropertyType.LengthTiny.PropertyTypeID, matKey, DataHandle);
				float? wid = partialWidth > 0 ? partialWidth : matCat.GetRealPropertyValue(PredefinedPropertyType.ActualWidthTiny.PropertyTypeID, matKey, DataHandle);
				float? thi = matCat.GetRealPropertyValue(PredefinedPropertyType.ThicknessTiny.PropertyTypeID, matKey, DataHandle);
				// If any dimension is missing, the volume is 0 and no exception is thrown.
				if (len == null || wid == null || thi == null)
					return 0f;
				else
					return len.Value * wid.Value * thi.Value;
			}
			else
				throw new ArgumentException("Specified material either does not exist, or is not a sheet material.", "matKey");
		}

		/// <summary>
		/// Calculates the 'Nominal Volume' of the specified material. This method only works for
		/// materials in the stock length category.
		/// </summary>
		/// <param name="matId"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public float CalculateNominalVolumeOfStockLengthMaterial(Guid matId, float length)
		{
			MaterialKey matKey = DataHandle.FindMaterialKey(matId);
			return CalculateNominalVolumeOfStockLengthMaterial(matKey, length);
		}


		/// <summary>
		/// Calculates the 'Nominal Volume' of the specified material. This method only works for
		/// materials in the stock length category.
		/// </summary>
		/// <param name="matId"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public float CalculateNominalVolumeOfStockLengthMaterial(MaterialKey matKey, float length)
		{
			// Make sure we have all the required inputs.
			MaterialCategoryHandle matCat = ValidateStockLengthVolumeArguments(matKey, length);

			// Nominal size is preferred. The actual width or depth is used where the nominal value
			// is missing.
			float? nominalWidth =
				matCat.GetRealPropertyValue(PredefinedPropertyType.NominalWidthTiny.PropertyTypeID, matKey, DataHandle) ??
				matCat.GetRealPropertyValue(PredefinedPropertyType.ActualWidthTiny.PropertyTypeID, matKey, DataHandle);
			float? nominalHeight =
				matCat.GetRealPropertyValue(PredefinedPropertyType.NominalDepthTiny.PropertyTypeID, matKey, DataHandle) ??
				matCat.GetRealPropertyValue(PredefinedPropertyType.ActualDepthTiny.PropertyTypeID, matKey, DataHandle);

			if (nominalWidth == null || nominalHeight == null)
				return 0f;
			else
				return nominalWidth.Value * nominalHeight.Value * length;
		}

		/// <summary>
		/// Calculates the 'Actual Volume' of the specified material. This method only works for
		/// materials in the stock length category.
		/// </summary>
		/// <param name="matId"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public float CalculateActualVolumeOfStockLengthMaterial(Guid matId, float length)
		{
			MaterialKey matKey = DataHandle.FindMaterialKey(matId);
			return CalculateActualVolumeOfStockLengthMaterial(matKey, length);
		}


		/// <summary>
		/// Calculates the 'Actual Volume' of the specified material. This method only works for
		/// materials in the stock length category.
		/// </summary>
		/// <param name="matId"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public float CalculateActualVolumeOfStockLengthMaterial(MaterialKey matKey, float length)
		{
			// Make sure we have all the required inputs.
			MaterialCategoryHandle matCat = ValidateStockLengthVolumeArguments(matKey, length);

			float? actualWidth = matCat.GetRealPropertyValue(PredefinedPropertyType.ActualWidthTiny.PropertyTypeID, matKey, DataHandle);
			float? actualHeight = matCat.GetRealPropertyValue(PredefinedPropertyType.ActualDepthTiny.PropertyTypeID, matKey, DataHandle);

			if (actualWidth == null || actualHeight == null)
				return 0f;
			else
				return actualWidth.Value * actualHeight.Value * length;
		}

		/// <summary>
		/// Check the aguments and extract the material category for stock length volume calculations.
		/// </summary>
		/// <param name="matKey"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		private MaterialCategoryHandle ValidateStockLengthVolumeArguments(MaterialKey matKey, float length)
		{
			if (matKey == null)
				throw new ArgumentNullException("matKey");
			// Zero is allowed here and gives a volume of 0.
			if (length < 0)
				throw new ArgumentOutOfRangeException("length", "must be greater than zero or equal zero.");

			MaterialCategoryHandle matCat = DataHandle.MaterialCategoryCollection.Find(matKey.MaterialCategoryKey);
			// A missing category and a category that is not stock length both give the same
			// ArgumentException.
			if (matCat == null || !matCat.IsStockLength)
				throw new ArgumentException("Specified material either does not exist, or is not a stock length material.", "matKey");

			return matCat;
		}

		#endregion Material Calculation Utilities

		public IEnumerable<Guid> GetInventoryMaterialIds(IOrganization org)
		{
			BlockHandle block = Instance.GetCostingConfigurationBlock(org);
			BlockModel blockModel = DataModel.Instance.BlockCache[block.Id];
			// Material ids from all categories are flattened into one sequence, taken from the
			// cached block model.
			return Definitions.GetMaterialCategories().SelectMany(matCat => blockModel.Handle.InventoryCollection[matCat.Id].MaterialIDs);
		}

		#region Material Cost Conversions

		/// <summary>
		/// Convert the specified material cost and return it.
		///
		///	if the unit can't be converted for the specified material, the newCost is set to -1.
		///	 If the conversion was a success, newCost is set to the cost (or price if specified,
		///	 independent of the actual cost unit of measure).
		/// </summary>
		/// <param name="newCost"></param>
		/// <param name="mtCost"></param>
		/// <param name="newCostPer"></param>
		/// <returns></returns>
		public bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer)
		{
			return CostPerConverter(out newCost, cost, newCostPer, false);
		}

		/// <summary>
		/// Convert the specified material cost and return it.
		///
		///	if the unit can't be converted for the specified material, the newCost is set to -1.
		///	 If the conversion was a success, newCost is set to the cost (or price if specified,
		///	 independent of the actual cost unit of measure).
		/// </summary>
		/// <param name="newCost"></param>
		/// <param name="mtCost"></param>
		/// <param name="newCostPer"></param>
		/// <returns></returns>
		internal static bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer, bool isPrice)
		{
			return CostPerConverter(out newCost, cost, newCostPer, isPrice, -1f);
		}

		internal static bool CostPerConverter(out float newCost, MaterialCost cost, CostingUnitBaseType newCostPer, bool isPrice, float roundedLength)
		{
			// -1 marks a failed conversion to callers. It stays in place on a null cost or when
			// either conversion step fails.
			newCost = -1;
			if (cost == null)
				return false;

			// Get the cost (more reliable than calulating it).
			var existingCost = isPrice ? cost.Price : cost.Cost;

			var existingCostPer = cost.CostingBasedUnit;
			// If the two match, there's nothing to convert, so simply return the cost.
			if (existingCostPer == newCostPer)
			{
				newCost = existingCost;
				return true;
			}

			// Convert the existingUnit to a 'each' form, then convert the result to the 'newCostPer' unit of measure.
			bool converted = ConvertCostingEach(ref existingCost, cost, existingCostPer, false, roundedLength);
			if (converted)
				converted = ConvertCostingEach(ref existingCost, cost, newCostPer, true, roundedLength);
			if (converted)
				newCost = existingCost;

			return converted;
		}

		#endregion Material Cost Conversions

		#region Cost Per Converter Wrapper/Helpers

		private static bool ConvertCostingEach(ref float newCost, MaterialCost matCost, CostingUnitBaseType costingUnit, bool isTargetUnit, float roundedLength)
		{
			// Each is the common base unit both passes convert through, so no scaling is needed.
			if (costingUnit == CostingUnitBaseType.Piece)
				return true;

			// Default is first resolved to the material type's own default unit. If that unit is
			// Each, none of the switch cases match, the divisor stays 0 and the conversion fails.
			if (costingUnit == CostingUnitBaseType.None)
			{
				// Get the default unit.
				costingUnit = GetCostDefaultUnit(matCost);
			}

			IMaterialProduct material = matCost.Material.Entity;
			int quantity = 1;
			// An aggregate is costed through the material it was built from. Its Quantity scales
			// every divisor below, so the cost is spread over all the pieces.
			if (matCost.IsAggregate)
			{
				var aggregate = (AggregateMaterial)material;
				material = GetMaterialFromAggregate(aggregate);
				quantity = aggregate.Quantity;
			}

			var lenCalc = matCost as StockLengthMaterialCost;
			float length = 0;
			if (lenCalc != null)
			{
				// Over-length and random-length stock has no fixed stock length, so the caller's
				// roundedLength is used. When the caller passes no length this is the -1 default,
				// and Length, Width and Board conversions then work with a negative length.
				length = lenCalc.IsOverLength || lenCalc.IsRandomLength ? roundedLength : lenCalc.StockLength;
			}
			else
			{
				var lenMat = material as IHasLength;
				if (lenMat != null)
				{
					length = lenMat.Length;
				}
			}

			// The divisor is the number of costing units in one Each of the material, multiplied
			// by the aggregate quantity. It stays 0 for an unsupported unit or a missing property,
			// and the check below catches that.
			float divisor = 0;
			switch (costingUnit)
			{
				case CostingUnitBaseType.Area:
					var materialArea = material as IHasArea;
					if (materialArea != null)
						divisor = materialArea.Area * quantity;
					break;
				case CostingUnitBaseType.Weight:
					var materialWeight = material as IHasWeight;
					if (materialWeight != null)
						divisor = materialWeight.Weight * quantity;
					break;
				case CostingUnitBaseType.Length:
					divisor = length * quantity;
					break;
				case CostingUnitBaseType.Actual_Volume:
					var materialWidth = material as IHasWidth;
					var materialDepth = material as IHasDepth;
					if (materialWidth != null && materialDepth != null)
						divisor = length * materialWidth.Width * materialDepth.Depth * quantity;
					break;
				case CostingUnitBaseType.Nominal_Volume:
					var nomProps = material as IHasNominals;
					float nominalDepth = 0;
					float nominalWidth = 0;
					if (nomProps != null)
					{
						nominalDepth = nomProps.NominalDepth;
						nominalWidth = nomProps.NominalWidth;
					}
					// Where the nominal depth or width is missing or zero, the actual dimension is
					// used. This lets materials without nominals still be costed by Board.
					if (nominalDepth < dsDimension)
					{
						var materialWithDepth = material as IHasDepth;
						if (materialWithDepth != null)
						{
							nominalDepth = materialWithDepth.Depth;
						}
					}
					if (nominalWidth < dsDimension)
					{
						var materialWithWidth = material as IHasWidth;
						if (materialWithWidth != null)
						{
							nominalWidth = materialWithWidth.Width;
						}
					}
					divisor = length * nominalDepth * nominalWidth * quantity;
					break;
			}

			// Rejects a divisor that is zero or below 1e-05 in size, such as a material with no
			// area, weight or length for the chosen unit. The call then returns false and the cost
			// is left as it was.
			if (Math.Abs(divisor) < dsDimension)
				return false;

			// On the way into the target unit the factor is inverted, so this multiplication
			// becomes a division. Example: a cost of 10 per Each for a 4-unit length gives 10 / 4
			// = 2.5 per Length.
			if (isTargetUnit)
				divisor = 1 / divisor;

			// On the first pass (isTargetUnit false) this turns a per-unit cost into a per-Each
			// cost. Example: 2.5 per Length over a length of 4 and quantity 1 gives 2.5 * 4 = 10
			// per Each.
			newCost = newCost * divisor;

			return true;
		}

		internal static CostingUnitBaseType GetCostDefaultUnit(MaterialCost mc)
		{
			if (mc != null && mc.Material != null)
				return ConstantTable.GetSupportedCostingUnits(mc.Material.Entity.GetType()).DefaultUnit.ToUnitBaseType();
			else
				return CostingUnitBaseType.Piece;
		}


		private static IMaterial GetMaterialFromAggregate(AggregateMaterial aggregate)
		{
			var originalMatId = aggregate.OriginalMaterialsId;

			MaterialKey key;
			var originalMaterialCategoryId = aggregate.OriginalMaterialCategoryId;
			if (originalMaterialCategoryId == Guid.Empty)
				key = DataModel.Instance.DataHandle.FindMaterialKey(originalMatId);
			else
				key = new MaterialKey(originalMaterialCategoryId, originalMatId);

			return DataModel.Instance.MaterialCache[key].Entity;

		}

		#endregion Cost Per Converter Wrapper/Helpers

		#region Invalidation/Refresh Cache Operations

		public static void Invalidate()
		{
			var selOrgId = Instance.DataHandle.SelectedOrganizationID;

			// The selected organization id is captured before the model is rebuilt. After
			// invalidation the same organization is selected again if it still exists, or the root
			// organization if it does not.
			DataModel.Instance.Invalidate();

			if (DataModel.Instance.DataHandle.IsValidOrganization(selOrgId) == false)
				selOrgId = DataModel.Instance.DataHandle.GetRootOrganization().Id;

			DataModel.Instance.DataHandle.SelectOrganization(selOrgId);
		}

		public MaterialTransaction OpenForEdit(IOrganization organization = null)
		{
			if (organization == null)
				organization = RootOrganization;

			return new MaterialTransaction(organization);
		}

		/// <summary>
		/// Checks to see if API has a pending (unsaved) ediit
		/// </summary>
		/// <param name="lockZone"></param>
		/// <param name="lockOrgId"></param>
		/// <returns></returns>
		public bool CheckForReset(MaterialSoftLock.LockingZone? lockZone, Guid lockOrgId)
		{
			return DataModel.Instance.CheckForReset(lockZone, lockOrgId);
		}

		/// <summary>
		/// Check to see if the DataModel in the cached model is valid
		/// </summary>
		/// <returns></returns>
		public bool CheckForReset()
		{
			return DataModel.Instance.CheckForReset();
		}

		#endregion  Invalidation/Refresh Cache Operations

		#region Method REFACTORINGS

		internal IEnumerable<MaterialHandle> GetMaterials(Guid materialCategoriesID)
		{
			MaterialCategoryHandle matCta = Definitions.GetMaterialCategory(materialCategoriesID);
			return Definitions.GetMaterials(matCta);
		}

		/// <summary>
		/// Finds the cost category with the given id, first in the selected block, then in all other blocks.
		/// </summary>
		/// <param name="idCostCategory"></param>
		public CostCategoryHandle GetMaterialCostCategory(Guid idCostCategory)
		{
			// The selected block is searched first, then each business block and its facility
			// blocks. The first match wins, so an id found in more than one block resolves to the
			// earliest one.
			var cc = DataHandle.SelectedBlockHandle.CostCategoryCollection.Find(idCostCategory);
			if (cc != null)
				return cc;

			//if does not exists in selected block (i.e. primary), search all other blocks
			foreach (var business in DataHandle.BusinessCollection)
			{
				if (business.Block != null)
				{
					cc = business.Block.CostCategoryCollection.Find(idCostCategory);
					if (cc != null)
						return cc;
				}

				foreach (var facility in business.FacilityCollection)
					if (facility.Block != null)
					{
						cc = facility.Block.CostCategoryCollection.Find(idCostCategory);
						if (cc != null)
							return cc;
					}
			}

			return null;
		}

		internal DateTime? GetCurrentEffectiveDate(CostCategoryHandle costCategory)
		{
			var ed = GetCurrentCostEffectiveDate(costCategory);
			return ed == null ? default(DateTime?) : ed.DateTime;
		}

		internal EffectiveDateHandle GetNearestCostEffectiveDate(CostCategoryHandle costCategory, EffectiveDateHandle costDate)
		{
			if (costDate != null)
				return GetNearestCostEffectiveDate(costCategory, costDate.DateTime);
			else
				return GetCurrentCostEffectiveDate(costCategory);
		}

		public static EffectiveDateHandle GetNearestCostEffectiveDate(CostCategoryHandle costCategory, DateTime costDate)
		{
			// A null category falls back to the default cost category.
			if (costCategory == null)
				costCategory = Costs.GetDefaultMaterialCostCategory(null);

			// Dates are ordered newest first. The first one on or before the requested day,
			// compared by calendar date only, is chosen. If all dates lie after the requested day,
			// the newest date is used. The result is null only when the category has no dates.
			var orderedEffectiveDates = costCategory.EffectiveDateCollection.OrderByDescending(e => e.DateTime);
			// Both sides are marked UTC before the .Date comparison, so the Kind of the stored
			// values does not affect which day is compared.
			var date = DateTime.SpecifyKind(costDate, DateTimeKind.Utc);

			var selectedEffectiveDate = orderedEffectiveDates.Where(e => DateTime.SpecifyKind(e.DateTime, DateTimeKind.Utc).Date <= date.Date).FirstOrDefault()
				?? orderedEffectiveDates.FirstOrDefault();

			return selectedEffectiveDate;
		}

		public static EffectiveDateHandle GetCurrentCostEffectiveDate(CostCategoryHandle costCategory)
		{
			var ed = GetNearestCostEffectiveDate(costCategory, DateTime.Today);
			return ed;
		}

		/// <summary>
		///  Search the product cost handle too see if isReturnPrice is "true" search the
		///  cost property types, if it finds one the unit is changed to IDPrice, if not the
		///  price was not found, in that case search the cost (in both cases the unit of measure
		///  is still searched).
		/// </summary>
		/// <param name="productCost"></param>
		/// <param name="basedUnit"></param>
		/// <returns></returns>
		internal double GetBasedUnitCost(ProductCostHandle productCost, ref UnitBaseHandle basedUnit, bool isReturnPrice, float roundedLength)
		{
			float cost = 0;
			if (productCost != null)
			{
				// This first call's result and output are overwritten by the second, identical
				// call that follows. The fallback below keeps the stored cost in its own unit and
				// reports that unit through basedUnit.
				MaterialCostLogic.CostPerConverter(out cost, productCost, basedUnit, isReturnPrice, roundedLength);

				if (!MaterialCostLogic.CostPerConverter(out cost, productCost, basedUnit, isReturnPrice, roundedLength))
				{
					cost = isReturnPrice ? productCost.Price : productCost.Cost;
					basedUnit = UnitBaseHandle.Get(productCost.UnitBaseType);
				}
			}

			return cost;
		}

		internal IEnumerable<SubstitutionGroupHandle> GetBlockSubstitutionCategories(IOrganization org)
		{
			return GetCostingConfigurationBlock(org).SubstitutionGroupCollection;
		}

		/// <summary>
		/// This method applies to design block schematics only. Currently we don't use block schematics in
		/// material engine.
		/// </summary>
		public SubstitutionGroupHandle GetBlockSubstitutionCategory(SubstitutionSchemeCategory categoryEnum, IOrganization org)
		{
			var block = GetCostingConfigurationBlock(org);
			return GetBlockSubstitutionCategory(categoryEnum, block);
		}

		internal SubstitutionGroupHandle GetBlockSubstitutionCategory(SubstitutionSchemeCategory categoryEnum, BlockHandle block)
		{
			return block.SubstitutionGroupCollection.FirstOrDefault(group => group.Category.SubstitutionSchemeCategory == categoryEnum);
		}

		internal List<BrokenRule> UpdateChanges() { return DataModel.Instance.Commit(); }

		/// <summary>
		/// Make sure to set "flag" (e.g. UpdatedMaterialsSectionFlags.Material | UpdatedMaterialsSectionFlags.MaterialCost) correctly.
		/// </summary>
		/// <param name="flag"></param>
		internal List<BrokenRule> UpdateChanges(Guid orgId, UpdatedMaterialsSectionFlags flag)
		{
			var results = UpdateChanges();
			// Changes go to the exporter cache only when the commit reports no broken rules.
			if (results.Count == 0)
				MaterialsExporterCache.AddChangesToCache(orgId, flag);
			return results;
		}

		public BlockHandle SelectCostingConfigurationBlock(IOrganization org)
		{
			BlockHandle block;
			// A null organization means the root block. Select changes the DataHandle's current
			// selection, while Get below only looks the block up.
			if (org == null)
			{
				block = DataHandle.SelectRootBlock();
			}
			else
			{
				BusinessHandle business;
				FacilityHandle facility;
				DataHandle.SelectOrganization(org.Id, out business, out facility, out block);
			}
			return block;
		}

		public BlockHandle GetCostingConfigurationBlock(IOrganization org)
		{
			BlockHandle block;
			if (org == null)
			{
				block = DataHandle.GetRootBlock();
			}
			else
			{
				BusinessHandle business;
				FacilityHandle facility;
				List<Guid> blockIDs;
				DataHandle.GetOrganization(org.Id, out business, out facility, out block, out blockIDs);
			}
			return block;
		}

		/// <summary>
		/// Recursive method to retrieve all the facilities under the given organiztion.
		/// </summary>
		/// <param name="org"></param>
		internal IList<IOrganization> GetFacilities(IOrganization org)
		{
			var result = new List<IOrganization>();
			// A facility is returned as itself. Any other organization is searched recursively
			// through its children, so the list holds only facilities.
			if (org.IsFacility)
				result.Add(org);
			else
				foreach (var c in org.ChildOrganizations)
					result.AddRange(GetFacilities(c));
			return result;
		}

		internal Guid GetEntityId(BaseEntity entity) { return entity == null ? Guid.Empty : entity.Id; }

		internal static bool IsSealsCapable()
		{
			string pluginFolderPath = PluginsManager.PluginFolderPath;

			//check for seals plugin
			return File.Exists(Path.Combine(pluginFolderPath, "LormeNix.EngineeringSealsExporter.MaterialsMirror.dll"));
		}

		#endregion

		/// <summary>
		/// Converts a cost (or price) per one unit base into the cost per another, for a piece of the
		/// given dimension, length and quantity; false, with newCost -1, where either unit base cannot
		/// be worked out for it.
		/// </summary>
		public bool CostPerConverter(out float newCost, UnitBaseHandle newCostPer, float oldCost, UnitBaseHandle oldCostPer, MaterialDimension dimension, float length, int quantity)
		{
			return LormeNix.Materials.ModelAccess.CostPerConverter.Convert(out newCost, newCostPer, oldCost, oldCostPer, dimension, length, quantity);
		}
	}
}
