/*
 * Reads which application categories apply to material categories. The result is either an
 * ApplicationGroup per material category, keyed by that category's id, or a set of ids for one
 * material category. Both run on a handle the caller supplies and keeps ownership of.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlApplicationMaterialCategory
    {
        const String _sprocGetMMSApplicationMaterialCategories = "[LormeNix].[Get_ApplicationMaterialCategories]";
        const String _sprocGetMMSApplicationMaterialCategoriesByMaterialCategoriesId = "[LormeNix].[Get_ApplicationMaterialCategoriesByMaterialCategoriesId]";

        internal static Dictionary<Guid, ApplicationGroup> SelectAll(Connection.Handle handle)
        {
            var applicationGroups = new Dictionary<Guid, ApplicationGroup>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMMSApplicationMaterialCategories))
            {
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    // No rows gives an empty dictionary. Otherwise the first row is read here to
                    // seed the current material category before the loop starts.
                    if (reader.HasRows)
                    {
                        reader.Read();
                        var materialCategoryId = reader.GetGuid("MaterialCategoriesId");
                        var applicationCategoryIds = new HashSet<Guid>();
                        applicationCategoryIds.Add(reader.GetGuid("ApplicationCategoriesId"));
                        while (reader.Read())
                        {
                            var nextMaterialCategoryId = reader.GetGuid("MaterialCategoriesId");
                            // Rows must arrive grouped by material category, and a new id closes
                            // the current group. For example, rows (A,x), (A,y), (B,z) give
                            // A→{x,y} and B→{z}. If A reappeared after B, Add would throw on the
                            // duplicate key.
                            if (materialCategoryId != nextMaterialCategoryId)
                            {
                                // The material category id doubles as the group's id.
                                var applicationGroup = new ApplicationGroup(materialCategoryId, applicationCategoryIds.ToList());
                                applicationGroups.Add(materialCategoryId, applicationGroup);
                                applicationCategoryIds = new HashSet<Guid>();
                                materialCategoryId = nextMaterialCategoryId;
                            }
                            applicationCategoryIds.Add(reader.GetGuid("ApplicationCategoriesId"));
                        }
                        // The final group is never closed inside the loop, so it is added here.
                        var lastApplicationGroup = new ApplicationGroup(materialCategoryId, applicationCategoryIds.ToList());
                        applicationGroups.Add(materialCategoryId, lastApplicationGroup);
                    }
                }
            }
            return applicationGroups;
        }

        internal static HashSet<Guid> Select(Connection.Handle handle, Guid matCatId)
        {
            HashSet<Guid> appCatIds = new HashSet<Guid>();
            using (SqlCommand command = handle.CreateCommand(_sprocGetMMSApplicationMaterialCategoriesByMaterialCategoriesId))
            {
                command.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = matCatId;
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), true))
                {
                    while (reader.Read())
                    {
                        // The HashSet drops repeated application category ids.
                        appCatIds.Add(reader.GetGuid("ApplicationCategoriesId"));
                    }
                }
            }
            return appCatIds;
        }
    }
}
