/*
 * Reads every external material mapping row from a stored procedure and hands the whole list to an
 * ExternalMaterialLookup, which is built only after the reader and the handle are disposed.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Model;
  using System.Collections.Generic;

  /// <summary>
  /// Provides functionality that is interested in retrieving external material mappings from the database.
  /// </summary>
  internal static class SqlExternalMaterialMapper
  {
    private const string _sprocGetExternalMaterialMapping = "[LormeNix].[Get_ExternalMaterialMapping]";

    public static ExternalMaterialLookup Select(Connection connection)
    {
      var mappings = new List<ExternalMaterialMapping>();
      using (var handle = connection.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocGetExternalMaterialMapping))
      using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
      {
        while (reader.Read())
        {
          // Each row yields one mapping from five columns in this constructor order; the material
          // is carried twice, as the MaterialsId Guid and as the Materials_Id integer, and the
          // row's own ExternalMaterialMappingId comes first.
          var mapping = new ExternalMaterialMapping(reader.GetGuid("ExternalMaterialMappingId"),
                                                    reader.GetGuid("ExternalMappingCode"),
                                                    reader.GetString("ExternalMappingId"),
                                                    reader.GetGuid("MaterialsId"),
                                                    reader.GetInt32("Materials_Id"));
          mappings.Add(mapping);
        }
      }

      return new ExternalMaterialLookup(mappings);
    }
  }
}
