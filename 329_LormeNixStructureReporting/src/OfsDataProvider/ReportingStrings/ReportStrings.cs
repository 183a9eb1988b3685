/*
 * Exposes report strings keyed by ID: GetStrings gives the factory an aliased set under a resource
 * name, and static Text hands each lookup to Strings.Text.
 */
using System.Resources;

using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings
{
   public partial class ReportStrings : StringFactory
   {
      public ReportStrings()
      {
      }

      public override AliasedStrings GetStrings()
      {
         // Both ID arrays are passed empty.
         return new AliasedStrings<ID>(new ID[] { }, new ID[] { }, "LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingStrings");
      }

      public static string Text(ID stringID)
      {
         return Strings.Text(stringID);
      }
   }
}
