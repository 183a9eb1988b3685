/*
 * Defines the object graph that XmlSerializer reads and writes for a project import/export
 * document. ImportExportDetails is the root: it holds program name and version attributes, an
 * array of structures, an array of groups and the order transaction info. Groups hold group items,
 * banding packs (which hold group items of their own), tracking points and audit records. The
 * aggregate, ancillary, component and composite item classes each carry float quantities, cost
 * category names, pricing details and audit records. No class shares state or needs a call order,
 * and only the two DateTime setters change what they are given.
 */
using System;
using System.Xml.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport
{
   /// <summary>
   /// Transaction data attached once to the root through ImportExportDetails.OrderTransactionInfo.
   /// No property here overrides its XML mapping except UserDefinedValues, so each one is written
   /// as a child element named after the property. A null string or a null SiteAddress is left out
   /// of the output rather than written empty, and reads back as null.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportOrderTransactionInfo
   {
      string _categoryName;
      string _customerName;
      /// <summary>
      /// Written as a nested element whose seven strings become child elements of their own, and
      /// read back into a new ImportExportSiteAddress when present.
      /// </summary>
      ImportExportSiteAddress _siteAddress;

      public string CategoryName
      {
         get { return _categoryName; }
         set { _categoryName = value; }
      }

      public string CustomerName
      {
         get { return _customerName; }
         set { _customerName = value; }
      }

      public ImportExportSiteAddress SiteAddress
      {
         get { return _siteAddress; }
         set { _siteAddress = value; }
      }
      /// <summary>
      /// The item's user-defined values (its configured fields).
      /// </summary>
      [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
      public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
   }

   /// <summary>
   /// Plain address record with seven strings, each written as a child element when not null. No
   /// field is checked or required, so an import can yield an address with any mix of missing
   /// parts, and all of them may be null.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportSiteAddress
   {
      string _siteName;
      string _lotNumber;
      string _address1;
      string _address2;
      string _city;
      string _state;
      string _postalCode;

      public string SiteName
      {
         get { return _siteName; }
         set { _siteName = value; }
      }

      public string LotNumber
      {
         get { return _lotNumber; }
         set { _lotNumber = value; }
      }

      public string Address1
      {
         get { return _address1; }
         set { _address1 = value; }
      }

      public string Address2
      {
         get { return _address2; }
         set { _address2 = value; }
      }

      public string City
      {
         get { return _city; }
         set { _city = value; }
      }

      public string State
      {
         get { return _state; }
         set { _state = value; }
      }

      public string PostalCode
      {
         get { return _postalCode; }
         set { _postalCode = value; }
      }
   }

   /// <summary>
   /// Named, typed value. The three name references below are marked nullable, so a null is written
   /// as an element flagged xsi:nil="true" instead of being dropped. The reader then finds the
   /// element and gets null back, which stays distinct from an empty string that comes back as "".
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportVariable
   {
      /// <summary>
      /// ImportExportDataType is declared elsewhere; it is written as the DataType child element.
      /// </summary>
      ImportExportDataType _dataType;
      string _name;
      string _value;
      string _selectionListCategoryName;
      string _selectionListItemName;
      string _formulaName;

      public ImportExportDataType DataType
      {
         get { return _dataType; }
         set { _dataType = value; }
      }

      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }

      public string Value
      {
         get { return _value; }
         set { _value = value; }
      }

      [XmlElement(IsNullable = true)]
      public string SelectionListCategoryName
      {
         get { return _selectionListCategoryName; }
         set { _selectionListCategoryName = value; }
      }

      [XmlElement(IsNullable = true)]
      public string SelectionListItemName
      {
         get { return _selectionListItemName; }
         set { _selectionListItemName = value; }
      }

      [XmlElement(IsNullable = true)]
      public string FormulaName
      {
         get { return _formulaName; }
         set { _formulaName = value; }
      }
   }

   /// <summary>
   /// One audit trail entry. Groups, banding packs and all four item classes each carry an array of
   /// these, so a change to this type changes every audit section in the document.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportAuditHistoryRecord
   {
      string _auditConfigurationPath;
      string _description;
      /// <summary>
      /// Held in UTC, because the EventTime setter converts every value before storing it.
      /// </summary>
      DateTime _eventTime;
      string _oldValue;
      string _newValue;
      string _reason;
      string _userName;
      /// <summary>
      /// Nullable byte, so an absent owner type differs from 0.
      /// </summary>
      byte? _ownerType;

      public string AuditConfigurationPath
      {
         get { return _auditConfigurationPath; }
         set { _auditConfigurationPath = value; }
      }

      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }

      public DateTime EventTime
      {
         get { return _eventTime; }
         // ToUniversalTime keeps a Utc value and treats Local or Unspecified values as local time,
         // shifting them by the machine's offset. On a UTC+2 machine, an Unspecified 10:00 is
         // stored as 08:00 Utc. XmlSerializer assigns through this setter when reading, so values
         // loaded from a file pass through the same conversion.
         set { _eventTime = value.ToUniversalTime(); }
      }

      [XmlElement(IsNullable = true)]
      public string OldValue
      {
         get { return _oldValue; }
         set { _oldValue = value; }
      }

      [XmlElement(IsNullable = true)]
      public string NewValue
      {
         get { return _newValue; }
         set { _newValue = value; }
      }

      public string Reason
      {
         get { return _reason; }
         set { _reason = value; }
      }

      public string UserName
      {
         get { return _userName; }
         set { _userName = value; }
      }

      /// <summary>
      /// IsNullable = true writes a null owner type as a nil element rather than omitting it; a
      /// value is written as its number, 0 to 255.
      /// </summary>
      [XmlElement(IsNullable = true)]
      public byte? OwnerType
      {
         get { return _ownerType; }
         set { _ownerType = value; }
      }
   }

   /// <summary>
   /// Named pack inside a group. Reference and ItemOrder are XML attributes on the pack element.
   /// Its group items and audit records are wrapped arrays whose entries take the element names
   /// given in XmlArrayItem.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportBandingPack
   {
      string _reference;
      int _itemOrder;
      ImportExportGroupItem[] _groupItems;
      ImportExportAuditHistoryRecord[] _auditHistoryRecords;

      [XmlAttribute]
      public string Reference
      {
         get { return _reference; }
         set { _reference = value; }
      }

      /// <summary>
      /// An int attribute is always written, so a pack whose order was never set writes 0.
      /// </summary>
      [XmlAttribute]
      public int ItemOrder
      {
         get { return _itemOrder; }
         set { _itemOrder = value; }
      }

      /// <summary>
      /// IsNullable = false on the items means null entries in the array are skipped rather than
      /// written as nil elements, so their positions are lost. A null array omits the wrapper
      /// altogether.
      /// </summary>
      [XmlArrayItem("ImportExportGroupItem", IsNullable = false)]
      public ImportExportGroupItem[] GroupItems
      {
         get { return _groupItems; }
         set { _groupItems = value; }
      }

      [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
      public ImportExportAuditHistoryRecord[] AuditHistoryRecords
      {
         get { return _auditHistoryRecords; }
         set { _auditHistoryRecords = value; }
      }
   }

   /// <summary>
   /// One line in a group or banding pack. The composite name, order and quantity are all
   /// attributes of a single element, so the element itself has no content.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportGroupItem
   {
      string _itemCompositeName;
      int _itemOrder;
      int _quantity;

      [XmlAttribute]
      public string ItemCompositeName
      {
         get { return _itemCompositeName; }
         set { _itemCompositeName = value; }
      }

      [XmlAttribute]
      public int ItemOrder
      {
         get { return _itemOrder; }
         set { _itemOrder = value; }
      }

      /// <summary>
      /// Integer, unlike the float quantities on the item classes, so a group item cannot carry a
      /// fractional quantity.
      /// </summary>
      [XmlAttribute]
      public int Quantity
      {
         get { return _quantity; }
         set { _quantity = value; }
      }
   }

   /// <summary>
   /// XmlType names this type TrackingPoint in the schema. TextEntry is written as a Name
   /// attribute, and the date is stored normalised to UTC and to whole minutes.
   /// </summary>
   [PersistentlySerializable]
   [XmlType("TrackingPoint", Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportTrackingPoint
   {
      DateTime? _trackingPointDate;
      string _textEntry;
      Guid _productionTrackingPointID;

      /// <summary>
      /// IsNullable = true keeps the element as a nil element when there is no date, so every
      /// tracking point still carries a TrackingPointDate element.
      /// </summary>
      [XmlElement(IsNullable = true)]
      public DateTime? TrackingPointDate
      {
         get { return _trackingPointDate; }
         set
         {
            // Cleared first, so assigning null leaves the point with no date instead of keeping
            // the earlier one.
            _trackingPointDate = null;
            if (value != null)
            {
               // The cast is reached only for non-null values. ToUniversalTime treats an
               // Unspecified value as local time.
               DateTime dt = ((DateTime)value).ToUniversalTime();
               // Keeps the date plus hour and minute and drops seconds and fractions, so a UTC
               // value of 14:37:52.123 is stored as 14:37:00. dt.Date keeps dt's Utc kind, and
               // adding a TimeSpan keeps it too. Assigning the stored value again therefore
               // changes nothing.
               _trackingPointDate = dt.Date + new TimeSpan(dt.Hour, dt.Minute, 0);
            }
         }
      }

      /// <summary>
      /// The property name and the XML name differ: in files this value appears as the Name
      /// attribute.
      /// </summary>
      [XmlAttribute("Name")]
      public string TextEntry
      {
         get { return _textEntry; }
         set { _textEntry = value; }
      }

      /// <summary>
      /// Always written as an attribute, so an ID that was never set appears as Guid.Empty.
      /// </summary>
      [XmlAttribute]
      public Guid ProductionTrackingPointID
      {
         get { return _productionTrackingPointID; }
         set { _productionTrackingPointID = value; }
      }
   }

   /// <summary>
   /// Group with its contents. Type, the two references, Description and the scheme and
   /// selection-list names are attributes on the group element. Pricing, notes, tracking points and
   /// the arrays are child elements. The references are plain strings and are not resolved or
   /// checked here.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportGroup
   {
      string _parentReference;
      string _reference;
      ImportExportGroupType _type;
      ImportExportPricingDetails _pricingDetails;
      ImportExportTrackingPoint[] _trackingPoints;
      string _description;
      string _notes;
      string _selectionListsName;
      ImportExportGroupItem[] _groupItems;
      ImportExportBandingPack[] _bandingPacks;
      string _assemblyWorkStation;
      string _costScheme;
      string _cuttingScheme;
      ImportExportAuditHistoryRecord[] _auditHistoryRecords;

      /// <summary>
      /// ImportExportGroupType must map to a simple XML value, since XmlSerializer writes only
      /// simple types as attributes. Most members here also carry DataMember, but TrackingPoints,
      /// AuditHistoryRecords and UserDefinedValues do not.
      /// </summary>
      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public ImportExportGroupType Type
      {
         get { return _type; }
         set { _type = value; }
      }
      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string ParentReference
      {
         get { return _parentReference; }
         set { _parentReference = value; }
      }
      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string Reference
      {
         get { return _reference; }
         set { _reference = value; }
      }
      /// <summary>
      /// A group without pricing writes a nil PricingDetails element. The item classes, whose
      /// PricingDetails has no such mapping, omit the element instead.
      /// </summary>
      [System.Runtime.Serialization.DataMember]
      [XmlElement(IsNullable = true)]
      public ImportExportPricingDetails PricingDetails
      {
         get { return _pricingDetails; }
         set { _pricingDetails = value; }
      }

      /// <summary>
      /// Unlike the other arrays, items are nullable here. A null entry is kept as a nil
      /// TrackingPoint element, so its position in the array survives a round trip.
      /// </summary>
      [XmlArrayItem("TrackingPoint", IsNullable = true)]
      public ImportExportTrackingPoint[] TrackingPoints
      {
         get { return _trackingPoints; }
         set { _trackingPoints = value; }
      }

      /// <summary>
      /// IsNullable = false leaves out null Notes, while an empty string still writes an empty
      /// element.
      /// </summary>
      [System.Runtime.Serialization.DataMember]
      [XmlElement(IsNullable = false)]
      public string Notes
      {
         get { return _notes; }
         set { _notes = value; }
      }

      /// <summary>
      /// Written as an attribute here, while the item classes write Description as a child element.
      /// </summary>
      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }
      /// <summary>
      /// Entries are written as ImportExportGroupItem elements inside a GroupItems wrapper. Null
      /// entries are skipped.
      /// </summary>
      [System.Runtime.Serialization.DataMember]
      [XmlArrayItem("ImportExportGroupItem", IsNullable = false)]
      public ImportExportGroupItem[] GroupItems
      {
         get { return _groupItems; }
         set { _groupItems = value; }
      }

      /// <summary>
      /// Each pack carries its own GroupItems, separate from the group's own GroupItems above.
      /// </summary>
      [System.Runtime.Serialization.DataMember]
      [XmlArrayItem("ImportExportBandingPack", IsNullable = false)]
      public ImportExportBandingPack[] BandingPacks
      {
         get { return _bandingPacks; }
         set { _bandingPacks = value; }
      }

      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string SelectionListsName
      {
         get { return _selectionListsName; }
         set { _selectionListsName = value; }
      }

      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string AssemblyWorkStation
      {
         get { return _assemblyWorkStation; }
         set { _assemblyWorkStation = value; }
      }

      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string CostScheme
      {
         get { return _costScheme; }
         set { _costScheme = value; }
      }

      [System.Runtime.Serialization.DataMember]
      [XmlAttribute]
      public string CuttingScheme
      {
         get { return _cuttingScheme; }
         set { _cuttingScheme = value; }
      }

      [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
      public ImportExportAuditHistoryRecord[] AuditHistoryRecords
      {
         get { return _auditHistoryRecords; }
         set { _auditHistoryRecords = value; }
      }
      /// <summary>
      /// The item's user-defined values (its configured fields).
      /// </summary>
      [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
      public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
   }

   /// <summary>
   /// Aggregate item, with quantities and lengths held as floats exactly as assigned. Nothing in
   /// the class derives TotalQty from the calculated, user and wastage quantities, so the values
   /// written are only those the caller put in.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportAggregateItem
   {
      string _description;
      string _labelSuffix;
      string _note;
      string _quantityFormulaName;
      /// <summary>
      /// Value-type members such as these floats, the bools and Ply are always written. An unset
      /// one appears as 0 or false rather than being missing.
      /// </summary>
      float _calculatedQty;
      float _userQty;
      float _wastageQty;
      float _totalQty;
      string _materialName;
      bool _userDefinedMaterial;
      string _materialCategoryName;
      string _applicationCategoryName;
      string _materialCostCategoryName;
      float _actualLength;
      float _costLength;
      /// <summary>
      /// Whole-number ply; the composite item keeps ply per piece instead.
      /// </summary>
      int _ply;
      bool _roundToStockLength;
      bool _useAlternateLengthCosting;
      ImportExportPricingDetails _pricingDetails;
      ImportExportAuditHistoryRecord[] _auditHistoryRecords;

      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }

      public string LabelSuffix
      {
         get { return _labelSuffix; }
         set { _labelSuffix = value; }
      }

      public string Note
      {
         get { return _note; }
         set { _note = value; }
      }

      public string QuantityFormulaName
      {
         get { return _quantityFormulaName; }
         set { _quantityFormulaName = value; }
      }

      public float CalculatedQty
      {
         get { return _calculatedQty; }
         set { _calculatedQty = value; }
      }

      public float UserQty
      {
         get { return _userQty; }
         set { _userQty = value; }
      }

      public float WastageQty
      {
         get { return _wastageQty; }
         set { _wastageQty = value; }
      }

      public float TotalQty
      {
         get { return _totalQty; }
         set { _totalQty = value; }
      }

      public string MaterialName
      {
         get { return _materialName; }
         set { _materialName = value; }
      }

      public bool UserDefinedMaterial
      {
         get { return _userDefinedMaterial; }
         set { _userDefinedMaterial = value; }
      }

      public string MaterialCategoryName
      {
         get { return _materialCategoryName; }
         set { _materialCategoryName = value; }
      }

      public string ApplicationCategoryName
      {
         get { return _applicationCategoryName; }
         set { _applicationCategoryName = value; }
      }

      public string MaterialCostCategoryName
      {
         get { return _materialCostCategoryName; }
         set { _materialCostCategoryName = value; }
      }

      public float ActualLength
      {
         get { return _actualLength; }
         set { _actualLength = value; }
      }

      public float CostLength
      {
         get { return _costLength; }
         set { _costLength = value; }
      }

      public int Ply
      {
         get { return _ply; }
         set { _ply = value; }
      }

      public bool RoundToStockLength
      {
         get { return _roundToStockLength; }
         set { _roundToStockLength = value; }
      }

      public bool UseAlternateLengthCosting
      {
         get { return _useAlternateLengthCosting; }
         set { _useAlternateLengthCosting = value; }
      }

      /// <summary>
      /// No XML mapping here, so a null PricingDetails is omitted rather than written as nil.
      /// </summary>
      public ImportExportPricingDetails PricingDetails
      {
         get { return _pricingDetails; }
         set { _pricingDetails = value; }
      }

      [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
      public ImportExportAuditHistoryRecord[] AuditHistoryRecords
      {
         get { return _auditHistoryRecords; }
         set { _auditHistoryRecords = value; }
      }
      /// <summary>
      /// The item's user-defined values (its configured fields).
      /// </summary>
      [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
      public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
   }

   /// <summary>
   /// Ancillary item: the same fields as the aggregate item plus AggregateSetId and
   /// ReportGroupName. The two are separate classes, so a field added to one does not appear in the
   /// other.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportAncillaryItem
   {
      string _description;
      string _labelSuffix;
      string _note;
      string _quantityFormulaName;
      float _calculatedQty;
      float _userQty;
      float _wastageQty;
      float _totalQty;
      string _materialName;
      bool _userDefinedMaterial;
      string _materialCategoryName;
      string _applicationCategoryName;
      string _materialCostCategoryName;
      float _actualLength;
      float _costLength;
      int _ply;
      bool _roundToStockLength;
      bool _useAlternateLengthCosting;
      /// <summary>
      /// Always written, so 0 is both the unset value and a possible real value.
      /// </summary>
      int _aggregateSetId;
      ImportExportPricingDetails _pricingDetails;
      string _reportGroupName;
      ImportExportAuditHistoryRecord[] _auditHistoryRecords;

      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }

      public string LabelSuffix
      {
         get { return _labelSuffix; }
         set { _labelSuffix = value; }
      }

      public string Note
      {
         get { return _note; }
         set { _note = value; }
      }

      public string QuantityFormulaName
      {
         get { return _quantityFormulaName; }
         set { _quantityFormulaName = value; }
      }

      public float CalculatedQty
      {
         get { return _calculatedQty; }
         set { _calculatedQty = value; }
      }

      public float UserQty
      {
         get { return _userQty; }
         set { _userQty = value; }
      }

      public float WastageQty
      {
         get { return _wastageQty; }
         set { _wastageQty = value; }
      }

      public float TotalQty
      {
         get { return _totalQty; }
         set { _totalQty = value; }
      }

      public string MaterialName
      {
         get { return _materialName; }
         set { _materialName = value; }
      }

      public bool UserDefinedMaterial
      {
         get { return _userDefinedMaterial; }
         set { _userDefinedMaterial = value; }
      }

      public string MaterialCategoryName
      {
         get { return _materialCategoryName; }
         set { _materialCategoryName = value; }
      }

      public string ApplicationCategoryName
      {
         get { return _applicationCategoryName; }
         set { _applicationCategoryName = value; }
      }

      public string MaterialCostCategoryName
      {
         get { return _materialCostCategoryName; }
         set { _materialCostCategoryName = value; }
      }

      public float ActualLength
      {
         get { return _actualLength; }
         set { _actualLength = value; }
      }

      public float CostLength
      {
         get { return _costLength; }
         set { _costLength = value; }
      }

      public int Ply
      {
         get { return _ply; }
         set { _ply = value; }
      }

      public bool RoundToStockLength
      {
         get { return _roundToStockLength; }
         set { _roundToStockLength = value; }
      }

      public bool UseAlternateLengthCosting
      {
         get { return _useAlternateLengthCosting; }
         set { _useAlternateLengthCosting = value; }
      }

      public int AggregateSetId
      {
         get { return _aggregateSetId; }
         set { _aggregateSetId = value; }
      }

      public ImportExportPricingDetails PricingDetails
      {
         get { return _pricingDetails; }
         set { _pricingDetails = value; }
      }

      /// <summary>
      /// Written as a child element here, but as an attribute on ImportExportCompositeItem.
      /// </summary>
      public string ReportGroupName
      {
         get { return _reportGroupName; }
         set { _reportGroupName = value; }
      }

      [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
      public ImportExportAuditHistoryRecord[] AuditHistoryRecords
      {
         get { return _auditHistoryRecords; }
         set { _auditHistoryRecords = value; }
      }
      /// <summary>
      /// The item's user-defined values (its configured fields).
      /// </summary>
      [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
      public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
   }

   /// <summary>
   /// Component item. It has a setup quantity and a LinkSetupQtyToTotal flag next to calculated,
   /// user and total quantities, plus a labor cost scheme name. It has no wastage quantity, lengths
   /// or material name.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportComponentItem
   {
      string _description;
      string _note;
      ImportExportProductCategory _productCategory;
      bool _linkSetupQtyToTotal;
      float _setupQty;
      float _calculatedQty;
      float _userQty;
      float _totalQty;
      string _laborCostSchemeName;
      string _materialCostCategoryName;
      ImportExportPricingDetails _pricingDetails;
      ImportExportAuditHistoryRecord[] _auditHistoryRecords;

      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }

      public string Note
      {
         get { return _note; }
         set { _note = value; }
      }

      public ImportExportProductCategory ProductCategory
      {
         get { return _productCategory; }
         set { _productCategory = value; }
      }

      /// <summary>
      /// Only stored and written; no code in this class ties SetupQty to TotalQty.
      /// </summary>
      public bool LinkSetupQtyToTotal
      {
         get { return _linkSetupQtyToTotal; }
         set { _linkSetupQtyToTotal = value; }
      }

      public float SetupQty
      {
         get { return _setupQty; }
         set { _setupQty = value; }
      }

      public float CalculatedQty
      {
         get { return _calculatedQty; }
         set { _calculatedQty = value; }
      }

      public float UserQty
      {
         get { return _userQty; }
         set { _userQty = value; }
      }

      public float TotalQty
      {
         get { return _totalQty; }
         set { _totalQty = value; }
      }

      public string LaborCostSchemeName
      {
         get { return _laborCostSchemeName; }
         set { _laborCostSchemeName = value; }
      }

      public string MaterialCostCategoryName
      {
         get { return _materialCostCategoryName; }
         set { _materialCostCategoryName = value; }
      }

      public ImportExportPricingDetails PricingDetails
      {
         get { return _pricingDetails; }
         set { _pricingDetails = value; }
      }

      [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
      public ImportExportAuditHistoryRecord[] AuditHistoryRecords
      {
         get { return _auditHistoryRecords; }
         set { _auditHistoryRecords = value; }
      }
      /// <summary>
      /// The item's user-defined values (its configured fields).
      /// </summary>
      [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
      public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
   }

   /// <summary>
   /// Composite item, like the aggregate item but without Ply and the two length flags. Those
   /// appear instead on each piece in CompositeItemPieceDetails, so a composite can mix pieces with
   /// different ply and rounding settings.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportCompositeItem
   {
      string _description;
      string _labelSuffix;
      string _note;
      string _quantityFormulaName;
      float _calculatedQty;
      float _userQty;
      float _wastageQty;
      float _totalQty;
      string _materialName;
      bool _userDefinedMaterial;
      string _materialCategoryName;
      string _applicationCategoryName;
      string _materialCostCategoryName;
      float _actualLength;
      float _costLength;
      ImportExportCompositeItemPiece[] _compositeItemPieceDetails;
      ImportExportPricingDetails _pricingDetails;
      string _reportGroupName;
      ImportExportAuditHistoryRecord[] _auditHistoryRecords;

      public string Description
      {
         get { return _description; }
         set { _description = value; }
      }

      public string LabelSuffix
      {
         get { return _labelSuffix; }
         set { _labelSuffix = value; }
      }

      public string Note
      {
         get { return _note; }
         set { _note = value; }
      }

      public string QuantityFormulaName
      {
         get { return _quantityFormulaName; }
         set { _quantityFormulaName = value; }
      }

      public float CalculatedQty
      {
         get { return _calculatedQty; }
         set { _calculatedQty = value; }
      }

      public float UserQty
      {
         get { return _userQty; }
         set { _userQty = value; }
      }

      public float WastageQty
      {
         get { return _wastageQty; }
         set { _wastageQty = value; }
      }

      public float TotalQty
      {
         get { return _totalQty; }
         set { _totalQty = value; }
      }

      public string MaterialName
      {
         get { return _materialName; }
         set { _materialName = value; }
      }

      public bool UserDefinedMaterial
      {
         get { return _userDefinedMaterial; }
         set { _userDefinedMaterial = value; }
      }

      public string MaterialCategoryName
      {
         get { return _materialCategoryName; }
         set { _materialCategoryName = value; }
      }

      public string ApplicationCategoryName
      {
         get { return _applicationCategoryName; }
         set { _applicationCategoryName = value; }
      }

      public string MaterialCostCategoryName
      {
         get { return _materialCostCategoryName; }
         set { _materialCostCategoryName = value; }
      }

      public float ActualLength
      {
         get { return _actualLength; }
         set { _actualLength = value; }
      }

      public float CostLength
      {
         get { return _costLength; }
         set { _costLength = value; }
      }

      /// <summary>
      /// Each piece is written as a CompositePiece element inside a CompositeItemPieceDetails
      /// wrapper. Null pieces are skipped.
      /// </summary>
      [XmlArrayItem("CompositePiece", IsNullable = false)]
      public ImportExportCompositeItemPiece[] CompositeItemPieceDetails
      {
         get { return _compositeItemPieceDetails; }
         set { _compositeItemPieceDetails = value; }
      }

      public ImportExportPricingDetails PricingDetails
      {
         get { return _pricingDetails; }
         set { _pricingDetails = value; }
      }

      /// <summary>
      /// An attribute on the composite item element, so a null name is simply not written.
      /// </summary>
      [XmlAttribute]
      public string ReportGroupName
      {
         get { return _reportGroupName; }
         set { _reportGroupName = value; }
      }

      [XmlArrayItem("ImportExportAuditHistoryRecord", IsNullable = false)]
      public ImportExportAuditHistoryRecord[] AuditHistoryRecords
      {
         get { return _auditHistoryRecords; }
         set { _auditHistoryRecords = value; }
      }
      /// <summary>
      /// The item's user-defined values (its configured fields).
      /// </summary>
      [XmlArrayItem("ImportExportUserDefinedValue", IsNullable = false)]
      public ImportExportUserDefinedValue[] UserDefinedValues { get; set; }
   }

   /// <summary>
   /// A single piece of a composite item, with its own float quantity, lengths, width and ply.
   /// Every member is a value type, so each one is written as an element even when never set.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   public class ImportExportCompositeItemPiece
   {
      float _quantity;
      float _actualLength;
      float _costLength;
      float _length;
      float _width;
      int _ply;
      bool _roundToStockLength;
      bool _useAlternateLengthCosting;

      public float Quantity
      {
         get { return _quantity; }
         set { _quantity = value; }
      }

      public float ActualLength
      {
         get { return _actualLength; }
         set { _actualLength = value; }
      }

      public float CostLength
      {
         get { return _costLength; }
         set { _costLength = value; }
      }

      public float Length
      {
         get { return _length; }
         set { _length = value; }
      }

      public float Width
      {
         get { return _width; }
         set { _width = value; }
      }

      public int Ply
      {
         get { return _ply; }
         set { _ply = value; }
      }

      public bool RoundToStockLength
      {
         get { return _roundToStockLength; }
         set { _roundToStockLength = value; }
      }

      public bool UseAlternateLengthCosting
      {
         get { return _useAlternateLengthCosting; }
         set { _useAlternateLengthCosting = value; }
      }
   }

   /// <summary>
   /// Root of the document. XmlRoot gives the element name and namespace used when an
   /// ImportExportDetails is serialized as the top-level object. The generation info sits in
   /// attributes, and structures and groups are wrapped arrays.
   /// </summary>
   [PersistentlySerializable]
   [XmlType(Namespace = "http://tempuri.org/ImportExportProject.xsd")]
   [XmlRoot("SAPPHIRE_ImportExport", Namespace = "http://tempuri.org/ImportExportProject.xsd", IsNullable = false)]
   public class ImportExportDetails
   {
      string _generatedByProgramName;
      string _generatedByProgramVersion;
      ImportExportStructure[] _structures;
      ImportExportGroup[] _groups;
      ImportExportOrderTransactionInfo _orderTransactionInfo;
      
      /// <summary>
      /// Nothing in the class fills or checks the program name or version. A writer has to set
      /// them, or the attributes are left out.
      /// </summary>
      [XmlAttribute]
      public string GeneratedByProgramName
      {
         get { return _generatedByProgramName; }
         set { _generatedByProgramName = value; }
      }

      [XmlAttribute]
      public string GeneratedByProgramVersion
      {
         get { return _generatedByProgramVersion; }
         set { _generatedByProgramVersion = value; }
      }

      /// <summary>
      /// ImportExportStructure is declared elsewhere. Each entry is written as a Structure element
      /// inside a Structures wrapper, and null entries are skipped.
      /// </summary>
      [XmlArrayItem("Structure", IsNullable = false)]
      public ImportExportStructure[] Structures
      {
         get { return _structures; }
         set { _structures = value; }
      }

      /// <summary>
      /// All groups sit in one flat array of Group elements. Any nesting between them is only
      /// expressed through the ParentReference and Reference strings.
      /// </summary>
      [XmlArrayItem("Group", IsNullable = false)]
      public ImportExportGroup[] Groups
      {
         get { return _groups; }
         set { _groups = value; }
      }

      /// <summary>
      /// One per document, written as a child element and omitted when null.
      /// </summary>
      public ImportExportOrderTransactionInfo OrderTransactionInfo
      {
         get { return _orderTransactionInfo; }
         set { _orderTransactionInfo = value; }
      }
   }
}
