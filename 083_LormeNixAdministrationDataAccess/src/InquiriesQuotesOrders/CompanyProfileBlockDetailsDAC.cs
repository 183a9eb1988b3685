/*
 * Maps company-profile block detail rows to and from CompanyProfileBlockDetails entities through
 * named stored procedures, plugging into the RootEntitySPDAC base class by supplying procedure
 * names, parameter fillers and a row-to-entity reader. The base class decides when each override
 * runs; this class only states which procedure to call and how to bind values for it. Updates
 * reuse the insert binding and add the row version, so insert and update procedures receive the
 * same column set. Two extra public operations run bulk updates outside the entity pipeline: one
 * sends a table-valued parameter of accounting-system IDs, the other sets one distribution level
 * for every company.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Administration.DataAccess.InquiriesQuotesOrders
{
    /// <summary>
    /// Sealed subclass whose overrides are the only place procedure names and parameter names are
    /// tied to entity properties; the base class drives the load, insert, update and delete calls.
    /// </summary>
    public sealed class CompanyProfileBlockDetailsDAC : RootEntitySPDAC<CompanyProfileBlockDetails>
    {
        #region Constants
        /// <summary>
        /// Primary key column, read by CreateEntity and returned to the base class through
        /// GetIdColumnName, so both must agree on this exact name.
        /// </summary>
        private const string IdColumnName = "CompanyProfileBlockDetailsId";

        /// <summary>
        /// Names of stored procedures in the LormeNix schema; each is passed as a command text, so
        /// a rename in the database must be mirrored here.
        /// </summary>
        private const string SelectCompanyProfileBlockDetailsByIdSql = "[LormeNix].[Get_CompanyProfileBlockDetailsById]";
        private const string SelectCompanyProfileBlockDetailsByBlocksIdSql = "[LormeNix].[Get_CompanyProfileBlockDetailsByBlocksId]";
        private const string SelectCompanyProfileBlockDetailsByCompanyProfileBlocksIdSql = "[LormeNix].[Get_CompanyProfileBlockDetailsByCompanyProfileBlocksId]";
        private const string InsertCompanyProfileBlockDetailsSql = "[LormeNix].[Insert_CompanyProfileBlockDetails]";
        private const string UpdateCompanyProfileBlockDetailsSql = "[LormeNix].[Update_CompanyProfileBlockDetails]";
        private const string UpdateCompanyProfileAccountSystemIDsSql = "[LormeNix].[Update_CompanyProfileAccountSystemIDs]";
        private const string UpdateAllCompaniesDistributionLevelSql = "[LormeNix].[Update_AllCompaniesDistributionLevel]";

        #endregion

        #region Overrides

        #region RootEntitySPDAC Methods Override

        /// <summary>
        /// Builds one entity from the current reader row by column name; a column missing from a
        /// procedure's result set fails here rather than at query time.
        /// </summary>
        protected override CompanyProfileBlockDetails CreateEntity(TypedDataReader dataReader)
        {
            // A null CreditLimit is turned into 0 in the constructor call below, so a stored NULL
            // and a stored zero load identically.
            var creditLimit = dataReader.GetNullableDecimal("CreditLimit");
            var companyProfileBlockDetailsId = dataReader.GetGuid(IdColumnName);
            var companyProfileBlocksId = dataReader.GetGuid("CompanyProfileBlocksId");
            var accountingSystemId = dataReader.GetString("AccountingSystemID");
            var paymentTerm = dataReader.GetString("PaymentTerm");
            var paymentMethod = dataReader.GetString("PaymentMethod");
            // Argument order must match the CompanyProfileBlockDetails constructor exactly; many
            // adjacent arguments are nullable Guids, so a swapped pair still compiles but puts
            // foreign keys in the wrong properties.
            return new CompanyProfileBlockDetails(companyProfileBlockDetailsId, companyProfileBlocksId, accountingSystemId, paymentTerm, paymentMethod, creditLimit ??  0,
                                              dataReader.GetString("TaxID"),
                                              dataReader.GetString("SecondaryTaxID"),
                                              dataReader.GetNullableGuid("SalesDeliveryAreasID"), dataReader.GetNullableGuid("DeliveryAreasID"), dataReader.GetNullableGuid("CreditRatingID"), dataReader.GetNullableGuid("RelationshipRatingID"),
                                              dataReader.GetNullableGuid("PaymentTermsID"), dataReader.GetNullableGuid("PaymentMethodID"), dataReader.GetNullableGuid("CreditStatusID"), dataReader.GetNullableGuid("DiscountGroupID"),
                                              dataReader.GetNullableGuid("MarkupGroupID"), dataReader.GetNullableGuid("TaxGroupID"), dataReader.GetNullableGuid("EmployeesID"), dataReader.GetNullableGuid("IssueMethodID"), dataReader.GetNullableGuid("ContactsId"),
                                              dataReader.GetBoolean("IsTaxExempt"), dataReader.GetTimeStamp("RecordVersion"), dataReader.GetNullableGuid("CountriesId"), dataReader.GetBoolean("TaxOnFreight"), dataReader.GetBoolean("BuryDiscount"),dataReader.GetEnum<DistributionLevel>("DistributionLevel"),dataReader.GetDecimal("FixedCost"));

        }

        protected override String GetEntityQueryStatement()
        {
            return SelectCompanyProfileBlockDetailsByIdSql;
        }

        /// <summary>
        /// The parent type is ignored: ID lookups always go by CompanyProfileBlocksId, which
        /// matches the single parameter bound in FillIdsQueryCommandParams.
        /// </summary>
        protected override String GetIdsQueryStatement(Type parentType)
        {
            return SelectCompanyProfileBlockDetailsByCompanyProfileBlocksIdSql;
        }

        protected override String GetIdColumnName()
        {
            return IdColumnName;
        }

        /// <summary>
        /// Binds the key for the single-entity select procedure returned by
        /// GetEntityQueryStatement.
        /// </summary>
        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlockDetailsId", DbType.Guid, id);
        }

        /// <summary>
        /// Always binds parentId as the CompanyProfileBlocksId filter, whatever parentType is.
        /// </summary>
        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlocksId", DbType.Guid, parentId);
        }

        /// <summary>
        /// Binds every persisted column for the insert procedure; FillUpdateCommandParams calls
        /// this too, so any parameter added here is also sent on update.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfileBlockDetails entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlockDetailsId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlocksId", DbType.Guid, entity.CompanyProfileBlockRelationId);
            DACHelper.AddCommandParameter(dbCommand, "@AccountingSystemID", DbType.String, entity.AccountingSystemId);
            DACHelper.AddCommandParameter(dbCommand, "@PaymentTerm", DbType.String, entity.PaymentTermText);
            DACHelper.AddCommandParameter(dbCommand, "@PaymentMethod", DbType.String, entity.ManualPaymentMethod);
            DACHelper.AddCommandParameter(dbCommand, "@CreditLimit", DbType.Decimal, entity.CreditLimit);
            DACHelper.AddCommandParameter(dbCommand, "@TaxID", DbType.String, entity.TaxId);
            DACHelper.AddCommandParameter(dbCommand, "@IsTaxExempt", DbType.Boolean, entity.TaxExempt);
            // Optional foreign keys go through GetGuidValue, so both null and Guid.Empty reach the
            // procedure as a database NULL rather than an all-zero key.
            DACHelper.AddCommandParameter(dbCommand, "@SalesDeliveryAreasID", DbType.Guid, GetGuidValue(entity.SalesDeliveryAreaId));
            DACHelper.AddCommandParameter(dbCommand, "@DeliveryAreasID", DbType.Guid, GetGuidValue(entity.DeliveryAreaId));
            DACHelper.AddCommandParameter(dbCommand, "@CreditRatingID", DbType.Guid, GetGuidValue(entity.CreditRatingId));
            DACHelper.AddCommandParameter(dbCommand, "@RelationshipRatingID", DbType.Guid, GetGuidValue(entity.RelationshipRatingId));
            DACHelper.AddCommandParameter(dbCommand, "@PaymentTermsID", DbType.Guid, GetGuidValue(entity.PaymentTermId));
            DACHelper.AddCommandParameter(dbCommand, "@PaymentMethodID", DbType.Guid, GetGuidValue(entity.PaymentMethodId));
            DACHelper.AddCommandParameter(dbCommand, "@CreditStatusID", DbType.Guid, GetGuidValue(entity.CreditStatusId));
            DACHelper.AddCommandParameter(dbCommand, "@DiscountGroupID", DbType.Guid, GetGuidValue(entity.DiscountGroupId));
            DACHelper.AddCommandParameter(dbCommand, "@MarkupGroupID", DbType.Guid, GetGuidValue(entity.MarkupGroupId));
            DACHelper.AddCommandParameter(dbCommand, "@TaxGroupID", DbType.Guid, GetGuidValue(entity.TaxGroupId));
            DACHelper.AddCommandParameter(dbCommand, "@EmployeesID", DbType.Guid, GetGuidValue(entity.SalesPersonId));
            DACHelper.AddCommandParameter(dbCommand, "@IssueMethodID", DbType.Guid, GetGuidValue(entity.IssueMethodId));
            // CountryId and MainContactId are passed directly without GetGuidValue, so their
            // values are bound as given.
            DACHelper.AddCommandParameter(dbCommand, "@CountryID", DbType.Guid, entity.CountryId);
            DACHelper.AddCommandParameter(dbCommand, "@ContactsId", DbType.Guid, entity.MainContactId);
            DACHelper.AddCommandParameter(dbCommand, "@HasTaxOnDelivery", DbType.Boolean, entity.HasTaxOnDelivery);
            DACHelper.AddCommandParameter(dbCommand, "@BuryDiscount", DbType.Boolean, entity.BuryDiscount);
            // The enum is bound with DbType.Int16; CreateEntity reads the same column back with
            // GetEnum<DistributionLevel>.
            DACHelper.AddCommandParameter(dbCommand, "@DistributionLevel", DbType.Int16, entity.DistributionLevel);
            DACHelper.AddCommandParameter(dbCommand, "@FixedCost", DbType.Decimal, entity.FixedCost);
            DACHelper.AddCommandParameter(dbCommand, "@SecondaryTaxID", DbType.String, entity.SecondaryTaxId);

        }

        protected override String GetUpdateStatement()
        {
            return UpdateCompanyProfileBlockDetailsSql;
        }

        protected override String GetInsertStatement()
        {
            return InsertCompanyProfileBlockDetailsSql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, CompanyProfileBlockDetails entity)
        {
            // This class's own insert filler is called here, so all of the parameters above are
            // added on update. Changing this call changes which values the
            // update procedure receives.
            FillInsertCommandParams(ref db, ref dbCommand, entity);
            // Adds the version value the entity was loaded with, so the update procedure can
            // compare it with the stored RecordVersion.
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Delete binds only the key and the caller's timestamp; no other entity values are sent.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@CompanyProfileBlockDetailsID", DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
        }

        /// <summary>
        /// Picks the list procedure by parent type: a ConfigurationBlock parent selects by BlocksId
        /// and a CompanyProfileBlockRelation parent selects by CompanyProfileBlocksId.
        /// </summary>
        public override String GetAllItemsStatement(Type parentType)
        {
            if (parentType == typeof(Common.ConfigurationBlockComponent.ConfigurationBlock))
            {
                return SelectCompanyProfileBlockDetailsByBlocksIdSql;
            }
            else if (parentType == typeof(CompanyProfileBlockRelation))
                return SelectCompanyProfileBlockDetailsByCompanyProfileBlocksIdSql;

            // Any other parent type falls back to the base class behaviour.
            return base.GetAllItemsStatement(parentType);
        }
        /// <summary>
        /// Must stay in step with GetAllItemsStatement: each parent type binds the parameter name
        /// its procedure expects, and an unmatched type binds nothing.
        /// </summary>
        public override void FillParentIdsQueryCommandParams(Database database, DbCommand command, Type type, Guid guid)
        {
            if (type == typeof(LormeNix.Common.ConfigurationBlockComponent.ConfigurationBlock))
            {
                DACHelper.AddCommandParameter(command, "@BlocksId", DbType.Guid, guid);
            }
            else if (type == typeof(CompanyProfileBlockRelation))
                DACHelper.AddCommandParameter(command, "@CompanyProfileBlocksId", DbType.Guid, guid);
        }
        #endregion RootEntitySPDAC Methods Override

        #endregion Overrides

        #region Public Methods

        /// <summary>
        /// Sends many account-system IDs for one facility in a single procedure call, as one
        /// table-valued parameter rather than one call per pair.
        /// </summary>
        public void UpdateCompanyProfileAccountSystemIDs(Guid facilityId, List<Tuple<Guid, string>> accountSystemIdDetails)
        {
            try
            {
                Database database = CreateDatabase();
                // The true argument marks the command text as a stored procedure name, unlike the
                // inline SQL used for GetSalesPersonIdForCustomer in the relation DAC.
                using (DbCommand command = DACHelper.CreateCommand(database, UpdateCompanyProfileAccountSystemIDsSql, true))
                {
                    DACHelper.AddCommandParameter(command, "@FacilitiesId", DbType.Guid, facilityId);
                    // The two columns, ID then String, must line up with the structured type named
                    // on the parameter below.
                    using (var dataTable = new DataTable())
                    {
                        dataTable.Columns.Add("ID", typeof(Guid));
                        dataTable.Columns.Add("String", typeof(string));
                        foreach (var accountSystemIdItem in accountSystemIdDetails)
                        {
                            var dataRow = dataTable.NewRow();
                            dataRow["ID"] = accountSystemIdItem.Item1;
                            // Blank or whitespace values are stored as null, so ("  ") and ("")
                            // are sent the same as a missing ID, while ("A100") is sent unchanged.
                            dataRow["String"] = string.IsNullOrWhiteSpace(accountSystemIdItem.Item2) ? null : accountSystemIdItem.Item2;
                            dataTable.Rows.Add(dataRow);
                        }
                        // The Structured type and TypeName are set explicitly because a DataTable
                        // parameter needs the server-side table type to be named.
                        SqlParameter parameter = new SqlParameter("@tvpAccountSystemIdDetails", dataTable) { SqlDbType = SqlDbType.Structured, TypeName = "[LormeNix].[Generic_GuidNVarcharType]" };
                        command.Parameters.Add(parameter);
                        // An empty list still makes the call, with a table of zero rows.
                        ExecuteNonQuery(database, command);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is passed to the shared handler first, then rethrown with throw;
                // so callers still see the original exception and stack.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        /// <summary>
        /// Applies one distribution level to all companies through a single procedure call, with no
        /// per-company filter in the parameters.
        /// </summary>
        public void UpdateAllCompaniesDistributionLevel(DistributionLevel distributionLevel)
        {
            try
            {
                Database database = CreateDatabase();
                using (DbCommand command = DACHelper.CreateCommand(database, UpdateAllCompaniesDistributionLevelSql, true))
                {
                    // Bound as Int16, the same way the insert and update binding sends
                    // DistributionLevel.
                    DACHelper.AddCommandParameter(command, "@DistributionLevel", DbType.Int16, distributionLevel);
                    ExecuteNonQuery(database, command);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Converts an optional key to a parameter value: null or Guid.Empty gives DBNull.Value,
        /// any other value is returned boxed as is.
        /// </summary>
        private object GetGuidValue(Guid? guid)
        {
            // Example: Guid.Empty gives DBNull.Value, so an unset key picker and a cleared one
            // both store NULL.
            return guid != null && guid != Guid.Empty ? (object)guid : DBNull.Value;
        }

        #endregion Private Methods
    }
}
