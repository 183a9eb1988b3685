/*
 * Supplies the stored procedure names and parameter values that the RootEntitySPDAC<Country> base
 * class needs to read, list, insert, update and delete Country rows. It also turns each result row
 * into a Country. The base class decides when each override is called; this class only maps names
 * and values. Updates and deletes pass the row's RecordVersion as @PrimaryKeyTimeStamp, so the
 * procedures can compare it with the stored version. The id-lookup procedure that runs, and the
 * parameter it gets, depend on the simple name of the parent type, so GetIdsQueryStatement and
 * FillIdsQueryCommandParams must keep the same branches.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;

using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.ContactInformation
{
   /// <summary>
   /// This handles the persistance of a Country entity.
   /// </summary>
   public sealed class CountryDAC : RootEntitySPDAC<Country>
   {
      #region Private Members

      private const string IdColumnName = "CountriesID";

      #region Stored Procedure/SQL

      private const string SelectStoredProcedureSql = "[LormeNix].[Get_CountryById]";
      private const string SelectAllCountriesStoredProcedureSql = "[LormeNix].[Get_Countries]";
      private const string SelectIdsStoredProcedureSql = "[LormeNix].[Get_CountryIds]";
      private const string SelectIdByFacilityStoredProcedureSql = "[LormeNix].[Get_CountryIdByFacility]";
      private const string SelectIdByBlockDetailsStoredProcedureSql = "[LormeNix].[Get_CountryIdByCompanyProfileBlockDetails]";
      private const string SelectIdByPostalAddressProcedureSql = "[LormeNix].[Get_CountryIdByPostalAddress]";

      private const string InsertStoredProcedureSql = "[LormeNix].[Insert_Countries]";

      private const string UpdateStoredProcedureSql = "[LormeNix].[Update_Countries]";

      private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Countries]";

      #endregion

      #endregion Private Members

      #region RootEntitySPDAC<Country> Overrides

      protected override string DeleteStoredProcedureName
      {
         get
         {
            return DeleteStoredProcedureSql;
         }
      }

      protected override Country CreateEntity(TypedDataReader dataReader)
      {
         // Reads by column name, so a renamed result column fails here rather than in the
         // procedure. Only CountryName and CultureId are trimmed. ExchangeRate is read as
         // nullable, and RecordVersion supplies the timestamp that is later sent back on update
         // and delete.
         return new Country(dataReader.GetGuid(IdColumnName),
                             dataReader.GetString("CountryName").Trim(), 
                             dataReader.GetString("CultureId").Trim(), 
                             dataReader.GetString("CurrencyCode"), 
                             dataReader.GetBoolean("IsDefault"), 
                             dataReader.GetTimeStamp("RecordVersion"),
                             dataReader.GetNullableDecimal("ExchangeRate"),
                             dataReader.GetString("PhonePrefix"));
      }

      public override string GetAllItemsStatement(Type parentType)
      {
         return SelectAllCountriesStoredProcedureSql;
      }

      protected override string GetEntityQueryStatement()
      {
         return SelectStoredProcedureSql;
      }

      protected override string GetUpdateStatement()
      {
         return UpdateStoredProcedureSql;
      }

      protected override string GetInsertStatement()
      {
         return InsertStoredProcedureSql;
      }

      protected override string GetIdColumnName()
      {
         return IdColumnName;
      }

      protected override string GetIdsQueryStatement(Type parentType)
      {
         // A null parentType leaves the name null, which matches no case below, so the general
         // Get_CountryIds procedure is chosen.
         string parentName = (parentType != null ? parentType.Name : null);

         // Matches on Type.Name alone, without the namespace. For a parent of type PostalAddress
         // the name is "PostalAddress" and Get_CountryIdByPostalAddress is returned; any other
         // name falls through to the general procedure.
         return parentName == "Facility" ? SelectIdByFacilityStoredProcedureSql :
                parentName == "CompanyProfileBlockDetails" ? SelectIdByBlockDetailsStoredProcedureSql :
                parentName == "PostalAddress" ? SelectIdByPostalAddressProcedureSql :
                SelectIdsStoredProcedureSql;
      }

      protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Country entity)
      {
         // Update sends every insert parameter plus the timestamp, so a parameter added to the
         // insert path is also sent to the update procedure.
         FillInsertCommandParams(ref db, ref dbCommand, entity);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      }

      protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
      {
         string parentName = (parentType != null ? parentType.Name : null);

         // Mirrors the branches of GetIdsQueryStatement. For a null or unmatched parent no
         // parameter is added and parentId goes unused.
         if (parentName == "Facility")
         {
            DACHelper.AddCommandParameter(dbCommand, "@FacilitiesID", DbType.Guid, parentId);
         }
         else if (parentName == "CompanyProfileBlockDetails")
         {
            DACHelper.AddCommandParameter(dbCommand, "@BlockDetailsID", DbType.Guid, parentId);
         }
         else if (parentName == "PostalAddress")
         {
            DACHelper.AddCommandParameter(dbCommand, "@PostalAddressesID", DbType.Guid, parentId);
         }
      }

      protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, System.Data.SqlTypes.SqlBinary timeStamp)
      {
         // Delete sends only the key and the version the caller last read, not the other columns.
         DACHelper.AddCommandParameter(dbCommand, "@CountriesID", DbType.Guid, id);
         DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp);
      }

      protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
      {
         DACHelper.AddCommandParameter(dbCommand, "@CountriesID", DbType.Guid, id);
      }

      protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Country entity)
      {
         DACHelper.AddCommandParameter(dbCommand, "@CountriesID", DbType.Guid, entity.Id);
         DACHelper.AddCommandParameter(dbCommand, "@CountryName", DbType.String, entity.Name);
         DACHelper.AddCommandParameter(dbCommand, "@CultureId", DbType.String, entity.CultureId);
         DACHelper.AddCommandParameter(dbCommand, "@CurrencyCode", DbType.String, entity.CurrencyCode);
         DACHelper.AddCommandParameter(dbCommand, "@IsDefault", DbType.Boolean, entity.IsDefault);
         DACHelper.AddCommandParameter(dbCommand, "@ExchangeRate", DbType.Decimal, entity.ExchangeRate);
         DACHelper.AddCommandParameter(dbCommand, "@PhonePrefix", DbType.String, entity.PhoneNumberCode);
      }
      #endregion RootEntitySPDAC<Country> Overrides
   }
}
