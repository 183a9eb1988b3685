/*
 * The levels at which user defined fields apply. The first eight carry a CustomEnumInfo SortIndex
 * from 0 to 7 that differs from their declaration order, and the members from Collection onward
 * carry none.
 */
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.UserDefinedFields
{
   [PersistentlySerializable]
   public enum UserDefinedFieldLevel
   {
      [CustomEnumInfo(SortIndex = 1)]
      OrderTransaction,
      [CustomEnumInfo(SortIndex = 2)]
      Structure,
      /// <summary>
      /// Project is declared third, so its numeric value is 2 while its SortIndex is 0; the two
      /// orders are not interchangeable.
      /// </summary>
      [CustomEnumInfo(SortIndex = 0)]
      Project,
      [CustomEnumInfo(SortIndex = 6)]
      InvoiceGroup,
      [CustomEnumInfo(SortIndex = 5)]
      DeliveryGroup,
      [CustomEnumInfo(SortIndex = 4)]
      ProductionGroup,
      [CustomEnumInfo(SortIndex = 3)]
      Item,
      [CustomEnumInfo(SortIndex = 7)]
      SupplierGroup,
      // The levels the user defined field screens (part 135) name; appended.
      Collection,
      CompanyProfile,
      Invoice,
      Job,
      Order,
      Quote,
      SalesOrder,
      Wip,
      InquiryQuoteOrder,
      StructureDeliveryGroup,
      StructureProductionGroup,
      Transaction
   }
}
