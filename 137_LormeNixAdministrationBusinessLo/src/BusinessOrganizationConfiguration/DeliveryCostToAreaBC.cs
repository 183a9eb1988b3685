using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.BC;
using System;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Provides business logic behavior for <see cref="DeliveryCostToArea" /> entities.
    /// </summary>
    public class DeliveryCostToAreaBC : ChildEntityBC<DeliveryCostToArea>
    {
        #region Public Methods

        /// <summary>
        /// Get all the types which are the holders of the child entity type identified by this BC
        /// </summary>
        /// <param name="masterContainerType">Master container for which the owner types have to be searched for.</param>
        /// <returns>List of master container type</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // Delivery costs to areas are held only by Facility, whatever master container type is
            // given.
            return new Type[] { typeof(Facility) };
        }

        #endregion Public Methods
    }
}
