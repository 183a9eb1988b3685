/*
 * Supplies the formula-specific overrides of a stored-procedure base DAC: procedure names, command
 * parameters and the mapping of a row to a Formula. A formula's compiled Instruction is stored as
 * a BinaryFormatter blob. It is serialized in FillInsertOrUpdateCommandParams and deserialized in
 * CreateEntity. Parent-type lookups choose a procedure and a parameter by walking the parent
 * type's base classes and comparing simple type names. Usage checks read a procedure's return
 * value, and GetFormulaUsageInformation turns twelve consecutive result sets into display strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.DataAccess.Formulas
{
    public sealed class FormulaDAC : RootEntitySPDAC<Formula>
    {
        /// <summary>
        /// The id column name is read in CreateEntity and also returned by GetIdColumnName.
        /// </summary>
        private const string IdColumnName = "FormulasID";
        /// <summary>
        /// Return code from the in-use check meaning no usage; any other value counts as in use.
        /// </summary>
        private const int FormulaIsNotInUse = 0;
        /// <summary>
        /// Return code from the in-use check singled out for labor cost calculations. It is
        /// nonzero, so IsFormulaInUse also reports true for it.
        /// </summary>
        private const int FormulaIsInLaborCostCalculation = -2;

        #region Sql

        private const string GetFormulaIdByItemIdStoredProcedure = "[LormeNix].[Get_FormulaIdByItemId]";
        private const string GetFormulaIdByConstantIdStoredProcedure = "[LormeNix].[Get_FormulaIdByConstantId]";
        private const string GetFormulaIdByAssociatedFormulaIdStoredProcedure = "[LormeNix].[Get_FormulaIdByAssociatedFormulaId]";

        private const string GetStoredProcedureSql = "[LormeNix].[Get_Formulas]";
        private const string InsertAndUpdateStoredProcedureSql = "[LormeNix].[Save_Formulas]";
        private const string DeleteStoredProcedureSql = "[LormeNix].[Del_Formulas]";
        private const string SelectAllFormulasSql = "[LormeNix].[Get_AllFormulas]";
        private const string CheckInUseFormulasSql = "[LormeNix].[Check_InUseFormulas]";
        private const string GetFormulaReferencesSql = "[LormeNix].[Get_FormulaReferences]";
        #endregion Sql

        protected override string DeleteStoredProcedureName
        {
            get
            {
                return DeleteStoredProcedureSql;
            }
        }

        /// <summary>
        /// Reads every column before building the Formula. The Instruction column is read with an
        /// "as byte[]" cast, so a non-binary value such as a database null becomes null, and
        /// DeserializeInstruction then gives the formula a null instruction. The byte
        /// PrecisionOfDecimal column becomes the NumericalPrecision.
        /// </summary>
        protected override Formula CreateEntity( TypedDataReader dataReader )
        {
            Guid entityId = dataReader.GetGuid( IdColumnName );
            string name = dataReader.GetString( "FormulaName" );
            string description = dataReader.GetString( "Description" );
            int numDecimalPlaces = dataReader.GetByte( "PrecisionOfDecimal" );
            DataType dataType = dataReader.GetEnum<DataType>( "DataType" );
            // The row version is kept on the entity; on delete it goes back as
            // @PrimaryKeyTimeStamp.
            SqlBinary timeStamp = dataReader.GetTimeStamp( "RecordVersion" );
            byte[] instructionBlob = dataReader.GetValue("Instruction") as byte[];
            Guid? categoryId = dataReader.GetNullableGuid( "FormulaCategory" );
            Guid? subCategoryId = dataReader.GetNullableGuid( "FormulaSubCategory" );
            Guid? unitTypeId = dataReader.GetNullableGuid( "FormulaUnitType" );
            Guid? parentFormulaId = dataReader.GetNullableGuid( "ParentFormulasId" );
            bool isActive = dataReader.GetBoolean( "IsActive" );

            Instruction instruction = DeserializeInstruction( instructionBlob );
            Formula formula = new Formula( entityId, instruction );
            formula.Name = name;
            formula.Description = description;
            formula.Precision = new NumericalPrecision( numDecimalPlaces );
            formula.DeclaredDataType = dataType;
            formula.TimeStamp = timeStamp;
            formula.CategoryId = categoryId;
            formula.SubCategoryId = subCategoryId;
            formula.UnitTypeId = unitTypeId;
            formula.IsActive = isActive;
            formula.ParentFormulaId = parentFormulaId;

            return formula;
        }

        protected override string GetIdColumnName()
        {
            return IdColumnName;
        }

        /// <summary>
        /// The same procedure is returned whatever the parent type.
        /// </summary>
        public override string GetAllItemsStatement( Type parentType )
        {
            return SelectAllFormulasSql;
        }

        protected override string GetEntityQueryStatement()
        {
            return GetStoredProcedureSql;
        }

        /// <summary>
        /// Walks from parentType up through its base types and returns the procedure for the first
        /// simple name that matches, so a subclass of a type named Item uses the item procedure.
        /// Facility gives null. A hierarchy with no match throws NotImplementedException. A null
        /// parentType skips the loop and then fails when .Name is read in the throw.
        /// </summary>
        protected override string GetIdsQueryStatement( Type parentType )
        {
            for( Type type = parentType; type != null; type = type.BaseType )
            {
                if( type.Name == "Item" )
                {
                    return GetFormulaIdByItemIdStoredProcedure;
                }
                else if( type.Name == "AssociatedFormula" )
                {
                    return GetFormulaIdByAssociatedFormulaIdStoredProcedure;
                }
                else if( type.Name == "Constant" )
                {
                    return GetFormulaIdByConstantIdStoredProcedure;
                }
                else if( type.Name == "Facility" )
                {
                    return null;
                }
            }

            throw new NotImplementedException( "No query statement has been defined for type '" + parentType.Name + "'" );
        }

        protected override void FillEntityQueryCommandParams( ref Database db, ref DbCommand dbCommand, Guid id )
        {
            DACHelper.AddCommandParameter( dbCommand, "@FormulasID", DbType.Guid, id );
        }

        /// <summary>
        /// Uses the same walk and the same name order as GetIdsQueryStatement, so the parameter
        /// matches the procedure chosen there. Facility, or a type with no match, adds no
        /// parameter.
        /// </summary>
        protected override void FillIdsQueryCommandParams( ref Database db, ref DbCommand dbCommand, Type parentType, Guid parentId )
        {
            for( Type type = parentType; type != null; type = type.BaseType )
            {
                if( type.Name == "Item" )
                {
                    DACHelper.AddCommandParameter( dbCommand, "@ItemsId", DbType.Guid, parentId );
                    return;
                }
                else if( type.Name == "AssociatedFormula" )
                {
                    DACHelper.AddCommandParameter( dbCommand, "@AssociatedFormulasId", DbType.Guid, parentId );
                    return;
                }
                else if( type.Name == "Constant" )
                {
                    DACHelper.AddCommandParameter( dbCommand, "@ConstantId", DbType.Guid, parentId );
                    return;
                }
            }
        }

        /// <summary>
        /// Insert and update fill identical parameters and return the same Save procedure, so that
        /// one procedure handles both cases.
        /// </summary>
        protected override void FillInsertCommandParams( ref Database db, ref DbCommand dbCommand, Formula entity )
        {
            FillInsertOrUpdateCommandParams( dbCommand, entity );
        }

        protected override void FillUpdateCommandParams( ref Database db, ref DbCommand dbCommand, Formula entity )
        {
            FillInsertOrUpdateCommandParams( dbCommand, entity );
        }

        protected override string GetInsertStatement()
        {
            return InsertAndUpdateStoredProcedureSql;
        }

        protected override string GetUpdateStatement()
        {
            return InsertAndUpdateStoredProcedureSql;
        }

        /// <summary>
        /// The id and the entity's row version are passed together so the delete procedure can
        /// compare the version.
        /// </summary>
        protected override void FillDeleteStoredProcedureParameters( Database db, DbCommand dbCommand, Guid id, SqlBinary timeStamp )
        {
            DACHelper.AddCommandParameter( dbCommand, "@FormulasID", DbType.Guid, id );
            DACHelper.AddCommandParameter( dbCommand, "@PrimaryKeyTimeStamp", DbType.Binary, timeStamp );
        }

        #region Public Methods

        /// <summary>
        /// True for any nonzero return code, including the labor cost code.
        /// </summary>
        internal bool IsFormulaInUse( Guid formulasId )
        {
            int result = CheckInUseFormulaResult( formulasId );
            return result != FormulaIsNotInUse;
        }

        /// <summary>
        /// True only when the return code equals the labor cost code.
        /// </summary>
        internal bool IsFormulaInLaborCostCalculation(Guid formulasId)
        {
            int result = CheckInUseFormulaResult(formulasId);
            return result == FormulaIsInLaborCostCalculation;
        }

        /// <summary>
        /// Reads the result sets in a fixed order: labor calculations, calendars, standard item
        /// lists, variables, items, user-defined material properties, user-defined fields,
        /// composite members, accumulation rules, structure properties, services and facilities.
        /// The loops must stay in the same order as the sets the procedure returns, because each
        /// loop reads only the columns of its own set. The format arguments are passed in the order
        /// each resource string expects; for labor that is scheme, category, then calculation name.
        /// </summary>
        public IEnumerable<CalculationUsageInformation> GetFormulaUsageInformation( Guid formulaId )
        {
            List<CalculationUsageInformation> usageList = new List<CalculationUsageInformation>();
            try
            {
                Database db = CreateDatabase();
                using( DbCommand dbCommand = DACHelper.CreateCommand( db, GetFormulaReferencesSql, true ) )
                {
                    DACHelper.AddCommandParameter( dbCommand, "@FormulasId", DbType.Guid, formulaId );
                    using( TypedDataReader dataReader = new TypedDataReader( ExecuteReader( db, dbCommand ) ) )
                    {
                        while( dataReader.Read() )
                        {
                            string labourCalculationName = dataReader.GetString("CalculationName");
                            string labourCategoryName = dataReader.GetString("CategoryName");
                            string labourCostSchemeName = dataReader.GetString("CostSchemeName");
                            usageList.Add(new CalculationUsageInformation(
                                CalculationUsageType.LaborCalculation,
                                string.Format(Resource.CalculationUsageType_LaborCalculationFormat,
                                              labourCostSchemeName, labourCategoryName, labourCalculationName)));
                        }

                        // The return value of NextResult is not checked; each call only advances
                        // to the next set before its loop.
                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string calendarName = dataReader.GetString( "CalendarName" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.Calendar,
                                string.Format(Resource.CalculationUsageType_CalendarSchedulingUnitsFormat,
                                    calendarName)));
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string listName = dataReader.GetString( "ListName" );
                            string itemName = dataReader.GetString( "MaterialName" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.StandardItemList,
                                string.Format(Resource.CalculationUsageType_StandardItemListFormat,
                                    listName, itemName) ) );
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string constantName = dataReader.GetString( "ConstantName" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.Variable,
                                string.Format(Resource.CalculationUsageType_VariableFormat,
                                    constantName) ) );
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string itemName = dataReader.GetString( "ItemName" );
                            string structureRef = dataReader.GetString( "StructureRef" );
                            string transactionRef = dataReader.GetString( "TransactionRef" );
                            // Items are formatted as transaction reference, structure reference,
                            // then item name.
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.Item,
                                string.Format( Resource.CalculationUsageType_ItemFormat,
                                    transactionRef, structureRef, itemName ) ) );
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string materialName = dataReader.GetString( "MaterialName" );
                            string materialCategoryName = dataReader.GetString( "MaterialCategoryName" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.UserDefinedMaterialProperty,
                                string.Format( Resource.CalculationUsageType_UserDefinedMaterialPropertyFormat,
                                    materialCategoryName, materialName ) ) );
                        }

                        dataReader.NextResult();
                        while (dataReader.Read())
                        {
                            // BusinessObjectType is read as a field level and shown through
                            // ToDisplayString. The variable named materialName here holds the
                            // FieldName column.
                            UserDefinedFieldLevel userDefinedFieldLevelLevel = dataReader.GetEnum<UserDefinedFieldLevel>("BusinessObjectType");
                            string materialName = dataReader.GetString("FieldName");
                            usageList.Add(new CalculationUsageInformation(
                                CalculationUsageType.UserDefinedField,
                                string.Format(Resource.CalculationUsageType_UserDefinedFieldFormat,
                                              userDefinedFieldLevelLevel.ToDisplayString(), materialName)));
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string materialName = dataReader.GetString( "MaterialName" );
                            string parentMaterialName = dataReader.GetString( "ParentMaterialName" );
                            string parentMaterialCategoryName = dataReader.GetString( "ParentMaterialCategoryName" );
                            // Composite members are formatted as parent category, parent material,
                            // then member material name.
                            usageList.Add( new CalculationUsageInformation(CalculationUsageType.CompositeMember,
                                                                           string.Format(Resource.CalculationUsageType_CompositeMemberFormat,
                                                                                         parentMaterialCategoryName,
                                                                                         parentMaterialName,
                                                                                         materialName)
                                                                           ) );
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string ruleName = dataReader.GetString( "RuleName" );
                            string schemeName = dataReader.GetString( "SchemeName" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.AccumulationRule,
                                string.Format( Resource.CalculationUsageType_AccumulationRuleFormat,
                                    schemeName, ruleName ) ) );
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string structureRef = dataReader.GetString( "StructureRef" );
                            string transactionRef = dataReader.GetString( "TransactionRef" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.StructureProperty,
                                string.Format( Resource.CalculationUsageType_StructurePropertyFormat,
                                    transactionRef, structureRef ) ) );
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string serviceName= dataReader.GetString("ServiceName");
                            usageList.Add(new CalculationUsageInformation(
                                CalculationUsageType.Service,
                                string.Format(Resource.CalculationUsageType_ServiceFormat,
                                    serviceName)));
                        }

                        dataReader.NextResult();
                        while( dataReader.Read() )
                        {
                            string facilityName = dataReader.GetString( "FacilityName" );
                            usageList.Add( new CalculationUsageInformation(
                                CalculationUsageType.Facility,
                                string.Format( Resource.CalculationUsageType_FacilityFormat,
                                    facilityName ) ) );
                        }
                    }
                }
            }
            catch( Exception exception )
            {
                // The helper processes the exception and it is rethrown, so the list is returned
                // only after every result set has been read.
                ExceptionHelper.Instance.ProcessException( exception );
                throw;
            }
            return usageList;
        }

        #endregion Public Methods
        #region Helper Methods

        private int CheckInUseFormulaResult( Guid formulasId )
        {
            Database db = DatabaseFactoryWrapper.CreateDatabase( DataContext );
            using( DbCommand dbCommand = DACHelper.CreateCommand( db, CheckInUseFormulasSql, true ) )
            {
                DACHelper.AddCommandParameter( dbCommand, "@FormulasId", DbType.Guid, formulasId );
                DbParameter result = DACHelper.AddCommandParameter( dbCommand, "@Result", DbType.Int32 );
                result.Direction = ParameterDirection.ReturnValue;
                DACHelper.ExecuteNonQuery( DataContext, db, dbCommand );
                return (int)result.Value;
            }
        }

        /// <summary>
        /// A null blob gives null. Otherwise the blob is read through a read-only MemoryStream with
        /// a formatter from the shared factory, and the object is cast to Instruction, which throws
        /// InvalidCastException if it has another type.
        /// </summary>
        public static Instruction DeserializeInstruction( byte[] instructionBlob )
        {
            if ( instructionBlob == null )
            {
                return null;
            }

            BinaryFormatter formatter = BinaryFormatterFactory.Instance.CreateFormatter();
            using (MemoryStream memoryStream = new MemoryStream(instructionBlob, false))
            {
                return (Instruction)formatter.Deserialize(memoryStream);
            }
        }

        private static byte[] SerializeInstruction(Instruction instruction)
        {
            if (instruction == null)
            {
                return null;
            }

            BinaryFormatter formatter = BinaryFormatterFactory.Instance.CreateFormatter();
            using (MemoryStream memoryStream = new MemoryStream())
            {
                formatter.Serialize(memoryStream, instruction);
                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Each parameter type matches how CreateEntity reads the column back. The precision and
        /// the DataType enum go as Byte, matching GetByte and GetEnum, and the nullable category,
        /// subcategory, unit type and parent ids are passed unchanged.
        /// </summary>
        private static void FillInsertOrUpdateCommandParams( DbCommand dbCommand, Formula entity )
        {
            byte[] compiledState = SerializeInstruction(entity.Instruction);
            DACHelper.AddCommandParameter(dbCommand, "@FormulasID", DbType.Guid, entity.Id);
            DACHelper.AddCommandParameter(dbCommand, "@FormulaName", DbType.String, entity.Name);
            DACHelper.AddCommandParameter(dbCommand, "@Description", DbType.String, entity.Description);
            DACHelper.AddCommandParameter(dbCommand, "@PrecisionOfDecimal", DbType.Byte, entity.Precision.NumberOfDecimals);
            DACHelper.AddCommandParameter(dbCommand, "@IsActive", DbType.Boolean, entity.IsActive);
            DACHelper.AddCommandParameter(dbCommand, "@DataType", DbType.Byte, (byte)entity.DeclaredDataType);
            DACHelper.AddCommandParameter(dbCommand, "@Instruction", DbType.Binary, compiledState);
            DACHelper.AddCommandParameter(dbCommand, "@CategoryId", DbType.Guid, entity.CategoryId);
            DACHelper.AddCommandParameter(dbCommand, "@SubCategoryId", DbType.Guid, entity.SubCategoryId);
            DACHelper.AddCommandParameter(dbCommand, "@UnitTypeId", DbType.Guid, entity.UnitTypeId);
            DACHelper.AddCommandParameter( dbCommand, "@ParentFormulasId", DbType.Guid, entity.ParentFormulaId );
        }
        #endregion Helper Methods
    }
}
