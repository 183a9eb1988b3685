/*
 * Serves composite item configurations as a non-entity business component:
 * ExecuteNonEntityBCMethod checks the enum, then dispatches to Insert or GetByItemsId, and both
 * pass straight to a CompositeItemConfigurationDAC. The DAC is held in one field. The constructor
 * builds it from whatever DataContext is present at that moment, and each new DataContext
 * assignment replaces it. Insert reports failures as broken rules instead of throwing.
 */
namespace LormeNix.ProjectManagement.BusinessLogic.ProductItemStructures
{
    using System;
    using System.Collections.Generic;

    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
    using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;

    [NonEntityBC]
    public class CompositeItemConfigurationBC : BaseNonEntityBC
    {
        #region Private method

        /// <summary>
        /// Reset the DAC.
        /// </summary>
        private void ResetDAC()
        {
            // Drops the previous DAC and binds a new one to the current DataContext, so later
            // Insert and GetByItemsId calls run against that context.
            _dac = new CompositeItemConfigurationDAC(DataContext);
        }

        #endregion

        #region CUstom function

        public enum CustomFunction
        {
            Insert,
            GetByItemsId
        }

        #endregion

        #region Constructor

        public CompositeItemConfigurationBC()
        {
            this.ResetDAC();
        }

        #endregion

        #region Properties

        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                // Must come after the base assignment, because ResetDAC reads DataContext; in the
                // reverse order the new DAC would still use the old context.
                this.ResetDAC();
            }
        }

        #endregion

        private CompositeItemConfigurationDAC _dac;

        #region Public methods

        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects an enum of any other type before the cast below, which would otherwise
            // reinterpret its numeric value.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);

            var cf = (CustomFunction)customFunction;

            object returnObject = null;

            switch (cf)
            {
                case CustomFunction.Insert:

                    // Insert takes one configuration collection in parameters[0] and returns
                    // the broken rules from Insert.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, CompositeItemConfiguration>(cf, parameters);
                    returnObject = this.Insert((IEnumerable<CompositeItemConfiguration>)parameters[0]);
                    break;

                case CustomFunction.GetByItemsId:

                    // Expects a single long item database id in parameters[0] and returns the
                    // configurations the DAC finds for it.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, long>(cf, parameters);
                    returnObject = this.GetByItemsId((long)parameters[0]);
                    break;

                default:

                    // Reached by any value outside the two named members, such as a cast integer;
                    // returnObject is left null.
                    ParameterVerifier.VerifyNotImplementedFunction(cf, this);
                    break;
            }

            return returnObject;
        }

        /// <summary>
        /// Called directly by CompositeItemBC.AfterDatabaseInsert. The sequence it passes is a lazy
        /// query, so its ItemsDbId assignments run only while the DAC enumerates it. An exception
        /// becomes one broken rule from HandleException, and an empty list means success.
        /// </summary>
        internal List<BrokenRule> Insert(IEnumerable<CompositeItemConfiguration> compositeItemConfigurations)
        {
            var brokenRules = new List<BrokenRule>();
            try
            {
                _dac.Insert(compositeItemConfigurations);
            }
            catch (Exception ex)
            {
                brokenRules.Add(this.HandleException(ex));
            }
            return brokenRules;
        }

        private IEnumerable<CompositeItemConfiguration> GetByItemsId(long itemsDbId)
        {
            return _dac.GetCompositeConfigurationsByItemsId(itemsDbId);
        }

        #endregion
    }
}
