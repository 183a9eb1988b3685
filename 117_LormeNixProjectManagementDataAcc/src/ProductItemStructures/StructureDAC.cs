/*
 * Reads and writes Structure rows in the business-management database, mostly through stored
 * procedures and, for a few queries, through inline SQL text. The RootEntitySPDAC base drives the
 * standard load, insert, update and delete paths through the statement-name and Fill…CommandParams
 * overrides, and CreateEntities turns the multi-result reader from a load into entities. A
 * structure's import pattern and its optional manual-component, release-group, package and BOM
 * shopping-cart settings share one ModelImportPattern column: ExtractModelImportPatternFromRootXML
 * splits that column on read, and WrapCombinedXML rebuilds it on write. The remaining members are
 * lookups and batch updates that pass id lists as table-valued parameters. Most of them hand
 * errors to ExceptionHelper and then rethrow.
 */
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Settings;
using LormeNix.Materials.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
   /// <summary>
   /// Sealed data-access class for Structure. The base type calls the Get…Statement and
   /// Fill…CommandParams overrides below for its procedure-based load, insert, update and delete.
   /// GetSelectChildrenEntitiesSqlString supplies the statement that loads all structures of a
   /// transaction, and CreateEntities builds entities from the resulting reader.
   /// </summary>
   public sealed class StructureDAC : RootEntitySPDAC<Structure>, IChildrenOfMasterContainerDAC, IEntityCreator
   {
      #region [Private, Constants]

      /// <summary>
      /// Column read by GetChildIdsThatCanBeLocked for each lockable child id.
      /// </summary>
      private const string _childIdColumn = "ChildId";
      /// <summary>
      /// Element names shared by ExtractModelImportPatternFromRootXML and WrapCombinedXML, which
      /// must agree because one parses what the other writes. ImportPatternSettings is the wrapper
      /// root, and the next two names are direct children that hold the import template and the
      /// manual component settings.
      /// </summary>
      private const string _importPatternRootNodeName = "ImportPatternSettings";
      private const string _importPatternChildNodeName = "ArrayOfImportTemplateNode";
      private const string _manualComponentChildNodeName = "ArrayOfManualComponentSetting";
      /// <summary>
      /// ImportGroupNode children are told apart by their Name attribute, which must equal one of
      /// the three setting names below. A group with any other Name, or with none, is ignored on
      /// read.
      /// </summary>
      private const string _importGroupNodeName = "ImportGroupNode";
      private const string _nameAttribute = "Name";
      private const string _releaseGroupSettingAttributeName = "ReleaseGroupSetting";
      private const string _packageGroupSettingAttributeName = "PackageGroupSetting";
      private const string _bomShoppingCartsSettingAttributeName = "BOMShoppingCartsSetting";

      /// <summary>
      /// Stored in place of default(DateTime), which is year 1, when a sync time is unset. SQL
      /// Server's datetime type cannot hold dates before 1753; see CreateSyncVersionDataTable.
      /// </summary>
      private readonly DateTime _defaultModelInteractionSqlDateTime = new DateTime(1900, 1, 1);
      private readonly string _getStructureFilesStoredProcedure = "[LormeNix].[Get_StructureFilesByStructuresId]";
      private readonly string _saveStructureFilesStoredProcedure = "[LormeNix].[Merge_StructureFiles]";
      /// <summary>
      /// Inline query that returns one row per structure of the given transaction, with its
      /// contract price computed by the database function; used by
      /// GetStructureContractPriceByTransaction.
      /// </summary>
      private readonly string StructureContractPrice = @"
         Select Structures_Id,
               [LormeNix].[fnSumContractPriceByStructuresId]([Structures_Id]) AS StructureContractPrice
         FROM BusinessMgmt.Structures WHERE Transactions_Id = @Transactions_ID";
      /// <summary>
      /// Each LEFT JOIN followed by an IS NULL test keeps only structures with no matching row: no
      /// LinkedStructures row with bit 2 of LinkType set, and no LinkType 0 LinkedTransactions row
      /// for their transaction. The INNER JOIN further requires a scheme with the same name as the
      /// structure's ImportPatternName whose properties text contains the fixed identifier.
      /// </summary>
      private readonly string GetModelImportPatternsForAllStructuresSql = @"
      SELECT S.Structures_Id,
             S.ModelImportPattern
      FROM [BusinessMgmt].[Structures] S
      LEFT JOIN[BusinessMgmt].[LinkedStructures] AS LS ON LS.[Structures_Id] = S.[Structures_Id] AND (LS.[LinkType] & 2) != 0
      LEFT JOIN [BusinessMgmt].[LinkedTransactions] LT ON S.[Transactions_Id] = LT.[Transactions_Id] AND LT.[LinkType] = 0
      INNER JOIN [BusinessMgmt].[MgmtSchemes] MS ON S.ImportPatternName = MS.Name AND CONVERT(nvarchar(max), MS.properties) LIKE '%57709E8F-B555-4A32-9A94-3A795B001862%'  -- only include structures using an import pattern configured to contain a BOM node.
      WHERE LS.[LinkedStructures_Id] IS NULL AND LT.[LinkedTransactions_Id] IS NULL  -- Only include non-history Structures";
      /// <summary>
      /// Bulk update: each (ID, String) row of the table-valued parameter replaces the
      /// ModelImportPattern of the structure with that database id. Structures absent from the
      /// table are left untouched.
      /// </summary>
      private readonly string UpdateModelImportPatternsForStructuresSql = @"
         UPDATE BusinessMgmt.Structures
         SET ModelImportPattern = MIP.String
         FROM BusinessMgmt.Structures S
         INNER JOIN @ModelImportPatternsById MIP ON MIP.ID = S.Structures_Id";
      #endregion

      #region [Protected, Constants]

      /// <summary>
      /// Read by the base class when it deletes a row; the parameters come from
      /// FillDeleteStoredProcedureParameters.
      /// </summary>
      protected override string DeleteStoredProcedureName
      {
         get { return DeleteStoredProcedureSql; }
      }
      #endregion

      #region [Constants]
      /// <summary>
      /// Name of the GUID id column; the bigint database id is read from Structures_ID instead.
      /// </summary>
      private const string IdColumnName = "StructuresID";

      private const string GetSyncTimesStoredProc = "[LormeNix].[Get_SyncVersionsByStructuresId]";
      private const string SaveStructureSyncTime = "[LormeNix].[Save_SyncVersionsByStructuresId]";
      private const string SaveModelSavedTimeSql = "[LormeNix].[Save_SyncVersionsByModelFilesId]";
      private const string Del_SyncVersionsStoredProc = "[LormeNix].[Del_SyncVersions]";
      private const string GetStructuresByMasterContainerStoredProc = "EXEC [LormeNix].[Get_StructuresByTransactionsId] @Transactions_Id";
      private const string GetEntityChildsThatCanBeLockedStoredProcedure = "[LormeNix].[Get_EntityChildIdsThatCanBeLocked]";
      #endregion

      #region [Protected]
      /// <summary>
      /// Returns the admin repair procedure whatever parentType is passed.
      /// </summary>
      public override string GetAllItemsStatement(Type parentType)
      {
         return Admin_GetStructuresForRepair;
      }
      /// <summary>
      /// Procedure names and the GUID id column that the base class uses for its load, update and
      /// insert paths.
      /// </summary>
      protected override string GetEntityQueryStatement()
      {
         return GetStructuresByIdsSql;
      }
      protected override string GetIdColumnName()
      {
         return IdColumnName;
      }
      protected override string GetUpdateStatement()
      {
         return UpdateStoredProcedureSql;
      }
      protected override string GetInsertStatement()
      {
         return InsertStoredProcedureSql;
      }

      /// <summary>
      /// Asks the lock procedure for this structure's lockable children, identifying the entity by
      /// its database id and by the type name "Structure". The base helper collects each row's
      /// ChildId, and no rows give an empty array.
      /// </summary>
      internal Guid[] GetChildIdsThatCanBeLocked(long structureDbId)
      {
         var result = new List<Guid>();

         try
         {
            string sql = GetEntityChildsThatCanBeLockedStoredProcedure;

            if (string.IsNullOrEmpty(sql))
               return null;

            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, sql, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Entity_Id", DbType.Int64, structureDbId);
               // The type name sent is the plain class name "Structure", without its namespace.
               dbCommand.AddCommandParameter("@EntityType", DbType.String, typeof(Structure).Name.ToString());

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     AppendIdFromDataReader(result, dataReader, _childIdColumn);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            // The exception goes to ExceptionHelper and is then rethrown with throw;, which keeps
            // the original stack trace. The same pattern recurs in most methods below.
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return result.ToArray();
      }

      /// <summary>
      /// The load procedure takes its ids as a table-valued parameter. The single id is therefore
      /// wrapped in a one-row table with an ID column, sent as the Generic_BigintType table type.
      /// </summary>
      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, long databaseId)
      {
         using (DataTable dataTable = DACHelper.CreateDataTableForIdList(new[] { databaseId }, "ID"))
         {
            var param = new SqlParameter("@tvpId", dataTable);
            param.TypeName = "[LormeNix].[Generic_BigintType]";
            param.SqlDbType = SqlDbType.Structured;

            dbCommand.Parameters.Add(param);
         }
      }

      /// <summary>
      /// Insert sends the shared parameters plus CreatedTime and the export root path, which update
      /// does not send. Update instead adds NumberOfLevel, the row TimeStamp and the database id.
      /// </summary>
      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Structure entity)
      {
         FillInsertOrUpdateCommandParams(dbCommand, entity);

         dbCommand.AddCommandParameter("@CreatedTime", DbType.Int64, entity.CreatedTime);
         dbCommand.AddCommandParameter("@RootPath", DbType.String, entity.ExportPath.RootPath);
      }
      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Structure entity)
      {
         FillInsertOrUpdateCommandParams(dbCommand, entity);

         dbCommand.AddCommandParameter("@NumberOfLevel", DbType.String, entity.NumberOfLevel);
         dbCommand.AddCommandParameter("@TimeStamp", DbType.Binary, entity.TimeStamp);
         dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, entity.DatabaseId);
      }
      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, long databaseId, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         dbCommand.AddCommandParameter("@Structures_ID", DbType.Int64, databaseId);
         dbCommand.AddCommandParameter("@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }
      #endregion

      #region [Const]
      /// <summary>
      /// Counts the structures in one transaction that carry the given reference. The ForUpdate
      /// variant below also leaves out the structure being edited.
      /// </summary>
      private const string IsUniqueReferenceSql = @"
               SELECT Count(Reference)
               FROM [BusinessMgmt].[Structures] 
               WHERE [Reference] = @p_Reference 
                  AND [Transactions_ID] = @Transactions_ID";
      private const string IsUniqueReferenceForUpdateSql = @"
               SELECT Count(Reference)
               FROM [BusinessMgmt].[Structures] 
               WHERE [Reference] = @p_Reference 
                  AND [Transactions_ID] = @Transactions_ID AND Structures_ID != @Structures_ID";
      #endregion
      #region [Internal]
      /// <summary>
      /// Used when editing an existing structure: its own row is excluded, so keeping its current
      /// reference still counts as unique. Example: transaction 10 holds structure 1 with reference
      /// A and structure 2 with reference B. Checking (10, 1, A) counts 0 and returns true, while
      /// (10, 2, A) counts 1 and returns false.
      /// </summary>
      public bool IsReferenceUnique(long orderTransactionDbId, long structureDbId, string reference)
      {
         Database db = CreateDatabase();
         using (DbCommand dbCommand = DACHelper.CreateCommand(db, IsUniqueReferenceForUpdateSql, false, CommandTimeout.Default))
         {
            dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, orderTransactionDbId);
            dbCommand.AddCommandParameter("@p_Reference", DbType.String, reference);
            dbCommand.AddCommandParameter("@Structures_ID", DbType.Int64, structureDbId);

            // SQL Server's COUNT returns an int, so the boxed result unboxes directly. Any count
            // above zero means the reference is taken.
            return (int)ExecuteScalar(db, dbCommand) == 0;
         }
      }
      /// <summary>
      /// Variant for a structure with no database id yet: any structure of the transaction with
      /// this reference makes it non-unique, so (10, A) in the example above returns false.
      /// </summary>
      public bool IsReferenceUnique(long orderTransactionDbId, string reference)
      {
         Database db = CreateDatabase();
         using (DbCommand dbCommand = DACHelper.CreateCommand(db, IsUniqueReferenceSql, false, CommandTimeout.Default))
         {
            dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, orderTransactionDbId);
            dbCommand.AddCommandParameter("@p_Reference", DbType.String, reference);
            return (int)ExecuteScalar(db, dbCommand) == 0;
         }
      }

      /// <summary>
      /// Maps each structure database id of the transaction to the contract price computed by the
      /// inline query. A second row with the same id would make Dictionary.Add throw.
      /// </summary>
      public IDictionary<long, decimal> GetStructureContractPriceByTransaction(long orderTransactionDbId)
      {
         var result = new Dictionary<long, decimal>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, this.StructureContractPrice, false, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, orderTransactionDbId);
               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     var key = dataReader.GetInt64("Structures_Id");
                     var sum = dataReader.GetDecimal("StructureContractPrice");

                     result.Add(key, sum);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return result;
      }

      /// <summary>
      /// Fetches contract prices for many structures in one call: the ids go in as a one-column
      /// table-valued parameter, and each returned row is keyed by Owner_Id. An id with no row is
      /// simply absent from the dictionary.
      /// </summary>
      public IDictionary<long, decimal> GetManyContractPrices(IEnumerable<long> structureDbIds)
      {
         var result = new Dictionary<long, decimal>();
         try
         {
            var db = CreateDatabase();

            // The true flag is passed wherever the text is a procedure name, and false with inline
            // SQL such as IsUniqueReferenceSql.
            using (var dbCommand = DACHelper.CreateCommand(db, GetManyContractPricesSql, true, CommandTimeout.Default))
            {
               DataTable dataTable = DACHelper.CreateDataTableForIdList(structureDbIds, "ID");
               SqlParameter param = new SqlParameter("@tvpStructureIds", dataTable);
               param.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(param);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     var structureDbId = dataReader.GetInt64("Owner_Id");
                     // Rounded to cents with AwayFromZero instead of the default banker's
                     // rounding. For example, 12.345 becomes 12.35 and -12.345 becomes -12.35,
                     // where ToEven would give 12.34 and -12.34.
                     var totalPrice = Math.Round(dataReader.GetDecimal("ContractPrice"), 2, MidpointRounding.AwayFromZero);

                     result.Add(structureDbId, totalPrice);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return result;
      }

      /// <summary>
      /// Returns, for each structure database id, the pair (ExternalVersion, ManagementVersion).
      /// GetModelInteractionTimes returns the same two values in the opposite order.
      /// </summary>
      public IDictionary<long, (DateTime ExternalVersion, DateTime ManagementVersion)> GetStructuresSyncVersionsById(IEnumerable<long> structureDbIds)
      {
         var result = new Dictionary<long, (DateTime ExternalVersion, DateTime ManagementVersion)>();
         try
         {
            Database db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, GetStructuresSyncVersionsByIdStoredProc, true, CommandTimeout.Default))
            {
               DataTable dataTable = DACHelper.CreateDataTableForIdList(structureDbIds, "ID");
               SqlParameter param = new SqlParameter("@tvpStructureIds", dataTable);
               param.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(param);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     var structureDbId = dataReader.GetInt64("Structures_ID");
                     // ExternalVersion is the model saved time and ManagementVersion is the model
                     // synced time, matching ModelSavedDateTime and ModelSyncDateTime as set in
                     // CreateEntity.
                     var modelSavedTime = dataReader.GetDateTime("ExternalVersion");
                     var modelSyncedTime = dataReader.GetDateTime("ManagementVersion");
                     result.Add(structureDbId, (modelSavedTime, modelSyncedTime));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return result;
      }
      #endregion
      #region [Protected, IEntityCreator Members]
      /// <summary>
      /// Reads the reader from the base load in a fixed order: structure rows first, then the
      /// rounding/wastage scheme rows after NextResult, then the link rows after a second
      /// NextResult. The later sets only patch entities built from the first, so the procedure must
      /// return its sets in this order.
      /// </summary>
      public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
      {
         var structures = new List<Structure>();
         while (dataReader.Read())
         {
            var structure = CreateEntity(dataReader);
            structures.Add(structure);
         }

         dataReader.NextResult();

         this.SetRoundingWastageSchemes(structures, dataReader);

         dataReader.NextResult();

         this.SetLinkedStructureInfo(structures, dataReader);

         return structures.ToArray();
      }

      #endregion
      #region [Private]

      /// <summary>
      /// Each row assigns one scheme GUID to the structure with the matching database id, choosing
      /// the property by SchemeType; other scheme types are ignored. First throws if a row names a
      /// structure missing from the first set, whereas SetLinkedStructureInfo skips such rows.
      /// </summary>
      private void SetRoundingWastageSchemes(List<Structure> entities, TypedDataReader dataReader)
      {
         while (dataReader.Read())
         {
            var structureDbId = dataReader.GetInt64("Structures_Id");
            var entity = entities.First(st => st.DatabaseId == structureDbId);

            var schemeType = dataReader.GetEnum<SchemeType>("SchemeType");
            var schemeId = dataReader.GetGuid("RoundingWastageSchemesID");

            if (schemeType == SchemeType.LengthWastage)
               entity.LengthRoundingWastageSchemeId = schemeId;
            else if (schemeType == SchemeType.QuantityWastage)
               entity.QuantityRoundingWastageSchemeId = schemeId;
            else if (schemeType == SchemeType.CostWastage)
               entity.CostWastageSchemeId = schemeId;
         }
      }

      /// <summary>
      /// Applies link rows to the loaded structures, and a row with a null LinkedStructures_Id
      /// changes nothing. LinkType is a flag set, so one row can fill several properties. For
      /// example, a row flagged both ModelFiles and ParentStructure sets the model and linked ids
      /// and also the parent ids, all pointing at the same linked structure.
      /// </summary>
      private void SetLinkedStructureInfo(List<Structure> entities, TypedDataReader dataReader)
      {
         while (dataReader.Read())
         {
            var structureDbId = dataReader.GetInt64("Structures_Id");
            var entity = entities.FirstOrDefault(st => st.DatabaseId == structureDbId);

            if (entity != null)
            {
               var linkedStructureNullableDbId = dataReader.GetNullableInt64("LinkedStructures_Id");
               var linkedStructureId = dataReader.GetNullableGuid("LinkedStructuresId");
               if (linkedStructureNullableDbId.HasValue)
               {
                  StructureLinkType linkType = dataReader.GetEnum<StructureLinkType>("LinkType");

                  if (linkType.HasFlag((StructureLinkType.ModelFiles)))
                  {
                     // On a model-files link, ModelId is replaced by the link row's
                     // LinkedModelFilesId, overriding the ModelFilesId value that CreateEntity
                     // read.
                     entity.ModelId = dataReader.GetNullableGuid("LinkedModelFilesId");
                     entity.LinkedStructureDbId = linkedStructureNullableDbId;
                     entity.LinkedStructureId = linkedStructureId;
                  }
                  if (linkType.HasFlag(StructureLinkType.ParentStructure))
                  {
                     entity.ParentStructureDbId = linkedStructureNullableDbId;
                     entity.ParentStructureId = linkedStructureId;
                  }
                  if (linkType.HasFlag(StructureLinkType.QuoteStructures))
                  {
                     entity.QuoteStructureDbId = linkedStructureNullableDbId;
                  }
                  if (linkType.HasFlag(StructureLinkType.TractMasterStructures))
                  {
                     entity.TractMasterStructuresDbId = linkedStructureNullableDbId;
                  }
               }
            }
         }
      }
      /// <summary>
      /// Builds one full Structure from the current row. The combined ModelImportPattern XML is
      /// split first: the import pattern goes to the constructor, and the four setting fragments go
      /// to properties afterwards. Fragments that are absent stay as empty strings.
      /// </summary>
      protected override Structure CreateEntity(TypedDataReader dataReader)
      {
         var manualComponentSettingsXML = string.Empty;
         var releaseGroupLevelFilterXML = string.Empty;
         var packagesFilterXML = string.Empty;
         var bomShoppingCartsFilterXML = string.Empty;
         var modelImportPatternXML = ExtractModelImportPatternFromRootXML(dataReader.GetString("ModelImportPattern"),
                                                                          ref manualComponentSettingsXML,
                                                                          ref releaseGroupLevelFilterXML,
                                                                          ref packagesFilterXML,
                                                                          ref bomShoppingCartsFilterXML);
         // Always null here. When loading goes through CreateEntities, SetLinkedStructureInfo
         // later fills ParentStructureDbId from the link result set.
         long? parentStructureDbId = null;
         // JobNumberType is stored as a byte. A value that EnumHelper rejects for the enum becomes
         // null rather than an undefined enum value.
         var intSelectedJobNumberType = dataReader.GetByte("JobNumberType");
         var selectedJobNumberType = (EnumHelper.IsValid((JobNumberType)intSelectedJobNumberType, true)) ? (JobNumberType?)intSelectedJobNumberType : null;
         var truesExportPath = dataReader.GetString("RootPath");
         var intOrderDispositionType = dataReader.GetByte("OrderDispositionType");
         // An unrecognised disposition byte falls back to None rather than null, unlike the job
         // number type above.
         var selectedOrderDisposition = EnumHelper.IsValid((StructureOrderDispositionType)intOrderDispositionType, true)
                                       ? (StructureOrderDispositionType?)intOrderDispositionType
                                       : StructureOrderDispositionType.None;

         // The arguments are positional and must stay in the constructor's parameter order.
         // RootPath, ExportPath and AttachmentPath are passed as three separate strings.
         return new Structure(dataReader.GetGuid(IdColumnName),
                              dataReader.GetInt64("Structures_ID"),
                              dataReader.GetString("StructureName"),
                              dataReader.GetString("Description"),
                              dataReader.GetString("ModelName"),
                              dataReader.GetString("ModelNumber"),
                              dataReader.GetGuid("TransactionsID"),
                              dataReader.GetInt64("Transactions_ID"),
                              dataReader.GetGuid("CategoryID"),
                              dataReader.GetInt32("Quantity"),
                              dataReader.GetTimeStamp("RecordVersion"),
                              dataReader.GetString("Reference"),
                              dataReader.GetNullableGuid("ModelFilesId"),
                              dataReader.GetString("ImportPatternName"),
                              modelImportPatternXML,
                              dataReader.GetString("BuildingConsent"),
                              dataReader.GetGuid("JobSiteInfoID"),
                              dataReader.GetInt64("JobsiteInfo_Id"),
                              truesExportPath,
                              dataReader.GetString("ExportPath"),
                              dataReader.GetString("AttachmentPath"),
                              parentStructureDbId,
                              dataReader.GetBoolean("AutoSync"),
                              selectedJobNumberType,
                              dataReader.GetString("JobNumber"),
                              dataReader.GetInt64("CreatedTime"),
                              dataReader.GetString("JobName"),
                              dataReader.GetBoolean("IsReversed"),
                              dataReader.GetFloat("EstimatedArea"),
                              dataReader.GetFloat("EstimatedNominalVolume"),
                              dataReader.GetFloat("EstimatedLinealLength"),
                              dataReader.GetString("Elevation"),
                              dataReader.GetBoolean("IsPriceLocked"),
                              dataReader.GetNullableInt64("Orientation_Id"),
                              dataReader.GetGuid("EstimatorId"),
                              dataReader.GetGuid("DesignerId"),
                              dataReader.GetBoolean("SentToProduction"),
                              dataReader.GetString("TrussLibrary"),
                              dataReader.GetNullableDateTime("CostEffectiveDate", DateTimeKind.Unspecified),
                              dataReader.GetNullableGuid("LaborCostSchemesId"),
                              dataReader.GetGuid("MaterialCostCategoriesId"),
                              selectedOrderDisposition,
                              dataReader.GetBoolean("IsArchived"),
                              dataReader.GetNullableInt64("MultiFamilyLevels_Id"),
                              dataReader.GetBoolean("IsRestricted"),
                              dataReader.GetBoolean("HasSiteSpecificOptions"),
                              dataReader.GetFloat("DistanceToSite"),
                              dataReader.GetBoolean("IsDistanceToSiteEditable"),
                              dataReader.GetInt32("DriveTime"),
                              dataReader.GetDecimal("TotalPrice"),
                              dataReader.GetBoolean("IsPurged"))
         {
            // The sync times, the import-pattern-changed flag and the XML fragments split off
            // above are set through object initialisers.
            ModelSavedDateTime = dataReader.GetDateTime("ExternalVersion"),
            ModelSyncDateTime = dataReader.GetDateTime("ManagementVersion"),
            HasImportPatternChangedSinceLastSync = dataReader.GetBoolean("HasImportPatternChanged"),
            ManualComponentSettingsXML = manualComponentSettingsXML,
            ReleaseGroupLevelFilterXML = releaseGroupLevelFilterXML,
            PackagesFilterXML = packagesFilterXML,
            BOMShoppingCartsFilterXML = bomShoppingCartsFilterXML
         };
      }
      #endregion
      /// <summary>
      /// Returns the structures the procedure yields for a model id, as (GUID, database id) pairs;
      /// no rows give an empty list.
      /// </summary>
      internal IEnumerable<(Guid Id, long DatabaseId)> GetStructureIdsByModelID(Guid modelId)
      {
         var ids = new List<(Guid Id, long DatabaseId)>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetStructureIdsByModelIdSql, true, CommandTimeout.Default))
            {
               dbCommand.CommandType = CommandType.StoredProcedure;
               dbCommand.AddCommandParameter("@ModelId", DbType.Guid, modelId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     ids.Add((dataReader.GetGuid("StructuresId"), dataReader.GetInt64("Structures_Id")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return ids;
      }

      /// <summary>
      /// Same as GetStructureIdsByModelID but keyed by model path. A null, empty or whitespace path
      /// returns an empty list without touching the database.
      /// </summary>
      internal IEnumerable<(Guid Id, long DatabaseId)> GetStructureIdsByModelPath(string modelPath)
      {
         var ids = new List<(Guid Id, long DatabaseId)>();
         if (string.IsNullOrWhiteSpace(modelPath))
            return ids;
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetStructureIdsByModelPathSql, true, CommandTimeout.Default))
            {
               dbCommand.CommandType = CommandType.StoredProcedure;
               dbCommand.AddCommandParameter("@ModelPath", DbType.String, modelPath);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     ids.Add((dataReader.GetGuid("StructuresId"), dataReader.GetInt64("Structures_Id")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return ids;
      }
      internal StructureLinkStatus GetStructuresLinkStatusByStructureID(long structureId)
      {
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetStructuresLinkStatusByStructureIDSql, true, CommandTimeout.Default))
            {
               dbCommand.CommandType = CommandType.StoredProcedure;
               dbCommand.AddCommandParameter("@Structure_Id", DbType.Int64, structureId);
               dbCommand.AddCommandParameter("@LinkStatus", DbType.Int32).Direction = ParameterDirection.Output;

               using (new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  return (StructureLinkStatus)db.GetParameterValue(dbCommand, "@LinkStatus");
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
      /// <summary>
      /// Batched link status: a table of ids goes in, and each returned row adds its structure's
      /// status and linked structure database id. A repeated Structures_Id would make Add throw.
      /// </summary>
      internal IDictionary<long, (StructureLinkStatus LinkStatus, long LinkedStructureDbId)> GetLinkStatusForManyStructures(IEnumerable<long> structureDbIds)
      {
         var result = new Dictionary<long, (StructureLinkStatus LinkStatus, long LinkedStructureDbId)>();
         try
         {
            Database db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, GetStructureLinkStatusForManyStructuresSQL, true, CommandTimeout.Default))
            {
               DataTable dataTable = DACHelper.CreateDataTableForIdList(structureDbIds, "ID");
               SqlParameter param = new SqlParameter("@tvpStructureIds", dataTable);
               param.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(param);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     var structureId = dataReader.GetInt64("Structures_Id");
                     var linkStatus = (StructureLinkStatus)dataReader.GetInt32("LinkStatus");
                     var linkedStructureDbId = dataReader.GetInt64("LinkedStructures_Id");

                     result.Add(structureId, (linkStatus, linkedStructureDbId));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return result;
      }
      /// <summary>
      /// Returns the structures linked to the given one, each with its name and reference, those of
      /// its transaction and project, and the row's IsParent flag.
      /// </summary>
      internal IEnumerable<LinkedStructureInformation> GetStructuresLinksByStructureID(long structuredbId)
      {
         var linkedStructures = new List<LinkedStructureInformation>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetStructuresLinksByStructureIDSql, true, CommandTimeout.Default))
            {
               dbCommand.CommandType = CommandType.StoredProcedure;
               dbCommand.AddCommandParameter("@Structure_ID", DbType.Int64, structuredbId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     linkedStructures.Add(new LinkedStructureInformation(dataReader.GetBoolean("IsParent"),
                                                                         dataReader.GetInt64("Structures_ID"),
                                                                         dataReader.GetString("StructureName"),
                                                                         dataReader.GetString("StructureReference"),
                                                                         dataReader.GetString("TransactionName"),
                                                                         dataReader.GetString("TransactionReference"),
                                                                         dataReader.GetString("ProjectName"),
                                                                         dataReader.GetString("ProjectReference"),
                                                                         dataReader.GetGuid("ProjectsId"),
                                                                         dataReader.GetInt64("Projects_Id"),
                                                                         dataReader.GetGuid("TransactionsId"),
                                                                         dataReader.GetInt64("Transactions_Id")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return linkedStructures;
      }
      /// <summary>
      /// Returns the EXEC text that loads all structures of a master container. The type only has
      /// to be non-null, because every type gets the same statement.
      /// </summary>
      public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
      {
         if (masterContainerType == null)
         {
            throw new ArgumentNullException("Master container type can't be null!");
         }
         return GetStructuresByMasterContainerStoredProc;
      }
      /// <summary>
      /// Deletes one structure's sync versions through the procedure. ExecuteScalar only runs the
      /// call, and its result is discarded.
      /// </summary>
      internal void RemoveSyncVersions(long structuresDbId)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, Del_SyncVersionsStoredProc, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, structuresDbId);

               ExecuteScalar(db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
      /// <summary>
      /// Sends a model file id and an external version time to the save procedure. Ids in
      /// smartSyncExcludedList go in as a one-column Id table; when the list is null, the table is
      /// still sent, just with no rows.
      /// </summary>
      internal void UpdateModelSavedTime(Guid guid, DateTime dateTime, long[] smartSyncExcludedList = null)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, SaveModelSavedTimeSql, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@ModelFilesId", DbType.Guid, guid);
               dbCommand.AddCommandParameter("@ExternalVersion", DbType.DateTime, dateTime);

               var dataTable = new DataTable();
               dataTable.Columns.Add("Id", typeof(long));
               smartSyncExcludedList?.ToList().ForEach(id => dataTable.Rows.Add(id));

               SqlParameter param = new SqlParameter("@StructureIdExclusionList", dataTable);
               param.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(param);

               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
      /// <summary>
      /// Sends parent/child database-id pairs built from the two lists. Returns the RecordVersion
      /// of each structure the procedure reports, keyed by its GUID; a duplicate GUID would make
      /// Add throw.
      /// </summary>
      internal UpdatedTimestampInformation UpdateLinkStructureInformation(IEnumerable<Structure> linkedStructuresToUpdate, IEnumerable<Structure> structures)
      {
         var updatedTimestampDictionary = new Dictionary<Guid, SqlBinary>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, UpdateLinkedStructuresInformationSql, true, CommandTimeout.Default))
            {
               using (DataTable dataTable = CreateLinkedStructuresDataTable(linkedStructuresToUpdate, structures))
               {
                  SqlParameter param = new SqlParameter("@tvpLinkedStructures", dataTable);
                  param.SqlDbType = SqlDbType.Structured;
                  dbCommand.Parameters.Add(param);

                  using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                  {
                     while (dataReader.Read())
                     {
                        updatedTimestampDictionary.Add(dataReader.GetGuid("StructuresId"), dataReader.GetTimeStamp("RecordVersion"));
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }

         return new UpdatedTimestampInformation(updatedTimestampDictionary);
      }

      /// <summary>
      /// For each structure to update, finds the entry in structures whose GUID equals its
      /// LinkedStructureId and adds the row (Parent_Id = structure to update, Child_Id = found
      /// structure). Pairs with no match, or where either side lacks a database id, are skipped.
      /// Example: A (database id 5) links to B, and B (database id 9) is in structures, giving the
      /// row (5, 9).
      /// </summary>
      private DataTable CreateLinkedStructuresDataTable(IEnumerable<Structure> linkedStructuresToUpdate, IEnumerable<Structure> structures)
      {
         var dataTable = new DataTable();
         dataTable.Columns.Add("Parent_Id", typeof(long));
         dataTable.Columns.Add("Child_Id", typeof(long));

         foreach (var linkedStructure in linkedStructuresToUpdate)
         {
            var structure = structures.FirstOrDefault(s => s.Id == linkedStructure.LinkedStructureId);

            if (structure != null && structure.DatabaseId.HasValue && linkedStructure.DatabaseId.HasValue)
               dataTable.Rows.Add(linkedStructure.DatabaseId.Value, structure.DatabaseId.Value);
         }

         return dataTable;
      }
      /// <summary>
      /// Writes ManagementVersion and ExternalVersion for all the given structures in one batch.
      /// isCopy decides which entity time becomes the external version; see
      /// CreateSyncVersionDataTable.
      /// </summary>
      internal void UpdateModelInteractionTimes(IEnumerable<Structure> structures, bool isCopy)
      {
         try
         {
            Database db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, SaveStructureSyncTime, true, CommandTimeout.Default))
            {
               using (DataTable dataTable = CreateSyncVersionDataTable(structures, isCopy))
               {
                  SqlParameter param = new SqlParameter("@tvpSyncVersion", dataTable);
                  param.SqlDbType = SqlDbType.Structured;
                  dbCommand.Parameters.Add(param);

                  ExecuteScalar(db, dbCommand);
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Every structure must have a DatabaseId, because DatabaseId.Value throws when it is null.
      /// </summary>
      private DataTable CreateSyncVersionDataTable(IEnumerable<Structure> structures, bool isCopy)
      {
         DataTable dataTable = new DataTable();
         dataTable.Columns.Add("Structures_Id", typeof(long));
         dataTable.Columns.Add("ManagementVersion", typeof(DateTime));
         dataTable.Columns.Add("ExternalVersion", typeof(DateTime));

         foreach (var structure in structures)
         {
            var managementTime = structure.ModelSyncDateTime;
            // default(DateTime) is year 1, outside the range of SQL datetime, so an unset time is
            // replaced by 1900-01-01.
            if (managementTime == default)
               managementTime = _defaultModelInteractionSqlDateTime;

            // For a copy, ExternalVersion keeps the model saved time; otherwise it is set to
            // ModelSyncDateTime, so both columns hold the sync time. Example: saved at 10:00 and
            // synced at 11:00 gives (11:00, 10:00) when isCopy is true and (11:00, 11:00) when it
            // is false.
            var externalVersion = isCopy ? structure.ModelSavedDateTime : structure.ModelSyncDateTime;
            if (externalVersion == default)
               externalVersion = _defaultModelInteractionSqlDateTime;

            dataTable.Rows.Add(structure.DatabaseId.Value,
                               managementTime,
                               externalVersion);
         }

         return dataTable;
      }

      /// <summary>
      /// Lists the file entries stored for one structure, each with its path, enabled flag and
      /// SortOrder, in the order the procedure returns them.
      /// </summary>
      public IEnumerable<StructureFileInfo> GetStructureFiles(long structureId)
      {
         var structureFiles = new List<StructureFileInfo>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, _getStructureFilesStoredProcedure, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, structureId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     structureFiles.Add(new StructureFileInfo(dataReader.GetInt64("Structures_Id"),
                                                              dataReader.GetString("FilePath"),
                                                              dataReader.GetBoolean("IsEnabled"),
                                                              dataReader.GetInt16("SortOrder")));
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return structureFiles;
      }

      /// <summary>
      /// Merges the given file entries in one call. An empty sequence returns at once without
      /// touching the database. The sequence is enumerated twice, once by Any and once by foreach.
      /// </summary>
      public void SaveStructureFiles(IEnumerable<StructureFileInfo> structureFiles)
      {
         if (structureFiles.Any())
         {
            var dataTable = new DataTable();
            dataTable.Columns.Add("Structures_Id", typeof(long));
            dataTable.Columns.Add("FilePath", typeof(string));
            dataTable.Columns.Add("IsEnabled", typeof(byte));
            dataTable.Columns.Add("SortOrder", typeof(int));

            foreach (var structureFile in structureFiles)
            {
               // IsSelected fills IsEnabled and Order fills SortOrder. A DataTable sent as a
               // structured parameter maps its columns by position, so the column order above
               // matters.
               dataTable.Rows.Add(structureFile.StructureDbId, structureFile.FilePath, structureFile.IsSelected, structureFile.Order);
            }

            try
            {
               Database db = CreateDatabase();
               using (var dbCommand = DACHelper.CreateCommand(db, _saveStructureFilesStoredProcedure, true, CommandTimeout.Default))
               {
                  SqlParameter param = new SqlParameter("@tvpStructureFilesType", dataTable);
                  param.SqlDbType = SqlDbType.Structured;
                  dbCommand.Parameters.Add(param);

                  ExecuteScalar(db, dbCommand);
               }
            }
            catch (Exception ex)
            {
               ExceptionHelper.Instance.ProcessException(ex);
               throw;
            }
         }
      }

      /// <summary>
      /// Regenerates JobName by running the whole batch from GetUpdateAllJobNamesSQL as one inline
      /// command, with one UPDATE per job-name configuration.
      /// </summary>
      public void UpdateAllStructuresWithCurrentJobNames(JobNameConfigurationSettings settings, Guid facilityId)
      {
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetUpdateAllJobNamesSQL(settings, facilityId), false, CommandTimeout.Default))
            {
               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Builds one UPDATE per configuration. Each property becomes a column expression, and a
      /// quoted delimiter sits between expressions; with no properties, the expression is
      /// s.StructureName. Example: properties StructureName and ModelName with delimiter " - " give
      /// s.StructureName, ' - ', s.ModelName, separated by line breaks, which the next step wraps
      /// in Concat.
      /// </summary>
      public string GetUpdateAllJobNamesSQL(JobNameConfigurationSettings settings, Guid facilityId)
      {
         var sql = new StringBuilder();
         foreach (var configuration in settings.JobNameConfigurations)
         {
            var propertiesSql = new StringBuilder();
            if (configuration.JobNameProperties != null && configuration.JobNameProperties.Any())
            {
               for (int i = 0; i < configuration.JobNameProperties.Count; i++)
               {
                  var property = configuration.JobNameProperties[i];
                  var propertySql = GetSqlForJobNameProperty(property);
                  propertiesSql.AppendLine(propertySql);
                  // A separator follows a property only if another property comes after it and
                  // this one produced SQL, so the last expression never has a comma after it.
                  if (i + 1 < configuration.JobNameProperties.Count && !string.IsNullOrWhiteSpace(propertySql))
                  {
                     propertiesSql.Append(",");
                     if (!string.IsNullOrWhiteSpace(configuration.NameDelimiter))
                     {
                        // Single quotes inside the delimiter are doubled to keep it a single SQL
                        // string literal, so a'b becomes 'a''b'.
                        propertiesSql.AppendLine("'" + configuration.NameDelimiter.Replace("'", "''") + "',");
                     }
                  }
               }
            }
            else
            {
               // With no properties, the structure's own name is used, and
               // OnlyOneJobNamePropertyUsed treats it as a single expression.
               propertiesSql.Append("s.StructureName");
            }

            // The configuration's ProjectCategoryId and the facility fill the WHERE filter, and
            // the statements are joined by line breaks into one batch.
            sql.Append(GetUpdateJobNamesForSingleProjectCategorySQL(propertiesSql.ToString(), configuration.ProjectCategoryId, facilityId, OnlyOneJobNamePropertyUsed(configuration)));
            sql.AppendLine();
         }
         return sql.ToString();
      }

      /// <summary>
      /// Writes the fields a shallow-loaded structure can change and returns the row's new
      /// RecordVersion. That is the last value read if several rows come back, or
      /// default(SqlBinary) if none do. With no try/catch here, errors reach the caller without
      /// passing through ExceptionHelper.
      /// </summary>
      public SqlBinary UpdateShallowLoadedStructure(Structure structure)
      {
         SqlBinary timeStamp = default;
         // The import pattern and its setting fragments are rejoined into one XML value, the same
         // way FillInsertOrUpdateCommandParams does, so the column keeps its combined shape.
         var modelImportPatternXML = WrapCombinedXML(structure.ModelImportPatternXML,
                                                     structure.ManualComponentSettingsXML,
                                                     structure.ReleaseGroupLevelFilterXML,
                                                     structure.PackagesFilterXML,
                                                     structure.BOMShoppingCartsFilterXML);
         Database db = CreateDatabase();
         using (var dbCommand = DACHelper.CreateCommand(db, UpdateShallowLoadedStructureSql, true, CommandTimeout.Default))
         {
            dbCommand.AddCommandParameter("@StructuresId", DbType.Guid, structure.Id);
            dbCommand.AddCommandParameter("@StructureName", DbType.String, structure.Name);
            dbCommand.AddCommandParameter("@Reference", DbType.String, structure.Reference);
            dbCommand.AddCommandParameter("@ImportPatternName", DbType.String, structure.ModelImportPatternBasedOnName);
            dbCommand.AddCommandParameter("@ModelImportPattern", DbType.Xml, modelImportPatternXML);
            dbCommand.AddCommandParameter("@MultiFamilyLevels_Id", DbType.Int64, structure.MultiFamilyLevelId);
            dbCommand.AddCommandParameter("@CategoryID ", DbType.Guid, structure.CategoryId);
            dbCommand.AddCommandParameter("@EstimatedArea", DbType.Single, structure.EstimatedArea);
            dbCommand.AddCommandParameter("@EstimatedNominalVolume", DbType.Single, structure.EstimatedNominalVolume);
            dbCommand.AddCommandParameter("@EstimatedLinealLength", DbType.Single, structure.EstimatedLinealLength);
            dbCommand.AddCommandParameter("@BuildingConsent", DbType.String, structure.BuildingConsentNumber);

            using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
            {
               while (dataReader.Read())
               {
                  timeStamp = dataReader.GetTimeStamp("RecordVersion");
               }
            }
         }
         return timeStamp;
      }

      /// <summary>
      /// True for a null or empty list or exactly one property. A null or empty list uses the
      /// StructureName fallback, which is not wrapped in Concat.
      /// </summary>
      private static bool OnlyOneJobNamePropertyUsed(JobNameConfiguration category)
      {
         return category.JobNameProperties == null || category.JobNameProperties.Count <= 1;
      }

      /// <summary>
      /// Returns (ManagementVersion, ExternalVersion) for one structure, or two default DateTimes
      /// when the procedure returns no row. Only the first row is read.
      /// </summary>
      internal Tuple<DateTime, DateTime> GetModelInteractionTimes(long structureDbId)
      {
         var results = new Tuple<DateTime, DateTime>(default, default);
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetSyncTimesStoredProc, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, structureDbId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  if (dataReader.Read())
                     results = new Tuple<DateTime, DateTime>(dataReader.GetDateTime("ManagementVersion"),
                                                             dataReader.GetDateTime("ExternalVersion"));
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return results;
      }
      /// <summary>
      /// Resolves where a structure's model data comes from, returned as (database id, GUID, model
      /// file id, external version). An unlinked structure resolves to itself and its own
      /// ModelFilesId, and a linked one resolves to the linked structure and LinkedModelFilesId.
      /// With no row, the result is (0, Guid.Empty, Guid.Empty, default).
      /// </summary>
      internal Tuple<long, Guid, Guid, DateTime> GetStructureLinkToData(Guid structureId,
                                                      long structureDbId)
      {
         var linkedStructureId = Guid.Empty;
         var linkedStructureDbId = 0L;
         var linkedModelFileId = Guid.Empty;
         var structureExternalVersion = default(DateTime);
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetStructureLinkToDataByStructureId, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structure_Id", DbType.Int64, structureDbId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  if (dataReader.Read())
                  {
                     var guidLinkedStructuresId = dataReader.GetNullableGuid("LinkedStructuresId");
                     var Dbid = dataReader.GetNullableInt64("LinkedStructures_Id");
                     structureExternalVersion = dataReader.GetDateTime("ExternalVersion");
                     if (!guidLinkedStructuresId.HasValue)
                     {
                        linkedStructureId = structureId;
                        linkedStructureDbId = structureDbId;
                        linkedModelFileId = dataReader.GetGuid("ModelFilesId");
                     }
                     else
                     {
                        linkedStructureId = guidLinkedStructuresId.Value;
                        // The link row must carry both ids together; Dbid.Value throws if
                        // LinkedStructures_Id is null while the GUID is set.
                        linkedStructureDbId = Dbid.Value;
                        linkedModelFileId = dataReader.GetGuid("LinkedModelFilesId");
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return new Tuple<long, Guid, Guid, DateTime>(linkedStructureDbId, linkedStructureId, linkedModelFileId, structureExternalVersion);
      }
      /// <summary>
      /// Looks up a structure by GUID and returns (database id, structure reference, transaction
      /// reference). With no row, it returns (0, empty, empty).
      /// </summary>
      internal Tuple<long, string, string> GetReferencesByStructureId(Guid structureId)
      {
         var structuresDbId = 0L;
         var structureReference = string.Empty;
         var transactionReference = string.Empty;

         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetReferencesByStructuresIdSql, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@StructuresId", DbType.Guid, structureId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  if (dataReader.Read())
                  {
                     structuresDbId = dataReader.GetInt64("Structures_Id");
                     structureReference = dataReader.GetString("StructureReference");
                     transactionReference = dataReader.GetString("TransactionReference");
                  }
               }
            }

         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return new Tuple<long, string, string>(structuresDbId, structureReference, transactionReference);
      }
      /// <summary>
      /// Returns one entry per row the procedure yields for the facility, each carrying a
      /// structure's ids, references, job name and job number.
      /// </summary>
      internal List<EngineeringFileProperties> GetEngineeringFilePropertiesForAllStructures(Guid facilityId)
      {
         var results = new List<EngineeringFileProperties>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetEngineeringFilePropertiesForAllStructuresSql, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@FacilitiesId", DbType.Guid, facilityId);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     var engineeringFileProperty = new EngineeringFileProperties
                     {
                        StructureDatabaseId = dataReader.GetInt64("Structures_Id"),
                        StructureId = dataReader.GetGuid("StructuresId"),
                        StructureReference = dataReader.GetString("StructureReference"),
                        TransactionReference = dataReader.GetString("TransactionReference"),
                        JobName = dataReader.GetString("JobName"),
                        JobNumber = dataReader.GetString("JobNumber"),
                     };
                     results.Add(engineeringFileProperty);
                  }
               }
            }

         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return results;
      }
      /// <summary>
      /// Builds lightweight Structure objects from two result sets: the main rows, then rows whose
      /// LinkedStructures_Id becomes each structure's ParentStructureDbId. When supplied, the
      /// transaction GUID and the transaction database id each override their column for every row,
      /// independently of each other.
      /// </summary>
      internal IEnumerable<Structure> CreateShallowStructures(TypedDataReader dataReader,
                                                                                       Guid? orderTransactionId = null,
                                                                                       long? orderTransactionDbId = null)
      {
         var structures = new List<Structure>();
         while (dataReader.Read())
         {
            var trueExportPath = dataReader.GetString("RootPath");

            // Only the columns a shallow structure needs are read. ExportPath and AttachmentPath
            // are each built from RootPath plus their relative column, and ModelId is read with
            // GetGuid here, where CreateEntity uses GetNullableGuid.
            structures.Add(new Structure
            {
               Id = dataReader.GetGuid(IdColumnName),
               DatabaseId = dataReader.GetInt64("Structures_ID"),
               Name = dataReader.GetString("StructureName"),
               Reference = dataReader.GetString("Reference"),
               ExportPath = new DirectoryPath(trueExportPath, dataReader.GetString("ExportPath")),
               AttachmentPath = new DirectoryPath(trueExportPath, dataReader.GetString("AttachmentPath")),
               TransactionsId = !orderTransactionId.HasValue ? dataReader.GetGuid("TransactionsID") : orderTransactionId.GetValueOrDefault(),
               TransactionsDbId = !orderTransactionDbId.HasValue ? dataReader.GetInt64("Transactions_ID") : orderTransactionDbId.GetValueOrDefault(),
               JobSiteInfoDbId = dataReader.GetInt64("JobsiteInfo_Id"),
               JobNumber = dataReader.GetString("JobNumber"),
               JobName = dataReader.GetString("JobName"),
               SentToProduction = dataReader.GetBoolean("SentToProduction"),
               TrussLibrary = dataReader.GetString("TrussLibrary"),
               ModelId = dataReader.GetGuid("ModelFilesId"),
               IsArchived = dataReader.GetBoolean("IsArchived"),
               MultiFamilyLevelId = dataReader.GetNullableInt64("MultiFamilyLevels_Id"),
               IsRestricted = dataReader.GetBoolean("IsRestricted"),
               ModelImportPatternBasedOnName = dataReader.GetString("ImportPatternName"),
               BuildingConsentNumber = dataReader.GetString("BuildingConsent"),
               DistanceToSite = dataReader.GetFloat("DistanceToSite"),
               IsDistanceToSiteEditable = dataReader.GetBoolean("IsDistanceToSiteEditable"),
               DriveTime = dataReader.GetInt32("DriveTime"),
               HasImportPatternChangedSinceLastSync = dataReader.GetBoolean("HasImportPatternChanged"),
               IsPurged = dataReader.GetBoolean("IsPurged"),
               ModelSavedDateTime = dataReader.GetDateTime("ExternalVersion"),
               ModelSyncDateTime = dataReader.GetDateTime("ManagementVersion"),

               // Flag into various methods that ensures the appropriate settings are set on a structure that may be incompletely constructed.
               ShallowLoaded = true,
            });
         }

         // Moves to the second result set. Rows whose GUID matches no structure from the first set
         // are ignored.
         dataReader.NextResult();

         while (dataReader.Read())
         {
            var structureId = dataReader.GetGuid(IdColumnName);
            var structure = structures.FirstOrDefault(s => s.Id == structureId);
            if (structure != null)
            {
               structure.ParentStructureDbId = dataReader.GetNullableInt64("LinkedStructures_Id");
            }
         }

         return structures;
      }
      /// <summary>
      /// Fills multi-family fields on structures already built by CreateShallowStructures. It calls
      /// NextResult first, so it must run on the same reader right after CreateShallowStructures
      /// has consumed its two sets; it then reads the third set.
      /// </summary>
      internal void CreateShallowStructuresForMultiFamily(TypedDataReader dataReader, IEnumerable<Structure> structures)
      {
         dataReader.NextResult();

         while (dataReader.Read())
         {
            var structureId = dataReader.GetGuid(IdColumnName);
            var structure = structures.FirstOrDefault(s => s.Id == structureId);
            if (structure != null)
            {
               structure.PurchaseOrderNumber = dataReader.GetString("PurchaseOrderNumber");
               structure.ModelImportPatternBasedOnName = dataReader.GetString("ImportPatternName");
               structure.CategoryId = dataReader.GetGuid("CategoryId");
               structure.EstimatedArea =  dataReader.GetFloat("EstimatedArea");
               structure.EstimatedLinealLength = dataReader.GetFloat("EstimatedLinealLength");
               structure.EstimatedNominalVolume = dataReader.GetFloat("EstimatedNominalVolume");
               structure.JobNumber = dataReader.GetString("JobNumber");

               var intSelectedJobNumberType = dataReader.GetByte("JobNumberType");
               // Same byte-to-enum check as in CreateEntity, so an invalid value becomes null.
               structure.SelectedJobNumberType = EnumHelper.IsValid((JobNumberType)intSelectedJobNumberType, true) ? (JobNumberType?)intSelectedJobNumberType : null;
            }
         }
      }

      /// <summary>
      /// Returns the owning facility GUID, or Guid.Empty when no database id is given or the lookup
      /// yields no GUID.
      /// </summary>
      internal Guid GetOwnerFacilityId(long? structureDbId)
      {
         if (structureDbId.HasValue)
         {
            Guid? facilityId = GetNullableGuidByStructureDbId(structureDbId, GetFacilityIdByStructureId);
            if (facilityId.HasValue)
            {
               return facilityId.Value;
            }
         }
         return Guid.Empty;
      }

      internal long? GetStructureDbId(Guid structureId)
      {
         // For when you have a GUID but need the database ID.
         try
         {
            Database db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, GetStructureDbIdByStructureId, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@StructuresId", DbType.Guid, structureId);
               // A null scalar becomes null, and a boxed long unboxes to its value.
               return (long?)ExecuteScalar(db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      internal Guid? GetStructureIdFromDbId(long structureDbId)
      {
         // For when you have a database ID but need the GUID.
         try
         {
            Database db = CreateDatabase();

            using (var dbCommand = DACHelper.CreateCommand(db, GetStructureIdByStructureDbId, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, structureDbId);
               // A null scalar becomes null, and a boxed Guid unboxes to its value.
               return (Guid?)ExecuteScalar(db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// This and the next lookups share GetNullableGuidByStructureDbId, so each returns null when
      /// no database id is given or when no GUID comes back.
      /// </summary>
      internal Guid? GetMaterialCostSchemeId(long? structureDbId)
      {
         var structureMaterialCostSchemeId = GetNullableGuidByStructureDbId(structureDbId, GetMaterialCostSchemeIdByStructureId);

         return structureMaterialCostSchemeId;
      }

      internal Guid? GetMaterialCostEffectiveDateId(long? structureDbId)
      {
         var structureMaterialCostEffectiveDateId = GetNullableGuidByStructureDbId(structureDbId, GetMaterialCostEffectiveDateIdByStructureId);

         return structureMaterialCostEffectiveDateId;
      }

      internal Guid? GetRoundingWastageSchemeId(long? structureDbId, SchemeType schemeType)
      {
         var structureMaterialCostSchemeId = GetNullableGuidByStructureDbId(structureDbId, GetRoundingWastageSchemeIdByStructureId, true, schemeType);

         return structureMaterialCostSchemeId;
      }

      internal Guid? GetLaborCostSchemeId(long? structureDbId)
      {
         var structureLaborCostSchemeId = GetNullableGuidByStructureDbId(structureDbId, GetLaborCostSchemeIdByStructureId);

         return structureLaborCostSchemeId;
      }

      /// <summary>The labor rate the structure's work is costed at; null when it has none or no id is given.</summary>
      internal long? GetLaborRateId(long? structureDbId)
      {
         return GetNullableLongByStructureDbId(structureDbId, GetLaborRateIdByStructureId);
      }

      /// <summary>The structure's cutting (its production cutting record); null when it has none or no id is given.</summary>
      internal long? GetStructureCuttingId(long? structureDbId)
      {
         return GetNullableLongByStructureDbId(structureDbId, GetStructureCuttingIdByStructureId);
      }

      private long? GetNullableLongByStructureDbId(long? structureDbId, string sql)
      {
         if (!structureDbId.HasValue)
            return null;

         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, sql, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, structureDbId.Value);
               var value = ExecuteScalar(db, dbCommand);
               return value == null || value is DBNull ? (long?)null : Convert.ToInt64(value);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Guid counterpart of GetNullableLongByStructureDbId. The as-cast turns null, DBNull or any
      /// non-Guid scalar into null instead of throwing. schemeType is sent only when
      /// secondParameter is true; otherwise its default value is ignored.
      /// </summary>
      private Guid? GetNullableGuidByStructureDbId(long? structureDbId, string sql, bool secondParameter = false, SchemeType schemeType = SchemeType.LengthWastage)
      {
         if (!structureDbId.HasValue)
            return null;

         //  It's important to pass in the structure's internal database ID field and not its GUID ID.
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, sql, true, CommandTimeout.Default))
            {
               dbCommand.AddCommandParameter("@Structures_Id", DbType.Int64, structureDbId.Value);
               if (secondParameter)
               {
                  dbCommand.AddCommandParameter("@SchemeType", DbType.Byte, schemeType);
               }
               return ExecuteScalar(db, dbCommand) as Guid?;
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }

      /// <summary>
      /// Adds the parameters shared by insert and update. Besides filling the command, it writes
      /// JobSiteInfoDbId back onto the entity when a JobSiteInfo object is attached.
      /// </summary>
      private void FillInsertOrUpdateCommandParams(DbCommand dbCommand, Structure entity)
      {
         var manualComponentSettingsXML = WrapCombinedXML(entity.ModelImportPatternXML,
                                                               entity.ManualComponentSettingsXML,
                                                               entity.ReleaseGroupLevelFilterXML,
                                                               entity.PackagesFilterXML,
                                                               entity.BOMShoppingCartsFilterXML);
         dbCommand.AddCommandParameter("@StructuresID", DbType.Guid, entity.Id);
         dbCommand.AddCommandParameter("@StructureName", DbType.String, entity.Name);
         dbCommand.AddCommandParameter("@Description", DbType.String, entity.Description);
         // The Quantity column is filled from PricingMultiplier, and CreateEntity reads it back
         // from Quantity.
         dbCommand.AddCommandParameter("@Quantity", DbType.Int32, entity.PricingMultiplier);
         dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, entity.TransactionsDbId);
         dbCommand.AddCommandParameter("@CategoryID", DbType.Guid, entity.CategoryId);
         dbCommand.AddCommandParameter("@Reference", DbType.String, entity.Reference);
         dbCommand.AddCommandParameter("@ImportPatternName", DbType.String, entity.ModelImportPatternBasedOnName);
         // The variable holds the combined import-pattern XML from WrapCombinedXML, whatever its
         // name suggests. It is sent as a string here, while UpdateShallowLoadedStructure sends it
         // as Xml.
         dbCommand.AddCommandParameter("@ModelImportPattern", DbType.String, manualComponentSettingsXML);
         dbCommand.AddCommandParameter("@ModelNumber", DbType.String, entity.ModelNumber);
         dbCommand.AddCommandParameter("@ModelName", DbType.String, entity.ModelName);
         if (entity.JobSiteInfo != null)
         {
            // The attached JobSiteInfo must already have a database id, because DatabaseId.Value
            // throws when it is null.
            entity.JobSiteInfoDbId = entity.JobSiteInfo.DatabaseId.Value;
         }
         dbCommand.AddCommandParameter("@JobSiteInfo_ID", DbType.Int64, entity.JobSiteInfoDbId);
         dbCommand.AddCommandParameter("@HasImportPatternChanged", DbType.Boolean, entity.HasImportPatternChangedSinceLastSync);
         dbCommand.AddCommandParameter("@ExportPath", DbType.String, entity.ExportPath.RelativePath);
         // When the attachment path has no relative part, the full path is stored instead.
         dbCommand.AddCommandParameter("@AttachmentPath", DbType.String, string.IsNullOrWhiteSpace(entity.AttachmentPath.RelativePath) ? entity.AttachmentPath.FullPath : entity.AttachmentPath.RelativePath);
         dbCommand.AddCommandParameter("@QuantityRoundingWastageSchemesID", DbType.Guid, entity.QuantityRoundingWastageSchemeId);
         dbCommand.AddCommandParameter("@LengthRoundingWastageSchemesID", DbType.Guid, entity.LengthRoundingWastageSchemeId);
         dbCommand.AddCommandParameter("@LinkedStructures_Id", DbType.Int64, entity.LinkedStructureDbId);
         // A linked structure stores no model file id of its own; GetStructureLinkToData reaches
         // its model through the link instead.
         dbCommand.AddCommandParameter("@ModelFilesId", DbType.Guid, entity.IsLinked ? null : entity.ModelId);
         dbCommand.AddCommandParameter("@AutoSync", DbType.Boolean, entity.IsAutoSync);
         // An unset job number type is stored as PurchaseOrder, and on read an invalid byte turns
         // back into null.
         dbCommand.AddCommandParameter("@JobNumberType", DbType.Byte, entity.SelectedJobNumberType.HasValue ? entity.SelectedJobNumberType.Value : JobNumberType.PurchaseOrder);
         dbCommand.AddCommandParameter("@JobNumber", DbType.String, entity.JobNumber);
         dbCommand.AddCommandParameter("@CostWastageSchemesID", DbType.Guid, entity.CostWastageSchemeId);
         dbCommand.AddCommandParameter("@ParentStructures_Id", DbType.Int64, entity.ParentStructureDbId);
         dbCommand.AddCommandParameter("@JobName", DbType.String, entity.JobName);
         dbCommand.AddCommandParameter("@IsReversed", DbType.Boolean, entity.IsReversed);
         dbCommand.AddCommandParameter("@QuoteStructures_Id", DbType.Int64, entity.QuoteStructureDbId);
         dbCommand.AddCommandParameter("@EstimatedArea", DbType.Single, entity.EstimatedArea);
         dbCommand.AddCommandParameter("@EstimatedNominalVolume", DbType.Single, entity.EstimatedNominalVolume);
         dbCommand.AddCommandParameter("@EstimatedLinealLength", DbType.Single, entity.EstimatedLinealLength);
         dbCommand.AddCommandParameter("@Elevation", DbType.String, entity.Elevation);
         dbCommand.AddCommandParameter("@IsPriceLocked", DbType.Boolean, entity.IsPriceLocked);
         dbCommand.AddCommandParameter("@Orientation_Id", DbType.Int64, entity.SelectedOrientationDbId);
         dbCommand.AddCommandParameter("@EstimatorId", DbType.Guid, entity.EstimatorId);
         dbCommand.AddCommandParameter("@DesignerId", DbType.Guid, entity.DesignerId);
         dbCommand.AddCommandParameter("@SentToProduction", DbType.Boolean, entity.SentToProduction);
         dbCommand.AddCommandParameter("@TrussLibrary", DbType.String, entity.TrussLibrary);
         dbCommand.AddCommandParameter("@costEffectiveDate", DbType.DateTime, entity.CostEffectiveDate);
         dbCommand.AddCommandParameter("@laborCOstSchemesId", DbType.Guid, entity.LaborCostSchemeId);
         dbCommand.AddCommandParameter("@materialCostCategoriesId", DbType.Guid, entity.MaterialCostSchemeId);
         dbCommand.AddCommandParameter("@OrderDispositionType", DbType.Byte, entity.OrderDisposition);
         dbCommand.AddCommandParameter("@IsArchived", DbType.Boolean, entity.IsArchived);
         dbCommand.AddCommandParameter("@MultiFamilyLevels_Id", DbType.Int64, entity.MultiFamilyLevelId);
         dbCommand.AddCommandParameter("@IsRestricted", DbType.Boolean, entity.IsRestricted);
         dbCommand.AddCommandParameter("@HasSiteSpecificOptions", DbType.Boolean, entity.HasSiteSpecificOptions);
         dbCommand.AddCommandParameter("@BuildingConsent", DbType.String, entity.BuildingConsentNumber);
         dbCommand.AddCommandParameter("@DistanceToSite", DbType.Single, entity.DistanceToSite);
         dbCommand.AddCommandParameter("@IsDistanceToSiteEditable", DbType.Boolean, entity.IsDistanceToSiteEditable);
         dbCommand.AddCommandParameter("@DriveTime", DbType.Int32, entity.DriveTime);
         dbCommand.AddCommandParameter("@TotalPrice", DbType.Decimal, entity.TotalPrice);
         dbCommand.AddCommandParameter("@IsPurged", DbType.Boolean, entity.IsPurged);
      }

      #region [Private Stored Proc Names]

      private const string GetFacilityIdByStructureId = "[LormeNix].[Get_FacilitiesIdByStructuresId]";
      private const string GetStructureDbIdByStructureId = "[LormeNix].[Get_Structures_IdByStructuresId]";
      private const string GetStructureIdByStructureDbId = "[LormeNix].[Get_StructuresIdByStructures_Id]";
      private const string GetMaterialCostSchemeIdByStructureId = "[LormeNix].[Get_MaterialCostCategoriesIdByStructuresId]";
      private const string GetRoundingWastageSchemeIdByStructureId = "[LormeNix].[Get_RoundingWastageSchemesIdByStructuresId]";
      private const string GetMaterialCostEffectiveDateIdByStructureId = "[LormeNix].[Get_MaterialCostEffectiveDateIdByStructuresId]";
      private const string GetLaborCostSchemeIdByStructureId = "[LormeNix].[Get_LaborCostSchemeIdByStructuresId]";
      private const string GetLaborRateIdByStructureId = "[LormeNix].[Get_LaborRatesIdByStructuresId]";
      private const string GetStructureCuttingIdByStructureId = "[LormeNix].[Get_StructuresCuttingIdByStructuresId]";
      private const string GetStructuresLinksByStructureIDSql = "[LormeNix].[Get_StructuresLinksByStructureID]";
      private const string GetStructuresLinkStatusByStructureIDSql = "[LormeNix].[Get_StructuresLinkStatusByStructureID]";
      private const string GetStructureLinkStatusForManyStructuresSQL = "[LormeNix].[Get_StructureLinkStatusForManyStructures]";
      private const string GetStructureLinkToDataByStructureId = "[LormeNix].[Get_StructureLinkToDataByStructureId]";
      private const string UpdateLinkedStructuresInformationSql = "[LormeNix].[Update_LinkedStructures]";
      private const string Admin_GetStructuresForRepair = "[LormeNix].[Admin_GetStructuresForRepair]";

      private const string GetReferencesByStructuresIdSql = "[LormeNix].[Get_ReferencesByStructuresId]";
      private const string GetEngineeringFilePropertiesForAllStructuresSql = "[LormeNix].[Get_EngineeringFilePropertiesForAllStructures]";
      private const string GetStructureIdsByModelIdSql = "[LormeNix].[Get_StructureIdsByModelId]";
      private const string GetStructureIdsByModelPathSql = "[LormeNix].[Get_StructureIdsByModelPath]";

      private const string GetStructuresByIdsSql = "[LormeNix].[Get_StructuresByIds]";
      /// <summary>
      /// Default procedure for GetStructureItemSummaries, which callers may replace with their own.
      /// </summary>
      private const string GetStructureItemSummariesSql = "[LormeNix].[Get_ItemSummaryByStructureIdList]";
      private const string UpdateShallowLoadedStructureSql = "[LormeNix].[Update_ShallowLoadedStructures]";
      private const string GetManyContractPricesSql = "[LormeNix].[Get_ContractPriceForManyStructures]";
      private const string GetStructuresSyncVersionsByIdStoredProc = "[LormeNix].[Get_StructuresSyncVersionsByIds]";

      private const string UpdateStoredProcedureSql = "[LormeNix].[Update_Structures]";
      private const string InsertStoredProcedureSql = "[LormeNix].[Insert_Structures]";
      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Structures]";

      #endregion

      /// <summary>
      /// Builds one UPDATE for a single project category within one facility. Each matching
      /// structure's JobName is recomputed by a correlated subquery that joins the tables the
      /// property expressions use by alias (s, t, p, j, st, sda, pa, a, cp, mfl, mfp). Left cuts
      /// the result to 100 characters.
      /// </summary>
      private string GetUpdateJobNamesForSingleProjectCategorySQL(string singleJobNamePropertiesSql, Guid categoryId, Guid facilityId, bool onlyOneJobNamePropertyUsed)
      {
         // When the Job Name is generated from more than one property, the CONCAT ensures that we do get
         // a string vs a NULL value if one of the properties is a null reference.
         string propertiesSql = onlyOneJobNamePropertyUsed ? "Left(" + singleJobNamePropertiesSql + ", 100)" : "Left(Concat (" + singleJobNamePropertiesSql + "), 100)";

         return string.Format(@"
                  UPDATE BusinessMgmt.Structures SET JobName = 
                  (
                     SELECT {0} 
                        FROM BusinessMgmt.Structures s 
                        LEFT JOIN BusinessMgmt.Transactions t ON s.Transactions_Id = t.Transactions_Id
                        LEFT JOIN BusinessMgmt.Projects p ON t.Projects_Id = p.Projects_Id
                        LEFT JOIN BusinessMgmt.JobSiteInfo j ON s.JobSiteInfo_Id = j.JobSiteInfo_Id
                        LEFT JOIN BusinessMgmt.Site st ON st.Site_Id = j.Site_Id
                        LEFT JOIN BusinessMgmt.SalesDeliveryAreas sda ON j.SalesDeliveryAreasId = sda.SalesDeliveryAreasId
                        LEFT JOIN BusinessMgmt.PostalAddresses pa ON j.JobSiteInfoId =	pa.OwnerId
                        LEFT JOIN BusinessMgmt.ApplicationSelectionLists a ON s.CategoryId = a.ApplicationSelectionListsId	 
                        LEFT JOIN BusinessMgmt.CompanyProfiles cp ON t.CompanyProfilesId = cp.CompanyProfilesId
                        LEFT JOIN BusinessMgmt.MultiFamilyLevels mfl ON s.MultiFamilyLevels_Id = mfl.MultiFamilyLevels_Id
                        LEFT JOIN BusinessMgmt.MultiFamilyPhases mfp ON mfl.MultiFamilyPhases_Id = mfp.MultiFamilyPhases_Id
                     WHERE s.StructuresId = BusinessMgmt.Structures.StructuresId
                  )
                  WHERE StructuresId in 
                  (
                     SELECT s.StructuresId 	
                        FROM BusinessMgmt.Structures s
                        LEFT JOIN BusinessMgmt.Transactions t on s.Transactions_Id = t.Transactions_Id
                        LEFT JOIN BusinessMgmt.Projects p on t.Projects_Id = p.Projects_Id
                     WHERE p.SelectionListsId = '{1}'
                     AND p.FacilitiesId = '{2}'
                  );"
            , propertiesSql, categoryId, facilityId);
      }

      /// <summary>
      /// Maps a job-name property to its column expression using the aliases of the UPDATE above. A
      /// property without a case yields an empty string, which adds nothing and puts no separator
      /// after it.
      /// </summary>
      private string GetSqlForJobNameProperty(JobNameProperty property)
      {
         var sql = string.Empty;
         switch (property)
         {
            case JobNameProperty.OrderTransactionName:
               sql = "t.TransactionName";
               break;
            case JobNameProperty.StructureName:
               sql = "s.StructureName";
               break;
            case JobNameProperty.StructureSiteName:
               sql = "j.SiteName";
               break;
            case JobNameProperty.StructureLotNumber:
               sql = "j.LotNumber";
               break;
            case JobNameProperty.StructureDeliveryArea:
               sql = "sda.SaleDeliveryAreaName";
               break;
            case JobNameProperty.StructureSubdivision:
               sql = "st.SiteName";
               break;
            case JobNameProperty.StructureAddressLine1:
               sql = "pa.Street";
               break;
            case JobNameProperty.StructureAddressLine2:
               sql = "pa.Street2";
               break;
            case JobNameProperty.StructureCity:
               sql = "pa.City";
               break;
            case JobNameProperty.ModelName:
               sql = "s.ModelName";
               break;
            case JobNameProperty.ModelNumber:
               sql = "s.ModelNumber";
               break;
            case JobNameProperty.StructureCategory:
               sql = "a.ListName";
               break;
            case JobNameProperty.StructureElevation:
               sql = "s.Elevation";
               break;
            case JobNameProperty.OrderTransactionPlanName:
               sql = "t.PlanName";
               break;
            case JobNameProperty.CustomerName:
               sql = "cp.CompanyName";
               break;
            case JobNameProperty.MultiFamilyPhaseName:
               sql = "mfp.Name";
               break;
            case JobNameProperty.MultiFamilyLevelName:
               sql = "mfl.Name";
               break;
            case JobNameProperty.ProjectName:
               sql = "p.ProjectName";
               break;
         }
         return sql;
      }

      /// <summary>
      /// Fills ItemSummaries for each requested structure. The configuration flags are grouped into
      /// option codes 0 to 3, and the result sets are read in ascending code order, one per
      /// selected code. Each requested id gets an entry up front, so ids with no rows keep default
      /// summaries. An empty id list, or no selected flag, returns without a database call.
      /// </summary>
      internal IEnumerable<(long Id, ItemSummaries Summaries)> GetStructureItemSummaries(ItemSummaryValuesConfiguration itemSummaryValuesConfiguration, IEnumerable<long> structureDbIds, string storedProcedure = GetStructureItemSummariesSql, Action<DbCommand> addParameters = null)
      {
         var result = new List<(long Id, ItemSummaries Summaries)>();

         if (!structureDbIds.Any())
         {
            return result;
         }

         foreach (var structureDbId in structureDbIds)
         {
            result.Add((structureDbId, new ItemSummaries()));
         }

         // Example: if only TotalItemWeight and TotalEWPLength are wanted, optionList is [0, 3].
         // The first result set is read as group 0, NextResult moves on, and the second set is
         // read as group 3.
         var optionList = new List<byte>();

         if (itemSummaryValuesConfiguration.StructureTotalNumberOfUniqueDesigns
             || itemSummaryValuesConfiguration.StructureTotalComponentLumberPieces
             || itemSummaryValuesConfiguration.StructureTotalItemWeight)
            optionList.Add(0);

         if (itemSummaryValuesConfiguration.StructureMaximumComponentShippingHeight
             || itemSummaryValuesConfiguration.StructureMaximumComponentShippingLength
             || itemSummaryValuesConfiguration.StructureTotalComponentQuantity
             || itemSummaryValuesConfiguration.StructureMaximumComponentAlternateShippingHeight
             || itemSummaryValuesConfiguration.StructureMaximumComponentAlternateShippingLength)
            optionList.Add(1);

         if (itemSummaryValuesConfiguration.StructureTotalComponentPlateCost
             || itemSummaryValuesConfiguration.StructureTotalComponentLumberCost
             || itemSummaryValuesConfiguration.StructureTotalComponentLaborCost
             || itemSummaryValuesConfiguration.StructureTotalLooseItemCost
             || itemSummaryValuesConfiguration.StructureTotalWorkUnits)
            optionList.Add(2);

         if (itemSummaryValuesConfiguration.StructureTotalComponentPlateWeight
             || itemSummaryValuesConfiguration.StructureTotalEWPLength
             || itemSummaryValuesConfiguration.StructureTotalSpecialOrderItemQuantity)
            optionList.Add(3);

         if (!optionList.Any())
         {
            return result;
         }

         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
            {
               // The optional hook adds caller-specific parameters before the id and option
               // tables, for a replacement procedure that needs them.
               addParameters?.Invoke(dbCommand);
               DataTable dataTable = DACHelper.CreateDataTableForIdList(structureDbIds, "ID");
               SqlParameter param = new SqlParameter("@tvpContextIdList", dataTable);
               param.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(param);

               DataTable optionTable = DACHelper.CreateDataTableForIdList(optionList, "ID");
               SqlParameter paramOption = new SqlParameter("@OptionList", optionTable);
               paramOption.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(paramOption);

               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  // Each group block reads its rows and then calls NextResult, so an unselected
                  // group consumes no set. The last block needs no NextResult.
                  if (optionList.Contains(0))
                  {
                     while (dataReader.Read())
                     {
                        var id = dataReader.GetInt64("Owner_Id");
                        // Single requires each returned Owner_Id to match exactly one requested
                        // id; an unknown id, or an id requested twice, throws.
                        var value = result.Single(s => s.Id == id);
                        value.Summaries.TotalNumberOfUniqueDesigns = dataReader.GetInt32("TotalNumberOfUniqueDesigns");
                        value.Summaries.TotalComponentLumberPieces = dataReader.GetInt32("TotalComponentRectangularPieces");
                        value.Summaries.TotalItemWeight = dataReader.GetDouble("TotalWeight");
                     }

                     dataReader.NextResult();
                  }

                  if (optionList.Contains(1))
                  {
                     while (dataReader.Read())
                     {
                        var id = dataReader.GetInt64("Owner_Id");
                        var value = result.Single(s => s.Id == id);
                        value.Summaries.MaximumComponentShippingHeight = dataReader.GetFloat("MaximumComponentShippingHeight");
                        value.Summaries.MaximumComponentShippingLength = dataReader.GetFloat("MaximumComponentShippingLength");
                        value.Summaries.TotalComponentQuantity = dataReader.GetInt32("TotalComponentQuantity");
                        value.Summaries.MaximumComponentAlternateShippingHeight = dataReader.GetFloat("MaximumComponentAlternateShippingHeight");
                        value.Summaries.MaximumComponentAlternateShippingLength = dataReader.GetFloat("MaximumComponentAlternateShippingLength");
                     }

                     dataReader.NextResult();
                  }

                  if (optionList.Contains(2))
                  {
                     while (dataReader.Read())
                     {
                        var id = dataReader.GetInt64("Owner_Id");
                        var value = result.Single(s => s.Id == id);
                        value.Summaries.TotalComponentPlateCost = dataReader.GetDecimal("TotalComponentPlateCost");
                        value.Summaries.TotalComponentLumberCost = dataReader.GetDecimal("TotalComponentLumberCost");
                        value.Summaries.TotalComponentLaborCost = dataReader.GetDecimal("TotalComponentLaborCost");
                        value.Summaries.TotalLooseItemCost = dataReader.GetDecimal("TotalItemCost");
                        // TotalWorkUnits arrives as a decimal and is converted to double for the
                        // summary.
                        value.Summaries.TotalWorkUnits = (double)dataReader.GetDecimal("TotalWorkUnits");
                     }

                     dataReader.NextResult();
                  }

                  if (optionList.Contains(3))
                  {
                     while (dataReader.Read())
                     {
                        var id = dataReader.GetInt64("Owner_Id");
                        var value = result.Single(s => s.Id == id);
                        value.Summaries.TotalComponentPlateWeight = dataReader.GetDouble("TotalComponentPlateWeight");
                        value.Summaries.TotalEWPLength = dataReader.GetDouble("TotalEWPLength");
                        value.Summaries.TotalSpecialOrderItemQuantity = dataReader.GetInt32("TotalSpecialOrderItemQuantity");
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return result;
      }

      /// <summary>
      /// Splits the stored ModelImportPattern column. If the root is ImportPatternSettings with
      /// children, the ArrayOfImportTemplateNode child is returned, and the manual component and
      /// named group children go to the ref strings; otherwise the whole input is returned as the
      /// pattern. Blank input returns null, and ref strings without a matching child keep whatever
      /// the caller passed in.
      /// </summary>
      public string ExtractModelImportPatternFromRootXML(string rootXML, ref string manualComponentSettingsXML, ref string releaseGroupLevelXml, ref string packagesXml, ref string bomShoppingCartsXml)
      {
         if (string.IsNullOrWhiteSpace(rootXML))
            return null;

         // ------------------------------------------------------------------------------------------------------
         // Added Manual Component Setting XML as a child to ModelImportPattern XML Node for Product Item Structure
         // ------------------------------------------------------------------------------------------------------

         string modelImportPatternXML = null;
         // Extract the ModelImportPattern and ManualComponentSettings from the rootXML
         XmlDocument doc = new XmlDocument();
         // A null resolver keeps LoadXml from fetching any external DTD or entity that the text
         // refers to.
         doc.XmlResolver = null;
         try
         {
            doc.LoadXml(rootXML);
            XmlNode rootNode = doc.DocumentElement;
            if (rootNode == null)
               return null;

            // Example: <ImportPatternSettings><ArrayOfImportTemplateNode/><ImportGroupNode
            // Name="PackageGroupSetting"/></ImportPatternSettings> returns the template node and
            // sets packagesXml. An ImportPatternSettings root with no children, or any other root,
            // falls to the else branch.
            if (rootNode.Name == _importPatternRootNodeName && rootNode.ChildNodes.Count > 0)
            {
               foreach (XmlNode node in rootNode.ChildNodes)
               {
                  if (node.Name == _importPatternChildNodeName)
                  {
                     modelImportPatternXML = node.OuterXml;
                  }
                  else if (node.Name == _importGroupNodeName)
                  {
                     var nameAttribute = node.Attributes[_nameAttribute];
                     if (nameAttribute != null)
                     {
                        if (nameAttribute.Value == _releaseGroupSettingAttributeName)
                        {
                           releaseGroupLevelXml = node.OuterXml;
                        }
                        else if (nameAttribute.Value == _packageGroupSettingAttributeName)
                        {
                           packagesXml = node.OuterXml;
                        }
                        else if (nameAttribute.Value == _bomShoppingCartsSettingAttributeName)
                        {
                           bomShoppingCartsXml = node.OuterXml;
                        }
                     }
                  }
                  else if (node.Name == _manualComponentChildNodeName)
                  {
                     manualComponentSettingsXML = node.OuterXml;
                  }
               }
            }
            else
            {
               // An unwrapped value is the import pattern itself, which is what WrapCombinedXML
               // writes when there are no extra settings.
               modelImportPatternXML = rootXML;
            }
         }
         catch (Exception) { /* just swallow the exception here. */ }

         // For malformed XML, LoadXml throws before anything is assigned, so null is returned and
         // the ref strings are left unchanged.
         return modelImportPatternXML;
      }

      /// <summary>
      /// Inverse of ExtractModelImportPatternFromRootXML. The pattern and its extras are wrapped
      /// under an ImportPatternSettings root only when the pattern and at least one extra are
      /// non-blank. A pattern alone is returned unchanged, and a blank pattern gives an empty
      /// string, dropping any extras. Example: pattern &lt;A/&gt; with only packages &lt;P/&gt;
      /// gives &lt;ImportPatternSettings&gt;&lt;A/&gt;&lt;P/&gt;&lt;/ImportPatternSettings&gt;.
      /// </summary>
      public string WrapCombinedXML(string importPatternXML, string manualComponentSettingsXML,
                                                                   string releaseGroupLevelXML,
                                                                   string packagesXML,
                                                                   string bomShoppingCartsXML)
      {
         if (!string.IsNullOrWhiteSpace(importPatternXML)
            && (!string.IsNullOrWhiteSpace(manualComponentSettingsXML) ||
                  !string.IsNullOrWhiteSpace(releaseGroupLevelXML) ||
                  !string.IsNullOrWhiteSpace(packagesXML) ||
                  !string.IsNullOrWhiteSpace(bomShoppingCartsXML)))
         {
            var combinedXML = new StringBuilder($"<{_importPatternRootNodeName}>");
            // Children are written in the order pattern, manual components, release group,
            // packages, BOM shopping carts. Extract matches children by name, so this order does
            // not affect reading.
            combinedXML.Append(importPatternXML);
            if (!string.IsNullOrWhiteSpace(manualComponentSettingsXML))
            {
               combinedXML.Append(manualComponentSettingsXML);
            }
            if (!string.IsNullOrWhiteSpace(releaseGroupLevelXML))
            {
               combinedXML.Append(releaseGroupLevelXML);
            }
            if (!string.IsNullOrWhiteSpace(packagesXML))
            {
               combinedXML.Append(packagesXML);
            }
            if (!string.IsNullOrWhiteSpace(bomShoppingCartsXML))
            {
               combinedXML.Append(bomShoppingCartsXML);
            }
            combinedXML.Append($"</{_importPatternRootNodeName}>");
            return combinedXML.ToString();
         }
         if (string.IsNullOrWhiteSpace(importPatternXML))
            return string.Empty;

         return importPatternXML;
      }

      /// <summary>
      /// Returns, for each structure database id, the stored pattern XML of the structures selected
      /// by the inline query. It pairs with UpdateModelImportPatternsForStructures for a
      /// read-modify-write pass over those patterns, and a repeated id would make Add throw.
      /// </summary>
      public Dictionary<long, string> GetModelImportPatternsForAllStructures()
      {
         var results = new Dictionary<long, string>();
         try
         {
            Database db = CreateDatabase();
            using (var dbCommand = DACHelper.CreateCommand(db, GetModelImportPatternsForAllStructuresSql, false, CommandTimeout.Default))
            {
               using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
               {
                  while (dataReader.Read())
                  {
                     results.Add(dataReader.GetInt64("Structures_Id"), dataReader.GetString("ModelImportPattern"));
                  }
               }
            }

         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
         return results;
      }
      /// <summary>
      /// Writes many patterns in one statement. The dictionary becomes an ID/String table of the
      /// Generic_BigintNVarcharType table type, whose column names match MIP.ID and MIP.String in
      /// the UPDATE. An empty dictionary sends an empty table and updates nothing.
      /// </summary>
      public void UpdateModelImportPatternsForStructures(Dictionary<long, string> modelImportPatterns)
      {
         try
         {
            Database db = CreateDatabase();
            using (DbCommand dbCommand = DACHelper.CreateCommand(db, UpdateModelImportPatternsForStructuresSql, false, CommandTimeout.Default))
            {
               var datatable = new DataTable();
               datatable.Columns.Add("ID", typeof(Int64));
               datatable.Columns.Add("String", typeof(String));
               foreach (KeyValuePair<long, string> pair in modelImportPatterns)
               {
                  datatable.Rows.Add(pair.Key, pair.Value);
               }
               SqlParameter sqlParameter = new SqlParameter("@ModelImportPatternsById", datatable);
               sqlParameter.TypeName = "[LormeNix].[Generic_BigintNVarcharType]";
               sqlParameter.SqlDbType = SqlDbType.Structured;
               dbCommand.Parameters.Add(sqlParameter);

               ExecuteNonQuery(db, dbCommand);
            }
         }
         catch (Exception ex)
         {
            ExceptionHelper.Instance.ProcessException(ex);
            throw;
         }
      }
   }
}
