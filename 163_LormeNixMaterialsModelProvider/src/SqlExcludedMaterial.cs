/*
 * Loads material exclusions for application categories. SelectAll builds, from every row, a set of
 * material ids for each application category. Select gathers, for one material category, the
 * application categories excluded for each material and passes them to an AppCatDictionary.Builder
 * tied to the given key factory. Both methods group consecutive rows that share an id, starting a
 * new set whenever the id changes.
 */
using LormeNix.Infrastructure.DAC;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
    static class SqlExcludedMaterial
    {
        static readonly String _sprocGetApplicationMaterialCategoryExclusions = "[LormeNix].[Get_ApplicationMaterialCategoryExclusions]";
        static readonly String _sprocGetMMSApplicationMaterialCategoryExclusionsByMaterialCategoriesId = "[LormeNix].[Get_ApplicationMaterialCategoryExclusionsByMaterialCategoriesId]";

        public static Dictionary<Guid, HashSet<Guid>> SelectAll(TransactionProvider transaction)
        {
            var matIdToAppCatIdsEx = new Dictionary<Guid, HashSet<Guid>>();
            using (Connection.Handle handle = transaction.CreateHandle())
            {
                using (SqlCommand command = handle.CreateCommand(_sprocGetApplicationMaterialCategoryExclusions))
                {
                    using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), false))
                    {
                        Guid appCatId = Guid.Empty;
                        HashSet<Guid> matIds = null;
                        while (reader.Read())
                        {
                            var nextAppCatId = reader.GetGuid("ApplicationCategoriesId");
                            if(nextAppCatId != appCatId)
                            {
                                matIds = new HashSet<Guid>();
                                // Indexer assignment rather than Add, so an application category
                                // that reappears after another one replaces its earlier set
                                // instead of throwing.
                                matIdToAppCatIdsEx[nextAppCatId] = matIds;
                                appCatId = nextAppCatId;
                            }
                            if(matIds != null)
                                matIds.Add(reader.GetGuid("MaterialsId"));
                        }
                    }
                }
            }
            return matIdToAppCatIdsEx;
        }

        public static AppCatDictionary Select(Connection.Handle handle, AppCatList.Factory keyListFactory, Guid matCatId)
        {
            AppCatDictionary.Builder builder = new AppCatDictionary.Builder(keyListFactory);
            using (SqlCommand command = handle.CreateCommand(_sprocGetMMSApplicationMaterialCategoryExclusionsByMaterialCategoriesId))
            {
                command.Parameters.Add("@MaterialCategoriesId", System.Data.SqlDbType.UniqueIdentifier).Value = matCatId;
                // Doubles whatever timeout the command was created with.
                command.CommandTimeout *= 2;
                using (TypedDataReader reader = new TypedDataReader(command.ExecuteReader(), false))
                {
                    Guid materialId = Guid.Empty;
                    HashSet<Guid> appCatIds = null;
                    while (reader.Read())
                    {
                        var nextMaterialId = reader.GetGuid("MaterialsId");
                        if (nextMaterialId != materialId)
                        {
                            // Flushes the previous material's set before starting a new one. On
                            // the first row the set is still null, and AddBuilder skips it.
                            AddBuilder(builder, materialId, appCatIds);
                            appCatIds = new HashSet<Guid>();
                            materialId = nextMaterialId;
                        }
                        if(appCatIds != null)
                            appCatIds.Add(reader.GetGuid("ApplicationCategoriesId"));
                    }
                    // The final material's set is flushed here. With no rows the set is still null
                    // and nothing is added.
                    AddBuilder(builder, materialId, appCatIds);
                }
            }
            return builder.Create();
        }

        static void AddBuilder(AppCatDictionary.Builder builder, Guid matId, HashSet<Guid> appCatIds)
        {
            if(appCatIds != null)
                builder.Add(matId, appCatIds);
        }
    }
}
