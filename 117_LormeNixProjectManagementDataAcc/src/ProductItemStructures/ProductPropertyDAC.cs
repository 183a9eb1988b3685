/*
 * Reads and writes ProductProperty child rows through stored procedures, building on a base
 * child-entity data-access class. Properties are read in two ways. GetProductPropertyByStructureId
 * runs a procedure for one structure id. The master-container path instead returns EXEC text with
 * an @Transactions_Id placeholder, and its results are mapped through CreateEntities. Both paths
 * turn each row into an entity with CreateEntity, which picks the value column from the property
 * type. Insert and update supply procedure names and parameters, while the Guid-parent insert, the
 * parent query and both delete hooks throw NotSupportedException when called.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    /// <summary>
    /// The base class supplies the insert and update flow, and the two interfaces expose the
    /// master-container query and the CreateEntities mapping.
    /// </summary>
    public sealed class ProductPropertyDAC : ChildEntitySPDAC<ProductProperty>, IChildrenOfMasterContainerDAC, IEntityCreator
    {

        #region Private Const

        private const string GetStoredProcedure = "[LormeNix].[Get_ProductPropertiesByStructuresId]";

        private const string UpdateSql = "[LormeNix].[Update_ProductProperty]";

        private const string GetProductPropertiesStoredProc =
            "EXEC [LormeNix].[Get_ProductPropertiesByTransactionsId] @Transactions_Id";

        private const string InsertProductPropertiesSql = "[LormeNix].[Insert_ProductProperties]";

        #endregion

        #region Protected Methods

        /// <summary>
        /// Returns null for a null reader, and CreateEntities would then add that null to its list.
        /// Otherwise it reads the shared columns first, then a value column chosen by the property
        /// type.
        /// </summary>
        protected override ProductProperty CreateEntity(TypedDataReader dataReader)
        {
            ProductProperty productPropertyEntity = null;

            if (dataReader != null)
            {
                float propertyValue;
                Guid id = dataReader.GetGuid("ProductPropertiesID");
                Guid parentId = dataReader.GetGuid("ParentID");
                ProductPropertyCalculationType selectedCalculationType =
                    dataReader.GetEnum<ProductPropertyCalculationType>("CalculationType");
                ProductPropertyType productPropertyType =
                    dataReader.GetEnum<ProductPropertyType>("ProductPropertyType");
                Guid? formulaId = dataReader.GetNullableGuid("FormulasId");
                long databaseId = dataReader.GetInt64("ProductProperties_ID");
                SqlBinary timeStamp = dataReader.GetTimeStamp("RecordVersion");

                // Each type has its own value column; for example, NominalVolume reads
                // NominalVolumePropertyValue. Any type not listed gets 0 without reading a value
                // column.
                switch (productPropertyType)
                {
                    case ProductPropertyType.Area:
                        propertyValue = dataReader.GetFloat("AreaPropertyValue");
                        break;
                    case ProductPropertyType.NominalVolume:
                        propertyValue =
                            dataReader.GetFloat("NominalVolumePropertyValue");
                        break;
                    case ProductPropertyType.LinealLength:
                        propertyValue =
                            dataReader.GetFloat("LinealLengthPropertyValue");
                        break;
                    default:
                        propertyValue = 0;
                        break;
                }

                productPropertyEntity = new ProductProperty(parentId, (Int64)databaseId, id, productPropertyType, formulaId,
                    selectedCalculationType, propertyValue, timeStamp);
                // StructureHasItems is not a constructor argument, so it is set after
                // construction.
                productPropertyEntity.StructureHasItems = dataReader.GetBoolean("StructureHasItems");
            }

            return productPropertyEntity;
        }

        /// <summary>
        /// Method to run a SP for retreiting Product Properties
        /// </summary>
        public TypedDataReader ExecuteReader(string sqlCommandText)
        {
            if (string.IsNullOrEmpty(sqlCommandText))
            {
                throw new ArgumentException("Sql Command Text passed as parameter can't be empty or null!");
            }
            TypedDataReader returnvalue = null;
            try
            {
                Database db = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(db,
                                                                     sqlCommandText,
                                                                     false,
                                                                     CommandTimeout.Default))
                {
                    returnvalue = new TypedDataReader(base.ExecuteReader(db, dbCommand), false);
                }
            }
            catch (Exception exception)
            {
                // The exception is passed to the shared handler, and then the bare throw rethrows
                // the original exception with its stack trace.
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return returnvalue;
        }

        /// <summary>
        /// The parent is bound by its Int64 database id; the Guid-parent overload below is not
        /// supported.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ProductProperty entity, Type parentType,
                                                        Int64 parentDatabaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ProductPropertiesID",
                                          DbType.Guid, entity.EntityId);
            DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, parentDatabaseId);
            // The value of entity.Name is what goes into @ProductPropertyType, as Int16.
            DACHelper.AddCommandParameter(dbCommand, "@ProductPropertyType", DbType.Int16, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@CalculationType", DbType.Int16, entity.SelectedCalcType);
            DACHelper.AddCommandParameter(dbCommand, "@FormulasID", DbType.Guid, entity.FormulaID);
        }

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, ProductProperty entity, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            throw new NotSupportedException();
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            throw new NotSupportedException();
        }

        protected override string GetInsertStatement()
        {
            return InsertProductPropertiesSql;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateSql;
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, ProductProperty entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@ProductPropertyType", DbType.Int16, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@CalculationType", DbType.Int16, entity.SelectedCalcType);
            DACHelper.AddCommandParameter(dbCommand, "@FormulaId", DbType.Guid, entity.FormulaID);
            DACHelper.AddCommandParameter(dbCommand,
                                          "@ProductProperties_ID",
                                          DbType.Int64,
                                          entity.DatabaseId);
            DACHelper.AddCommandParameter(dbCommand, "@RecordVersion", DbType.Binary, entity.TimeStamp);
            DACHelper.AddCommandParameter(dbCommand, "@Structures_ID", DbType.Guid, entity.ParentId);
            DACHelper.AddCommandParameter(dbCommand,
                                          "@ProductPropertiesId",
                                          DbType.Guid,
                                          entity.Id);

        }

        /// <summary>
        /// Deleting is not supported by either key, the Guid or the Int64 database id.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id,
                                                                    SqlBinary timeStamp)
        {
            throw new NotSupportedException();
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Int64 databaseId,
                                                                    SqlBinary timeStamp)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Reads every remaining row from the reader's current position and does not dispose the
        /// reader. With no rows, it returns an empty array.
        /// </summary>
        public override IEnumerable<BaseEntity> CreateEntities(TypedDataReader dataReader)
        {
            List<ProductProperty> productProperties = new List<ProductProperty>();
            while (dataReader.Read())
            {
                productProperties.Add(CreateEntity(dataReader));
            }
            return productProperties.ToArray();
        }

        #endregion

        #region IChildrenOfMasterContainerDAC Members

        public string GetSelectChildrenEntitiesSqlString(Type masterContainerType)
        {
            if (masterContainerType == null)
            {
                throw new ArgumentNullException("Master container type can't be null!");
            }
            return GetProductPropertiesStoredProc;
        }

        #endregion
       
        /// <summary>
        /// Returns an empty list when the structure has no properties. The command and reader are
        /// disposed before returning, and errors go to the shared handler and are then rethrown.
        /// </summary>
        public List<ProductProperty> GetProductPropertyByStructureId(long structureId)
        {
            var productPropertiesList = new List<ProductProperty>();

            try
            {
                var database = this.CreateDatabase();
                using (var dbCommand = DACHelper.CreateCommand(database, GetStoredProcedure, true, CommandTimeout.Default))
                {
                    DACHelper.AddCommandParameter(dbCommand, "@Structures_Id", DbType.Int64, structureId);

                    // This calls the base ExecuteReader(database, command) overload, not the
                    // public string-based ExecuteReader above.
                    using (var dataReader = new TypedDataReader(ExecuteReader(database, dbCommand), false))
                    {
                        while (dataReader.Read())
                        {
                            productPropertiesList.Add(CreateEntity(dataReader));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                throw;
            }
            return productPropertiesList;
        }
    }
}
