/*
 * Reads and writes composite configurations through stored procedures. A configuration is stored
 * as two sets of rows: selection-list choices tied to a material, and the composite members it
 * includes. Select rebuilds each configuration from both sets, and Insert replaces one by deleting
 * its rows first and then writing both sets. Update is the same as Insert, and
 * CleanCompositeMembersAndConfigurations runs a single procedure keyed only by the material id.
 */
using LormeNix.Infrastructure.DAC;
using LormeNix.Materials.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace LormeNix.Materials.ModelProvider
{
  static class SqlCompositeConfiguration
  {
    #region Sprocs
    private const string _sprocGetCompositeConfigurationsByMaterialsId = "[LormeNix].[Get_CompositeConfigurationsByMaterialsId]";
    private const string _sprocGetConfiguredComposites = "[LormeNix].[Get_ConfiguredComposites]";
    private const string _sprocInsertConfiguredComposites = "[LormeNix].[Insert_ConfiguredComposites]";
    private const string _sprocInsertCompositeConfigurations = "[LormeNix].[Insert_CompositeConfigurations]";
    private const string _sprocDelCompositeConfigurations = "[LormeNix].[Del_CompositeConfigurations]";
    private const string _sprocDelConfiguredComposites = "[LormeNix].[Del_ConfiguredComposites]";
    private const string _sprocDeleteCompositeMembersAndConfigurations = "[LormeNix].[Del_CompositeMembersAndConfigurationsByMaterialsId]";
    #endregion Sprocs

    /// <summary>
    /// Reads outside any transaction, on a handle from the given connection. The result holds one
    /// provider per configuration id found by the first query.
    /// </summary>
    public static List<ICompositeConfigurationProvider> Select(Connection connection, Guid materialId)
    {
      List<ICompositeConfigurationProvider> configList = new List<ICompositeConfigurationProvider>();

      using (Connection.Handle sql = connection.CreateHandle())
      {
        // Maps each configuration id to its selection list, keyed by application selection-list
        // category id with the selection-list id as the value.
        Dictionary<Guid, Dictionary<Guid, Guid>> configDictionary = new Dictionary<Guid, Dictionary<Guid, Guid>>();

        using (SqlCommand cmd = sql.CreateCommand(_sprocGetCompositeConfigurationsByMaterialsId))
        {
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;

          using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
          {
            // Rows for the same configuration are merged into one dictionary. A repeated category
            // id within one configuration makes Dictionary.Add throw ArgumentException.
            while (reader.Read())
            {
              Guid configId = reader.GetGuid("CompositeConfigurationsId");
              Dictionary<Guid, Guid> selectionList;
              if (!configDictionary.TryGetValue(configId, out selectionList))
              {
                selectionList = new Dictionary<Guid, Guid>();
                configDictionary.Add(configId, selectionList);
              }

              selectionList.Add(reader.GetGuid("ApplicationSelectionListCategoriesId"), reader.GetGuid("SelectionListsId"));
            }
          }
        }

        // This command runs only after the first reader is disposed, so only one reader is open on
        // the handle at a time.
        using (SqlCommand cmd = sql.CreateCommand(_sprocGetConfiguredComposites))
        {
          // One command is reused for every configuration, with only the parameter value changed
          // before each execution.
          cmd.Parameters.Add("@CompositeConfigurationsId", SqlDbType.UniqueIdentifier);

          // A configuration with no selection rows never enters the dictionary, so its members are
          // not read and it is absent from the result.
          foreach (KeyValuePair<Guid, Dictionary<Guid, Guid>> kvp in configDictionary)
          {
            Guid configId = kvp.Key;

            cmd.Parameters["@CompositeConfigurationsId"].Value = configId;

            List<Guid> memberIds = new List<Guid>();
            using (TypedDataReader reader = new TypedDataReader(cmd.ExecuteReader(), true))
            {
              while (reader.Read())
              { memberIds.Add(reader.GetGuid("CompositeMembersId")); }
            }

            configList.Add(new CompositeConfigurationProvider(
              connection,
              new CompositeConfiguration(configId, kvp.Value, memberIds)));
          }
        }
      }

      return configList;
    }

    public static void Update(TransactionProvider transaction, Guid materialId, CompositeConfiguration compositeConfiguration)
    {
      // Update is a full replace, because Insert already removes the existing rows first.
      Insert(transaction, materialId, compositeConfiguration);
    }

    public static void Insert(TransactionProvider transaction, Guid materialId, CompositeConfiguration compositeConfiguration)
    {
      // Deleting by the configuration's id first lets Insert overwrite an existing id. For
      // example, saving a configuration whose members went from three to two leaves two member
      // rows, not five.
      Delete(transaction, compositeConfiguration.Id);

      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(_sprocInsertConfiguredComposites))
        {
          cmd.Parameters.Add("@CompositeConfigurationsId", SqlDbType.UniqueIdentifier).Value = compositeConfiguration.Id;
          SqlParameter sqlParam = cmd.Parameters.Add("@CompositeMembersId", SqlDbType.UniqueIdentifier);
          // Runs once per member id, so an empty member list writes no member rows.
          foreach (Guid memberId in compositeConfiguration.MemberList)
          {
            sqlParam.Value = memberId;

            cmd.ExecuteNonQuery();
          }
        }

        using (SqlCommand cmd = sql.CreateCommand(_sprocInsertCompositeConfigurations))
        {
          cmd.Parameters.Add("@CompositeConfigurationsId", SqlDbType.UniqueIdentifier).Value = compositeConfiguration.Id;
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
          SqlParameter sqlParam = cmd.Parameters.Add("@SelectionListsId", SqlDbType.UniqueIdentifier);
          // Runs once per entry, sending only that entry's value as @SelectionListsId together
          // with the configuration and material ids.
          foreach (KeyValuePair<Guid, Guid> kvp in compositeConfiguration.SelectionList)
          {
            sqlParam.Value = kvp.Value;
            cmd.ExecuteNonQuery();
          }
        }
      }
    }

    public static void Delete(TransactionProvider transaction, Guid compositeConfigurationsId)
    {
      // Both procedures run on one handle in the caller's transaction: first the configuration
      // rows are removed, then its member rows.
      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(_sprocDelCompositeConfigurations))
        {
          cmd.Parameters.Add("@CompositeConfigurationsId", SqlDbType.UniqueIdentifier).Value = compositeConfigurationsId;
          cmd.ExecuteNonQuery();
        }

        using (SqlCommand cmd = sql.CreateCommand(_sprocDelConfiguredComposites))
        {
          cmd.Parameters.Add("@CompositeConfigurationsId", SqlDbType.UniqueIdentifier).Value = compositeConfigurationsId;
          cmd.ExecuteNonQuery();
        }
      }
    }

    public static void CleanCompositeMembersAndConfigurations(TransactionProvider transaction, Guid materialId)
    {
      using (Connection.Handle sql = transaction.CreateHandle())
      {
        using (SqlCommand cmd = sql.CreateCommand(_sprocDeleteCompositeMembersAndConfigurations))
        {
          cmd.Parameters.Add("@MaterialsId", SqlDbType.UniqueIdentifier).Value = materialId;
          cmd.ExecuteNonQuery();
        }
      }
    }
  }
}
