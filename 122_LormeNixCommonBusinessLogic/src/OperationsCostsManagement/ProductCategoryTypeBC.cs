using System;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.DataAccess.OperationsCostsManagement;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.OperationsCostsManagement
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, ProductCategoryType
    /// </summary>
    public class ProductCategoryTypeBC : ChildEntityBC<ProductCategoryType>
    {
        #region ICommonBC overrides
        /// <summary>
        /// Execute one custom function.
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // This rejects enum values from other BCs before casting to this class's
            // CustomFunction.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Execute one custom function.
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;
            switch (customFunction)
            {
                // This updates every ProductCategoryType in a single DAC call, takes no
                // parameters, and returns null.
                case CustomFunction.UpdateAllProductCategoryTypesToPercentageMarkup:
                    ((ProductCategoryTypeDAC)DAC).UpdateAllProductCategoryTypesToPercentageMarkup();
                    break;
                default:
                    // Unknown values go to the base class handler. If it does not throw, the
                    // result is null.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Get parent types for children of master container.
        /// </summary>
        /// <param name="masterContainerType">Master container type.</param>
        /// <returns>Parent type array.</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // Children of a master container use the container type itself as their parent type,
            // whatever type is passed in.
            return new Type[] { masterContainerType };
        }
        #endregion

        #region Nested Class
        /// <summary>
        /// Enumeration for defining the custom functions
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Update all the ProductCategoryType entries to percentage markup.
            /// </summary>
            UpdateAllProductCategoryTypesToPercentageMarkup
        }
        #endregion
    }
}
