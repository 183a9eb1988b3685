/*
 * Reads and writes engineering-property rows through stored procedures and two inline SQL queries,
 * each method creating its own database and command from the IDataContext given at construction.
 * Get and GetEngineeringPropertiesData share ReadEngineeringProperties, which maps a row and
 * validates its PropertyCheck against the row's XML and id. Update writes that value with
 * GenerateCheckSum on the same two inputs, so both sides must stay in step. Update, DeleteOrphans
 * and the two inline-SQL lookups log exceptions through ExceptionHelper and rethrow; the other
 * reads let them propagate unlogged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringProperties.DataAccess
{
    // This class does not inherit from the base DAC because the data shared between multiple material types
    // and providing it in the support of the task statement (which requested how we should handle compatible columns)
    // was already sufficiently difficult, providing all of the parameters of the base DAC Get would have been even
    // harder because it takes a primary key and the only primary key is the EngineeringPropertyId which isn't
    // exposed by this class' Get. We can add a different Get method if that becomes necessary.
    // The Update and Delete parameters which take a guid have a different meaning in this class (they take a Material ID instead of an Engineering Properties ID)
    // so they could not be used if they were added.
    internal sealed class EngPropDAC
    {
        private readonly IDataContext _context;
        
        private const string _materialsIdParam = "@p_materialsId";
        private const string _manufacturerIdParam = "@p_manufacturerId";
        private const string _externalMappingIdParam = "@p_externalMappingId";

        private const string _getMaterialEngineeringPropertiesProc = "[LormeNix].[Get_MaterialEngineeringProperties]";
        private const string _getMaterialEngineeringPropertiesDataProc = "[LormeNix].[Get_EngineeringPropertiesByMaterialsId]";
        private const string _saveMaterialEngineeringPropertiesProc = "[LormeNix].[Save_MergeMultiRefEngineeringProperties]";
        private const string _deleteOrphanedEngineeringPropertiesProc = "[LormeNix].[Del_EngineeringPropertiesOrphans]";
        private const string _getLumberTreatmentFactorsProc = "[LormeNix].[Get_LumberTreatmentFactors]";

        /// <summary>
        /// Compares ExternalMappingCode with the manufacturer id parameter and ExternalMappingId
        /// with the mapping id, and the MaterialsId is read back as a single scalar.
        /// </summary>
        private const string _getMaterialsIdFromExternalMappingIdSql = @"SELECT [MaterialsId]
         FROM [MaterialMgmt].[ExternalMaterialMapping]
         WHERE [ExternalMappingCode] = @p_manufacturerId
           AND [ExternalMappingId] = @p_externalMappingId";

        /// <summary>
        /// CheckIfMaterialExists treats only a count of exactly 1 as existing.
        /// </summary>
        private const string _checkIfMaterialExistsSql = @"SELECT COUNT(1)
         FROM [MaterialMgmt].[Materials]
         WHERE [MaterialsId] = @p_materialsId";

        public EngPropDAC(IDataContext context)
        {
            // A null context is rejected here, so every method can use _context without checking.
            _context = context ?? throw new ArgumentNullException("context");
        }

        public EngineeringPropertiesData Get(Guid materialsId, int desCode)
        {
            // A database object is built on each call from the context; nothing is kept between
            // calls.
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            EngineeringPropertiesData engProp = null;
            using (var command = DACHelper.CreateCommand(database, _getMaterialEngineeringPropertiesProc))
            {
                // set input parameters
                DACHelper.AddCommandParameter(command, "@MaterialsId", DbType.Guid, materialsId);
                // The int design code is sent through a byte-typed parameter.
                DACHelper.AddCommandParameter(command, "@DesignCode", DbType.Byte, desCode);
                // execute
                using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, command)))
                {
                    // Only the first row is mapped; further rows are ignored, and null is returned
                    // when there is none.
                    if (reader.Read())
                    {
                        engProp = ReadEngineeringProperties(reader);                        
                    }
                    // else return null
                }
            }
            return engProp;            
        }

        public IEnumerable<IEngineeringPropertiesData> GetEngineeringPropertiesData(IEnumerable<Guid> materialIds)
        {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            var result = new List<EngineeringPropertiesData>();
            using (var command = DACHelper.CreateCommand(database, _getMaterialEngineeringPropertiesDataProc))
            {
                // Added once without a value and reassigned for each id, so a single command
                // serves every material id.
                DACHelper.AddCommandParameter(command, "@MaterialsId", DbType.Guid);
                
                // Runs the procedure once per id. An empty sequence issues no query and yields an
                // empty array. Ids are not de-duplicated, so a repeated id appends its rows again.
                foreach(var materialId in materialIds)
                {
                    database.SetParameterValue(command, "@MaterialsId", materialId);
                    // set input parameters
                    using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, command)))
                    {
                        // Every row for the id is kept, so one material can contribute several
                        // entries.
                        while (reader.Read())
                        {
                            EngineeringPropertiesData engProp = ReadEngineeringProperties(reader);
                            result.Add(engProp);
                        }
                        // else will return empty collection
                    }                    
                }

            }

            // Copied to an array so the caller gets a fixed result typed as the interface
            // sequence.
            return result.ToArray();
        }

        public void Update(Guid engineeringPropertyId, int desCode, string xml, string typeName, IEnumerable<Guid> materialsIds, DesignableTypes designableTypes)
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var command = DACHelper.CreateCommand(database, _saveMaterialEngineeringPropertiesProc, false))
                {
                    // set input parameters	
                    DACHelper.AddCommandParameter(command, "@EngineeringPropertyId", DbType.Guid, engineeringPropertyId);
                    DACHelper.AddCommandParameter(command, "@DesignCode", DbType.Byte, desCode);
                    DACHelper.AddCommandParameter(command, "@EngineeringPropertyXml", DbType.Xml, xml);
                    DACHelper.AddCommandParameter(command, "@PropertyTypeName", DbType.String, typeName);

                    // The id list is sent as a table-valued parameter built by
                    // CreateDataTableForIdList. It is added as a SqlParameter directly because
                    // DbType has no structured member.
                    command.Parameters.Add(new System.Data.SqlClient.SqlParameter("@MaterialIds", DACHelper.CreateDataTableForIdList(materialsIds))
                    {
                        SqlDbType = SqlDbType.Structured,
                    });

                    // Cast to short to fit the Int16 parameter.
                    DACHelper.AddCommandParameter(command, "@DesignableTypes", DbType.Int16, (short)designableTypes);
                    // The stored check value. ReadEngineeringProperties validates rows against the
                    // same XML and id, so these two inputs must be exactly what is saved.
                    DACHelper.AddCommandParameter(command, "@PropertyCheck", DbType.Int32, DesignValuesBase.GenerateCheckSum(xml, engineeringPropertyId));
                    
                    DACHelper.ExecuteNonQuery(_context, database, command);
                }
            }
            catch (Exception ex)
            {
                // Logged, then rethrown by the bare throw with its original stack;
                // EngPropBC.Update turns it into a BrokenRule.
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public void DeleteOrphans()
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var command = DACHelper.CreateCommand(database, _deleteOrphanedEngineeringPropertiesProc, true, 0))
                {
                    DACHelper.ExecuteNonQuery(_context, database, command);
                }                
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public Guid? GetMaterialsIdFromExternalMappingId(Guid manufacturerId, string externalMappingId)
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var command = DACHelper.CreateCommand(database, _getMaterialsIdFromExternalMappingIdSql, isStoredProc: false))
                {
                    DACHelper.AddCommandParameter(command, _manufacturerIdParam, DbType.Guid, manufacturerId);
                    DACHelper.AddCommandParameter(command, _externalMappingIdParam, DbType.String, externalMappingId);
                    // 'as Guid?' yields null for anything but a boxed Guid, so a null or DBNull
                    // result gives null instead of throwing.
                    return DACHelper.ExecuteScalar(_context, database, command) as Guid?;
                }
            }
            catch(Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public bool CheckIfMaterialExists(Guid materialsId)
        {
            try
            {
                var database = DatabaseFactoryWrapper.CreateDatabase(_context);
                using (var command = DACHelper.CreateCommand(database, _checkIfMaterialExistsSql, isStoredProc: false))
                {
                    DACHelper.AddCommandParameter(command, _materialsIdParam, DbType.Guid, materialsId);
                    // 'as int?' yields null if the scalar is not a boxed int, which the next line
                    // treats as not existing.
                    var count = DACHelper.ExecuteScalar(_context, database, command) as int?;
                    // Exactly one match counts as existing; a count of 0, any higher count, or no
                    // value gives false.
                    return count.HasValue && count.Value == 1;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Instance.ProcessException(ex);
                throw;
            }
        }

        public ILumberTreatmentFactors GetLumberTreatmentFactors(int treatmentType)
        {
            var database = DatabaseFactoryWrapper.CreateDatabase(_context);
            using (var command = DACHelper.CreateCommand(database, _getLumberTreatmentFactorsProc))
            {
                // The int treatment type is sent through a byte-typed parameter.
                DACHelper.AddCommandParameter(command, "@TreatmentType", DbType.Byte, treatmentType);

                using (var reader = new TypedDataReader(DACHelper.ExecuteReader(_context, database, command)))
                {
                    // Only the first row is used, and each column is read by name. With no row,
                    // the fallback below returns 1 for all eleven factors instead of null.
                    if (reader.Read())
                    {
                        float fb = reader.GetFloat("Factor_Fb");
                        float fv = reader.GetFloat("Factor_Fv");
                        float ft = reader.GetFloat("Factor_Ft");
                        float fc = reader.GetFloat("Factor_Fc");
                        float fcp = reader.GetFloat("Factor_Fcp");
                        float e50 = reader.GetFloat("Factor_E50");
                        float e05 = reader.GetFloat("Factor_E05");
                        float emin = reader.GetFloat("Factor_Emin");
                        float ftp = reader.GetFloat("Factor_Ftp");
                        float g = reader.GetFloat("Factor_G");
                        float nail = reader.GetFloat("Factor_Nail");
                        // The int is cast to the enum without a range check, so an undefined value
                        // still produces an object. The floats are passed positionally in the
                        // constructor's order.
                        return new LumberTreatmentFactors((LumberTreatmentTypeEnum)treatmentType, fb, fv, ft, fc, fcp, e50, e05, emin, ftp, g, nail);
                    }
                    // else
                    return new LumberTreatmentFactors((LumberTreatmentTypeEnum)treatmentType, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
                }
            }
        }

        /// <summary>
        /// The caller must already have advanced the reader onto a row; this method does not call
        /// Read.
        /// </summary>
        private EngineeringPropertiesData ReadEngineeringProperties(TypedDataReader reader)
        {
            var ret = new EngineeringPropertiesData
            {
                EngineeringPropertyId = reader.GetGuid("EngineeringPropertyId"),
                MaterialId = reader.GetGuid("MaterialsId"),
                DesignCode = reader.GetEnum<DesignStandard>("DesignCode"),
                DesignValuesXml = reader.GetString("EngineeringPropertyXml"),
                DesignValuesTypeName = reader.GetString("PropertyTypeName"),
                DesignableTypes = reader.GetEnum<DesignableTypes>("DesignableTypes")
            };
           
            int propertyCheck = reader.GetInt32("PropertyCheck");
            // Runs after mapping, on the XML and id exactly as read from this row, and before the
            // object is returned to either reader.
            DesignValuesBase.ValidateCheckSum(ret.DesignValuesXml, ret.EngineeringPropertyId, propertyCheck);

            return ret;  
        }
    }
}
