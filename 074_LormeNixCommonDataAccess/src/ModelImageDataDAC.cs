/*
 * Stores model images. Each row links a model id to an image id and holds an ImageUsages value and
 * a description, read and written through LormeNix stored procedures. The overrides give the
 * RootEntityDAC base its load-by-id, delete and save commands, and insert and update send the same
 * five values to the same procedure. GetModelImageDataByModelIdAndUsage lists a model's images for
 * a set of usages and builds each entity with the CreateEntity that the base uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess
{
  internal sealed class ModelImageDataDAC : RootEntityDAC<ModelImageData>
  {
    #region Constants
    /// <summary>
    /// Get_ModelImages is used in two ways: this EXECUTE text passes only an image id, while the
    /// by-model lookup calls it by name with a model id and a usage list.
    /// </summary>
    private const string _getModelImageDataSql = @"EXECUTE [LormeNix].[Get_ModelImages] @ModelImagesId";
    private const string _deleteModelImageDataSproc = "[LormeNix].[Del_ModelImages]";
    /// <summary>
    /// Insert and update share this statement, so it receives the full row in both cases.
    /// </summary>
    private const string _saveModelImageDataSql = @"EXECUTE [LormeNix].[Insert_ModelImages] @ModelImagesId, @ModelsId, @ImagesId, @ImageType, @Description";
    /// <summary>
    /// Returns the Model Image Data by Model Id and Usage.
    /// </summary>
    private const string _getModelImageDataByModelIdSproc = "[LormeNix].[Get_ModelImages]";

    #endregion

    #region Overidden methods

    protected override string DeleteStoredProcedureName { get { return _deleteModelImageDataSproc; } }

    protected override string GetIdsQueryStatement(Type parentType)
    {
      throw new NotImplementedException();
    }

    protected override void FillIdsQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Type parentType, System.Guid parentId)
    {
      // Only a ModelData parent adds the model id; any other parent type leaves the command
      // without parameters.
      bool ctxholder = parentType == typeof(ModelData);

      if (ctxholder == true)
      {
        DACHelper.AddCommandParameter(dbCommand, "ModelsId", DbType.Guid, parentId);
      }
    }

    protected override string GetIdColumnName()
    {
      return "ModelImagesId";
    }

    protected override string GetEntityQueryStatement()
    {
      return _getModelImageDataSql;
    }

    protected override void FillEntityQueryCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, Guid id)
    {
      DACHelper.AddCommandParameter(dbCommand, "ModelImagesId", DbType.Guid, id);
    }

    protected override ModelImageData CreateEntity(TypedDataReader dataReader)
    {
      // Builds an entity from the current row without moving the reader, so the caller controls
      // iteration.
      ModelImageData entity = new ModelImageData
      (
          dataReader.GetGuid("ModelImagesId"),
          dataReader.GetGuid("ModelsId"),
          dataReader.GetGuid("ImagesId"),
          dataReader.GetEnum<ImageUsages>("ImageType"),
          dataReader.GetString("Description"),
          null
      );

      return entity;
    }

    protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, BaseEntity entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@ModelImagesId", DbType.Guid, entity.Id);
      // Delete sends the entity's version along with its id.
      DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
    }

    protected override string GetInsertStatement()
    {
      return _saveModelImageDataSql;
    }

    protected override void FillInsertCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ModelImageData entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@ModelImagesId", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, entity.ModelId);
      DACHelper.AddCommandParameter(dbCommand, "@ImagesId", DbType.Guid, entity.ImageId);
      // Usage is sent here as a 16-bit integer, while the lookup below sends usages as text.
      DACHelper.AddCommandParameter(dbCommand, "@ImageType", DbType.Int16, entity.Usage);
      DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Label);
    }

    protected override string GetUpdateStatement()
    {
      return _saveModelImageDataSql;
    }

    protected override void FillUpdateCommandParams(ref Microsoft.Practices.EnterpriseLibrary.Data.Database db, ref System.Data.Common.DbCommand dbCommand, ModelImageData entity)
    {
      DACHelper.AddCommandParameter(dbCommand, "@ModelImagesId", DbType.Guid, entity.Id);
      DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, entity.ModelId);
      DACHelper.AddCommandParameter(dbCommand, "@ImagesId", DbType.Guid, entity.ImageId);
      DACHelper.AddCommandParameter(dbCommand, "@ImageType", DbType.Int16, entity.Usage);
      DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Label);
    }
    #endregion

    #region "DAC Methods"
    /// <summary>
    /// Returns ModelImageData that match the model Id and usage.
    /// </summary>
    /// <param name="modelId"></param>
    /// <returns></returns>
    public IEnumerable<ModelImageData> GetModelImageDataByModelIdAndUsage(Guid modelId, ImageUsages usage)
    {
      List<ModelImageData> modelImagesData = new List<ModelImageData>();

      try
      {
        Database db = CreateDatabase();
        // EnumHelper.GetValues expands the usage into values, and their integers are joined into
        // the single text parameter @ImageType.
        string usages = DACHelper.ListToString(EnumHelper.GetValues(usage).Select(e => (int)e));

        using (DbCommand dbCommand = DACHelper.CreateCommand(db, _getModelImageDataByModelIdSproc, true))
        {
          DACHelper.AddCommandParameter(dbCommand, "@ModelsId", DbType.Guid, modelId);
          DACHelper.AddCommandParameter(dbCommand, "@ImageType", DbType.String, usages);

          using (TypedDataReader dataReader = new TypedDataReader(DACHelper.ExecuteReader(DataContext, db, dbCommand)))
          {
            // Each row becomes its own ModelImageData; no rows gives an empty array.
            while (dataReader.Read())
            {
              modelImagesData.Add(CreateEntity(dataReader));
            }
          }

          return modelImagesData.ToArray();
        }
      }
      catch (Exception ex)
      {
        // The exception goes to the shared handler and is then rethrown unchanged, so the caller
        // still receives it.
        ExceptionHelper.Instance.ProcessException(ex);
        throw;
      }
    }
    #endregion

  }
}
