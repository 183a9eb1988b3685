namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Common;
  using LormeNix.Materials.Model;
  using System.Collections.Generic;

  /// <summary>
  /// Provides functionality that is interested in retrieving connector mappings from the database.
  /// </summary>
  internal static class SqlConnectorMapper
  {
    private static readonly string _sprocGetMaterialReferencesConnectorMapping = "[LormeNix].[Get_MaterialReferencesConnectorMapping]";

    /// <summary>
    /// Direction is taken from the manufacturer: rows from either Simpson id are
    /// competitive-to-LormeNix mappings, and all others are LormeNix-to-competitive.
    /// </summary>
    public static ConnectorLookup Select(Connection connection)
    {
      var mappings = new List<IConnectorMapping>();
      using (var handle = connection.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocGetMaterialReferencesConnectorMapping))
      using (var reader = new TypedDataReader(cmd.ExecuteReader(), false))
      {
        while (reader.Read())
        {
          var manufacturerId = reader.GetGuid("ManufacturersId");
          var isCompetitive = manufacturerId == ManufacturerIds.SimpsonId || manufacturerId == ManufacturerIds.BRAVERIASimpsonId;

          mappings.Add(new ConnectorMapping
          {
            MaterialKey = new MaterialKey(reader.GetGuid("MaterialCategoriesId"), reader.GetGuid("MaterialsId")),
            ReferencedMaterialKey = new MaterialKey(reader.GetGuid("ReferencedMaterialCategoriesId"), reader.GetGuid("ReferencedMaterialsId")),
            Region = reader.GetEnum<RegionalLormeNixMapType>("RegionalUSPMapType"),
            IsLormeNixToCompetitive = !isCompetitive
          });
        }
      }

      return new ConnectorLookup(mappings);
    }
  }
}
