using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using System;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Provides business logic behavior for <see cref="CuttingScheme" /> entities.
    /// </summary>
    public class CuttingSchemeBC : ChildEntityBC<CuttingScheme>, IAssociatesProviderBC
    {
        /// <summary>
        /// Custom functions specific to <see cref="CuttingSchemeBC" />.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Checks whether the Custing Scheme is assigned.
            /// </summary>
            IsCuttingSchemeAssigned
        }

        /// <summary>
        /// Key referring to the warning issued when trying to delete a Cutting Scheme which is associated with at least one entity.
        /// </summary>
        private const string IsAssignedErrorKey = "CuttingScheme_IsAssignedError";

        #region BusinessLogic Function Implementation

        /// <summary>
        /// This method executes the custom business logic identified by
        /// the given identifier.
        /// </summary>
        /// <param name="customFunction">
        /// A reference to an enumeration whose value uniquely identifies
        /// the business logic to execute.
        /// </param>
        /// <param name="parameters">
        /// An array containing parameters to be used by the custom business
        /// logic. If the logic does not require any parameters this cannot
        /// be null. Instead it should reference a zero-size array.
        /// </param>
        /// <returns>
        /// A reference to an object containing information returned
        /// by the custom business logic or null if no value is returned.
        /// </returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// This method executes the custom business logic identified by the given identifier.
        /// </summary>
        /// <param name="customFunction">A reference to an enumeration whose value uniquely identifies the business logic to execute.</param>
        /// <param name="parameters">An array containing parameters to be used by the custom business logic. If the logic does not
        /// require any parameters this cannot be null. Instead it should reference a zero-size array.</param>
        /// <returns>A reference to an object containing information returned by the custom business logic or null if no value
        /// is returned.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;

            if (customFunction == CustomFunction.IsCuttingSchemeAssigned)
            {
                VerifyParameters<Guid>(customFunction, parameters);

                returnValue = IsCuttingSchemeAssigned((Guid)parameters[0]);
            }
            else
            {
                VerifyNotImplementedFunction(customFunction);
            }

            return returnValue;
        }

        #endregion BusinessLogic Function Implementation

        #region DAC-Related Logic

        /// <summary>
        /// Checks whether the Custing Scheme is assigned.
        /// </summary>
        /// <param name="cuttingSchemeId">The id of the Cutting Scheme.</param>
        /// <returns>True if cutting scheme is assigned.</returns>
        private BrokenRule IsCuttingSchemeAssigned(Guid cuttingSchemeId)
        {
            // An empty Guid is treated as unassigned without asking the database.
            if (cuttingSchemeId != Guid.Empty)
            {
                if (((CuttingSchemeDAC)DAC).IsCuttingSchemeAssigned(cuttingSchemeId))
                {
                    // A broken rule, not a bool, is returned; null means the scheme is not
                    // assigned.
                    return new BrokenRule(IsAssignedErrorKey, null, null);
                }
            }

            return null;
        }

        #endregion DAC-Related Logic

        #region IAssociatesProviderBC implementation

        /// <summary>
        /// Get all the types which are the holders of the child entity type identified by this BC
        /// </summary>
        /// <param name="masterContainerType">Master container for which the owner types have to be searched for.</param>
        /// <returns>List of master container type</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // Cutting schemes are held only by Facility, whatever the master container.
            return new Type[] { typeof(Facility) };
        }

        /// <summary>
        /// Get the list of properties of the Associate depending on the type of the owner
        /// </summary>
        /// <returns>list of properties of required associate</returns>
        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
        {
            // Projects and structures get cutting scheme names for production groups; every other
            // owner gets ids and names.
            if (ownerType == typeof(Project) || ownerType == typeof(Structure))
            {
                return ((CuttingSchemeDAC)DAC).GetCuttingSchemeNamesForProductionGroups(dataReader);
            }
            else
            {
                return ((CuttingSchemeDAC)DAC).GetCuttingSchemesIdsAndNames(dataReader);
            }
        }

        #endregion
    }
}
