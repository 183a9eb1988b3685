/*
 * Data contract for one query filter row, with every field held as a string except UseQuickFilter:
 * source, property and level, value, criterion, operand, and open and close parenthesis text. No
 * value is checked here.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Metadata
{
   [DataContract]
   public class QueryFilterData
   {
      [DataMember]
      public string InformationSource { get; set; }

      [DataMember]
      public string PropertyName { get; set; }

      [DataMember]
      public string PropertyLevel { get; set; }

      [DataMember]
      public string Value { get; set; }

      [DataMember]
      public string OpenParenthesis { get; set; }

      [DataMember]
      public string Criterion { get; set; }

      [DataMember]
      public string CloseParenthesis { get; set; }

      [DataMember]
      public string Operand { get; set; }

      [DataMember]
      public bool UseQuickFilter { get; set; }
   }
}
