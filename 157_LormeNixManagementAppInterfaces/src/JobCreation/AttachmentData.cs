/*
 * Data contract carrying one file: the owner's type and database id, the file name, and the raw
 * bytes held in memory.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.JobCreation
{
   [DataContract]
   public class AttachmentData
   {
      [DataMember]
      public AttachmentOwnerType OwnerType { get; set; }

      [DataMember]
      public long OwnerDbId { get; set; }

      [DataMember]
      public string FileName { get; set; }

      [DataMember]
      public byte[] Content { get; set; }
   }
}
