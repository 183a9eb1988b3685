/*
 * Exposes sales-person queries through a custom-function dispatch. The Enum overload of
 * ExecuteCustomFunction checks the value against this class's CustomFunction type, casts it, and
 * hands it to the typed overload. The typed overload checks the parameter array and forwards to a
 * private or internal method. Those methods, and the associate reader, cast this.DAC to
 * SalesPersonDAC, so a DAC of any other type throws InvalidCastException. The associates-provider
 * members report SalesDeliveryArea as the parent type and return the DAC's result for a reader
 * row.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using Infrastructure = LormeNix.Infrastructure.Resources;
using Error = LormeNix.Foundation.Core.ErrorManager;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    /// <summary>
    /// BusinessComponent class for Sales Person
    /// </summary>
    public class SalesPersonBC : ChildEntityBC<SalesPerson>, IAssociatesProviderBC
    {       
        #region Constants

        /// <summary>
        /// Each member selects one case in the typed ExecuteCustomFunction, and its explicit number
        /// (0 or 1) stays fixed even if the members are reordered.
        /// </summary>
        public enum CustomFunction : int
        {
            GetSalesDeliveryAreaIdsByEmployeeId=0,
            GetSalesPersonDetails=1
        }

        #endregion Constants

        #region BcOverrides

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The generic check runs before the cast on the next line, so the value is checked
            // against this class's CustomFunction type first.
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object methodResult = null;
            switch (customFunction)
            {
                case CustomFunction.GetSalesDeliveryAreaIdsByEmployeeId:
                    // Expects exactly one argument, a Guid employee id at index 0.
                    VerifyParameters<Guid>(customFunction, parameters);
                    methodResult = GetSalesDeliveryAreaIdsByEmployeeId((Guid)parameters[0]);
                    break;
                case CustomFunction.GetSalesPersonDetails:
                    // Expects a Guid facility id and a nullable Guid sales delivery area id, so
                    // parameters[1] may be null.
                    this.VerifyParameters<Guid, Guid?>(customFunction, parameters);
                    methodResult = GetSalesPersonDetails((Guid)parameters[0], (Guid?)parameters[1]);
                    break;
                default:
                    // A value with no case is passed to VerifyNotImplementedFunction; if that
                    // returns, methodResult stays null.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return methodResult;
        }
        private IEnumerable<IdValuePair> GetSalesPersonDetails(Guid facilityId, Guid? salesDeliveryAreaId)
        {
            // salesDeliveryAreaId goes to the DAC unchanged, null included.
            return ((SalesPersonDAC)this.DAC).GetSalesPersonDetails(facilityId, salesDeliveryAreaId);
        }
        #endregion
        
        /// <summary>
        /// Gets the Sales Delivery AreaIds
        /// </summary>
        /// <returns>List of Sales Delivery Area ids</returns>
        internal List<Guid> GetSalesDeliveryAreaIdsByEmployeeId(Guid employeeId)
        {
            // Reached through custom function 0, and also callable directly from within the
            // assembly.
            return ((SalesPersonDAC)this.DAC).GetSalesDeliveryAreaIDsByEmployeeID(employeeId);
        }

        #region IAssociatesProviderBC Members

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The argument is ignored: the result is always a one-element array holding
            // SalesDeliveryArea.
            return new[] { typeof(SalesDeliveryArea) };
        }

        public object GetPropertiesOfAssociate(LormeNix.Infrastructure.DAC.TypedDataReader dataReader, Type ownerType)
        {
            // Hands the reader to the DAC as it is, and ownerType is not used.
            return ((SalesPersonDAC)this.DAC).GetEmployeeIdAndName(dataReader);            
        }

        #endregion IAssociatesProviderBC Members
    }
}
