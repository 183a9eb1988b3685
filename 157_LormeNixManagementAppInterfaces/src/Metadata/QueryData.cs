/*
 * Data contract for a saved query: its Guid and name, plus the SearchDataField properties and
 * QueryFilterData filters it holds.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Metadata
{
   [DataContract]
   public class QueryData
   {
      [DataMember]
      public Guid Id { get; set; }

      [DataMember]
      public string Name { get; set; }

      [DataMember]
      public SearchDataField[] QueryProperties { get; set; }

      [DataMember]
      public QueryFilterData[] QueryFilters { get; set; }
   }
}
