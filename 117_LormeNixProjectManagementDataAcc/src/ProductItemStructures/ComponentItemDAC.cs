/*
 * Loads and saves component items and their design attributes through stored procedures, using SQL
 * Server table-valued parameters for batch writes. Item rows map one to one onto ComponentItem
 * entities, and children are linked to parents while the reader streams. Component design data
 * (roof, floor, wall frame and wall component attributes, plus entity type results) is flattened
 * into six DataTables for writing. It is read back from a fixed sequence of result sets in which
 * every row is keyed by the component's database id. After each batch write, the returned
 * timestamps and database ids are copied back onto the in-memory objects, matched by their Guid
 * ids. A separate query turns per-piece point rows into polygon geometry for each component.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Defaults;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Geometry;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.Pieces;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.Groups;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
	/// <summary>
	/// Data access class for component items. The base class drives single-entity and bulk
	/// operations through the overridden hooks below, and the public methods handle the component
	/// attribute tables and the geometry query directly.
	/// </summary>
	public sealed class ComponentItemDAC : RootEntitySPDAC<ComponentItem>, ICreateBatchLoadEntityDAC, ISaveBulkChangesDAC<ComponentItem>
	{
		/// <summary>
		/// Guid key column. CreateEntity reads it for the entity id, and GetIdColumnName reports it
		/// to the base class, so both use the same key.
		/// </summary>
		const string IdColumnName = "ItemsID";
		/// <summary>
		/// Stored procedure names. Each public method or base-class hook uses exactly one of them,
		/// and the parameters it fills must match that procedure's signature.
		/// </summary>
		const string InsertItemStoredProc = "[LormeNix].[Insert_Items]";
		const string InsertComponentStoredProc = "[LormeNix].[Insert_ComponentItems]";
		const string DeleteStoredProcedureSql = "[LormeNix].[Del_Items]";
		const string GetComponentsByStructuresIdSql = "[LormeNix].[Get_ComponentItemsByStructuresId]";
		const string GetComponentsByTransactionsIdSql = "[LormeNix].[Get_ComponentItemsByTransactionsId]";
		const string GetComponentsByItemsIdSql = "[LormeNix].[Get_ComponentItemsByItemIds]";
		const string DeleteComponentsStoredProcedureSql = "[LormeNix].[Del_ComponentItems]";
		/// <summary>
		/// Returns one row per polygon point of each component piece; GetComponentMemberPolygons
		/// groups these rows into geometry.
		/// </summary>
		const string GetComponentItemImagesByItemsId = "[LormeNix].[Get_ComponentPiecePointsByComponentIdsList]";
		const string UpdateStoredProc = "[LormeNix].[Update_Items]";
		const string UpdateComponentStoredProc = "[LormeNix].[Update_ComponentItems]";

		/// <summary>
		/// Passed to TimeoutHelper together with the number of rows being written, so larger
		/// batches can get a longer command timeout; TimeoutHelper decides how the two values
		/// combine.
		/// </summary>
		readonly double _itemQuantityFactor = 2500;

		protected override sealed string DeleteStoredProcedureName
		{
			get { return DeleteStoredProcedureSql; }
		}

		/// <summary>
		/// Builds one ComponentItem from the reader's current row. The constructor arguments are
		/// positional, so a new column has to be inserted at the matching parameter position.
		/// </summary>
		protected override ComponentItem CreateEntity(TypedDataReader dataReader)
		{
			// Quantity columns are decimals narrowed to float, and volume and weight columns are
			// read as float and widened to double. The nullable getters are used for the optional
			// foreign keys, so a DBNull there becomes null instead of throwing.
			return new ComponentItem(
				  dataReader.GetGuid(IdColumnName)
				, dataReader.GetInt64("Items_ID")
				, dataReader.GetString("ItemName")
				, dataReader.GetByte("ItemType")
				, dataReader.GetString("Description")
				, (float)dataReader.GetDecimal("SetupQuantity")
				, (float)dataReader.GetDecimal("UserQuantity")
				, (float)dataReader.GetDecimal("CalculatedQuantity")
				, dataReader.GetString("Note")
				, dataReader.GetNullableGuid("ApplicationCategoriesID")
				, dataReader.GetNullableGuid("SetsID")
				, dataReader.GetGuid("StructuresID")
				, dataReader.GetBoolean("IsSealed")
				, dataReader.GetNullableGuid("LaborCostSchemesID")

				, dataReader.GetInt64("ComponentItems_ID")
				, dataReader.GetTimeStamp("RecordVersion")
				, dataReader.GetGuid("TransactionsID")
				, dataReader.GetNullableInt64("AssociatedItems_Id")
				, dataReader.GetNullableGuid("AssociatedItemsID")
				, dataReader.GetEnum<ManualCostChangeStatus>("IsManualChange")
				, dataReader.GetBoolean("LinkSetupQuantityToQuantity")
				, dataReader.GetNullableGuid("ItemSettingsID")
				, dataReader.GetNullableGuid("ItemGroupsID")
				, dataReader.GetNullableGuid("WorkStationsID")
				, dataReader.GetNullableGuid("MaterialCostCategoriesId")
				, (double)dataReader.GetFloat("ActualVolume")
				, (double)dataReader.GetFloat("NominalVolume")
				, dataReader.GetInt64("CreatedTime")
				, dataReader.GetNullableInt64("Sets_ID")
				, dataReader.GetInt64("Structures_ID")
				, dataReader.GetInt64("Transactions_ID")
				, dataReader.GetInt32("RectangularPieces")
				, dataReader.GetInt32("PlatePieces")
				, dataReader.GetInt32("TotalPieces")
				, dataReader.GetEnum<MarkupCalculationMethod>("MarkupCalculationMethod")
				, dataReader.GetBoolean("IsSpecialOrder")
				, dataReader.GetBoolean("IsPackageItem")
				, (double)dataReader.GetFloat("Weight")
				, (double)dataReader.GetFloat("ShippingVolume")
				, dataReader.GetGuid("ChangeoverValueId")
				, dataReader.GetBoolean("IsBOMItem")
				);
		}

		/// <summary>
		/// Reads every row into an entity and links each child item to its parent's Guid as it
		/// goes. The result is materialised as an array, so the reader can be closed afterwards.
		/// </summary>
		public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
		{
			var entities = new List<ComponentItem> { };
			// Maps a parent's database id to its Guid. Only rows already read are in it, so the
			// query must return each parent row before any of its children.
			IDictionary<long, Guid> previousComponents = new Dictionary<long, Guid>();

			while (dataReader.Read())
			{
				var entity = CreateEntity(dataReader);
				// A row with AssociatedItems_ID set is a child. If its parent has not been read
				// yet, the dictionary indexer throws KeyNotFoundException. A parent row needs a
				// DatabaseId, and a repeated parent id makes Add throw ArgumentException. For
				// example, parent row (db 10) followed by child row (associated 10) gives the
				// child ParentItemsId equal to the parent's Guid.
				if (dataReader.GetNullableInt64("AssociatedItems_ID").HasValue)
				{
					//if child item: then set the Id of the already existing parent item found from the previously created items
					entity.ParentItemsId = previousComponents[dataReader.GetNullableInt64("AssociatedItems_ID").Value];
				}
				else
				{
					//if it's a parent: then add it to the dictionary as one that already exists in the database
					previousComponents.Add(entity.DatabaseId.Value, entity.Id);
				}

				entities.Add(entity);
			}
			return entities.ToArray();
		}

		protected override string GetEntityQueryStatement()
		{
			return null;
		}

		protected override string GetIdsQueryStatement(Type parentType)
		{
			throw new NotImplementedException();
		}

		protected override sealed string GetIdColumnName()
		{
			return IdColumnName;
		}

		/// <summary>
		/// The base class runs Update_Items with parameters from the array overload of
		/// FillUpdateCommandParams.
		/// </summary>
		protected override sealed string GetUpdateStatement()
		{
			return UpdateStoredProc;
		}

		protected override sealed string GetInsertStatement()
		{
			return InsertItemStoredProc;
		}

		protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid itemsId)
		{
			throw new NotImplementedException();
		}

		protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
		{
			throw new NotImplementedException();
		}

		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ComponentItem item)
		{
			throw new NotImplementedException();
		}

		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ComponentItem item)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Batch insert: the whole entity array goes to the procedure as a single structured
		/// parameter, not one command per entity.
		/// </summary>
		protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ComponentItem[] entities, EntityParentInfo[] entityParentInfoCollection)
		{
			// Sets the timeout from the batch size before the command runs. The timeout is scaled
			// by the same factor used in InsertComponents.
			TimeoutHelper.SetDbCommandTimeoutValue(dbCommand, entities.Count(), _itemQuantityFactor);

			// The parent info array is handed to the factory together with the entities, so the
			// table can carry each row's parent link. The update path passes null here.
			var itemsTvp = ItemDataTableFactory.CreateComponentItemDataTable(entities, entityParentInfoCollection);

			// SqlDbType.Structured makes ADO.NET send the DataTable as a table-valued parameter.
			// The casts to object select the SqlParameter(string, object) constructor.
			var paramItems = new SqlParameter("@tvpItems", (object)itemsTvp)
			{
				SqlDbType = SqlDbType.Structured
			};
			dbCommand.Parameters.Add(paramItems);
		}

		/// <summary>
		/// Updates send the same table shape as inserts, built with no parent info, so Update_Items
		/// must accept the same table type as Insert_Items.
		/// </summary>
		protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ComponentItem[] entities)
		{
			FillInsertCommandParams(ref db, ref dbCommand, entities, null);
		}

		/// <summary>
		/// Collects the database ids of the items and of their component children into one ID list
		/// for Del_Items.
		/// </summary>
		protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand,
			ComponentItem[] entities)
		{
			var itemIdList = new List<long>();

			foreach (var comp in entities)
			{
				// Child ids are added before the parents' own ids. Distinct only removes repeats
				// within one item's children, so an id shared by two items can appear twice in the
				// list.
				if (comp.ComponentItemsCollection.Any())
				{
					itemIdList.AddRange(comp.ComponentItemsCollection.Select(e => e.DatabaseId.Value).Distinct());
				}
			}
			// DatabaseId.Value throws InvalidOperationException for any item or child that has no
			// database id yet, so only items that have already been saved can be passed in.
			itemIdList.AddRange(entities.Select(e => e.DatabaseId.Value).Distinct());

			// Single-column table named ID, sent as a structured parameter under @ItemIdList.
			var itemIdListTvp = DACHelper.CreateDataTableForIdList(itemIdList, "ID");
			var paramIdList = new SqlParameter("@ItemIdList", itemIdListTvp)
			{
				SqlDbType = SqlDbType.Structured
			};
			dbCommand.Parameters.Add(paramIdList);
		}

		/// <summary>
		/// Key columns that start every attribute and result table, so each of their rows can be
		/// tied back to its component by Guid or database id. SQL Server matches DataTable columns
		/// to table-type columns by position, so the order in which columns are added is part of
		/// the contract with the procedures.
		/// </summary>
		private void CreateBaseColumns(DataColumnCollection cols)
		{
			cols.Add("ComponentItemsId", typeof(Guid));
			cols.Add("ComponentItems_Id", typeof(long));
		}

		/// <summary>
		/// Columns shared by roof, floor and wall tables. The roof/floor builder calls this first
		/// and then appends its own columns, so the positions keep the order base, shared,
		/// specific.
		/// </summary>
		private void CreateComponentAttributesRoofFloorWallColumns(DataColumnCollection cols)
		{
			CreateBaseColumns(cols);
			cols.Add("Type", typeof(string));
			cols.Add("StudSpacingDim", typeof(double));
			cols.Add("PliesQty", typeof(byte));
			cols.Add("DesignStatusFg", typeof(byte));
			cols.Add("SyncVersion", typeof(string));
			cols.Add("SheathingSheets", typeof(double));
			cols.Add("RippedBevelQty", typeof(byte));
		}

		/// <summary>
		/// Adds the truss columns shared by roof and floor tables after the shared roof/floor/wall
		/// columns. Roof and floor tables then add their own columns after these.
		/// </summary>
		private void CreateComponentAttributesRoofFloorColumns(DataColumnCollection cols)
		{
			CreateComponentAttributesRoofFloorWallColumns(cols);
			cols.Add("Reference", typeof(string));
			cols.Add("Description", typeof(string));
			cols.Add("TopChordPieceDepthDim", typeof(double));
			cols.Add("TopChordPieceWidthDim", typeof(double));
			cols.Add("TopChordSize", typeof(string));
			cols.Add("BottomChordPieceDepthDim", typeof(double));
			cols.Add("BottomChordPieceWidthDim", typeof(double));
			cols.Add("BottomChordSize", typeof(string));
			cols.Add("MaxSpanDim", typeof(double));
			cols.Add("RainLoadDim", typeof(double));
			cols.Add("FillerLengthDim", typeof(double));
			cols.Add("TrussCenterDim", typeof(double));
			cols.Add("LumberWidthDim", typeof(double));
			cols.Add("SpanDim", typeof(double));
			cols.Add("LeftTopPitchDim", typeof(double));
			cols.Add("RightTopPitchDim", typeof(double));
			cols.Add("LeftBottomPitchDim", typeof(double));
			cols.Add("RightBottomPitchDim", typeof(double));
			cols.Add("LeftTopChordOverhangDim", typeof(double));
			cols.Add("RightTopChordOverhangDim", typeof(double));
			cols.Add("LeftHandHeelHeightDim", typeof(double));
			cols.Add("RightHandHeelHeightDim", typeof(double));
			cols.Add("LeftHeelButtCutDim", typeof(double));
			cols.Add("RightHeelButtCutDim", typeof(double));
			cols.Add("LeftHeelBearingSizeDim", typeof(double));
			cols.Add("RightHeelBearingSizeDim", typeof(double));
			cols.Add("LeftCantileverDim", typeof(double));
			cols.Add("RightCantileverDim", typeof(double));
			cols.Add("LeftStubDim", typeof(double));
			cols.Add("RightStubDim", typeof(double));
			cols.Add("DeadLoadBotChordDim", typeof(double));
			cols.Add("LiveLoadBotChordDim", typeof(double));
			cols.Add("SnowLoadDim", typeof(double));
			cols.Add("DeadLoadTopChordDim", typeof(double));
			cols.Add("LiveLoadTopChordDim", typeof(double));
			cols.Add("LumberLoadFactor", typeof(double));
			cols.Add("UnplatedJointsQty", typeof(byte));
			cols.Add("BraceQty", typeof(byte));
			cols.Add("UniquePiecesQty", typeof(byte));
			cols.Add("JointQty", typeof(byte));
			cols.Add("CutQty", typeof(short));
			cols.Add("SplicesAll", typeof(byte));
			cols.Add("SplicesTop", typeof(byte));
			cols.Add("SplicesBottom", typeof(byte));
			cols.Add("SetupJointQty", typeof(byte));
			cols.Add("AngleSetupQty", typeof(byte));
			cols.Add("AngleChangeChordQty", typeof(byte));
			cols.Add("AngleChangeWebQty", typeof(byte));
			cols.Add("LengthChangeChordQty", typeof(byte));
			cols.Add("LengthChangeWebQty", typeof(byte));
			cols.Add("WidthChangeChordQty", typeof(byte));
			cols.Add("WidthChangeWebQty", typeof(byte));
			cols.Add("SingleBevelQty", typeof(byte));
			cols.Add("DoubleBevelQty", typeof(byte));
			cols.Add("MinPlyQty", typeof(byte));
			cols.Add("MaxPlyQty", typeof(byte));
			cols.Add("LumberOrientationFg", typeof(byte));
			cols.Add("ExposedWindFg", typeof(byte));
			cols.Add("SlipperySurfaceFg", typeof(byte));
			cols.Add("TopChordQty", typeof(byte));
			cols.Add("BottomChordQty", typeof(byte));
			cols.Add("GableTypeFg", typeof(byte));
			cols.Add("SpanCarriedDim", typeof(double));
			cols.Add("SheathOnFrontTrussDim", typeof(double));
			cols.Add("SheathOnBackTrussDim", typeof(double));
			cols.Add("SheathOnFrontPliesQty", typeof(byte));
			cols.Add("SheathOnBackPliesQty", typeof(byte));
			cols.Add("TotalPlateSetupPerTruss", typeof(byte));
			cols.Add("LoadingDescription", typeof(string));
			cols.Add("MemberQty", typeof(short));
			cols.Add("FullDesignStatus", typeof(short));
			cols.Add("SpliceBlockQty", typeof(byte));
			cols.Add("StitchPlateQty", typeof(byte));
		}

		/// <summary>
		/// Writes the two key columns that CreateBaseColumns defined.
		/// </summary>
		private void PopulateBaseColumns(DataRow row, Component component)
		{
			row["ComponentItemsId"] = component.Id;
			// A component that has not been saved yet has no database id, so DBNull is written and
			// the key is left for the procedure to assign.
			row["ComponentItems_Id"] = component.DatabaseId.HasValue ? (object)component.DatabaseId.GetValueOrDefault() : DBNull.Value;
		}

		/// <summary>
		/// Fills the columns from CreateComponentAttributesRoofFloorWallColumns. It is used
		/// directly for wall frames and through PopulateRoofFloorColumns for trusses.
		/// </summary>
		private void PopulateRoofFloorWallColumns(DataRow row, Component attributes)
		{
			PopulateBaseColumns(row, attributes);
			// A null type name is stored as an empty string, so the Type column is never DBNull.
			row["Type"] = attributes.EntityTypeName == null ? string.Empty : attributes.EntityTypeName;
			row["StudSpacingDim"] = attributes.StudSpacing;
			row["PliesQty"] = attributes.Ply;
			// When the design status has no value, 0 is stored as a byte.
			// ReadCommonRoofFloorWallProperties later reads that 0 back through GetEnum.
			if (attributes.DesignStatus.HasValue)
			{
				row["DesignStatusFg"] = attributes.DesignStatus;
			}
			else
			{
				row["DesignStatusFg"] = (byte)0;
			}

			row["SyncVersion"] = attributes.SyncVersion;
			row["SheathingSheets"] = attributes.NumberOfSheathingSheets;
			row["RippedBevelQty"] = attributes.RippedBevel;
		}

		/// <summary>
		/// Several column names differ from their property names (TrussCenterDim holds Centers,
		/// SpanDim holds BaseSpan, Left/RightTopChordOverhangDim hold Left/RightOverhang).
		/// ReadCommonRoofFloorProperties uses the same pairs when reading.
		/// </summary>
		private void PopulateRoofFloorColumns(DataRow row, ComponentRoofFloor attributes)
		{
			PopulateRoofFloorWallColumns(row, attributes);
			row["Reference"] = attributes.Reference;
			row["Description"] = attributes.Description;
			row["TopChordPieceDepthDim"] = attributes.TopChordPieceDepth;
			row["TopChordPieceWidthDim"] = attributes.TopChordPieceWidth;
			row["TopChordSize"] = attributes.TopChordSize;
			row["BottomChordPieceDepthDim"] = attributes.BottomChordPieceDepth;
			row["BottomChordPieceWidthDim"] = attributes.BottomChordPieceWidth;
			row["BottomChordSize"] = attributes.BottomChordSize;
			row["MaxSpanDim"] = attributes.MaxSpan;
			row["RainLoadDim"] = attributes.RainLoad;
			row["FillerLengthDim"] = attributes.FillerLength;
			row["TrussCenterDim"] = attributes.Centers;
			row["LumberWidthDim"] = attributes.LumberWidth;
			row["SpanDim"] = attributes.BaseSpan;
			row["LeftTopPitchDim"] = attributes.LeftTopPitch;
			row["RightTopPitchDim"] = attributes.RightTopPitch;
			row["LeftBottomPitchDim"] = attributes.LeftBottomPitch;
			row["RightBottomPitchDim"] = attributes.RightBottomPitch;
			row["LeftTopChordOverhangDim"] = attributes.LeftOverhang;
			row["RightTopChordOverhangDim"] = attributes.RightOverhang;
			row["LeftHandHeelHeightDim"] = attributes.LeftHeelHeight;
			row["RightHandHeelHeightDim"] = attributes.RightHeelHeight;
			row["LeftHeelButtCutDim"] = attributes.LeftHeelButtCut;
			row["RightHeelButtCutDim"] = attributes.RightHeelButtCut;
			row["LeftHeelBearingSizeDim"] = attributes.LeftHeelBearingSize;
			row["RightHeelBearingSizeDim"] = attributes.RightHeelBearingSize;
			row["LeftCantileverDim"] = attributes.LeftCantilever;
			row["RightCantileverDim"] = attributes.RightCantilever;
			row["LeftStubDim"] = attributes.LeftStub;
			row["RightStubDim"] = attributes.RightStub;
			row["DeadLoadBotChordDim"] = attributes.DeadLoadBotChord;
			row["LiveLoadBotChordDim"] = attributes.LiveLoadBotChord;
			row["SnowLoadDim"] = attributes.SnowLoad;
			row["DeadLoadTopChordDim"] = attributes.DeadLoadTopChord;
			row["LiveLoadTopChordDim"] = attributes.LiveLoadTopChord;
			row["LumberLoadFactor"] = attributes.LumberLoadFactor;
			row["UnplatedJointsQty"] = attributes.UnplatedJoints;
			row["BraceQty"] = attributes.Braces;
			row["UniquePiecesQty"] = attributes.UniquePiecesQty;

			// A missing joint count is stored as 0 rather than DBNull, so on reload it comes back
			// as 0 and not as no value.
			if (attributes.NumberOfJoints.HasValue)
			{
				row["JointQty"] = attributes.NumberOfJoints;
			}
			else
			{
				row["JointQty"] = (byte)0;
			}

			row["CutQty"] = attributes.Cuts;
			row["SplicesAll"] = attributes.SplicesAll;
			row["SplicesTop"] = attributes.SplicesTop;
			row["SplicesBottom"] = attributes.SplicesBottom;
			row["SetupJointQty"] = attributes.NumberOfSetupJoints;
			row["AngleSetupQty"] = attributes.AngleSetupQty;
			row["AngleChangeChordQty"] = attributes.AngleChangeChordQty;
			row["AngleChangeWebQty"] = attributes.AngleChangeWebQty;
			row["LengthChangeChordQty"] = attributes.LengthChangeForChords;
			row["LengthChangeWebQty"] = attributes.LengthChangeForWeb;
			row["WidthChangeChordQty"] = attributes.WidthChangeForChords;
			row["WidthChangeWebQty"] = attributes.WidthChangeForWebs;
			row["SingleBevelQty"] = attributes.SingleBevelQty;
			row["DoubleBevelQty"] = attributes.DoubleBevelQty;
			row["MinPlyQty"] = attributes.MinPlyQty;
			row["MaxPlyQty"] = attributes.MaxPlyQty;
			row["LumberOrientationFg"] = attributes.LumberOrientationFg;
			row["ExposedWindFg"] = attributes.ExposedWindFg;
			row["SlipperySurfaceFg"] = attributes.SlipperySurfaceFg;
			row["TopChordQty"] = attributes.NumberOfTopChords;
			row["BottomChordQty"] = attributes.NumberOfBottomChords;
			row["GableTypeFg"] = attributes.IsGableType;
			row["SpanCarriedDim"] = attributes.SpanCarried;
			row["SheathOnFrontTrussDim"] = attributes.SheathOnFrontTruss;
			row["SheathOnBackTrussDim"] = attributes.SheathOnBackTruss;
			row["SheathOnFrontPliesQty"] = attributes.SheathOnFrontPliesQty;
			row["SheathOnBackPliesQty"] = attributes.SheathOnBackPliesQty;
			row["TotalPlateSetupPerTruss"] = attributes.TotalPlateSetupPerTruss;
			row["LoadingDescription"] = attributes.LoadingDescription;
			row["MemberQty"] = attributes.MemberQty;
			row["FullDesignStatus"] = attributes.FullDesignStatus;
			row["SpliceBlockQty"] = attributes.NumberOfSpliceBlocks;
			row["StitchPlateQty"] = attributes.NumberOfStitchPlates;
		}

		/// <summary>
		/// Builds the six tables that Insert_ComponentItems and Update_ComponentItems take. Every
		/// component adds one item row plus one row per entity type result, and one row to exactly
		/// one attribute table chosen by ProductType. The out parameters are by-reference, so
		/// tables created before an exception are already visible to the caller's finally block.
		/// </summary>
		private void CreateDataTables(IEnumerable<Component> entities, out DataTable componentItemsTable
			, out DataTable entityTypeResultsTable
			, out DataTable roofAttributesTable, out DataTable floorAttributesTable, out DataTable wallAttributesTable
			, out DataTable wallComponentAttributesTable, bool componentItemReferenceExists)
		{
			// The order of these columns must match the order of the values in the Rows.Add call
			// inside the loop below, because that call fills columns by position.
			componentItemsTable = new DataTable();
			DataColumnCollection cols = componentItemsTable.Columns;
			cols.Add("ComponentItems_ID", typeof(long));
			cols.Add("ComponentItemsID", typeof(Guid));
			cols.Add("ProductType", typeof(byte));
			cols.Add("Version", typeof(int));
			cols.Add("DesignIsLocked", typeof(bool));
			cols.Add("EntityTypeID", typeof(Guid));
			// The same flag value is written on every row: true when called from UpdateComponents,
			// false from InsertComponents.
			cols.Add("ComponentItemReferenceExists", typeof(bool));
			cols.Add("RegionalAttributes", typeof(string));
			cols.Add("ProductionMethod", typeof(byte));
			cols.Add("ShippingHeight", typeof(double));
			cols.Add("ShippingLength", typeof(double));
			cols.Add("Length", typeof(double));
			cols.Add("Height", typeof(double));
			cols.Add("AlternateHeight", typeof(double));
			cols.Add("AlternateLength", typeof(double));
			cols.Add("CanEditEntityTypeResults", typeof(bool));
			cols.Add("RotationAngle", typeof(double));
			cols.Add("ComponentFilesId", typeof(Guid));
			cols.Add("PliesQty", typeof(byte));

			// One row per property/value pair of a component's entity type results, keyed by the
			// base columns.
			entityTypeResultsTable = new DataTable();
			cols = entityTypeResultsTable.Columns;
			CreateBaseColumns(cols);
			cols.Add("Property", typeof(short));
			cols.Add("Value", typeof(short));

			// The roof table is the roof/floor column set followed by the roof-only columns.
			// PopulateRoofFloorColumns and the roof case below fill the same columns.
			roofAttributesTable = new DataTable();
			cols = roofAttributesTable.Columns;
			CreateComponentAttributesRoofFloorColumns(cols);
			cols.Add("TrsHeightDim", typeof(double));
			cols.Add("AtticRoomWidthDim", typeof(double));
			cols.Add("AtticRoomHeightDim", typeof(double));
			cols.Add("ScrewQty", typeof(byte));
			cols.Add("OutsideGableStudPly", typeof(byte));
			cols.Add("PitchBreaks", typeof(byte));
			cols.Add("PitchBreaksTop", typeof(byte));
			cols.Add("PitchBreaksBottom", typeof(byte));
			cols.Add("ChordSegments", typeof(byte));
			cols.Add("TopChordSegments", typeof(byte));
			cols.Add("BottomChordSegments", typeof(byte));
			cols.Add("EndVerticalQty", typeof(byte));

			// The floor table is the same roof/floor column set followed by the floor-only
			// columns.
			floorAttributesTable = new DataTable();
			cols = floorAttributesTable.Columns;
			CreateComponentAttributesRoofFloorColumns(cols);
			cols.Add("PosiStrutType", typeof(string));
			cols.Add("FlrDepthDim", typeof(double));
			cols.Add("LeftEndConditionFg", typeof(byte));
			cols.Add("RightEndConditionFg", typeof(byte));
			cols.Add("TrussEndDetails", typeof(string));
			cols.Add("TopChordMembersQty", typeof(byte));
			cols.Add("BottomChordMembersQty", typeof(byte));

			// Wall frames share only the roof/floor/wall columns, not the truss columns, and then
			// add their own.
			wallAttributesTable = new DataTable();
			cols = wallAttributesTable.Columns;
			CreateComponentAttributesRoofFloorWallColumns(cols);
			cols.Add("AreaDim", typeof(double));
			cols.Add("HeightDim", typeof(double));
			cols.Add("ThicknessDim", typeof(double));
			cols.Add("LengthDim", typeof(double));
			cols.Add("RakeDim", typeof(double));
			cols.Add("InteriorFg", typeof(bool));
			cols.Add("LoadBearingFg", typeof(bool));
			cols.Add("ContainsStaggeredStudsFg", typeof(bool));
			cols.Add("PanelizedFabricationFg", typeof(bool));
			cols.Add("GroundedFg", typeof(bool));
			cols.Add("StudMaterial", typeof(string));
			cols.Add("SheathingFg", typeof(bool));
			cols.Add("ExternalSheathingAreaDim", typeof(double));
			cols.Add("InternalSheathingAreaDim", typeof(double));
			cols.Add("RakedFg", typeof(bool));
			cols.Add("MiterCutQty", typeof(byte));
			cols.Add("ManualMemberQty", typeof(byte));
			cols.Add("BundleName", typeof(string));
			cols.Add("BundleRow", typeof(short));
			cols.Add("BundlePosition", typeof(short));
			cols.Add("SinglePlyCriticalStudsQty", typeof(byte));
			cols.Add("DoublePlyCriticalStudsQty", typeof(byte));
			cols.Add("TriplePlyCriticalStudsQty", typeof(byte));
			cols.Add("SinglePlyNailingStudsQty", typeof(byte));
			cols.Add("DoublePlyNailingStudsQty", typeof(byte));
			cols.Add("TriplePlyNailingStudsQty", typeof(byte));
			cols.Add("SinglePlyKingStudsQty", typeof(byte));
			cols.Add("DoublePlyKingStudsQty", typeof(byte));
			cols.Add("TriplePlyKingStudsQty", typeof(byte));
			cols.Add("SinglePlyTrimmersQty", typeof(byte));
			cols.Add("DoublePlyTrimmersQty", typeof(byte));
			cols.Add("TriplePlyTrimmersQty", typeof(byte));
			cols.Add("SinglePlyHeadersQty", typeof(byte));
			cols.Add("DoublePlyHeadersQty", typeof(byte));
			cols.Add("TriplePlyHeadersQty", typeof(byte));
			cols.Add("SinglePlyWindowSillsQty", typeof(byte));
			cols.Add("DoublePlyWindowSillsQty", typeof(byte));
			cols.Add("TriplePlyWindowSillsQty", typeof(byte));
			cols.Add("SinglePlyFillerBottomNailersQty", typeof(byte));
			cols.Add("DoublePlyFillerBottomNailersQty", typeof(byte));
			cols.Add("TriplePlyFillerBottomNailersQty", typeof(byte));
			cols.Add("SingleStripBracingQty", typeof(byte));
			cols.Add("CrossStripBracingQty", typeof(byte));

			// Wall components carry only the base keys and their own columns, so
			// PopulateBaseColumns is the only shared populate step in that branch.
			wallComponentAttributesTable = new DataTable();
			cols = wallComponentAttributesTable.Columns;
			CreateBaseColumns(cols);
			cols.Add("WallComponentType", typeof(byte));
			cols.Add("PliesQty", typeof(byte));
			cols.Add("TemplateLibraryName", typeof(string));
			cols.Add("TemplateLibraryItemName", typeof(string));
			cols.Add("LengthDim", typeof(double));
			cols.Add("HeightDim", typeof(double));
			cols.Add("SavedAsOpeningFg", typeof(bool));
			cols.Add("OpeningWidthDim", typeof(double));
			cols.Add("OpeningHeightDim", typeof(double));

			// The components are walked once, and every table gains its rows in the same pass.
			foreach (Component e in entities)
			{
				// Values are given by position in the same order as the componentItemsTable
				// columns defined above. ProductType is cast to byte to match its column type.
				componentItemsTable.Rows.Add(e.DatabaseId, e.Id, (byte)e.ProductType, e.Version, e.DesignIsLocked, e.EntityTypeId,
					componentItemReferenceExists, e.RegionalAttributes, e.ProductionMethod, e.ShippingHeight, e.ShippingLength,
					e.Length, e.Height, e.AlternateHeight, e.AlternateLength, e.EntityTypeResults.CanEditEntityType,
					e.RotationAngle, e.ComponentFilesId, e.Ply);

				//Add Entity Type Results
				foreach (var kv in e.EntityTypeResults.Results)
				{
					// Each entry of the component's results dictionary becomes its own row, so a
					// component with no results adds nothing to this table.
					DataRow entityTypeRow = entityTypeResultsTable.NewRow();
					PopulateBaseColumns(entityTypeRow, e);
					entityTypeRow["Property"] = kv.Key;
					entityTypeRow["Value"] = kv.Value;
					entityTypeResultsTable.Rows.Add(entityTypeRow);
				}

				//Add attributes based on master component's product type
				switch (e.ProductType)
				{
					// The `as` casts in the cases below rely on ProductType matching the object's
					// runtime type. A roof-typed component that is not a ComponentRoof gives null,
					// and the first property access then throws NullReferenceException.
					case ProductCategoryEnum.RoofTrusses:
						{
							ComponentRoof comp = e as ComponentRoof;
							DataRow row = roofAttributesTable.NewRow();
							PopulateRoofFloorColumns(row, comp);
							row["TrsHeightDim"] = comp.TrussHeight;
							row["AtticRoomWidthDim"] = comp.AtticRoomWidthDim;
							row["AtticRoomHeightDim"] = comp.AtticRoomHeightDim;
							row["ScrewQty"] = comp.ScrewQty;
							row["OutsideGableStudPly"] = comp.OutsideGableStudPly;
							row["PitchBreaks"] = comp.PitchBreaks;
							row["PitchBreaksTop"] = comp.PitchBreaksTop;
							row["PitchBreaksBottom"] = comp.PitchBreaksBottom;
							row["ChordSegments"] = comp.ChordSegments;
							row["TopChordSegments"] = comp.ChordSegmentsTop;
							row["BottomChordSegments"] = comp.ChordSegmentsBottom;
							row["EndVerticalQty"] = comp.EndVerticalQty;
							roofAttributesTable.Rows.Add(row);
							break;
						}
					// Floor trusses get the shared truss columns plus the floor-only ones.
					case ProductCategoryEnum.FloorTrusses:
						{
							ComponentFloor comp = e as ComponentFloor;
							DataRow row = floorAttributesTable.NewRow();
							PopulateRoofFloorColumns(row, comp);
							row["PosiStrutType"] = comp.PosiStrutType;
							row["FlrDepthDim"] = comp.FloorDepth;
							row["LeftEndConditionFg"] = comp.LeftEndConditionFg;
							row["RightEndConditionFg"] = comp.RightEndConditionFg;
							row["TrussEndDetails"] = comp.TrussEndDetails;
							row["TopChordMembersQty"] = comp.TopChordMembers;
							row["BottomChordMembersQty"] = comp.BottomChordMembers;
							floorAttributesTable.Rows.Add(row);
							break;
						}
					// Wall panels go to one of two tables. The IsWallComponent flag decides which
					// one, not the object's type.
					case ProductCategoryEnum.WallPanels:
						{
							//Must separate Wall Frame and Wall Components, since not all wall components use the wall attributes
							if (!e.IsWallComponent)
							{
								// Wall frame: only the roof/floor/wall shared columns plus
								// wall-specific columns; LengthDim takes the frame's Length.
								ComponentWall comp = e as ComponentWall;
								DataRow row = wallAttributesTable.NewRow();
								PopulateRoofFloorWallColumns(row, comp);
								row["AreaDim"] = comp.Area;
								row["HeightDim"] = comp.WallHeight;
								row["ThicknessDim"] = comp.Thickness;
								row["LengthDim"] = comp.Length;
								row["RakeDim"] = comp.RakeDim;
								row["InteriorFg"] = comp.InteriorFg;
								row["LoadBearingFg"] = comp.LoadBearingFg;
								row["ContainsStaggeredStudsFg"] = comp.ContainsStaggeredStudsFg;
								row["PanelizedFabricationFg"] = comp.PanelizedFabricationFg;
								row["GroundedFg"] = comp.GroundedFg;
								row["StudMaterial"] = comp.StudMaterial;
								row["SheathingFg"] = comp.SheathingFg;
								row["ExternalSheathingAreaDim"] = comp.ExternalSheathingAreaDim;
								row["InternalSheathingAreaDim"] = comp.InternalSheathingAreaDim;
								row["RakedFg"] = comp.Raked;
								row["MiterCutQty"] = comp.MiterCutQty;
								row["ManualMemberQty"] = comp.ManualMemberQty;
								row["BundleName"] = comp.BundleName;
								row["BundleRow"] = comp.BundleRow;
								row["BundlePosition"] = comp.BundlePosition;
								row["SinglePlyCriticalStudsQty"] = comp.SinglePlyCriticalStudsQty;
								row["DoublePlyCriticalStudsQty"] = comp.DoublePlyCriticalStudsQty;
								row["TriplePlyCriticalStudsQty"] = comp.TriplePlyCriticalStudsQty;
								row["SinglePlyNailingStudsQty"] = comp.SinglePlyNailingStudsQty;
								row["DoublePlyNailingStudsQty"] = comp.DoublePlyNailingStudsQty;
								row["TriplePlyNailingStudsQty"] = comp.TriplePlyNailingStudsQty;
								row["SinglePlyKingStudsQty"] = comp.SinglePlyKingStudsQty;
								row["DoublePlyKingStudsQty"] = comp.DoublePlyKingStudsQty;
								row["TriplePlyKingStudsQty"] = comp.TriplePlyKingStudsQty;
								row["SinglePlyTrimmersQty"] = comp.SinglePlyTrimmersQty;
								row["DoublePlyTrimmersQty"] = comp.DoublePlyTrimmersQty;
								row["TriplePlyTrimmersQty"] = comp.TriplePlyTrimmersQty;
								row["SinglePlyHeadersQty"] = comp.SinglePlyHeadersQty;
								row["DoublePlyHeadersQty"] = comp.DoublePlyHeadersQty;
								row["TriplePlyHeadersQty"] = comp.TriplePlyHeadersQty;
								row["SinglePlyWindowSillsQty"] = comp.SinglePlyWindowSillsQty;
								row["DoublePlyWindowSillsQty"] = comp.DoublePlyWindowSillsQty;
								row["TriplePlyWindowSillsQty"] = comp.TriplePlyWindowSillsQty;
								row["SinglePlyFillerBottomNailersQty"] = comp.SinglePlyFillerBottomNailersQty;
								row["DoublePlyFillerBottomNailersQty"] = comp.DoublePlyFillerBottomNailersQty;
								row["TriplePlyFillerBottomNailersQty"] = comp.TriplePlyFillerBottomNailersQty;
								row["SingleStripBracingQty"] = comp.SingleStripBracingQty;
								row["CrossStripBracingQty"] = comp.CrossStripBracingQty;
								wallAttributesTable.Rows.Add(row);
							}
							else
							{
								// Wall component row: only the key columns plus its own. PliesQty
								// here comes from the wall component's own PliesQty, not from Ply.
								ComponentWallComponent comp = e as ComponentWallComponent;
								DataRow row = wallComponentAttributesTable.NewRow();
								PopulateBaseColumns(row, e);
								row["WallComponentType"] = comp.WallComponentType;
								row["PliesQty"] = comp.PliesQty;
								row["TemplateLibraryName"] = comp.TemplateLibraryName;
								row["TemplateLibraryItemName"] = comp.TemplateLibraryItemName;
								row["LengthDim"] = comp.Length;
								row["HeightDim"] = comp.HeightDim;
								row["SavedAsOpeningFg"] = comp.IsSavedAsOpening;
								row["OpeningWidthDim"] = comp.OpeningWidth;
								row["OpeningHeightDim"] = comp.OpeningHeight;
								wallComponentAttributesTable.Rows.Add(row);
							}
							break;
						}
					// Any other product type stops the whole batch. Rows already added for earlier
					// components stay in the tables, and the caller disposes them in its finally
					// block.
					default:
						throw new NotImplementedException(string.Format("Unexpected ProductType '{0}'", e.ProductType));
				}
			}
		}

		/// <summary>
		/// Single-row load used by batch loaders. It does not link parents, so ParentItemsId stays
		/// unset for children loaded this way.
		/// </summary>
		public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
		{
			return CreateEntity(dataReader);
		}

		/// <summary>
		/// Inserts a batch of items in one call and writes the timestamps and database ids the
		/// procedure returns back onto the matching entities.
		/// </summary>
		public void Insert(ComponentItem[] entities, EntityParentInfo[] entityParentInfoCollection)
		{
			DbCommand cmd = null;
			// GetInsertStatement(entities) comes from the base class. A null or empty result means
			// there is nothing to insert, and the method returns without opening a command.
			string insert = GetInsertStatement(entities);
			try
			{
				if (string.IsNullOrEmpty(insert))
				{
					//no items to insert
					return;
				}
				Database db = CreateDatabase();

				cmd = DACHelper.CreateCommand(db, insert);
				// Adds the structured @tvpItems parameter and sets the timeout from the batch
				// size.
				FillInsertCommandParams(ref db, ref cmd, entities, entityParentInfoCollection);

				SqlBinary rv = null;
				// Result rows are matched to entities by Guid. Two entities with the same Id make
				// ToDictionary throw ArgumentException, which the catch block wraps like any
				// database error.
				var guidComponentMap = entities.ToDictionary(item => item.Id);

				using (var reader = new TypedDataReader(ExecuteReader(db, cmd), false))
				{
					while (reader.Read())
					{
						// Expected result columns by position: 0 item Guid, 1 row version, 2
						// database id, 3 parent database id (nullable). The column order in
						// Insert_Items' output must stay in step with these indexes.
						rv = reader.GetTimeStamp(1);
						// Rows with a null version, or whose Guid is not in this batch, are
						// skipped, and those entities keep their previous values.
						if (!rv.IsNull && guidComponentMap.TryGetValue(reader.GetGuid(0), out ComponentItem component))
						{
							component.TimeStamp = rv;
							component.DatabaseId = reader.GetInt64(2);
							// Stores the parent's database id next to the entity's own, so later
							// writes can refer to the parent by its numeric key.
							component.ParentItemsDbId = reader.GetNullableInt64(3);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Every failure is passed to the shared exception handler first and then rethrown
				// as DACTransactionException. The procedure name and the original exception are
				// kept as the inner details.
				ExceptionHelper.Instance.ProcessException(ex);
				throw new DACTransactionException(GetType().Name, insert, ex.Message, ex);
			}
			finally
			{
				// The null check covers an early return or a failure before the command was
				// created.
				cmd?.Dispose();
			}
		}

		/// <summary>
		/// Bulk update through the base class. Items whose update conflicts are returned in
		/// conflictingEntities.
		/// </summary>
		public bool Update(ComponentItem[] entities, out IList<ComponentItem> conflictingEntities)
		{
			return UpdateBulkChanges(entities, out conflictingEntities);
		}

		/// <summary>
		/// Bulk delete through the base class, which runs Del_Items with the id list built in
		/// FillDeleteStoredProcedureParameters.
		/// </summary>
		public bool Delete(ComponentItem[] entities)
		{
			return DeleteBulkChanges(entities);
		}

		/// <summary>
		/// Saves component attributes for components that already exist. Only each component's
		/// timestamp is refreshed from the result; database ids are left as they are.
		/// </summary>
		public void UpdateComponents(IEnumerable<Component> components)
		{
			DataTable componentItemsTable = null;
			DataTable entityTypeResultsTable = null;
			DataTable roofAttributesTable = null;
			DataTable floorAttributesTable = null;
			DataTable wallAttributesTable = null;
			DataTable wallComponentAttributesTable = null;
			try
			{
				Database db = CreateDatabase();

				using (DbCommand cmd = DACHelper.CreateCommand(db, UpdateComponentStoredProc))
				{
					// Passes true for ComponentItemReferenceExists on every item row.
					CreateDataTables(components, out componentItemsTable, out entityTypeResultsTable, out roofAttributesTable, out floorAttributesTable, out wallAttributesTable, out wallComponentAttributesTable, true);
					SqlParameter param = new SqlParameter("@tvpComponentItems", componentItemsTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpEntityTypeResults", entityTypeResultsTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpRoofAttributes", roofAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpFloorAttributes", floorAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpWallAttributes", wallAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpWallComponentAttributes", wallComponentAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);

					// Built from a separate pass over components, so the sequence must return the
					// same objects each time it is enumerated.
					var guidComponentMap = components.ToDictionary(item => item.Id);

					using (var reader = new TypedDataReader(ExecuteReader(db, cmd), false))
					{
						while (reader.Read())
						{
							// In this result the version is column 0 and the Guid column 1, the
							// reverse of the layout Insert reads.
							var rv = reader.GetTimeStamp(0);
							if (!rv.IsNull && guidComponentMap.TryGetValue(reader.GetGuid(1), out Component component))
							{
								component.TimeStamp = rv;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw new DACTransactionException(GetType().Name, UpdateComponentStoredProc, e.Message, e);
			}
			finally
			{
				// The tables are disposed whether or not the call succeeded. Tables that
				// CreateDataTables never reached are still null and are skipped.
				componentItemsTable?.Dispose();
				entityTypeResultsTable?.Dispose();
				roofAttributesTable?.Dispose();
				floorAttributesTable?.Dispose();
				wallAttributesTable?.Dispose();
				wallComponentAttributesTable?.Dispose();
			}
		}

		/// <summary>
		/// Inserts new components with all their attribute tables in one call, then records each
		/// returned timestamp and database id on the component with the matching Guid.
		/// </summary>
		public void InsertComponents(IEnumerable<Component> components)
		{
			DataTable componentItemsTable = null;
			DataTable entityTypeResultsTable = null;
			DataTable roofAttributesTable = null;
			DataTable floorAttributesTable = null;
			DataTable wallAttributesTable = null;
			DataTable wallComponentAttributesTable = null;
			try
			{
				Database db = CreateDatabase();

				using (DbCommand cmd = DACHelper.CreateCommand(db, InsertComponentStoredProc))
				{
					// Timeout is scaled by component count, the same way as the item batch insert.
					TimeoutHelper.SetDbCommandTimeoutValue(cmd, components.Count(), _itemQuantityFactor);

					// Passes false for ComponentItemReferenceExists on every item row.
					CreateDataTables(components, out componentItemsTable, out entityTypeResultsTable, out roofAttributesTable, out floorAttributesTable, out wallAttributesTable, out wallComponentAttributesTable, false);
					SqlParameter param = new SqlParameter("@tvpComponentItems", componentItemsTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpEntityTypeResults", entityTypeResultsTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpRoofAttributes", roofAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpFloorAttributes", floorAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpWallAttributes", wallAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);
					param = new SqlParameter("@tvpWallComponentAttributes", wallComponentAttributesTable);
					param.SqlDbType = SqlDbType.Structured;
					cmd.Parameters.Add(param);

					// components is enumerated for Count, for the tables and for this map. A
					// lazily computed sequence would run again each time and must give the same
					// objects for the updates below to land.
					var guidComponentMap = components.ToDictionary(item => item.Id);

					using (var reader = new TypedDataReader(ExecuteReader(db, cmd), false))
					{
						while (reader.Read())
						{
							var rv = reader.GetTimeStamp(0);
							if (!rv.IsNull && guidComponentMap.TryGetValue(reader.GetGuid(1), out Component component))
							{
								component.TimeStamp = rv;
								// Without this database id, a new component could not be updated
								// or deleted later, since those paths key on DatabaseId.
								component.DatabaseId = reader.GetInt64(2);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw new DACTransactionException(GetType().Name, InsertComponentStoredProc, e.Message, e);
			}
			finally
			{
				componentItemsTable?.Dispose();
				entityTypeResultsTable?.Dispose();
				roofAttributesTable?.Dispose();
				floorAttributesTable?.Dispose();
				wallAttributesTable?.Dispose();
				wallComponentAttributesTable?.Dispose();
			}
		}

		/// <summary>
		/// Loads components by item database ids sent as a bigint table type. Unlike the other
		/// readers, it has no catch block, so failures reach the caller unchanged.
		/// </summary>
		public IEnumerable<Component> GetComponentsByItemIds(IEnumerable<long> itemIds)
		{
			Database db = CreateDatabase();
			IEnumerable<Component> results = new Component[] { };
			using (DbCommand cmd = DACHelper.CreateCommand(db, GetComponentsByItemsIdSql))
			{
				using (DataTable componentItemIdListTvp = DACHelper.CreateDataTableForIdList(itemIds, "ID"))
				{
					// TypeName names the SQL table type explicitly for the structured parameter;
					// the ID list helper provides the single ID column.
					var paramComponentItemsIdList = new SqlParameter("@tvpId", componentItemIdListTvp)
					{
						TypeName = "[LormeNix].[Generic_BigintType]",
						SqlDbType = SqlDbType.Structured
					};
					cmd.Parameters.Add(paramComponentItemsIdList);

					using (var reader = new TypedDataReader(ExecuteReader(db, cmd), false))
					{
						// GetComponents consumes all result sets while the reader is open. Its
						// deferred Select only reads an in-memory dictionary, so enumerating the
						// result after the reader is disposed still works.
						results = GetComponents(db, reader);
					}
				}
			}
			return results;
		}

		/// <summary>
		/// Loads all components of one structure or one transaction by its database id.
		/// </summary>
		public IEnumerable<Component> GetComponentsByStructureOrOTId(long structureorOTDbId, BusinessObjectType businessObjectType)
		{
			IEnumerable<Component> trackedComponents = Enumerable.Empty<Component>();
			try
			{
				Database db = CreateDatabase();

				// Structure picks the structure procedure; every other BusinessObjectType value
				// falls through to the transaction procedure and parameter.
				string getStoredProc = businessObjectType == BusinessObjectType.Structure ? GetComponentsByStructuresIdSql : GetComponentsByTransactionsIdSql;
				string paramName = businessObjectType == BusinessObjectType.Structure ? "@Structures_Id" : "@Transactions_Id";

				using (DbCommand cmd = DACHelper.CreateCommand(db, getStoredProc))
				{
					db.AddInParameter(cmd, paramName, DbType.Int64, structureorOTDbId);
					using (var reader = new TypedDataReader(ExecuteReader(db, cmd), false))
					{
						trackedComponents = GetComponents(db, reader);
					}
				}
			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				// The bare throw rethrows the same exception with its stack trace intact, after
				// the shared handler has seen it.
				throw;
			}
			return trackedComponents;
		}

		/// <summary>
		/// Deletes components by database id and reports whether the procedure's return code was 0.
		/// </summary>
		public bool DeleteComponents(Component[] components)
		{
			string delete = DeleteComponentsStoredProcedureSql;
			try
			{
				if (string.IsNullOrEmpty(delete))
				{
					//no items to delete
					return true;
				}
				Database db = CreateDatabase();
				using (DbCommand cmd = DACHelper.CreateCommand(db, delete))
				{
					// DatabaseId.Value throws for a component that was never saved. Distinct stops
					// an id from being sent twice when the same component appears more than once.
					DataTable componentItemIdListTvp = DACHelper.CreateDataTableForIdList(components.Select(e => e.DatabaseId.Value).Distinct(), "ID");
					var paramComponentItemsIdList = new SqlParameter("@tvpComponentItemsIdList", componentItemIdListTvp)
					{
						SqlDbType = SqlDbType.Structured
					};
					cmd.Parameters.Add(paramComponentItemsIdList);

					// Registered as a return-value parameter, so after execution it holds the
					// procedure's RETURN code instead of sending a value.
					DACHelper.AddCommandParameter(cmd, "@ReturnValue", DbType.Int16).Direction = ParameterDirection.ReturnValue;

					ExecuteNonQuery(db, cmd);

					// Only a return code of exactly 0 counts as success; any other code gives
					// false without an exception.
					return (int)db.GetParameterValue(cmd, "@ReturnValue") == 0;
				}
			}
			catch (Exception ex)
			{
				ExceptionHelper.Instance.ProcessException(ex);
				throw new DACTransactionException(GetType().Name, delete, ex.Message, ex);
			}
		}

		/// <summary>
		/// Builds components from the reader's result sets in a fixed order: component items,
		/// entity type results, then the roof, floor, wall and wall component attribute sets. Both
		/// dictionaries are keyed by the component's database id.
		/// </summary>
		private IEnumerable<Component> GetComponents(Database db, TypedDataReader dataReader)
		{
			Dictionary<long, ComponentData> components = new Dictionary<long, ComponentData>();
			Dictionary<long, ComponentListItem> componentListItems = new Dictionary<long, ComponentListItem>();

			//Component Items
			while (dataReader.Read())
			{
				long componentItemDbId = dataReader.GetInt64("ComponentItems_Id");
				// The first result set can hold several rows for one component. Only the first row
				// creates the object, and later rows with the same id are ignored.
				if (!components.ContainsKey(componentItemDbId))
				{
					//Create a new component of the correct Product Category, then set base properties
					Component component = null;
					// The concrete class is chosen here, before any attributes are read. The
					// attribute readers cast to that class, so the class must match the attribute
					// set the component's rows appear in.
					ProductCategoryEnum productCategory = dataReader.GetEnum<ProductCategoryEnum>("ProductType");
					if (productCategory == ProductCategoryEnum.RoofTrusses)
					{
						component = new ComponentRoof();
					}
					else if (productCategory == ProductCategoryEnum.FloorTrusses)
					{
						component = new ComponentFloor();
					}
					else
					{
						// Anything that is neither roof nor floor is treated as a wall. A row with
						// an associated item id becomes a ComponentWallComponent, and one without
						// becomes a wall frame.
						if (dataReader.GetNullableInt64("AssociatedItems_Id").HasValue)
						{
							component = new ComponentWallComponent();
						}
						else
						{
							component = new ComponentWall();
						}
					}
					component.Id = dataReader.GetGuid("ComponentItemsID");
					component.DatabaseId = componentItemDbId;
					component.Version = dataReader.GetNullableInt32("Version");
					component.EntityTypeId = dataReader.GetNullableGuid("EntityTypeID");
					component.TimeStamp = dataReader.GetTimeStamp("RecordVersion");
					component.DesignIsLocked = dataReader.GetBoolean("DesignIsLocked");
					component.RegionalAttributes = dataReader.GetString("RegionalAttributes");
					component.ProductType = productCategory;
					component.ProductionMethod = dataReader.GetEnum<ProductCategoryEnum>("ProductionMethod");
					component.ShippingHeight = dataReader.GetFloat("ShippingHeight");
					component.ShippingLength = dataReader.GetFloat("ShippingLength");
					component.Length = dataReader.GetFloat("Length");
					component.Height = dataReader.GetFloat("Height");
					component.AlternateHeight = dataReader.GetFloat("AlternateHeight");
					component.AlternateLength = dataReader.GetFloat("AlternateLength");
					component.RotationAngle = dataReader.GetFloat("RotationAngle");
					// ItemsId links the component to its item row. DatabaseId above is the
					// component's own key.
					component.ItemsId = dataReader.GetInt64("Items_Id");
					component.ComponentFilesId = dataReader.GetNullableGuid("ComponentFilesId");
					bool canEditEntityTypeResults = dataReader.GetBoolean("CanEditEntityTypeResults");
					// Both dictionaries get the same key. componentListItems is the form
					// GetComponentAttributes takes, and components also collects the entity type
					// results.
					componentListItems.Add(componentItemDbId, new ComponentListItem(componentItemDbId, component));
					components.Add(componentItemDbId, new ComponentData(component, canEditEntityTypeResults));
				}
			}

			//Component Type Results
			dataReader.NextResult();
			// The reader advances to the entity type results before this loop. Rows for components
			// not loaded in the first set are dropped.
			while (dataReader.Read())
			{
				long componentItemId = dataReader.GetInt64("ComponentItems_Id");
				ComponentData data;
				if (components.TryGetValue(componentItemId, out data))
				{
					// A repeated property for the same component overwrites the earlier value, so
					// the last row read wins.
					data.Results[dataReader.GetEnum<EntityTypeProperty>("Property")] = dataReader.GetInt16("Value");
				}
			}

			//Component Attributes
			//Sequence of result sets is very important
			GetComponentAttributes(componentListItems, dataReader);

			//Set Entity Type Results as complete
			foreach (var kv in components)
			{
				// EntityTypeResults is assigned only after every result row has been collected,
				// combining the finished dictionary with the edit flag from the first result set.
				ComponentData data = kv.Value;
				data.Component.EntityTypeResults = new EntityTypeResults(data.Results, data.CanEditEntityType);
			}

			// The Select is deferred, but it only projects the finished in-memory dictionary.
			return components.Values.Select(item => item.Component);
		}

		/// <summary>
		/// Reads the four attribute result sets into components already created. The reader must
		/// sit on the result set just before the roof attributes, because every block starts with
		/// NextResult.
		/// </summary>
		public static void GetComponentAttributes(Dictionary<long, ComponentListItem> componentsMap,
			TypedDataReader reader)
		{
			//Roof
			reader.NextResult();
			// Each block skips rows whose id is not in the map. A row whose component has a
			// different class fails inside the Create method's cast.
			while (reader.Read())
			{
				var componentItemDbId = reader.GetInt64("ComponentItems_Id");
				ComponentListItem component;
				if (componentsMap.TryGetValue(componentItemDbId, out component))
				{
					// The attributes are written onto the existing component object; the returned
					// value is not needed.
					CreateRoofAttributes(reader, component.ComponentItem);
				}
			}

			//Floor
			reader.NextResult();
			while (reader.Read())
			{
				var componentItemDbId = reader.GetInt64("ComponentItems_Id");
				ComponentListItem component;
				if (componentsMap.TryGetValue(componentItemDbId, out component))
				{
					CreateFloorAttributes(reader, component.ComponentItem);
				}
			}

			//Wall
			reader.NextResult();
			while (reader.Read())
			{
				var componentItemDbId = reader.GetInt64("ComponentItems_Id");
				ComponentListItem component;
				if (componentsMap.TryGetValue(componentItemDbId, out component))
				{
					// Wall frame attributes are read onto the component built as ComponentWall in
					// GetComponents.
					CreateWallAttributes(reader, component.ComponentItem);
				}
			}

			//Wall Component
			reader.NextResult();
			while (reader.Read())
			{
				long componentItemDbId = reader.GetInt64("ComponentItems_Id");
				ComponentListItem component;
				if (componentsMap.TryGetValue(componentItemDbId, out component))
				{
					// Wall component rows are read onto objects created as ComponentWallComponent,
					// that is, rows that had an associated item id.
					CreateWallComponentAttributes(reader, component.ComponentItem);
				}
			}
		}

		/// <summary>
		/// Reverses PopulateRoofFloorWallColumns column by column. Any column renamed or retyped on
		/// one side must change on the other as well.
		/// </summary>
		private static void ReadCommonRoofFloorWallProperties(TypedDataReader reader, Component attributes)
		{
			attributes.EntityTypeName = reader.GetString("Type");
			attributes.StudSpacing = reader.GetDouble("StudSpacingDim");
			attributes.Ply = reader.GetByte("PliesQty");
			// A status saved while empty was written as 0, so here it comes back as whatever
			// GetEnum returns for 0.
			attributes.DesignStatus = reader.GetEnum<SimpleDesignStatus>("DesignStatusFg");
			attributes.SyncVersion = reader.GetString("SyncVersion");
			attributes.NumberOfSheathingSheets = reader.GetDouble("SheathingSheets");
			attributes.RippedBevel = reader.GetByte("RippedBevelQty");
		}

		/// <summary>
		/// Reads the shared truss columns, using the same column-to-property pairs as
		/// PopulateRoofFloorColumns. For example, TrussCenterDim goes into Centers and SpanDim into
		/// BaseSpan.
		/// </summary>
		private static void ReadCommonRoofFloorProperties(TypedDataReader reader, ComponentRoofFloor attributes)
		{
			ReadCommonRoofFloorWallProperties(reader, attributes);
			attributes.Reference = reader.GetString("Reference");
			attributes.Description = reader.GetString("Description");
			attributes.TopChordPieceDepth = reader.GetDouble("TopChordPieceDepthDim");
			attributes.TopChordPieceWidth = reader.GetDouble("TopChordPieceWidthDim");
			attributes.TopChordSize = reader.GetString("TopChordSize");
			attributes.BottomChordPieceDepth = reader.GetDouble("BottomChordPieceDepthDim");
			attributes.BottomChordPieceWidth = reader.GetDouble("BottomChordPieceWidthDim");
			attributes.BottomChordSize = reader.GetString("BottomChordSize");
			attributes.MaxSpan = reader.GetDouble("MaxSpanDim");
			attributes.RainLoad = reader.GetDouble("RainLoadDim");
			attributes.FillerLength = reader.GetDouble("FillerLengthDim");
			attributes.Centers = reader.GetDouble("TrussCenterDim");
			attributes.LumberWidth = reader.GetDouble("LumberWidthDim");
			attributes.BaseSpan = reader.GetDouble("SpanDim");
			attributes.LeftTopPitch = reader.GetDouble("LeftTopPitchDim");
			attributes.RightTopPitch = reader.GetDouble("RightTopPitchDim");
			attributes.LeftBottomPitch = reader.GetDouble("LeftBottomPitchDim");
			attributes.RightBottomPitch = reader.GetDouble("RightBottomPitchDim");
			attributes.LeftOverhang = reader.GetDouble("LeftTopChordOverhangDim");
			attributes.RightOverhang = reader.GetDouble("RightTopChordOverhangDim");
			attributes.LeftHeelHeight = reader.GetDouble("LeftHandHeelHeightDim");
			attributes.RightHeelHeight = reader.GetDouble("RightHandHeelHeightDim");
			attributes.LeftHeelButtCut = reader.GetDouble("LeftHeelButtCutDim");
			attributes.RightHeelButtCut = reader.GetDouble("RightHeelButtCutDim");
			attributes.LeftHeelBearingSize = reader.GetDouble("LeftHeelBearingSizeDim");
			attributes.RightHeelBearingSize = reader.GetDouble("RightHeelBearingSizeDim");
			attributes.LeftCantilever = reader.GetDouble("LeftCantileverDim");
			attributes.RightCantilever = reader.GetDouble("RightCantileverDim");
			attributes.LeftStub = reader.GetDouble("LeftStubDim");
			attributes.RightStub = reader.GetDouble("RightStubDim");
			attributes.DeadLoadBotChord = reader.GetDouble("DeadLoadBotChordDim");
			attributes.LiveLoadBotChord = reader.GetDouble("LiveLoadBotChordDim");
			attributes.SnowLoad = reader.GetDouble("SnowLoadDim");
			attributes.DeadLoadTopChord = reader.GetDouble("DeadLoadTopChordDim");
			attributes.LiveLoadTopChord = reader.GetDouble("LiveLoadTopChordDim");
			attributes.LumberLoadFactor = reader.GetDouble("LumberLoadFactor");
			attributes.UnplatedJoints = reader.GetByte("UnplatedJointsQty");
			attributes.Braces = reader.GetByte("BraceQty");
			attributes.UniquePiecesQty = reader.GetByte("UniquePiecesQty");
			// A JointQty written as 0 for an empty count is read back as 0.
			attributes.NumberOfJoints = reader.GetByte("JointQty");
			attributes.Cuts = reader.GetInt16("CutQty");
			attributes.SplicesAll = reader.GetByte("SplicesAll");
			attributes.SplicesTop = reader.GetByte("SplicesTop");
			attributes.SplicesBottom = reader.GetByte("SplicesBottom");
			attributes.NumberOfSetupJoints = reader.GetByte("SetupJointQty");
			attributes.AngleSetupQty = reader.GetByte("AngleSetupQty");
			attributes.AngleChangeChordQty = reader.GetByte("AngleChangeChordQty");
			attributes.AngleChangeWebQty = reader.GetByte("AngleChangeWebQty");
			attributes.LengthChangeForChords = reader.GetByte("LengthChangeChordQty");
			attributes.LengthChangeForWeb = reader.GetByte("LengthChangeWebQty");
			attributes.WidthChangeForChords = reader.GetByte("WidthChangeChordQty");
			attributes.WidthChangeForWebs = reader.GetByte("WidthChangeWebQty");
			attributes.SingleBevelQty = reader.GetByte("SingleBevelQty");
			attributes.DoubleBevelQty = reader.GetByte("DoubleBevelQty");
			attributes.MinPlyQty = reader.GetByte("MinPlyQty");
			attributes.MaxPlyQty = reader.GetByte("MaxPlyQty");
			attributes.LumberOrientationFg = reader.GetEnum<LumberOrientation>("LumberOrientationFg");
			attributes.ExposedWindFg = reader.GetByte("ExposedWindFg");
			attributes.SlipperySurfaceFg = reader.GetByte("SlipperySurfaceFg");
			attributes.NumberOfTopChords = reader.GetByte("TopChordQty");
			attributes.NumberOfBottomChords = reader.GetByte("BottomChordQty");
			attributes.IsGableType = reader.GetByte("GableTypeFg");
			attributes.SpanCarried = reader.GetDouble("SpanCarriedDim");
			attributes.SheathOnFrontTruss = reader.GetDouble("SheathOnFrontTrussDim");
			attributes.SheathOnBackTruss = reader.GetDouble("SheathOnBackTrussDim");
			attributes.SheathOnFrontPliesQty = reader.GetByte("SheathOnFrontPliesQty");
			attributes.SheathOnBackPliesQty = reader.GetByte("SheathOnBackPliesQty");
			attributes.TotalPlateSetupPerTruss = reader.GetByte("TotalPlateSetupPerTruss");
			attributes.LoadingDescription = reader.GetString("LoadingDescription");
			attributes.MemberQty = reader.GetInt16("MemberQty");
			attributes.FullDesignStatus = reader.GetEnum<DesignStatus>("FullDesignStatus");
			attributes.NumberOfSpliceBlocks = reader.GetByte("SpliceBlockQty");
			attributes.NumberOfStitchPlates = reader.GetByte("StitchPlateQty");
		}

		/// <summary>
		/// Casts with `as`, so a component that is not a ComponentRoof gives null and
		/// ReadCommonRoofFloorProperties then throws NullReferenceException.
		/// </summary>
		private static ComponentRoof CreateRoofAttributes(TypedDataReader reader, Component component)
		{
			ComponentRoof attributes = component as ComponentRoof;
			ReadCommonRoofFloorProperties(reader, attributes);
			attributes.TrussHeight = reader.GetDouble("TrsHeightDim");
			attributes.AtticRoomWidthDim = reader.GetDouble("AtticRoomWidthDim");
			attributes.AtticRoomHeightDim = reader.GetDouble("AtticRoomHeightDim");
			attributes.ScrewQty = reader.GetByte("ScrewQty");
			attributes.OutsideGableStudPly = reader.GetByte("OutsideGableStudPly");
			attributes.PitchBreaks = reader.GetByte("PitchBreaks");
			attributes.PitchBreaksTop = reader.GetByte("PitchBreaksTop");
			attributes.PitchBreaksBottom = reader.GetByte("PitchBreaksBottom");
			attributes.ChordSegments = reader.GetByte("ChordSegments");
			attributes.ChordSegmentsTop = reader.GetByte("TopChordSegments");
			attributes.ChordSegmentsBottom = reader.GetByte("BottomChordSegments");
			attributes.EndVerticalQty = reader.GetByte("EndVerticalQty");
			return attributes;
		}

		/// <summary>
		/// Same pattern for floors: shared truss columns first, then the floor-specific columns.
		/// </summary>
		private static ComponentFloor CreateFloorAttributes(TypedDataReader reader, Component component)
		{
			ComponentFloor attributes = component as ComponentFloor;
			ReadCommonRoofFloorProperties(reader, attributes);
			attributes.PosiStrutType = reader.GetString("PosiStrutType");
			attributes.FloorDepth = reader.GetDouble("FlrDepthDim");
			attributes.LeftEndConditionFg = reader.GetByte("LeftEndConditionFg");
			attributes.RightEndConditionFg = reader.GetByte("RightEndConditionFg");
			attributes.TrussEndDetails = reader.GetString("TrussEndDetails");
			attributes.TopChordMembers = reader.GetByte("TopChordMembersQty"); 
			attributes.BottomChordMembers = reader.GetByte("BottomChordMembersQty");
			return attributes;
		}

		/// <summary>
		/// Wall frames read only the roof/floor/wall shared columns, not the truss set, then the
		/// wall-specific columns.
		/// </summary>
		private static ComponentWall CreateWallAttributes(TypedDataReader reader, Component component)
		{
			ComponentWall attributes = component as ComponentWall;
			ReadCommonRoofFloorWallProperties(reader, attributes);
			attributes.Area = reader.GetDouble("AreaDim");
			attributes.WallHeight = reader.GetDouble("HeightDim");
			attributes.Thickness = reader.GetDouble("ThicknessDim");
			// This replaces the Length read from the first result set, because the attribute sets
			// are read after the component items.
			attributes.Length = reader.GetDouble("LengthDim");
			attributes.RakeDim = reader.GetDouble("RakeDim");
			attributes.InteriorFg = reader.GetBoolean("InteriorFg");
			attributes.LoadBearingFg = reader.GetBoolean("LoadBearingFg");
			attributes.ContainsStaggeredStudsFg = reader.GetBoolean("ContainsStaggeredStudsFg");
			attributes.PanelizedFabricationFg = reader.GetBoolean("PanelizedFabricationFg");
			attributes.GroundedFg = reader.GetBoolean("GroundedFg");
			attributes.StudMaterial = reader.GetString("StudMaterial");
			attributes.SheathingFg = reader.GetBoolean("SheathingFg");
			attributes.ExternalSheathingAreaDim = reader.GetDouble("ExternalSheathingAreaDim");
			attributes.InternalSheathingAreaDim = reader.GetDouble("InternalSheathingAreaDim");
			attributes.Raked = reader.GetBoolean("RakedFg");
			attributes.MiterCutQty = reader.GetByte("MiterCutQty");
			attributes.ManualMemberQty = reader.GetByte("ManualMemberQty");
			attributes.BundleName = reader.GetString("BundleName");
			attributes.BundleRow = reader.GetInt16("BundleRow");
			attributes.BundlePosition = reader.GetInt16("BundlePosition");
			attributes.SinglePlyCriticalStudsQty = reader.GetByte("SinglePlyCriticalStudsQty");
			attributes.DoublePlyCriticalStudsQty = reader.GetByte("DoublePlyCriticalStudsQty");
			attributes.TriplePlyCriticalStudsQty = reader.GetByte("TriplePlyCriticalStudsQty");
			attributes.SinglePlyNailingStudsQty = reader.GetByte("SinglePlyNailingStudsQty");
			attributes.DoublePlyNailingStudsQty = reader.GetByte("DoublePlyNailingStudsQty");
			attributes.TriplePlyNailingStudsQty = reader.GetByte("TriplePlyNailingStudsQty");
			attributes.SinglePlyKingStudsQty = reader.GetByte("SinglePlyKingStudsQty");
			attributes.DoublePlyKingStudsQty = reader.GetByte("DoublePlyKingStudsQty");
			attributes.TriplePlyKingStudsQty = reader.GetByte("TriplePlyKingStudsQty");
			attributes.SinglePlyTrimmersQty = reader.GetByte("SinglePlyTrimmersQty");
			attributes.DoublePlyTrimmersQty = reader.GetByte("DoublePlyTrimmersQty");
			attributes.TriplePlyTrimmersQty = reader.GetByte("TriplePlyTrimmersQty");
			attributes.SinglePlyHeadersQty = reader.GetByte("SinglePlyHeadersQty");
			attributes.DoublePlyHeadersQty = reader.GetByte("DoublePlyHeadersQty");
			attributes.TriplePlyHeadersQty = reader.GetByte("TriplePlyHeadersQty");
			attributes.SinglePlyWindowSillsQty = reader.GetByte("SinglePlyWindowSillsQty");
			attributes.DoublePlyWindowSillsQty = reader.GetByte("DoublePlyWindowSillsQty");
			attributes.TriplePlyWindowSillsQty = reader.GetByte("TriplePlyWindowSillsQty");
			attributes.SinglePlyFillerBottomNailersQty = reader.GetByte("SinglePlyFillerBottomNailersQty");
			attributes.DoublePlyFillerBottomNailersQty = reader.GetByte("DoublePlyFillerBottomNailersQty");
			attributes.TriplePlyFillerBottomNailersQty = reader.GetByte("TriplePlyFillerBottomNailersQty");
			attributes.SingleStripBracingQty = reader.GetByte("SingleStripBracingQty");
			attributes.CrossStripBracingQty = reader.GetByte("CrossStripBracingQty");
			return attributes;
		}

		/// <summary>
		/// Reads a wall component row onto a component expected to be a ComponentWallComponent;
		/// every property access goes through an `as` cast.
		/// </summary>
		private static ComponentWallComponent CreateWallComponentAttributes(TypedDataReader reader, Component component)
		{
			// Setting the flag makes a later save send this component to the wall component table
			// in CreateDataTables rather than the wall frame table.
			component.IsWallComponent = true;
			(component as ComponentWallComponent).WallComponentType = reader.GetEnum<WoodWallComponentType>("WallComponentType");
			(component as ComponentWallComponent).PliesQty = reader.GetByte("PliesQty");
			(component as ComponentWallComponent).TemplateLibraryName = reader.GetString("TemplateLibraryName");
			(component as ComponentWallComponent).TemplateLibraryItemName = reader.GetString("TemplateLibraryItemName");
			(component as ComponentWallComponent).Length = reader.GetDouble("LengthDim");
			(component as ComponentWallComponent).HeightDim = reader.GetDouble("HeightDim");
			(component as ComponentWallComponent).IsSavedAsOpening = reader.GetBoolean("SavedAsOpeningFg");
			(component as ComponentWallComponent).OpeningWidth = reader.GetDouble("OpeningWidthDim");
			(component as ComponentWallComponent).OpeningHeight = reader.GetDouble("OpeningHeightDim");
			return (component as ComponentWallComponent);
		}

		/// <summary>
		/// Get component member polygons indexed by component ID
		/// </summary>
		/// <param name="componentItemIds">Component item IDs</param>
		/// <returns>Static Component piece geometry(polygons) indexed by component ID</returns>
		internal Dictionary<long, IEnumerable<IComponentMember>> GetComponentMemberPolygons(IEnumerable<long> componentItemIds)
		{
			// Builds one geometry list per component: rows are grouped first by component id and
			// then by piece id, and each piece's points become one polygon.
			var componentMemberGeometryCollection = new Dictionary<long, IEnumerable<IComponentMember>>();
			// Distinct is deferred and runs when the id table is built, so each id is sent once
			// even if the caller repeats it.
			componentItemIds = componentItemIds.Distinct();
			try
			{
				var db = CreateDatabase();

				// Component database id → piece id → that piece's point rows, in the order they
				// arrive.
				var pointsMap = new Dictionary<long, Dictionary<long, List<PointData>>>();

				using (var componentItemsImagesCommand = DACHelper.CreateCommand(db, GetComponentItemImagesByItemsId))
				{
					using (var componentItemIdListTvp = DACHelper.CreateDataTableForIdList(componentItemIds, "ID"))
					{
						var paramIdList = new SqlParameter("@ComponentItemsIdList", componentItemIdListTvp)
						{
							TypeName = "[LormeNix].[Generic_BigintType]",
							SqlDbType = SqlDbType.Structured
						};

						componentItemsImagesCommand.Parameters.Add(paramIdList);
						using (var reader = new TypedDataReader(ExecuteReader(db, componentItemsImagesCommand), false))
						{
							while (reader.Read())
							{
								//component id
								var componentItemId = reader.GetInt64("ComponentItems_Id");

								//piece id
								var componentPieceId = reader.GetInt64("ComponentPieces_Id");

								//Point data
								var point = new Point2D(reader.GetFloat("XDim"), reader.GetFloat("YDim"));
								// Each row carries one point plus piece-level values; the two
								// boolean flags are stored as 1 or 0.
								var pointData = new PointData(
									reader.GetEnum<PosiStyle>("PosiStyle"),
									reader.GetEnum<ComponentPieceType>("ComponentPieceType"),
									reader.GetInt16("PointOrder"),
									point,
									reader.GetBoolean("TurboLeftFg") ? 1 : 0,
									reader.GetBoolean("TurboRightFg") ? 1 : 0,
									reader.GetByte("VerticesFirstEnd")
									);

								Dictionary<long, List<PointData>> itemIdPointsDictionary;
								// Adds the point to its piece's list, creating the component entry
								// and the piece list on first sight.
								if (pointsMap.TryGetValue(componentItemId, out itemIdPointsDictionary))
								{
									List<PointData> piecePointDataCollection;
									if (itemIdPointsDictionary.TryGetValue(componentPieceId, out piecePointDataCollection))
									{
										piecePointDataCollection.Add(pointData);
									}
									else
									{
										itemIdPointsDictionary.Add(componentPieceId, new List<PointData> { pointData });
									}

								}
								else
								{
									pointsMap.Add(componentItemId, new Dictionary<long, List<PointData>> { { componentPieceId, new List<PointData> { pointData } } });
								}
							}
						}
					}
				}

				foreach (var kv in pointsMap)
				{
					var componentMemberGeometry = new List<ItemGeometry>();
					foreach (var innerKv in kv.Value)
					{
						// Points are sorted by PointOrder before forming the polygon; for example
						// rows with orders 2, 0, 1 give points in order 0, 1, 2. The piece-level
						// values come from the first row in arrival order, so they should be the
						// same on every row of a piece.
						var itemGeometry = new ItemGeometry(new Polygon2D(innerKv.Value.OrderBy(x => x.PointOrder).Select(x => x.Point))
						, innerKv.Value.First().NumPointsOnFirstEnd
						, innerKv.Value.First().PosiStyle
						, innerKv.Value.First().PieceType
						, innerKv.Value.First().TurboLeftFlag
						, innerKv.Value.First().TurboRightFlag);

						componentMemberGeometry.Add(itemGeometry);
					}
					// Components with no point rows get no entry, so callers must allow for ids
					// missing from the returned dictionary.
					componentMemberGeometryCollection.Add(kv.Key, componentMemberGeometry);
				}

			}
			catch (Exception e)
			{
				ExceptionHelper.Instance.ProcessException(e);
				throw;
			}

			return componentMemberGeometryCollection;
		}

		/// <summary>
		/// Immutable holder for one point row, used only inside GetComponentMemberPolygons while
		/// grouping.
		/// </summary>
		private class PointData
		{
			readonly PosiStyle _posiStyle;
			readonly ComponentPieceType _pieceType;
			readonly short _pointOrder;
			readonly Point2D _point;
			readonly int _turboLeftFlag;
			readonly int _turboRightFlag;
			readonly int _numPointsOnFirstEnd;

			/// <summary>
			/// The itemOrder argument is stored as the point's order, and ItemGeometry later
			/// receives numPointsOnFirstEnd.
			/// </summary>
			public PointData(PosiStyle posiStyle, ComponentPieceType pieceType,
				short itemOrder, Point2D point, int turboLeftFlag, int turboRightFlag,
				int numPointsOnFirstEnd)
			{
				_posiStyle = posiStyle;
				_pieceType = pieceType;
				_pointOrder = itemOrder;
				_point = point;
				_turboLeftFlag = turboLeftFlag;
				_turboRightFlag = turboRightFlag;
				_numPointsOnFirstEnd = numPointsOnFirstEnd;
			}

			public Point2D Point
			{
				get { return _point; }
			}

			public short PointOrder
			{
				get { return _pointOrder; }
			}
			public ComponentPieceType PieceType
			{
				get { return _pieceType; }
			}

			public PosiStyle PosiStyle
			{
				get { return _posiStyle; }
			}

			public int TurboLeftFlag
			{
				get { return _turboLeftFlag; }
			}

			public int TurboRightFlag
			{
				get { return _turboRightFlag; }
			}

			public int NumPointsOnFirstEnd
			{
				get { return _numPointsOnFirstEnd; }
			}
		}

		/// <summary>
		/// Pairs a component being loaded with the entity type results collected for it and its
		/// edit flag, until GetComponents builds the final EntityTypeResults.
		/// </summary>
		public sealed class ComponentData
		{
			/// <summary>
			/// Filled row by row while the entity type result set is read; the values come from
			/// Int16 columns.
			/// </summary>
			readonly Dictionary<EntityTypeProperty, int> _results = new Dictionary<EntityTypeProperty, int>();
			readonly Component _component;
			readonly bool _canEditEntityType;

			public Component Component
			{
				get { return _component; }
			}

			public bool CanEditEntityType
			{
				get { return _canEditEntityType; }
			}

			public Dictionary<EntityTypeProperty, int> Results
			{
				get { return _results; }
			}

			public ComponentData(Component component, bool canEditEntityType)
			{
				_component = component;
				_canEditEntityType = canEditEntityType;
			}
		}
	}
}
