/*
 * Builds hanger and fixing design records from HangerDataManager lookups, nets and combines
 * engineered load forces, picks data managers through HangerDataCache, and measures and orients 2D
 * polygons. A full design record is made in two stages: the private CreateDefaultDesignRecord
 * fills general hanger details and dimensions, then the public overload adds connection, supplier,
 * fixing and attribute data. Fixing records are built per fixing id, with connector records for
 * the supported side followed by the supporting side. For loads,
 * GetCombinedEngineeredLoadCollection merges every construct's loads by duration and load case
 * through AddLoadForces. SetOverallConnectionLoads then hands the result to constructs that have
 * no overall loads yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ConnectionDesign.Data;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using Polygon2D = LormeNix.Geometry.Polygon2D;
using Point2D = LormeNix.Geometry.Point2D;
using ConnectionFace = LormeNix.Pieces.ConnectionFace;

namespace LormeNix.ConnectionDesign.Engine
{
	public static class ConnectionDesignHelper
	{
		#region Internal methods
		/// <summary>
		/// Needs no database: hanger details come straight from the given HangerGeneral, and the
		/// record gets one fixing marked as passed and is flagged as stocked.
		/// </summary>
		internal static HangerDesignRecord CreateSpecialDesignRecord(HangerGeneral specialHanger)
		{
			HangerDesignRecord designRecord = new HangerDesignRecord();
			designRecord.HangerId = specialHanger.Id;
			designRecord.HangerName = specialHanger.Title;
			designRecord.HangerDescription = specialHanger.Description;
			designRecord.ImageFileName = specialHanger.BitmapName;
			designRecord.Stocked = true;

			//Create the fixing design record
			FixingDesignRecord fixingDesignRecord = new FixingDesignRecord();
			// The selected title is read from the new fixing record itself, so the selected title
			// and the single fixing's title agree whatever that record's default title is.
			designRecord.SelectedFixingTitle = fixingDesignRecord.FixingTitle;
			fixingDesignRecord.PassedDesign = true;

			designRecord.FixingList.Add(fixingDesignRecord);

			return designRecord;
		}

		/// <summary>
		/// Wrapper to find the selected FixingDesignRecord from the FixingDesignRecordCollection
		/// </summary>
		/// <param name="hangerDesignRecord">HangerDesignRecord object containing the details about the FixingDesignRecordCollection</param>
		/// <param name="returnFirstIfNotFound">Flag to denote whether the first record in the collection is to be returned by default.</param>
		/// <returns>FixingDesignRecord object</returns>
		public static FixingDesignRecord GetSelectedFixingDesignRecord(HangerDesignRecord hangerDesignRecord, bool returnFirstIfNotFound = true)
		{
			// Returns null when the record is null or has no fixings, whatever the flag. Otherwise
			// the first fixing whose trimmed title equals the trimmed selected title wins. For
			// example, a selected title of " Nails " matches "Nails". With no match, or a null or
			// empty selected title, the flag decides between null and FixingList[0].
			FixingDesignRecord selectedFixingDesignRecord = null;
			if (hangerDesignRecord != null && hangerDesignRecord.FixingList != null && hangerDesignRecord.FixingList.Count > 0)
			{
				string selectedFixingTitle = hangerDesignRecord.SelectedFixingTitle;

				if (!string.IsNullOrEmpty(selectedFixingTitle))
				{
					foreach (FixingDesignRecord record in hangerDesignRecord.FixingList)
					{
						if (record.FixingTitle.Trim() == selectedFixingTitle.Trim())
						{
							selectedFixingDesignRecord = record;
							break;
						}
					}
				}

				if (returnFirstIfNotFound)
				{
					if (selectedFixingDesignRecord == null)
					{
						selectedFixingDesignRecord = hangerDesignRecord.FixingList[0];
					}
				}
			}

			return selectedFixingDesignRecord;
		}

		internal static string GetFirstPassedDesignFixingTitle(HangerDesignRecord hangerDesignRecord)
		{
			// Returns an empty string, not null, when there is no record or no fixing has passed;
			// otherwise it returns the first passed title in list order.
			string firstTitle = string.Empty;
			if (hangerDesignRecord != null && hangerDesignRecord.FixingList != null && hangerDesignRecord.FixingList.Count > 0)
			{
				foreach (FixingDesignRecord record in hangerDesignRecord.FixingList)
				{
					if (record.PassedDesign)
					{
						firstTitle = record.FixingTitle;
						break;
					}
				}
			}
			return firstTitle;
		}

		internal static List<string> GetInventoryNameList(List<Guid> inventory, HangerDataManager database)
		{
			// Null when either argument is null. Otherwise it returns names in first-seen order,
			// skipping ids with no name and repeated names. For example, ids A, B and C where A
			// and C are both named "X" give ["X", name of B].
			List<string> inventoryNameList = null;
			if (database != null && inventory != null)
			{
				inventoryNameList = new List<string>();
				foreach (Guid id in inventory)
				{
					string name = database.GetHangerName(id);
					if (!string.IsNullOrEmpty(name) && !inventoryNameList.Contains(name))
					{
						inventoryNameList.Add(name);
					}
				}
			}
			return inventoryNameList;
		}

		internal static void CreateDefaultDesignRecord(HangerDataManager database, EngineeredConnection connection, ConnectionAttributeData connectionAttributes, HangerAttributeData hangerAttributes, FixingRecordCollection fixingRecords, out HangerDesignRecord designRecord)
		{
			// Passes Guid.Empty as the material id, which only feeds the preferred-standard check
			// below.
			CreateDefaultDesignRecord(database, connection, connectionAttributes, Guid.Empty, hangerAttributes, fixingRecords, out designRecord);
		}

		internal static void CreateDefaultDesignRecord(HangerDataManager database, EngineeredConnection connection, ConnectionAttributeData connectionAttributes, Guid materialID, HangerAttributeData hangerAttributes, FixingRecordCollection fixingRecords, out HangerDesignRecord designRecord)
		{
			//For now just simply use the required hanger ID here
			Guid hangerId = hangerAttributes != null ? hangerAttributes.HangerId : Guid.Empty;

			// With no hanger attributes the id is Guid.Empty, so the record gets only whatever
			// general details the database returns for that id.
			designRecord = CreateDefaultDesignRecord(database, hangerId);

			//Sort the fixing records collection so we display them in the correct order
			if (fixingRecords != null)
			{
				// Sorts the caller's collection in place by FixingIndex, so its order stays
				// changed after this call returns.
				fixingRecords.Sort(delegate(FixingDesignRecord x, FixingDesignRecord y)
				{
					return x.FixingIndex.CompareTo(y.FixingIndex);
				});
			}

			// Everything below is filled only when both database and attributes exist; otherwise
			// the record holds just the general details from the private overload.
			if (database != null && hangerAttributes != null)
			{
				//Just use the first element in the list to find the hole face, there may be multiple entries but the first
				//will suffice here as we need to know which side the connection will be on for trimming and hole direction.
				ConnectionFace connectionFace = ConnectionFace.Undefined;
				if (connection.SupportingConstructs.Any())
				{
					connectionFace = connection.SupportingConstructs[0].ConnectionFace;
				}
				
				designRecord.ConnectionFace = connectionFace;
				designRecord.ConnectionId = connection.ConnectionID;
				designRecord.ConnectionLocation = connection.Centre;
				designRecord.ManufacturerName = database.FindHangerSupplierRecord(database.GetHangerSupplier(hangerAttributes.HangerId)).Title;
				designRecord.FixingList = fixingRecords;
				designRecord.SolutionNotes = hangerAttributes.SolutionNotes;
				// FixingList must already be assigned, because AnyFixingPassedDesign is read from
				// it; the && means the preferred-connector lookup runs only when some fixing
				// passed.
				designRecord.IsPreferredStandard = designRecord.AnyFixingPassedDesign && DesignOptionsHandler.IsPreferredStandardConnector(materialID, database, connectionAttributes);
				designRecord.IsFactoryFitted = hangerAttributes.IsFactoryFitted;
				designRecord.IsFastenerOnly = hangerAttributes.IsFastenerOnly;
				designRecord.IsSpecifiedByOthers = hangerAttributes.IsSpecifiedByOthers;
				designRecord.Series = hangerAttributes.Series;
				designRecord.ProductType = hangerAttributes.ProductType;
				// A null SupportedMembers list counts as 0 supported members.
				designRecord.SupportedQuantity = hangerAttributes.SupportedMembers != null ? hangerAttributes.SupportedMembers.Count : 0;
				designRecord.Stocked = hangerAttributes.InStock;
			}
		}

		internal static FixingDesignRecord CreateDefaultFixingDesignRecord(HangerDataManager database, Guid fixingId)
		{
			// Returned as a blank record, not null, when the database is null or the fixing id is
			// not found.
			FixingDesignRecord record = new FixingDesignRecord();

			HangerFixing fixing = database != null ? database.FindHangerFixingRecord(fixingId) : null;
			if (fixing != null)
			{
				record.FixingId = fixingId;
				record.FixingDescription = fixing.Description;
				record.BracketQuantity = fixing.BracketQty;
                record.InstallationGap = fixing.InstallationGap; 
                record.FixingIndex = fixing.FixingIndex;
				record.FixingTitle = fixing.Title;
				record.BoltedHanger = fixing.BoltedHanger;
                record.AddPlyBolt = fixing.AddPlyBolt;

				if (database != null)
				{
					// Supported-member connectors are added first with IntoSupportingMember false,
					// then supporting-member connectors with true. A connector whose description
					// lookup returns false is left out.
					foreach (Guid connectorID in database.GetFixingSupportedConnectors(fixingId))
					{
						// These defaults (quantity 1, side Both) stand for any value the lookup
						// leaves untouched through its ref parameters.
						int quantityRequired = 1;
						string description = string.Empty;
						HangerConnectionSide connectionSide = HangerConnectionSide.Both;

						if (database.GetFixingConnectorDescription(connectorID, ref description, ref quantityRequired, ref connectionSide))
						{
							ConnectorDesignRecord connectorRecord = new ConnectorDesignRecord();
							connectorRecord.ConnectorId = connectorID;
							connectorRecord.ConnectorDescription = description;
							connectorRecord.QuantityRequired = quantityRequired;
							connectorRecord.IntoSupportingMember = false;
							connectorRecord.HangerConnectionSide = connectionSide;

							record.ConnectorList.Add(connectorRecord);
						}
					}

					foreach (Guid connectorID in database.GetFixingSupportingConnectors(fixingId))
					{
						int quantityRequired = 1;
						string description = string.Empty;
						HangerConnectionSide connectionSide = HangerConnectionSide.Both;

						if (database.GetFixingConnectorDescription(connectorID, ref description, ref quantityRequired, ref connectionSide))
						{
							ConnectorDesignRecord connectorRecord = new ConnectorDesignRecord();
							connectorRecord.ConnectorId = connectorID;
							connectorRecord.ConnectorDescription = description;
							connectorRecord.QuantityRequired = quantityRequired;
							connectorRecord.IntoSupportingMember = true;
							connectorRecord.HangerConnectionSide = connectionSide;

							record.ConnectorList.Add(connectorRecord);
						}
					}
				}
			}

			return record;
		}

		internal static FixingDesignRecord CreateDefaultFixingDesignRecord(HangerDataManager database, string hangerTitle, string fixingTitle)
		{
			// With no database the id is Guid.Empty, and the id overload then returns a blank
			// record.
			Guid fixingId = database != null ? database.GetFixingId(hangerTitle, fixingTitle) : Guid.Empty;
				
			FixingDesignRecord designRecord = CreateDefaultFixingDesignRecord(database, fixingId);

			return designRecord;
		}

		internal static void ValidateEngineeredLoadForceValues(EngineeredLoad load)
		{
			//Sanity check the overall loading, force up/down and left/right/front/back are not valid to have a negative values
			if (load != null && load.Validated == false)
			{
				float val = 0.0f;
				if (load.ForceDown.HasValue)
				{
					// Each opposing pair is netted only when both sides have values, leaving the
					// net magnitude on one side and 0 on the other. For example, Down 5 and Up 8
					// give val -3, so Down becomes 0 and Up becomes 3. A pair with one side null
					// is left as it is.
					if (load.ForceUp.HasValue)
					{
						val = load.ForceDown.Value - load.ForceUp.Value;
						load.ForceDown  = val > 0 ? val : 0;
						load.ForceUp = val > 0 ? 0 : -val;
					}
				}

				if (load.ForceLeft.HasValue)
				{
					if (load.ForceRight.HasValue)
					{
						val = load.ForceLeft.Value - load.ForceRight.Value;
						load.ForceLeft = val > 0 ? val : 0;
						load.ForceRight = val > 0 ? 0 : -val;
					}
				}

				if (load.ForceFront.HasValue)
				{
					if (load.ForceBack.HasValue)
					{
						val = load.ForceFront.Value - load.ForceBack.Value;
						load.ForceFront = val > 0 ? val : 0;
						load.ForceBack = val > 0 ? 0 : -val;
					}
				}

				load.Validated = true;
			}
		}

		internal static bool DoesContainValidForce(EngineeredLoad load)
		{
			bool valid = false;
			if (load != null)
			{
				// A force counts when it has a value, even if that value is 0; a null load gives
				// false.
				if (load.ForceUp.HasValue || load.ForceDown.HasValue || load.ForceLeft.HasValue || load.ForceRight.HasValue || load.ForceFront.HasValue || load.ForceBack.HasValue)
				{
					valid = true;
				}
			}
			return valid;
		}

		internal static HangerDataManager GetHangerDataManagerForSQLDatabaseMatchingCountry()
		{
			// Asks the cache which country matches the SQL database for the NA region, then
			// returns that country's cached manager.
			return HangerDataCache.GetHangerDataManager(HangerDataCache.GetCountryMatchingSQLDatabase(LormeNixRegion.NA));
		}

		internal static HangerDataManager GetHangerDataManager(MANAGED_CTRY_CODE country)
		{
			return HangerDataCache.GetHangerDataManager(country);
		}

		internal static HangerDataManager GetHangerDataManager(MANAGED_CTRY_CODE country, string manufacturerID)
		{
			return HangerDataCache.GetHangerDataManager(country, manufacturerID);
		}

		internal static HangerDataManager GetHangerDataManager(MANAGED_CTRY_CODE country, HangerDesignRecord record)
		{
			HangerDataManager hangerDataManager = null;
			// Prefers the manager resolved from the record's selected material; without a record
			// or material it falls back to the country alone.
			if (record != null && record.SelectedMaterial != null)
			{
				hangerDataManager = GetHangerDataManager(record.SelectedMaterial, country);
			}
			else
			{
				hangerDataManager = GetHangerDataManager(country);
			}
			return hangerDataManager;
		}

		/// <summary>
		/// Calculates the member index from the fixingAttributes object and the Engineered construct object
		/// </summary>
		/// <param name="database">target database</param>
		/// <param name="connection">engineered connection</param>
		/// <param name="construct">engineered construct</param>
		/// <param name="fixingAttributes">fixing attibutes</param>
		/// <param name="supporting">flag to denote the supporting or supported connectors</param>
		internal static int GetFastenerMemberIndex(HangerDataManager database, EngineeredConnection connection, EngineeredConstruct construct,
			FixingAttributeData fixingAttributes, bool supporting)
		{
			// Stays -1 when an argument is null, the construct is not in the chosen collection, or
			// its position is past the end of the connector id list.
			int memberIndex = -1;
			if (database != null && connection != null && construct != null)
			{
				EngineeredConstructCollection constructs = GetConstructs(connection, supporting);
				if (constructs != null && constructs.Count > 0)
				{
					int i = 0;
					List<Guid> connectorIds = GetConnectorIdList(fixingAttributes, supporting);
					foreach (EngineeredConstruct engConstruct in constructs)
					{
						// Constructs are compared with ==, and the loop counter i is the
						// construct's position in the supporting or supported collection.
						if (engConstruct == construct)
						{
							// With no connector ids the position itself is the index. Otherwise
							// the index is the larger of the connector record's MemberIndex and
							// the position. For example, position 1 with MemberIndex 3 gives 3,
							// and with MemberIndex 0 gives 1.
							if (connectorIds.Count == 0)
							{
								memberIndex = i;
							}
							else if (i < connectorIds.Count)
							{
								HangerFixingConnector hfc = database.FindHangerFixingConnectorRecord(connectorIds[i]);
								memberIndex = Math.Max(hfc.MemberIndex, i);
							}
							break;
						}
						i++;
					}
				}
			}
			return memberIndex;
		}

		/// <summary>
		/// Wrapper for the getting the supporting or supported construct collections
		/// </summary>
		/// <param name="connection">engineered connection object</param>
		/// <param name="supporting">flag denoting whether supporting or supported</param>
		/// <returns>EngineeredConstructCollection containing collection of valid constructs</returns>
		internal static EngineeredConstructCollection GetConstructs(EngineeredConnection connection, bool supporting)
		{
			// Null when the connection is null; otherwise returns the connection's own supporting
			// or supported collection.
			EngineeredConstructCollection constructs = null;
			if (connection != null)
			{
				if (supporting)
				{
					constructs = connection != null ? connection.SupportingConstructs : null;
				}
				else
				{
					constructs = connection != null ? connection.SupportedConstructs : null;
				}
			}
			
			return constructs;
		}

		
		/// <summary>
		/// Calculate the overall connection loads for the specified group constructs
		/// </summary>
		/// <param name="originalConstructs">List of constructs</param>
		internal static void SetOverallConnectionLoads(EngineeredConstructCollection originalConstructs)
		{
			// Runs only when at least one construct has an empty overall load collection.
			if (originalConstructs != null && originalConstructs.Count > 0 && originalConstructs.HasConstructWithEmptyOverallCapacityLoadCollection)
			{
				// The combined loads come from every construct's ConnectionLoads, including
				// constructs that already hold overall loads.
				EngineeredLoadCollection groupedLoads = GetCombinedEngineeredLoadCollection(originalConstructs);

				if (groupedLoads != null && !groupedLoads.IsEmpty)
				{
					foreach (EngineeredConstruct construct in originalConstructs)
					{
						// Constructs that already have overall loads keep them; only empty ones
						// receive the combined collection.
						if (construct.OverallConnectionLoads.IsEmpty)
						{
							construct.OverallConnectionLoads = groupedLoads;
						}
					}
				}
			}
		}

		/// <summary>
		/// Get the combined engineered load for the constructs
		/// </summary>
		/// <param name="constructs">collection of constructs</param>
		/// <returns>collection of engineered loads</returns>
		internal static EngineeredLoadCollection GetCombinedEngineeredLoadCollection(EngineeredConstructCollection constructs)
		{
			// Null when there are no constructs or none of them has any loads.
			EngineeredLoadCollection loadCollection = null;
			if (constructs != null && constructs.Count > 0)
			{
				List<EngineeredLoad> overallLoads = new List<EngineeredLoad>();
				foreach (EngineeredConstruct construct in constructs)
				{
					foreach (EngineeredLoad load in construct.ConnectionLoads)
					{
						// Loads are grouped by Duration and LoadCaseNo. For example, A (case 1,
						// Down 2) and B (case 1, Down 3, Up 1) merge into one load with Down 5 and
						// Up 1.
						EngineeredLoad currentLoad = overallLoads.Find(delegate(EngineeredLoad x) { return x.Duration == load.Duration && x.LoadCaseNo == load.LoadCaseNo; });

						if (currentLoad != null)
						{
							AddLoadForces(currentLoad, load);
						}
						else
						{
							// The first load of a group is added as a new EngineeredLoad, so later
							// forces are summed into that new object rather than into the
							// construct's own load.
							overallLoads.Add(new EngineeredLoad(load));						
						}
					}
				}

				if (overallLoads != null && overallLoads.Count > 0)
				{
					loadCollection = new EngineeredLoadCollection(overallLoads);
				}
			}
			return loadCollection;
		}

		public static HangerDataManager GetHangerDataManager(IMaterial material, MANAGED_CTRY_CODE country)
		{
			string hangerName = null;
			List<string> fixingNames = null;
			Guid hangerID = Guid.Empty;
			List<Guid> fixingIDs = null;

			// The hanger and fixing ids and names filled through ref are dropped; only the manager
			// is returned.
			return HangerDataCache.GetHangerXmlIDAndFixingXmlIDListFromIMaterial(material, country, ref hangerID, ref fixingIDs, ref hangerName, ref fixingNames);
		}

		/// <summary>
		/// Same lookup as above, returning the hanger id and fixing ids alongside the manager.
		/// </summary>
		internal static HangerDataManager GetHangerXmlIDAndFixingXmlIDListFromIMaterial(IMaterial material, MANAGED_CTRY_CODE country, out Guid hangerID, out List<Guid> fixingIDs)
		{
			string hangerName = null;
			List<string> fixingNames = null;
			hangerID = Guid.Empty;
			fixingIDs = null;
			return HangerDataCache.GetHangerXmlIDAndFixingXmlIDListFromIMaterial(material, country, ref hangerID, ref fixingIDs, ref hangerName, ref fixingNames);
		}

		/// <summary>
		/// Same lookup, returning the hanger name and fixing names instead of the ids.
		/// </summary>
		internal static HangerDataManager GetHangerXmlIDAndFixingXmlIDListFromIMaterial(IMaterial material, MANAGED_CTRY_CODE country, out string hangerName, out List<string> fixingNames)
		{
			Guid hangerID = Guid.Empty;
			List<Guid> fixingIDs = new List<Guid>();
			hangerName = null;
			fixingNames = null;
			return HangerDataCache.GetHangerXmlIDAndFixingXmlIDListFromIMaterial(material, country, ref hangerID, ref fixingIDs, ref hangerName, ref fixingNames);
		}

		

		internal static bool IsSingleConstructConnection(EngineeredConnection connection)
		{
			// A null connection, or one missing either collection, is not multiple, so this
			// returns true for it.
			return !IsMultipleConstructConnection(connection);
		}

		internal static bool IsMultipleConstructConnection(EngineeredConnection connection)
		{
			bool multipleConnection = false;
			if (connection != null && connection.SupportedConstructs != null && connection.SupportingConstructs != null)
			{
				// More than one construct on either the supported side or the supporting side
				// makes the connection multiple.
				multipleConnection = connection.SupportedConstructs.Count > 1 || connection.SupportingConstructs.Count > 1;
			}
			return multipleConnection;
		}
		#endregion

		#region Private methods
		private static HangerDesignRecord CreateDefaultDesignRecord(HangerDataManager database, Guid hangerId)
		{
			// Stays bare, with no id or name, when the database is null or the general-details
			// lookup fails.
			HangerDesignRecord newRecord = new HangerDesignRecord();

			string hangerName = string.Empty;
			string hangerDescription = string.Empty;
			string imageFilename = string.Empty;
			bool fastenerHanger = false;
			bool isSpecifiedByOthers = false;

			if (database != null && database.GetHangerGeneralDetails(hangerId, ref hangerName, ref hangerDescription, ref imageFilename, ref fastenerHanger, ref isSpecifiedByOthers))
			{
				newRecord.HangerId = hangerId;
				newRecord.HangerName = hangerName;
				newRecord.HangerDescription = hangerDescription;
				newRecord.ImageFileName = imageFilename;
				newRecord.UsageGroup = database.GetConnectionGroupDescription(database.GetHangerConnectionGroup(hangerId));
				newRecord.IsPreferredStandard = false;
				newRecord.IsFactoryFitted = false;
				newRecord.IsFastenerOnly = fastenerHanger;
				newRecord.IsSpecifiedByOthers = isSpecifiedByOthers;

				float materialThickness = database.GetHangerMetalThickness(hangerId);
				HangerDimension dimensions = database.GetDimension(hangerId);
				if (dimensions != null)
				{
					newRecord.OverallDepth = dimensions.OverallDepth;
					newRecord.OverallHeight = dimensions.OverallHeight;
					newRecord.OverallWidth = dimensions.OverallWidth;
					// The seat width is the overall width minus both flanges and two metal
					// thicknesses. For example, width 50, flanges 10 and 10 and thickness 1.5 give
					// 50 - 20 - 3 = 27.
					newRecord.SeatWidth = dimensions.OverallWidth - (dimensions.LeftFlangeWidth + dimensions.RightFlangeWidth) - (materialThickness * 2);
				}
			}

			return newRecord;
		}

		private static void AddLoadForces(EngineeredLoad addTo, EngineeredLoad addFrom)
		{
			// Sums each force component. A null component in addFrom leaves addTo unchanged, and a
			// null component in addTo takes addFrom's value. For example, Down null + 4 gives 4,
			// and Down 2 + 4 gives 6.
			if (addTo != null && addFrom != null)
			{
				if (addFrom.ForceDown != null)
				{
					addTo.ForceDown = addTo.ForceDown.HasValue ? addTo.ForceDown + addFrom.ForceDown : addFrom.ForceDown;
				}
				if (addFrom.ForceUp != null)
				{
					addTo.ForceUp = addTo.ForceUp.HasValue ? addTo.ForceUp + addFrom.ForceUp : addFrom.ForceUp;
				}

				if (addFrom.ForceLeft != null)
				{
					addTo.ForceLeft = addTo.ForceLeft.HasValue ? addTo.ForceLeft + addFrom.ForceLeft : addFrom.ForceLeft;
				}
				if (addFrom.ForceRight != null)
				{
					addTo.ForceRight = addTo.ForceRight.HasValue ? addTo.ForceRight + addFrom.ForceRight : addFrom.ForceRight;
				}
				if (addFrom.ForceFront != null)
				{
					addTo.ForceFront = addTo.ForceFront.HasValue ? addTo.ForceFront + addFrom.ForceFront : addFrom.ForceFront;
				}
				if (addFrom.ForceBack != null)
				{
					addTo.ForceBack = addTo.ForceBack.HasValue ? addTo.ForceBack + addFrom.ForceBack : addFrom.ForceBack;
				}
			}
		}

		/// <summary>
		/// Wrapper to get the supporting or supported connectorIDs from the fixingAttribute object
		/// </summary>
		/// <param name="fixingAttributes">fixing attribute object</param>
		/// <param name="supporting">flag confirming supporting or supported</param>
		/// <returns>list of connector IDs</returns>
		private static List<Guid> GetConnectorIdList(FixingAttributeData fixingAttributes, bool supporting)
		{
			// Returns an empty list when the attributes are null; otherwise it returns the
			// attribute object's own supporting or supported list.
			List<Guid> connectorIds = new List<Guid>();
			if (fixingAttributes != null)
			{
				if (supporting)
				{
					connectorIds = fixingAttributes.SupportingConnectors;
				}
				else
				{
					connectorIds = fixingAttributes.SupportedConnectors;
				}
			}
			return connectorIds;
		}
		
		#region Polygon code
		/// <summary>
		/// Calculate the area of the polygon using the Shoelace Theorem
		/// </summary>
		internal static float GetPolygonArea(Polygon2D polygon)
		{
			float area = 0;
			// A polygon with fewer than 3 points has area 0.
			if (polygon.Count >= 3)
			{
				float sum = 0;
				Polygon2D clonedPoly = new Polygon2D(polygon);
				// The first point is appended to close the ring, so the loop also covers the
				// last-to-first edge. For example, the square (0,0), (1,0), (1,1), (0,1) sums 0 +
				// 1 + 1 + 0 = 2, giving area 1. Math.Abs makes the result the same for either
				// winding.
				clonedPoly.Add(clonedPoly[0]);
				for (int i = 0; i < clonedPoly.Count - 1; i++)
				{
					sum += clonedPoly[i].X * clonedPoly[i + 1].Y - clonedPoly[i + 1].X * clonedPoly[i].Y;
				}
				area = Math.Abs(sum) / 2;
			}
			return area;
		}

		/// <summary>
		/// Make sure the element's ring is clockwise
		/// </summary>
		internal static Polygon2D ClockwiseElementPoly(ConstructElement element)
		{
			return ClockwisePoly(RingUtils.Points2D(element.Ring));
		}

		/// <summary>
		/// Make sure the polygon is clockwise.
		/// </summary>
		internal static Polygon2D ClockwisePoly(Polygon2D polygon)
		{
			// Up to three orderings are tried in turn: the points as given, OrderLeftToRight, then
			// an angular sort around the centroid.
			Polygon2D retPoly = new Polygon2D(polygon);

			if (!Polygon2DUtils.IsPolygonClockwise(retPoly))
			{
				Polygon2DUtils.OrderLeftToRight(retPoly);
				if (!Polygon2DUtils.IsPolygonClockwise(retPoly))
				{
					//Order the points by angle around the centroid
					Point2D center = Polygon2DUtils.CalcCentroid(retPoly);
					// Sorting by ascending Atan2 angle around the centroid puts the points in
					// angle order. The final Reverse is applied if that order is still not
					// clockwise, and the result is not checked again.
					retPoly = new Polygon2D(retPoly.OrderBy(p => Math.Atan2(p.Y - center.Y, p.X - center.X)));

					if (!Polygon2DUtils.IsPolygonClockwise(retPoly))
					{
						retPoly.Reverse();
					}
				}
			}
			return retPoly;
		}


		#endregion
		#endregion
	}
}
