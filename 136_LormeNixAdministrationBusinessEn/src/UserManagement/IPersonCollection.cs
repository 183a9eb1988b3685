/*
 * Declares three queries, each returning one kind of contact record: postal addresses, phone
 * numbers, email addresses.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.ContactInformation;

namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    public interface IPersonCollection
    {
        IEnumerable<PostalAddress> GetPostalAddresses();
        IEnumerable<PhoneNumber> GetPhoneNumbers();
        IEnumerable<EmailAddress> GetEmailAddresses();
    }
}
