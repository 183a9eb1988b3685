using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.DataAccess.GeneralCostingPricingConfiguration
{
    /// <summary>
    /// Pricing data access through stored procedures. A pricing belongs to one owner (project,
    /// transaction, structure, set, item, service, invoice group or option), named by the owner's
    /// database key and the owner type, which is the owner's type name.
    /// </summary>
    public sealed class PricingDAC : ChildEntitySPDAC<Pricing>
    {
        #region Private members
        private const string GetPricingsByOwnerSql = "[LormeNix].[Get_PricingsByOwner]";
        private const string InsertSql = "[LormeNix].[Insert_Pricings]";
        private const string UpdateSql = "[LormeNix].[Update_Pricings]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Pricings]";
        private const string GetPricingToCalculateAvailableAmountSql = "[LormeNix].[Get_PricingToCalculateAvailableAmount]";
        private const string GetItemDeliveryCostSql = "[LormeNix].[Get_ItemDeliveryCost]";
        private const string GetPricingToCalculateInvoiceGroupTotalsSql = "[LormeNix].[Get_PricingToCalculateInvoiceGroupTotals]";
        #endregion

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            return GetPricingsByOwnerSql;
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentDbId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@Owner_ID", DbType.Int64, parentDbId);
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, (byte)GetOwnerType(parentType));
        }

        protected override Pricing CreateEntity(TypedDataReader dataReader)
        {
            return new Pricing(dataReader.GetGuid("PricingsID"),
                               dataReader.GetInt64("Pricings_ID"),
                               dataReader.GetGuid("OwnerID"),
                               dataReader.GetInt64("Owner_ID"),
                               dataReader.GetDecimal("PlateCost"),
                               dataReader.GetDecimal("LumberCost"),
                               dataReader.GetDecimal("MaterialCost"),
                               dataReader.GetDecimal("LaborCost"),
                               dataReader.GetDecimal("DeliveryCost"),
                               dataReader.GetDecimal("DeliveryCostNotDistributed"),
                               dataReader.GetDecimal("DiscountPercent"),
                               dataReader.GetDecimal("Discount"),
                               dataReader.GetDecimal("DiscountAmountNotDistributed"),
                               dataReader.GetDecimal("MarkupPercent"),
                               dataReader.GetDecimal("Markup"),
                               dataReader.GetDecimal("MarkupAmountNotDistributed"),
                               dataReader.GetDecimal("MarginPercent"),
                               dataReader.GetDecimal("Margin"),
                               dataReader.GetDecimal("MarginAmountNotDistributed"),
                               dataReader.GetDecimal("UnitGrossPrice"),
                               dataReader.GetDecimal("UnitSellingPrice"),
                               dataReader.GetDecimal("UnitSellingPriceNotDistributed"),
                               dataReader.GetDecimal("WorkUnit"),
                               dataReader.GetDecimal("MarkupAmountPerWorkUnit"),
                               dataReader.GetDecimal("WorkUnitsToGetMarkup"),
                               dataReader.GetDecimal("MarkupAmountBasedOnWorkUnits"),
                               dataReader.GetDecimal("CostAmountToBaseMarkupOn"),
                               dataReader.GetDecimal("CostAmountToBaseMarginOn"),
                               dataReader.GetTimeStamp("RecordVersion"),
                               (PricingOwnerType)dataReader.GetByte("OwnerType"),
                               dataReader.GetDecimal("UnitPriceAdjustment"),
                               dataReader.GetDecimal("UnitPriceAdjustmentNotDistributed"),
                               dataReader.GetDecimal("LockedUnitSellingPrice"),
                               dataReader.GetDecimal("LockedUnitSellingPriceNotDistributed"),
                               dataReader.GetDecimal("LockedUnitPriceAdjustment"),
                               dataReader.GetDecimal("LockedUnitPriceAdjustmentNotDistributed"),
                               (PricingVersion)dataReader.GetByte("Version"));
        }

        protected override string GetInsertStatement(Pricing entity)
        {
            return InsertSql;
        }

        protected override string GetUpdateStatement(BaseEntity entity)
        {
            return UpdateSql;
        }

        protected override string GetDeleteStoredProcedureName(BaseEntity entity)
        {
            return DeleteStoredProcedureSql;
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Pricing entity, Type parentType, long parentDatabaseId)
        {
            dbCommand.AddCommandParameter("@PricingsID", DbType.Guid, entity.Id);
            dbCommand.AddCommandParameter("@Owner_ID", DbType.Int64, parentDatabaseId);
            dbCommand.AddCommandParameter("@OwnerType", DbType.Byte, (byte)entity.OwnerType);
            dbCommand.AddCommandParameter("@Version", DbType.Byte, (byte)entity.Version);
            FillValues(dbCommand, entity);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Pricing entity)
        {
            dbCommand.AddCommandParameter("@Pricings_ID", DbType.Int64, entity.DatabaseId.Value);
            FillValues(dbCommand, entity);
            dbCommand.AddCommandParameter("@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
        {
            dbCommand.AddCommandParameter("@Pricings_ID", DbType.Int64, entity.DatabaseId.Value);
            dbCommand.AddCommandParameter("@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// The owner's pricing that the amount still available is calculated from; null when the
        /// owner has none.
        /// </summary>
        public Pricing GetPricingToCalculateAvailableAmount(long ownerDbId, PricingOwnerType ownerType)
        {
            Pricing result = null;
            Read(GetPricingToCalculateAvailableAmountSql, dbCommand =>
            {
                dbCommand.AddCommandParameter("@Owner_ID", DbType.Int64, ownerDbId);
                dbCommand.AddCommandParameter("@OwnerType", DbType.Byte, (byte)ownerType);
            }, dataReader =>
            {
                if (dataReader.Read())
                {
                    result = CreateEntity(dataReader);
                }
            });
            return result;
        }

        public IEnumerable<Pricing> GetItemDeliveryCost(long[] itemDbIds)
        {
            var result = new List<Pricing>();
            Read(GetItemDeliveryCostSql, dbCommand => AddIdList(dbCommand, "@tvpItemIds", itemDbIds),
                 dataReader => result.AddRange(CreatePricingEntitiesForInvoiceGroupContainer(dataReader)));
            return result;
        }

        public IEnumerable<Pricing> GetPricingToCalculateInvoiceGroupTotals(long[] itemDbIds, long orderTransactionDbId)
        {
            var result = new List<Pricing>();
            Read(GetPricingToCalculateInvoiceGroupTotalsSql, dbCommand =>
            {
                AddIdList(dbCommand, "@tvpItemIds", itemDbIds);
                dbCommand.AddCommandParameter("@Transactions_ID", DbType.Int64, orderTransactionDbId);
            }, dataReader => result.AddRange(CreatePricingEntitiesForInvoiceGroupContainer(dataReader)));
            return result;
        }

        /// <summary>
        /// The pricing in the reader's current row (the group DAC reads each group item's with it).
        /// </summary>
        internal Pricing CreatePricing(TypedDataReader dataReader)
        {
            return CreateEntity(dataReader);
        }

        /// <summary>
        /// Every row of the reader, in order; with no rows the result is empty, never null.
        /// </summary>
        public IEnumerable<Pricing> CreatePricingEntitiesForInvoiceGroupContainer(TypedDataReader dataReader)
        {
            var entities = new List<Pricing>();
            while (dataReader.Read())
            {
                entities.Add(CreateEntity(dataReader));
            }

            return entities;
        }

        private static PricingOwnerType GetOwnerType(Type parentType)
        {
            PricingOwnerType ownerType;
            for (Type type = parentType; type != null; type = type.BaseType)
            {
                if (Enum.TryParse(type.Name, out ownerType))
                {
                    return ownerType;
                }
            }

            throw new ArgumentException("No pricing owner type for " + parentType);
        }

        private static void AddIdList(DbCommand dbCommand, string name, IEnumerable<long> ids)
        {
            SqlParameter param = new SqlParameter(name, DACHelper.CreateDataTableForIdList(ids, "ID"));
            param.SqlDbType = SqlDbType.Structured;
            dbCommand.Parameters.Add(param);
        }

        private void Read(string storedProcedure, Action<DbCommand> fillParameters, Action<TypedDataReader> read)
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, storedProcedure, true, CommandTimeout.Default))
                {
                    fillParameters(dbCommand);
                    using (var dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        read(dataReader);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        private static void FillValues(DbCommand dbCommand, Pricing entity)
        {
            dbCommand.AddCommandParameter("@PlateCost", DbType.Decimal, entity.PlateCost);
            dbCommand.AddCommandParameter("@LumberCost", DbType.Decimal, entity.LumberCost);
            dbCommand.AddCommandParameter("@MaterialCost", DbType.Decimal, entity.MaterialCost);
            dbCommand.AddCommandParameter("@LaborCost", DbType.Decimal, entity.LaborCost);
            dbCommand.AddCommandParameter("@DeliveryCost", DbType.Decimal, entity.DeliveryCost);
            dbCommand.AddCommandParameter("@DeliveryCostNotDistributed", DbType.Decimal, entity.DeliveryCostNotDistributed);
            dbCommand.AddCommandParameter("@DiscountPercent", DbType.Decimal, entity.DiscountPercent);
            dbCommand.AddCommandParameter("@Discount", DbType.Decimal, entity.Discount);
            dbCommand.AddCommandParameter("@DiscountAmountNotDistributed", DbType.Decimal, entity.DiscountAmountNotDistributed);
            dbCommand.AddCommandParameter("@MarkupPercent", DbType.Decimal, entity.MarkupPercent);
            dbCommand.AddCommandParameter("@Markup", DbType.Decimal, entity.Markup);
            dbCommand.AddCommandParameter("@MarkupAmountNotDistributed", DbType.Decimal, entity.MarkupAmountNotDistributed);
            dbCommand.AddCommandParameter("@MarginPercent", DbType.Decimal, entity.MarginPercent);
            dbCommand.AddCommandParameter("@Margin", DbType.Decimal, entity.Margin);
            dbCommand.AddCommandParameter("@MarginAmountNotDistributed", DbType.Decimal, entity.MarginAmountNotDistributed);
            dbCommand.AddCommandParameter("@UnitGrossPrice", DbType.Decimal, entity.UnitGrossPrice);
            dbCommand.AddCommandParameter("@UnitSellingPrice", DbType.Decimal, entity.UnitSellingPrice);
            dbCommand.AddCommandParameter("@UnitSellingPriceNotDistributed", DbType.Decimal, entity.UnitSellingPriceNotDistributed);
            dbCommand.AddCommandParameter("@WorkUnit", DbType.Decimal, entity.WorkUnit);
            dbCommand.AddCommandParameter("@MarkupAmountPerWorkUnit", DbType.Decimal, entity.MarkupAmountPerWorkUnit);
            dbCommand.AddCommandParameter("@WorkUnitsToGetMarkup", DbType.Decimal, entity.WorkUnitsToGetMarkup);
            dbCommand.AddCommandParameter("@MarkupAmountBasedOnWorkUnits", DbType.Decimal, entity.MarkupAmountBasedOnWorkUnits);
            dbCommand.AddCommandParameter("@CostAmountToBaseMarkupOn", DbType.Decimal, entity.CostAmountToBaseMarkupOn);
            dbCommand.AddCommandParameter("@CostAmountToBaseMarginOn", DbType.Decimal, entity.CostAmountToBaseMarginOn);
            dbCommand.AddCommandParameter("@UnitPriceAdjustment", DbType.Decimal, entity.UnitPriceAdjustment);
            dbCommand.AddCommandParameter("@UnitPriceAdjustmentNotDistributed", DbType.Decimal, entity.UnitPriceAdjustmentNotDistributed);
            dbCommand.AddCommandParameter("@LockedUnitSellingPrice", DbType.Decimal, entity.LockedUnitSellingPrice);
            dbCommand.AddCommandParameter("@LockedUnitSellingPriceNotDistributed", DbType.Decimal, entity.LockedUnitSellingPriceNotDistributed);
            dbCommand.AddCommandParameter("@LockedUnitPriceAdjustment", DbType.Decimal, entity.LockedUnitPriceAdjustment);
            dbCommand.AddCommandParameter("@LockedUnitPriceAdjustmentNotDistributed", DbType.Decimal, entity.LockedUnitPriceAdjustmentNotDistributed);
        }
    }
}
