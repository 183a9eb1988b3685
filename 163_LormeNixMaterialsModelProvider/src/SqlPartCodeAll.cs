/*
 * Reads every part code a facility can see into one list: the system-level rows first, then the
 * rows for the given facility. Both procedures run on one handle opened without a transaction.
 * Each row becomes a PartCodeAll flagged with the level it came from.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
  internal static class SqlPartCodeAll
  {
    #region Methods
    const string _sprocGetPartCodesBySsytemsId = "[LormeNix].[Get_PartCodesBySystemsId]";
    const string _sprocGetPartCodesByFacilitiesId = "[LormeNix].[Get_PartCodesByFacilitiesId]";

    public static List<Model.PartCodeAll> SelectAll(Connection connection, Guid facilityId)
    {
      var partCodes = new List<Model.PartCodeAll>();
      using (Connection.Handle handle = connection.CreateHandle())
      {
        using (SqlCommand command = handle.CreateCommand(_sprocGetPartCodesBySsytemsId))
        {
          // Both calls append to the same list, so system rows always precede facility rows in the
          // result.
          GetPartCodes(command, partCodes, true);
        }

        using (SqlCommand command = handle.CreateCommand(_sprocGetPartCodesByFacilitiesId))
        {
          command.Parameters.Add("@FacilitiesId", SqlDbType.UniqueIdentifier).Value = facilityId;
          GetPartCodes(command,partCodes, false);
        }

      }

      return partCodes;
    }

    /// <summary>
    /// Adds one PartCodeAll per row; the isSystemLevel argument is copied onto each entry rather
    /// than read from the row.
    /// </summary>
    static void GetPartCodes(SqlCommand cmd, List<Model.PartCodeAll> allPartCodes, bool isSystemLevel)
    {
      using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
      {
        while (reader.Read())
        {
          // The byte is cast straight to StockLengthUsageTypes, and that value decides below
          // whether the StockLength column is read.
          var usage = (StockLengthUsageTypes)reader.GetByte("Usage");
          var pc = new PartCodeValue(reader.GetString("PartCode"),
            reader.GetGuid("UnitOfMeasurementId"),
            reader.GetBoolean("IsSpecialOrder"));
          // Usage None marks a base part code, which has no stock length, so StockLength is
          // null.
          StockLength stockLength = usage == StockLengthUsageTypes.None
            ? null
            : new StockLength(reader.GetFloat("StockLength"), usage);
          allPartCodes.Add(new Model.PartCodeAll(reader.GetGuid("PartCodesId"),
            reader.GetGuid("MaterialsId"),
            pc,
            isSystemLevel,
            stockLength));
        }
      }
    }
    #endregion
  }
}
