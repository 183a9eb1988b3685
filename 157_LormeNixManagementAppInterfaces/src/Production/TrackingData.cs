/*
 * Data contract for one tracking entry tied to a parent by long id and GroupType, with a
 * completion flag and an optional date, selection text or free text.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   [DataContract]
   public class TrackingData
   {
      [DataMember]
      public Guid Id { get; set; }

      [DataMember]
      public long ParentId { get; set; }

      [DataMember]
      public GroupType ParentType { get; set; }

      [DataMember]
      public bool IsComplete { get; set; }

      [DataMember]
      public DateTime? DateSetting { get; set; }

      [DataMember]
      public string SelectionText { get; set; }

      [DataMember]
      public string TextEntry { get; set; }
   }
}
