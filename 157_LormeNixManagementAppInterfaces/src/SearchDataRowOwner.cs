/*
 * Data contract identifying the owner of a search result row by Guid, database id and business
 * object metadata Guid.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
   [DataContract]
   public class SearchDataRowOwner
   {
      [DataMember]
      public Guid OwnerId { get; set; }

      [DataMember]
      public long OwnerDbId { get; set; }

      [DataMember]
      public Guid BusinessObjectMetadataId { get; set; }
   }
}
