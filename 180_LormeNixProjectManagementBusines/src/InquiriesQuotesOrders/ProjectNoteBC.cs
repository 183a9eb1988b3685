/*
 * Business component for ProjectNote root entities, adding only the parent-type lookup to
 * RootEntityBC.
 */
using System;

using LormeNix.Infrastructure.BC;

using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.ProjectNote;
using TRANSACTION_ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.OrderTransaction;
using PROJECTNOTE_ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.ProjectNote;
using STRUCTURE_ENTITY = LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
    public class ProjectNoteBC
        : RootEntityBC<ENTITY>
    {
        #region Child Entities



        #endregion

        #region Custom Functions
        #endregion

        /// <summary>
        /// Two parent types, OrderTransaction then Structure, are returned for every master
        /// container; masterContainerType is not read.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(TRANSACTION_ENTITY), typeof(STRUCTURE_ENTITY) };

        }
    }
}
