/*
 * Business component for TractQuote root entities that declares no members, so all of its
 * behaviour comes from RootEntityBC<TractQuote>.
 */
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
using BUSINESS_DAC = LormeNix.ProjectManagement.DataAccess.InquiriesQuotesOrders.TractQuoteDAC;
using ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.TractQuote;
using PROJECT_ENTITY = LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.Project;
using LormeNix.Infrastructure.Attributes;

namespace LormeNix.ProjectManagement.BusinessLogic.InquiriesQuotesOrders
{
    /// <summary>
    /// Unlike most components here, it does not override
    /// GetParentTypesForChildrenOfMasterContainer, so the base class answer applies.
    /// </summary>
    public class TractQuoteBC
        : RootEntityBC<ENTITY>
    {
        #region Child Entities



        #endregion

        #region Custom Functions


        #endregion
    }
}
