using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Reporting.DataAccess
{
    /// <summary>
    /// Base of the reporting DACs of root entities. The rows of the reporting tables and the
    /// procedures that read and write them whole are not in the suite's sources, so the generic
    /// row members refuse; the queries the business logic asks for go through Procedure.
    /// </summary>
    public abstract class ReportingEntityDAC<TEntity> : RootEntitySPDAC<TEntity> where TEntity : BaseEntity
    {
        /// <summary>The entities of the rows the procedure returns.</summary>
        protected List<TEntity> QueryEntities(string procedure, params ProcedureParameter[] parameters)
        {
            return Procedure.QueryRows(DataContext, procedure, parameters, record => CreateEntity(new TypedDataReader((IDataReader)record, true)));
        }

        protected override TEntity CreateEntity(TypedDataReader dataReader) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetEntityQueryStatement() => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetIdsQueryStatement(Type parentType) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetIdColumnName() => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetInsertStatement() => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetUpdateStatement() => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity) => throw Procedure.NoRowLayout(typeof(TEntity));
    }

    /// <summary>The same for the reporting DACs of child entities.</summary>
    public abstract class ReportingChildEntityDAC<TEntity> : ChildEntitySPDAC<TEntity> where TEntity : BaseEntity
    {
        protected override TEntity CreateEntity(TypedDataReader dataReader) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetEntitiesQueryStatement(Type parentType) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetInsertStatement() => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override string GetUpdateStatement() => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity, Type parentType, Guid parentId) => throw Procedure.NoRowLayout(typeof(TEntity));

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity) => throw Procedure.NoRowLayout(typeof(TEntity));
    }
}
