/*
 * Reads scheduling personnel data in two ways. One is LINQ queries over the scheduling context's
 * sets. The other is stored procedures run through ADO.NET on the context's own connection, cast
 * to SqlConnection. One procedure fills a DataTable, and the other streams facility ids that are
 * parsed back into Guids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using SystemSelectionListItemIds = LormeNix.Common.BusinessEntities.SystemConfiguration.SystemSelectionListItemIds;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling
{
    public class SchedulingPersonnelRepository : BaseRepository<SchedulingDataContext>, ISchedulingPersonnelRepository
    {
        public SchedulingPersonnelRepository(SchedulingDataContext context) : base(context)
        {
        }

        private const string GetPersonnelWithSkillSql = "[LormeNix].[Get_PersonnelBySkillTypeId]";
        private const string GetFacilityIdsByIdsAndTypesSql = "[LormeNix].[Get_FacilityRefencesByOwner_Id]";

        public IEnumerable<StructurePersonnelModel> GetStructurePersonnelByOrderTransaction(long id)
        {
            // Returns a deferred query that runs only when enumerated, so the context must still
            // be alive at that point.
            return this.DataContext.StructurePersonnel.Where(x => x.OrderTransactionId == id);
        }

        public StructurePersonnelModel GetById(long id)
        {
            // Single throws if no row, or more than one row, has this id.
            return this.DataContext.StructurePersonnel.Single(x => x.DatabaseId == id);
        }

        public ApplicationSelectionListModel GetEstimatorSelectionList()
        {
            // Exactly one list must carry this fixed id, or Single throws.
            return this.DataContext.ApplicationSelectionLists.Single(x => x.Id == SystemSelectionListItemIds.SkillsEstimator);
        }

        public ApplicationSelectionListModel GetDesignerSelectionList()
        {
            return this.DataContext.ApplicationSelectionLists.Single(x => x.Id == SystemSelectionListItemIds.SkillsDesigner);
        }

        public DataTable GetPersonnelWithSkill(Guid skillId)
        {
            var dataTable = new DataTable();

            SqlConnection connection = (SqlConnection)this.DataContext.Database.Connection;

            // Fill opens the connection if it is closed and returns it to that state afterwards,
            // so no explicit Open or Close is needed here.
            using (var da = new SqlDataAdapter(GetPersonnelWithSkillSql, connection))
            {
                da.SelectCommand.CommandType = CommandType.StoredProcedure;
                da.SelectCommand.Parameters.AddWithValue("@SkillTypeId", skillId);

                da.Fill(dataTable);
            }

            return dataTable;
        }

        public IEnumerable<Guid> GetFacilitiesByIdsAndType(IEnumerable<long> databaseIds, Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityRelationEntityType type, Administration.BusinessEntities.BusinessOrganizationConfiguration.FacilityTypes facilityType)
        {
            var results = new List<Guid>();
            SqlConnection connection = (SqlConnection)this.DataContext.Database.Connection;
            try
            {
                // ExecuteReader needs an open connection. Open throws if the connection is already
                // open, and the finally block closes it even when the procedure fails.
                connection.Open();

                using (SqlCommand storedProcedure = new SqlCommand(GetFacilityIdsByIdsAndTypesSql, connection))
                {
                    storedProcedure.CommandType = System.Data.CommandType.StoredProcedure;

                    using (var dataTable = DACHelper.CreateDataTableForIdList(databaseIds, "ID"))
                    {
                        // The ids travel as a table-valued parameter. The helper builds a
                        // one-column "ID" table, and TypeName must match the table type the
                        // procedure declares.
                        var param = new SqlParameter("@tvpId", dataTable);
                        param.SqlDbType = System.Data.SqlDbType.Structured;
                        param.TypeName = "[LormeNix].[Generic_BigintType]";
                        storedProcedure.Parameters.Add(param);

                        // Both enums are sent as their int values.
                        storedProcedure.Parameters.AddWithValue("@ownerType", (int)type);
                        storedProcedure.Parameters.AddWithValue("@facilityType", (int)facilityType);

                        using (var reader = storedProcedure.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                // Rows whose FacilitiesId does not parse as a Guid are skipped
                                // silently. This includes DBNull, which converts to an empty
                                // string.
                                if (Guid.TryParse(reader["FacilitiesId"].ToString(), out Guid value))
                                {
                                    results.Add(value);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                connection.Close();
            }

            return results;
        }
    }
}
