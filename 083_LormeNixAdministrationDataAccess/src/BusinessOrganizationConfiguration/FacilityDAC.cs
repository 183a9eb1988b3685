/*
 * Maps facility records between the database and the Facility entity through named stored
 * procedures. It plugs into RootEntitySPDAC by overriding hooks that name the procedures, fill
 * their parameters, and build the entity from a reader. Insert and update share one parameter
 * filler, and update adds the record version and three wastage scheme ids. CreateEntity reads the
 * facility row and then a second result set of scheme rows. Public methods handle standalone
 * checks and lookups: name and id uniqueness, whether the facility must stay active, a count for
 * id generation, orphaned-transaction references, attachment subfolders, root path updates and a
 * list of all facilities. Each of them creates its own database and command, disposes the command,
 * and passes caught exceptions to ExceptionHelper before rethrowing.
 */
namespace LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;

    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Foundation.Core.Exceptions;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Materials.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;

    /// <summary>
    /// Represents the Data Access Controller for the <see cref="Facility"/>
    /// </summary>
    public sealed class FacilityDAC : RootEntitySPDAC<Facility>
    {

        #region Constants and Fields

        /// <summary>
        /// The identifier column.
        /// </summary>
        private const string IdColumn = "FacilitiesID";

        /// <summary>
        /// The delete stored proc.
        /// </summary>
        private const string DeleteStoredProc = "[LormeNix].[Del_Facilities]";

        /// <summary>
        /// The select stored proc.
        /// </summary>
        private const string SelectStoredProc = "[LormeNix].[Get_FacilitiesByFacilitiesId]";

        /// <summary>
        /// The update stored proc.
        /// </summary>
        private const string UpdateStoredProc = "[LormeNix].[Update_Facilities]";

        /// <summary>
        /// The insert stored proc.
        /// </summary>
        private const string InsertStoredProc = "[LormeNix].[Insert_Facilities]";

        /// <summary>
        /// The check facility name unique stored proc.
        /// </summary>
        private const string CheckFacilityNameUniqueStoredProc = "[LormeNix].[Check_IsFacilityNameUnique]";

        /// <summary>
        /// The check facility id unique stored proc.
        /// </summary>
        private const string CheckFacilityIdUniqueStoredProc = "[LormeNix].[Check_IsFacilityIdUnique]";

        /// <summary>
        /// The check facility active required stored proc.
        /// </summary>
        private const string CheckFacilityActiveRequiredStoredProc = "[LormeNix].[Check_IsFacilityActiveRequired]";

        /// <summary>
        /// The generate Facility Id stored proc.
        /// </summary>
        private const string GenerateFacilityIdStoredProc = "[LormeNix].[Get_FacilityIdsCount]";

        /// <summary>
        /// The select Ids by business Id stored proc.
        /// </summary>
        private const string SelectIdsByBusinessIdStoredProc = "[LormeNix].[Get_FacilitiesIdByBusinessId]";

        /// <summary>
        /// The select all facility ids stored proc.
        /// </summary>
        private const string SelectAllFacilityIdsStoredProc = "[LormeNix].[Get_AllFacilitiesIds]";

        /// <summary>
        /// The validate before delete stored proc.
        /// </summary>
        private const string ValidateBeforeDeleteStoredProc = "[LormeNix].[Get_OrphanedEmployeesFromTransactions]";

        /// <summary>
        /// The get attachment by facilityId stored proc.
        /// </summary>
        private const string GetFacilityAttachmentSubfoldersByFacilitiesIdStoredProc = "[LormeNix].[Get_FacilityAttachmentSubfoldersByFacilitiesId]";

        /// <summary>
        /// The get attachment by facilityId and type stored proc.
        /// </summary>
        private const string GetFacilityAttachmentSubfoldersByTypeStoredProc = "[LormeNix].[Get_FacilityAttachmentSubfoldersByType]";

        /// <summary>
        /// The get attachment by structureid stored proc.
        /// </summary>
        private const string GetFacilityAttachmentSubfoldersByStructuresIdStoredProc = "[LormeNix].[Get_FacilityAttachmentSubfoldersByStructuresId]";

        /// <summary>
        /// The get attachment by transactionid stored proc.
        /// </summary>
        private const string GetFacilityAttachmentSubfoldersByTransactionsIdStoredProc = "[LormeNix].[Get_FacilityAttachmentSubfoldersByTransactionsId]";

        /// <summary>
        /// The Update the facility root path references stored proc.
        /// </summary>
        private const string UpdateFacilityRootPathReferencesStoredProc = "[LormeNix].[Update_FacilityRootPathReference]";
        
        /// <summary>
        /// The save facility attachment sub folder stored proc.
        /// </summary>
        private const string SaveFacilityAttachmentSubfoldersStoredProc = "[LormeNix].[Save_FacilityAttachmentSubfolders]";

        /// <summary>
        /// The get all facilities stored proc.
        /// </summary>
        private const string GetAllFacilitiesStoredProc = "[LormeNix].[Get_AllFacilities]";

        #endregion

        #region Properties

        /// <summary>
        /// Gets the delete stored procedure name.
        /// </summary>
        protected override string DeleteStoredProcedureName => DeleteStoredProc;

        #endregion

        /// <summary>
        /// Gets the update statement.
        /// </summary>
        /// <returns>The update stored proc.</returns>
        protected override string GetUpdateStatement()
        {
            // Procedure name the base class uses for updates. It must accept every parameter added
            // by FillCommonParams, plus the four added in FillUpdateCommandParams.
            return UpdateStoredProc;
        }

        /// <summary>
        /// Gets the insert statement.
        /// </summary>
        /// <returns>The insert stored proc.</returns>
        protected override string GetInsertStatement()
        {
            // Insert procedure name. It receives only the parameters from FillCommonParams, so the
            // record version and the three wastage scheme ids are never sent on insert.
            return InsertStoredProc;
        }

        /// <summary>
        /// Fills the update command parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The <see cref="Facility"/> to update.</param>
        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Facility entity)
        {
            // Attributes specific to the update operation
            FillCommonParams(dbCommand, entity);
            // Sends back the RecordVersion timestamp that CreateEntity read for this facility, so
            // the update procedure receives the version the caller loaded.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
            // The three wastage scheme ids go only to the update procedure. On read they come from
            // the second result set in CreateEntity, not from the facility row, and each may be
            // null when no scheme row of that type exists.
            DACHelper.AddCommandParameter(dbCommand, "@LengthRoundingWastageSchemesID", DbType.Guid, entity.LengthRoundingWastageSchemeId);
            DACHelper.AddCommandParameter(dbCommand, "@QuantityRoundingWastageSchemesID", DbType.Guid, entity.QuantityRoundingWastageSchemeId);
            DACHelper.AddCommandParameter(dbCommand, "@CostWastageSchemesID", DbType.Guid, entity.CostWastageSchemeId);
        }

        /// <summary>
        /// Fills the insert command parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="entity">The <see cref="Facility"/> to insert.</param>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Facility entity)
        {
            // Common attributes
            FillCommonParams(dbCommand, entity);
        }

        /// <summary>
        /// Adds the parameters shared by insert and update, one per Facility property. Each name
        /// has to match a parameter of both Insert_Facilities and Update_Facilities. A new Facility
        /// property means a new parameter here, a new read in CreateEntity, and a new argument at
        /// the right position in the constructor call.
        /// </summary>
        private static void FillCommonParams(DbCommand dbCommand, Facility entity)
        {
            // The Guid primary key is sent on insert as well, so the entity must already carry its
            // Id when the insert runs.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@FacilityName", DbType.String, entity.Name);
            // Active is cast explicitly to byte. The other enum-valued properties below are passed
            // as they are, with a Byte or Int16 DbType.
            DACHelper.AddCommandParameter(dbCommand, "@Active", DbType.Byte, (byte)entity.Active);
            // ParentId is written as the owning business id. CreateEntity reads it back from the
            // BusinessesId column.
            DACHelper.AddCommandParameter(dbCommand, "@BusinessesID", DbType.Guid, entity.ParentId);
            // ProductType is written to the FacilityType column and read back as a FacilityTypes
            // value.
            DACHelper.AddCommandParameter(dbCommand, "@FacilityType", DbType.Byte, entity.ProductType);
            DACHelper.AddCommandParameter(dbCommand, "@URL", DbType.String, entity.URL);
            DACHelper.AddCommandParameter(dbCommand, "@Note", DbType.String, entity.Note);
            DACHelper.AddCommandParameter(dbCommand, "@TaxRateGroupID", DbType.Guid, entity.TaxRateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@MarkUpRateGroupID", DbType.Guid, entity.MarkUpRateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@DiscountRateGroupID", DbType.Guid, entity.DiscountRateGroupId);
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasID", DbType.Guid, entity.SalesDeliveryAreaId);
            // Distances, widths and heights go as Double, and money amounts as Decimal.
            // CreateEntity reads each back with the matching nullable getter, so a null value
            // stays null.
            DACHelper.AddCommandParameter(dbCommand, "@MinimumDistanceToSite", DbType.Double, entity.MinimumDistanceToSite);
            DACHelper.AddCommandParameter(dbCommand, "@CostPerDistance", DbType.Decimal, entity.CostPerDistance);
            DACHelper.AddCommandParameter(dbCommand, "@DropCharge", DbType.Decimal, entity.DropCharge);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostToArea", DbType.Decimal, entity.DeliveryCostToArea);
            DACHelper.AddCommandParameter(dbCommand, "@UseQuantityAsDeliveryQuantity", DbType.Boolean, entity.IsUseQuantityAsDeliveryQuantity);
            DACHelper.AddCommandParameter(dbCommand, "@DeliverySetLoadingID", DbType.Guid, entity.DeliverySetLoadingId);
            DACHelper.AddCommandParameter(dbCommand, "@MaxShippingHeight", DbType.Double, entity.MaxShippingHeight);
            DACHelper.AddCommandParameter(dbCommand, "@MaxEscortWidth", DbType.Double, entity.MaxEscortWidth);
            DACHelper.AddCommandParameter(dbCommand, "@MinEscortWidth", DbType.Double, entity.MinEscortWidth);
            DACHelper.AddCommandParameter(dbCommand, "@MaxShippingWidth", DbType.Double, entity.MaxShippingWidth);
            DACHelper.AddCommandParameter(dbCommand, "@FacilityID", DbType.String, entity.FacilityId);
            DACHelper.AddCommandParameter(dbCommand, "@IsOfflineLockOut", DbType.Boolean, entity.IsOfflineLockout);
            DACHelper.AddCommandParameter(dbCommand, "@CountriesID", DbType.Guid, entity.DefaultCountriesId);
            DACHelper.AddCommandParameter(dbCommand, "@DistributionLevel", DbType.Int16, entity.DistributionLevel);
            DACHelper.AddCommandParameter(dbCommand, "@FixedCost", DbType.Decimal, entity.DefaultFixedCost);
            // The allowed delivery cost methods travel as one Int16 and are read back as a single
            // DeliveryCostMethod value, alongside the default method on the next line.
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostMethodList", DbType.Int16, entity.DeliveryCostCalculationMethods);
            DACHelper.AddCommandParameter(dbCommand, "@DefaultDeliveryCostMethod", DbType.Int16, entity.DeliveryCostMethod);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryQuantityID", DbType.Guid, entity.DeliveryQuantityId);
            DACHelper.AddCommandParameter(dbCommand, "@CanMaterialAddOn", DbType.Boolean, entity.CanMaterialAddOn);
            DACHelper.AddCommandParameter(dbCommand, "@ExitMessage", DbType.String, entity.ExitMessage);
            DACHelper.AddCommandParameter(dbCommand, "@SharedRootPath", DbType.String, entity.SharedRootPath);
            DACHelper.AddCommandParameter(dbCommand, "@StructureExportFolder", DbType.String, entity.StructureExportFolder);
            DACHelper.AddCommandParameter(dbCommand, "@StructureModelFolder", DbType.String, entity.StructureModelFolder);
            DACHelper.AddCommandParameter(dbCommand, "@TreeSortType", DbType.Int16, entity.ProjectDefaultProjectTreeSortType);
            DACHelper.AddCommandParameter(dbCommand, "@ShowReportGroups", DbType.Boolean, entity.ProjectDefaultShowReportGroupsInProjectTree);
            DACHelper.AddCommandParameter(dbCommand, "@StructureAttachmentFolder", DbType.String, entity.StructureAttachmentFolder);
            DACHelper.AddCommandParameter(dbCommand, "@TransactionAttachmentFolder", DbType.String, entity.TransactionAttachmentFolder);
            DACHelper.AddCommandParameter(dbCommand, "@ProjectAttachmentFolder", DbType.String, entity.ProjectAttachmentFolder);
            DACHelper.AddCommandParameter(dbCommand, "@TaxID", DbType.String, entity.TaxId);
            // MoveAssociatedItemsOption goes out under the name AddAsscociatedItems and is read
            // back as an AlwaysNeverPromptOption.
            DACHelper.AddCommandParameter(dbCommand, "@AddAsscociatedItems", DbType.Byte, entity.MoveAssociatedItemsOption);
            DACHelper.AddCommandParameter(dbCommand, "@DefaultJobNumberType", DbType.Byte, entity.DefaultJobNumberType);
            DACHelper.AddCommandParameter(dbCommand, "@GenerateFoldersById", DbType.Boolean, entity.GenerateFoldersById);
            DACHelper.AddCommandParameter(dbCommand, "@ProductionConnectionString", DbType.String, entity.ProductionConnectionString);
            DACHelper.AddCommandParameter(dbCommand, "@AutoPopulateStrGrps", DbType.Boolean, entity.AutoPopulateSdg);
            DACHelper.AddCommandParameter(dbCommand, "@StructureFilesDefaultPath", DbType.String, entity.StandardFilesFolderPath);
            DACHelper.AddCommandParameter(dbCommand, "@CalculateVolumePerItem", DbType.Boolean, entity.CalculateVolumePerItem);
            DACHelper.AddCommandParameter(dbCommand, "@PlateThickness", DbType.Double, entity.PlateThickness);
            DACHelper.AddCommandParameter(dbCommand, "@NoGroupTypeForDelGroups", DbType.Boolean, entity.NoGroupTypeForDeliveryGroups);
            DACHelper.AddCommandParameter(dbCommand, "@NoGroupTypeForProdGroups", DbType.Boolean, entity.NoGroupTypeForProductionGroups);
            DACHelper.AddCommandParameter(dbCommand, "@LocalRootPath", DbType.String, entity.LocalRootPath);
            DACHelper.AddCommandParameter(dbCommand, "@ThirdPartyCredentialsPath", DbType.String, entity.ThirdPartyCredentialsPath);
            DACHelper.AddCommandParameter(dbCommand, "@ThirdPartyCredentialsKey", DbType.Guid, entity.ThirdPartyCredentialsKey);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryCostCalculationFormulaId", DbType.Guid, entity.DeliveryCostCalculationFormulaId);
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryAreaAutoSetFormulaId", DbType.Guid, entity.DeliveryAreaAutoSetFormulaId);
            DACHelper.AddCommandParameter(dbCommand, "@RemoteDesignerDownloads", DbType.Int32, entity.RemoteDesignerDownloads);
            DACHelper.AddCommandParameter(dbCommand, "@InvoicePath", DbType.String, entity.InvoicePath);
            // InvoiceGroupManageLevel is written as a byte and read back from InvoiceGroupLevel as
            // a GroupManageLevel.
            DACHelper.AddCommandParameter(dbCommand, "@InvoiceGroupLevel", DbType.Byte, entity.InvoiceGroupManageLevel);
            DACHelper.AddCommandParameter(dbCommand, "@UnassignedItemAlert", DbType.Boolean, entity.UnassignedItemAlert);
            // ProductionRegistrationDatabaseId is an Int64 and is read back as a nullable long, so
            // a facility without a registration keeps null.
            DACHelper.AddCommandParameter(dbCommand, "@ProductionRegistrations_Id", DbType.Int64, entity.ProductionRegistrationDatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@ArchivePath", DbType.String, entity.ArchivePath);
            DACHelper.AddCommandParameter(dbCommand, "@ApplyDeliveryMarkup", DbType.Boolean, entity.ApplyDeliveryMarkup);
            DACHelper.AddCommandParameter(dbCommand, "@MvpAlternateRootPath", DbType.String, entity.MvpAlternateRootPath);
            DACHelper.AddCommandParameter(dbCommand, "@IsDataWarehouseEnabled", DbType.Boolean, entity.IsDataWarehouseEnabled);
            DACHelper.AddCommandParameter(dbCommand, "@DataWarehouseId", DbType.Guid, entity.DataWarehouseId);
        }

        /// <summary>
        /// Fills the delete stored procedure parameters.
        /// </summary>
        /// <param name="db">The <see cref="Database"/> object.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The id.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            // Delete identifies the row by its Guid. It passes the caller's timestamp as
            // @PrimaryKeyTimeStamp, the same binary version that CreateEntity reads from
            // RecordVersion.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Creates the entity.
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns>A facility</returns>
        protected override Facility CreateEntity(TypedDataReader dataReader)
        {
            // A null reader yields a null facility instead of an exception.
            if (dataReader == null)
            {
                return null;
            }
            
            // The first result set is read without calling Read here, so the reader must already
            // sit on the facility row when this method is called. Column names must match the
            // select procedure's output. IdColumn is shared with GetIdColumnName and
            // GetAllFacilities, so the key column name is defined once.
            var id = dataReader.GetGuid(IdColumn);
            var name = dataReader.GetString("FacilityName");
            // Enum columns are read with GetEnum. Here ActiveStatus comes from Active, which
            // FillCommonParams writes as a byte.
            var activeStatus = dataReader.GetEnum<ActiveStatus>("Active");
            var businessId = dataReader.GetGuid("BusinessesId");
            var productType = dataReader.GetEnum<FacilityTypes>("FacilityType");
            var url = dataReader.GetString("URL");
            var note = dataReader.GetString("Note");
            // Optional references use the nullable getters, so a missing reference comes back as a
            // null Guid? rather than a Guid value.
            var taxRateGroupId = dataReader.GetNullableGuid("TaxRateGroupID");
            var discountRateGroupId = dataReader.GetNullableGuid("DiscountRateGroupID");
            var markupRateGroupId = dataReader.GetNullableGuid("MarkUpRateGroupID");
            var salesDeliveryAreaId = dataReader.GetNullableGuid("SalesDeliveryAreasID");
            var minimumDistanceToSite = dataReader.GetNullableDouble("MinimumDistanceToSite");
            var costPerDistance = dataReader.GetNullableDecimal("CostPerDistance");
            var dropCharge = dataReader.GetNullableDecimal("DropCharge");
            var deliveryCostToArea = dataReader.GetNullableDecimal("DeliveryCostToArea");
            var useQuantityAsDeliveryQuantity = dataReader.GetBoolean("UseQuantityAsDeliveryQuantity");
            var deliverySetLoadingId = dataReader.GetNullableGuid("DeliverySetLoadingID");
            var maxShippingHeight = dataReader.GetNullableDouble("MaxShippingHeight");
            var maxEscortWidth = dataReader.GetNullableDouble("MaxEscortWidth");
            var minEscortWidth = dataReader.GetNullableDouble("MinEscortWidth");
            var maxShippingWidth = dataReader.GetNullableDouble("MaxShippingWidth");
            var facilityAlias = dataReader.GetString("FacilityAlias");
            // Row version kept on the entity. It is later sent back as @RecordVersion on update
            // and as the timestamp on delete.
            var timeStamp = dataReader.GetTimeStamp("RecordVersion");
            var isOfflineLockOut = dataReader.GetBoolean("IsOfflineLockOut");
            // CountriesID, DeliveryQuantityType and DataWarehouseId are read with the non-nullable
            // GetGuid, unlike the optional references above.
            var defaultCountriesId = dataReader.GetGuid("CountriesID");
            var distributionLevel = dataReader.GetEnum<DistributionLevel>("DistributionLevel");
            var fixedCost = dataReader.GetNullableDecimal("FixedCost");
            // Both the list of allowed delivery cost methods and the default method are read as
            // DeliveryCostMethod values.
            var availableCalculationMethods = dataReader.GetEnum<DeliveryCostMethod>("DeliveryCostMethodList");
            var defaultDeliveryCostMethod = dataReader.GetEnum<DeliveryCostMethod>("DefaultDeliveryCostMethod");
            var defaultDeliveryQuantityId = dataReader.GetGuid("DeliveryQuantityType");
            var canMaterialAddOn = dataReader.GetBoolean("CanMaterialAddOn");
            var exitMessage = dataReader.GetString("ExitMessage");
            var sharedRootPath = dataReader.GetString("SharedRootPath");
            var localRootPath = dataReader.GetString("LocalRootPath");
            // The two structure folder columns land in the locals studioDesignFilesFolder and
            // studioModelFilesFolder, and are passed to the constructor in that order.
            var studioDesignFilesFolder = dataReader.GetString("StructureExportFolder");
            var studioModelFilesFolder = dataReader.GetString("StructureModelFolder");
            // Project tree defaults: the sort type and whether report groups show, which
            // FillCommonParams writes as @TreeSortType and @ShowReportGroups.
            var defaultTreeSortType = dataReader.GetEnum<SortType>("TreeSortType");
            var defaultShowReportGroups = dataReader.GetBoolean("ShowReportGroups");
            var structureAttachmentFolder = dataReader.GetString("StructureAttachmentFolder");
            var transactionAttachmentFolder = dataReader.GetString("TransactionAttachmentFolder");
            var projectAttachmentFolder = dataReader.GetString("ProjectAttachmentFolder");
            var taxId = dataReader.GetString("TaxId");
            var moveAssociatedItemOption = dataReader.GetEnum<AlwaysNeverPromptOption>("AddAsscociatedItems");
            var jobNumberType = dataReader.GetEnum<JobNumberType>("DefaultJobNumberType");
            var generateFoldersById = dataReader.GetBoolean("GenerateFoldersById");
            var productionConnectionString = dataReader.GetString("ProductionConnectionString");
            var autoPopulateStrGrps = dataReader.GetBoolean("AutoPopulateStrGrps");
            var unassignedItemAlert = dataReader.GetBoolean("UnassignedItemAlert");
            var standardFilesDefaultPath = dataReader.GetString("StructureFilesDefaultPath");
            var thirdPartyCredentialPath = dataReader.GetString("ThirdPartyCredentialsPath");
            var thirdPartyCredentialKey = dataReader.GetNullableGuid("ThirdPartyCredentialsKey");
            var deliveryCostCalculationFormulaId = dataReader.GetNullableGuid("deliveryCostCalculationFormulaId");
            var deliveryAreaSetFormulaId = dataReader.GetNullableGuid("DeliveryAreaAutoSetFormulaId");
            var calculateVolumePerItem = dataReader.GetBoolean("CalculateVolumePerItem");
            var plateThickness = dataReader.GetFloat("PlateThickness");
            var noGroupTypeForDelGroupings = dataReader.GetBoolean("NoGroupTypeForDelGroups");
            var noGroupTypeForProdGroupings = dataReader.GetBoolean("NoGroupTypeForProdGroups");
            
            var productionRegistrationDbId = dataReader.GetNullableInt64("ProductionRegistrations_Id");
            
            // The three default wastage scheme ids are not columns of the facility row. They start
            // as null here and are filled from the second result set below.
            Guid? defaultLengthRoundingWastageSchemeId = null;
            Guid? defaultQuantityRoundingWastageSchemeId = null;
            Guid? defaultCostWastageSchemeId = null;
            // Converted with a plain cast from Int32 rather than GetEnum. Any integer stored in
            // the column becomes a RemoteDesignerDownloads value, whether or not it matches a
            // named member.
            var remoteDesignerDownloads = (RemoteDesignerDownloads)dataReader.GetInt32("RemoteDesignerDownloads");
            var invoicePath = dataReader.GetString("InvoicePath"); 
            var groupManageLevel = dataReader.GetEnum<GroupManageLevel>("InvoiceGroupLevel");
            var archivePath = dataReader.GetString("ArchivePath");
            var applyDeliveryMarkup = dataReader.GetBoolean("ApplyDeliveryMarkup");
            var mvpAlternateRootPath = dataReader.GetString("MvpAlternateRootPath");
            var isDataWarehouseEnabled = dataReader.GetBoolean("IsDataWarehouseEnabled");
            var dataWarehouseId = dataReader.GetGuid("DataWarehouseId");

            // Order of results depends on order of stored procedure
            dataReader.NextResult();
            // Each row of the second result set names a scheme type and a scheme id. Rows apply in
            // order, so a later row of the same type overwrites an earlier one, and types other
            // than the three below are ignored. For example, rows (LengthWastage, A) and
            // (CostWastage, B) give length A, cost B and a null quantity scheme. With no rows, all
            // three stay null.
            while (dataReader.Read())
            {
                var schemeType = dataReader.GetEnum<SchemeType>("SchemeType");
                var roundingsWastageSchemeId = dataReader.GetGuid("RoundingWastageSchemesID");
                
                if (schemeType == SchemeType.QuantityWastage)
                {
                    defaultQuantityRoundingWastageSchemeId = roundingsWastageSchemeId;
                }
                else if (schemeType == SchemeType.LengthWastage)
                {
                    defaultLengthRoundingWastageSchemeId = roundingsWastageSchemeId;
                }
                else if (schemeType == SchemeType.CostWastage)
                {
                    defaultCostWastageSchemeId = roundingsWastageSchemeId;
                }
            }

            // Arguments are positional, and many neighbours share a type such as Guid? or bool, so
            // a swap compiles without complaint. The order differs from FillCommonParams: discount
            // precedes markup, quantity precedes length wastage, and cost wastage comes after the
            // production connection string.
            return new Facility(
                id, name, activeStatus, businessId, productType, url, note, taxRateGroupId, discountRateGroupId, 
                markupRateGroupId, salesDeliveryAreaId, minimumDistanceToSite, costPerDistance, 
                dropCharge, deliveryCostToArea, useQuantityAsDeliveryQuantity, deliverySetLoadingId, maxShippingHeight, maxEscortWidth, 
                minEscortWidth, maxShippingWidth, facilityAlias, timeStamp, isOfflineLockOut, defaultCountriesId, 
                distributionLevel, fixedCost, availableCalculationMethods, defaultDeliveryCostMethod, defaultDeliveryQuantityId, 
                canMaterialAddOn, exitMessage, sharedRootPath, localRootPath,studioDesignFilesFolder, studioModelFilesFolder, 
                defaultTreeSortType, defaultShowReportGroups, structureAttachmentFolder, transactionAttachmentFolder, 
                projectAttachmentFolder, taxId, defaultQuantityRoundingWastageSchemeId, 
                defaultLengthRoundingWastageSchemeId, moveAssociatedItemOption, jobNumberType, 
                generateFoldersById, productionConnectionString, defaultCostWastageSchemeId, autoPopulateStrGrps, 
                standardFilesDefaultPath, calculateVolumePerItem, plateThickness, noGroupTypeForDelGroupings, 
                noGroupTypeForProdGroupings, thirdPartyCredentialPath, thirdPartyCredentialKey, deliveryCostCalculationFormulaId, 
                deliveryAreaSetFormulaId, remoteDesignerDownloads, invoicePath, groupManageLevel, unassignedItemAlert, 
                productionRegistrationDbId, archivePath, applyDeliveryMarkup, 
                mvpAlternateRootPath, isDataWarehouseEnabled, dataWarehouseId);
        }

        /// <summary>
        /// Gets the entity query statement.
        /// </summary>
        /// <returns>The stored procedure.</returns>
        protected override string GetEntityQueryStatement()
        {
            // Single-facility select procedure, with @FacilitiesID supplied by
            // FillEntityQueryCommandParams. CreateEntity expects the reader it receives to hold
            // the facility row followed by a result set of wastage scheme rows.
            return SelectStoredProc;
        }

        /// <summary>
        /// Gets the IDs query statement.
        /// </summary>
        /// <param name="parentType">Type of the parent.</param>
        /// <returns>The SQL statement.</returns>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            // Chooses the ids procedure by parent type. typeof(Business) gives the by-business
            // procedure; any other type, including null, gives the procedure for all facility ids.
            return parentType == typeof (Business) ? SelectIdsByBusinessIdStoredProc : SelectAllFacilityIdsStoredProc;
        }

        /// <summary>
        /// Gets the id column name.
        /// </summary>
        /// <returns>The column name corresponding to the id.</returns>
        protected override string GetIdColumnName()
        {
            // Same column constant that CreateEntity and GetAllFacilities read the id from.
            return IdColumn;
        }

        /// <summary>
        /// Gets the orphaned transactions by employee.
        /// </summary>
        /// <param name="facility">The facility.</param>
        /// <returns>A list of orphaned transactions</returns>
        public IList<string> GetOrphanedTransactionsByEmployee(Facility facility)
        {
            // Starts empty, so a facility with no matching rows returns an empty list rather than
            // null.
            var result = new List<string>();

            // CreateDatabase sits inside the try as well, so connection setup failures also reach
            // the exception helper before being rethrown.
            try
            {
                var db = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(db, ValidateBeforeDeleteStoredProc, true))
                {
                    // facility must not be null. Dereferencing it here throws inside the try, so
                    // the NullReferenceException also goes through the exception helper and is
                    // rethrown.
                    DACHelper.AddCommandParameter(dbCommand,"@FacilitiesId",DbType.Guid,facility.Id);
                    
                    // The using statements nest, so this reader is disposed before the command
                    // that produced it.
                    using (var dbResult = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dbResult.Read())
                        {
                            // Only the Reference column of each row is kept, in the order the
                            // procedure returns them. Duplicates are kept as returned.
                            result.Add(dbResult.GetString("Reference"));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The bare throw rethrows the original exception with its stack trace after the
                // helper has seen it, so callers still get the failure.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Fills the entity query command parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="id">The facility id.</param>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // Binds the single facility key for the select procedure named by
            // GetEntityQueryStatement.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, id);
        }

        /// <summary>
        /// Fills the ids query command parameters.
        /// </summary>
        /// <param name="db">The database.</param>
        /// <param name="dbCommand">The database command.</param>
        /// <param name="parentType">The parent type.</param>
        /// <param name="parentId">The parent id.</param>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // The business id parameter is added whenever a parent type is given. When parentType
            // is null nothing is added, which matches the all-ids procedure GetIdsQueryStatement
            // picks for null.
            if(parentType != null)
            {
                DACHelper.AddCommandParameter(dbCommand, "@BusinessesId", DbType.Guid, parentId);
            }
        }

        /// <summary>
        /// Determines whether [is facility name unique] [the specified facility name].
        /// </summary>
        /// <param name="facilityName">Name of the facility.</param>
        /// <param name="facilityId">The facility id.</param>
        /// <returns>
        ///   <c>true</c> if [is facility name unique] [the specified facility name]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFacilityNameUnique(string facilityName, Guid facilityId)
        {
            try
            {
                var database = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(database, CheckFacilityNameUniqueStoredProc, true))
                {
                    // Both the facility's Guid key and the candidate name are sent. The uniqueness
                    // rule itself is decided inside the stored procedure.
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityName", DbType.String, facilityName);
                    // The scalar is unboxed straight to bool, so the procedure must return a
                    // non-null bit. A null result throws NullReferenceException and any other type
                    // throws InvalidCastException; both pass through the helper and are rethrown.
                    return (bool)ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether the specified facility id is unique.
        /// </summary>
        /// <param name="facilityId">The facility id to check for uniqueness.</param>
        /// <param name="id">The id of the facility.</param>
        /// <returns>
        ///   <c>true</c> if the specified facility id is unique; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFacilityIdUnique(string facilityId, Guid id)
        {
            try
            {
                var database = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(database, CheckFacilityIdUniqueStoredProc, true))
                {
                    // @FacilitiesId carries the Guid key and @FacilityId the string id that
                    // FillCommonParams also writes. The two names differ by one letter and are
                    // easy to swap.
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, id);
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.String, facilityId);
                    // Same unboxing rule as IsFacilityNameUnique: the result must be a non-null
                    // bit.
                    return (bool)ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Determines whether the facility is required to be active.
        /// </summary>
        /// <param name="facilityId">The facility id.</param>
        /// <returns>
        ///   <c>true</c> if the facility is required to be active; otherwise, <c>false</c>.
        /// </returns>
        public bool IsFacilityRequiredToBeActive(Guid facilityId)
        {
            try
            {
                var database = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(database, CheckFacilityActiveRequiredStoredProc, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    // Returns the procedure's bit result for this one facility key, under the same
                    // unboxing rule as the uniqueness checks.
                    return (bool)ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts the auto generate facility id.
        /// </summary>
        /// <returns>The number of occurences of the next generated value in the storage</returns>
        public int CountAutoGenerateFacilityId()
        {
            try
            {
                var database = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(database, GenerateFacilityIdStoredProc, true))
                {
                    // Unboxed to int, so the procedure must return an Int32 scalar. A bigint or
                    // decimal result throws InvalidCastException even when the value is small.
                    return (int) ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }          
        }
        #region Structure Template Methods

        /// <summary>
        /// Gets all attachment subfolders for a facility and of specific type
        /// </summary>
        /// <param name="facilityId">The facility id</param>
        /// <param name="folderType">Type of the folder</param>
        /// <returns>The list of attachment subfolders.</returns>
        public List<AttachmentSubfolder> GetAttachmentSubfoldersByFacilityIdAndFolderType(Guid facilityId, byte? folderType)
        {
            var subFolders = new List<AttachmentSubfolder>();
            // Declared outside the try because the command is created in one of two branches. It
            // is disposed in the finally block instead of a using statement, and stays null if
            // CreateDatabase throws.
            DbCommand dbCommand = null;
            try
            {
                var database = CreateDatabase();
                
                // A folder type selects the by-type procedure and adds @Type; null selects the
                // procedure returning every subfolder of the facility. For example, folderType 3
                // runs Get_FacilityAttachmentSubfoldersByType with @Type 3, while null runs
                // Get_FacilityAttachmentSubfoldersByFacilitiesId.
                if (folderType != null)
                {
                    dbCommand = DACHelper.CreateCommand(database, GetFacilityAttachmentSubfoldersByTypeStoredProc, true);
                    DACHelper.AddCommandParameter(dbCommand, "@Type", DbType.Byte, folderType);
                }
                else
                {
                    dbCommand = DACHelper.CreateCommand(database, GetFacilityAttachmentSubfoldersByFacilitiesIdStoredProc, true);
                }
                
                // Added after the branch because both procedures take the facility key.
                DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);

                // The reader is disposed at the end of this block; the command is disposed
                // afterwards in the finally.
                using (var dbResult = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                {
                    while (dbResult.Read())
                    {
                        // Each row becomes an AttachmentSubfolder holding the relative folder, its
                        // facility and its type: the same three fields
                        // FillSaveAttachmentCommandParams writes back.
                        subFolders.Add(new AttachmentSubfolder
                        {
                            RelativePath = dbResult.GetString("Folder"),
                            FacilityId = dbResult.GetGuid("FacilitiesId"),
                            FolderType = dbResult.GetEnum<FolderType>("Type")
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                // Runs on success and failure alike, so the command is released even when reading
                // throws.
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return subFolders;
        }

        /// <summary>
        /// Gets the attachment subfolders by id and type.
        /// </summary>
        /// <param name="Id">The id.</param>
        /// <param name="type">The type.</param>
        /// <returns>The list of attachment subfolders.</returns>
        public List<AttachmentSubfolder> GetAttachmentSubfoldersByIdAndType(long? Id, byte type)
        {
            var subFolders = new List<AttachmentSubfolder>();
            DbCommand dbCommand = null;
            try
            {
                var database = CreateDatabase();

                // The type byte is compared with FolderType values to pick both the procedure and
                // the id parameter. Structure attachments use @Structure_Id and transaction
                // attachments use @Transaction_Id. Id is a nullable long and is passed as it is.
                if (type == (byte)FolderType.StructureAttachments)
                {
                    dbCommand = DACHelper.CreateCommand(database, GetFacilityAttachmentSubfoldersByStructuresIdStoredProc, true);
                    DACHelper.AddCommandParameter(dbCommand, "@Structure_Id", DbType.Int64, Id);
                    // @Type is sent as the enum member rather than the type argument; the branch
                    // test makes the two equal.
                    DACHelper.AddCommandParameter(dbCommand, "@Type", DbType.Byte, FolderType.StructureAttachments);
                }
                else if (type == (byte)FolderType.TransactionAttachments)
                {
                    dbCommand = DACHelper.CreateCommand(database, GetFacilityAttachmentSubfoldersByTransactionsIdStoredProc, true);
                    DACHelper.AddCommandParameter(dbCommand, "@Transaction_Id", DbType.Int64, Id);
                    DACHelper.AddCommandParameter(dbCommand, "@Type", DbType.Byte, FolderType.TransactionAttachments);
                }

                // Rows are mapped exactly as in GetAttachmentSubfoldersByFacilityIdAndFolderType.
                using (var dbResult = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                {
                    while (dbResult.Read())
                    {
                        subFolders.Add(new AttachmentSubfolder
                        {
                            RelativePath = dbResult.GetString("Folder"),
                            FacilityId = dbResult.GetGuid("FacilitiesId"),
                            FolderType = dbResult.GetEnum<FolderType>("Type")
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }

            return subFolders;
        }

        /// <summary>
        /// Fills the save attachment command parameters.
        /// </summary>
        /// <param name="dbCommand">The Database command.</param>
        /// <param name="facilityId">The facility id.</param>
        /// <param name="subFolders">The sub folders.</param>
        private void FillSaveAttachmentCommandParams(ref DbCommand dbCommand, Guid facilityId, List<AttachmentSubfolder> subFolders)
        {
            // Builds an in-memory table to send as one table-valued parameter. The columns of such
            // a parameter match the SQL table type by position, so FacilitiesId, Type and Folder
            // must stay in this order.
            var dtAttachmentSubfolders = new DataTable("AttachmentSubfolders");

            dtAttachmentSubfolders.Columns.Add("FacilitiesId", typeof(Guid));
            dtAttachmentSubfolders.Columns.Add("Type", typeof(byte));
            dtAttachmentSubfolders.Columns.Add("Folder", typeof(string));

            // One row per subfolder. An empty list still sends an empty table, and a null list
            // throws here.
            foreach (AttachmentSubfolder subFolder in subFolders)
            {
                DataRow drSubfolders = dtAttachmentSubfolders.NewRow();
                drSubfolders["FacilitiesId"] = subFolder.FacilityId;
                drSubfolders["Type"] = subFolder.FolderType;
                drSubfolders["Folder"] = subFolder.RelativePath;
                dtAttachmentSubfolders.Rows.Add(drSubfolders);
            }

            // The table is placed in a DataSet and fetched back by the same name, so the parameter
            // value is the table built above.
            var ds = new DataSet("AttachmentSubfolders");
            ds.Tables.Add(dtAttachmentSubfolders);

            // SqlDbType.Structured is SQL Server's table-valued parameter type, so this relies on
            // the command being a SqlClient command. The parameter is built directly instead of
            // through DACHelper.
            var dParam = new SqlParameter();
            dParam.ParameterName = "@AttachmentSubfoldersType";
            dParam.SqlDbType = SqlDbType.Structured;
            dParam.Value = ds.Tables["AttachmentSubfolders"];
            dbCommand.Parameters.Add(dParam);

            // Each row already carries a facility id, and the facility key is also passed on its
            // own for the procedure.
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
        }

        /// <summary>
        /// Saves the facility attachment subfolders.
        /// </summary>
        /// <param name="facilityId">The facilityId.</param>
        /// <param name="subFolders">The sub folders.</param>
        /// <returns><c>true</c> once the subfolders are saved.</returns>
        public bool SaveFacilityAttachmentSubfolders(Guid facilityId, List<AttachmentSubfolder> subFolders)
        {
            DbCommand dbCommand = null;
            try
            {
                var database = CreateDatabase();
                // The command is created inside the try so the finally block can dispose it.
                dbCommand = DACHelper.CreateCommand(database, SaveFacilityAttachmentSubfoldersStoredProc, true);
                FillSaveAttachmentCommandParams(ref dbCommand, facilityId, subFolders);
                // Only DbException is caught below. Any other failure, such as a null list,
                // propagates without passing through the exception helper, though the command is
                // still disposed.
                ExecuteNonQuery(database, dbCommand);
            }
            catch (DbException exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            finally
            {
                if (dbCommand != null)
                {
                    dbCommand.Dispose();
                }
            }
            // Reached only when no exception is thrown, so the method never returns false.
            return true;
        }

        #endregion

        /// <summary>
        /// Executes the reader.
        /// </summary>
        /// <param name="sqlCommandText">The SQL command text.</param>
        /// <param name="facilityId">The facility id.</param>
        /// <param name="container">The reference where the data reader content will be copied.</param>
        /// <param name="fillParameters">The fill Parameters method.</param>
        /// <returns>A <see cref="TypedDataReader"/> object containing the result of the command.</returns>
        public TypedDataReader ExecuteReader(string sqlCommandText, Guid facilityId, Facility container, FillParameters<Facility> fillParameters)
        {
            // Rejects null or empty command text before any database work, so this
            // ArgumentException does not pass through the exception helper.
            if (string.IsNullOrEmpty(sqlCommandText))
            {
                throw new ArgumentException("Sql Command Text passed as parameter can't be empty or null!");
            }

            TypedDataReader dataReader = null;

            try
            {
                var database = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(database, sqlCommandText, false))
                {
                    // The facility key is always bound as @p_FacilityId, before any extra
                    // parameters.
                    DACHelper.AddCommandParameter(dbCommand, "@p_FacilityId", DbType.Guid, facilityId);

                    if (fillParameters != null)
                    {
                        // The optional callback lets the caller add further parameters; it
                        // receives the database, the command and the container facility. With a
                        // null callback, only @p_FacilityId is sent.
                        fillParameters(database, dbCommand, container);
                    }

                    // The reader is handed back to the caller, who is responsible for disposing
                    // it; this method never closes it.
                    dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false);
                }

                return dataReader;
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Updates the relative paths with the new root path.
        /// </summary>
        /// <param name="facilityId">The facility identifier.</param>
        /// <param name="sharedRootPath">The new shared root path</param>
        internal void UpdateFacilityRootPathReferences(Guid facilityId, string sharedRootPath)
        {
            try
            {
                var database = CreateDatabase();
                
                using (var dbCommand = DACHelper.CreateCommand(database, UpdateFacilityRootPathReferencesStoredProc, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(dbCommand, "@RootPath", DbType.String, sharedRootPath);
                    // Runs through ExecuteScalar and discards the result. The method reports
                    // nothing back and signals failure only by exception.
                    ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets all facilities.
        /// </summary>
        /// <returns>All facilities with their id and name.</returns>
        public IEnumerable<Facility> GetAllFacilities()
        {
            var result = new List<Facility>();

            try
            {
                var db = CreateDatabase();

                using (var dbCommand = DACHelper.CreateCommand(db, GetAllFacilitiesStoredProc, true))
                {
                    using (var dbResult = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dbResult.Read())
                        {
                            // Uses the two-argument Facility constructor, so these facilities
                            // carry only id and name, and no wastage scheme rows are read.
                            result.Add(new Facility(dbResult.GetGuid(IdColumn), dbResult.GetString("FacilityName")));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }

            // Declared as IEnumerable but built eagerly into a list, so the reader and command are
            // already disposed when the caller enumerates.
            return result;
        }
    }
}
