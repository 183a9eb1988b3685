/*
 * Declares a postal address lookup whose owner id is nullable and paired with a PostalAddressType
 * passed as ownerType.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
	using LormeNix.Common.BusinessEntities.ContactInformation;
	using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

	public interface IPostalAddressRepository
	{
		PostalAddressModel GetPostalAddress(
			long? ownerDatabaseId,
			PostalAddressType ownerType);
	}
}
