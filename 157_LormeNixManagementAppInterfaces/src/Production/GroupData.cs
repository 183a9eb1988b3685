/*
 * Data contract for a production group, extending JobData so the base id, reference and parent
 * members serialize with it. It adds group and export types, job and customer text, prices,
 * facility Guids, site and delivery details, delivery and invoice dates, custom fields, and arrays
 * of packs and calendars.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.ManagementApp.Interfaces.Production
{
   /// <summary>
   /// DataContractSerializer needs every base class to be a data contract too, and JobData is one;
   /// its members are written before these.
   /// </summary>
   [DataContract]
   public class GroupData : JobData
   {
      [DataMember]
      public GroupType Type { get; set; }

      [DataMember]
      public ExportDataType ExportDataType { get; set; }

      [DataMember]
      public string JobNumber { get; set; }

      [DataMember]
      public string JobStatus { get; set; }

      [DataMember]
      public string JobCategory { get; set; }

      [DataMember]
      public string CustomerName { get; set; }

      [DataMember]
      public string CustomerContactName { get; set; }

      [DataMember]
      public string CustomerNumber { get; set; }

      [DataMember]
      public string CustomerAccountingId { get; set; }

      [DataMember]
      public string ThirdPartyReference { get; set; }

      [DataMember]
      public string SalesPerson { get; set; }

      [DataMember]
      public string JobCostScheme { get; set; }

      /// <summary>
      /// These are independent decimals: nothing here derives TotalPrice from the parent prices, so
      /// each must be set by the caller.
      /// </summary>
      [DataMember]
      public decimal BalanceSheetTotalPrice { get; set; }

      [DataMember]
      public decimal ParentTotalPrice { get; set; }

      [DataMember]
      public decimal ParentServicePrice { get; set; }

      [DataMember]
      public decimal ParentDeliveryCost { get; set; }

      [DataMember]
      public decimal TotalPrice { get; set; }

      /// <summary>
      /// FacilityId and StructureManufacturingFacilityId are separate Guids, and each is Guid.Empty
      /// if unset.
      /// </summary>
      [DataMember]
      public Guid FacilityId { get; set; }

      [DataMember]
      public Guid StructureManufacturingFacilityId { get; set; }

      [DataMember]
      public string ModelName { get; set; }

      [DataMember]
      public string PurchaseOrder { get; set; }

      [DataMember]
      public string SiteName { get; set; }

      [DataMember]
      public string SubdivisionName { get; set; }

      [DataMember]
      public string LotNumber { get; set; }

      [DataMember]
      public string DeliveryArea { get; set; }

      [DataMember]
      public string DeliveryAddress { get; set; }

      [DataMember]
      public string DeliveryNotes { get; set; }

      [DataMember]
      public string CuttingSchemeName { get; set; }

      [DataMember]
      public string AssemblyWorkStationName { get; set; }

      /// <summary>
      /// Nullable dates, where null means no date was given, which is distinct from
      /// DateTime.MinValue.
      /// </summary>
      [DataMember]
      public DateTime? RequestedDeliveryDate { get; set; }

      [DataMember]
      public DateTime? RequiredDeliveryDate { get; set; }

      [DataMember]
      public DateTime? ScheduledDeliveryDate { get; set; }

      [DataMember]
      public DateTime? InvoicedDate { get; set; }

      [DataMember]
      public string CustomField1 { get; set; }

      [DataMember]
      public string CustomField2 { get; set; }

      /// <summary>
      /// Packs hold Production PackData, whose Items are in turn ItemData.
      /// </summary>
      [DataMember]
      public PackData[] Packs { get; set; }

      [DataMember]
      public CalendarData[] Calendars { get; set; }
   }
}
