/*
 * Holds one process-wide model of material business entities bound to a single DataHandle, with a
 * typed cache per entity kind and cost maps built on demand, one per entity ID. Register must run
 * first: it stores the handle in a static field and builds the singleton, after which Instance and
 * DataHandle stop throwing. Each cache receives this model in its constructor, and lookups such as
 * GetRoundingWastageScheme or GetMaterialPropertyValues go through those caches and the handle. A
 * recorded materials timestamp and out-of-date flag let CheckForReset decide when to drop cached
 * entries, Invalidate clears everything and invalidates the handle, and Commit and the static
 * validation helpers push changes back through the handle.
 */
namespace LormeNix.MaterialManagement.BusinessModel
{
	using System;
	using System.Collections.Generic;
	using System.Data.SqlTypes;
	using System.Linq;

	using LormeNix.Foundation.Validation;
	using LormeNix.Infrastructure.ManagerBC;
	using LormeNix.MaterialManagement.BusinessEntities;
	using LormeNix.MaterialManagement.BusinessInterfaces;
	using LormeNix.MaterialManagement.BusinessModel.Legacy;
	using LormeNix.Materials.Common;
	using LormeNix.Materials.ModelAccess;

	using MM=LormeNix.Materials.Model;

	using LormeNix.EntityTypes;
	using LormeNix.Infrastructure.Entity;

	using LormeNix.MaterialManagement.BusinessEntities.RoundingWastage;
    using LormeNix.EntityType.BusinessManagers.Tools;

	/// <summary>
	/// Models a domain of Business Entities independently loaded and validated
	/// with respect to a particular DataHandle.
	/// </summary>
	public sealed class DataModel
	{
		#region Private Fields

	    /// <summary>
	    /// Snapshot of the handle's materials timestamp, taken by UpdateModelMaterialsTimestamp. It
	    /// is null until that method first runs, and a null value makes ResetModel reset.
	    /// </summary>
	    private SqlBinary _modelMaterialsTimestamp;
		/// <summary>
		/// The handle's DataOutOfDate flag at the time of the snapshot. A change from true to false
		/// since then triggers a reset.
		/// </summary>
		private bool _handleDataOutofDate;

		/// <summary>
		/// Static, so one model and one handle are shared by every caller in the process. Both are
		/// assigned only in Register.
		/// </summary>
		private static DataModel _dataModel;
		private static DataHandle _dataHandle;

		private bool _isSingleFacility;
		private readonly AccumulationSchemeCache _accumulationSchemeCache;
		private readonly AggregateMaterialCache _aggregateMaterialCache;
		private readonly ApplicationCategoryCache _applicationCategoryCache;
		private readonly BlockCache _blockCache;
		private readonly BlockSubstitutionCategoryCache _blockSubstitutionCategoryCache;
		private readonly BlockSubstitutionRuleCache _blockSubstitutionRuleCache;
		private readonly OrganizationCache _organizationCache;
		private readonly CompositeConfigurationCache _compositeConfigurationCache;
		private readonly CompositePropertyCache _compositePropertyCache;
		private readonly ConsiderListCache _considerListCache;
		private readonly CostConsumptionRuleCache _costConsumptionRuleCache;
		private readonly CostConsumptionSchemeCache _costConsumptionSchemeCache;
		private readonly CostEffectiveDateCache _costEffectiveDateCache;
		private readonly FacilityCache _facilityCache;
		private readonly FacilityCostingCache _facilityCostingCache;
		private readonly FacilityPartCodeCache _facilityPartCodeCache;
		private readonly LengthConsumptionRuleCache _lengthConsumptionRuleCache;
		private readonly LengthConsumptionSchemeCache _lengthConsumptionSchemeCache;
		private readonly ManufacturerCache _manufacturerCache;
		private readonly MaterialCache _materialCache;
		private readonly MaterialCategoryCache _materialCategoryCache;
		private readonly MaterialCategoryPropertyCache _materialCategoryPropertyCache;
		private readonly MaterialCostCache _materialCostCache;
		private readonly MaterialCostCategoryCache _materialCostCategoryCache;
		private readonly MaterialDefaultsSchemeCache _materialDefaultsSchemeCache;
		private readonly MaterialPropertyCache _materialPropertyCache;
		private readonly QuantityConsumptionRuleCache _quantityConsumptionRuleCache;
		private readonly QuantityConsumptionSchemeCache _quantityConsumptionSchemeCache;
		private readonly SubstitutionCategoryCache _substitutionCategoryCache;
		private readonly SubstitutionRuleCache _substitutionRuleCache;
		
		#endregion

		#region Static Factory Method

		/// <summary>
		/// Binds the singleton to a handle once. A repeat call with the same handle, compared with
		/// ==, returns without rebuilding, so existing caches survive. A different handle throws
		/// and leaves the first binding in place.
		/// </summary>
		internal static void Register(DataHandle dataHandle)
		{
			if (_dataHandle != null)
			{
				if (_dataHandle == dataHandle)
					return;
				else
					throw new ApplicationException("An existing DataModel cannot be registered with a different data handle.");
			}

			_dataHandle = dataHandle;
			_dataModel = new DataModel();
			
			CommonModelAccess.RegisterLocalModelIfNeeded();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Singleton Instance.
		/// </summary>
		public static DataModel Instance
		{
			// Throws until Register has run, so callers cannot reach a half-built model through
			// this property.
			get
			{
				if (_dataModel == null)
					throw new ApplicationException("DataModel has not been registered.");

				return _dataModel;
			}
		}

		public DataHandle DataHandle
		{
			get
			{
				if (_dataHandle == null)
					throw new ApplicationException("DataModel has not been registered.");

				return _dataHandle;
			}
		}

		public bool IsSingleFacility
		{
			get
			{
				return _isSingleFacility;
			}
			set
			{
				_isSingleFacility = value;
			}
		}

		public AccumulationSchemeCache AccumulationSchemeCache { get { return _accumulationSchemeCache; } }
		public AggregateMaterialCache AggregateMaterialCache { get { return _aggregateMaterialCache; } }
		public ApplicationCategoryCache ApplicationCategoryCache { get { return _applicationCategoryCache; } }
		public BlockCache BlockCache { get { return _blockCache; } }
		public BlockSubstitutionCategoryCache BlockSubstitutionCategoryCache { get { return _blockSubstitutionCategoryCache; } }
		public BlockSubstitutionRuleCache BlockSubstitutionRuleCache { get { return _blockSubstitutionRuleCache; } }
		public OrganizationCache OrganizationCache { get { return _organizationCache; } }
		public CompositeConfigurationCache CompositeConfigurationCache { get { return _compositeConfigurationCache; } }
		public CompositePropertyCache CompositePropertyCache { get { return _compositePropertyCache; } }
		public ConsiderListCache ConsiderListCache { get { return _considerListCache; } }
		public CostConsumptionRuleCache CostConsumptionRuleCache { get { return _costConsumptionRuleCache; } }
		public CostConsumptionSchemeCache CostConsumptionSchemeCache { get { return _costConsumptionSchemeCache; } }
		public CostEffectiveDateCache CostEffectiveDateCache { get { return _costEffectiveDateCache; } }
		public FacilityCache FacilityCache { get{ return _facilityCache; } }
		public FacilityCostingCache FacilityCostingCache { get{ return _facilityCostingCache; } }
		public FacilityPartCodeCache FacilityPartCodeCache { get{ return _facilityPartCodeCache; } }
		public LengthConsumptionRuleCache LengthConsumptionRuleCache { get { return _lengthConsumptionRuleCache; } }
		public LengthConsumptionSchemeCache LengthConsumptionSchemeCache { get { return _lengthConsumptionSchemeCache; } }
		public ManufacturerCache ManufacturerCache { get { return _manufacturerCache; } }
		public MaterialCache MaterialCache { get { return _materialCache; } }
		public MaterialCategoryCache MaterialCategoryCache { get { return _materialCategoryCache; } }
		public MaterialCategoryPropertyCache MaterialCategoryPropertyCache { get { return _materialCategoryPropertyCache; } }
		public MaterialCostCache MaterialCostCache { get { return _materialCostCache; } }
		
		/// <summary>
		/// Projects each cached entry to its Entity and drops null entities. The query is deferred,
		/// so it reads the cache again on each enumeration.
		/// </summary>
		public IEnumerable<MaterialCostCategory> MaterialCostCategories
		{
			get
			{
				return from c in _materialCostCategoryCache.GetAll().Select(c => c.Entity)
				       where (c != null)
				       select c;
			}
		}

		public MaterialCostCategoryCache MaterialCostCategoryCache { get { return _materialCostCategoryCache; } }
		public MaterialDefaultsSchemeCache MaterialDefaultsSchemeCache { get { return _materialDefaultsSchemeCache; } }
		public MaterialPropertyCache MaterialPropertyCache { get { return _materialPropertyCache; } }
		public QuantityConsumptionRuleCache QuantityConsumptionRuleCache { get { return _quantityConsumptionRuleCache; } }
		public QuantityConsumptionSchemeCache QuantityConsumptionSchemeCache { get { return _quantityConsumptionSchemeCache; } }
		public SubstitutionCategoryCache SubstitutionCategoryCache { get { return _substitutionCategoryCache; } }
		public SubstitutionRuleCache SubstitutionRuleCache { get { return _substitutionRuleCache; } }
		#endregion

		/// <summary>
		/// Cost maps built on first request by GetMaterialCostMapLegacy and GetMaterialCostMapEx,
		/// keyed by the key's EntityID. Clear empties both dictionaries.
		/// </summary>
		private readonly Dictionary<Guid, MaterialCostMap> _costEffectiveDateDictionaryLegacy
			= new Dictionary<Guid, MaterialCostMap>();
		private readonly Dictionary<Guid, Ex.MaterialCostMap> _effectiveDateDictionary
			= new Dictionary<Guid, Ex.MaterialCostMap>();

		/// <summary>
		/// Each cache receives this model as its owner. The same model must not be shared between
		/// handles, which Register enforces for the singleton.
		/// </summary>
		public DataModel()
		{
			_isSingleFacility = false;
			// Sets a static value on ConsiderList before any cache is constructed.
			LormeNix.MaterialManagement.BusinessEntities.ConsiderList.IsAssemblyApplicationCategoryId = AppCatEnumID.IsAssemblyApplicationCategoryId;

			_accumulationSchemeCache = new AccumulationSchemeCache(this);
			_aggregateMaterialCache = new AggregateMaterialCache(this);
			_applicationCategoryCache = new ApplicationCategoryCache(this);
			_blockCache = new BlockCache(this);
			_blockSubstitutionCategoryCache = new BlockSubstitutionCategoryCache(this);
			_blockSubstitutionRuleCache = new BlockSubstitutionRuleCache(this);
			_organizationCache = new OrganizationCache(this);
			_compositeConfigurationCache = new CompositeConfigurationCache(this);
			_compositePropertyCache = new CompositePropertyCache(this);
			_considerListCache = new ConsiderListCache(this);
			_costConsumptionRuleCache = new CostConsumptionRuleCache(this);
			_costConsumptionSchemeCache = new CostConsumptionSchemeCache(this);
			_costEffectiveDateCache = new CostEffectiveDateCache(this);
			_facilityCache = new FacilityCache(this);
			_facilityCostingCache = new FacilityCostingCache(this);
			_facilityPartCodeCache = new FacilityPartCodeCache(this);
			_lengthConsumptionRuleCache = new LengthConsumptionRuleCache(this);
			_lengthConsumptionSchemeCache = new LengthConsumptionSchemeCache(this);
			_manufacturerCache = new ManufacturerCache(this);
			_materialCache = new MaterialCache(this);
			_materialCategoryCache = new MaterialCategoryCache(this);
			_materialCategoryPropertyCache = new MaterialCategoryPropertyCache(this);
			_materialCostCache = new MaterialCostCache(this);
			_materialCostCategoryCache = new MaterialCostCategoryCache(this);
			_materialDefaultsSchemeCache = new MaterialDefaultsSchemeCache(this);
			_materialPropertyCache = new MaterialPropertyCache(this);
			_quantityConsumptionRuleCache = new QuantityConsumptionRuleCache(this);
			_quantityConsumptionSchemeCache = new QuantityConsumptionSchemeCache(this);
			_substitutionCategoryCache = new SubstitutionCategoryCache(this);
			_substitutionRuleCache = new SubstitutionRuleCache(this);
		}

		/// <summary>
		/// The first request for an EntityID builds a map from that key and stores it. Later
		/// requests with the same EntityID return the stored map even if the key's other fields
		/// differ, until Clear runs.
		/// </summary>
		public MaterialCostMap GetMaterialCostMapLegacy(EffectiveDateKey key)
		{
			MaterialCostMap map;
			if (!_costEffectiveDateDictionaryLegacy.TryGetValue(key.EntityID, out map))
			{
				map = new MaterialCostMap(key, this);
				_costEffectiveDateDictionaryLegacy.Add(key.EntityID, map);
			}

			return map;
		}

		/// <summary>
		/// Same lazy pattern as the legacy method, but uses a separate dictionary, so one EntityID
		/// can have one map of each kind.
		/// </summary>
		public Ex.MaterialCostMap GetMaterialCostMapEx(EffectiveDateKey key)
		{
			Ex.MaterialCostMap map;
			if (!_effectiveDateDictionary.TryGetValue(key.EntityID, out map))
			{
				map = new Ex.MaterialCostMap(key, this);
				_effectiveDateDictionary.Add(key.EntityID, map);
			}

			return map;
		}

		/// <returns>If a Rounding/Wastage Scheme is not found null is returned. <BR/>
		/// Otherwise a Rounding/Wastage Scheme instance is returned in the cache, that may be null.
		/// </returns>
		public RoundingWastageScheme GetRoundingWastageScheme(Guid id)
		{
			// Resolves the scheme key through the handle, then chooses the consumption scheme
			// cache that matches its type. Each case returns that entry's Entity, which may be
			// null. Any type other than length, quantity or cost wastage throws
			// NotImplementedException.
			MaterialSchemeKey schemeKey = this.DataHandle.FindMaterialSchemeKey(id);
			var block = this.BlockCache[schemeKey.BlockKey];
			switch (schemeKey.SchemeType)
			{
				case SchemeType.LengthWastage:
					return this.LengthConsumptionSchemeCache[schemeKey].Entity;
				case SchemeType.QuantityWastage:
					return this.QuantityConsumptionSchemeCache[schemeKey].Entity;
				case SchemeType.CostWastage:
					return this.CostConsumptionSchemeCache[schemeKey].Entity;
				default:
					throw new NotImplementedException(string.Format("Rounding / Wastage Scheme Type {0} is not supported.", schemeKey.SchemeType));
			}
		}

		public Dictionary<ApplicationCategoryEnum, Guid> LoadApplicationCategoryEnumDictionary()
		{
			// A set of the cached category IDs gives fast lookups. Only enum/ID pairs whose ID is
			// present in the application category cache are kept. ToDictionary would throw if the
			// pair source repeated an enum key.
			var idAppCats = new HashSet<Guid>(_applicationCategoryCache.IDs);
			return AppCatEnumID.GetApplicationCataegoryEnumIdPairs()
				.Where(p => idAppCats.Contains(p.Value))
				.ToDictionary(p => p.Key, p => p.Value);
		}

		#region (Deprecated) Delete All Material Defaults Scheme By Block
		[Obsolete("This method only implements a RootRemoveAll(), not 'Delete' the Material Defaults Scheme, which will probably have catastrophic downstream effects.")]
		public bool? DeleteMaterialSchemeByBlock(Guid idBlock)
		{
			// Returns true whether or not the block is valid. For a valid block, only the block
			// handle's default scheme collection is emptied.
			BlockModel block = this.BlockCache[idBlock];
			if (!block.IsValid)
				return true;

			block.Handle.MaterialDefaultSchemeCollection.RemoveAll();
			return true;
		}
		#endregion

		public IEnumerable<MaterialPropertyValue> GetMaterialPropertyValues(Guid materialId)
		{
			// An invalid material yields an empty sequence rather than null.
			MaterialModel material = this.MaterialCache[materialId];
			if (!material.IsValid)
				return Enumerable.Empty<MaterialPropertyValue>();
			
			// For composite materials, composite property values come first, followed by ordinary
			// properties. Both are converted eagerly into one list.
			var compositeMaterial = material.Handle as CompositeMaterialHandle;
			if (compositeMaterial != null)
			{
				List<MaterialPropertyValue> compositePropertyValueResult = new List<MaterialPropertyValue>();
				compositePropertyValueResult.AddRange(compositeMaterial.CompositePropertyValueCollection.Select(v => ExchangePropertyValue(v)));
				compositePropertyValueResult.AddRange(compositeMaterial.Properties.Select(v => ExchangePropertyValue(v)));
				return compositePropertyValueResult;
			}

			// User-defined materials get a deferred projection that converts values when
			// enumerated. Any other handle type yields an empty sequence.
			var userDefinedMaterial = material.Handle as UserDefinedMaterialHandle;
			if (userDefinedMaterial == null)
				return Enumerable.Empty<MaterialPropertyValue>();

			return userDefinedMaterial.Properties.Select(p => ExchangePropertyValue(p));
		}

		/// <summary>
		/// Converts a plain property handle with no formula and an empty timestamp. The property
		/// definition is looked up in the singleton's MaterialPropertyCache, not through this
		/// instance.
		/// </summary>
		private MaterialPropertyValue ExchangePropertyValue(Materials.ModelAccess.PropertyValueHandle v5)
		{
			return new MaterialPropertyValue(v5.Id, v5.PropertyTypeID,
				v5.IsModifiable, v5.Value, null, MM.Timestamp.Empty)
			       	{
			       		MaterialProperty = Instance.MaterialPropertyCache[v5.PropertyTypeID].Entity
			       	};
		}

		private MaterialPropertyValue ExchangePropertyValue(Materials.ModelAccess.CompositePropertyValueHandle v5)
		{
			// A Guid.Empty formula ID is treated as no formula, so Formula is left unset.
			Guid? formulaId = (v5.FormulaId == Guid.Empty) ? (Guid?) null : v5.FormulaId;

			var propertyValue = new MaterialPropertyValue(
				v5.Id, v5.CompositePropertyTypeId, v5.IsModifiable, v5.Value, formulaId, MM.Timestamp.Empty);
			propertyValue.MaterialProperty = Instance.CompositePropertyCache[v5.CompositePropertyTypeId].Entity;

			if(formulaId.HasValue)
			{
				// A non-empty formula ID is resolved through the formula manager obtained from the
				// ManagerBC mapper.
				var formula = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance
					.GetManagerBC<LormeNix.Common.BusinessManagers.Formulas.FormulaManagerBC, LormeNix.Common.BusinessEntities.Formulas.Formula>()
					.Get(formulaId.Value, null, false);
				propertyValue.Formula = formula;
			}
			
			return propertyValue;
		}

		/// <summary>
		/// A null organization maps to the root block. Otherwise the handle resolves the
		/// organization ID into business, facility and block, and only the block is returned.
		/// </summary>
		public BlockHandle SelectCostingConfigurationBlock(LormeNix.Common.IOrganization org)
		{
			// No Org --> Root Block
			if (org == null)
				return DataHandle.SelectRootBlock();

			BusinessHandle bus;
			FacilityHandle fac;
			BlockHandle blk;
			_dataHandle.SelectOrganization(org.Id, out bus, out fac, out blk);
			return blk;
		}

		/// <summary>
		/// Returns null for null input. Otherwise it returns the singleton's material cache entry
		/// for the product's key.
		/// </summary>
		public static IMaterialModel ToModel(IMaterialProduct materialProduct)
		{
			if (materialProduct == null)
				return null;

			return Instance.MaterialCache[materialProduct.Key];
		}

		#region Handling Save in application Close Event
		/// <summary>
		/// This method is to called from S9EditorApp CloseAllEditors followed by DataHandle.Commit().
		/// The rationale for this sequence stems from the need to save all
		/// Material Default Schemes, sometimes the first time a block is selected.  In this
		/// situation the display and save for the MaterialRated/MaterialUnit contols is never
		/// exercised, which means the defaults cannot be set on the scheme until the
		/// closing sequence.
		/// </summary>
		public static void ValidateMaterialDefaultSchemesWithSave(
			DataHandle dataHandle,
			BlockHandle blockHandle)
		{
			MaterialDefaultSchemeCollection schemeCollection
				= blockHandle.MaterialDefaultSchemeCollection; 
			// An already validated collection is left alone: no validation and no commit.
			if (schemeCollection.IsValidated)
				return;

			Guid appCatId = ApplicationCategoryIds.TrussMembers;

			// Takes the first truss-member consider group that has at least one material. Its ID
			// and its first material's EntityID feed validation. If no such group exists, both
			// values are Guid.Empty.
			var considerList = blockHandle.ConsiderGroupCollection
				.FirstOrDefault(cg => ((cg.ApplicationCategoryID == appCatId) && cg.MaterialList.Any()));

			var considerListId = (considerList == null) ? Guid.Empty : considerList.Id; 
			var materialId = (considerList == null) ? Guid.Empty : considerList.MaterialList.First().EntityID;

			// The handle is committed only when validation reports true.
			if (ValidateMaterialDefaultSchemes(schemeCollection, considerListId, materialId))
			{
				try
				{
					dataHandle.Commit();
				}
				catch (Exception)
				{
					// marking this exception explicitly as to be 'swallowed' as we 
					// want to continue the application's exit
					// do nothing
				}
			}
		}
		#endregion

		public static bool ValidateMaterialDefaultSchemes(
			MaterialDefaultSchemeCollection schemes,
			Guid considerListId,
			Guid materialId
		)
		{
			// Returns false for an already validated collection, which tells callers there is
			// nothing to commit.
			if (schemes.IsValidated)
				return false;

			// Only material subgroups whose usage is Dependent or Required contribute options.
			IEnumerable<EntityTypeSubGroup> subGroups = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetMaterialsGroup().SubGroups.Where(sg => sg.Usage == EntityTypeUsageCategory.Dependent || sg.Usage == EntityTypeUsageCategory.Required);
			// Maps each entity type ID to the union of its visible member option types, cast to
			// int. For example, a type listed in two subgroups with visible options {1,2} and
			// {2,3} ends up with {1,2,3}.
			var entityTypeOptions = new Dictionary<Guid, HashSet<int>>();
			foreach (var sg in subGroups)
			{
				foreach (EntityType et in sg.EntityTypes)
				{
					HashSet<int> o;
					if (!entityTypeOptions.TryGetValue(et.ID, out o))
					{
						o = new HashSet<int>();
						entityTypeOptions.Add(et.ID, o);
					}
					o.UnionWith(et.MemberOptions.Where(o2 => o2.Visible == true).Select(o3 => (Int32)o3.Type));
				}
			}

			// The validated scheme collection decides the result; this method only prepares its
			// inputs.
			return schemes.Validate(entityTypeOptions, considerListId, materialId);
		}

		#region Commit
		/// <summary>
		///  This method is intended to supply temporary save functionality to S9
		/// </summary>
		public List<BrokenRule> Commit()
		{
			// An empty list means the commit succeeded. A failure is caught and returned as a
			// single BrokenRule instead of being thrown.
			var brokenRules = new List<BrokenRule>();

			try
			{
				DataHandle.Commit();
			}
			catch (Exception e1)
			{
				var br = new BrokenRule(e1);
				brokenRules.Add(br);
			}

			return brokenRules;
		}		
		#endregion

		#region Clear
		/// <summary>
		/// Empties both cost map dictionaries and every entity cache.
		/// </summary>
		private void Clear(bool isReset)
		{
			_costEffectiveDateDictionaryLegacy.Clear();
			_effectiveDateDictionary.Clear();

			_accumulationSchemeCache.Clear();
			_aggregateMaterialCache.Clear();
			_applicationCategoryCache.Clear();
			_blockCache.Clear();
			_blockSubstitutionCategoryCache.Clear();
			_blockSubstitutionRuleCache.Clear();
			_organizationCache.Clear();
			_compositeConfigurationCache.Clear();
			_compositePropertyCache.Clear();
			_costConsumptionRuleCache.Clear();
			_costConsumptionSchemeCache.Clear();
			_costEffectiveDateCache.Clear();
			_facilityCache.Clear();
			_facilityCostingCache.Clear();
			_facilityPartCodeCache.Clear();
			_lengthConsumptionRuleCache.Clear();
			_lengthConsumptionSchemeCache.Clear();
			_manufacturerCache.Clear();
			_materialCategoryCache.Clear();
			_materialCategoryPropertyCache.Clear();
			_materialCostCache.Clear();
			_materialCostCategoryCache.Clear();
			_materialDefaultsSchemeCache.Clear();
			_materialPropertyCache.Clear();
			_quantityConsumptionRuleCache.Clear();
			_quantityConsumptionSchemeCache.Clear();
			_substitutionCategoryCache.Clear();
			_substitutionRuleCache.Clear();

			// On a reset, the material and consider list caches are refreshed instead of cleared.
			// On a full clear, they are cleared like the rest.
			if (isReset)
			{
				_materialCache.Refresh();
				_considerListCache.Refresh();
			}
			else
			{
				_materialCache.Clear();
				_considerListCache.Clear();
			}

		}
		#endregion

		/// <summary>
		/// Invalidation requires refetch of the entire graph from the database.
		/// </summary>
		public void Invalidate()
		{
			// Clears the caches first, then invalidates the handle, then takes the snapshot. This
			// order makes the recorded timestamp and flag reflect the handle after invalidation.
			Clear(false);
			DataHandle.Invalidate();
			UpdateModelMaterialsTimestamp();
		}

		/// <summary>
		/// Records the state that ResetModel compares against on the next check.
		/// </summary>
		public void UpdateModelMaterialsTimestamp()
		{
			_modelMaterialsTimestamp = DataHandle.HandleMaterialsTimestamp;
			_handleDataOutofDate = DataHandle.DataOutOfDate;
		}

		/// <summary>
		/// The handle's own reset check, scoped by lock zone and organization, is passed on as
		/// forceModelReset.
		/// </summary>
		public bool CheckForReset(
			MaterialSoftLock.LockingZone? lockZone,
			Guid lockOrgId)
		{
			return ResetModel(DataHandle.CheckForReset(lockZone, lockOrgId));
		}

		public bool CheckForReset()
		{
			return ResetModel( DataHandle.CheckForReset() );
		}

		/// <summary>
		/// A reset happens when there is no snapshot, when the handle forces one, when the stored
		/// timestamp differs from the handle's (CompareTo is not 0), or when the snapshot was out
		/// of date and the handle no longer is. For example, if the flag was true at the snapshot
		/// and the handle now reports false, the model resets. A reset runs Clear(true) and
		/// re-snapshots, and the method returns whether it reset.
		/// </summary>
		private bool ResetModel(bool forceModelReset)
		{
			bool mustReset = false;

			if (_modelMaterialsTimestamp.IsNull)
				mustReset = true;
			else
				mustReset = forceModelReset
					|| (_modelMaterialsTimestamp.CompareTo(DataHandle.HandleMaterialsTimestamp) != 0)
					|| (_handleDataOutofDate && !DataHandle.DataOutOfDate);

			if (mustReset)
			{
				Clear(true);
				UpdateModelMaterialsTimestamp();
			}

			return mustReset;
		}
	}
}
