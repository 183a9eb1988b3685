/*
 * Declares the shared vocabulary for the TalmeRa integration: enums that classify attachments and
 * API versions, plus read-only data-transfer interfaces in a second namespace. The interfaces nest
 * into each other, so a project carries address and contact records, an attachment listing carries
 * attachment records, and a file request carries a file-access record. Consumers walk from a
 * top-level record down to these. Every interface member is a getter only, and no state or
 * behaviour lives here.
 */
using System.Collections.Generic;
using System.ComponentModel;


namespace LormeNix.ModelApp.Interfaces.TalmeRaInterfaces
{
    /// <summary>
    /// Holds the text placed in the Description attributes below. Attribute arguments must be
    /// compile-time constants, so these are const fields rather than readonly ones.
    /// </summary>
    internal class TalmeRaStrings
    {
        internal const string MiscAttachment = "0";
        internal const string MmdlAttachment = "1";
        internal const string ProdMmdlAttachment = "2";
    }

    /// <summary>
    /// Each member gets its implicit value (0 to 3) plus a Description string from TalmeRaStrings.
    /// Code that looks members up by that description depends on the constants staying distinct.
    /// </summary>
    public enum BCCLocationAttachmentType
    {
        [Description(TalmeRaStrings.MiscAttachment)]
        MiscAttachment,

        [Description(TalmeRaStrings.MmdlAttachment)]
        MmdlAttachment,

        [Description(TalmeRaStrings.ProdMmdlAttachment)]
        ProdMmdlAttachment,
        /// <summary>
        /// No Description attribute is attached here, so reflection that reads DescriptionAttribute
        /// finds none for this member.
        /// </summary>
        MaterialList
    }
    /// <summary>
    /// Values are implicit and positional (MaterialList is 0, PDFFile is 5). Inserting a member
    /// anywhere but the end shifts every later number, which matters wherever these values are
    /// stored or cast.
    /// </summary>
    public enum BCCAttachmentType
    {
        MaterialList,
        MiveLor,
        Misc,
        Shared,
        // Part 066 uploads its floor analysis exports as this.
        CreativeData,
        // Part 020 uploads a view of a job printed to PDF as this.
        PDFFile,
    }

    /// <summary>
    /// Each member's number equals its version, so (int)V7 is 7.
    /// default(TalmeRaIntegration_API_Version) is 0, which matches no named member.
    /// </summary>
    public enum TalmeRaIntegration_API_Version
    {
        V1 = 1,
        V2 = 2,
        V3 = 3,
        V4 = 4,
        V5 = 5,
        V6 = 6,
        V7 = 7,
        V8 = 8,
        V9 = 9,
        V10 = 10
    }
}


namespace LormeNix.Common.TalmeRaAPIAccess
{
    public interface IDealerDTO
    {
        int OrganizationId { get; }
        string Name { get; }
        string PhoneNumber { get; }
        IAddressDTO AddressDto { get; }
    }

    /// <summary>
    /// Groups a project's attachments with the names and ids of its dealer and builder.
    /// AttachmentsDto is a mutable List even though the property itself has no setter.
    /// </summary>
    public interface IProjectAttachmentDTO
    {
        string ProjectName { get; }
        int ProjectId { get; }
        string DealerName { get; }
        int DealerId { get; }
        string BuilderName { get; }
        int BuilderId { get; }
        List<IAttachmentDTO> AttachmentsDto { get; }
    }

    public interface IAttachmentDTO
    {
        string AttachmentName { get; }
        int AttachmentId { get; }
        string FolderPath { get; }
        string LastModified { get; }
    }

    /// <summary>
    /// Every field except the two organization and builder ids is a string, including the dates,
    /// hours and square footage. Callers parse these values themselves.
    /// </summary>
    public interface IDesignServiceTicketDTO
    {
        int OwningOrganizationId { get; }
        int BuilderId { get; }
        string ProjectId { get; }
        string TicketId { get; }
        string DisplayId { get; }
        string ServiceRequest { get; }
        string DesignStatus { get; }
        string DesignerName { get; }
        string ActualSquareFootage { get; }
        string ActualStart { get; }
        string ActualFinish { get; }
        string ProjectedStart { get; }
        string RequestedFinish { get; }
        string RequestedFinishPeriod { get; }
        string DrawingReferenceFramerFile { get; }
        string DrawingReferenceMaterialListFile { get; }
        string Notes { get; }
        string TicketPriority { get; }
        string ActualDesignHours { get; }
    }

    /// <summary>
    /// ParentOrganizationDto has the same type as this interface, so a location chain is walked by
    /// following parents until one is null.
    /// </summary>
    public interface ILocationDTO
    {
        int OrganizationId { get; }
        bool OrganizationUpgraded { get; } 
        string OrganizationType { get; }
        string Name { get; }
        ILocationDTO ParentOrganizationDto { get; }
        IAddressDTO AddressDto { get; }
        string PhoneNumber { get; }
        string StoreNumber { get; }
    }

    /// <summary>
    /// PhoneNumber is a long here, whereas the other records in this namespace expose phone numbers
    /// as strings.
    /// </summary>
    public interface IBuilderDTO
    {
        int BuilderId { get; }
        string CustomerNumber { get; }
        string Name { get; }
        string BuilderStatus { get; }
        string ProjectsPerYear { get; }
        int OwningOrganizationId { get; }
        IAddressDTO AddressDto { get; }
        long PhoneNumber { get; }
        int DealerId { get; }
    }

    /// <summary>
    /// This interface is to hold a subset of design service ticket data. 
    /// Currently, we don't need much more than this.
    /// </summary>
    public interface ITempDesignServiceTicketDTO
    {
        /// <summary>
        /// TicketId is an int here but a string in IDesignServiceTicketDTO, so converting between
        /// the two needs a parse.
        /// </summary>
        int TicketId { get; }
        string DisplayId { get; }
    }
    
    public interface IProjectDTO
    {
        string Name { get; }
        string ProjectName { get; }
        int ProjectId { get; }
        string ProjectNumber { get; }
        string ProjectType { get; }
        string ProjectPriority { get; }
        string ProjectStatus { get; }
        string PurchaseOrderNumber { get; }
        string SpecifierPlanNumber { get; }
        int OwningOrganizationId { get; }
        int BuilderId { get; }
        /// <summary>
        /// DealerId is nullable, so a project need not have a dealer, while BuilderId is always an
        /// int.
        /// </summary>
        int? DealerId { get; }
        string BuildingOption { get; }
        string PlanName { get; }
        string Specifier { get; }
        int SalesStatusId { get; }
        string SalesStatusDefinition{  get; }
        IAddressDTO AddressDto { get; }
        IBuilderContactDTO BuilderContactDto { get; }
        IDealerContactDTO DealerContactDto { get; }
        IDeliveryContactDTO DeliveryContactDto { get; }
    }

    /// <summary>
    /// Project Sales Status data being passed into API
    /// </summary>
    public interface IProjectSalesStatusDTO
    {
        string Description { get; }
        int SalesStatusId { get; }
    }

    public interface IBuilderContactDTO
    {
        int ContactId { get; }
        string FirstName { get; }
        string LastName { get; }
        string PhoneNumber { get; }
        string Email { get; }
        string Title { get; }
    }

    public interface IDealerContactDTO
    {
        int ContactId { get; }
        string FirstName { get; }
        string LastName { get; }
        string PhoneNumber { get; }
        string Email { get; }
        string Title { get; }
    }

    public interface IDeliveryContactDTO
    {
        int ContactId { get; }
        string FirstName { get; }
        string LastName { get; }
        string PhoneNumber { get; }
        string Email { get; }
        string Title { get; }
    }

    /// <summary>
    /// Combines the identifiers for a file operation with its outcome, including ReturnCode,
    /// ErrorMsg and Status, and the file-access record to use. All identifiers except the three
    /// ints are strings.
    /// </summary>
    public interface IFileRequestDTO
    {
        int OwningOrganizationId { get; }
        int BuilderId { get; }
        int ProjectId { get; }
        string FileName { get; }
        string AttachmentId { get; }
        string LockId { get; }
        string CollisionId { get; }
        string OverwriteToken { get; }   
        string ModifiedByDisplayName { get; }
        string ErrorMsg { get; }
        string ReturnCode { get; }
        string Status { get; }
        string AttachmentType { get; }
        IFileAccessDTO FileAccessDto { get; }
        string CreatedDate { get; }
        string LastModified { get; }
        string FolderPath { get; }
    }

    /// <summary>
    /// Carries a storage location (bucket, key, region) together with credential fields and an
    /// expiration, all as strings.
    /// </summary>
    public interface IFileAccessDTO
    {
        string Bucket { get; }
        string Key { get; }
        string Region { get; }
        string Token { get; }
        string AccessKeyId { get; }
        string SecretAccessKey { get; }
        string AttachmentId { get; }
        string Expiration { get; }
    }

    public interface IConfirmResponseDTO
    {
        string FileName { get; }
        string ReturnCode { get; }
        string ErrorMsg { get; }
        string ModifiedByDisplayName { get; }    
        string LastModified { get; }
    }

    /// <summary>
    /// Pairs each attachment identifier with a MaterialList-prefixed counterpart, so one
    /// confirmation can cover a file and its material list together.
    /// </summary>
    public interface IConfirmRequestDTO
    {
        string AttachmentType { get; }
        string AttachmentId { get; }
        string CollisionId { get; }
        string LockId { get; }
        string Key { get; }
        string MaterialListAttachmentId { get; }
        string MaterialListCollisionId { get; }
        string MaterialListLockId { get; }
        string MaterialListKey { get; }
    }

    /// <summary>
    /// Exposes the country both as a name and as CountryId; nothing here keeps the two consistent.
    /// </summary>
    public interface IAddressDTO
    {
        int AddressId { get; }
        string AddressLine1 { get; }
        string AddressLine2 { get; }
        string Country { get; }
        int CountryId { get; }
        string Region { get; }
        string PostalCode { get; }
        string City { get; }
    }

}
