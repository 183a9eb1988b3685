/*
 * Non-entity business logic that lists flattened tracking point configurations as Guid and string
 * pairs read through FlattenedTrackingPointDAC. The DAC is built from the DataContext in the
 * constructor and rebuilt whenever DataContext is set, so queries run on the context most recently
 * assigned.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.DataAccess.FilterConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.FilterConfiguration
{
    [NonEntityBC]
    public class FlattenedTrackingPointBC : BaseNonEntityBC
    {
        #region CustomFunction
        public enum CustomFunction
        {
            GetFlattenedTrackingPointConfigurations,
        }
        #endregion
        FlattenedTrackingPointDAC _dac;
        #region Constructor

        public FlattenedTrackingPointBC()
        {
            ResetDAC();
        }
        #endregion //Constructor.
        #region Instance
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            object result = null;

            // Any enum that is not this class's CustomFunction, and any unlisted value of it,
            // falls through without an error and returns null. The parameters are never read.
            if (customFunction is CustomFunction)
            {
                switch ((CustomFunction)customFunction)
                {
                    case CustomFunction.GetFlattenedTrackingPointConfigurations:
                        result = this.GetFlattenedTrackingPointConfigurationIds();
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        public override IDataContext DataContext
        {
            get
            {
                return base.DataContext;
            }
            // The base context is assigned before ResetDAC, so the new DAC is created with the new
            // value and not the old one.
            set
            {
                base.DataContext = value;
                ResetDAC();
            }
        }

        IEnumerable<KeyValuePair<Guid, string>> GetFlattenedTrackingPointConfigurationIds()
        {
            return _dac.GetFlattenedTrackingPointConfigurationIds();
        }

        /// <summary>
        /// Reset the DAC
        /// </summary>
        void ResetDAC()
        {
            _dac = new FlattenedTrackingPointDAC(this.DataContext);
        }
        #endregion
    }
}
