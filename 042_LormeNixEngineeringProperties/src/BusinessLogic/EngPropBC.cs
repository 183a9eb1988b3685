/*
 * Exposes engineering-property data operations through one enum-dispatched entry point. A caller
 * passes a CustomFunction value and a loose object array. ExecuteNonEntityBCMethod checks the
 * array's count and types for that function, casts the items and calls a private method that
 * forwards to an EngPropDAC. The DAC is rebuilt from the current DataContext at construction and
 * whenever a new context is assigned, so every call runs against the most recently set context.
 * Update turns a failure into a returned BrokenRule list, while every other operation lets
 * exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.DataAccess;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringProperties.BusinessLogic
{
    [NonEntityBCAttribute]
    public sealed class EngPropBC : BaseNonEntityBC
    {
        /// <summary>
        /// Only ResetDAC assigns this field, and always from the current DataContext.
        /// </summary>
        EngPropDAC _dac;

        #region Constructors
        
        public EngPropBC() 
        {
            // EngPropDAC throws ArgumentNullException on a null context, so the base DataContext
            // must already be non-null when the constructor runs.
            ResetDAC();
        }

        #endregion

        /// <summary>
        /// Each member selects one case in ExecuteNonEntityBCMethod, and the parameter types
        /// verified there are the ordered contract a caller must match.
        /// </summary>
        public enum CustomFunction
        {
            GetEngProp,
            GetEngineeringPropertiesData,
            UpdateEngProp,
            DeleteOrphans,
            GetMaterialsIdFromExternalMappingId,
            CheckIfMaterialExists,
            GetLumberTreatmentFactors
        }

        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                // Without the reset the DAC would keep querying through the previous context,
                // since it captures its context when created.
                ResetDAC();
            }
        }

        /// <summary>
        /// Executes a custom method of the non entity business component.
        /// </summary>
        /// <param name="customFunction">A 
        /// <see cref="Enum">Enum</see>
        /// of a custom method of the non entity business component that should be executed.
        /// </param>
        /// <param name="parameters">A value-parameter list of type
        /// <see cref="Object">Object</see>
        /// containing the parameters for the custom function that should be executed.
        /// </param>
        /// <returns>An 
        /// <see cref="Object">Object</see>
        /// containing the result for the executed custom function.
        /// <returns>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects an enum of any other type before the cast below, so the switch only sees
            // CustomFunction values.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction function = (CustomFunction)customFunction;
            object result = null;
            switch (function)
            {
                case CustomFunction.GetEngProp:
                    // Expects exactly a Guid material id followed by an int design code, e.g.
                    // (materialId, 2); the result is null when the procedure returns no row.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, int>(function, parameters);
                    result = Get((Guid)parameters[0], (int)parameters[1]);
                    break;
                case CustomFunction.GetEngineeringPropertiesData:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<Guid>>(function, parameters);
                    result = GetEngineeringPropertiesData((IEnumerable<Guid>)parameters[0]);
                    break;
                case CustomFunction.UpdateEngProp:
                    // Six parameters in exactly this order, and the boxed values must match these
                    // types, since the casts on the next line would otherwise fail.
                    ParameterVerifier.VerifyParametersEnum(function, parameters, 
                                                        typeof(Guid), typeof(int), typeof(string), typeof(string), typeof(IEnumerable<Guid>), typeof(DesignableTypes));
                    result = Update((Guid)parameters[0], (int)parameters[1], (string)parameters[2], (string)parameters[3], (IEnumerable<Guid>)parameters[4], (DesignableTypes)parameters[5]);
                    break;
                case CustomFunction.DeleteOrphans:
                    ParameterVerifier.VerifyNoParameters(function, parameters);
                    // This function yields no value, so the caller receives null.
                    DeleteOrphans();
                    break;
                case CustomFunction.GetMaterialsIdFromExternalMappingId:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid, string>(function, parameters);
                    // Returns null when no mapping row matches.
                    result = GetMaterialsIdFromExternalMappingId((Guid)parameters[0], (string)parameters[1]);
                    break;
                case CustomFunction.CheckIfMaterialExists:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(function, parameters);
                    result = CheckIfMaterialExists((Guid)parameters[0]);
                    break;
                case CustomFunction.GetLumberTreatmentFactors:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, int>(function, parameters);
                    // Never null: the DAC falls back to factors of 1 when no row exists for the
                    // treatment type.
                    result = GetLumberTreatmentFactors((int)parameters[0]);
                    break;
                default:
                    // Reached only by a CustomFunction value that has no case above.
                    ParameterVerifier.VerifyNotImplementedFunction(function, this);
                    break;
            }
            return result;
                               
        }

        private EngineeringPropertiesData Get(Guid materialsId, int desCode)
        {
            return _dac.Get(materialsId, desCode);
        }

        /// <summary>
        /// Any exception from the DAC becomes a single BrokenRule via HandleException instead of
        /// propagating, so callers must inspect the list; an empty list means the save ran without
        /// throwing.
        /// </summary>
        private IList<BrokenRule> Update(Guid engineeringPropertyId, int desCode, string xml, string typeName, IEnumerable<Guid> materialsIds, DesignableTypes designableTypes)
        {
            var retvalue = new List<BrokenRule>();            
            try
            {
                _dac.Update(engineeringPropertyId, desCode, xml, typeName, materialsIds, designableTypes);
            }
            catch(Exception ex)
            {
                retvalue.Add(HandleException(ex));
            }
            return retvalue;
        }     

        private void DeleteOrphans()
        {
            _dac.DeleteOrphans();            
        }
    
        private void ResetDAC()
        {
            _dac = new EngPropDAC(this.DataContext);
        }        

        private Guid? GetMaterialsIdFromExternalMappingId(Guid manufacturerId, string externalMappingId)
        {
            return _dac.GetMaterialsIdFromExternalMappingId(manufacturerId, externalMappingId);
        }

        private bool CheckIfMaterialExists(Guid manufacturerId)
        {
            return _dac.CheckIfMaterialExists(manufacturerId);
        }

        private IEnumerable<IEngineeringPropertiesData> GetEngineeringPropertiesData(IEnumerable<Guid> materialIds)
        {
            return _dac.GetEngineeringPropertiesData(materialIds);
        }

        private ILumberTreatmentFactors GetLumberTreatmentFactors(int treatmemtType)
        {
            return _dac.GetLumberTreatmentFactors(treatmemtType);
        }        
    }
}
