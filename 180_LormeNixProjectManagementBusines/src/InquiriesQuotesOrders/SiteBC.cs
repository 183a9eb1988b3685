/*
 * Business component for Site root entities; apart from the parent-type lookup, all behaviour
 * comes from RootEntityBC.
 */
using System;

using LormeNix.Foundation.Core;
using LormeNix.Foundation.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rules;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Querying;
using LormeNix.ManagementApp.Interfaces;
using BUSINESS_DAC = LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.SiteDAC;
using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Site;
using PROJECT_ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project;
using LormeNix.Infrastructure.Attributes;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
    public class SiteBC
        : RootEntityBC<ENTITY>
    {
        #region Child Entities



        #endregion

        #region Custom Functions



        #endregion
        /// <summary>
        /// Returns Site itself as the parent type in a new single-element array; the argument is
        /// not read, and a fresh array is built on each call.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(ENTITY) };
        }
    }
}
