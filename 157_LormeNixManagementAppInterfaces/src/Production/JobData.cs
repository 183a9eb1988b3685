/*
 * Base data contract for jobs and groups: a long Id and Reference for the record, plus ParentId,
 * ParentReference and ParentName for its parent.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   [DataContract]
   public class JobData
   {
      [DataMember]
      public long Id { get; set; }


      [DataMember]
      public string Reference { get; set; }

      [DataMember]
      public long ParentId { get; set; }

      [DataMember]
      public string ParentReference { get; set; }

      [DataMember]
      public string ParentName { get; set; }
   }
}
