/*
 * Reads material categories together with their application groups, writes and obsoletes
 * categories, and builds per-material design regions, all through stored procedures. A read first
 * loads every application group through the same handle, then ReadMatCat turns each category row
 * into a MaterialCategory, falling back to a shape-based default group when the category has none
 * of its own. Active and obsolete reads share one Select, which differs only in a parameter and in
 * sorting. Writes run on handles created from the caller's TransactionProvider.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.EngineeringInterfaces;
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Common;
  using LormeNix.Materials.Model;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;

  /// <summary>
  /// Provides functionality that is interested in working directly with material templates from the database.
  /// </summary>
  internal static class SqlMaterialCategory
  {
    private static readonly string _sprocGetMaterialCategories = "[LormeNix].[Get_MaterialCategories]";

    private static readonly string _sprocUpdateMaterialCategories = "[LormeNix].[Update_MaterialCategories]";

    private static readonly string _sprocUpdateMaterialCategoriesObsolete = "[LormeNix].[Update_MaterialCategoriesObsolete]";

    private static readonly string _sprocInsertMaterialCategories = "[LormeNix].[Insert_MaterialCategories]";

    private static readonly string _sprocGetDesignCodes = "[LormeNix].[Get_EngineeringDesignCodesByMaterialCategoriesId]";

    /// <summary>
    /// Call it only while the reader is on a row; the lookup is keyed by category id and is read
    /// here but never changed.
    /// </summary>
    private static MaterialCategory ReadMatCat(TypedDataReader reader,
                                               Dictionary<Guid, ApplicationGroup> lookupApplicationGroup)
    {
      var id = reader.GetGuid("MaterialCategoriesId");
      // A null ShapeType column becomes the enum's default value, so both the shape switch below
      // and the stored category see that value instead of null.
      var shapeType = reader.GetNullableEnum<ShapeType>("ShapeType").GetValueOrDefault();

      // When the category has its own entry, that group is used and none of the fallback below
      // runs.
      if (!lookupApplicationGroup.TryGetValue(id, out var group))
      {
        // Use the material defaults if the ApplicationMaterialCategory table has no value which should be very rare.
        var defaultGroupId = Guid.Empty;
        // Shapes without a case here leave defaultGroupId at Guid.Empty; for example, a Fastener
        // category missing from the lookup tries the group stored under UDMFastenerTypeId.
        switch (shapeType)
        {
          case ShapeType.CShape: defaultGroupId = MaterialCategoryKey.UDMCShapeTypeId; break;
          case ShapeType.Fastener: defaultGroupId = MaterialCategoryKey.UDMFastenerTypeId; break;
          case ShapeType.Flat: defaultGroupId = MaterialCategoryKey.UDMSheetTypeId; break;
          case ShapeType.Insulation: defaultGroupId = MaterialCategoryKey.UDMInsulationTypeId; break;
          case ShapeType.IShape: defaultGroupId = MaterialCategoryKey.UDMIShapeTypeId; break;
          case ShapeType.Rectangular: defaultGroupId = MaterialCategoryKey.UDMRectangularTypeId; break;
          case ShapeType.Strip: defaultGroupId = MaterialCategoryKey.UDMStripBracingTypeId; break;
          case ShapeType.TShape: defaultGroupId = MaterialCategoryKey.UDMTShapeTypeId; break;
          case ShapeType.Receptacle: defaultGroupId = MaterialCategoryKey.UDMReceptacleTypeId; break;
        }

        // The second lookup is skipped for unmapped shapes; when it runs and misses, group stays
        // null.
        if (defaultGroupId != Guid.Empty)
        {
          lookupApplicationGroup.TryGetValue(defaultGroupId, out group); // Add the list of system defined apps for defaults
        }

        // The new empty group goes out with this category but is not added to the lookup, so the
        // next category read does not see it.
        if (group == null)
        {
          // If we didn't have an entry in the ApplicationMaterialCategory table for the first time, create one with no 
          // applications associated.
          group = new ApplicationGroup(id, new List<Guid>());
        }
      }

      // The three length columns are read as Int32 and passed last; shapeType and group come from
      // the steps above rather than from the reader.
      return new MaterialCategory(id,
                                  reader.GetString("MaterialCategoryName"),
                                  reader.GetString("Description"),
                                  reader.GetString("Note"),
                                  reader.GetBoolean("IsStockLength"),
                                  reader.GetBoolean("IsUserDefined"),
                                  reader.GetEnum<CostingUnitBaseType>("BasedUnitsType"),
                                  reader.GetGuid("ImagesId"),
                                  reader.GetBoolean("IsPredefined"),
                                  shapeType,
                                  group,
                                  reader.GetBoolean("IsObsolete"),
                                  reader.GetInt32("StartLength"),
                                  reader.GetInt32("EndLength"),
                                  reader.GetInt32("Increment"));
    }

    /// <summary>
    /// Active categories come back sorted by name, while SelectObsolete returns obsolete ones in
    /// the order the procedure yields them.
    /// </summary>
    public static List<MaterialCategory> SelectActive(TransactionProvider transaction,
                                                      Connection connection)
    {
      return Select(transaction, connection, false);
    }

    public static List<MaterialCategory> SelectObsolete(TransactionProvider transaction,
                                                        Connection connection)
    {
      return Select(transaction, connection, true);
    }

    private static List<MaterialCategory> Select(TransactionProvider transaction,
                                                 Connection connection,
                                                 bool isObsolete)
    {
      var results = new List<MaterialCategory>();
      using (var handle = connection.CreateHandle(transaction))
      {
        // Loaded on the same handle before the category command is created, and held in memory for
        // every row read below.
        var lookupApplicationGroup = SqlApplicationMaterialCategory.SelectAll(handle);

        using (var cmd = handle.CreateCommand(_sprocGetMaterialCategories))
        {
          // For active reads no @IsObsolete parameter is added at all, rather than one set to
          // false.
          if (isObsolete)
          {
            cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = true;
          }

          using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
          {
            while (reader.Read())
            {
              results.Add(ReadMatCat(reader, lookupApplicationGroup));
            }
          }
        }
      }

      if (!isObsolete)
      {
        // string.CompareTo is culture-sensitive, so for example "apple" sorts before "Banana".
        results.Sort((MaterialCategory mc1, MaterialCategory mc2) => mc1.Name.CompareTo(mc2.Name));
      }

      return results;
    }

    /// <summary>
    /// The row key is the materialCategoriesId argument, not matCat.Id. Eleven parameters are sent;
    /// StartLength, EndLength and Increment, which Insert sends, are not part of this call.
    /// </summary>
    public static void Update(TransactionProvider transaction,
                              Guid materialCategoriesId,
                              MaterialCategory matCat)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocUpdateMaterialCategories))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCategoriesId;
        cmd.Parameters.Add("@MaterialCategoryName", SqlDbType.NChar).Value = matCat.Name;
        SqlHelper.AddParam(cmd.Parameters, "@Description", matCat.Description);
        SqlHelper.AddParam(cmd.Parameters, "@Note", matCat.Note);
        // @IsUserDefined takes its value from CanMaterialBeCreated, while ReadMatCat fills the
        // category from the IsUserDefined column.
        cmd.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = matCat.CanMaterialBeCreated;
        cmd.Parameters.Add("@IsStockLength", SqlDbType.Bit).Value = matCat.IsStockLength;
        // The enum is bound as a TinyInt, so its underlying value must fit in 0 to 255.
        cmd.Parameters.Add("@BasedUnitsType", SqlDbType.TinyInt).Value = matCat.UnitBaseType;
        cmd.Parameters.Add("@ImagesId", SqlDbType.UniqueIdentifier).Value = matCat.ImagesId;
        cmd.Parameters.Add("@IsPredefined", SqlDbType.Bit).Value = matCat.IsPredefined;
        cmd.Parameters.Add("@ShapeType", SqlDbType.TinyInt).Value = matCat.ShapeType;
        cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = matCat.IsObsolete;

        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// The key is matCat.Id; besides the fields Update sends, the three length fields StartLength,
    /// EndLength and Increment are written here.
    /// </summary>
    public static void Insert(TransactionProvider transaction,
                              MaterialCategory matCat)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocInsertMaterialCategories))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = matCat.Id;
        cmd.Parameters.Add("@MaterialCategoryName", SqlDbType.NChar).Value = matCat.Name;
        SqlHelper.AddParam(cmd.Parameters, "@Description", matCat.Description);
        SqlHelper.AddParam(cmd.Parameters, "@Note", matCat.Note);
        cmd.Parameters.Add("@IsUserDefined", SqlDbType.Bit).Value = matCat.CanMaterialBeCreated;
        cmd.Parameters.Add("@IsStockLength", SqlDbType.Bit).Value = matCat.IsStockLength;
        cmd.Parameters.Add("@BasedUnitsType", SqlDbType.TinyInt).Value = matCat.UnitBaseType;
        cmd.Parameters.Add("@ImagesId", SqlDbType.UniqueIdentifier).Value = matCat.ImagesId;
        cmd.Parameters.Add("@IsPredefined", SqlDbType.Bit).Value = matCat.IsPredefined;
        cmd.Parameters.Add("@ShapeType", SqlDbType.TinyInt).Value = matCat.ShapeType;
        cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = matCat.IsObsolete;
        cmd.Parameters.Add("@StartLength", SqlDbType.Int).Value = matCat.StartLength;
        cmd.Parameters.Add("@EndLength", SqlDbType.Int).Value = matCat.EndLength;
        cmd.Parameters.Add("@Increment", SqlDbType.Int).Value = matCat.Increment;

        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Only sets the flag to 1 for the given id; none of the category's other fields are sent.
    /// </summary>
    public static void Obsolete(TransactionProvider transaction,
                                Guid materialCategoriesId)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocUpdateMaterialCategoriesObsolete))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCategoriesId;
        cmd.Parameters.Add("@IsObsolete", SqlDbType.Bit).Value = 1;

        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Reads the design code rows for one category and merges them per material into United States
    /// and Canada flags. Only rows whose DesignableTypes include Brace and whose standard is United
    /// States or Canada count, so a material with no such row is absent from the lookup rather than
    /// present with no flags.
    /// </summary>
    public static DesignRegionLookup GetDesignRegions(Connection connection, Guid materialCategoryId)
    {
      Dictionary<Guid, DesignRegion> lookup = new Dictionary<Guid, DesignRegion>();
      using (var handle = connection.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocGetDesignCodes))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@MaterialCategoriesId", SqlDbType.UniqueIdentifier).Value = materialCategoryId;

        using (var reader = new TypedDataReader(cmd.ExecuteReader(), false))
        {
          while (reader.Read())
          {
            var materialId = reader.GetGuid("MaterialsId");
            var designStandard = reader.GetEnum<DesignStandard>("DesignCode");
            var designableTypes = reader.GetEnum<DesignableTypes>("DesignableTypes");

            if (designableTypes.HasFlag(DesignableTypes.Brace)) // Filter anything other then Brace(e-Recip)
            {
              if (designStandard == DesignStandard.UnitedStates || designStandard == DesignStandard.Canada)
              {
                DesignRegion designRegion;
                // When the material has no entry yet, TryGetValue leaves designRegion at its
                // default, so the first matching row starts from no flags.
                lookup.TryGetValue(materialId, out designRegion);

                // The United States standard maps to US and the Canadian one to Canada; a material with rows for both ends
                // up with US | Canada.
                DesignRegion region = designStandard == DesignStandard.UnitedStates ? DesignRegion.UnitedStates : DesignRegion.Canada;
                // Or-ing makes repeated rows harmless: two UnitedStates rows for one material
                // still give just UnitedStates.
                designRegion |= region;
                lookup[materialId] = designRegion;
              }
            }
          }
        }
      }
      // Built only after the reader and the handle are disposed.
      return new DesignRegionLookup(lookup);
    }
  }
}
