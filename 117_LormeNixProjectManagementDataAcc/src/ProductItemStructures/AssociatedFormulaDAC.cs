/*
 * Loads and inserts AssociatedFormula rows tied to an owner, which is identified by its numeric
 * database id together with an owner type. Queries use one stored procedure for every parent, and
 * the owner type is derived from the parent's CLR type. Each row read back maps field by field
 * into an AssociatedFormula. Inserts write one formula per call, with the parent's database id as
 * the owner.
 */
using System;
using System.Data;
using System.Data.Common;
using LormeNix.Defaults;
using LormeNix.Infrastructure.DAC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Geometry.Objects;
using LormeNix.Foundation.Validation;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace LormeNix.ProjectManagement.DataAccess.ProductItemStructures
{
    public sealed class AssociatedFormulaDAC : ChildEntitySPDAC<AssociatedFormula>
    {
        const string SelectByOwnerIdStoredProcedure = "[LormeNix].[Get_AssociatedFormulasByOwnerId]";
        //note use the same SP for insert and except insert history the owner type that will be different .
        const string InsertStoredProcedureSQL = "[LormeNix].[Insert_AssociatedFormulas]";

        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId)
        {
        }
        //some manager collection does not have the objec Ids loaded yet so I overload to use a long id.
        protected override void FillQueryCommandParams(ref Database db, ref DbCommand dbCommand, Type parentType, long parentId)
        {
            // Only Piece and CompositeItemProperty parents map to an owner type; any other parent
            // type leaves the value at 0, so the query is sent with OwnerType 0.
            AssociatedFormulaOwnerType ownerType = 0;
            if (parentType == typeof(Piece))
                ownerType = AssociatedFormulaOwnerType.Piece;
            else if (parentType==typeof(CompositeItemProperty))
                ownerType=AssociatedFormulaOwnerType.CompositeItemProperty;    

            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, parentId);
            // For the query, the owner type goes to the procedure as a Byte, together with the
            // parent's Int64 id.
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Byte, ownerType);
        }

        protected override string GetEntitiesQueryStatement(Type parentType)
        {
            // The parentType argument is ignored, so every parent kind uses the same owner-id
            // procedure and is told apart only by the @OwnerType parameter.
            return SelectByOwnerIdStoredProcedure;
        }


        protected override AssociatedFormula CreateEntity(TypedDataReader dataReader)
        {
            Guid associatedFormulasId = dataReader.GetGuid("AssociatedFormulasId");
            long associatedFormulas_Id = dataReader.GetInt64("AssociatedFormulas_Id");
            Guid formulasId = dataReader.GetGuid("FormulasId");
            long owner_Id = dataReader.GetInt64("Owner_Id");
            AssociatedFormulaFormulaType formulaType = dataReader.GetEnum<AssociatedFormulaFormulaType>("FormulaType");
            AssociatedFormulaOwnerType ownerType = dataReader.GetEnum<AssociatedFormulaOwnerType>("OwnerType");
            string value = dataReader.GetString("Value");
            var recordVersion = dataReader.GetTimeStamp("RecordVersion");
            // The constructor takes the Guid first and the numeric database id near the end, after
            // the value, so the argument order does not follow the order in which the columns are
            // read.
            return new AssociatedFormula(associatedFormulasId, formulasId, owner_Id, ownerType, formulaType, value, associatedFormulas_Id, recordVersion);

        }


        /// <summary>
        /// Adds one row's parameters; the owner id comes from parentDatabaseId rather than from the
        /// entity, while the owner type comes from the entity itself.
        /// </summary>
        protected override void FillInsertCommandParams(ref Database db, ref DbCommand dbCommand, AssociatedFormula entity, Type parentType, long parentDatabaseId)
        {
            DACHelper.AddCommandParameter(dbCommand, "@AssociatedFormulasId", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@Owner_Id", DbType.Int64, parentDatabaseId);
            // Both enum values are passed as Int16 here, unlike the query, which sends OwnerType
            // as a Byte.
            DACHelper.AddCommandParameter(dbCommand, "@OwnerType", DbType.Int16, entity.OwnerType);
            DACHelper.AddCommandParameter(dbCommand, "@FormulasId", DbType.Guid, entity.FormulaId);
            DACHelper.AddCommandParameter(dbCommand, "@FormulaType",DbType.Int16, entity.FormulaType);
            // Value is passed as a string exactly as the entity holds it.
            DACHelper.AddCommandParameter(dbCommand, "@Value", DbType.String, entity.Value);

        }
        protected override string GetInsertStatement()
        {
            // This procedure serves the insert path and is returned for every insert.
            return InsertStoredProcedureSQL;
        }


    }
}
