/*
 * Data contract for search output: a DataTable of rows, the SearchDataField list describing them,
 * and the business object metadata Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
   [DataContract]
   public class SearchDataResults
   {
      [DataMember]
      public DataTable Table { get; set; }

      [DataMember]
      public List<SearchDataField> Fields { get; set; }

      [DataMember]
      public Guid BusinessObjectMetadataId { get; set; }
   }
}
