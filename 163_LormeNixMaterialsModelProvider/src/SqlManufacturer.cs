/*
 * Reads and writes manufacturer rows through stored procedures. Reads take a Connection and go
 * through one private reader loop that wraps each row in a ManufacturerProvider. Writes take a
 * TransactionProvider, so they run inside the caller's transaction, and insert and update run the
 * same update procedure. Each call opens its own handle and command and disposes both before
 * returning.
 */
namespace LormeNix.Materials.ModelProvider
{
  using LormeNix.Infrastructure.DAC;
  using LormeNix.Materials.Common;
  using LormeNix.Materials.Model;
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;
  using System.Linq;

  /// <summary>
  /// Provides functionality that is interested in retrieving Manufacturer level information from the database.
  /// </summary>
  internal static class SqlManufacturer
  {
    private const string _sprocGetAllManufacturers = "[LormeNix].[Get_ManufacturersAll]";

    private const string _sprocGetManufacturersById = "[LormeNix].[Get_ManufacturersById]";

    private const string _sprocUpdate_Manufacturers = "[LormeNix].[Update_Manufacturers]";

    private const string _sprocDelManufacturers = "[LormeNix].[Del_Manufacturers]";

    /// <summary>
    /// Drains the reader completely, building a Manufacturer from the id and name columns of each
    /// row; an empty result set gives an empty list, never null.
    /// </summary>
    private static List<ManufacturerProvider> GetManufacturers(SqlCommand cmd)
    {
      var results = new List<ManufacturerProvider>();
      using (var reader = new TypedDataReader(cmd.ExecuteReader(), true))
      {
        while (reader.Read())
        {
          var manufacturer = new Manufacturer(reader.GetGuid("ManufacturersId"),
                                              reader.GetString("ManufacturerName"));

          results.Add(new ManufacturerProvider(manufacturer));
        }
      }

      return results;
    }

    /// <summary>
    /// Casts each concrete provider to IManufacturerProvider so callers get a list typed by the
    /// interface.
    /// </summary>
    public static List<IManufacturerProvider> SelectAll(Connection connection)
    {
      using (var handle = connection.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocGetAllManufacturers))
      {
        return GetManufacturers(cmd).Cast<IManufacturerProvider>().ToList();
      }
    }

    public static ManufacturerProvider Select(Connection connection,
                                              Guid manufacturerId)
    {
      using (var handle = connection.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocGetManufacturersById))
      {
        cmd.Parameters.Add("@ManufacturerId", SqlDbType.UniqueIdentifier).Value = manufacturerId;
        // Rows after the first are ignored, and null is returned when the id matches nothing.
        return GetManufacturers(cmd).FirstOrDefault();
      }
    }

    /// <summary>
    /// The row key is the manufacturersId argument; manufacturer.Id is not read here.
    /// </summary>
    public static void Update(TransactionProvider transaction,
                              Guid manufacturersId,
                              Manufacturer manufacturer)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocUpdate_Manufacturers))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@ManufacturersId", SqlDbType.UniqueIdentifier).Value = manufacturersId;
        cmd.Parameters.Add("@ManufacturerName", SqlDbType.NVarChar).Value = manufacturer.Name;
        cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = string.Empty; // field is getting dropped, it's currently empty in database

        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Sends exactly the parameters Update sends, to the same update procedure, but takes the key
    /// from manufacturer.Id; whether a new row is created is left to that procedure.
    /// </summary>
    public static void Insert(TransactionProvider transaction,
                              Manufacturer manufacturer)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocUpdate_Manufacturers))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@ManufacturersId", SqlDbType.UniqueIdentifier).Value = manufacturer.Id;
        cmd.Parameters.Add("@ManufacturerName", SqlDbType.NVarChar).Value = manufacturer.Name;
        cmd.Parameters.Add("@Description", SqlDbType.NVarChar).Value = string.Empty; // field is getting dropped, it's currently empty in database

        cmd.ExecuteNonQuery();
      }
    }

    /// <summary>
    /// Only the key is sent, and it runs inside the caller's transaction.
    /// </summary>
    public static void Delete(TransactionProvider transaction,
                              Guid manufacturersId)
    {
      using (var handle = transaction.CreateHandle())
      using (var cmd = handle.CreateCommand(_sprocDelManufacturers))
      {
        // Input parameters from the model
        cmd.Parameters.Add("@ManufacturersId", SqlDbType.UniqueIdentifier).Value = manufacturersId;

        cmd.ExecuteNonQuery();
      }
    }
  }
}
