/*
 * Declares email address reads: all active addresses, one personnel address by Guid, and standard
 * contacts for an owner.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectEmails
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
	using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
	using LormeNix.Administration.BusinessEntities.TrackingPoints;

	public interface IEmailAddressRepository
	{
		IEnumerable<EmailAddressModel> GetActiveEmailAddresses();

		EmailAddressModel GetPersonnelEmailAddress(Guid personnelId);

		/// <summary>
		/// The owner is given as a long id plus a BusinessObjectType, the same pair the email
		/// message and tracking interfaces use.
		/// </summary>
		IStandardContactsModel GetStandardContacts(long ownerId, BusinessObjectType ownerType);
	}
}
