/*
 * Properties of one order transaction: the payment terms and sales area ids are nullable, and the
 * sales person id is not.
 */
using System;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
    public interface IOrderTransactionPropertyContainer
    {
        Guid OrderTransactionId { get; }
        Guid? PaymentTermsId { get; set; }
        Guid? SalesAreaId { get; set; }
        Guid SalesPersonId { get; set; }
    }
}
