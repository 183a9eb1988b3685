/*
 * Production pack contract holding a long id, a parent id, a reference and the ItemData array it
 * contains; GroupData.Packs uses this type.
 */
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   [DataContract]
   public class PackData
   {
      [DataMember]
      public long Id { get; set; }

      [DataMember]
      public long ParentId { get; set; }

      [DataMember]
      public string Reference { get; set; }

      [DataMember]
      public ItemData[] Items { get; set; }
   }
}
