/*
 * Reads and writes models, each stored as rows with a ComponentType and a binary Component
 * (creation data, defaults, model or annotations), together with links from a model to component
 * files, all through LormeNix stored procedures. The overrides let the RootEntityDAC base load a
 * model by merging all of its component rows into one ModelData, delete every component type at
 * once, and save the creation data. The public methods work on one component type at a time: they
 * read a single component, or delete it and insert it again while returning the new row version.
 * Other methods list and add component-file links.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Linq;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess
{
  internal sealed class ModelDataDAC : RootEntityDAC<ModelData>
  {
    #region Constants
    /// <summary>
    /// Takes a model id and a text list of component type numbers; each returned row is read as one
    /// component with its ComponentType and Component.
    /// </summary>
    private const string _getModelsSql = @"EXECUTE [LormeNix].[Get_Models] @ModelsId, @ComponentTypeList";
    /// <summary>
    /// Bare procedure name for the base delete path; DeleteModelComponents uses the EXECUTE text
    /// below instead.
    /// </summary>
    private const string _deleteModelsSproc = "[LormeNix].[Del_Models]";
    private const string _deleteModelsSql = @"EXECUTE [LormeNix].[Del_Models] @ModelsId, @PrimaryKeyTimeStamp, @ComponentTypeList";
    /// <summary>
    /// Insert_Models serves inserts, updates and SetModelData, and each call writes one component
    /// type.
    /// </summary>
    private const string _saveModelsSproc = "[LormeNix].[Insert_Models]";
    private const string _saveModelsSql = @"EXECUTE [LormeNix].[Insert_Models] @ModelsId, @Description, @ComponentType, @Component";
    private const string _getModelComponentFilesSproc = "[LormeNix].[Get_ModelComponentFiles]";
    private const string _saveModelComponentFilesProc = "[LormeNix].[Insert_ModelComponentfiles]";
    #endregion

    #region Overidden methods

    protected override string DeleteStoredProcedureName { get { return _deleteModelsSproc; } }

    protected override string GetIdsQueryStatement(Type parentType)
    {
      throw new NotImplementedException();
    }

    protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, System.Guid parentId)
    {
    }

    protected override string GetIdColumnName()
    {
      return "ModelsId";
    }

    protected override string GetEntityQueryStatement()
    {
      return _getModelsSql;
    }

    protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
    {
      // Every value in ModelDataTypes.All is turned into its integer, and ListToString joins them,
      // so a load asks for all component types.
      ModelDataTypes allModelDataTypes = ModelDataTypes.All;
      string componentTypes = DACHelper.ListToString(EnumHelper.GetValues(allModelDataTypes, false).Select(e => (int)e));
      DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, id);
      DACHelper.AddCommandParameter(dbCommand, "@ComponentTypeList", DbType.String, componentTypes);
    }

    protected override ModelData CreateEntity(TypedDataReader dataReader)
    {
      // Id, description and version come from the current row; rows after it only add components.
      ModelData entity = new ModelData(dataReader.GetGuid("ModelsId"));
      entity.Description = dataReader.GetString("Description");
      entity.TimeStamp = dataReader.GetTimeStamp("RecordVersion");
      // The row is read before Read is called, so the reader must already be on a row. The loop
      // handles that row and every one after it.
      do
      {
        byte[] blobData = dataReader.GetValue("Component") as byte[];
        // Rows whose Component is null or not a byte array are skipped, so that property is not
        // assigned from them.
        if (blobData != null)
        {
          ModelDataTypes dataType = dataReader.GetEnum<ModelDataTypes>("ComponentType");
          switch (dataType)
          {
            case ModelDataTypes.CreationData:
              entity.CreationData = blobData;
              break;
            case ModelDataTypes.Defaults:
              entity.Defaults = blobData;
              break;
            case ModelDataTypes.Model:
              entity.Model = blobData;
              break;
            case ModelDataTypes.Annotations:
              entity.Annotations = blobData;
              break;
            // A type outside the four handled cases makes the whole load fail.
            default:
              throw new InvalidDataException("Invalid model data type: " + dataType.ToString() + ".");
          }
        }
      } while (dataReader.Read());
      return entity;
    }

    protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
    {
      // A delete through the base sends every component type, together with the entity's row
      // version.
      ModelDataTypes allModelDataTypes = ModelDataTypes.All;
      string componentTypes = DACHelper.ListToString(EnumHelper.GetValues(allModelDataTypes, false).Select(e => (int)e));
      DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, entity.TimeStamp);
      DACHelper.AddCommandParameter(dbCommand, "@ComponentTypeList", DbType.String, componentTypes);
    }

    protected override string GetInsertStatement()
    {
      return _saveModelsSql;
    }

    protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ModelData entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
      // Insert and update both write only the CreationData component; SetModelData can write the
      // other types.
      DACHelper.AddCommandParameter(dbCommand, "@ComponentType", DbType.Int16, ModelDataTypes.CreationData);
      DACHelper.AddCommandParameter(dbCommand, "@Component", DbType.Binary, entity.CreationData);
    }

    protected override string GetUpdateStatement()
    {
      return _saveModelsSql;
    }

    protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ModelData entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
      DACHelper.AddCommandParameter(dbCommand, "@ComponentType", DbType.Int16, ModelDataTypes.CreationData);
      DACHelper.AddCommandParameter(dbCommand, "@Component", DbType.Binary, entity.CreationData);
    }
    #endregion

    #region "DAC Methods"

    /// <summary>
    /// Returns the Component of the first row for one type, or null when no row comes back or its
    /// Component is not binary.
    /// </summary>
    public byte[] GetModelDataComponent(Guid modelId, ModelDataTypes dataType)
    {
      byte[] blobData = null;
      try
      {
        Database db = CreateDatabase();
        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getModelsSql))
        {
          DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, modelId);
          // Only one type number is sent as the list, for example a type whose value is 4 is sent
          // as the text "4".
          DACHelper.AddCommandParameter(dbCommand, "@ComponentTypeList", DbType.String, ((int)dataType).ToString());
          using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand)))
          {
            if (dataReader.Read())
            {
              blobData = dataReader.GetValue("Component") as byte[];
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHelper.Instance.ProcessException(ex);
        throw;
      }
      return blobData;
    }

    /// <summary>
    /// Collects every ComponentFilesId linked to the model, in the order the procedure returns
    /// them; no rows gives an empty array.
    /// </summary>
    public IEnumerable<Guid> GetModelTrussIds(Guid modelId)
    {
      List<Guid> trussIds = new List<Guid>();
      try
      {
        Database db = CreateDatabase();
        // The true argument goes with bare procedure names, as in every call here that passes a
        // Sproc or Proc constant.
        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getModelComponentFilesSproc, true))
        {
          DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, modelId);
          using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand)))
          {
            while (dataReader.Read())
            {
              trussIds.Add(dataReader.GetGuid("ComponentFilesId"));
            }
          }
        }
      }
      catch (Exception ex)
      {
        ExceptionHelper.Instance.ProcessException(ex);
        throw;
      }
      return trussIds.ToArray();
    }

    /// <summary>
    /// Deletes the model's components of the given type, passing the caller's timestamp and the
    /// type's integer as text.
    /// </summary>
    public void DeleteModelComponents(Guid modelId, ModelDataTypes dataType, SqlBinary timestamp)
    {
      try
      {
        Database db = CreateDatabase();
        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _deleteModelsSql))
        {
          int typesToDelete = (int)dataType;
          DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, modelId);
          DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timestamp);
          DACHelper.AddCommandParameter(dbCommand, "@ComponentTypeList", DbType.String, typesToDelete.ToString());
          DACHelper.ExecuteNonQuery(DataContext, db, dbCommand);
        }
      }
      catch (Exception ex)
      {
        ExceptionHelper.Instance.ProcessException(ex);
        throw;
      }
    }

    /// <summary>
    /// Replaces one component: the old one is deleted first, then the data is inserted only when it
    /// holds at least one byte. Null or empty data therefore only deletes, and the method returns a
    /// null timestamp. The delete and the insert are separate commands.
    /// </summary>
    public SqlBinary SetModelData(Guid modelId, string description, ModelDataTypes dataType, byte[] data, SqlBinary timestamp)
    {
      DeleteModelComponents(modelId, dataType, timestamp);
      // Next save the new model data
      SqlBinary modelTimeStamp = null;
      if (data != null && data.Length > 0)
      {
        try
        {
          Database db = CreateDatabase();
          using (DbCommand dbCommand = DACHelper.CreateCommand(db, _saveModelsSproc, true))
          {
            DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, modelId);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, description);
            DACHelper.AddCommandParameter(dbCommand, "@ComponentType", DbType.Int16, (short)dataType);
            DACHelper.AddCommandParameter(dbCommand, "@Component", DbType.Binary, data);

            // Example: a result of 1L on a little-endian host becomes the bytes 00 00 00 00 00 00
            // 00 01.
            object result = DACHelper.ExecuteScalar(DataContext, db, dbCommand);
            // The new version comes back as a long and is converted to its eight bytes in
            // big-endian order, matching the stored row version. Any other result type gives a null
            // timestamp.
            modelTimeStamp = result is long ? new SqlBinary(BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder((long)result))) : null;
          }
        }
        catch (Exception ex)
        {
          ExceptionHelper.Instance.ProcessException(ex);
          throw;
        }
      }
      return modelTimeStamp;
    }

    /// <summary>
    /// Adds one link from the model to a component-file id, the same ids that GetModelTrussIds
    /// lists.
    /// </summary>
    public void SaveModelComponentFiles(Guid modelId, Guid trussId)
    {
      try
      {
        Database db = CreateDatabase();
        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _saveModelComponentFilesProc, true))
        {
          DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, modelId);
          DACHelper.AddCommandParameter(dbCommand, "@ComponentFilesId", DbType.Guid, trussId);
          DACHelper.ExecuteNonQuery(DataContext, db, dbCommand);
        }
      }
      catch (Exception ex)
      {
        ExceptionHelper.Instance.ProcessException(ex);
        throw;
      }
    }
    #endregion
  }
}
