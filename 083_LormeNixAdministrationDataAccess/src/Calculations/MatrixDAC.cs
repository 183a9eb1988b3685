/*
 * Persists matrix definitions through stored procedures for every operation, and adds checks on
 * whether a matrix is in use and whether a matrix name is unique. The RootEntitySPDAC base class
 * pairs each procedure name with a fill override. The key-list and all-items hooks both name the
 * same Get_Matrices procedure, and no parameters are added for it. Update parameters are built by
 * extending the insert set with the row version. Rows from the by-id and list procedures are
 * turned into entities through CreateEntity.
 */
using System;
using System.Data.Common;
using System.Data.SqlTypes;
using Microsoft.Practices.EnterpriseLibrary.Data;

using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Administration.DataAccess.Calculations
{
    public sealed class MatrixDAC : RootEntitySPDAC<Matrix>
    {
        #region Fields 

        private const string GetByIdStoredProcedure = "[LormeNix].[Get_MatrixById]";

        private const string UpdateStoredProcedure = "[LormeNix].[Update_Matrix]";

        private const string InsertStoredProcedure = "[LormeNix].[Insert_Matrix]";

        private const string GetAllMatricesSql = "[LormeNix].[Get_Matrices]";

        private static readonly string DeleteStoredProcedureSql = "[LormeNix].[Del_Matrices]";
      
        /// <summary>
        /// Procedures for the two checks below; they are not part of the base class's statement
        /// pairs.
        /// </summary>
        private const string CheckIfMatrixInUseSql = "[LormeNix].[Get_InUseMatrix]";

        private const string CheckMatrixNameUniqueSql = "[LormeNix].[Check_MatrixNameUnique]";
        #endregion
        #region Overrides

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Key column name given to the base class; it is the same column CreateEntity reads as the
        /// matrix id.
        /// </summary>
        protected override string GetIdColumnName()
        {
            return "MatricesId";
        }

        /// <summary>
        /// Same procedure as GetAllItemsStatement; no parent filter is applied, since
        /// FillIdsQueryCommandParams adds nothing.
        /// </summary>
        protected override string GetIdsQueryStatement(Type parentType)
        {
            return GetAllMatricesSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return GetByIdStoredProcedure;
        }

        protected override string GetUpdateStatement()
        {
            return UpdateStoredProcedure;
        }

        protected override string GetInsertStatement()
        {
            return InsertStoredProcedure;
        }

        public override string GetAllItemsStatement(Type parentType)
        {
            return GetAllMatricesSql;
        }

        #endregion

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, Matrix entity)
        {
            this.FillInsertCommandParams(ref db, ref dbCommand, entity);
            DACHelper.AddCommandParameter(dbCommand, "@Timestamp", System.Data.DbType.Binary, entity.TimeStamp);
        }

        /// <summary>
        /// Row, column and layer definition ids are not sent by this builder; they appear only when
        /// reading rows back in CreateEntity.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, Matrix entity)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MatricesId", System.Data.DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@MatrixName", System.Data.DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@Description", System.Data.DbType.String, entity.Description);            
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", System.Data.DbType.Boolean, entity.IsActive);

            // ResultType is converted to its integer value and sent as @DataType; CreateEntity
            // reads the same column back with GetEnum<DataType>.
            DACHelper.AddCommandParameter(dbCommand, "@DataType", System.Data.DbType.Byte, (int)entity.ResultType);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            DACHelper.AddCommandParameter(dbCommand, "@MatricesID", System.Data.DbType.Guid, id);
            DACHelper.AddCommandParameter(dbCommand, "@PrimaryKeyTimeStamp", System.Data.DbType.Binary, timeStamp);
        }


        protected override Matrix CreateEntity(TypedDataReader dataReader)
        {
            return new Matrix(
                dataReader.GetGuid("MatricesId")                
                ,dataReader.GetString("MatrixName")
                ,dataReader.GetString("Description")
                ,dataReader.GetEnum<DataType>("DataType")
                ,dataReader.GetGuid("RowDefinitionId")
                ,dataReader.GetGuid("ColumnDefinitionId")
                ,dataReader.GetNullableGuid("LayerDefinitionId")
                ,dataReader.GetBoolean("IsActive")
                ,dataReader.GetTimeStamp("RecordVersion")
               );
        }

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
            //No special parameters
        }

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id)
        {
            // Key for the Get_MatrixById procedure returned by GetEntityQueryStatement.
            DACHelper.AddCommandParameter(dbCommand, "@MatricesId", System.Data.DbType.Guid, id);
        }
       
        /// <summary>
        /// Checks whether the matrix is in use or not.        
        /// </summary>
        public bool IsMatrixInUse(Guid matrixId)
        {
            bool isMatrixInUse = false;
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, CheckIfMatrixInUseSql, true, CommandTimeout.Default))
                {              
                    DACHelper.AddCommandParameter(dbCommand, "@p_MatrixId", System.Data.DbType.Guid, matrixId);                   
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
            return isMatrixInUse;
        }

        /// <summary>
        /// Create, Edit, Delete Matrix
        /// </summary>
        public bool IsMatrixNameUnique(string MatrixName, Guid MatrixId)
        {
            try
            {
                Database database = CreateDatabase();
                using (DbCommand dbCommand = DACHelper.CreateCommand(database, CheckMatrixNameUniqueSql, true, CommandTimeout.Default))
                {
                    // Sends the id together with the name, so the procedure can tell which matrix
                    // the name is being checked for.
                    DACHelper.AddCommandParameter(dbCommand, "@MatricesId", System.Data.DbType.Guid, MatrixId);
                    DACHelper.AddCommandParameter(dbCommand, "@MatrixName", System.Data.DbType.String, MatrixName);                    
                    // The procedure's single result is unboxed straight to bool. A NULL or
                    // non-boolean scalar makes the cast throw, which the catch below processes and
                    // rethrows.
                    return (bool)ExecuteScalar(database, dbCommand);
                }
            }
            catch (Exception ex)
            {
                // ProcessException runs before `throw;` rethrows the original exception unchanged,
                // so on failure the caller gets an exception, never a default result.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }
    }
}
