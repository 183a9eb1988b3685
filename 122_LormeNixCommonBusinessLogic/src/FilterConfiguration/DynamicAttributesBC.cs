/*
 * Exposes one non-entity operation, GetDynamicData, through the generic ExecuteNonEntityBCMethod
 * dispatcher. The dispatcher verifies the enum type and a single string parameter, then hands the
 * value to a DynamicAttributesDAC. The DAC is built from the current DataContext at construction
 * and rebuilt whenever DataContext is assigned, so queries use the most recently set context.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.DataAccess.FilterConfiguration;
using LormeNix.Infrastructure.BC;
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    [NonEntityBC]
    public class DynamicAttributesBC : BaseNonEntityBC
    {
        #region Constants and Enums

        public enum CustomFunction
        {
            GetDynamicData
        }

        #endregion

        #region Private Member

        private DynamicAttributesDAC _dac;

        #endregion

        #region Public Methods

        public DynamicAttributesBC()
        {
            ResetDAC();
        }

        #endregion

        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                // ResetDAC reads DataContext, so it must run after base.DataContext is set or the
                // new DAC would get the old context.
                ResetDAC();
            }
        }

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction function = (CustomFunction)customFunction;
            object returnValue = null;

            if (function == CustomFunction.GetDynamicData)
            {
                ParameterVerifier.VerifyParametersEnum<CustomFunction, string>(function, parameters);
                returnValue = GetDynamicData(parameters[0].ToString());
            }
            
            // Stays null if the function is not GetDynamicData.
            return returnValue;
        }

        private List<DynamicData> GetDynamicData(String dynamicObjectsEnumValues)
        {
            return (_dac.GetDynamicData(dynamicObjectsEnumValues));
        }

        private void ResetDAC()
        {
            _dac = new DynamicAttributesDAC(DataContext);
        }
    }
}
