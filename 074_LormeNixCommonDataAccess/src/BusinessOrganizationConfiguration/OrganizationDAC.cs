/*
 * Reads organizations, which are either facilities or businesses, from the BusinessMgmt tables and
 * from a few LormeNix database routines. GetById looks an id up as a facility first and falls back
 * to a business, so a facility row wins if both tables hold the same id. The base-class hooks for
 * insert, update and the single-entity query throw NotSupportedException, so only the id-list
 * hooks are live. With a parent type they list the child facilities and businesses of a parent id,
 * and without one they list businesses that have no parent. Each public read opens its own
 * database and command, and any failure goes to the shared exception helper and is then rethrown.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Infrastructure.DAC;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;

namespace LormeNix.Common.DataAccess.BusinessOrganizationConfiguration
{
    public sealed class OrganizationDAC : RootEntityDAC<Organization>
    {
        #region Private Variables
        /// <summary>
        /// Matches the "ID" alias used by both id-list queries, so the base class can read ids from
        /// either result set by this one column name.
        /// </summary>
        private const string _idColumnName = "ID";
        #endregion

        #region SQL Statements
        
        #region Get
        
        /// <summary>
        /// Only the first row is read. ProdId can be null and is read as a nullable value.
        /// </summary>
        private const string SelectFacilitySql =
            @"SELECT 
               [FacilitiesID] as Id
	            ,[FacilityName] as Name
	            ,[BusinessesID] as ParentId
               ,[ProductionRegistrations_Id] as ProdId
	         FROM [BusinessMgmt].[Facilities]
            WHERE [FacilitiesID] = @p_ID";

        private const string SelectBusinessSql =
            @"

                            SELECT 
                                  [BusinessesID] as Id,
                                  [BusinessName] as Name ,
                                  [ParentBusinessesID] as ParentId,
                                  [IsOperatingCompany]
                            FROM 
                                  [BusinessMgmt].[Businesses]
                            WHERE 
                                  [BusinessesID] = @p_ID";

        /// <summary>
        /// Filters on the IsOperatingCompany flag. This differs from SelectOperatingCompanyIdSql,
        /// which filters on a null parent instead, so the two queries can disagree if the flag and
        /// the parent link are not kept in step.
        /// </summary>
        private const string SelectRootOrganization =
            @"
                            SELECT 
                                  [BusinessesID] as Id,
                                  [BusinessName] as Name ,
                                  [ParentBusinessesID] as ParentId,
                                  [IsOperatingCompany]
                            FROM 
                                  [BusinessMgmt].[Businesses]
                            WHERE 
                                  [IsOperatingCompany] = 1";
        #endregion

        #region Child Id's
        /// <summary>
        /// Lists the facilities directly under a business together with its child businesses, all
        /// under the single ID column. UNION also drops any id that appears in both halves.
        /// </summary>
        private const string GetChildOrganizationIdsSql = @"
         SELECT facilitiesid as ID FROM [BusinessMgmt].[Facilities] WHERE businessesid = @p_ParentID
         union 
         SELECT businessesid as ID FROM [BusinessMgmt].[Businesses] WHERE parentbusinessesid = @p_ParentID
         ";

        /// <summary>
        /// Used for id lists when no parent type is given. It returns every business with no parent
        /// row, so there can be more than one id.
        /// </summary>
        private const string SelectOperatingCompanyIdSql =
            @"

                           SELECT 
                                 [BusinessesID] as Id
                           FROM  [BusinessMgmt].[Businesses]
                           WHERE [ParentBusinessesID] IS NULL";



        #endregion

        private const string GetBusinessFiscalDateByFacilityIdStoredProcedure = "[LormeNix].[Get_BusinessByFacilityId]";
        
        private const string GetBusinessByFacilityIdAndTypeSql = "SELECT [LormeNix].[fnBusinessNameByFacilityAndType] (@FacilitiesId, @BusinessType)";
        private const string GetRelatedFacilityNamesByFacilityId = "EXEC [LormeNix].[Get_RelatedFacilityNamesByFacilityId] @FacilitiesId, @BusinessType";

        #endregion

        /// <summary>
        /// Returns null when no business is flagged as the operating company. If several are
        /// flagged, only the first row the database returns is used.
        /// </summary>
        public Organization GetRootOrganization()
        {
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, SelectRootOrganization))
                {

                    Organization org = null;

                    using (var reader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        if (reader.Read())
                        {
                            org = new Organization();
                            org.Id = reader.GetGuid("Id");
                            org.Name = reader.GetString("Name");
                            org.ParentId = reader.GetGuid("ParentId");
                            // Set directly rather than read, because the WHERE clause only returns
                            // rows whose flag is 1.
                            org.IsOperatingCompany = true;
                            org.IsFacility = false;
                        }
                    }

                    return org;
                }
            }
            catch (Exception exception)
            {
                // `throw;` rethrows the same exception with its stack trace intact once the helper
                // has processed it. The same pattern is used in every method here.
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        #region RootEntityDAC

        /// <summary>
        /// Fills only the id, name and parent id from the reader. The facility, operating-company
        /// and production-registration fields are set only by the hand-built readers in
        /// GetFacility, GetBusiness and GetRootOrganization.
        /// </summary>
        protected override Organization CreateEntity(TypedDataReader dataReader)
        {
            return new Organization(dataReader.GetGuid("Id"), dataReader.GetString("Name"), dataReader.GetGuid("ParentId"));
        }

        /// <summary>
        /// Makes up to two round trips. It queries the facility table first, and only on a miss
        /// queries the business table, so an unknown id costs two queries and returns null. The
        /// databaseId argument is ignored.
        /// </summary>
        protected internal override Organization GetById(Guid id, long? databaseId = null)
        {
            Organization facility = GetFacility(SelectFacilitySql, id);

            if (facility != null)
                return facility;

            return GetBusiness(SelectBusinessSql, id);
        }

        private Organization GetBusiness(string sql, Guid id)
        {
            try
            {
                // An empty or null statement short-circuits to null before any database work, so
                // GetById would fall through to the business lookup.
                if (String.IsNullOrEmpty(sql))
                    return null;

                Database db = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(db, sql))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_ID", DbType.Guid, id);

                    Organization org = null;

                    using (var reader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        if (reader.Read())
                        {
                            org = new Organization();
                            org.Id = reader.GetGuid("Id");
                            org.Name = reader.GetString("Name");
                            org.ParentId = reader.GetGuid("ParentId");
                            // Unlike GetRootOrganization, the operating-company flag is read from
                            // the row, because this query does not filter on it.
                            org.IsOperatingCompany = reader.GetBoolean("IsOperatingCompany");
                            org.IsFacility = false;
                        }
                    }

                    return org;
                }
            }
            catch (Exception exception)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Mirrors GetBusiness but also reads the production-registration id and marks the result
        /// as a facility. The caller's null check on this result decides whether the business
        /// lookup runs at all.
        /// </summary>
        private Organization GetFacility(string sql, Guid id)
        {
            try
            {
                if (String.IsNullOrEmpty(sql))
                    return null;

                Database db = CreateDatabase();

                using (DbCommand dbCommand = DACHelper.CreateCommand(db, sql))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@p_ID", DbType.Guid, id);

                    Organization org = null;

                    using (var reader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        if (reader.Read())
                        {
                            org = new Organization();
                            org.Id = reader.GetGuid("Id");
                            org.Name = reader.GetString("Name");
                            org.ParentId = reader.GetGuid("ParentId");
                            org.ProductionRegistrationDatabaseID = reader.GetNullableInt64("ProdId");
                            org.IsFacility = true;
                        }
                    }

                    return org;
                }
            }
            catch (Exception exception)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
        }

        /// <summary>
        /// Single-entity loading goes through GetById instead, which chooses between two
        /// statements.
        /// </summary>
        protected override string GetEntityQueryStatement()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Any non-null parent type, whatever its kind, selects the child-id query bound by
        /// FillIdsQueryCommandParams. A null parent type selects the no-parent business list, which
        /// takes no parameters.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            if (parentType != null)
            {
                return GetChildOrganizationIdsSql;
            }

            return SelectOperatingCompanyIdSql;
        }

        protected override string GetIdColumnName()
        {
            return _idColumnName;
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            // Binds only @p_ParentID, which is what GetChildOrganizationIdsSql needs. It adds
            // nothing the SelectOperatingCompanyIdSql text would use.
            DACHelper.AddCommandParameter(dbCommand, "@p_ParentID", DbType.Guid, parentId);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Organization entity)
        {
            throw new NotSupportedException();
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Organization entity)
        {
            throw new NotSupportedException();
        }

        protected override string GetUpdateStatement()
        {
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement()
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the fiscal month and day placed in the current calendar year. Every row is read
        /// and the last row with both values wins; null is returned if no row has both. A day past
        /// the end of that month this year, such as month 2 and day 29 in a non-leap year, is
        /// taken as the last day of the month.
        /// </summary>
        public DateTime? GetBusinessFiscalDateByFacilityId(Guid facilityId)
        {
            DateTime? fiscalDate = default(DateTime?);
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetBusinessFiscalDateByFacilityIdStoredProcedure, true))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilityId", DbType.Guid, facilityId);

                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            // Both columns are read as nullable bytes and widened to int for the
                            // DateTime arithmetic.
                            int? month = dataReader.GetNullableByte("FiscalMonth");
                            int? day = dataReader.GetNullableByte("FiscalDay");
                            if (month.HasValue && day.HasValue)
                            {
                                int year = DateTime.Now.Year;
                                // Month 2 with day 30 in 2023: DaysInMonth gives 28, so the result
                                // is 28 February 2023. A month outside 1–12 makes DaysInMonth
                                // throw, and that exception goes through the catch below and is
                                // rethrown.
                                fiscalDate = new DateTime(year, month.Value, Math.Min(day.Value, DateTime.DaysInMonth(year, month.Value)));
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return fiscalDate;
        }

        public string GetBusinessNameByUserIdAndType(Guid userId, int businessType)
        {
            string businessName = string.Empty;
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetBusinessByFacilityIdAndTypeSql))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, userId);
                    DACHelper.AddCommandParameter(dbCommand, "@BusinessType", DbType.Int32, businessType);
                    businessName = ExecuteScalar(db, dbCommand).ToString();
                }
            }
            catch (Exception exception)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return businessName;
        }

        /// <summary>
        /// Collects every FacilityName row in the order the procedure returns them. No rows give an
        /// empty list rather than null.
        /// </summary>
        public IEnumerable<string> GetFacilityNamesByFacilityIdAndType(Guid facilityId, int businessType)
        {
            List<string> businessNames = new List<string>();
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db, GetRelatedFacilityNamesByFacilityId))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@FacilitiesId", DbType.Guid, facilityId);
                    DACHelper.AddCommandParameter(dbCommand, "@BusinessType", DbType.Int32, businessType);
                    using (TypedDataReader dataReader = new TypedDataReader(ExecuteReader(db, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            businessNames.Add(dataReader.GetString("FacilityName"));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                LormeNix.Foundation.Core.Exceptions.ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return businessNames;
        }
        #endregion
    }
}
