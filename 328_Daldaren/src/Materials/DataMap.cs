/*
 * Keeps a cache of material Storage objects keyed by organization or facility Guid, with the root
 * organization's entry serving as the default and the fallback. Accessors first make sure the root
 * entry exists: CheckDefaultsInitialization calls InitDefaults, which builds the entry through
 * CreateDefaultMaterials when configuration reads from the database and uses a file-backed Storage
 * otherwise. They then look up the requested facility and fall back to root when it is absent.
 * Reads and writes of the dictionary happen under a lock on the dictionary itself, and because
 * Monitor locks are re-entrant, the nested locks taken by the init and refresh methods on one
 * thread do not deadlock. RefreshDefaults and ReInitializeDefaults rebuild the root entry and
 * reload dependent material lists when a reset is detected or forced, while the other methods read
 * stock lengths, part codes and manufacturers from the chosen Storage or the material API.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Utilities;
using Daldaren.Configuration;
using Daldaren.LocalizedStrings;
using Daldaren.SuiteHelpers;
using static Daldaren.SuiteHelpers.Facilities;
using LormeNix.Common;
using LormeNix.Utilities;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Common;
using LormeNix.Materials.API;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessModel;
using EngineeringProperties;
using LormeNix.Infrastructure.Entity.IO;
using LormeNix.Foundation.Utilities.Logging;
using DataModel = LormeNix.MaterialManagement.BusinessModel.DataModel;

namespace Daldaren.Materials
{
	public static class DataMap
	{
		/// <summary>
		/// Filled on the first read of DefaultManufacturer and never cleared in this class, so it
		/// keeps that first result even after a refresh rebuilds the facilities.
		/// </summary>
		private static MaterialManufacturer _defaultManufacturer;

		/// <summary>
		/// Maps a facility or organization Guid to its Storage and doubles as the lock object for
		/// every access; lookups assume the RootOrganization.Id entry is present.
		/// </summary>
		private static readonly Dictionary<Guid, Storage> _facility =
			new Dictionary<Guid, Storage>();

        /// <summary>
        /// Runs the root initialization before reading the static Storage.Manufacturers, so the
        /// result does not depend on any facility.
        /// </summary>
        public static Manufacturers Manufacturers
		{
			get
			{
				CheckDefaultsInitialization();
				return Storage.Manufacturers;
			}
		}

		[Obsolete("Replace with one of the GetConsiderLists() overloads")]
		public static ConsiderLists ConsiderLists
		{
			get { return GetFacility(RootOrganization.Id).ConsiderLists; }
		}

		[Obsolete("Replace with HangerSeries(IFacilityAccessor facilityAccessor)")]
		public static Dictionary<Guid, List<string>> HangerSeries
		{
			get { return GetFacility(RootOrganization.Id).HangerSeries; }
		}

		private static Dictionary<System.Guid, Storage> Facility
		{
			get { return _facility; }
		}

        /// <summary>
        /// Unknown ids silently resolve to the root entry: for a Guid that was never passed to
        /// Init, callers get root's Storage rather than an error or null.
        /// </summary>
        internal static Storage GetFacility(System.Guid facilityId)
        {
            CheckDefaultsInitialization();
            Storage storage;
            lock (_facility)
            {
                if (!_facility.TryGetValue(facilityId, out storage))
                {
                    storage = _facility[RootOrganization.Id];
                }
            }
            return storage;
        }

        /// <summary>
        /// The check and the InitDefaults call share one lock, so two threads cannot both see the
        /// root entry missing and build it twice.
        /// </summary>
        private static void CheckDefaultsInitialization()
        {
            lock (_facility)
            {
                if (!Facility.ContainsKey(RootOrganization.Id))
                {
                    InitDefaults();
                }
            }
        }

		[Obsolete("Replace with CostCategories(IFacilityAccessor facilityAccessor)")]
		public static CostCategories CostCategories
		{
			get { return GetFacility(RootOrganization.Id).CostCategories; }
		}

		public static Dictionary<Guid, List<string>> GetHangerSeries(
			IFacilityAccessor facilityAccessor)
		{
			return GetFacility(facilityAccessor.FacilityID).HangerSeries;
		}

		public static ConsiderLists GetConsiderLists(IFacilityAccessor facilityAcc)
		{
			return GetFacility(facilityAcc.FacilityID).ConsiderLists;
		}

		public static ConsiderLists GetConsiderLists(Guid facilityId)
		{
			return GetFacility(facilityId).ConsiderLists;
		}

		public static CostCategories GetCostCategories(IFacilityAccessor facilityAccessor)
		{
			return GetFacility(facilityAccessor.FacilityID).CostCategories;
		}

        /// <summary>
        /// Scans every cached facility in dictionary enumeration order and returns the first match,
        /// or null when no facility holds that id.
        /// </summary>
        internal static CostCategory FindCostCategory(Guid costCategoryId)
        {
            CheckDefaultsInitialization();
            CostCategory result = null;

            lock (_facility)
            {
                foreach (var storage in _facility.Values)
                {
                    result = storage.CostCategories.Find(costCategoryId);
                    if (result != null)
                        break;
                }
            }
            return result;
        }

		/// <summary>
		/// This walks the map under the lock. If nothing matches, it returns the root id
		/// and not an error.
		/// </summary>
		internal static Guid FindConsiderListFacilityId(Guid considerListId)
		{
			CheckDefaultsInitialization();
			// The lock's body is the whole outer foreach, so returning from inside the loop still
			// releases the lock.
			lock (_facility)
			foreach (var storage in Facility)
			{
				foreach (var considerList in storage.Value.ConsiderLists)
				{
					var lid = considerList.ID;
					if (lid.Equals(considerListId))
					{
						// On a match the dictionary key, which is the owning facility id, is
						// returned rather than the list id.
						lid = storage.Key;
						return lid;
					}
				}
			}
			return RootOrganization.Id;
		}

		/// <summary>
		/// Safe to call repeatedly because it only acts when the root entry is missing; the
		/// database path relies on CreateDefaultMaterials to write the entry itself.
		/// </summary>
		public static void InitDefaults()
		{
			try
			{
				lock (_facility)
				{
					if (!Facility.ContainsKey(RootOrganization.Id))
					{
						if (ConfigurationRouter.ReadFromDB)
						{
							CreateDefaultMaterials();
						}
						else
						{
							Facility[RootOrganization.Id] =
								new Storage(StorageType.File);
						}
					}
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public static void RefreshDefaults()
		{
			RefreshDefaults(false);
		}

        /// <summary>
        /// Does nothing unless configuration reads from the database, and rebuilds only when forced
        /// or when DataModel reports a reset.
        /// </summary>
        public static void RefreshDefaults(bool forceRefresh)
        {
            if (ConfigurationRouter.ReadFromDB)
            {
                try
                {
                    lock (_facility)
                    {
                        if (forceRefresh ||
                            DataModel.Instance.CheckForReset())
                        {
                            // The rebuild steps run under one lock; if CreateDefaultMaterials
                            // throws after the removal, the root entry stays absent and the next
                            // accessor call tries InitDefaults again.
                            EngineeringPropertiesFactory.Instance.RefreshSnapShot();

                            Facility.Remove(RootOrganization.Id);
                            CreateDefaultMaterials();
                            SuiteHelpers.Materials.ForceReloadAllProductsInInventory();

                            RefreshMaterials();
                            BitFieldEnum.Reset();
                        }
                    }
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

		/// <summary>
		/// Checks for a reset through MaterialApi's DataHandle, whereas RefreshDefaults checks
		/// through DataModel.
		/// </summary>
		public static void ReInitializeDefaults(bool forceReInitialize)
		{
			if (!ConfigurationRouter.ReadFromDB)
			{
				return;
			}

			// check the core for a reset (triggered by changes in the Materials Manager)
			bool reload = MaterialApi.Instance.DataHandle.CheckForReset();

			// A forced call without a reset skips the clearing and only refreshes the collections.
			if (forceReInitialize | reload)
			{
				// ensure the Arch block is cleared on a mat. manager refresh
				if (reload)
				{
					MaterialApi.Invalidate();
					lock (_facility)
					{
						// Clears every facility, not just root, so entries added by Init are gone
						// until Init is called for them again; the root built here is then removed
						// and rebuilt by RefreshDefaults(true).
						Facility.Clear();
						InitDefaults();
					}
				}

				// refresh material collections
				RefreshDefaults(true);
			}
		}

		private static void RefreshMaterials()
		{
			// refresh material lists
			NonDesignMaterialSelection.RefreshMaterials();
			DesignMaterialSelection.RefreshMaterials();
		}

		/// <summary>
		/// RegisterModel runs before the organization lookup, and a root organization that cannot
		/// be selected throws ArgumentOutOfRangeException.
		/// </summary>
		private static void CreateDefaultMaterials()
		{
			lock (_facility)
			{
				DataHandle dataHandle = MaterialApi.Instance.DataHandle;

				MaterialApi.Instance.RegisterModel();

				BusinessHandle businessHandle = null;
				FacilityHandle facilityHandle = null;
				BlockHandle blockHandle = null;

				if (!dataHandle.SelectOrganization(RootOrganization.Id, out businessHandle, out facilityHandle, out blockHandle))
				{
					throw new ArgumentOutOfRangeException("Root costing block not found.");
				}
                //If the organization handle does not have an enterprise facility, then search facilities that are in the same business or contained in sub business.
                if (facilityHandle == null)
                {                   
                    facilityHandle = FindFacility(dataHandle, businessHandle, blockHandle);

                    //If no facility matches the block, then take any facility of the business or its sub businesses.
                    if (facilityHandle == null)
                    {
                        facilityHandle = FindFacility(dataHandle, businessHandle);
                    }
                }
                
				// facilityHandle can still be null here when no business in the tree has any
				// facility, and the Storage is then built with null.
				Facility[RootOrganization.Id] = new Storage(dataHandle, facilityHandle, blockHandle);
			}
		}

        /// <summary>
        /// Searches depth-first in preorder and returns the first facility whose Block id equals
        /// the given block's id. Child businesses are found by scanning the whole
        /// BusinessCollection for a matching ParentID; for a business with children B then C, B's
        /// entire subtree is searched before C.
        /// </summary>
        private static FacilityHandle FindFacility(DataHandle dataHandle, BusinessHandle business, BlockHandle block)
        {
            // try see if this block has matched facilities
            FacilityHandle facility =
                business.FacilityCollection.FirstOrDefault(f => f.Block != null && f.Block.Id == block.Id);
            if (facility != null)
            {
                return facility;
            }
            
            // recursively iterate through child businesses
            foreach (BusinessHandle subBusiness in dataHandle.BusinessCollection.Where(b => b.ParentID == business.Id))
            {
                facility = FindFacility(dataHandle, subBusiness, block);
                if (facility != null)
                {
                    return facility;
                }
            }
            
            // nothing found yielded
            return null;
        }

        /// <summary>
        /// Uses the same depth-first walk as the block-matching overload but accepts the first
        /// facility of any business, starting with the given business itself.
        /// </summary>
        private static FacilityHandle FindFacility(DataHandle dataHandle, BusinessHandle business)
        {
            // try anything that we can, doesn't matter what...
            FacilityHandle facility = business.FacilityCollection.FirstOrDefault();
            if (facility != null)
            {
                return facility;
            }

            // recursively iterate through child businesses
            foreach (BusinessHandle subBusiness in dataHandle.BusinessCollection.Where(b => b.ParentID == business.Id))
            {
                facility = FindFacility(dataHandle, subBusiness);
                if (facility != null)
                {
                    return facility;
                }
            }

            // nothing found yielded
            return null;
        }

		/// <summary>
		/// The entry is keyed by Organization.Id, while the costing block is selected by
		/// FacilityID. Unlike the accessors, this method does not trigger root initialization.
		/// </summary>
		public static void Init(FacilityAccessor facilityAcc)
		{
			lock (_facility)
			{
				bool facilityExists = Facility.ContainsKey(facilityAcc.Organization.Id);

				if (!facilityExists)
				{
					if (ConfigurationRouter.ReadFromDB)
					{
						DataHandle dataHandle = MaterialApi.Instance.DataHandle;
						BusinessHandle businessHandle = null;
						FacilityHandle facilityHandle = null;
						BlockHandle blockHandle = null;

						if (!dataHandle.SelectOrganization(facilityAcc.FacilityID, out businessHandle, out facilityHandle, out blockHandle))
						{
							throw new ArgumentOutOfRangeException(
								String.Format("Costing block for facility {0} not found.",
								facilityAcc.FacilityName));
						}

						Facility[facilityAcc.Organization.Id] = new Storage(dataHandle, facilityHandle, blockHandle);
					}
					else
					{
						// In file mode this replaces the root entry with a new file Storage and
						// leaves the organization's own id unmapped, so GetFacility for it falls
						// back to root.
						Facility[RootOrganization.Id] = new Storage(StorageType.File);
					}
				}
				else
				{
					// For an already cached facility in database mode, it only re-validates that
					// the organization can still be selected and throws if not; the cached Storage
					// is kept unchanged.
					if (ConfigurationRouter.ReadFromDB)
					{
						BusinessHandle businessHandle = null;
						FacilityHandle facilityHandle = null;
						BlockHandle blockHandle = null;

						if (!MaterialApi.Instance.DataHandle.SelectOrganization(
							facilityAcc.FacilityID, out businessHandle, out facilityHandle, out blockHandle))
						{
							throw new ArgumentOutOfRangeException(
								String.Format("Costing block for facility {0} not found.",
								facilityAcc.FacilityName));
						}
					}
				}
			}
		}

        /// <summary>
        /// Compares against the localized short treatment names and returns the matching long name;
        /// the no-treatment text maps to itself and any other input, including null, is returned
        /// unchanged.
        /// </summary>
        public static string ConvertTreatmentToFullName(string treatment)
        {
            if (treatment == Strings.Text(Strings.ID.Treatment_Short_Incised))
            {
                return Strings.Text(Strings.ID.Treatment_Long_Incised);
            }
            if (treatment == Strings.Text(Strings.ID.Treatment_Short_PressureTreated))
            {
                return Strings.Text(Strings.ID.Treatment_Long_PressureTreated);
            }
            if (treatment == Strings.Text(Strings.ID.Treatment_Short_Treated))
            {
                return Strings.Text(Strings.ID.Treatment_Long_Treated);
            }
            if (treatment == Strings.Text(Strings.ID.Treatment_NoTreated))
            {
                return Strings.Text(Strings.ID.Treatment_NoTreated);
            }
            return treatment;
        }

		public static bool IsInInventory(
			IInventoryMaterial inventoryMaterial, IFacilityAccessor facilityAccessor)
		{
			return GetFacility(facilityAccessor.FacilityID).IsInInventory(inventoryMaterial);
		}

		/// <summary>
		/// Looks up the static Storage material set rather than a per-facility one.
		/// </summary>
		public static IInventoryMaterial GetInventoryMaterial(Guid id)
		{
			CheckDefaultsInitialization();
			return Storage.FindMaterial(id);
		}

		public static IInventoryMaterial GetInventoryMaterial(MaterialKey key)
		{
			CheckDefaultsInitialization();
			return Storage.FindMaterial(key.EntityID);
		}

		/// <summary>
		/// Unlike the other lookups, this does not trigger root initialization, and it returns
		/// Repository.UnknownManufacturer for ids it does not hold.
		/// </summary>
		internal static MaterialManufacturer GetManufacturer(Guid id)
		{
			return Storage.Manufacturers.Contains(id)
				? Storage.Manufacturers[id] : Repository.UnknownManufacturer;
		}

		/// <summary>
		/// The query is lazy and is re-evaluated on each enumeration; the is filter guarantees the
		/// as cast never yields null.
		/// </summary>
		public static IEnumerable<IInventoryMetalPlate> MetalPlates
		{
			get
			{
				return from m in Storage.AllMaterials where m is InventoryMetalPlate select
					m as IInventoryMetalPlate;
			}
		}

        [Obsolete("Replace with GetMaterialStockLengths(MM_Access.MaterialHandle materialHandle, ...)")]
        public static List<float> GetMaterialStockLengths(
			MaterialKey materialKey,
			IOrganization org, CostCategory costCategory = null, bool forCostingOnly = true, bool inStockOnly = true)
		{
			return GetMaterialStockLengths(
				MaterialApi.Definitions.FindMaterial(materialKey),
				org, costCategory, forCostingOnly, inStockOnly);
		}

		[Obsolete("GetMaterialStockLengths(MM_Access.MaterialHandle materialHandle, IFacilityAccessor facilityAccessor, CostCategory costCategory = null, bool forCostingOnly = true, bool inStockOnly = true)")]
		public static List<float> GetMaterialStockLengths(
			MaterialHandle materialHandle, IOrganization org, CostCategory costCategory = null,
			bool forCostingOnly = true, bool inStockOnly = true)
		{
			// Returns an empty list unless the facility's Storage type is File, so database-backed
			// facilities get no lengths from this method.
			if (GetFacility(org.Id).Type != StorageType.File)
			{
				return new List<float>();
			}

			var priceCategory = Costing.GetMaterialCostCategory(org, costCategory);

			var productCost = MaterialApi.Costs.GetProductCost(priceCategory, materialHandle);

			if (productCost == null)
			{
				return new List<float>();
			}

			// Entries must always be stocked lengths, and the two flags add further filters; the
			// query is composed lazily and only runs at ToList.
			var lengthCosts = productCost.LengthCostCollection.Where(c => c.IsStockedLength);

			if (forCostingOnly)
			{
				lengthCosts = lengthCosts.Where(c => c.IsUsedForCosting);
			}

			if (inStockOnly)
			{
				lengthCosts = lengthCosts.Where(c => c.IsStocked);
			}

			return lengthCosts.Select(c => c.StockLength).ToList();
		}

		public static List<float> GetMaterialStockLengths(
			MaterialHandle materialHandle, IFacilityAccessor facilityAccessor, CostCategory costCategory = null,
			bool forCostingOnly = true, bool inStockOnly = true)
		{
			if (GetFacility(facilityAccessor.FacilityID).Type != StorageType.File)
			{
				return new List<float>();
			}

			var priceCategory = Costing.GetMaterialCostCategory(facilityAccessor, costCategory);

			var productCost = MaterialApi.Costs.GetProductCost(priceCategory, materialHandle);

			if (productCost == null)
			{
				return new List<float>();
			}

			// Example with the default flags: an entry with length 8 that is used for costing and
			// in stock is kept, while one with length 10 that is used for costing but not in stock
			// is dropped, giving [8].
			var lengthCosts = productCost.LengthCostCollection.Where(c => c.IsStockedLength);

			if (forCostingOnly)
			{
				lengthCosts = lengthCosts.Where(c => c.IsUsedForCosting);
			}

			if (inStockOnly)
			{
				lengthCosts = lengthCosts.Where(c => c.IsStocked);
			}

			return lengthCosts.Select(c => c.StockLength).ToList();
		}

		/// <summary>
		/// Applies the same filters as GetMaterialStockLengths but returns the LengthCostHandle
		/// objects instead of only their lengths.
		/// </summary>
		public static List<LengthCostHandle> GetMaterialInStock(
            MaterialHandle materialHandle, IFacilityAccessor facilityAccessor, CostCategory costCategory = null,
			bool forCostingOnly = true, bool inStockOnly = true)
		{
			if (GetFacility(facilityAccessor.FacilityID).Type != StorageType.File)
			{
				return new List<LengthCostHandle>();
			}

			var priceCategory = Costing.GetMaterialCostCategory(facilityAccessor, costCategory);

			var productCost = MaterialApi.Costs.GetProductCost(priceCategory, materialHandle);

			if (productCost == null)
			{
				return new List<LengthCostHandle>();
			}

			var lengthCosts = productCost.LengthCostCollection.Where(c => c.IsStockedLength);

			if (forCostingOnly)
			{
				lengthCosts = lengthCosts.Where(c => c.IsUsedForCosting);
			}

			if (inStockOnly)
			{
				lengthCosts = lengthCosts.Where(c => c.IsStocked);
			}

			return lengthCosts.ToList();
		}

		public static string GetPartCodeForMaterial(
			Guid materialID, LormeNix.MaterialManagement.BusinessInterfaces.Usage materialUsage,
			IFacilityAccessor facilityAcc = null, float suiteStockLength = 0.0f)
		{
			return GetPartCodeForMaterial(materialID, materialUsage, facilityAcc, suiteStockLength);
		}

		/// <summary>
		/// Returns null when no accessor is given, when the facility is not file-backed, or when no
		/// part code matches.
		/// </summary>
		public static string GetPartCodeForMaterial(
			Guid materialID, StockLengthUsageTypes materialUsage,
			IFacilityAccessor facilityAcc = null, float suiteStockLength = 0.0f)
		{
			// The part code list is updated upon entry of Suite and when modified at the Materials Manager.
			if (facilityAcc != null)
			{
				if (GetFacility(facilityAcc.FacilityID).Type == StorageType.File)
				{
	                // if the material usage's custom length overlaps all other stock lengths then we have to do this
		            // not ideal but since we know what should get preference, it is simplest use case
			        if (suiteStockLength != 0.0f)
				    {
					    // The OrderBy key is false for system-level entries, and false sorts
					    // before true, so a system-level part code wins. With two exact matches on
					    // material, length and usage, the system-level one is returned.
					    var material = GetFacility(facilityAcc.FacilityID).PartCodes.
						    Where(pci =>
							    pci.MaterialId == materialID &&
							    pci.StockLength.Length == suiteStockLength &&
							    pci.StockLength.Usage == materialUsage).
							    OrderBy(im => im.IsSystemLevel == false);
				        if (material.Any())
					    {
						    return material.First().PartCodeValue.Text;
					    }
					}

				    // When there is no exact length match, any part code for the material is taken
				    // regardless of length or usage, again preferring system-level entries.
				    var materialCode = GetFacility(facilityAcc.FacilityID).PartCodes.Where(pcm => pcm.MaterialId == materialID).OrderBy(pcm => pcm.IsSystemLevel == false);
					if (materialCode.Any())
					{
						return materialCode.First().PartCodeValue.Text;
					}
				}
			}
			return null;
		}

		public static IInventoryUserDefinedRectangleMaterial BuildNewUserDefinedRectangleMaterialForWall(
			string guid, string materialName, float actualWidth, float actualDepth)
		{

			// Builds a material only when the entry assembly is named "UI" and the guid string
			// equals the fixed literal exactly, which is a case-sensitive comparison; every other
			// call returns null.
			if (Assembly.GetEntryAssembly().GetName().Name == "UI")
			{
				// UserDefinedRectangle on Wall
				if (guid == "A1B5B6B2-89F6-48ef-8DD5-D95EB299E402")
				{
					var applicationCategories = new MaterialApplicationCategoryCollection();
					applicationCategories.Add(MaterialApplicationCategory.WallMembers);
					applicationCategories.Add(MaterialApplicationCategory.WallMembers_Wall);

					// A fresh Guid is generated on each call, so repeated calls produce distinct
					// materials.
					return new InventoryUserDefinedRectangleMaterial(
						Guid.NewGuid(),
						materialName,
						actualWidth,
						actualDepth,
						DefaultManufacturer,
                        false,
						"", MaterialSource.LormeNixSource, true, new ProductTags(), false);
				}
			}

			return null;
		}

		/// <summary>
		/// Reading Manufacturers triggers root initialization. The first manufacturer named exactly
		/// "Non-Proprietary" is cached, otherwise the unknown manufacturer is.
		/// </summary>
		private static MaterialManufacturer DefaultManufacturer
		{
			get
			{
				if (_defaultManufacturer == null)
				{
					// first, try to find the non-proprietary manufacturer;
					// this should only be considered a best guess as it is possible the Materials Manager changes this
					foreach (MaterialManufacturer manufacturer in Manufacturers)
					{
						if (manufacturer.Name == "Non-Proprietary")
						{
							_defaultManufacturer = manufacturer;
							break;
						}
					}

					// fall back on any 
					if (_defaultManufacturer == null)
					{
						_defaultManufacturer = Repository.UnknownManufacturer;
					}
				}

				return _defaultManufacturer;
			}
		}
	}
}
