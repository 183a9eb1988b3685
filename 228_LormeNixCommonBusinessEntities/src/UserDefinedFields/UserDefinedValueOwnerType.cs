/*
 * The kinds of owner a user defined value can have, numbered by declaration order from
 * OrderTransaction at 0 to RetailerGroup at 13.
 */
namespace LormeNix.Common.BusinessEntities.UserDefinedFields
{
   public enum UserDefinedValueOwnerType
   {
      OrderTransaction,
      Structure,
      ProjectDeliveryGroup,
      StructureDeliveryGroup,
      BandingPack,
      ProjectProductionGroup,
      StructureProductionGroup,
      Item,
      InvoiceGroup,
      Project,
      TransactionService,
      SupplierGroup,
      InquiryQuoteOrder,
      RetailerGroup
   }
}
