/*
 * Copies interface-typed builder, project, address and contact records into new concrete DTO
 * objects, field by field. ConvertProject and ConvertBuilder call the address and contact
 * converters for their nested parts and pass a null nested part through as null, so a source
 * without an address or contact gives a result with a null reference there. The methods that take
 * an interface read source properties without a null check, so a null source throws a
 * NullReferenceException. The methods share no state, and each call builds fresh objects.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal static class TalmeRaDTOConversionHelper
    {
        internal static BuilderDTO ConvertBuilder(IBuilderDTO source)
        {
            BuilderDTO result = new BuilderDTO();
            result.BuilderId = source.BuilderId;
            result.CustomerNumber = source.CustomerNumber;
            result.Name = source.Name;
            result.BuilderStatus = source.BuilderStatus;
            result.ProjectsPerYear = source.ProjectsPerYear;
            result.OwningOrganizationId = source.OwningOrganizationId;
            result.PhoneNumber = source.PhoneNumber;
            result.DealerId = source.DealerId;
            result.BuilderId = source.BuilderId;
            // The nested address is converted into its own new AddressDTO, so the result does not
            // hold the source's address object.
            result.Address = source.AddressDto == null ? null : ConvertAddress(source.AddressDto);

            return result;
        }

        internal static AddressDTO ConvertAddress(IAddressDTO source)
        {
            AddressDTO returnObj = new AddressDTO() { AddressId = source.AddressId, AddressLine1 = source.AddressLine1, AddressLine2 = source.AddressLine2, Country = source.Country, CountryId = source.CountryId, Region = source.Region, PostalCode = source.PostalCode, City = source.City };

            return returnObj;
        }

        /// <summary>
        /// Wraps free text as an address: the whole string goes into AddressLine1, and every other
        /// field keeps its default value. A single line of text is not split into city, region or
        /// postal code. A null string gives an AddressDTO whose AddressLine1 is null, with no
        /// exception.
        /// </summary>
        internal static AddressDTO ConvertAddress(string source)
        {
            AddressDTO returnObj = new AddressDTO() { AddressLine1 = source };

            return returnObj;
        }

        internal static ProjectDTO ConvertProject(IProjectDTO source)
        {
            // Each of the three contacts goes through its own converter, and each one may be null
            // independently of the others.
            ProjectDTO returnObj = new ProjectDTO
            {
                Name = source.Name,
                ProjectName = source.ProjectName,
                ProjectId = source.ProjectId,
                ProjectNumber = source.ProjectNumber,
                ProjectType = source.ProjectType,
                ProjectPriority = source.ProjectPriority,
                ProjectStatus = source.ProjectStatus,
                PurchaseOrderNumber = source.PurchaseOrderNumber,
                SpecifierPlanNumber = source.SpecifierPlanNumber,
                OwningOrganizationId = source.OwningOrganizationId,
                BuilderId = source.BuilderId,
                DealerId = source.DealerId,
                BuildingOption = source.BuildingOption,
                PlanName = source.PlanName,
                Specifier = source.Specifier,
                SalesStatusId = source.SalesStatusId,
                Address = source.AddressDto == null ? null : ConvertAddress(source.AddressDto),
                BuilderContact = source.BuilderContactDto == null ? null : ConvertBuilderContact(source.BuilderContactDto),
                DealerContact = source.DealerContactDto == null ? null : ConvertDealerContact(source.DealerContactDto),
                DeliveryContact = source.DeliveryContactDto == null ? null : ConvertDeliveryContact(source.DeliveryContactDto)
            };

            return returnObj;
        }
        /// <summary>
        /// The builder, dealer and delivery contact converters copy the same six fields into
        /// different DTO types, so a field added to one contact type must be copied in every
        /// converter that should carry it.
        /// </summary>
        internal static BuilderContactDTO ConvertBuilderContact(IBuilderContactDTO source)
        {
            BuilderContactDTO returnObj = new BuilderContactDTO()
            {
                ContactId = source.ContactId,
                FirstName = source.FirstName,
                LastName = source.LastName,
                PhoneNumber = source.PhoneNumber,
                Email = source.Email,
                Title = source.Title,
            };

            return returnObj;
        }

        internal static DealerContactDTO ConvertDealerContact(IDealerContactDTO source)
        {
            DealerContactDTO returnObj = new DealerContactDTO()
            {
                ContactId = source.ContactId,
                FirstName = source.FirstName,
                LastName = source.LastName,
                PhoneNumber = source.PhoneNumber,
                Email = source.Email,
                Title = source.Title,
            };

            return returnObj;
        }

        internal static DeliveryContactDTO ConvertDeliveryContact(IDeliveryContactDTO source)
        {
            DeliveryContactDTO returnObj = new DeliveryContactDTO()
            {
                ContactId = source.ContactId,
                FirstName = source.FirstName,
                LastName = source.LastName,
                PhoneNumber = source.PhoneNumber,
                Email = source.Email,
                Title = source.Title,
            };

            return returnObj;
        }
    }
}
