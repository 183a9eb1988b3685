using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.ContactInformation;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
	/// <summary>
	/// ICompanyProfileCollection
	/// </summary>
	public interface ICompanyProfileCollection
	{
		/// <summary>
		/// GetContacts
		/// </summary>
		/// <returns></returns>
		IEnumerable<Contact> GetContacts();

		/// <summary>
		/// GetEmailAddresses
		/// </summary>
		/// <returns></returns>
		IEnumerable<EmailAddress> GetEmailAddresses();

		/// <summary>
		/// GetPhoneNumbers
		/// </summary>
		/// <returns></returns>
		IEnumerable<PhoneNumber> GetPhoneNumbers();

		/// <summary>
		/// GetPostalAddresses
		/// </summary>
		/// <returns></returns>
		IEnumerable<PostalAddress> GetPostalAddresses();

		/// <summary>
		/// GetNotes
		/// </summary>
		/// <returns></returns>
		IEnumerable<CompanyProfileNote> GetNotes();
	}
}
