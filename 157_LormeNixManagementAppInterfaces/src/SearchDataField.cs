/*
 * Data contract describing one searchable field: its Guid, the business object metadata it belongs
 * to, its name and description, display flags, type text and display type, dynamic and group
 * names, foreign metadata Guids, and lookup and security flags.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces
{
   [DataContract]
   public class SearchDataField
   {
      [DataMember]
      public Guid Id { get; set; }

      [DataMember]
      public Guid BusinessObjectMetadataId { get; set; }

      [DataMember]
      public string FieldName { get; set; }

      [DataMember]
      public string Description { get; set; }

      [DataMember]
      public bool IsEditable { get; set; }

      [DataMember]
      public bool IsSummaryField { get; set; }

      [DataMember]
      public bool IsGroupBy { get; set; }

      [DataMember]
      public bool IsQuickFilter { get; set; }

      [DataMember]
      public bool IsHidden { get; set; }

      /// <summary>
      /// Type is held as free text, separate from the DisplayType enum below.
      /// </summary>
      [DataMember]
      public string Type { get; set; }

      [DataMember]
      public SearchDataFieldDisplayType DisplayType { get; set; }

      [DataMember]
      public string DynamicId { get; set; }

      [DataMember]
      public string DynamicName { get; set; }

      [DataMember]
      public string GroupName { get; set; }

      [DataMember]
      public string SubGroupName { get; set; }

      /// <summary>
      /// Foreign metadata ids are plain Guids, so an unset value reads as Guid.Empty, not null.
      /// </summary>
      [DataMember]
      public Guid ForeignObjectMetadataId { get; set; }

      [DataMember]
      public Guid ForeignPropertyMetadataId { get; set; }

      [DataMember]
      public bool HasLookupValues { get; set; }

      [DataMember]
      public bool IsSecured { get; set; }
   }
}
