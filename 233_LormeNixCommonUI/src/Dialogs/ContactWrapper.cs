/*
 * Data holder for one contact of a company in the company contacts dialog, filled from a contacts
 * query row.
 */
namespace LormeNix.Common.UI.Dialogs
{
   public class ContactWrapper
   {
      public ContactWrapper()
      {
      }

      public string Name { get; set; }
      public string JobTitle { get; set; }
      public string EmailAddress { get; set; }
      public string PhoneNumber { get; set; }
      public string Notes { get; set; }
      public bool IsMainContact { get; set; }
   }
}
