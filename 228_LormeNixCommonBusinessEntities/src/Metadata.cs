/*
 * Keeps the fixed GUIDs that name business objects and their properties, along with one
 * process-wide registry of loaded metadata entities looked up by those ids. Entities enter through
 * Add or the IIdMapper.Add wrapper. They are read back through Lookup, GetBusinessObjectMetadata
 * and the two owner-id getters. A shared list of hidden ids makes Lookup answer null for an id
 * without removing its entity. Two tables are built once at type initialization: lookahead lookup
 * info per property, read by ContainsLookup and TryGetLookup, and a map from
 * CommonBusinessObjectType to a business object id. Static initializers run in declaration order,
 * so those tables must stay below the ids they read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
    /// <summary>
    /// The constructor is private and Instance holds the one object, but all of its state is static
    /// and so shared by every caller: the registry, the hidden ids and both tables. As an IIdMapper
    /// it accepts only BaseMetadata values whose Id matches the key given with them.
    /// </summary>
    public class Metadata : IIdMapper
    {
        /// <summary>
        /// Lookup expression for properties that pick a user. The first two placeholders are joined
        /// by a space. The third is added after a space only when it is neither empty nor null. So
        /// "A", "B", null gives "A B", and "A", "B", "C" gives "A B C". Being a const, it can be
        /// read by the tables below wherever they sit in the class.
        /// </summary>
        private const string AvailableUsersLookupExpression =
        "[@1] + ' ' + [@2] + " +
        "IIF([@3] = '' OR [@3] IS NULL, '', ' ' + [@3])";

        /// <summary>
        /// Can be passed to Lookup or GetBusinessObjectMetadata(Guid), which return the registered
        /// entity whose Id equals it. Neither table in this class reads it.
        /// </summary>
        public static readonly Guid BusinessObjectReferenceNumber = new Guid("1587AB73-9D79-41B5-8505-802F2EDB9228");

        /// <summary>
        /// TransactionStatus, Category, CustomerName and CustomerID are lookahead keys. Their
        /// lookups point at OrderTransaction's OTStatus, OTCategory, CustomerName and
        /// CustomerNameId. Level, Reference and Name have no entry, so ContainsLookup is false for
        /// them.
        /// </summary>
        public static readonly Guid ReferenceNumberBusinessPropertyLevel = new Guid("9EBBB01E-B4DF-4913-AA03-DC71C904DB41");
        public static readonly Guid ReferenceNumberBusinessPropertyReference = new Guid("95AB124A-08EC-44BC-B3D4-9CD86F8C8219");
        public static readonly Guid ReferenceNumberBusinessPropertyName = new Guid("FE0E56B7-15E1-4804-9232-084FEA7FDBA5");
        public static readonly Guid ReferenceNumberBusinessPropertyTransactionStatus = new Guid("8172A136-361C-423F-AAEE-5B8029EA278F");
        public static readonly Guid ReferenceNumberBusinessPropertyCategory = new Guid("B274ABDA-9CFA-4A89-80AA-3DE16CCED0CF");
        public static readonly Guid ReferenceNumberBusinessPropertyCustomerName = new Guid("01A9F23D-8CEA-4CD1-A715-936399179111");
        public static readonly Guid ReferenceNumberBusinessPropertyCustomerID = new Guid("CC8DADE1-41AB-4774-B661-6F14176E70D6");

        /// <summary>
        /// GetBusinessObjectTypeIds maps CommonBusinessObjectType.Project to this id, so
        /// GetBusinessObjectMetadata(Project) resolves through it.
        /// </summary>
        public static readonly Guid BusinessObjectProject = new Guid("C44A0A96-108B-472e-8287-76DC0F8BC657");

        /// <summary>
        /// Of these three, only ProjectCategory is a lookahead key; its entry names the
        /// ProjectCategory selection list category.
        /// </summary>
        public static readonly Guid ProjectBusinessPropertyProjectName = new Guid("74501A5B-147C-4201-B5C1-F0AFB9FC2353");
        public static readonly Guid ProjectBusinessPropertyProjectReference = new Guid("B8FE6D4A-A4AB-48d9-9E3A-6487E9755F6D");
        public static readonly Guid ProjectBusinessPropertyProjectCategory = new Guid("84D8B378-5888-40c6-B6A9-33DE39B97ED3");

        /// <summary>
        /// FacilityName is a lookahead key whose value is null, so ContainsLookup reports true
        /// while TryGetLookup hands back null. The site address ids after it have no entry.
        /// </summary>
        public static readonly Guid ProjectBusinessPropertyProjectSiteName = new Guid("F17E8E90-D8ED-4fd4-98B6-491E3FF48AA8");
        public static readonly Guid ProjectBusinessPropertyFacilityName = new Guid("F25CC21D-1F86-4cf1-A86E-D7DF87CD641F");
        public static readonly Guid ProjectBusinessPropertyProjectSiteAddress1 = new Guid("DCEF646D-D53B-4fa1-91DB-E4D341120569");
        public static readonly Guid ProjectBusinessPropertyProjectSiteAddress2 = new Guid("B19AE412-C63F-4ed4-BB4C-D39CC4CA7866");
        public static readonly Guid ProjectBusinessPropertyProjectSiteCity = new Guid("4F3DBAD0-99F6-4c04-9B3A-71FEF00E5A12");
        public static readonly Guid ProjectBusinessPropertyProjectSiteState = new Guid("7EF06ED6-D98C-43ac-B0C2-25B2E027E410");
        public static readonly Guid ProjectBusinessPropertyProjectSitePostalCode = new Guid("E2809666-F8FE-4fe3-A791-3D6897BC5639");
        public static readonly Guid ProjectBusinessPropertyProjectSiteFullAddress = new Guid("7F688183-FE5F-42FD-A5B2-B6531072EA90");

        /// <summary>
        /// BuilderName, BuilderAlternateName and BuilderNameId are lookahead keys with null values.
        /// The facility id and the two path ids have none.
        /// </summary>
        public static readonly Guid ProjectBusinessPropertyProjectFacilityId = new Guid("8015810B-FD70-4A3A-93BC-4EAE61DBD1AD");
        public static readonly Guid ProjectBusinessPropertyProjectRootPath = new Guid("CAB28C3F-9FE8-4CB3-9CA3-D825F1D2B692");
        public static readonly Guid ProjectBusinessPropertyProjectAttachmentPath = new Guid("D75BBF89-C0F0-4FBD-AF69-1890EEE2D0ED");
        public static readonly Guid ProjectBusinessPropertyBuilderName = new Guid("F25AE6D7-7238-46BA-9EF7-4E9A444F6606");
        public static readonly Guid ProjectBusinessPropertyBuilderAlternateName = new Guid("B6B7F5BA-0321-49D8-8F8C-9001BB16B590");
        public static readonly Guid ProjectBusinessPropertyBuilderNameId = new Guid("375F84FA-62E0-438A-AEE1-4ECA5A92F749");

        /// <summary>
        /// Mapped from CommonBusinessObjectType.OrderTransaction. It is also the business object
        /// named in the ReferenceNumber and PaymentType lookups.
        /// </summary>
        public static readonly Guid BusinessObjectOrderTransaction = new Guid("F3030BCB-3D7F-45b0-A5D6-2CAC5B17FE71");

        /// <summary>
        /// OTStatus and OTCategory are both lookahead keys and lookup targets. A ReferenceNumber
        /// TransactionStatus property reads its values from OTStatus, while OTStatus's own entry is
        /// null. OTCategory's own entry names the OrderCategory list.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyOTName = new Guid("55C35843-003A-4157-84F3-B291322B7858");
        public static readonly Guid OrderTransactionBusinessPropertyOTReference = new Guid("458E2B4A-9ADC-42c4-B180-6489718C823F");
        public static readonly Guid OrderTransactionBusinessPropertyOTStatus = new Guid("6E709619-95AB-4e47-82CD-9254CC5D88AA");
        public static readonly Guid OrderTransactionBusinessPropertyOTCategory = new Guid("5652010D-C3AE-4cac-A4D0-EB7223CE18D2");
        /// <summary>
        /// SalesPersonName is a lookahead key that uses AvailableUsersLookupExpression. The title,
        /// name-part, contact and notes ids that follow have no entry.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonName = new Guid("19F9808B-D528-440a-96F3-46B02263C59C");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonTitle = new Guid("48B4B978-3E59-449A-A5D0-2C5BB8A16418");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonFirstName = new Guid("F5600A0E-2934-4D5E-9E1C-5907B73F2910");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonMiddleName = new Guid("6DAC6552-D0EF-45B5-AF96-D3476AE2C7F6");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonLastName = new Guid("7ACD58AF-3C71-4E37-A2C9-DF510B0DB1B0");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonAlias = new Guid("438EEABA-81D7-4F46-BE0E-C987FE36F221");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonJobTitle = new Guid("C0768DE9-CB3A-4CF9-A008-0F229DE0A8FB");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonSuffix = new Guid("E90CF9BF-3D3D-4C5D-959D-19A5120E2ADE");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonEmailAddress = new Guid("D01B8CB0-1B8D-4B77-A30E-58F209F6B6D2");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonPostalAddress = new Guid("7959D745-BCD0-4BBC-A727-E72E06260C1B");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonPhoneNumber = new Guid("65CA99CC-B687-4523-BFA3-607F187ECDDF");
        public static readonly Guid OrderTransactionBusinessPropertySalesPersonNotes = new Guid("158D3B8B-C5BF-4BF8-BF90-1338832780BC");
        /// <summary>
        /// A lookahead key with a null value.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertySalesArea = new Guid("FFA97692-BE3A-4292-B5CE-5C5EBC0F6EBF");
        /// <summary>
        /// Not a key itself. It is the property the PaymentType entry reads from, together with the
        /// MethodOfPayment category.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyPaymentTypeList = new Guid("CE2F642C-F2F9-4372-B454-7EFF026E25F4");
        public static readonly Guid OrderTransactionBusinessPropertyPaymentType = new Guid("0501B077-BD8A-49fe-A8BF-475FA50948C9");
        public static readonly Guid OrderTransactionBusinessPropertyPaymentTerms = new Guid("A84F4692-1591-4b85-8B9E-38C432A8C266");
        /// <summary>
        /// All three are keys with null values. CustomerName and CustomerNameId are also the
        /// targets of the ReferenceNumber CustomerName and CustomerID lookups.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyCustomerName = new Guid("CD7E4CB0-B50C-4cd1-9DC7-E3137D911D84");
        public static readonly Guid OrderTransactionBusinessPropertyCustomerAlternateName = new Guid("FA4F061B-6E1D-402a-959D-AF6122B94BB9");
        public static readonly Guid OrderTransactionBusinessPropertyCustomerNameId = new Guid("1F0121E6-AE9D-40FE-882A-8BD85F9F2D58");
        public static readonly Guid OrderTransactionBusinessPropertyTradingCurrency = new Guid("379C2A0A-C270-4713-BFFE-1F501F5D43C1");
        /// <summary>
        /// None of these price, cost or percent ids is a lookahead key.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyOTSellingPrice = new Guid("62504664-AF12-4096-A254-68AC3966BAF4");
        public static readonly Guid OrderTransactionBusinessPropertyOTDeliveryPrice = new Guid("7910956D-20CD-4287-BB1B-B774EDAC9435");
        public static readonly Guid OrderTransactionBusinessPropertyOTMaterialCost = new Guid("056CA953-2AA9-477B-B122-A99FF45458E9");
        public static readonly Guid OrderTransactionBusinessPropertyOTLaborCost = new Guid("586DA437-51E9-4F64-BFC2-530CA079BC5F");
        public static readonly Guid OrderTransactionBusinessPropertyOTMarkupPercent = new Guid("29855945-05FC-4630-BB3A-FC5D29933B22");
        public static readonly Guid OrderTransactionBusinessPropertyOTDiscountPercent = new Guid("3204E88B-F431-4B70-AE25-0E5DF23F458F");
        public static readonly Guid OrderTransactionBusinessPropertyOTMarginPercent = new Guid("F09DCFDB-85A5-48F5-8955-F1D811AB52B9");
        public static readonly Guid OrderTransactionBusinessPropertyOTTotalDue = new Guid("1DCCEA4E-7949-4025-9E7C-CA0B0962F9C5");
        public static readonly Guid OrderTransactionBusinessPropertyOTSubtotal = new Guid("C5C1F44B-1B24-476E-A4F1-0F9C3C670530");
        public static readonly Guid OrderTransactionBusinessPropertyOTNetDue = new Guid("D6EC1FD3-39BC-40f9-92E4-1AAB2177F29E");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteName = new Guid("2B679440-CD63-4f20-B469-8D3F86A8C0C7");
        public static readonly Guid OrderTransactionBusinessPropertyOTLotNumber = new Guid("3E8BB090-50EA-4808-9137-E2850B0237B6");
        /// <summary>
        /// A lookahead key that reads JobSiteInfoSalesDeliveryAreaName from the JobSiteInfo
        /// business object, the same lookup StructureDeliveryArea gets.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyOTDeliveryArea = new Guid("BC8E9DED-B8B6-4417-ABBD-929D407DE6FB");
        public static readonly Guid OrderTransactionBusinessPropertyOTSubdivision = new Guid("0842E593-2AE5-467e-9764-B473B18E7F1B");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteAddress1 = new Guid("8F06364B-868E-4cd8-836C-05D3C1E92E51");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteAddress2 = new Guid("3D4F0551-38F3-4cd4-A8C6-558EDF92D535");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteCity = new Guid("C6CA9A2A-BB63-41c3-8842-5E1428B45174");
        public static readonly Guid OrderTransactionBusinessPropertyOTState = new Guid("9B284BF6-8C62-409a-A2FC-CC9236EF74AB");
        public static readonly Guid OrderTransactionBusinessPropertyOTSitePostalCode = new Guid("C0BAC3C7-39F0-443f-9454-E9AA11835739");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteFullAddress = new Guid("F9A42D6B-B781-4947-A4F6-8DC248B4E0AB");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteLatitude = new Guid("39D45A6A-5DFE-4a19-BF3F-290BA49195C0");
        public static readonly Guid OrderTransactionBusinessPropertyOTSiteLongitude = new Guid("ABD0916F-4144-4ce2-B3B3-6C6D4C1AC736");
        public static readonly Guid OrderTransactionBusinessPropertyOTDeliveryCostingMethod = new Guid("BE833486-51C5-4884-8154-D8B9CFBDC9FE");
        /// <summary>
        /// OTDeliveryNotes and OTSummaryNotes are listed in NotesFieldBusinessPropertyIds; the
        /// Formatted variants are not.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyOTDeliveryNotes = new Guid("33314C81-98F7-454D-BAE0-F911D9C4DF09");
        public static readonly Guid OrderTransactionBusinessPropertyFormattedOTDeliveryNotes = new Guid("B31F28FC-48C3-43D9-A697-33BA802E4177");
        public static readonly Guid OrderTransactionBusinessPropertyOTSummaryNotes = new Guid("F85CEBB3-FA24-4E49-AFAF-CC358084D54F");
        public static readonly Guid OrderTransactionBusinessPropertyFormattedOTSummaryNotes = new Guid("A6072D0C-A709-4248-9C09-C1D42E98F0D1");
        public static readonly Guid OrderTransactionBusinessPropertyOTPurchaseOrderNumber = new Guid("AB36730D-45D6-4641-8260-644ECC27881D");
        public static readonly Guid OrderTransactionBusinessPropertyIsHistory = new Guid("13C71088-8400-44EE-A33D-E98F57EC8575");
        public static readonly Guid OrderTransactionBusinessPropertyOTReferenceHistory = new Guid("E8B39E56-1187-4466-A972-5C952AD37361");
        public static readonly Guid OrderTransactionBusinessPropertyOTStatusHistory = new Guid("E4CF8CA2-DF68-4829-B63B-2B283C69FD91");
        public static readonly Guid OrderTransactionBusinessPropertyUseAlternateDesignPath = new Guid("BF5D7A29-B04D-48F8-885A-35510A5C6099");

        public static readonly Guid OrderTransactionBusinessPropertyOTRootPath = new Guid("A3117055-0AA4-44AC-B1B8-03C00BB6D6DE");
        public static readonly Guid OrderTransactionBusinessPropertyOTAttachmentPath = new Guid("3F91143B-FA3E-4394-BA04-CBD01BA5C034");
        /// <summary>
        /// Each of these six ids is a lookahead key reading from FacilityRelation. The three
        /// facility ids read FacilityRelationBusinessPropertyFacilityName, and the three postal
        /// address ids read FacilityRelationBusinessPropertyFacilityPostalAddress.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyOTDesignFacility = new Guid("6323CC3A-0ED6-4CBD-B1C1-7AF414E44BDA");
        public static readonly Guid OrderTransactionBusinessPropertyOTDesignFacilityPostalAddress = new Guid("6D406FE5-7376-4502-B4E7-AAB607579C81");
        public static readonly Guid OrderTransactionBusinessPropertyOTManufacturingFacility = new Guid("5ED2814D-1760-4392-957A-CFD4810E5625");
        public static readonly Guid OrderTransactionBusinessPropertyOTManufacturingFacilityPostalAddress = new Guid("D97BB0F0-D048-4345-95D7-AE6113FDA911");
        public static readonly Guid OrderTransactionBusinessPropertyOTShippingFacility = new Guid("8CF9933C-1298-4029-98EE-FFF86D9977B9");
        public static readonly Guid OrderTransactionBusinessPropertyOTShippingFacilityPostalAddress = new Guid("CA715EAC-A812-4013-83F4-CE463BE4AEFC");
        public static readonly Guid OrderTransactionBusinessPropertyOTValidDeliveryDays = new Guid("7BE22588-C41C-46DB-BE8B-8BD12EF334BB");

        public static readonly Guid OrderTransactionBusinessPropertyProjectDbId = new Guid("56ED9B93-5696-4086-A049-74D5873E6240");
        public static readonly Guid OrderTransactionCostEffectiveDate = new Guid("5B6918C2-025C-4674-ACBB-3E7232943E67");
        /// <summary>
        /// Both are lookahead keys with null values.
        /// </summary>
        public static readonly Guid OrderTransactionBusinessPropertyOTEstimator = new Guid("BF4B6645-F47C-4548-97D6-8781AFA0EADF");
        public static readonly Guid OrderTransactionBusinessPropertyOTDesigner = new Guid("8B97C3E6-6D42-41BC-B717-1BB8B2DE3F29");

        // Below is a special case for OrderTransaction Category and Payment Type needed for the integration layer
        public static readonly Guid OrderTransactionOTCategory = OrderTransactionBusinessPropertyOTCategory;
        /// <summary>
        /// Holds the same value as OrderTransactionBusinessPropertyPaymentType, so comparisons and
        /// dictionary lookups treat the two names as one id. Listing both as keys in one dictionary
        /// initializer would throw for a duplicate key.
        /// </summary>
        public static readonly Guid OrderTransactionPaymentType = OrderTransactionBusinessPropertyPaymentType;

        public static readonly Guid BusinessObjectEFOrderTransaction = new Guid("F93256D8-BEC9-46f9-A458-5C0E553EAADB");

        public static readonly Guid OrderTransactionBusinessPropertyEFOrderTransactionStatus = new Guid("E93256D8-BEC9-46f9-A458-5C0E553EAADB");

        public static readonly Guid BusinessObjectEFStructure = new Guid("F93256D8-BEC9-46f9-A458-5C0E553EAADC");

        public static readonly Guid StructureBusinessPropertyEFStructureReference = new Guid("F93256D8-BEC9-46f9-A458-5C0E553EAADB");

        //DataModel(WBF Model): WorkBreakdownFilter(PC): EFStructureProductionGroupArea TreeNode Business Object Id
        public static readonly Guid EFStructureProductionGroupBusinessObjectId = new Guid("5E9402E6-D426-4ff2-A88D-EFC4DE09CD7F");

        /// <summary>
        /// The target of CommonBusinessObjectType.Structure in GetBusinessObjectTypeIds.
        /// </summary>
        public static readonly Guid BusinessObjectStructure = new Guid("F93256D8-BEC9-46f9-A458-5C0E553EAADD");

        public static readonly Guid StructureBusinessPropertyStructureDBId = new Guid("81E53EE1-B8AC-460E-84FB-F45BC93936A6");
        public static readonly Guid StructureBusinessPropertyStructureName = new Guid("011AB9C4-FCCB-4aa5-A521-E41EE5C23FDC");
        public static readonly Guid StructureBusinessPropertyStructureReference = new Guid("ADDA6954-E547-48c4-901A-ED68900C00EB");
        /// <summary>
        /// Equal to StructureBusinessPropertyCategory further down. The two strings differ only in
        /// letter case, which Guid parsing ignores. Only this name is a lookahead key, with the
        /// StructureCategory list; adding the other name as a key too would be a duplicate.
        /// </summary>
        public static readonly Guid StructureBusinessPropertyStructureCategory = new Guid("192B6005-1934-43D2-98D5-4C21F28488F6");
        public static readonly Guid StructureBusinessPropertyModelName = new Guid("AF32BD4C-DD16-492b-9834-3F1ADF4EF2F6");
        public static readonly Guid StructureBusinessPropertyModelNumber = new Guid("C15A4B46-EDF2-49e1-AC36-C0B5EEFFDB2C");
        public static readonly Guid StructureBusinessPropertyStructurePrice = new Guid("5B816C30-93F8-4759-9C48-899132000577");
        public static readonly Guid StructureBusinessPropertyStructureDeliveryPrice = new Guid("8671A507-F41D-41ee-ABAB-66C24DA43965");
        public static readonly Guid StructureBusinessPropertyStructureGrossPrice = new Guid("CB704F66-F113-4eaa-BBE3-D38509200651");
        public static readonly Guid StructureBusinessPropertyStructureMaterialCost = new Guid("8F91576E-197C-4657-A238-691CC8EFBB0C");
        public static readonly Guid StructureBusinessPropertyStructureLaborCost = new Guid("BF8D43BC-997D-4D87-807C-44D5318A01AE");
        public static readonly Guid StructureBusinessPropertyStructureMarkupPercent = new Guid("D6EBC441-69F5-418A-A14A-CE929B526A5C");
        public static readonly Guid StructureBusinessPropertyStructureDiscountPercent = new Guid("8506A26E-284B-47F0-9523-B0308879A82F");
        public static readonly Guid StructureBusinessPropertyStructureMarginPercent = new Guid("05C6A4A3-EBA1-455B-B49F-0E17A9EA8B6E");
        public static readonly Guid StructureBusinessPropertyStructureSiteName = new Guid("46CBFA26-35E3-40c5-8B2F-AD99A2287AD5");
        public static readonly Guid StructureBusinessPropertyStructureLotNumber = new Guid("BCE1319B-5FFE-493a-A62E-94DE6F9B80E8");
        /// <summary>
        /// Shares OTDeliveryArea's lookup on JobSiteInfoSalesDeliveryAreaName.
        /// </summary>
        public static readonly Guid StructureBusinessPropertyStructureDeliveryArea = new Guid("8337F68A-0223-4da0-87A9-E174B8E895A8");
        public static readonly Guid StructureBusinessPropertyStructureSubdivision = new Guid("7DC9615E-A9B2-4d6d-B3C1-24E4FFD26FC2");
        public static readonly Guid StructureBusinessPropertyStructureSiteAddress1 = new Guid("0005A4E6-42DE-4f6a-BE27-DD5449E2E856");
        public static readonly Guid StructureBusinessPropertyStructureSiteAddress2 = new Guid("5BCCFAA6-FBFE-4cd7-BA28-7872CA15DBE7");
        public static readonly Guid StructureBusinessPropertyStructureSiteCity = new Guid("AF494597-C51E-437f-A71B-B3AC14130980");
        public static readonly Guid StructureBusinessPropertyStructureSiteState = new Guid("56DDEEC4-0A45-4ad6-9AEB-1784C8EE0B04");
        public static readonly Guid StructureBusinessPropertyStructureSitePostalCode = new Guid("686E5919-A6C7-4ffd-8DAE-985F83C5A5C5");
        public static readonly Guid StructureBusinessPropertyStructureSiteFullAddress = new Guid("561F8D56-425F-43AD-AA9F-A9928AB268FD");
        public static readonly Guid StructureBusinessPropertyStructureLatitude = new Guid("B4D81815-452F-4eb3-BE08-568B46262573");
        public static readonly Guid StructureBusinessPropertyStructureLongitude = new Guid("FC01AB78-37EA-4c1d-B919-37049FB06A2A");
        /// <summary>
        /// StructureDeliveryNotes and StructureSummaryNotes are in NotesFieldBusinessPropertyIds.
        /// </summary>
        public static readonly Guid StructureBusinessPropertyStructureDeliveryNotes = new Guid("BEA50A5C-A4CE-41B2-85B7-1622291D5CD1");
        public static readonly Guid StructureBusinessPropertyStructureSummaryNotes = new Guid("35E4F04C-1135-44CF-8BDF-9A4709611EA4");
        public static readonly Guid StructureBusinessPropertyFormattedDeliveryNotes = new Guid("C7DAACB8-CC9A-44D5-BD8F-8C3B4D3FECF4");
        public static readonly Guid StructureBusinessPropertyFormattedSummaryNotes = new Guid("2BACB610-17E7-437F-B5A3-21CFEDE59FD3");
        public static readonly Guid StructureBusinessPropertyModelId = new Guid("5A3500EC-F087-4981-AD57-28B03D8AF16E");
        public static readonly Guid StructureBusinessPropertyModelType = new Guid("E7A5E554-2FA7-4B2B-AED1-B5AAEBA561D8");

        public static readonly Guid StructureBusinessPropertyStructureRootPath = new Guid("21A25399-2493-4B00-AA64-9EDC08EC5814");
        public static readonly Guid StructureBusinessPropertyStructureAttachmentPath = new Guid("33D6AA4E-83FE-495A-BF0B-E79454109D53");


        /// <summary>
        /// Each structure facility and postal address id has the same FacilityRelation lookup as
        /// the matching OrderTransaction id.
        /// </summary>
        public static readonly Guid StructureBusinessPropertyStructureDesignFacility = new Guid("AEBD86AB-BA92-4D62-817C-AF5C6A2D1CA1");
        public static readonly Guid StructureBusinessPropertyStructureDesignFacilityPostalAddress = new Guid("106D9D2C-D295-4812-AE6B-70F6A947DDF4");
        public static readonly Guid StructureBusinessPropertyStructureManufacturingFacility = new Guid("6F76E52D-1193-433C-9B69-783121B0AB4D");
        public static readonly Guid StructureBusinessPropertyStructureManufacturingFacilityPostalAddress = new Guid("962E02FC-923A-4B3A-ABD8-D76419C10521");
        public static readonly Guid StructureBusinessPropertyStructureShippingFacility = new Guid("B3CCBF2F-81AC-448B-831C-A7F4F68AE2C8");
        public static readonly Guid StructureBusinessPropertyStructureShippingFacilityPostalAddress = new Guid("FC66ABB7-ACEB-4DA1-817E-4233E00F569F");
        public static readonly Guid StructureBusinessPropertyStructurePurchaseOrderNumber = new Guid("D9BE7872-6082-49FB-92F8-C40E036B61EA");
        public static readonly Guid StructureBusinessPropertyIsHistory = new Guid("A6717857-F023-45C9-8231-733EADC6EE8B");
        public static readonly Guid StructureBusinessPropertyStructureValidDeliveryDays = new Guid("7B2CA521-37B7-4AFE-8C40-F7D2B48925AE");
        public static readonly Guid StructureBusinessPropertyIsReversed = new Guid("41DE6673-E7A0-436E-8841-F7EB68F3E6C8");

        /// <summary>
        /// Estimator and Designer are lookahead keys with null values; Elevation has none.
        /// </summary>
        public static readonly Guid StructureBusinessPropertyEstimator = new Guid("3AA74652-A079-4DC7-82C9-87675221A9DD");
        public static readonly Guid StructureBusinessPropertyDesigner = new Guid("820CFEE5-7D82-4BFB-B777-C76663D2238D");
        public static readonly Guid StructureBusinessPropertyElevation = new Guid("C63EC753-F112-4FD2-A493-347682CD414B");

        public static readonly Guid StructureBusinessPropertyLinkedStructureId = new Guid("F612CCC6-DE33-4593-A291-18013D70E124");

        //ExecutablePlus Filter Categories
        public static readonly Guid StructureBusinessPropertyCategory = new Guid("192b6005-1934-43d2-98d5-4c21f28488f6");
        public static readonly Guid StructureBusinessPropertyMaximumShippingHeight = new Guid("721fa692-84f9-4828-bb90-f50c7893e000");
        public static readonly Guid StructureBusinessPropertyMaximumShippingLength = new Guid("c24ca04d-637a-4317-996a-4f40435833af");

        public static readonly Guid StructureBusinessPropertyTotalComponentQuantity = new Guid("E1EF4938-B9B8-40B8-89DF-3BF0C52DBB9D");
        public static readonly Guid StructureBusinessPropertyTotalUniqueDesigns = new Guid("5D8BE241-1448-40B9-9F3E-CDABDA6A88FC");
        public static readonly Guid StructureBusinessPropertyTotalComponentLumberPieces = new Guid("DEDDD0D0-FFB3-491F-B718-0F72607C3154");
        public static readonly Guid StructureBusinessPropertyTotalWeight = new Guid("A518EBED-C4C6-4F67-BABB-86386EA1A5F5");
        public static readonly Guid StructureBusinessPropertyTotalComponentPlateCost = new Guid("035836E9-31D8-4C5F-BFC7-E225B2B44219");
        public static readonly Guid StructureBusinessPropertyTotalComponentLumberCost = new Guid("B17610A9-68B3-4429-A0BD-F55E33A311E3");
        public static readonly Guid StructureBusinessPropertyTotalComponentLaborCost = new Guid("6265C18B-1DAF-49D4-B644-79447405E989");
        public static readonly Guid StructureBusinessPropertyTotalAncillaryItemCost = new Guid("C90B3DA4-52CF-4D41-A4AD-3B40228B73CE");
        public static readonly Guid StructureBusinessPropertyTotalComponentPlateWeight = new Guid("AFFE9CAF-BD5C-4B66-AD4C-BEC776DA0FAD");

        /// <summary>
        /// Mapped from no enum value. Its FacilityMarket and FacilityRegion properties are
        /// lookahead keys with null values.
        /// </summary>
        public static readonly Guid BusinessObjectFacility = new Guid("B7A5A178-3025-4154-9E3C-FF9C7BD71387");

        public static readonly Guid FacilityBusinessPropertyName = new Guid("A1337FEF-6AEB-4781-8C2E-037BFC1576BE");
        public static readonly Guid FacilityBusinessPropertyId = new Guid("A394DB67-6CE7-4d2c-85A3-8EDB2C1108FC");
        public static readonly Guid FacilityPostalAddress = new Guid("A31D9E4D-9AC4-4197-8AD5-230277A1B4CB");
        public static readonly Guid FacilityBusinessPropertyFacilityType = new Guid("F6396725-F245-4BE3-9F7C-FF2686081663");
        public static readonly Guid FacilityBusinessPropertyActive = new Guid("1015BA6B-E408-4764-8C4F-03B559AE5259");
        public static readonly Guid FacilityMarket = new Guid("16CBB7F6-6377-45F1-90B6-69F815B25DD1");
        public static readonly Guid FacilityRegion = new Guid("218BB22B-0F34-463E-9A1E-49572162AD73");

        /// <summary>
        /// Mapped from CommonBusinessObjectType.Item.
        /// </summary>
        public static readonly Guid BusinessObjectItem = new Guid("1F649E8A-8475-4558-B353-066840C6F266");

        public static readonly Guid ItemBusinessPropertyItemLabel = new Guid("90EE9350-F7C3-4bf8-97F1-6C05E39EF174");
        public static readonly Guid ItemBusinessPropertyNominalVolume = new Guid("016F4E78-C731-43FD-9CF6-9A73FE2F8A41");
        public static readonly Guid ItemBusinessPropertyItemDescription = new Guid("E244500C-5F97-4899-B3C6-CAC5EFCA885D");
        public static readonly Guid ItemBusinessPropertyItemQuantity = new Guid("36167B23-2623-4A73-9D67-C3588E85A8B9");
        public static readonly Guid ItemBusinessPropertyItemSetupQuantity = new Guid("9F916319-F30F-4dd6-9F3C-E34F2F2C2BD5");
        public static readonly Guid ItemBusinessPropertyItemUnitPrice = new Guid("5077A924-772C-4e5b-A864-224D6502F039");
        public static readonly Guid ItemBusinessPropertyItemDelivery = new Guid("93F76715-1345-4608-87D4-F438E5047DBD");
        public static readonly Guid ItemBusinessPropertyItemTotalPrice = new Guid("84FE37F2-DAB1-4b44-9078-18735A1A23F2");
        public static readonly Guid ItemBusinessPropertyItemUnitContractPrice = new Guid("D28E003A-9E4E-4F36-A3C3-200AF7FB76E7");
        public static readonly Guid ItemBusinessPropertyItemTotalContractPrice = new Guid("F27767E9-4BE7-4037-B9A7-C8F306AA0734");
        public static readonly Guid ItemBusinessPropertyStructure = new Guid("BA62907E-215B-4998-8E98-84E22320DC7E");
        public static readonly Guid ItemBusinessPropertySet = new Guid("BA62907E-211B-4998-8E98-84E22320DC7A");
        public static readonly Guid ItemBusinessPropertyComponentItem = new Guid("C1234979-70EF-4ac5-937C-FC297B0EDF12");


        public static readonly Guid ItemBusinessPropertyDeliveryGroupReference = new Guid("F6624E5B-EED4-4001-8610-1188BA5FDE47");
        public static readonly Guid ItemBusinessPropertyDeliveryGroupDescription = new Guid("B385EE2C-9B56-4c84-898E-B2A56DDA9E10");
        public static readonly Guid ItemBusinessPropertyActualLengthId = new Guid("62B36C0E-6D39-4ABA-9C46-10D29A85E40B");
        public static readonly Guid ItemBusinessPropertyLengthId = new Guid("5670271E-4244-474D-8EDA-B1F8DF06D55C");
        public static readonly Guid ItemBusinessPropertyShippingHeightId = new Guid("448F8A89-68F7-4D99-A06F-4DB58C2A2B56");
        public static readonly Guid ItemBusinessPropertyShippingLengthId = new Guid("553755AA-C369-47E3-9E43-C5CAB0C40A8F");
        public static readonly Guid ItemBusinessPropertyAlternateHeightId = new Guid("212759FD-6C8E-4E3C-A310-AAA491555157");
        public static readonly Guid ItemBusinessPropertyAlternateLengthId = new Guid("044A45EF-EF95-4420-8265-EF9E013D6B5B");
        public static readonly Guid ItemBusinessPropertyRotationAngleId = new Guid("0DF6AFDE-C95E-466E-995C-5FAB56681D16");
        public static readonly Guid ItemBusinessPropertyMaterialCategoryId = new Guid("EFBEB6ED-E08A-48A2-BEAB-0CCCE1547ED0");

        // Delivery Group
        public static readonly Guid BusinessObjectDeliveryGroup = new Guid("C7C414EF-DCBB-4417-AE21-528B5614BA29");
        public static readonly Guid DeliveryGroupBusinessPropertyDeliveryGroupReference = new Guid("BA963B57-42D7-4af4-9D8C-31B1A96F1390");
        public static readonly Guid DeliveryGroupBusinessPropertyDeliveryGroupDescription = new Guid("F99E4152-6D15-4404-89B7-79260BE4BC71");
        /// <summary>
        /// DeliveryGroupType is a lookahead key naming the DeliveryGroupType list category. Both
        /// CommonBusinessObjectType.DeliveryGroup and StructureDeliveryGroup resolve to the
        /// business object id just above.
        /// </summary>
        public static readonly Guid DeliveryGroupBusinessPropertyDeliveryGroupType = new Guid("3A799B86-79A5-48E3-BE87-4EF0659A72A8");
        public static readonly Guid DeliveryGroupBusinessPropertyDeliveryGroupNotes = new Guid("AB1F469F-427A-41AB-96AA-91CFD6D203A3");

        // Production Group
        public static readonly Guid BusinessObjectProductionGroup = new Guid("4F305E3A-0C2D-48f2-92F9-9E54B415B26C");
        public static readonly Guid ProductionGroupBusinessPropertyProductionGroupReference = new Guid("62FB0085-86E8-4ddf-94B6-330D7C2A94D1");
        public static readonly Guid ProductionGroupBusinessPropertyProductionGroupDescription = new Guid("EF962DF7-F71A-4217-9EFF-3449C5760201");
        /// <summary>
        /// ProductionGroupType is a lookahead key with the ProductionGroupType category; GroupType
        /// has no entry. ProductionGroup and StructureProductionGroup both resolve to the business
        /// object id just above.
        /// </summary>
        public static readonly Guid ProductionGroupBusinessPropertyProductionGroupType = new Guid("91324942-CFC8-4299-8257-FE82B5B203CF");
        public static readonly Guid ProductionGroupBusinessPropertyGroupType = new Guid("CAFC3BD4-A2D6-4cad-B477-7FF5CE06A63C");
        public static readonly Guid ProductionGroupBusinessPropertyProductionGroupWorkStationName = new Guid("4FEE22DA-938F-491A-9146-14C6A8AC67BC");
        public static readonly Guid ProductionGroupBusinessPropertyProductionGroupCostSchemeName = new Guid("15B140EE-6A0C-4F90-9080-7A40F04CCEFB");
        public static readonly Guid ProductionGroupBusinessPropertyProductionGroupSortFileName = new Guid("32AC6A81-BB83-4D1D-9690-C04658A2A659");
        public static readonly Guid ProductionGroupBusinessPropertyProjectProductionGroupReference = new Guid("0522D8C5-B780-4448-96AB-89DA4AB14815");
        public static readonly Guid ProductionGroupBusinessPropertyGroupNotes = new Guid("11E88F52-82C1-48EE-BE94-929580AE1638");

        // Invoice Group
        public static readonly Guid BusinessObjectInvoiceGroup = new Guid("7332C503-C8C4-4DD0-85AC-9D5CB86D37E7");
        /// <summary>
        /// The InvoiceGroup object above is mapped from CommonBusinessObjectType.InvoiceGroup; none
        /// of these property ids is a lookahead key.
        /// </summary>
        public static readonly Guid InvoiceGroupBusinessPropertyInvoiceGroupReference = new Guid("F066F693-2F94-413E-A9FF-DE6F2DFE254F");
        public static readonly Guid InvoiceGroupBusinessPropertyInvoiceGroupDescription = new Guid("C7ADD372-B028-455B-9AE1-3AEBB5262B75");
        public static readonly Guid InvoiceGroupBusinessPropertyInvoicePaymentTerm = new Guid("AD4FE3F8-44AF-4A86-A381-2E670E85B838");
        public static readonly Guid InvoiceGroupBusinessPropertySellingPrice = new Guid("3A3918C9-D89B-4B83-A8AC-E16C58B90240");
        public static readonly Guid InvoiceGroupBusinessPropertyDeliveryCost = new Guid("DC22D28F-ADE6-4CE5-BBBB-37FCBF417B7A");
        public static readonly Guid InvoiceGroupBusinessPropertyTaxAmount = new Guid("1F246F9A-5F31-486E-9ED9-D2B55627919A");
        public static readonly Guid InvoiceGroupBusinessPropertyDepositAmount = new Guid("99F7AE67-F316-4715-809F-F8A22B2EDFFC");
        public static readonly Guid InvoiceGroupBusinessPropertyBackChargeAmount = new Guid("9F3A74BF-6AC3-413D-8481-62476864E046");
        public static readonly Guid InvoiceGroupBusinessPropertyTotalDueAmount = new Guid("80F36A81-8601-40C7-8AFE-A4405D742806");
        public static readonly Guid InvoiceGroupBusinessPropertyNotesID = new Guid("AC020901-96A5-4E44-9F2A-D90332F26E63");
        public static readonly Guid InvoiceGroupBusinessPropertyNotes = new Guid("4C7B6FE9-7532-49BF-871C-408B1630557E");
        public static readonly Guid InvoiceGroupBusinessPropertyFormattedNotes = new Guid("EFD3147E-6FB7-4BF9-AD19-1E31BEDB63A8");

        public static readonly Guid BusinessObjectCustomers = new Guid("7A5AD552-9BC1-40e6-ADD5-D02C53FA94D6");

        // CompanyProfile
        public static readonly Guid BusinessObjectCompanyProfile = new Guid("A0A112DF-EFAE-40C2-A791-8E7AEE3D6140");
        public static readonly Guid BusinessObjectCompanyProfileBlockDetails = new Guid("C6E91DF4-CDC7-473E-9649-556559C68216");

        public static readonly Guid BusinessPropertyPostalAddressIsDefault = new Guid("DD1E0175-E064-43ad-96DB-6D27FA93F716");
        public static readonly Guid BusinessObjectPostalAddress = new Guid("EAA97A1C-163F-4bdf-BBB4-C08BD6FDB2A2");

        /// <summary>
        /// The Value id is the property whose owner the ApplicationSelectionListItem getter
        /// searches for, since that business object has no fixed id here.
        /// </summary>
        public static readonly Guid ApplicationSelectionListItemBusinessPropertyValue = new Guid("F84CCEC2-0177-458f-BC7D-56E77F59CF43");
        public static readonly Guid ApplicationSelectionListItemBusinessPropertyCategory = new Guid("B77C1972-1141-49BC-9FD1-3C53B70C2BEF");
        public static readonly Guid ApplicationSelectionListItemBusinessPropertyIsActive = new Guid("1B8721EA-0800-440D-B1BB-E4E116AFB491");
        public static readonly Guid ApplicationSelectionListItemBusinessPropertyItemOrder = new Guid("D171496C-4826-4174-9091-4FD9CA55479D");

        /// <summary>
        /// The business object named in both delivery area lookups; the next line is the property
        /// they read.
        /// </summary>
        public static readonly Guid BusinessObjectJobSiteInfo = new Guid("FC749FCF-426B-4c01-8E72-980FF8514D3E");
        public static readonly Guid JobSiteInfoSalesDeliveryAreaName = new Guid("66818E0F-E9BE-46d1-AC6E-6DE2A9A62052");
        public static readonly Guid JobSiteInfoSiteAddress1 = new Guid("CA9D5E0C-EE09-4223-A7BA-017913270B19");
        public static readonly Guid JobSiteInfoSiteAddress2 = new Guid("7A9D9F7E-02EB-4592-84C4-B089E7465EDB");
        public static readonly Guid JobSiteInfoSiteCity = new Guid("C0A08BB9-DCB4-47CC-A20C-912500E2C4DF");
        public static readonly Guid JobSiteInfoSiteState = new Guid("D0C9746B-D644-4B15-8392-CB2B3E43DAB5");
        public static readonly Guid JobSiteInfoSitePostalCode = new Guid("E692905A-48D4-4F20-84F6-5AAFBD2F9D59");
        public static readonly Guid JobSiteInfoSiteFullAddress = new Guid("E26D4652-8997-49F8-AE0B-2B6B797A1196");
        public static readonly Guid JobSiteInfoLatitude = new Guid("BBD5D208-1C1D-4ca7-943B-25A2D5F98F5F");
        public static readonly Guid JobSiteInfoLongitude = new Guid("62C3AA8F-DE78-425d-B484-1148A3E48558");
        public static readonly Guid JobSiteInfoValidDeliveryDays = new Guid("A4231973-85E6-4E6B-8065-D8DE8044BD64");

        public static readonly Guid BusinessObjectTrackingPoint = new Guid("7E9402E6-D426-4ff2-A88D-EFC4DE09CD7F");

        public static readonly Guid TrackingPointBusinessPropertyDate = new Guid("C5C439A4-71ED-4378-BFF7-1B8E173F572C");
        public static readonly Guid TrackingPointBusinessPropertyIsCompleted = new Guid("A8F65C0E-D9BF-467E-BC75-F0C7655565D3");
        /// <summary>
        /// User is a lookahead key using AvailableUsersLookupExpression. SelectionList is a key
        /// with a null value. UserId and SelectionListId have no entry.
        /// </summary>
        public static readonly Guid TrackingPointBusinessPropertyUser = new Guid("94E1BD15-8F6A-4914-96B5-C4D6F042ED73");
        public static readonly Guid TrackingPointBusinessPropertyUserId = new Guid("E5AF5CB7-95DC-43B3-96BB-290CF129B689");
        public static readonly Guid TrackingPointBusinessPropertyTextEntry = new Guid("B20A619A-822F-4A4B-8FE2-5402B6A77B77");
        public static readonly Guid TrackingPointBusinessPropertyTime = new Guid("DA55F9C6-A340-48f7-961C-22978D8D2618");
        public static readonly Guid TrackingPointBusinessPropertySelectionList = new Guid("6B48DB0F-694C-4238-A599-C7F613ACB2AA");
        public static readonly Guid TrackingPointBusinessPropertySelectionListId = new Guid("F9D1C281-D78D-4591-9CA3-6E2C10EEC1F5");
        public static readonly Guid TrackingPointBusinessPropertyDayOfWeek = new Guid("F7488F6F-8C48-4E39-A1BF-FAAA97CDAED7");

        /// <summary>
        /// The property whose owner BusinessObjectPersonnel searches for; the personnel object has
        /// no fixed id here.
        /// </summary>
        public static readonly Guid PersonnelBusinessPropertyFullname = new Guid("4E4FE395-502A-4417-AF7D-AA00FB9F8CB5");

        //OperationLibrary, used to cast to MetadataLibraryInfo for mapping method form the CostModel
        public static readonly Guid BusinessObjectMethod = new Guid("f04e28f6-bca3-4301-9b5b-ba6f9bfd62a2");

        public static readonly Guid BusinessObjectComponentItem = new Guid("E7C6DE03-F464-4245-B11A-EB4AC8EFE9D9");

        public static readonly Guid ComponentItemBusinessPropertyEntityTypeId = new Guid("CE5182D8-CB7F-491A-9401-F7FE29B13F69");

        public static readonly Guid BusinessObjectComponentAttributes = new Guid("02B0F2AB-BDDB-49A6-BB70-5180338825D8");

        public static readonly Guid BusinessPropertyPly = new Guid("FAFBE0F4-12D7-426F-98D2-EC2EC3ABA089");

        public static readonly Guid BusinessObjectPiece = new Guid("E221D94A-BE43-498D-93EA-1CF5BE94AD30");

        public static readonly Guid PieceBusinessPropertyMaterialCategoriesId = new Guid("A851F6AB-3D19-4C04-AEE2-60A20D8F9516");

        //Workbreakdown
        public static readonly Guid BusinessObjectScheduledEntities = new Guid("BF207472-B147-4BC9-B01B-374CFB244788");

        public static readonly Guid ScheduledEntityBusinessPropertyScheduledUnitSize = new Guid("39D86276-1E70-44D4-A1AC-89872462AFD8");
        public static readonly Guid ScheduledEntityBusinessPropertyWorkstationName = new Guid("5495D039-AD1C-4B41-B555-76C36B7A9D99");

        public static readonly Guid ProjectNotesSummary = new Guid("65D66A34-B547-419E-A8E8-528933EFD657");
        public static readonly Guid ProjectNotesDelivery = new Guid("A527D4B1-CF56-480E-8475-83971343CA29");

        //User Defined Field
        public static readonly Guid BusinessObjectUserDefinedField = new Guid("D249DE53-E067-4DEB-BC22-7869196C0FD8");
        /// <summary>
        /// Value is a lookahead key with a null value; UDFID has no entry.
        /// </summary>
        public static readonly Guid UserDefinedFieldBusinessPropertyValue = new Guid("C5634307-E788-4B95-B5B7-BD86B1577D99");
        public static readonly Guid UserDefinedFieldBusinessPropertyUDFID = new Guid("54EC3951-3B3C-481D-A8BC-1A45F8D4ADBA");

        //metadata to support filtering and Sorting for the Banding Pack ArrangementSelectionControl
        public static readonly Guid BusinessObjectBandingPack = new Guid("8ef56755-4e38-43f4-9a59-0faa74676023");

        public static readonly Guid BusinessObjectMultiQuote = new Guid("c9d32a65-ecc3-4510-8420-f899cb53e5a9");

        public static readonly Guid BusinessObjectSealGroup = new Guid("fceaf265-df37-487b-a4f6-d0964e982a06");

        public static readonly Guid BusinessObjectVariableValue = new Guid("D0A1A385-4B84-4767-BDCF-E614848F219A");

        /// <summary>
        /// A lookahead key with a null value.
        /// </summary>
        public static readonly Guid VariableValueBusinessPropertyValue = new Guid("49BFE37B-BBE7-40B8-845F-9BC5EFCE0251");

        public static readonly Guid BusinessObjectWorkAssignment = new Guid("76F3986E-25C3-4CD7-8E2E-2DF7CB453477");

        /// <summary>
        /// CreatedBy, AssignedTo and AssignedFrom use AvailableUsersLookupExpression. Type, Status
        /// and Priority name the AssignmentType, AssignmentStatus and AssignmentPriority
        /// categories. Summary has no entry.
        /// </summary>
        public static readonly Guid WorkAssignmentBusinessPropertyCreatedBy = new Guid("EAFF9E64-010C-4C36-A783-02DEAD513FDE");
        public static readonly Guid WorkAssignmentBusinessPropertyAssignedTo = new Guid("11715218-DC66-409A-8377-920075E9106D");
        public static readonly Guid WorkAssignmentBusinessPropertyAssignedFrom = new Guid("74A883DD-12DC-4821-A494-3A3E07DFF1C9");
        public static readonly Guid WorkAssignmentBusinessPropertySummary = new Guid("4A52611B-B4DC-4852-A212-4C4DD1207CA9");
        public static readonly Guid WorkAssignmentBusinessPropertyType = new Guid("B48B8543-7EA0-485E-8D39-C7B38B1037EC");
        public static readonly Guid WorkAssignmentBusinessPropertyStatus = new Guid("A55E05E8-64BC-4608-A737-92BA9E5C4AFB");
        public static readonly Guid WorkAssignmentBusinessPropertyPriority = new Guid("4894FA44-B8C9-4C68-81C4-C8B93F3AD122");

        public static readonly Guid BusinessObjectItemCostBreakdown = new Guid("C5922DFF-7B3C-4880-BE5D-5656B8863995");

        public static readonly Guid ItemCostBreakdownWorkUnitsProperty = new Guid("7B9D9711-2A50-49DE-B285-EFE8C289C37A");
        public static readonly Guid ItemCostBreakdownUnitCostProperty = new Guid("32AA81FC-AF62-4D3E-A7BE-F20295F75622");

        public static readonly Guid BusinessObjectCalendarUnit = new Guid("958DCAE9-5414-4ADA-AC0D-ABAD8519FE9F");

        public static readonly Guid CalendarUnitBusinessPropertyScheduledPriority = new Guid("379184B7-E944-47C8-9034-A36FB6BD5BE4");
        public static readonly Guid CalendarUnitBusinessPropertyUnitSize = new Guid("C0E320CD-6988-41ca-8A1C-ECAF283C2A2D");
        public static readonly Guid CalendarUnitBusinessPropertyScheduledUnitSize = new Guid("71E21E0F-FD5B-4851-857E-D3D6D2E33C11");

        /// <summary>
        /// This object and its two properties supply every facility and facility postal address
        /// lookup in the lookahead table, for OrderTransaction and Structure alike.
        /// </summary>
        public static readonly Guid BusinessObjectFacilityRelation = new Guid("53F964FA-937F-48DF-997B-5F28BA34C06C");
        public static readonly Guid FacilityRelationBusinessPropertyFacilityName = new Guid("02668B12-C29A-4244-93C8-26F85F317B55");
        public static readonly Guid FacilityRelationBusinessPropertyFacilityPostalAddress = new Guid("FEB6FD47-D88B-43BB-AC6A-58F2ED08D464");

        /// <summary>
        /// Mapped from CommonBusinessObjectType.SupplierGroup; none of its properties has a
        /// lookahead entry.
        /// </summary>
        public static readonly Guid BusinessObjectSupplierGroup = new Guid("26EB5043-6C5C-422E-AFB7-4DFD413D8D91");

        public static readonly Guid SupplierGroupBusinessPropertySupplierGroupReference = new Guid("0E6F25BE-253A-4D87-9BD8-AB0F51114C63");
        public static readonly Guid SupplierGroupBusinessPropertySupplierGroupDescription = new Guid("651B6FB6-0AC5-4907-914C-F4FC98928CF8");
        public static readonly Guid SupplierGroupBusinessPropertyNotesID = new Guid("36D5CA79-5F5F-4D17-AC23-C68084252D81");
        public static readonly Guid SupplierGroupBusinessPropertyNotes = new Guid("91107DE4-4EE3-46F8-91E2-43F8754D2029");
        public static readonly Guid SupplierGroupBusinessPropertyFormattedNotes = new Guid("0A2A0B9D-775A-4DEB-A366-29B33C90B6C0");
        public static readonly Guid SupplierGroupBusinessPropertySupplierName = new Guid("16EF6FF7-9398-4034-8BA1-975D2638AED3");
        public static readonly Guid SupplierGroupBusinessPropertySupplierId = new Guid("5C1AD128-A174-4DC2-9CEC-37B13C834592");

        /// <summary>
        /// The same Guid as BusinessObjectMethod, written in upper case, so either name finds the
        /// same registered entity.
        /// </summary>
        public static readonly Guid MethodsBusinessObjectMetadataId = new Guid("F04E28F6-BCA3-4301-9B5B-BA6F9BFD62A2");

        public static readonly Guid BusinessObjectTransactionService = new Guid("FE35C2F6-0828-4595-9DA5-CAD5B6F759D3");

        public static readonly Guid TransactionServicePropertyServiceName = new Guid("92B16418-D54D-47C9-AF4F-CD682CCB8D5B");

        public static readonly Guid BusinessObjectService = new Guid("230E744B-FFE9-4407-B3C7-F32301DBC0C8");

        public static readonly Guid BusinessObjectTrip = new Guid("377A5DA3-21A7-43B0-84A7-8FD0BC7C2EB2");

        public static readonly Guid TripBusinessPropertyCalendarName = new Guid("8707B983-63E4-49E1-B78C-0ABB0B2160BD");
        public static readonly Guid TripBusinessPropertyReferenceNumber = new Guid("830E400B-DD90-48DA-A68F-5C49D0877FB3");
        public static readonly Guid TripBusinessPropertyDeliveryDate = new Guid("D768D72F-67B5-468A-8E2F-CEEC78ACAC77");
        public static readonly Guid TripBusinessPropertyTruck = new Guid("CF5A1EF8-0365-4331-B157-BA6802B6BA90");
        public static readonly Guid TripBusinessPropertyTrailer = new Guid("98BA92F3-D795-450E-88A7-C20D440A4D61");
        public static readonly Guid TripBusinessPropertyDriverName = new Guid("35F061DA-8188-4129-8F51-C4869667BFC9");

        public static readonly Guid BusinessObjectDynamicTripByCalendar = new Guid("1347F312-FD9B-4735-8EDD-8624230DC94B");

        public static readonly Guid BusinessObjectOrientationDefinition = new Guid("51360D05-5FB7-4656-A831-D40EDEA5F7A5");
        public static readonly Guid OrientationBusinessObjectPropertyStandard = new Guid("A0D1142C-47B3-4320-A20D-75C3A0206178");
        public static readonly Guid OrientationBusinessObjectPropertyReverse = new Guid("875D65A9-B31E-4F85-981B-4E002A64C998");

        public static readonly Guid BusinessObjectServicingPeriod = new Guid("0E5072DD-9604-43A3-9F75-4A970CB77475");

        public static readonly Guid ServicingPeriodBusinessPropertyType = new Guid("8AB15284-BD9B-4E92-846C-2DD8B6816E90");
        public static readonly Guid ServicingPeriodBusinessPropertyName = new Guid("0D233117-878D-4C70-99FB-7BA31ADA7B7B");
        public static readonly Guid ServicingPeriodBusinessPropertyScheduledDate = new Guid("BE2E431C-56D8-4035-A1F0-E99C5DC0482B");
        public static readonly Guid ServicingPeriodBusinessPropertyScheduledPriority = new Guid("5DCAAD46-F0F5-4B99-84AB-ECB02D58F8F5");
        public static readonly Guid ServicingPeriodBusinessPropertyUnitSize = new Guid("D533930F-5D5D-4FB9-B020-ECC81B188DD8");
        public static readonly Guid ServicingPeriodBusinessPropertyWorkStationName = new Guid("15B8FF44-C067-454D-BD82-3C697EDFBEB6");
        public static readonly Guid ServicingPeriodBusinessPropertyIsCompleted = new Guid("AC26CE9F-8F3B-4DBC-80CE-B0655D8A5064");

        public static readonly Guid FlattenedTrackingPoint = new Guid("DFAAC279-4CAA-486C-AD66-1A886C7BC572");

        /// <summary>
        /// The rest of each name after its Group or Structure prefix is one of the strings in
        /// ProductionIntegrationFieldNames. For example, GroupProductionCutColumn and
        /// StructureProductionCutColumn both end in ProductionCutColumn.
        /// </summary>
        public static readonly Guid GroupProductionBuiltColumn = new Guid("39E7BA77-622E-4B9C-A49C-305B220DBA8B");
        public static readonly Guid GroupProductionCutColumn = new Guid("931DF00D-4C1C-4EBD-82D8-21D75B6CD96E");
        public static readonly Guid GroupProductionPiecesCut = new Guid("F85C8B60-57D0-40B2-8CB4-8CB9F304E4DF");
        public static readonly Guid GroupProductionTotalPieces = new Guid("C211F4B0-2CA5-485D-9300-0905BCAEBE36");
        public static readonly Guid GroupProductionNominalVolumeAssembled = new Guid("B108BF93-2C8B-4CFD-BC9A-031F3873D012");
        public static readonly Guid GroupProductionTotalNominalVolume = new Guid("59A24578-8B33-4A1B-B6C3-26B1DD4EDD23");

        public static readonly Guid StructureProductionBuiltColumn = new Guid("5E7D4295-EC34-43B8-997F-4FEC3A7D19FE");
        public static readonly Guid StructureProductionCutColumn = new Guid("9F7A2C1B-ABA6-4670-9E08-8E83758A05E2");
        public static readonly Guid StructureProductionPiecesCut = new Guid("590D1F42-218C-417A-AC21-ABDB1D05E524");
        public static readonly Guid StructureProductionTotalPieces = new Guid("F5BF3F43-8D29-4547-BDF3-43D45582FDE3");
        public static readonly Guid StructureProductionNominalVolumeAssembled = new Guid("C9377105-B1CE-489D-AC5E-921B54BE789B");
        public static readonly Guid StructureProductionTotalNominalVolume = new Guid("7B081EB2-4ABB-45AD-9A3D-029D170E4919");

        /// <summary>
        /// Six name endings shared by the Group and Structure production ids above, in the same
        /// order as those ids. Exposed as IReadOnlyCollection, which offers enumeration and a count
        /// but no setter.
        /// </summary>
        public static readonly IReadOnlyCollection<string> ProductionIntegrationFieldNames = new[]
        {
            "ProductionBuiltColumn",
            "ProductionCutColumn",
            "ProductionPiecesCut",
            "ProductionTotalPieces",
            "ProductionNominalVolumeAssembled",
            "ProductionTotalNominalVolume"
        };

        /// <summary>
        /// The summary and delivery notes properties of OrderTransaction and Structure. The
        /// initializer copies field values at this point, so each referenced id must be declared
        /// above it. An id declared below would still be Guid.Empty when copied.
        /// </summary>
        public static readonly Guid[] NotesFieldBusinessPropertyIds =
        {
            OrderTransactionBusinessPropertyOTSummaryNotes,
            OrderTransactionBusinessPropertyOTDeliveryNotes,
            StructureBusinessPropertyStructureSummaryNotes,
            StructureBusinessPropertyStructureDeliveryNotes,
        };

        /// <summary>
        /// Created before _idMapper, _hiddenIds and the tables are initialized. The constructor is
        /// empty, so that order does no harm, but a constructor that touched those fields would
        /// find them null.
        /// </summary>
        private static readonly Metadata _metadata = new Metadata();
        /// <summary>
        /// Built once from ids that are already set, because static initializers run in declaration
        /// order. A duplicate key in its initializer would throw during type initialization,
        /// leaving every member of Metadata unusable.
        /// </summary>
        private static readonly Dictionary<Guid, BusinessPropertyAvailableValuesLookupInfo> _lookAheadBusinessPropertyInfo = GetLookAheadBusinessPropertyInfo();

        /// <summary>
        /// The only instance; every member reached through it reads the shared static fields.
        /// </summary>
        public static Metadata Instance
        {
            get { return _metadata; }
        }

        /// <summary>
        /// The registry itself, keyed by each entity's Id. It is static, so Add, Lookup and
        /// IIdMapper.Remove all act on this one collection.
        /// </summary>
        private static readonly KeyedCollectionEx<Guid, BaseEntity> _idMapper = new KeyedCollectionEx<Guid, BaseEntity>(e => e.Id);
        /// <summary>
        /// Returns the live collection, not a copy, so entities added through it skip the hidden-id
        /// check in Add.
        /// </summary>
        public KeyedCollectionEx<Guid, BaseEntity> Entities
        {
            get { return _idMapper; }
        }
        
        /// <summary>
        /// Ids that Lookup treats as absent. As a List it can hold an id more than once, and each
        /// Contains is a linear scan.
        /// </summary>
        private static readonly List<Guid> _hiddenIds = new List<Guid>();
        /// <summary>
        /// Built from ids declared above it, like the lookahead table.
        /// </summary>
        private static readonly Dictionary<CommonBusinessObjectType, Guid> _businessObjectTypeIds = GetBusinessObjectTypeIds();

        /// <summary>
        /// Returns the shared dictionary itself, so changes made through it are seen by
        /// ContainsLookup and TryGetLookup.
        /// </summary>
        public Dictionary<Guid, BusinessPropertyAvailableValuesLookupInfo> LookAheadBusinessPropertyInfo
        {
            get { return _lookAheadBusinessPropertyInfo; }
        }

        private Metadata()
        {
        }

        /// <summary>
        /// Returns null when the id is hidden or not registered. It also returns null when the id
        /// is registered as something other than BusinessObjectMetadata, because the as cast turns
        /// a mismatched type into null.
        /// </summary>
        public static BusinessObjectMetadata GetBusinessObjectMetadata(Guid id)
        {
            return Instance.Lookup(id) as BusinessObjectMetadata;
        }

        /// <summary>
        /// Resolves the enum through _businessObjectTypeIds and then through the registry. An enum
        /// value missing from the map throws ArgumentException. A mapped value whose object is
        /// unregistered, hidden or of another type throws InvalidOperationException. For example,
        /// StructureDeliveryGroup and DeliveryGroup both resolve to BusinessObjectDeliveryGroup.
        /// </summary>
        public static BusinessObjectMetadata GetBusinessObjectMetadata(CommonBusinessObjectType businessObjectType)
        {
            Guid boId;
            if (!_businessObjectTypeIds.TryGetValue(businessObjectType, out boId))
            {
                // The f format writes the enum member's name into the message.
                throw new ArgumentException(string.Format("Value {0:f} has not been mapped.", businessObjectType), "businessObjectType");
            }
            var bom = GetBusinessObjectMetadata(boId);
            return bom ?? 
                throw new InvalidOperationException("Metadata has not been initialized.");
        }

        /// <summary>
        /// A property with a non-empty SourcePropertyId is checked under that source id, and its
        /// own Id is ignored; otherwise its own Id is used. A key whose value is null still counts,
        /// so this can be true while TryGetLookup yields null.
        /// </summary>
        public bool ContainsLookup(BusinessPropertyMetadata property)
        {
            return property.SourcePropertyId == Guid.Empty ?
                _lookAheadBusinessPropertyInfo.ContainsKey(property.Id) :
                _lookAheadBusinessPropertyInfo.ContainsKey(property.SourcePropertyId);
        }

        /// <summary>
        /// Picks the key the same way as ContainsLookup. A property whose SourcePropertyId is
        /// OrderTransactionBusinessPropertyOTCategory gets OTCategory's entry, the OrderCategory
        /// list, whatever its own Id is. For FacilityMarket it returns true with lookUp null, so
        /// callers must test lookUp as well as the result.
        /// </summary>
        public bool TryGetLookup(BusinessPropertyMetadata property, out BusinessPropertyAvailableValuesLookupInfo lookUp)
        {
            return property.SourcePropertyId == Guid.Empty ?
                _lookAheadBusinessPropertyInfo.TryGetValue(property.Id, out lookUp) :
                _lookAheadBusinessPropertyInfo.TryGetValue(property.SourcePropertyId, out lookUp);
        }

        /// <summary>
        /// Maps a property id to the info that supplies its available values. The info is built in
        /// four shapes: a business object and one of its properties; the same plus a selection list
        /// category; a category alone; or AvailableUsersLookupExpression. A null value keeps the id
        /// counted as having a lookup without giving any info.
        /// </summary>
        private static Dictionary<Guid, BusinessPropertyAvailableValuesLookupInfo> GetLookAheadBusinessPropertyInfo()
        {
            return new Dictionary<Guid, BusinessPropertyAvailableValuesLookupInfo>()
            {
                { ReferenceNumberBusinessPropertyTransactionStatus, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectOrderTransaction, OrderTransactionBusinessPropertyOTStatus) },

                { ReferenceNumberBusinessPropertyCategory, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectOrderTransaction, OrderTransactionBusinessPropertyOTCategory,
                    ApplicationSelectionListCategoryType.OrderCategory) },

                { ReferenceNumberBusinessPropertyCustomerName, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectOrderTransaction, OrderTransactionBusinessPropertyCustomerName) },

                { ReferenceNumberBusinessPropertyCustomerID, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectOrderTransaction, OrderTransactionBusinessPropertyCustomerNameId) },

                { ProjectBusinessPropertyProjectCategory, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.ProjectCategory) },

                { ProjectBusinessPropertyFacilityName, null },

                { OrderTransactionBusinessPropertyOTStatus, null },

                { OrderTransactionBusinessPropertyOTCategory, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.OrderCategory) },

                { OrderTransactionBusinessPropertySalesArea, null },

                { OrderTransactionBusinessPropertySalesPersonName, new BusinessPropertyAvailableValuesLookupInfo(AvailableUsersLookupExpression) },

                { OrderTransactionBusinessPropertyPaymentType, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectOrderTransaction, OrderTransactionBusinessPropertyPaymentTypeList,
                    ApplicationSelectionListCategoryType.MethodOfPayment) },

                { OrderTransactionBusinessPropertyCustomerName, null },

                { OrderTransactionBusinessPropertyCustomerAlternateName, null },

                { OrderTransactionBusinessPropertyCustomerNameId, null },

                { OrderTransactionBusinessPropertyOTDeliveryArea, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectJobSiteInfo, JobSiteInfoSalesDeliveryAreaName) },

                { StructureBusinessPropertyStructureDeliveryArea, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectJobSiteInfo, JobSiteInfoSalesDeliveryAreaName) },

                { ProductionGroupBusinessPropertyProductionGroupType, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.ProductionGroupType) },

                { DeliveryGroupBusinessPropertyDeliveryGroupType, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.DeliveryGroupType) },

                { TrackingPointBusinessPropertyUser, new BusinessPropertyAvailableValuesLookupInfo(AvailableUsersLookupExpression) },

                { TrackingPointBusinessPropertySelectionList, null },

                { UserDefinedFieldBusinessPropertyValue, null },

                { VariableValueBusinessPropertyValue, null },

                { WorkAssignmentBusinessPropertyCreatedBy, new BusinessPropertyAvailableValuesLookupInfo(AvailableUsersLookupExpression) },

                { WorkAssignmentBusinessPropertyAssignedTo, new BusinessPropertyAvailableValuesLookupInfo(AvailableUsersLookupExpression) },

                { WorkAssignmentBusinessPropertyAssignedFrom, new BusinessPropertyAvailableValuesLookupInfo(AvailableUsersLookupExpression) },

                { WorkAssignmentBusinessPropertyType, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.AssignmentType) },

                { WorkAssignmentBusinessPropertyStatus, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.AssignmentStatus) },

                { WorkAssignmentBusinessPropertyPriority, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.AssignmentPriority) },

                { OrderTransactionBusinessPropertyOTDesignFacility, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityName) },

                { OrderTransactionBusinessPropertyOTDesignFacilityPostalAddress, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityPostalAddress) },

                { OrderTransactionBusinessPropertyOTManufacturingFacility, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityName) },

                { OrderTransactionBusinessPropertyOTManufacturingFacilityPostalAddress, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityPostalAddress) },

                { OrderTransactionBusinessPropertyOTShippingFacility, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityName) },

                { OrderTransactionBusinessPropertyOTShippingFacilityPostalAddress, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityPostalAddress) },

                { StructureBusinessPropertyStructureDesignFacility, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityName) },

                { StructureBusinessPropertyStructureDesignFacilityPostalAddress, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityPostalAddress) },

                { StructureBusinessPropertyStructureManufacturingFacility, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityName) },

                { StructureBusinessPropertyStructureManufacturingFacilityPostalAddress, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityPostalAddress) },

                { StructureBusinessPropertyStructureShippingFacility, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityName) },

                { StructureBusinessPropertyStructureShippingFacilityPostalAddress, new BusinessPropertyAvailableValuesLookupInfo(BusinessObjectFacilityRelation, FacilityRelationBusinessPropertyFacilityPostalAddress) },

                { StructureBusinessPropertyStructureCategory, new BusinessPropertyAvailableValuesLookupInfo(ApplicationSelectionListCategoryType.StructureCategory) },

                { StructureBusinessPropertyEstimator, null },

                { StructureBusinessPropertyDesigner, null },
                
                { FacilityMarket, null },
                
                { FacilityRegion, null },
                
                { OrderTransactionBusinessPropertyOTEstimator, null },
                
                { OrderTransactionBusinessPropertyOTDesigner, null },
                
                { ProjectBusinessPropertyBuilderName, null },
                
                { ProjectBusinessPropertyBuilderAlternateName, null },
                
                { ProjectBusinessPropertyBuilderNameId, null },
            };
        }

        /// <summary>
        /// Ten enum values map to eight ids. DeliveryGroup and StructureDeliveryGroup share
        /// BusinessObjectDeliveryGroup, and ProductionGroup and StructureProductionGroup share
        /// BusinessObjectProductionGroup. Any other enum value makes GetBusinessObjectMetadata
        /// throw ArgumentException.
        /// </summary>
        private static Dictionary<CommonBusinessObjectType, Guid> GetBusinessObjectTypeIds()
        {
            return new Dictionary<CommonBusinessObjectType, Guid>()
            {
                { CommonBusinessObjectType.Project, BusinessObjectProject },
                { CommonBusinessObjectType.OrderTransaction, BusinessObjectOrderTransaction },
                { CommonBusinessObjectType.Structure, BusinessObjectStructure },
                { CommonBusinessObjectType.DeliveryGroup, BusinessObjectDeliveryGroup },
                { CommonBusinessObjectType.StructureDeliveryGroup, BusinessObjectDeliveryGroup },
                { CommonBusinessObjectType.ProductionGroup, BusinessObjectProductionGroup },
                { CommonBusinessObjectType.StructureProductionGroup, BusinessObjectProductionGroup },
                { CommonBusinessObjectType.Item, BusinessObjectItem },
                { CommonBusinessObjectType.InvoiceGroup, BusinessObjectInvoiceGroup },
                { CommonBusinessObjectType.SupplierGroup, BusinessObjectSupplierGroup },
            };
        }

        /// <summary>
        /// Null entities are ignored without error. A hidden id is checked only at this moment, so
        /// an entity added while its id is hidden is never stored. A later UnhideEntity does not
        /// bring it back, and Lookup keeps returning null for it.
        /// </summary>
        internal void Add(BaseMetadata entity)
        {
            if (entity != null && _hiddenIds.Contains(entity.Id))
            {
                return; // We don't mind if the hidden entities are not registered
            }

            if (entity != null)
            {
                _idMapper.Add(entity);
            }
        }

        /// <summary>
        /// The hidden check comes first, so a registered entity whose id is hidden gives null.
        /// Unlike GetBusinessObjectMetadata, it returns an entity of any registered type, as
        /// object.
        /// </summary>
        public object Lookup(Guid id)
        {
            if (_hiddenIds.Contains(id))
            {
                return null;
            }

            // Tested before the indexer so that only registered ids reach it; an unregistered id
            // falls through to null.
            if (_idMapper.Contains(id))
            {
                return _idMapper[id];
            }

            return null;
        }

        /// <summary>
        /// Does not consult the hidden list, so it can return true for an id that Lookup answers
        /// with null.
        /// </summary>
        public bool ContainsKey(Guid id)
        {
            return _idMapper.Contains(id);
        }

        /// <summary>
        /// Leaves the registry untouched: a stored entity stays there and shows in Lookup again
        /// after UnhideEntity. Calling this twice lists the id twice.
        /// </summary>
        public void HideEntity(Guid id)
        {
            _hiddenIds.Add(id);
        }

        /// <summary>
        /// List.Remove drops one occurrence, so an id hidden twice stays hidden after one call; an
        /// id that is not listed is ignored.
        /// </summary>
        public void UnhideEntity(Guid id)
        {
            _hiddenIds.Remove(id);
        }

        #region IDictionary Members

        /// <summary>
        /// The IIdMapper entry point. It rejects null, values that are not BaseMetadata, and a key
        /// that differs from the entity's Id, then goes through Add, so the hidden-id check still
        /// applies. For example, key A with an entity whose Id is B throws ArgumentException naming
        /// both ids.
        /// </summary>
        void IIdMapper.Add(Guid id, object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // The pattern binds entity only when the type test succeeds, which is why the id
            // comparison sits in the else branch.
            if (!(value is BaseMetadata entity))
            {
                throw new ArgumentException(string.Format("Only values of type '{0}' can be added to the MetaData cache.", typeof(BaseMetadata).Name));
            }
            else if (id != entity.Id)
            {
                var message = string.Format("The submitted id [{0}] does not match the id on the submitted entity [{1}].", id, entity.Id);
                throw new ArgumentException(message);
            }
            this.Add(entity);
        }

        /// <summary>
        /// Removes from the registry without reading or changing the hidden list. So a hidden id
        /// that is removed and then added again while still hidden is not stored.
        /// </summary>
        bool IIdMapper.Remove(Guid id)
        {
            return _idMapper.Remove(id);
        }
        #endregion

        // The ids of two business objects that no fixed id names, for the management integration
        // (part 153), which compares a property's foreign object with them: each is the business
        // object that owns a property whose id is fixed above (the selection list item's value, the
        // personnel's full name), read from the loaded metadata. Null until that property's object
        // is loaded, so that no foreign object compares equal before then.

        /// <summary>
        /// The id of the application selection list item business object.
        /// </summary>
        public static Guid? ApplicationSelectionListItem
        {
            // Computed on every read, with no caching, by the search in GetOwnerBusinessObjectId.
            get { return GetOwnerBusinessObjectId(ApplicationSelectionListItemBusinessPropertyValue); }
        }

        /// <summary>
        /// The id of the personnel business object.
        /// </summary>
        public static Guid? BusinessObjectPersonnel
        {
            // Like ApplicationSelectionListItem, it searches the registry each time it is read.
            get { return GetOwnerBusinessObjectId(PersonnelBusinessPropertyFullname); }
        }

        /// <summary>
        /// The business object that owns the property: its own BusinessObjectMetadataId where the
        /// property is stored alone, else the loaded business object listing it; null where neither.
        /// </summary>
        private static Guid? GetOwnerBusinessObjectId(Guid propertyId)
        {
            // First path: the property is registered, not hidden, and has a non-empty
            // BusinessObjectMetadataId. A hidden property makes Lookup return null, so the search
            // moves on to the scan below.
            if (Instance.Lookup(propertyId) is BusinessPropertyMetadata property && property.BusinessObjectMetadataId != Guid.Empty)
            {
                return property.BusinessObjectMetadataId;
            }

            // Scans the registry directly, bypassing the hidden list. It returns the Id of the
            // first BusinessObjectMetadata, in collection order, whose Properties contain the id,
            // passing over objects whose Properties is null. When nothing matches, FirstOrDefault
            // gives null and ?.Id makes that a null Guid?.
            return _idMapper.OfType<BusinessObjectMetadata>().FirstOrDefault(bo => bo.Properties != null && bo.Properties.Any(p => p.Id == propertyId))?.Id;
        }
    }
}
