using LormeNix.ConnectionDesign.Interfaces;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.EntityTypes;
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Windows.Forms;
using LormeNix.Settings;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Data
{
    using EntityType = LormeNix.EntityTypes.EntityType;
	/// <summary>
	/// Data utility functions
	/// </summary>
	public static class DataUtilities
	{
		private static bool silentChecks = true;

		#region Public Methods
		/// <summary>
		/// Synchronizes Standard Connection and its list's to valid options.
		/// </summary>
		/// <param name="standardConnectionOptions">The Standard Connection (including its list's) to validate.</param>
		public static void SynchronizeStandardConnectionOptions(StandardConnectionOptions standardConnectionOptions)
		{
			if (standardConnectionOptions != null)
			{
				CheckStandardConnections(standardConnectionOptions, silentChecks);
			}
		}

		/// <summary>
		/// Synchronizes Connection Design Options and its list's to valid options.
		/// </summary>
		/// <param name="connectionDesignOptions">The Connection Design Options (including its list's) to validate.</param>
		public static void SynchronizeConnectionDesignOptions(ConnectionDesignOptions connectionDesignOptions)
		{
			if (connectionDesignOptions != null)
			{
				HangerDataManager xmlDatabase = HangerDataCache.GetHangerDataManager(HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.Unknown));
				if ((xmlDatabase != null) && (xmlDatabase.IsValidDatabase()))
				{
					List<Guid> productTypeIDs;
					List<int> productTypeIntIDs;
					List<string> productTypeNames;
					GetSortedProductTypes(xmlDatabase, out productTypeIDs, out productTypeIntIDs, out productTypeNames);

					List<string> connectorNames = null;
					List<string> connectorDescriptions = null;
					List<int> connectorHangerGroupIntIds;
					List<Guid> connectorIDs;
					GetAvailableConnectorList(ConnectionType.TimberToTimber, xmlDatabase, out connectorNames, out connectorDescriptions, out connectorIDs, out connectorHangerGroupIntIds);

					List<int> connectorHoldDownGroupIntIds;
					List<Guid> connectorHoldDownIDs;
					GetAvailableConnectorList(ConnectionType.TimberToConcrete, xmlDatabase, out connectorNames, out connectorDescriptions, out connectorHoldDownIDs, out connectorHoldDownGroupIntIds);

					SortAndSynchronizeProductTypeUsageCollection(connectionDesignOptions.IProductTypeUsageCollection as ProductTypeUsageCollection, productTypeIDs, productTypeIntIDs);
					SortAndSynchronizeFactoryFitProductCollection(connectionDesignOptions.IFactoryFitProductCollection as FactoryFitProductCollection,
																  productTypeIDs, productTypeIntIDs,
																  connectorHangerGroupIntIds, connectorIDs,
																  connectorHoldDownGroupIntIds, connectorHoldDownIDs);
				}
			}
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Set a flag to indicate whether or not to throw message boxes on any data problems.
		/// </summary>
		/// <param name="isSilent">true and no message box will be thrown on data issues; false otherwise.</param>
		public static void SetSilentDataChecksFlag(bool isSilent)
		{
			silentChecks = isSilent;
		}

		/// <summary>
		/// Determines if the given material id used for either hanger or hold down is compatible
		/// for the given connection type.
		/// </summary>
		/// <param name="materialId">The material connector id to check.</param>
		/// <param name="connectionType">The type of connection.</param>
		/// <param name="xmlDatabase">XML database containing hanger and fixing information.</param>
		/// <returns>true if materialId is a compatible material for connectionType; false otherwise.</returns>
		public static bool IsMaterialUsageCompatibleWithConnectionType(Guid materialId, ConnectionType connectionType, HangerDataManager xmlDatabase)
		{
			bool isCompatibleMaterialUsage = false;

			// An empty material id or a missing database means the material is not compatible.
			// Connection types other than timber to timber and timber to concrete are never
			// compatible.
			if ((materialId != Guid.Empty) && (xmlDatabase != null))
			{
				if ((connectionType == ConnectionType.TimberToTimber) || (connectionType == ConnectionType.TimberToConcrete))
				{
					List<Guid> availableMaterials = GetAvailableConnectorList(connectionType, xmlDatabase);
					if ((availableMaterials != null) && (availableMaterials.Contains(materialId)))
					{
						isCompatibleMaterialUsage = true;
					}
				}
			}

			return isCompatibleMaterialUsage;
		}

		/// <summary>
		/// Determines if the given hanger and fixing name are excluded for production.
		/// </summary>
		/// <param name="hangerName">The hanger name.</param>
		/// <param name="fixingName">The fixing name for the given hanger.</param>
		/// <param name="excludedMaterialIds">The list of material id to search for.</param>
		/// <param name="xmlDatabase">XML database containing hanger and fixing information.</param>
		/// <returns>true if hangerName and fixingName are found in any material id in excludedMaterialIds list; false otherwise.</returns>
		public static bool IsHangerExcluded(string hangerName, string fixingName, List<Guid> excludedMaterialIds, HangerDataManager xmlDatabase)
		{
			if ((xmlDatabase != null) && (excludedMaterialIds != null) && (excludedMaterialIds.Count > 0))
			{
				// Connector names in the material map have the form "hanger fixing", with a single
				// space between them. For example, "JH 10" and "N" give "JH 10 N". Both names must
				// be non-null, because Trim is called on them.
				string hangerAndFixingName = string.Format("{0} {1}", hangerName.Trim(), fixingName.Trim());
				// The default database and every supplier database found for its country are
				// searched. One match in any of them is enough.
				foreach (HangerDataManager hangerDataManager in GetXmlDatabaseList(xmlDatabase))
				{
					if (hangerDataManager.GetHangerMaterialMap() != null)
					{
						foreach (Guid materialId in excludedMaterialIds)
						{
							List<string> connectorNames = hangerDataManager.GetConnectorNamesFromMap(materialId);
							if ((connectorNames != null) && (connectorNames.Contains(hangerAndFixingName)))
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the list of available connector Ids based off the connection type (Timber-to-Timber or Timber-to-Concrete).
		/// </summary>
		/// <param name="connectionType">The type of connection.</param>
		/// <param name="xmlDatabase">XML database containing hanger and fixing information.</param>
		/// <returns>List of connector (hanger) Ids.</returns>
		public static List<Guid> GetAvailableConnectorList(ConnectionType connectionType, HangerDataManager xmlDatabase)
		{
			List<Guid> availableConnectorList = null;

			if (xmlDatabase != null)
			{
				if ((connectionType == ConnectionType.TimberToTimber) || (connectionType == ConnectionType.TimberToConcrete))
				{
					// For the two supported connection types the result is always a list, possibly
					// empty. Any other type, or a null database, gives null.
					availableConnectorList = new List<Guid>();

					List<Guid> guidList;
					List<string> nameList, descList;
					List<int> groupIdList;
					GetAvailableConnectorList(connectionType, xmlDatabase, out nameList, out descList, out guidList, out groupIdList);
					availableConnectorList.AddRange(guidList);
				}
			}

			return availableConnectorList;
		}

		/// <summary>
		/// Gets the list of names and descriptions for the available connector (hanger).
		/// </summary>
		/// <param name="connectionType">The type of connection.</param>
		/// <param name="xmlDatabase">XML database containing hanger and fixing information.</param>
		/// <param name="nameList">The list of available name(s) for the given connection type; default is an empty list.</param>
		/// <param name="descList">The list of available description(s) for the given connection type; default is an empty list.</param>
		/// <param name="groupIdList">The list of available hanger groups (ids for ProductType) for the given connection type; default is an empty list.</param>
		/// <param name="guidList">The list of available connector Ids for the given connection type; default is an empty list.</param>
		public static void GetAvailableConnectorList(ConnectionType connectionType, HangerDataManager xmlDatabase,
													 out List<string> nameList, out List<string> descList,
													 out List<Guid> guidList, out List<int> groupIdList)
		{
			nameList = new List<string>();
			descList = new List<string>();
			guidList = new List<Guid>();
			groupIdList = new List<int>();

			// The cache entry for each connection type is an ArrayList of five items in a fixed
			// order: country, connector ids, names, descriptions, group ids. The builder further
			// down must add them in this same order.
			ArrayList availabilityArrayList = (HangerDataCache.AvailabilityLists.Keys.Contains(connectionType)) ? HangerDataCache.AvailabilityLists[connectionType] as ArrayList : null;

			// The cache is used only when it holds all five items and was built for the same
			// country as this database. Otherwise the lists are rebuilt from the material list and
			// the cache entry is overwritten.
			if ((availabilityArrayList != null) && (availabilityArrayList.Count == 5) && ((MANAGED_CTRY_CODE)availabilityArrayList[0] == xmlDatabase.GetCountry()))
			{
				// The four cached lists are copied here, not shared, so callers can change what
				// they get back without changing the cache.
				guidList.AddRange((availabilityArrayList[1] as List<Guid>));
				nameList.AddRange((availabilityArrayList[2] as List<string>));
				descList.AddRange((availabilityArrayList[3] as List<string>));
				groupIdList.AddRange((availabilityArrayList[4] as List<int>));
			}
			else
			{
				List<int> connectorGroupIds = null;
				List<ConnectorUsage> connectorUsageList = null;
				// The usage and group id lists come back parallel to the material list, so the
				// same index reads all three for one material.
				List<IMaterial> connectorMaterialList = GetConnectorMaterialList(GetXmlDatabaseList(xmlDatabase), ref connectorUsageList, ref connectorGroupIds);
				if (connectorMaterialList != null)
				{
					if ((connectionType == ConnectionType.TimberToTimber) || (connectionType == ConnectionType.TimberToConcrete))
					{
						List<Guid> localGuidList = new List<Guid>();
						List<string> localNameList = new List<string>();
						List<string> localDescList = new List<string>();
						List<int> localGroupIdList = new List<int>();

						for (int index = 0; index < connectorMaterialList.Count; index++)
						{
							IMaterial connectorMaterial = connectorMaterialList[index];
							bool isGood = false;

							ConnectorUsage connectorUsage = connectorUsageList[index];
							int groupId = connectorGroupIds[index];
							// A connector usable as both hanger and hold down is offered for
							// either connection type. HangerOnly connectors are offered only for
							// timber to timber, and HoldDownOnly only for timber to concrete.
							if (connectorUsage == ConnectorUsage.Both)
							{
								isGood = true;
							}
							else if ((connectionType == ConnectionType.TimberToTimber) && (connectorUsage == ConnectorUsage.Hanger))
							{
								isGood = true;
							}
							else if ((connectionType == ConnectionType.TimberToConcrete) && (connectorUsage == ConnectorUsage.Holddown))
							{
								isGood = true;
							}

							if (isGood)
							{
								localNameList.Add(connectorMaterial.Name);
								localDescList.Add(connectorMaterial.Description ?? string.Empty);
								localGuidList.Add(connectorMaterial.Id);
								localGroupIdList.Add(groupId);
							}
						}

						nameList.AddRange(localNameList);
						// Names are sorted first. The other three lists are then rebuilt to match
						// the sorted names by looking each name up in the unsorted local lists.
						// When two connectors share a name, IndexOf finds the first one both
						// times, so both sorted entries get that first connector's description, id
						// and group.
						nameList.Sort();
						// This walks backwards and inserts at index 0, so the description, id and
						// group lists end up in the same ascending order as the sorted names.
						// Removing a name at the current index leaves the names still to visit
						// unchanged.
						for (int nameIndex = nameList.Count - 1; nameIndex >= 0; nameIndex--)
						{
							int localNameIndex = localNameList.IndexOf(nameList[nameIndex]);
							if ((0 <= localNameIndex) && (localNameIndex < localDescList.Count))
							{
								descList.Insert(0, localDescList[localNameIndex]);
								guidList.Insert(0, localGuidList[localNameIndex]);
								groupIdList.Insert(0, localGroupIdList[localNameIndex]);
							}
							else
							{
								nameList.RemoveAt(nameIndex);
							}
						}
					}
				}

				// The initial capacity of 3 is only a hint. The list grows to the five items the
				// cache check above expects.
				ArrayList availabilityList = new ArrayList(3);
				availabilityList.Add(xmlDatabase.GetCountry());
				availabilityList.Add(new List<Guid>(guidList));
				availabilityList.Add(new List<string>(nameList));
				availabilityList.Add(new List<string>(descList));
				availabilityList.Add(new List<int>(groupIdList));

				// Every call that misses the cache stores a new entry here, including when it
				// found no connectors, so empty results are cached as well.
				HangerDataCache.AvailabilityLists[connectionType] = availabilityList;
			}
		}

		/// <summary>
		/// Gets the valid hanger data manager for the given country and manufacturer combination.
		/// </summary>
		/// <param name="country">Country to search all available hanger xml assemblies for.</param>
		/// <param name="manufacturer">Manufacturer for desired hanger manager.</param>
		/// <returns>Valid hanger data manager or null if hanger data manager couldn't be determined.</returns>
		public static HangerDataManager GetValidHangerDataManager(MANAGED_CTRY_CODE country, string manufacturer)
		{
			HangerDataManager hangerDataManager = null;
			// If no data assembly is registered for this country, GetAssembly falls back to the
			// first available one. The IsCountryAvailable check then still decides whether that
			// assembly can serve the country.
			Assembly xmlDataAssembly = GetAssembly(country);
			if (xmlDataAssembly != null)
			{
				XmlDataAccess xmlDataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess(xmlDataAssembly);
				if ((xmlDataAccess != null) && (xmlDataAccess.IsCountryAvailable(country)))
				{
					// The manager comes from the cache keyed by region, country and manufacturer.
					// It is returned only if it reports a valid database, so callers get either a
					// valid manager or null.
					HangerDataManager localHangerManager = HangerDataCache.GetHangerDataManager(xmlDataAccess.GetRegion(), country, manufacturer, false);
					if ((localHangerManager != null) && (localHangerManager.IsValidDatabase()))
					{
						hangerDataManager = localHangerManager;
					}
				}
			}

			return hangerDataManager;
		}

		/// <summary>
		/// Gets the connector materials and material usages (Hanger, Hold Down, or Hanger and Hold Down).
		/// </summary>
		/// <param name="xmlDatabaseList">List of XML database containing timber to concrete and/or timber to timber.</param>
		/// <param name="connectorUsageList">The list of material usages for each material in given list.</param>
		/// <param name="hangerGroupNumIds">The list of hanger group (ProductType) ids for each material in given list.</param>
		/// <returns>List of connetor materials found in the given list of XML database.</returns>
		/// <remarks>The list will be in the same order as the materials.</remarks>
		public static List<IMaterial> GetConnectorMaterialList(List<HangerDataManager> xmlDatabaseList, ref List<ConnectorUsage> connectorUsageList, ref List<int> hangerGroupNumIds)
		{
			// The usage list is always reset, while the group id list is replaced only when
			// materials exist. When there are none, the group id list keeps whatever the caller
			// passed in.
			connectorUsageList = null;
			List<IMaterial> connectorMaterialList = null;
			ConnectorUsage connectionUsage = ConnectorUsage.None;
			IEnumerable<IMaterial> materialList = SuiteApiHelper.GetConnectorMaterials();
			// Count() runs through the enumerable once before the foreach below runs through it
			// again.
			int totalCount = materialList.Count();
			if (totalCount > 0)
			{
				connectorMaterialList = new List<IMaterial>(totalCount);
				connectorUsageList = new List<ConnectorUsage>(totalCount);
				hangerGroupNumIds = new List<int>(totalCount);

				foreach (IMaterial connectorMaterial in materialList)
				{
					// This skips a material that has already been added, so each material appears
					// once and the three output lists stay aligned index for index.
					if (!connectorMaterialList.Contains(connectorMaterial))
					{
						connectionUsage = GetConnectorUsageFromXmlDatabase(xmlDatabaseList, connectorMaterial.Id);
						// Materials that no database lists with a hanger or hold down usage are
						// left out altogether. No list gets an entry for them.
						if (connectionUsage != ConnectorUsage.None)
						{
							connectorMaterialList.Add(connectorMaterial);
							connectorUsageList.Add(connectionUsage);

							IConnector connector = connectorMaterial as IConnector;
							if ((connector != null) && (connector.ConnectorPieces != null) && (connector.ConnectorPieces.Count > 0))
							{
								// The first connector piece's hanger group decides the group of
								// the whole connector. Connectors with no pieces get group 0.
								hangerGroupNumIds.Add((int)(connector.ConnectorPieces[0] as ConnectorPiece).HangerGroup);
							}
							else
							{
								hangerGroupNumIds.Add(0);
							}
						}
					}
				}
			}

			if (connectorMaterialList == null)
			{
				connectorMaterialList = new List<IMaterial>();
			}

			if (connectorUsageList == null)
			{
				connectorUsageList = new List<ConnectorUsage>();
			}

			return connectorMaterialList;
		}
		#endregion

		#region ProductType methods

		/// <summary>
		/// Gets a list of hanger product types from the given xml database.
		/// </summary>
		/// <param name="xmlDatabase">XML database containing hanger and fixing information.</param>
		/// <param name="productTypeIDs">List of Hanger Product Type Ids (Interface GUID) in sorted order; default is an empty list.</param>
		/// <param name="productTypeIntIDs">List of Hanger Product Type Ids (Integer) in sorted order; default is an empty list.</param>
		/// <param name="productTypeNames">List of Hanger Product Type Names in sorted order; default is an empty list.</param>
		public static void GetSortedProductTypes(HangerDataManager xmlDatabase,
												 out List<Guid> productTypeIDs, out List<int> productTypeIntIDs, out List<string> productTypeNames)
		{
			productTypeIDs = new List<Guid>();
			productTypeIntIDs = new List<int>();
			productTypeNames = new List<string>();

			if (xmlDatabase != null)
			{
				List<HangerGroup> hangerGroups = xmlDatabase.GetGroupTypeList();
				if (hangerGroups != null)
				{
					// This sorts the groups using HangerGroup's own comparison. The three output
					// lists are filled in this order and stay parallel.
					hangerGroups.Sort();
					foreach (HangerGroup hangerGroup in hangerGroups)
					{
						// Groups without a description are skipped, so the id, number and name
						// lists all leave them out.
						if (!string.IsNullOrEmpty(hangerGroup.Description))
						{
							productTypeIDs.Add(hangerGroup.Id);
							productTypeIntIDs.Add(hangerGroup.NumID);
							productTypeNames.Add(hangerGroup.Description);
						}
					}
				}
			}
		}
		#endregion

		#region Entity (Data Usage and Defintion) methods
		/// <summary>
		/// Gets a list of entity types from LormeNix.
		/// </summary>
		/// <param name="sortedEntityTypeCollection">The collection of entity types that is sorted by entity type name; default is an empty EntityTypeCollection.</param>
		/// <param name="sortedEntityTypeNames">The list of entity type names that is sorted; default is an empty List of string.</param>
		public static void GetSortedEntityTypes(out EntityTypeCollection sortedEntityTypeCollection, out List<string> sortedEntityTypeNames)
		{
			sortedEntityTypeCollection = new EntityTypeCollection();
			sortedEntityTypeNames = new List<string>(LormeNix.EntityTypes.EntityTypeManager.GetInstance
				(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext)
				.GetDefinedEntityTypeNames());

			if (sortedEntityTypeNames != null)
			{
				// The defined types are copied into a separate list so that each one can be
				// removed once it is matched. That way a type is added only once even if its name
				// appears twice in the name list.
				List<EntityType> currentEntities = new List<EntityType>(LormeNix.EntityTypes.EntityTypeManager.GetInstance
					(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext)
					.GetDefinedEntityTypes());

				// The returned collection follows the sorted name order. A defined type whose name
				// is not in the name list never appears in it.
				sortedEntityTypeNames.Sort();
				foreach (string entityTypeName in sortedEntityTypeNames)
				{
					foreach (EntityType entityType in currentEntities)
					{
						if (entityType.Name == entityTypeName)
						{
							sortedEntityTypeCollection.Add(entityType);
							// Removing during the foreach is allowed only because the break right
							// after it stops the enumeration before it moves on.
							currentEntities.Remove(entityType);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts and synchronizes the FactoryFit Entity Type collection given a LormeNix list of entity types.
		/// </summary>
		/// <param name="factoryFitProductCollection">FactoryFitProductCollection to update.</param>
		/// <param name="productTypeIDs">The list of product type guids.</param>
		/// <param name="productTypeNumIDs">The list of product type integers.</param>
		public static void SortAndSynchronizeFactoryFitProductCollection(FactoryFitProductCollection factoryFitProductCollection, List<Guid> productTypeIDs, List<int> productTypeNumIDs)
		{
			SortAndSynchronizeFactoryFitProductCollection(factoryFitProductCollection, productTypeIDs, productTypeNumIDs, null, null, null, null);
		}

		/// <summary>
		/// Sorts and synchronizes the FactoryFit Entity Type collection given a LormeNix list of entity types.
		/// </summary>
		/// <param name="factoryFitProductCollection">FactoryFitProductCollection to update.</param>
		/// <param name="productTypeIDs">The list of product type guids.</param>
		/// <param name="productTypeNumIDs">The list of product type integers.</param>
		/// <param name="availableHangerGroupIntIdList">List of available hanger group ids (of type int).</param>
		/// <param name="availableHangerConnectorIDList">List of available hanger connecter ids (of type Guid).</param>
		/// <param name="availableHoldownGroupIntIdList">List of available hold down group ids (of type int).</param>
		/// <param name="availableHoldownConnectorIDList">List of available hold down connecter ids (of type Guid).</param>
		public static void SortAndSynchronizeFactoryFitProductCollection(FactoryFitProductCollection factoryFitProductCollection, List<Guid> productTypeIDs, List<int> productTypeNumIDs,
																		 List<int> availableHangerGroupIntIdList, List<Guid> availableHangerConnectorIDList, List<int> availableHoldownGroupIntIdList, List<Guid> availableHoldownConnectorIDList)
		{
			// Nothing happens when no product types are given. If the database had no described
			// groups, the saved collection is therefore left as it was.
			if ((factoryFitProductCollection != null) && (productTypeIDs != null) && (productTypeIDs.Count > 0))
			{
				List<string> sortedEntityTypeNames;
				EntityTypeCollection sortedEntityTypeCollection;
				GetSortedEntityTypes(out sortedEntityTypeCollection, out sortedEntityTypeNames);
				// Sorting comes first, because it also maps obsolete entity type ids to their
				// current ids. The sync steps after it would otherwise drop those entries as
				// undefined.
				SortEntityTypeDataCollections(factoryFitProductCollection, sortedEntityTypeCollection);

				// Products are synced before entity types, so every product in the rebuilt
				// collection gets the missing entity types added.
				SynchronizeFactoryFitProducts(factoryFitProductCollection, productTypeIDs, productTypeNumIDs);
				SynchronizeEntityTypes(factoryFitProductCollection, sortedEntityTypeCollection, availableHangerGroupIntIdList, availableHangerConnectorIDList, availableHoldownGroupIntIdList, availableHoldownConnectorIDList);
			}
		}

		/// <summary>
		/// Gets the factory fit product information for the give product type Id.
		/// </summary>
		/// <param name="productTypeId">The product type id to search for.</param>
		/// <param name="factoryFitProductCollection">The collection to search.</param>
		/// <returns>The factory fit product if product type id is found; null otherwise.</returns>
		public static FactoryFitProduct GetFactoryFitProduct(Guid productTypeId, FactoryFitProductCollection factoryFitProductCollection)
		{
			FactoryFitProduct factoryFitProduct = null;
			if ((productTypeId != Guid.Empty) && (factoryFitProductCollection != null) && (factoryFitProductCollection.Count > 0))
			{
				foreach (var factoryFitItem in factoryFitProductCollection)
				{
					if (factoryFitItem.ProductTypeID == productTypeId)
					{
						factoryFitProduct = factoryFitItem;
						break;
					}
				}
			}

			return factoryFitProduct;
		}

		/// <summary>
		/// Gets the factory fit entity type information for the give entity type Id.
		/// </summary>
		/// <param name="entityTypeId">The entity type id to search for.</param>
		/// <param name="factoryFitEntityTypeCollection">The collection to search.</param>
		/// <returns>The factory fit entity type if entity type id is found; null otherwise.</returns>
		public static FactoryFitEntityType GetFactoryFitEntityType(Guid entityTypeId, FactoryFitEntityTypeCollection factoryFitEntityTypeCollection)
		{
			FactoryFitEntityType factoryFitEntityType = null;
			if ((entityTypeId != Guid.Empty) && (factoryFitEntityTypeCollection != null) && (factoryFitEntityTypeCollection.Count > 0))
			{
				foreach (var factoryFitItem in factoryFitEntityTypeCollection)
				{
					if (factoryFitItem.EntityTypeID == entityTypeId)
					{
						factoryFitEntityType = factoryFitItem;
						break;
					}
				}
			}

			return factoryFitEntityType;
		}

		/// <summary>
		/// Sorts and synchronizes the Product Type usage collection given a LormeNix list of entity types.
		/// </summary>
		/// <param name="productTypeUsageCollection">ProductTypeUsageCollection to update.</param>
		/// <param name="productTypeIDs">The list of product type guids.</param>
		/// <param name="productTypeNumIDs">The list of product type integers.</param>
		public static void SortAndSynchronizeProductTypeUsageCollection(ProductTypeUsageCollection productTypeUsageCollection, List<Guid> productTypeIDs, List<int> productTypeNumIDs)
		{
			if ((productTypeUsageCollection != null) && (productTypeIDs != null) && (productTypeIDs.Count > 0))
			{
				List<string> sortedEntityTypeNames;
				EntityTypeCollection sortedEntityTypeCollection;
				GetSortedEntityTypes(out sortedEntityTypeCollection, out sortedEntityTypeNames);
				SortEntityTypeDataCollections(productTypeUsageCollection, sortedEntityTypeCollection);

				SynchronizeProductTypes(productTypeUsageCollection, productTypeIDs, productTypeNumIDs);
				SynchronizeEntityTypes(productTypeUsageCollection, sortedEntityTypeCollection);
			}
		}

		/// <summary>
		/// Gets the Entity Type usage information for the give product type Id.
		/// </summary>
		/// <param name="productTypeId">The product type id to search for.</param>
		/// <param name="productTypeUsageCollection">The collection to search.</param>
		/// <returns>The Entity Type usage if product type id is found; null otherwise.</returns>
		public static ProductTypeUsage GetProductUsage(Guid productTypeId, ProductTypeUsageCollection productTypeUsageCollection)
		{
			ProductTypeUsage productTypeUsage = null;
			if ((productTypeId != Guid.Empty) && (productTypeUsageCollection != null) && (productTypeUsageCollection.Count > 0))
			{
				foreach (var factoryFitItem in productTypeUsageCollection)
				{
					if (factoryFitItem.ProductTypeID == productTypeId)
					{
						productTypeUsage = factoryFitItem;
						break;
					}
				}
			}

			return productTypeUsage;
		}

		/// <summary>
		/// Gets the Entity Type usage information for the give entity type Id.
		/// </summary>
		/// <param name="entityTypeId">The entity type id to search for.</param>
		/// <param name="entityTypeUsageCollection">The collection to search.</param>
		/// <returns>The entity type usage if entity type id is found; null otherwise.</returns>
		public static EntityTypeUsage GetFactoryFitEntityType(Guid entityTypeId, EntityTypeUsageCollection entityTypeUsageCollection)
		{
			EntityTypeUsage factoryFitEntityType = null;
			if ((entityTypeId != Guid.Empty) && (entityTypeUsageCollection != null) && (entityTypeUsageCollection.Count > 0))
			{
				foreach (var entityTypeUsage in entityTypeUsageCollection)
				{
					if (entityTypeUsage.EntityTypeID == entityTypeId)
					{
						factoryFitEntityType = entityTypeUsage;
						break;
					}
				}
			}

			return factoryFitEntityType;
		}

		/// <summary>
		/// Sorts the hanger and hold down entity type collections of every factory fit product by the given sorted entity types.
		/// </summary>
		/// <param name="factoryFitProductCollection">The factory fit products to sort.</param>
		/// <param name="sortedEntityTypeCollection">The sorted collection of entity types.</param>
		public static void SortEntityTypeDataCollections(FactoryFitProductCollection factoryFitProductCollection, EntityTypeCollection sortedEntityTypeCollection)
		{
			// Sorting is skipped when there are no products.
			if ((sortedEntityTypeCollection != null) && (factoryFitProductCollection != null) && (factoryFitProductCollection.Count > 0))
			{
				foreach (FactoryFitProduct factoryFitProduct in factoryFitProductCollection)
				{
					SortEntityTypeDataCollection(factoryFitProduct.HangerFactoryFitEntityTypeCollection, sortedEntityTypeCollection);
					SortEntityTypeDataCollection(factoryFitProduct.HoldDownFactoryFitEntityTypeCollection, sortedEntityTypeCollection);
				}
			}
		}

		/// <summary>
		/// Sorts the hanger and hold down entity type usage collections of every product type usage by the given sorted entity types.
		/// </summary>
		/// <param name="productTypeUsageCollection">The product type usages to sort.</param>
		/// <param name="sortedEntityTypeCollection">The sorted collection of entity types.</param>
		public static void SortEntityTypeDataCollections(ProductTypeUsageCollection productTypeUsageCollection, EntityTypeCollection sortedEntityTypeCollection)
		{
			// Sorting is skipped when there are no product type usages.
			if ((sortedEntityTypeCollection != null) && (productTypeUsageCollection != null) && (productTypeUsageCollection.Count > 0))
			{
				foreach (ProductTypeUsage productTypeUsage in productTypeUsageCollection)
				{
					SortEntityTypeDataCollection(productTypeUsage.HangerEntityTypeUsageCollection, sortedEntityTypeCollection);
					SortEntityTypeDataCollection(productTypeUsage.HoldDownEntityTypeUsageCollection, sortedEntityTypeCollection);
				}
			}
		}

		/// <summary>
		/// Synchronizes the factory fit products to the given list of product types.
		/// </summary>
		/// <param name="factoryFitProductCollection">FactoryFitProductCollection to update.</param>
		/// <param name="productTypeIDs">The list of product type guids.</param>
		/// <param name="productTypeNumIDs">The list of product type integers.</param>
		public static void SynchronizeFactoryFitProducts(FactoryFitProductCollection factoryFitProductCollection, List<Guid> productTypeIDs, List<int> productTypeNumIDs)
		{
			if ((factoryFitProductCollection != null) && (productTypeIDs != null) && (productTypeNumIDs != null) && (productTypeIDs.Count == productTypeNumIDs.Count))
			{
				List<FactoryFitProduct> productsToRemove = new List<FactoryFitProduct>();
				// The products are copied out and the collection is cleared. The collection is
				// then rebuilt with exactly one entry per product type, in product type order.
				FactoryFitProductCollection currentProducts = new FactoryFitProductCollection();
				currentProducts.AddRange(factoryFitProductCollection);
				factoryFitProductCollection.Clear();

				// Update the product ids that only match by number, mark the unknown ones
				foreach (FactoryFitProduct product in currentProducts)
				{
					if (!productTypeIDs.Contains(product.ProductTypeID))
					{
						// A product whose guid is unknown but whose number still matches a group
						// takes that group's current guid, so its settings survive when a group's
						// guid changes.
						int numIdIndex = productTypeNumIDs.IndexOf(product.ProductTypeNumID);
						// The upper bound check can never fail after IndexOf. Only the check
						// against -1 matters here.
						if ((0 <= numIdIndex) && (numIdIndex < productTypeNumIDs.Count))
						{
							product.ProductTypeID = productTypeIDs[numIdIndex];
						}
						else
						{
							productsToRemove.Add(product);
						}
					}
				}

				if (productsToRemove.Count > 0)
				{
					foreach (FactoryFitProduct product in productsToRemove)
					{
						currentProducts.Remove(product);
					}
				}

				// Rebuild the collection in the product type order
				for (int index = 0; index < Math.Min(productTypeIDs.Count, productTypeNumIDs.Count); index++)
				{
					bool isAdded = false;
					if (currentProducts.Contains(productTypeIDs[index]))
					{
						FactoryFitProduct existingProduct = currentProducts.Find(x => x.ProductTypeID == productTypeIDs[index]);
						// The Contains check stops a product from being added twice when two old
						// products resolved to the same guid. Only the first one is kept; the
						// other is dropped and a later index adds a new entry instead.
						if ((existingProduct != null) && (!factoryFitProductCollection.Contains(existingProduct)))
						{
							factoryFitProductCollection.Add(existingProduct);
							isAdded = true;
						}
					}

					if (!isAdded)
					{
						// Product types with no saved settings get a new default entry, so the
						// result always has one entry for each product type.
						factoryFitProductCollection.Add(new FactoryFitProduct(productTypeIDs[index], productTypeNumIDs[index]));
					}
				}
			}
		}

		/// <summary>
		/// Synchronizes the product type usages to the given list of product types.
		/// </summary>
		/// <param name="productTypeUsageCollection">ProductTypeUsageCollection to update.</param>
		/// <param name="productTypeIDs">The list of product type guids.</param>
		/// <param name="productTypeNumIDs">The list of product type integers.</param>
		public static void SynchronizeProductTypes(ProductTypeUsageCollection productTypeUsageCollection, List<Guid> productTypeIDs, List<int> productTypeNumIDs)
		{
			if ((productTypeUsageCollection != null) && (productTypeIDs != null) && (productTypeNumIDs != null) && (productTypeIDs.Count == productTypeNumIDs.Count))
			{
				List<ProductTypeUsage> usagesToRemove = new List<ProductTypeUsage>();
				// This is the same rebuild as for factory fit products, applied to product type
				// usages: remap by number, drop unknowns, then rebuild in product type order.
				ProductTypeUsageCollection currentUsages = new ProductTypeUsageCollection();
				currentUsages.AddRange(productTypeUsageCollection);
				productTypeUsageCollection.Clear();

				// Update the product ids that only match by number, mark the unknown ones
				foreach (ProductTypeUsage usage in currentUsages)
				{
					if (!productTypeIDs.Contains(usage.ProductTypeID))
					{
						int numIdIndex = productTypeNumIDs.IndexOf(usage.ProductTypeNumID);
						if ((0 <= numIdIndex) && (numIdIndex < productTypeNumIDs.Count))
						{
							usage.ProductTypeID = productTypeIDs[numIdIndex];
						}
						else
						{
							usagesToRemove.Add(usage);
						}
					}
				}

				if (usagesToRemove.Count > 0)
				{
					foreach (ProductTypeUsage usage in usagesToRemove)
					{
						currentUsages.Remove(usage);
					}
				}

				// Rebuild the collection in the product type order
				for (int index = 0; index < Math.Min(productTypeIDs.Count, productTypeNumIDs.Count); index++)
				{
					bool isAdded = false;
					if (currentUsages.Contains(productTypeIDs[index]))
					{
						ProductTypeUsage existingUsage = currentUsages.Find(x => x.ProductTypeID == productTypeIDs[index]);
						if ((existingUsage != null) && (!productTypeUsageCollection.Contains(existingUsage)))
						{
							productTypeUsageCollection.Add(existingUsage);
							isAdded = true;
						}
					}

					if (!isAdded)
					{
						productTypeUsageCollection.Add(new ProductTypeUsage(productTypeIDs[index], productTypeNumIDs[index]));
					}
				}
			}
		}

		/// <summary>
		/// Synchronizes the entity types of every factory fit product to the given entity types
		/// and cleans up the excluded connectors.
		/// </summary>
		/// <param name="factoryFitProductCollection">FactoryFitProductCollection to update.</param>
		/// <param name="entityTypeCollection">The entity types to synchronize with; the defined entity types if null.</param>
		/// <param name="availableHangerGroupIntIdList">List of available hanger group ids (of type int).</param>
		/// <param name="availableHangerConnectorIDList">List of available hanger connecter ids (of type Guid).</param>
		/// <param name="availableHoldownGroupIntIdList">List of available hold down group ids (of type int).</param>
		/// <param name="availableHoldownConnectorIDList">List of available hold down connecter ids (of type Guid).</param>
		public static void SynchronizeEntityTypes(FactoryFitProductCollection factoryFitProductCollection, EntityTypeCollection entityTypeCollection,
												  List<int> availableHangerGroupIntIdList, List<Guid> availableHangerConnectorIDList, List<int> availableHoldownGroupIntIdList, List<Guid> availableHoldownConnectorIDList)
		{
			EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext);
			if (entityTypeCollection == null)
			{
				entityTypeCollection = entityTypeManager.GetDefinedEntityTypes();
			}

			if ((factoryFitProductCollection != null) && (entityTypeCollection != null))
			{
				// Remove entity types that are no longer defined
				List<FactoryFitEntityType> entityTypesToRemove = new List<FactoryFitEntityType>();
				// The removal list is shared between products, but it is cleared before each hold
				// down pass. The hanger pass of the next product then starts with the hold down
				// entries left from the previous product; removing those from a different
				// collection finds nothing.
				foreach (FactoryFitProduct factoryFitProduct in factoryFitProductCollection)
				{
					// Only the connectors whose hanger group number equals this product's number
					// are kept as valid exclusions. If the available lists are null or do not line
					// up, no connector is valid.
					List<Guid> hangerConnectorIDs = GetProductGroupConnectorIDs(factoryFitProduct.ProductTypeNumID, availableHangerGroupIntIdList, availableHangerConnectorIDList);
					foreach (FactoryFitEntityType hangerEntityType in factoryFitProduct.HangerFactoryFitEntityTypeCollection)
					{
						if (!entityTypeCollection.Contains(hangerEntityType.EntityTypeID))
						{
							entityTypesToRemove.Add(hangerEntityType);
						}
						else
						{
							SynchronizeExcludedConnectorList(hangerEntityType, hangerConnectorIDs);
						}
					}

					if (entityTypesToRemove.Count > 0)
					{
						foreach (FactoryFitEntityType entityTypeToRemove in entityTypesToRemove)
						{
							factoryFitProduct.HangerFactoryFitEntityTypeCollection.Remove(entityTypeToRemove);
						}
					}

					entityTypesToRemove.Clear();
					List<Guid> holdDownConnectorIDs = GetProductGroupConnectorIDs(factoryFitProduct.ProductTypeNumID, availableHoldownGroupIntIdList, availableHoldownConnectorIDList);
					foreach (FactoryFitEntityType holdDownEntityType in factoryFitProduct.HoldDownFactoryFitEntityTypeCollection)
					{
						if (!entityTypeCollection.Contains(holdDownEntityType.EntityTypeID))
						{
							entityTypesToRemove.Add(holdDownEntityType);
						}
						else
						{
							SynchronizeExcludedConnectorList(holdDownEntityType, holdDownConnectorIDs);
						}
					}

					if (entityTypesToRemove.Count > 0)
					{
						foreach (FactoryFitEntityType entityTypeToRemove in entityTypesToRemove)
						{
							factoryFitProduct.HoldDownFactoryFitEntityTypeCollection.Remove(entityTypeToRemove);
						}
					}
				}

				// Add the missing entity types
				foreach (EntityType entityType in entityTypeCollection)
				{
					List<EntityTypeProperty> excludedProperties = entityTypeManager.GetEntityTypeExcludedProperties(entityType.ID);
					// An entity type that lists FactoryFit among its excluded properties is never
					// added to factory fit products. Entries already present for it are not
					// removed here.
					if ((excludedProperties == null) || (excludedProperties.Count <= 0) || (!excludedProperties.Contains(EntityTypeProperty.FactoryFit)))
					{
						foreach (FactoryFitProduct factoryFitProduct in factoryFitProductCollection)
						{
							if (!factoryFitProduct.HangerFactoryFitEntityTypeCollection.Contains(entityType.ID))
							{
								factoryFitProduct.HangerFactoryFitEntityTypeCollection.Add(new FactoryFitEntityType(entityType.ID));
							}

							if (!factoryFitProduct.HoldDownFactoryFitEntityTypeCollection.Contains(entityType.ID))
							{
								factoryFitProduct.HoldDownFactoryFitEntityTypeCollection.Add(new FactoryFitEntityType(entityType.ID));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Keeps only the excluded connectors that are available for the product group of a selected entity type.
		/// </summary>
		/// <param name="factoryFitEntityType">The factory fit entity type to update.</param>
		/// <param name="groupConnectorIdList">The connector ids available for the product group.</param>
		private static void SynchronizeExcludedConnectorList(FactoryFitEntityType factoryFitEntityType, List<Guid> groupConnectorIdList)
		{
			if (factoryFitEntityType != null)
			{
				// An entity type that is not selected loses all its exclusions. A selected one
				// keeps only the exclusions that are still connectors of its group.
				if (factoryFitEntityType.IsSelected)
				{
					if ((factoryFitEntityType.ExcludedConnectors != null) && (factoryFitEntityType.ExcludedConnectors.Count > 0))
					{
						if (groupConnectorIdList != null)
						{
							// The loop walks backwards so that RemoveAt does not skip the item
							// after each one it removes.
							for (int index = factoryFitEntityType.ExcludedConnectors.Count - 1; index >= 0; index--)
							{
								if (!groupConnectorIdList.Contains(factoryFitEntityType.ExcludedConnectors[index]))
								{
									factoryFitEntityType.ExcludedConnectors.RemoveAt(index);
								}
							}
						}
						else
						{
							// This branch cannot run from the shown callers, because
							// GetProductGroupConnectorIDs always returns a list.
							factoryFitEntityType.ExcludedConnectors = null;
						}
					}
				}
				else if (factoryFitEntityType.ExcludedConnectors != null)
				{
					factoryFitEntityType.ExcludedConnectors = null;
				}
			}
		}

		/// <summary>
		/// Gets the connector ids that belong to the given product group.
		/// </summary>
		/// <param name="productGroupIntId">The product group id.</param>
		/// <param name="availableGroupIntIdList">List of available group ids, one for each connector.</param>
		/// <param name="availableConnectorIDList">List of available connector ids.</param>
		/// <returns>The connector ids of the product group; an empty list if there are none.</returns>
		private static List<Guid> GetProductGroupConnectorIDs(int productGroupIntId, List<int> availableGroupIntIdList, List<Guid> availableConnectorIDList)
		{
			List<Guid> groupConnectorIDs = new List<Guid>();
			// The group list and the connector list must have the same length, because entries are
			// matched by index. If they differ, no connector counts as belonging to the group.
			if ((availableGroupIntIdList != null) && (availableGroupIntIdList.Count > 0) &&
				(availableConnectorIDList != null) && (availableGroupIntIdList.Count == availableConnectorIDList.Count))
			{
				for (int index = 0; index < availableGroupIntIdList.Count; index++)
				{
					if (productGroupIntId == availableGroupIntIdList[index])
					{
						groupConnectorIDs.Add(availableConnectorIDList[index]);
					}
				}
			}

			return groupConnectorIDs;
		}

		/// <summary>
		/// Synchronizes the entity type usages of every product type usage to the given entity types.
		/// </summary>
		/// <param name="productTypeUsageCollection">ProductTypeUsageCollection to update.</param>
		/// <param name="entityTypeCollection">The entity types to synchronize with; the defined entity types if null.</param>
		public static void SynchronizeEntityTypes(ProductTypeUsageCollection productTypeUsageCollection, EntityTypeCollection entityTypeCollection)
		{
			if (entityTypeCollection == null)
			{
				entityTypeCollection = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext).GetDefinedEntityTypes();
			}

			if ((productTypeUsageCollection != null) && (entityTypeCollection != null))
			{
				// Remove entity types that are no longer defined
				List<EntityTypeUsage> usagesToRemove = new List<EntityTypeUsage>();
				foreach (ProductTypeUsage productTypeUsage in productTypeUsageCollection)
				{
					foreach (EntityTypeUsage hangerUsage in productTypeUsage.HangerEntityTypeUsageCollection)
					{
						if (!entityTypeCollection.Contains(hangerUsage.EntityTypeID))
						{
							usagesToRemove.Add(hangerUsage);
						}
					}

					if (usagesToRemove.Count > 0)
					{
						foreach (EntityTypeUsage usageToRemove in usagesToRemove)
						{
							productTypeUsage.HangerEntityTypeUsageCollection.Remove(usageToRemove);
						}
					}

					usagesToRemove.Clear();
					foreach (EntityTypeUsage holdDownUsage in productTypeUsage.HoldDownEntityTypeUsageCollection)
					{
						if (!entityTypeCollection.Contains(holdDownUsage.EntityTypeID))
						{
							usagesToRemove.Add(holdDownUsage);
						}
					}

					if (usagesToRemove.Count > 0)
					{
						foreach (EntityTypeUsage usageToRemove in usagesToRemove)
						{
							productTypeUsage.HoldDownEntityTypeUsageCollection.Remove(usageToRemove);
						}
					}
				}

				// Add the missing entity types
				foreach (EntityType entityType in entityTypeCollection)
				{
					foreach (ProductTypeUsage productTypeUsage in productTypeUsageCollection)
					{
						if (!productTypeUsage.HangerEntityTypeUsageCollection.Contains(entityType.ID))
						{
							productTypeUsage.HangerEntityTypeUsageCollection.Add(new EntityTypeUsage(entityType.ID));
						}

						if (!productTypeUsage.HoldDownEntityTypeUsageCollection.Contains(entityType.ID))
						{
							productTypeUsage.HoldDownEntityTypeUsageCollection.Add(new EntityTypeUsage(entityType.ID));
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts the entity type usages by the given sorted entity types, updating obsolete entity type ids.
		/// </summary>
		/// <param name="entityTypeUsageCollection">The entity type usages to sort.</param>
		/// <param name="sortedEntityTypeCollection">The sorted collection of entity types.</param>
		private static void SortEntityTypeDataCollection(EntityTypeUsageCollection entityTypeUsageCollection, EntityTypeCollection sortedEntityTypeCollection)
		{
			if ((sortedEntityTypeCollection != null) && (entityTypeUsageCollection != null) && (entityTypeUsageCollection.Count > 0))
			{
				// The usages are copied out and the collection is cleared. Only usages that match
				// a sorted entity type are added back, so anything that still does not match after
				// remapping is dropped.
				List<EntityTypeUsage> unsortedUsages = new List<EntityTypeUsage>(entityTypeUsageCollection);
				entityTypeUsageCollection.Clear();

				EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext);
				foreach (EntityTypeUsage usage in unsortedUsages)
				{
					if (!sortedEntityTypeCollection.Contains(usage.EntityTypeID))
					{
						// Ids of obsolete entity types are replaced with their current id when the
						// manager knows one. Otherwise the old id is kept, and the usage is then
						// dropped by the rebuild below.
						Guid currentEntityTypeId = entityTypeManager.FindCurrentEntityTypeID(usage.EntityTypeID);
						if (currentEntityTypeId != Guid.Empty)
						{
							usage.EntityTypeID = currentEntityTypeId;
						}
					}
				}

				foreach (EntityType entityType in sortedEntityTypeCollection)
				{
					foreach (EntityTypeUsage usage in unsortedUsages)
					{
						if (entityType.ID == usage.EntityTypeID)
						{
							entityTypeUsageCollection.Add(usage);
							// The break stops enumeration right after this removal. It also means
							// each entity type takes only one usage, so duplicate usages for the
							// same type are dropped.
							unsortedUsages.Remove(usage);
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sorts the factory fit entity types by the given sorted entity types, updating obsolete entity type ids.
		/// </summary>
		/// <param name="factoryFitEntityTypeCollection">The factory fit entity types to sort.</param>
		/// <param name="sortedEntityTypeCollection">The sorted collection of entity types.</param>
		private static void SortEntityTypeDataCollection(FactoryFitEntityTypeCollection factoryFitEntityTypeCollection, EntityTypeCollection sortedEntityTypeCollection)
		{
			if ((sortedEntityTypeCollection != null) && (factoryFitEntityTypeCollection != null) && (factoryFitEntityTypeCollection.Count > 0))
			{
				// This is the same remap-and-rebuild as for entity type usages. Factory fit
				// entries whose type cannot be matched are dropped here.
				List<FactoryFitEntityType> unsortedEntityTypes = new List<FactoryFitEntityType>(factoryFitEntityTypeCollection);
				factoryFitEntityTypeCollection.Clear();

				EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext);
				foreach (FactoryFitEntityType factoryFitEntityType in unsortedEntityTypes)
				{
					if (!sortedEntityTypeCollection.Contains(factoryFitEntityType.EntityTypeID))
					{
						Guid currentEntityTypeId = entityTypeManager.FindCurrentEntityTypeID(factoryFitEntityType.EntityTypeID);
						if (currentEntityTypeId != Guid.Empty)
						{
							factoryFitEntityType.EntityTypeID = currentEntityTypeId;
						}
					}
				}

				foreach (EntityType entityType in sortedEntityTypeCollection)
				{
					foreach (FactoryFitEntityType factoryFitEntityType in unsortedEntityTypes)
					{
						if (entityType.ID == factoryFitEntityType.EntityTypeID)
						{
							factoryFitEntityTypeCollection.Add(factoryFitEntityType);
							unsortedEntityTypes.Remove(factoryFitEntityType);
							break;
						}
					}
				}
			}
		}
		#endregion

		#region Synchronize Standard Connection Data

		/// <summary>
		/// Synchronizes LormeNix Standard Connection objects and user imported Standard Connection (in LormeNix Zip format) data 
		/// into Standard Connection Options.
		/// </summary>
		/// <param name="standardConnectionOptions">Standard Connection Options for the user.</param>
		/// <param name="lormeNixLoadingConditions">LormeNix Loading Condition data.</param>
		/// <param name="lormeNixConnectionConstructs">LormeNix Connection Construct data.</param>
		/// <param name="lormeNixStandardConnections">LormeNix Standard Connection data.</param>
		/// <param name="allowToRemove">true to remove user Standard Connection not in LormeNix; false otherwise.</param>
		public static void SynchronizeStandardConnectionOptionsToLormeNixData(StandardConnectionOptions standardConnectionOptions,
																		   LoadingConditionCollection lormeNixLoadingConditions,
																		   ConnectionConstructCollection lormeNixConnectionConstructs,
																		   StandardConnectionCollection lormeNixStandardConnections,
																		   bool allowToRemove)
		{
			if ((standardConnectionOptions != null) && (lormeNixLoadingConditions != null) && (lormeNixConnectionConstructs != null) && (lormeNixStandardConnections != null))
			{
				// The library data is checked silently first. It is then merged into the user's
				// options, and a user item counts as present when Equals says so.
				CheckStandardConnections(lormeNixLoadingConditions, lormeNixConnectionConstructs, lormeNixStandardConnections, true);

				// Loading conditions and constructs are synced before standard connections, which
				// refer to them by id.
				SyncFromLormeNixCollection<LoadingCondition>(lormeNixLoadingConditions, standardConnectionOptions.LoadingConditionCollection, allowToRemove);
				SyncFromLormeNixCollection<ConnectionConstruct>(lormeNixConnectionConstructs, standardConnectionOptions.ConnectionConstructCollection, allowToRemove);
				SyncFromLormeNixCollection<StandardConnection>(lormeNixStandardConnections, standardConnectionOptions.StandardConnectionCollection, allowToRemove);
			}
		}
		#endregion

		/// <summary>
		/// Gets the list of available timber group name/value map.
		/// </summary>
		/// <returns>Dictionary structure of available timber group name and values.</returns>
		/// <remarks>Intense filtering should happen before calling this method. (i.e. Filter by Group Name or
		/// anything that will eliminate a large list of available timber groups).
		/// By default only the HDWOOD and Optional groups are available.
		/// If the UK Connection configuration is selected, returns the Timber Group map for the country settings and
		/// adds the HDWOOD and OPTIONAL to the list.</remarks>
		public static Dictionary<string, int> GetAvailableTimberGroupNameValueMap()
		{
			Dictionary<string, int> availableTimberNameValues = new Dictionary<string, int>();
			if (SuiteApiHelper.CanAccessMaterials)
			{
				MANAGED_CTRY_CODE currentCountry = HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.Unknown);
				availableTimberNameValues = HangerDataCache.GetTimberGroupNameValueMap
					(SuiteApiHelper.GetMaterials(MATERIAL_TYPE.MATTYPE_TIMBER), currentCountry);
				// In the UK region, the HDWood and Optional names are added with value 0. Add
				// throws if the map already has either name.
				if (HangerDataCache.GetRegion(currentCountry) == LormeNixRegion.EA)
				{
					// Hacked for UK
					availableTimberNameValues.Add(DataMaterialType.HDWood.ToString(), 0);
					availableTimberNameValues.Add(DataMaterialType.Optional.ToString(), 0);
				}
			}

			return availableTimberNameValues;
		}

		/// <summary>
		/// Gets the connector list by connection type (or side by side interface) by consideration list id.
		/// </summary>
		/// <param name="considerListId">Consider List Id.</param>
		/// <param name="country">Country code to get the available connector consider lists.</param>
		/// <param name="connectionType">Connection type (or side by side interface type).</param>
		/// <returns>Hanger list if Consider List id (or connection type) is available; null otherwise.</returns>
		public static IConsiderList GetConnectorConsiderList(Guid considerListId, MANAGED_CTRY_CODE country, ConnectionType connectionType, Guid facilityId)
		{
			IConsiderList connectorConsiderList = null;

			if (considerListId != Guid.Empty)
			{
				List<IConsiderList> sideBySideHangerLists = GetConnectorConsiderLists(country, connectionType, facilityId);
				// This throws if SuiteApiHelper returns null, because GetConnectorConsiderLists
				// calls ToList on the result.
				foreach (IConsiderList list in sideBySideHangerLists)
				{
					if (considerListId == list.Id)
					{
						connectorConsiderList = list;
						break;
					}
				}
			}

			return connectorConsiderList;
		}

		/// <summary>
		/// Gets the available list of Connector (to be used in Side By Side interaface) Consider Lists
		/// based off the connection type (timer to timber or timber to concrete).
		/// </summary>
		/// <param name="connectionType">Connection Type (timer to timber or timber to concrete)</param>
		/// <param name="facilityId">The Id of the Facility to filter by.</param>
		/// <returns>List of available Connector Consider Lists based off connection type.</returns>
		public static List<IConsiderList> GetConnectorConsiderLists(ConnectionType connectionType, Guid facilityId)
		{
			return GetConnectorConsiderLists(HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.Unknown), connectionType, facilityId);
		}

		/// <summary>
		/// Gets the available list of Connector (to be used in Side By Side interaface) Consider Lists
		/// based off the connection type (timber to timber or timber to concrete).
		/// </summary>
		/// <param name="country">Country code.</param>
		/// <param name="connectionType">Connection Type (timber to timber or timber to concrete)</param>
		/// <param name="facilityId">The Id of the Facility to filter by.</param>
		/// <returns>List of available Connector Consider Lists based off connection type.</returns>
		/// <remarks>Return back all consider lists for the APPCAT and FacilityId.</remarks>
		public static List<IConsiderList> GetConnectorConsiderLists(MANAGED_CTRY_CODE country, ConnectionType connectionType, Guid facilityId)
		{
			return SuiteApiHelper.GetConsiderLists(GetConsiderListApplicationCategory(country, connectionType), facilityId).ToList();
		}

		/// <summary>
		/// Gets the Consider List application category based on the connection type.
		/// </summary>
		/// <param name="country">Country code.</param>
		/// <param name="connectionType">Connection type.</param>
		/// <returns>The application category used to get consider lists.</returns>
		public static ApplicationCategoryEnum GetConsiderListApplicationCategory(MANAGED_CTRY_CODE country, ConnectionType connectionType)
		{
			// default to use LD_HANGER_SEL for HangerDialog
			ApplicationCategoryEnum appCat = ApplicationCategoryEnum.Hangers;

			XmlDataAccess xmlDataAccess = HangerDataCache.GetXmlDataAccess(country);
			if (xmlDataAccess != null)
			{
				ApplicationCategoryEnum localAppCat = xmlDataAccess.GetConsiderListApplicationCategory(connectionType);
				// Undetermined from the data access falls back to the Hangers category. So does a
				// country with no data access.
				if (localAppCat != ApplicationCategoryEnum.Undetermined)
				{
					appCat = localAppCat;
				}
			}

			return appCat;
		}

		/// <summary>
		/// Gets the country code from the current configured settings,
		/// if configured for symphony - return UK.
		/// </summary>
		/// <param name="lormenixRegion">The LormeNix Region to match against the country.</param>
		/// <remarks>Hardcode for UK, we should have this in the registry.</remarks>
		public static MANAGED_CTRY_CODE GetCountryCodeFromCurrentConfiguration(LormeNixRegion lormenixRegion)
		{
			MANAGED_CTRY_CODE country = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
			switch (LormeNix.Settings.ApplicationConfiguration.CurrentConfiguration)
			{
				case LormeNix.Settings.Configuration.Symphony:
					country = MANAGED_CTRY_CODE.UnitedKingdom;
					break;
				case LormeNix.Settings.Configuration.Canada:
					country = MANAGED_CTRY_CODE.MANAGED_CTRY_CODE_CANADA;
					break;
				case LormeNix.Settings.Configuration.Mexico:
					country = MANAGED_CTRY_CODE.Mexico;
					break;
				case LormeNix.Settings.Configuration.Germany:
					country = MANAGED_CTRY_CODE.CTRY_GER;
					break;
				// CanadaBlue maps to the United Kingdom, the same as Symphony.
				case LormeNix.Settings.Configuration.CanadaBlue:
					country = MANAGED_CTRY_CODE.UnitedKingdom;
					break;
				case LormeNix.Settings.Configuration.China:
					country = MANAGED_CTRY_CODE.China_SI;
					break;
				default:
					//Development and USA.
					country = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
					break;
			}

			// For NotSet and USA the configured country is returned as it is. For any other region
			// it is reset to NotSet unless that region's data lists it among its countries.
			switch (lormenixRegion)
			{
				case LormeNixRegion.Unknown:
				case LormeNixRegion.NA:
					break;
				default:
					XmlDataAccess xmlDataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess(lormenixRegion);
					if (xmlDataAccess != null)
					{
						List<MANAGED_CTRY_CODE> idList = xmlDataAccess.GetAvailableCountries();
						if ((idList == null) || !idList.Contains(country))
						{
							country = MANAGED_CTRY_CODE.CTRY_UNKNOWN;
						}
					}
					break;
			}
			return country;
		}

		/// <summary>
		/// Determines if the current settings are set to trace mode.
		/// </summary>
		/// <returns>true if in TRACE mode; false if in RETAIL mode.</returns>
		public static bool IsTraceMode()
		{
			return ApplicationSettings.IsSystemTrace;
		}

		public static bool AreReactionListsSame(List<HangerFixingReaction> reactionList1, List<HangerFixingReaction> reactionList2)
		{
			bool areSame = true;
			// Two references to the same list, including both being null, count as the same.
			// Exactly one null counts as different. Otherwise the lists are compared in order,
			// item by item, with DataEquals.
			if (reactionList1 != reactionList2)
			{
				if ((reactionList1 != null) && (reactionList2 != null))
				{
					if (reactionList1.Count != reactionList2.Count)
					{
						areSame = false;
					}
					else
					{
						int count = reactionList1.Count;
						for (int index = 0; index < count; index++)
						{
							if (!reactionList1[index].DataEquals(reactionList2[index]))
							{
								areSame = false;
								break;
							}
						}
					}
				}
				else
				{
					areSame = false;
				}
			}

			return areSame;
		}
		/// <summary>
		/// Gets the list of available connector list based off the connection type and the connector ids is found in the given materials names.
		/// </summary>
		/// <param name="materialId">The material connector id to search for.</param>
		/// <param name="region">The region.</param>
		/// <param name="country">Country code to get the available connector consider lists.</param>
		/// <param name="manufacturer">Manufacturer for hangers.</param>
		/// <returns>The connector usage for the given material connector id.</returns>
		public static ConnectorUsage GetConnectorUsageFromXmlDatabase(Guid materialId, LormeNixRegion region, MANAGED_CTRY_CODE country, string manufacturer)
		{
			// The material is looked up in the default database for the region, country and
			// manufacturer, and then in each supplier database.
			return GetConnectorUsageFromXmlDatabase(
				GetXmlDatabaseList(HangerDataCache.GetHangerDataManager(region, country, manufacturer)), materialId);
		}

		/// <summary>
		/// Determines if the given material type is allowed to be used in standard connections.
		/// </summary>
		/// <param name="materialType">The material type.</param>
		/// <returns>true is allowed to be used for standard connections; false otherwise.</returns>
		public static bool IsAllowedForStandardConnections(DataMaterialType materialType)
		{
			bool isGood = false;
			switch (materialType)
			{
				case DataMaterialType.Timber:
				case DataMaterialType.Optional:
				case DataMaterialType.Steel:
				case DataMaterialType.HDWood:
				case DataMaterialType.Custom:
					isGood = true;
					break;
				default:
					isGood = false;
					break;
			}

			return isGood;
		}

		/// <summary>
		/// Gets the list of available DataMaterialType that can be used for standard connections.
		/// </summary>
		/// <returns>List of valid DataMaterialType for standard connections.</returns>
		public static List<DataMaterialType> GetAvailableStandardConnectionDataMaterialTypeFlags()
		{
			List<DataMaterialType> dataMaterialList = new List<DataMaterialType>();
			// Enum.GetValues returns each value of every member, so two members with the same
			// value show up twice. The Contains check keeps one.
			foreach (DataMaterialType dataType in Enum.GetValues(typeof(DataMaterialType)))
			{
				if ((IsAllowedForStandardConnections(dataType)) && (!dataMaterialList.Contains(dataType)))
				{
					dataMaterialList.Add(dataType);
				}
			}

			return dataMaterialList;
		}

		/// <summary>
		/// Determines if editing standard connections from the SelectStandardConnectionsView (scoped to for a given country) is allowed.
		/// </summary>
		/// <param name="country">The country to check for.</param>
		/// <returns>true if can edit is allowed; false otherwise.</returns>
		/// <remarks>Defaults to true if connection can't be found or is not set or overriden by the desrived country.</remarks>
		public static bool GetAllowStandardConnectionSelectionEdits(MANAGED_CTRY_CODE country)
		{
			// Editing is allowed when the country is NotSet or has no data access. Only the
			// country's data can turn it off.
			bool allowEdits = true;
			if (country != MANAGED_CTRY_CODE.CTRY_UNKNOWN)
			{
				XmlDataAccess xmlDataAccess = HangerDataCache.GetXmlDataAccess(country);
				if (xmlDataAccess != null)
				{
					allowEdits = xmlDataAccess.GetAllowStandardConnectionSelectionEdits();
				}
			}

			return allowEdits;
		}
		#region Private Methods
		/// <summary>
		/// Gets the connection usage for the given connecter name in the given xml database.
		/// </summary>
		/// <param name="database">XML database to search in.</param>
		/// <param name="connectorName">Connector (hanger) name.</param>
		/// <param name="materialID">Material for the given connector name.</param>
		/// <returns>The usage type (None, Hanger Only, Hold Down Only, Hanger and Hold Down) for the given connecter name.</returns>
		private static ConnectorUsage GetConnectorUsage(HangerDataManager database, string connectorName, Guid materialID)
		{
			ConnectorUsage settingType = ConnectorUsage.None;
			if ((materialID != Guid.Empty) && (!string.IsNullOrEmpty(connectorName)))
			{
				// The last space-separated word is taken as the fixing and the rest as the hanger.
				// For example, "JH 10 N" gives hanger "JH 10" and fixing "N". A name without a
				// space has no fixing and gets NotSet.
				string[] items = connectorName.Split(' ');

				if (items.Length >= 2)
				{
					string fixing = items[items.Length - 1];
					// Replace removes every " fixing" substring, not only the last one. A hanger
					// name that contains the same text as the fixing is changed too.
					string mainHanger = connectorName.Replace(" " + fixing, "");

					if (items.Length >= 2)
					{
						Guid fixingId = database.GetFixingId(mainHanger, fixing);
						if (fixingId != Guid.Empty)
						{
							HangerFixing hangerFixing = database.FindHangerFixingRecord(fixingId);
							if (hangerFixing != null)
							{
								// A fixing record is found but carries no usage flags and no
								// Hanger or HoldDown value, so it defaults to both uses.
								settingType = ConnectorUsage.Both;
								// When flags are set they decide the usage and the Hanger and
								// HoldDown booleans are ignored. A flag value with neither a
								// hanger nor a hold down bit gives NotSet.
								if (hangerFixing.ConnectionTypeUsage != ConnectionTypeUsage.None)
								{
									settingType = ConnectorUsage.None;

									if ((hangerFixing.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.Hanger)) || (hangerFixing.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.HangerSpecial)))
									{
										settingType = ConnectorUsage.Hanger;
									}

									if ((hangerFixing.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.HoldDown)) || (hangerFixing.ConnectionTypeUsage.HasFlag(ConnectionTypeUsage.HoldDownSpecial)))
									{
										settingType = (settingType == ConnectorUsage.Hanger) ? ConnectorUsage.Both : ConnectorUsage.Holddown;
									}
								}
								else if ((hangerFixing.Hanger) && (hangerFixing.HoldDown))
								{
									settingType = ConnectorUsage.Both;
								}
								else if (hangerFixing.Hanger)
								{
									settingType = ConnectorUsage.Hanger;
								}
								else if (hangerFixing.HoldDown)
								{
									settingType = ConnectorUsage.Holddown;
								}
							}
						}
					}
				}
			}

			return settingType;
		}

		/// <summary>
		/// Gets a valid xml data assembly for the given country code.
		/// </summary>
		/// <param name="country">The country to get xml data assembly for.</param>
		/// <returns>The xml data assembly for the given country code.</returns>
		private static Assembly GetAssembly(MANAGED_CTRY_CODE country)
		{
			Assembly assembly = HangerDataCache.GetXmlDataAssembly(country);
			if (assembly == null)
			{
				assembly = HangerDataCache.GetFirstAvailableXmlDataAssembly();
			}

			return assembly;
		}

		/// <summary>
		/// Gets the list of xml databases for the selected country settings.
		/// </summary>
		/// <param name="defaultXmlDatabase">XML database containing startup hanger and fixing information.</param>
		/// <returns>List of xml databases for the selected country settings.</returns>
		private static List<HangerDataManager> GetXmlDatabaseList(HangerDataManager defaultXmlDatabase)
		{
			List<HangerDataManager> xmlDatabaseList = new List<HangerDataManager>();
			if (defaultXmlDatabase != null)
			{
				xmlDatabaseList.Add(defaultXmlDatabase);

				// Get the material map for default database
				MANAGED_CTRY_CODE country = defaultXmlDatabase.GetCountry();
				string defaultManufacturerId = defaultXmlDatabase.GetManufacturer();
				HangerMaterialMap map = defaultXmlDatabase.GetHangerMaterialMap();
				if (map != null)
				{
					// This adds to the list returned from the map, so any list the map keeps is
					// changed too. Manufacturers found from the region's data file names are added
					// after the suppliers the map lists.
					List<string> suppliers = map[HangerMaterialMap.MapID.Suppliers].GetStringIdList();
					LormeNixRegion region = HangerDataCache.GetRegion(country);
					if (region != LormeNixRegion.Unknown)
					{
						XmlDataAccess xmlDataAccess = HangerDataCache.GetXmlDataAssemblyDataAccess(region);
						// This throws if the region has no data access.
						foreach (string supplier in xmlDataAccess.GetAvailableManufacturersFromXmlFileNames())
						{
							if (!suppliers.Contains(supplier))
							{
								suppliers.Add(supplier);
							}
						}
					}

					for (int index = 0; index < suppliers.Count; index++)
					{
						HangerDataManager suppMan = GetValidHangerDataManager(country, suppliers[index]);
						// The default manufacturer is skipped here because it is already the first
						// database in the list. Its order decides which database gets the first
						// say on usage and exclusion.
						if ((suppMan != null) && (suppMan.IsValidDatabase()) && (suppMan.GetManufacturer() != defaultManufacturerId) && (!xmlDatabaseList.Contains(suppMan)))
						{
							xmlDatabaseList.Add(suppMan);
						}
					}
				}
			}

			return xmlDatabaseList;
		}

		/// <summary>
		/// The first database whose connector names give a usage other than NotSet decides the
		/// result. So the default database wins over supplier databases.
		/// </summary>
		private static ConnectorUsage GetConnectorUsageFromXmlDatabase(List<HangerDataManager> xmlDatabaseList, Guid materialID)
		{
			ConnectorUsage localConnectorUsage = ConnectorUsage.None;
			if (xmlDatabaseList != null)
			{
				foreach (HangerDataManager localXmlDatabase in xmlDatabaseList)
				{
					List<string> connectorNames = localXmlDatabase.GetConnectorNamesFromMap(materialID);
					if ((connectorNames != null) && (connectorNames.Count > 0))
					{
						foreach (string connectorName in connectorNames)
						{
							localConnectorUsage = GetConnectorUsage(localXmlDatabase, connectorName, materialID);
							if (localConnectorUsage != ConnectorUsage.None)
							{
								break;
							}
						}
					}

					if (localConnectorUsage != ConnectorUsage.None)
					{
						break;
					}
				}
			}

			return localConnectorUsage;
		}
		#endregion

		#region SN methods
		/// <summary>
		/// Check if the loading conditions, connection constructs and standard connections are synchronized.
		/// </summary>
		/// <param name="standardConnectionOptions">The standard connection options to check.</param>
		/// <param name="isSilent">true to sync silently; false otherwise.</param>
		/// <remarks>Clear and remove any invalid standard connections if the referenced entires don't exist</remarks>
		private static void CheckStandardConnections(StandardConnectionOptions standardConnectionOptions, bool isSilent)
		{
			if (standardConnectionOptions != null)
			{
				LoadingConditionCollection loadingConditions = standardConnectionOptions.LoadingConditionCollection;
				ConnectionConstructCollection connectionConstructs = standardConnectionOptions.ConnectionConstructCollection;
				StandardConnectionCollection standardConnections = standardConnectionOptions.StandardConnectionCollection;

				CheckStandardConnections(loadingConditions, connectionConstructs, standardConnections, isSilent);
				// Sorting happens after the check, so constructs that the check removed are not
				// sorted.
				SortEntityTypeCollection(connectionConstructs);
			}
		}

		/// <summary>
		/// Sorts all the Entity Type Ids that are associated with a Connection Construct
		/// according to the list of defined entity types.
		/// </summary>
		/// <param name="connectionConstructs">Connection construct collection to sort.</param>
		private static void SortEntityTypeCollection(ConnectionConstructCollection connectionConstructs)
		{
			if ((connectionConstructs != null) && (connectionConstructs.Count > 0))
			{
				EntityTypeCollection entityTypeCollection = EntityTypes.EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext).GetDefinedEntityTypes();
				if ((entityTypeCollection != null) && (entityTypeCollection.Count > 0))
				{
					// get the sorted by name
					List<EntityType> sortedEntityTypes = new List<EntityType>(entityTypeCollection);
					// Name order uses string.CompareTo, which depends on the current culture. A
					// type with a null name throws here.
					sortedEntityTypes.Sort((x, y) => { return x.Name.CompareTo(y.Name); });
					foreach (var construct in connectionConstructs)
					{
						if ((construct != null) && (construct.EntityTypeIDsAndMembersTable != null) && (construct.EntityTypeIDsAndMembersTable.EntityTypeIDList != null))
						{
							IEnumerable<EntityType> localEntityTypes = sortedEntityTypes.Where(x => construct.EntityTypeIDsAndMembersTable.EntityTypeIDList.Contains(x.ID)).ToList();
							if (localEntityTypes != null)
							{
								construct.EntityTypeIDsAndMembersTable.EntityTypeIDList.Clear();
								// Only ids of defined entity types are kept, in name order. Ids of
								// types that are not defined are dropped, and
								// EntityTypeMemberLists is not reordered to match.
								construct.EntityTypeIDsAndMembersTable.EntityTypeIDList.AddRange(localEntityTypes.Select(x => (x.ID)));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Check if the loading conditions, connection constructs and standard connections are synchronized.
		/// </summary>
		/// <param name="loadingConditions">Loading conditions to check.</param>
		/// <param name="connectionConstructs">Connection construct to check.</param>
		/// <param name="standardConnections">Standard connections to check.</param>
		/// <param name="isSilent">true to sync silently; false otherwise.</param>
		/// <remarks>Clear and remove any invalid standard connections if the referenced entires don't exist</remarks>
		private static void CheckStandardConnections(LoadingConditionCollection loadingConditions, ConnectionConstructCollection connectionConstructs, StandardConnectionCollection standardConnections, bool isSilent)
		{
			if ((loadingConditions != null) && (connectionConstructs != null) && (standardConnections != null))
			{
				List<ConnectionConstruct> constructsUsedByStandardConnection = new List<ConnectionConstruct>();

				// Adjust the construct's and standard connection's status.
				bool syncConnectionConstructs = (connectionConstructs != null) && (connectionConstructs.Count > 0);
				if (syncConnectionConstructs)
				{
					// Constructs with no material type are set to SolidTimber before any check, so
					// none stays at None.
					UpdateUndefinedConstructDataMaterialTypes(connectionConstructs);
				}

				// remove standard connections that are missing loading conditions or connection constructs.
				bool syncStandardConnections = (standardConnections != null) && (standardConnections.Count > 0);
				if (syncStandardConnections)
				{
					// Figure out what to remove
					bool hasLoadingCondition = (loadingConditions != null) && (loadingConditions.Count > 0);
					bool removeAllStdConns = false;
					// With no loading conditions, no standard connection can be valid. So all of
					// them are removed unless the user declines, and in silent mode they are
					// always removed.
					if (!hasLoadingCondition)
					{
						// doesn't have loading conditions...
						removeAllStdConns = true;

						// for now don't remove the standard connections - prompt first
						if ((!isSilent) &&
							(MessageBox.Show(string.Format("Loading Condition collection is empty.{0}{1}Do you want to clear your Standard Connection collection?{2}",
							Environment.NewLine, Environment.NewLine, Environment.NewLine), "Loading Condition",
							MessageBoxButtons.YesNo) != DialogResult.Yes))
						{
							removeAllStdConns = false;
						}
					}

					// The empty-constructs prompt is shown only if the loading condition prompt
					// did not already decide to clear everything.
					if ((syncStandardConnections) && (!removeAllStdConns) && (!syncConnectionConstructs))
					{
						// doesn't have connection constructs
						removeAllStdConns = true;

						// for now don't remove the standard connections - prompt first
						if ((!isSilent) &&
							(MessageBox.Show(string.Format("Connection Construct collection is empty.{0}{1}Do you want to clear your Standard Connection collection?{2}",
							Environment.NewLine, Environment.NewLine, Environment.NewLine), "Loading Condition",
							MessageBoxButtons.YesNo) != DialogResult.Yes))
						{
							removeAllStdConns = false;
						}
					}

					// remove all standard connections... (clear standard connection collection)
					if ((syncStandardConnections) && (removeAllStdConns))
					{
						// A last confirmation is asked for before clearing. Saying No here keeps
						// the collection, and each connection is then checked one by one.
						if ((!isSilent) && (MessageBox.Show(string.Format("All Standard Connection will be lost!{0}{1}Are you sure?{2}",
															Environment.NewLine, Environment.NewLine, Environment.NewLine),
															"Standard Connections", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes))
						{
							removeAllStdConns = false;
						}

						if (removeAllStdConns)
						{
							standardConnections.Clear();
							syncStandardConnections = false;
							if (!isSilent)
							{
								MessageBox.Show(string.Format
									("All Standard Connections has been cleared. {0}No Standard Connection design will be available.{1}",
																Environment.NewLine, Environment.NewLine),
																		"Standard Connections", MessageBoxButtons.OK,
																		MessageBoxIcon.Information);
							}
						}
					}

					if (syncStandardConnections)
					{
						StandardConnectionCollection standardConnectionsToRemove = new StandardConnectionCollection();

						foreach (var standardConnection in standardConnections)
						{
							bool isValidLoadingCondition = false;
							if (hasLoadingCondition)
							{
								foreach (var loadingCondition in loadingConditions)
								{
									if (loadingCondition.ID == standardConnection.LoadingConditionID)
									{
										isValidLoadingCondition = true;
										break;
									}
								}
							}

							bool hasSupportedConnectionConstruct = true;
							bool hasSupportingConnectionConstruct = true;
							// Constructs are checked only when some exist. With no constructs and
							// the clear declined, the connections are kept as long as their
							// loading condition exists.
							if (syncConnectionConstructs)
							{
								// Check that the connection constructs are valid
								hasSupportedConnectionConstruct = hasSupportingConnectionConstruct = false;
								foreach (var connectionConstruct in connectionConstructs)
								{
									if (connectionConstruct.ID == standardConnection.SupportedConstructID)
									{
										hasSupportedConnectionConstruct = true;
										// Each construct referenced by a standard connection is
										// recorded once. This protects it from the duplicate
										// removal below.
										if (!constructsUsedByStandardConnection.Contains(connectionConstruct))
										{
											constructsUsedByStandardConnection.Add(connectionConstruct);
										}
									}

									if (connectionConstruct.ID == standardConnection.SupportingConstructID)
									{
										hasSupportingConnectionConstruct = true;
										if (!constructsUsedByStandardConnection.Contains(connectionConstruct))
										{
											constructsUsedByStandardConnection.Add(connectionConstruct);
										}
									}

									if ((hasSupportedConnectionConstruct) && (hasSupportingConnectionConstruct))
									{
										break;
									}
								}
							}

							if ((!isValidLoadingCondition) || (!hasSupportedConnectionConstruct) || (!hasSupportingConnectionConstruct))
							{
								// In silent mode every standard connection with a missing
								// reference is removed. Otherwise the user confirms each one.
								bool toRemove = true;
								if (!isSilent)
								{
									string detail = string.Empty;
									string stdConnInfo = string.Format("Standard {0} Connection: '{1}', '{2}'{3}{4}",
																		standardConnection.ConnectionType.ToString(),
																		standardConnection.ConnectionName.Trim(),
																		standardConnection.ID.ToString(),
																		Environment.NewLine, Environment.NewLine);

									if (!isValidLoadingCondition)
									{
										// don't have loading condition
										detail = string.Format("Couldn't find referenced Loading Condition: {0}'{1}'{2}{3}",
																Environment.NewLine, standardConnection.LoadingConditionID.ToString(),
																Environment.NewLine, Environment.NewLine);
									}

									if ((!hasSupportedConnectionConstruct) || (!hasSupportingConnectionConstruct))
									{
										// don't have connection construct
										detail = string.Format("{0}Couldn't find referenced Connection Construct: {1}", detail, Environment.NewLine);
										if (!hasSupportedConnectionConstruct)
										{
											detail = string.Format("{0}Supported Construct Id = '{1}'{2}{3}",
																	detail,
																	standardConnection.SupportedConstructID.ToString(),
																	Environment.NewLine, Environment.NewLine);
										}

										if (!hasSupportingConnectionConstruct)
										{
											detail = string.Format("{0}Supporting Construct Id = '{1}'{2}{3}",
																	detail,
																	standardConnection.SupportingConstructID.ToString(),
																	Environment.NewLine, Environment.NewLine);
										}
									}

									detail = string.Format("{0}{1}Remove?{2}", detail, Environment.NewLine, Environment.NewLine);
									detail = stdConnInfo + detail;

									if (MessageBox.Show(detail, "Standard Connection",
														MessageBoxButtons.YesNo, MessageBoxIcon.Warning) !=
														DialogResult.Yes)
									{
										toRemove = false;
									}
								}

								// Removal waits until the loop is done, because removing from the
								// collection while it is being enumerated would throw.
								if (toRemove)
								{
									standardConnectionsToRemove.Add(standardConnection);
								}
							}
						}

						// Finally remove marked standard connections
						if (standardConnectionsToRemove.Count > 0)
						{
							foreach (StandardConnection standardConnection in standardConnectionsToRemove)
							{
								standardConnections.Remove(standardConnection);
							}
						}
					}
				}

				// Remove unused connection constructs and remove data where Construct's Entity Types are no longer available
				if (syncConnectionConstructs)
				{
					// Construct cleanup runs after the connection checks, so the set of used
					// constructs is complete.
					RemoveUnusedDuplicates(connectionConstructs, constructsUsedByStandardConnection);
					RemoveObsoleteEntityTypesAndEntityMemberTypes(connectionConstructs);
				}
			}
		}

		/// <summary>
		/// Removes duplicates from connection constructs that aren't used in any of the standard connections.
		/// </summary>
		/// <param name="connectionConstructs">Current list of connection constructs.</param>
		/// <param name="constructsUsedByStandardConnection">Connection constructs referenced by standard connections.</param>
		private static void RemoveUnusedDuplicates(ConnectionConstructCollection connectionConstructs, List<ConnectionConstruct> constructsUsedByStandardConnection)
		{
			if ((connectionConstructs != null) && (connectionConstructs.Count > 0) &&
				(constructsUsedByStandardConnection != null) && (constructsUsedByStandardConnection.Count < connectionConstructs.Count))
			{
				// Remove duplicates
				List<ConnectionConstruct> removeDuplicateConnectionConstructions = new List<ConnectionConstruct>();
				List<ConnectionConstruct> checkConnectionConstructs = new List<ConnectionConstruct>(connectionConstructs);
				foreach (ConnectionConstruct connConstruct in connectionConstructs)
				{
					// Each construct matches itself, so any construct no standard connection
					// refers to is removed, not only copies. Constructs that have no standard
					// connections to compare against are cleaned up the same way.
					IEnumerable<ConnectionConstruct> duplicates = checkConnectionConstructs.Where(x => x.Equals(connConstruct) && (x.ID == connConstruct.ID));
					if (duplicates.Count() > 0)
					{
						foreach (ConnectionConstruct duplicate in duplicates)
						{
							// Used constructs are found by reference, so a copy with equal content
							// that is not the referenced object can still be removed.
							if ((constructsUsedByStandardConnection.Find(x => x == duplicate) == null) && (!removeDuplicateConnectionConstructions.Contains(duplicate)))
							{
								removeDuplicateConnectionConstructions.Add(duplicate);
							}
						}
					}
				}

				// Remove the unwanted duplicates.
				if (removeDuplicateConnectionConstructions.Count > 0)
				{
					foreach (var constructPair in removeDuplicateConnectionConstructions)
					{
						connectionConstructs.Remove(constructPair);
					}
				}
			}
		}

		/// <summary>
		/// Updates any of the Connection Constructs if any are undefined in their status to a non-zero option.
		/// </summary>
		/// <param name="connectionConstructs">Connection constructs to update.</param>
		private static void UpdateUndefinedConstructDataMaterialTypes(ConnectionConstructCollection connectionConstructs)
		{
			if ((connectionConstructs != null) && (connectionConstructs.Count > 0))
			{
				foreach (ConnectionConstruct connCon in connectionConstructs)
				{
					if (connCon.MaterialTypes == DataMaterialType.Undefined)
					{
						connCon.MaterialTypes = DataMaterialType.Timber;
					}
				}
			}
		}

		private static void RemoveObsoleteEntityTypesAndEntityMemberTypes(ConnectionConstructCollection connectionConstructs)
		{
			if ((connectionConstructs != null) && (connectionConstructs.Count > 0))
			{
				foreach (ConnectionConstruct construct in connectionConstructs)
				{
					RemoveObsoleteEntityTypeGuidsFromTable(construct.EntityTypeIDsAndMembersTable);
				}
			}
		}

		private static void RemoveObsoleteEntityTypeGuidsFromTable(EntityMemberTypeListGuidMap entityTypeIDsAndMembersTable)
		{
			if (entityTypeIDsAndMembersTable != null)
			{
				EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(LormeNix.Infrastructure.Entity.DataContextBuilder.DefaultContext);
				List<EntityType> currentEntityTypes = new List<EntityType>(entityTypeManager.GetDefinedEntityTypes());

				List<Guid> entityTypeIdList = entityTypeIDsAndMembersTable.EntityTypeIDList;
				// The ids to remove are gathered before the loop, so the id list can be changed
				// while it runs.
				foreach (Guid removeTypeGuid in GetRemoveGuidList(currentEntityTypes, entityTypeIdList))
				{
					int removeTypeIndex = entityTypeIdList.IndexOf(removeTypeGuid);
					// The member lists are parallel to the id list. An obsolete id whose index has
					// no member list is left as it is.
					if ((0 <= removeTypeIndex) && (removeTypeIndex < entityTypeIdList.Count) && (removeTypeIndex < entityTypeIDsAndMembersTable.EntityTypeMemberLists.Count))
					{
						bool haveMatch = false;
						Guid newEntityTypeGuid = entityTypeManager.FindCurrentEntityTypeID(entityTypeIdList[removeTypeIndex]);
						if (newEntityTypeGuid != Guid.Empty)
						{
							// Have the new match - replace it
							EntityType newEntityType = entityTypeManager.GetEntityType(newEntityTypeGuid);
							if (newEntityType != null)
							{
								List<EntityTypeMember> origEntityTypeMemberList = entityTypeIDsAndMembersTable.EntityTypeMemberLists[removeTypeIndex];
								List<EntityTypeMember> newEntityTypeMemberList = new List<EntityTypeMember>();
								foreach (EntityTypeMemberOption memberOption in newEntityType.MemberOptions)
								{
									// This keeps only the member types that the new entity type
									// still offers. If none remain, the old entry is removed
									// rather than remapped.
									if (origEntityTypeMemberList.Contains(memberOption.SettingsType) &&
										(!newEntityTypeMemberList.Contains(memberOption.SettingsType)))
									{
										newEntityTypeMemberList.Add(memberOption.SettingsType);
										haveMatch = true;
									}
								}

								if (haveMatch)
								{
									entityTypeIdList[removeTypeIndex] = newEntityTypeGuid;
									entityTypeIDsAndMembersTable.EntityTypeMemberLists[removeTypeIndex] = newEntityTypeMemberList;
								}
							}
						}

						if (!haveMatch)
						{
							// The id and its member list are removed together, so the two lists
							// stay aligned by index.
							entityTypeIdList.RemoveAt(removeTypeIndex);
							entityTypeIDsAndMembersTable.EntityTypeMemberLists.RemoveAt(removeTypeIndex);
						}
					}
				}
			}
		}

		private static List<Guid> GetRemoveGuidList(List<EntityType> currentEntityTypes, List<Guid> entityTypeIdlist)
		{
			List<Guid> removeGuidList = new List<Guid>();
			if ((entityTypeIdlist != null) && (entityTypeIdlist.Count > 0))
			{
				foreach (Guid entityTypeId in entityTypeIdlist)
				{
					if (currentEntityTypes.Find(x => x.ID == entityTypeId) == null)
					{
						removeGuidList.Add(entityTypeId);
					}
				}
			}

			return removeGuidList;
		}

		/// <summary>
		/// Sync the template information from the given library collection to the user collection.
		/// </summary>
		/// <typeparam name="T">The type of template data (e.q. LoadingCondition).</typeparam>
		/// <param name="lormeNixCollection">LormeNix library collection.</param>
		/// <param name="userCollection">User list of template collection.</param>
		/// <param name="allowToRemove">If true, will remove current user data that isn't found in LormeNix library list.</param>
		private static void SyncFromLormeNixCollection<T>(List<T> lormeNixCollection, List<T> userCollection, bool allowToRemove) where T : IComparable
		{
			if ((lormeNixCollection != null) && (userCollection != null))
			{
				// remove un-used user data
				if (allowToRemove)
				{
					List<T> tobeRemoved = new List<T>();
					foreach (T userItem in userCollection)
					{
						// Find returns default(T) when nothing matches. Comparing that with null
						// only detects a missing item when T is a reference type.
						if (lormeNixCollection.Find(l => l.Equals(userItem)) == null)
						{
							tobeRemoved.Add(userItem);
						}
					}

					if (tobeRemoved.Count > 0)
					{
						foreach (var item in tobeRemoved)
						{
							userCollection.Remove(item);
						}
					}
				}

				// add the new LormeNix data
				foreach (T lormeNixItem in lormeNixCollection)
				{
					// Library items missing from the user collection are added as the same
					// instances, not as copies.
					if (userCollection.Find(l => l.Equals(lormeNixItem)) == null)
					{
						userCollection.Add(lormeNixItem);
					}
				}
			}
		}
		#endregion
	}
}
