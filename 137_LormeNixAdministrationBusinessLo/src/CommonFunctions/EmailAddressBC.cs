/*
 * Keeps a collection of email address entities consistent while callers add, update, remove and
 * validate entries. Each operation returns a BrokenRule for the first problem found, or null when
 * the change is accepted. Add and update run their uniqueness checks before touching the
 * collection, so a rejected change leaves it as it was. Uniqueness compares values
 * case-insensitively, and a match with the same Id counts as the entry itself. Update re-inserts
 * the entry and then moves the default flag to it if it is marked default, and CanDeleteEmail
 * guards that flag on delete.
 */
namespace LormeNix.Administration.BusinessLogic.CommonFunctions
{
    using System;
    using System.Globalization;

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.UserManagement;
    using LormeNix.Common.BusinessEntities.ContactInformation;
    using LormeNix.Foundation.Validation;
    using LormeNix.Foundation.Validation.Rule;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// This class manages Email Address items.
    /// </summary>
    public class EmailAddressBC : ChildEntityBC<EmailAddress>
    {
        #region Constants

        /// <summary>
        /// Rule ids, description ids and property names carried by each BrokenRule built here, so a
        /// returned rule can be looked up and tied to the offending field.
        /// </summary>
        private const string DeleteDefaultRuleId = "EmailAddress_Delete_Default";
        private const string DescriptionNotUniqueDescriptionId = "EmailAddress_Description_NotUnique";
        private const string EmailNotUniqueDescriptionId = "EmailAddress_Email_NotUnique";
        private const string DescriptionPropertyName = "Description";
        private const string EmailPropertyName = "Email";

        #endregion

        /// <summary>
        /// The AddEmailAddress
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="EmailAddress"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule AddEmailAddress(EntityCollection<EmailAddress> emails, EmailAddress email)
        {
            // Only the email value is checked here, with no description check as in update, and
            // the default flag is left as it arrives.
            var brokenRule = CheckUniqueEmail(emails, email);
            if (brokenRule != null)
            {
                return brokenRule;
            }

            // Reached only when no other entry holds the same address, which keeps the collection
            // unique on Email.
            emails.Add(email);

            return null;
        }

        /// <summary>
        /// The UpdateEmailAddress
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="EmailAddress"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule UpdateEmailAddress(EntityCollection<EmailAddress> emails, EmailAddress email)
        {
            // Both checks run before the collection is changed, and the first failure is returned;
            // the description check is skipped when the email check fails.
            var brokenRule = CheckUniqueEmail(emails, email);
            if (brokenRule != null)
            {
                return brokenRule;
            }

            brokenRule = CheckUniqueDescription(emails, email);
            if (brokenRule != null)
            {
                return brokenRule;
            }

            // The entry is removed and then appended again, so after an update it sits at the end
            // of the collection. Default handling runs last so that it sees the entry's new
            // IsDefault value.
            BCHelper.RemoveEntityFromCollection(emails, email);
            emails.Add(email);
            UpdateDefaultEmail(emails, email);

            return null;
        }

        /// <summary>
        /// The RemoveEmailAddress
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="BaseEntity"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule RemoveEmailAddress(EntityCollection<EmailAddress> emails, BaseEntity email)
        {
            // Removal never produces a rule here; the null return keeps the same shape as the
            // other operations, and the default-flag check is left to CanDeleteEmail.
            BCHelper.RemoveEntityFromCollection(emails, email);
            return null;
        }

        /// <summary>
        /// The CanDeleteEmail
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="EmailAddress"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule CanDeleteEmail(EntityCollection<EmailAddress> emails, EmailAddress email)
        {
            // A default entry may be deleted only when it is the last one. With two entries and
            // the given one default, Count is 2 and the rule is returned; with that entry alone,
            // Count is 1 and null comes back.
            if (email.IsDefault && emails.Count > 1)
            {
                return new BrokenRule(email, DeleteDefaultRuleId);
            }

            return null;
        }

        /// <summary>
        /// The CheckUniqueDescription
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="EmailAddress"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule CheckUniqueDescription(EntityCollection<EmailAddress> emails, EmailAddress email)
        {
            // Scans in order and stops at the first case-insensitive Description match. If that
            // match has the same Id, it is the entry itself and null is returned; otherwise the
            // rule names the Description property. An entry with a null Description never matches,
            // so it always passes.
            for (var counter = 0; counter < emails.Count; counter++)
            {
                if (email.Description != null && email.Description.ToUpper() == emails[counter].Description.ToUpper())
                {
                    if (email.Id == emails[counter].Id)
                    {
                        return null; // found the same email address
                    }

                    return new BrokenRule(email, DescriptionPropertyName, DescriptionNotUniqueDescriptionId);
                }
            }

            return null;
        }

        /// <summary>
        /// The CheckUniqueEmail
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="EmailAddress"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule CheckUniqueEmail(EntityCollection<EmailAddress> emails, EmailAddress email)
        {
            for (var counter = 0; counter < emails.Count; counter++)
            {
                if (email.Email != null && emails[counter].Email != null && email.Email.ToUpper() == emails[counter].Email.ToUpper())
                {
                    if (email.Id == emails[counter].Id)
                    {
                        return null; // found the same email address
                    }

                    return new BrokenRule(email, EmailPropertyName, EmailNotUniqueDescriptionId);
                }
            }

            return null;
        }

        /// <summary>
        /// The UpdateDefaultEmail
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <param name="email">The email<see cref="EmailAddress"/></param>
        public static void UpdateDefaultEmail(EntityCollection<EmailAddress> emails, EmailAddress email)
        {
            // With an empty collection the entry becomes default. When called from
            // UpdateEmailAddress the entry has just been added, so this branch does not apply
            // there.
            if (emails.Count == 0)
            {
                email.IsDefault = true;
                return;
            }

            // A default entry clears the flag on every other entry, compared by Id, so at most one
            // default remains. An entry that is not default leaves all flags untouched.
            if (email.IsDefault)
            {
                for (var counter = 0; counter < emails.Count; counter++)
                {
                    if (email.Id != emails[counter].Id)
                    {
                        emails[counter].IsDefault = false;
                    }
                }
            }
        }

        /// <summary>
        /// The CheckValidate
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule CheckValidate(EntityCollection<EmailAddress> emails)
        {
            BrokenRule brokenRule = null;
            // Format is checked for every entry before any uniqueness check, so a malformed
            // address is reported ahead of a duplicate, even one earlier in the collection.
            foreach (var email in emails)
            {
                brokenRule = IsValidFormat(email);
                if (brokenRule != null)
                {
                    return brokenRule;
                }
            }

            // Each entry is checked against the whole collection, itself included. Because of the
            // scan order in CheckUniqueEmail, the first of two duplicates passes and the later one
            // returns the rule.
            foreach (var email in emails)
            {
                brokenRule = CheckUniqueEmail(emails, email);
                if (brokenRule != null)
                {
                    return brokenRule;
                }
            }

            return null;
        }

        /// <summary>
        /// The IsValidFormat
        /// </summary>
        /// <param name="emailAddress">The emailAddress<see cref="EmailAddress"/></param>
        /// <returns>The <see cref="BrokenRule"/></returns>
        public static BrokenRule IsValidFormat(EmailAddress emailAddress)
        {
            BrokenRule brokenRule = null;
            // A null entry yields null, so it passes format validation.
            if (emailAddress != null)
            {
                var type = new PropertyTypeRule() { Type = PropertyTypeRule.PropertyType.EmailAddress };
                // The invariant culture is passed so the rule is not given the caller's current
                // culture.
                brokenRule = type.Validate(emailAddress.Email, CultureInfo.InvariantCulture);

                // The rule is stamped with the Email property name and the entry, as the
                // uniqueness rules are, so callers can tie the failure to the field.
                if (brokenRule != null)
                {
                    brokenRule.PropertyName = EmailPropertyName;
                    brokenRule.Entity = emailAddress;
                }
            }

            return brokenRule;
        }

        /// <summary>
        /// The GetNonBlankEmailAddresses
        /// </summary>
        /// <param name="emails">The emails<see cref="EntityCollection{EmailAddress}"/></param>
        /// <returns>The <see cref="EntityCollection{EmailAddress}"/></returns>
        public static EntityCollection<EmailAddress> GetNonBlankEmailAddresses(EntityCollection<EmailAddress> emails)
        {
            var nonBlankEmails = new EntityCollection<EmailAddress>();

            //// Exclude email addresses that are blank
            foreach (var email in emails)
            {
                // Entries with a null or empty Email are dropped, while whitespace-only values are
                // kept because IsNullOrEmpty does not trim. The result is a new collection filled
                // in the order the entries are met.
                if (!string.IsNullOrEmpty(email.Email))
                {
                    nonBlankEmails.Add(email);
                }
            }

            return nonBlankEmails;
        }

        /// <summary>
        /// The GetParentTypesForChildrenOfMasterContainer
        /// </summary>
        /// <param name="masterContainerType">The masterContainerType<see cref="Type"/></param>
        /// <returns>The <see cref="Type[]"/></returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // Addresses under a Facility container report Facility as their parent; any other
            // container type, including null, falls back to Contact.
            if (masterContainerType == typeof(Facility))
            {
                return new[] { typeof(Facility) };
            }

            return new[] { typeof(Contact) };
        }
    }
}
