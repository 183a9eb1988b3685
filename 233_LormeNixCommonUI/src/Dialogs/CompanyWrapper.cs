/*
 * Data holder for one company row in the company contacts dialog, with its contacts attached as a
 * list. ConfigurationBlock holds an organization name, or null when the company is not assigned.
 */
using System.Collections.Generic;

namespace LormeNix.Common.UI.Dialogs
{
   public class CompanyWrapper
   {
      public CompanyWrapper()
      {
      }

      public string ConfigurationBlock { get; set; }
      public string CompanyName { get; set; }
      public string AlternateName { get; set; }
      public string CompanyId { get; set; }
      public string AccountingSystemId { get; set; }
      public string SalesPerson { get; set; }
      public string Notes { get; set; }
      public List<ContactWrapper> Contacts { get; set; }
   }
}
