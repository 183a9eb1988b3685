namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Linq;

  /// <summary>
  /// Provides methods that are interested in mapping material ids between competitive and LormeNix materials.
  /// </summary>
  internal static class SqlMapMaterial
  {
    private const string _sprocGetMappedMaterialIds = "[LormeNix].[Get_DMMissingRemappedByMaterialsId]";

    /// <summary>
    /// Map a list of materials ids to a dictionary of material ids to see the mappings from competitive 
    /// materials to LormeNix materials.
    /// </summary>
    public static void MapMaterialIds(TransactionProvider transaction,
                                      IEnumerable<Guid> materialIds,
                                      Dictionary<Guid, Guid> idMapper)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocGetMappedMaterialIds))
      {
        // The column layout must match the table type named below, a single Guid column named ID,
        // or the call fails on the server.
        var guidList = new DataTable();
        guidList.Columns.Add("ID", typeof(Guid));

        // Duplicate ids are sent as separate rows; an empty sequence still sends an empty
        // table-valued parameter.
        materialIds
          .ToList()
          .ForEach(x => {
                          var dr = guidList.NewRow();
                          dr["ID"] = x;
                          guidList.Rows.Add(dr);
                        });

        // A table-valued parameter needs both the Structured type and the server type name set
        // before execution.
        var param = new SqlParameter("@MaterialIdList", guidList);
        param.SqlDbType = SqlDbType.Structured;
        param.TypeName = "[LormeNix].[Generic_GuidType]";

        cmd.Parameters.Add(param);

        using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
        {
          while (reader.Read())
          {
            var materialsId = reader.GetGuid("MaterialsId");
            idMapper[materialsId] = materialsId;
          }
        }
      }
    }
  }
}
