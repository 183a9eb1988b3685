using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Linq;
using System.Reflection;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Reporting.DataAccess
{
    /// <summary>
    /// The row of a reporting entity and the stored procedures that read and write it whole, named
    /// after the entity as the suite names its own: [LormeNix].[Get_&lt;Entity&gt;ById],
    /// [LormeNix].[Get_&lt;Entity&gt;Ids], [LormeNix].[Get_&lt;Entity&gt;IdsBy&lt;Parent&gt;Id],
    /// [LormeNix].[Get_&lt;Entity&gt;By&lt;Parent&gt;Id], [LormeNix].[Insert_&lt;Entity&gt;],
    /// [LormeNix].[Update_&lt;Entity&gt;] and [LormeNix].[Del_&lt;Entity&gt;]. The row is the id
    /// (column &lt;Entity&gt;Id), the row version (RecordVersion) and the entity's own stored
    /// values: the serialized fields of simple type that its classes declare (the column named as
    /// the field, without its underscore), each sent as a parameter of that name.
    /// </summary>
    internal static class EntityRow<TEntity> where TEntity : BaseEntity
    {
        private static readonly Dictionary<Type, DbType> DbTypes = new Dictionary<Type, DbType>
        {
            { typeof(Guid), DbType.Guid }, { typeof(string), DbType.String }, { typeof(bool), DbType.Boolean },
            { typeof(byte), DbType.Byte }, { typeof(short), DbType.Int16 }, { typeof(int), DbType.Int32 },
            { typeof(long), DbType.Int64 }, { typeof(float), DbType.Single }, { typeof(double), DbType.Double },
            { typeof(decimal), DbType.Decimal }, { typeof(DateTime), DbType.DateTime }, { typeof(byte[]), DbType.Binary },
        };

        private static readonly string Name = typeof(TEntity).Name;

        private static readonly FieldInfo IdField = typeof(BaseEntity).GetField("_id", BindingFlags.Instance | BindingFlags.NonPublic);

        private static readonly FieldInfo[] Columns = ReflectionHelper.GetFields(typeof(TEntity))
            .Where(field => field.DeclaringType != typeof(BaseEntity) && !field.IsNotSerialized && DbTypes.ContainsKey(ColumnType(field))).ToArray();

        internal static readonly string IdColumn = Name + "Id";

        internal static string Statement(string verb, string suffix = null) => "[LormeNix].[" + verb + "_" + Name + suffix + "]";

        internal static string ByParent(Type parentType) => "By" + parentType.Name + "Id";

        internal static void AddId(DbCommand command, Guid id) => DACHelper.AddCommandParameter(command, "@" + IdColumn, DbType.Guid, id);

        internal static void AddParentId(DbCommand command, Type parentType, Guid parentId)
        {
            // A parent id the row already holds among its values is sent once.
            if (parentType != null && !command.Parameters.Contains("@" + parentType.Name + "Id"))
                DACHelper.AddCommandParameter(command, "@" + parentType.Name + "Id", DbType.Guid, parentId);
        }

        internal static void AddTimeStamp(DbCommand command, SqlBinary timeStamp) => DACHelper.AddCommandParameter(command, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp.IsNull ? null : timeStamp.Value);

        internal static void AddValues(DbCommand command, TEntity entity)
        {
            AddId(command, entity.Id);
            foreach (FieldInfo field in Columns)
            {
                object value = field.GetValue(entity);
                DACHelper.AddCommandParameter(command, "@" + ColumnName(field), DbTypes[ColumnType(field)], value is Enum ? Convert.ChangeType(value, ColumnType(field)) : value);
            }
        }

        internal static TEntity Read(TypedDataReader reader)
        {
            var entity = (TEntity)Activator.CreateInstance(typeof(TEntity), true);
            IdField.SetValue(entity, reader.GetGuid(IdColumn));
            foreach (FieldInfo field in Columns)
            {
                object value = reader.GetValue(ColumnName(field));
                Type type = Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType;
                if (value == null || value is DBNull)
                    field.SetValue(entity, type == field.FieldType && type.IsValueType ? Activator.CreateInstance(type) : null);
                else
                    field.SetValue(entity, type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type));
            }
            entity.TimeStamp = reader.GetTimeStamp("RecordVersion");
            return entity;
        }

        private static string ColumnName(FieldInfo field)
        {
            string name = field.Name.TrimStart('_');
            return char.ToUpperInvariant(name[0]) + name.Substring(1);
        }

        private static Type ColumnType(FieldInfo field)
        {
            Type type = Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType;
            return type.IsEnum ? Enum.GetUnderlyingType(type) : type;
        }
    }

    /// <summary>
    /// Base of the reporting DACs of root entities: their rows are read and written whole through
    /// EntityRow's procedures; the queries the business logic asks for go through Procedure.
    /// </summary>
    public abstract class ReportingEntityDAC<TEntity> : RootEntitySPDAC<TEntity> where TEntity : BaseEntity
    {
        /// <summary>The entities of the rows the procedure returns.</summary>
        protected List<TEntity> QueryEntities(string procedure, params ProcedureParameter[] parameters)
        {
            return Procedure.QueryRows(DataContext, procedure, parameters, record => CreateEntity(new TypedDataReader((IDataReader)record, true)));
        }

        protected override string DeleteStoredProcedureName => EntityRow<TEntity>.Statement("Del");

        protected override TEntity CreateEntity(TypedDataReader dataReader) => EntityRow<TEntity>.Read(dataReader);

        protected override string GetEntityQueryStatement() => EntityRow<TEntity>.Statement("Get", "ById");

        protected override string GetIdsQueryStatement(Type parentType) => EntityRow<TEntity>.Statement("Get", parentType == null ? "Ids" : "Ids" + EntityRow<TEntity>.ByParent(parentType));

        protected override string GetIdColumnName() => EntityRow<TEntity>.IdColumn;

        protected override string GetInsertStatement() => EntityRow<TEntity>.Statement("Insert");

        protected override string GetUpdateStatement() => EntityRow<TEntity>.Statement("Update");

        protected override void FillEntityQueryCommandParams(ref Database db, ref DbCommand dbCommand, Guid id) => EntityRow<TEntity>.AddId(dbCommand, id);

        protected override void FillIdsQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) => EntityRow<TEntity>.AddParentId(dbCommand, parentType, parentId);

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity) => EntityRow<TEntity>.AddValues(dbCommand, entity);

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity)
        {
            EntityRow<TEntity>.AddValues(dbCommand, entity);
            EntityRow<TEntity>.AddTimeStamp(dbCommand, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            EntityRow<TEntity>.AddId(dbCommand, id);
            EntityRow<TEntity>.AddTimeStamp(dbCommand, timeStamp);
        }
    }

    /// <summary>The same for the reporting DACs of child entities, whose rows are read by parent.</summary>
    public abstract class ReportingChildEntityDAC<TEntity> : ChildEntitySPDAC<TEntity> where TEntity : BaseEntity
    {
        protected override string DeleteStoredProcedureName => EntityRow<TEntity>.Statement("Del");

        protected override TEntity CreateEntity(TypedDataReader dataReader) => EntityRow<TEntity>.Read(dataReader);

        protected override string GetEntitiesQueryStatement(Type parentType) => parentType == null ? null : EntityRow<TEntity>.Statement("Get", EntityRow<TEntity>.ByParent(parentType));

        protected override string GetInsertStatement() => EntityRow<TEntity>.Statement("Insert");

        protected override string GetUpdateStatement() => EntityRow<TEntity>.Statement("Update");

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId) => EntityRow<TEntity>.AddParentId(dbCommand, parentType, parentId);

        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity, Type parentType, Guid parentId)
        {
            EntityRow<TEntity>.AddValues(dbCommand, entity);
            EntityRow<TEntity>.AddParentId(dbCommand, parentType, parentId);
        }

        protected override void FillUpdateCommandParams(ref Database db, ref DbCommand dbCommand, TEntity entity)
        {
            EntityRow<TEntity>.AddValues(dbCommand, entity);
            EntityRow<TEntity>.AddTimeStamp(dbCommand, entity.TimeStamp);
        }

        protected override void FillDeleteStoredProcedureParameters(Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp)
        {
            EntityRow<TEntity>.AddId(dbCommand, id);
            EntityRow<TEntity>.AddTimeStamp(dbCommand, timeStamp);
        }
    }
}
