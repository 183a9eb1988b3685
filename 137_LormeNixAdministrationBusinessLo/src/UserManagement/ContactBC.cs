/*
 * Business component for Contact entities. It keeps aliases unique within a company on insert and
 * update, and it blocks deletion while other business objects depend on the contact. Validation
 * and lookups go through the ContactDAC held by the base class. Callers reach alias checks,
 * deletion checks and company contact listings through the CustomFunction dispatcher. Static
 * helpers replace a contact's contact-information collections or start a new contact for a
 * company.
 */
using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System.Linq;

namespace LormeNix.Administration.BusinessLogic.UserManagement
{
    public class ContactBC : RootEntityBC<Contact>, IAssociatesProviderBC
    {
        #region Properties

        /// <summary>
        /// Casts the base DAC to ContactDAC. The explicit cast throws InvalidCastException if the
        /// base class holds another DAC type, so every validation method needs this BC wired to a
        /// ContactDAC.
        /// </summary>
        private new Administration.DataAccess.UserManagement.ContactDAC MyDAC
        {
            get
            {
                return (Administration.DataAccess.UserManagement.ContactDAC)base.DAC;
            }
        }
        #endregion

        #region Variables

        /// <summary>
        /// Resource key attached to the Alias property when the DAC reports a duplicate alias;
        /// insert and update use the same key.
        /// </summary>
        private const string ContactAliasNotUniqueId = "Contact_Alias_NotUnique";

        #endregion

        #region Static Members
        /// <summary>
        /// Replaces the contact's email list with the given items. Nothing happens if any of the
        /// three references is null, while an empty list clears the existing addresses. The phone
        /// and postal setters below follow the same rule.
        /// </summary>
        public static void SetEmailAddresses(Contact contact, IList<EmailAddress> emailAddresses)
        {
            if (contact != null && contact.GetEmailAddresses() != null && emailAddresses != null)
            {
                contact.GetEmailAddresses().Clear();
                contact.GetEmailAddresses().AddRange(emailAddresses);
            }
        }

        public static void SetPhoneNumbers(Contact contact, IList<PhoneNumber> phoneNumbers)
        {
            if (contact != null && contact.GetPhoneNumbers() != null && phoneNumbers != null)
            {
                contact.GetPhoneNumbers().Clear();
                contact.GetPhoneNumbers().AddRange(phoneNumbers);
            }
        }

        public static void SetPostalAddresses(Contact contact, IList<PostalAddress> postalAddresses)
        {
            if (contact != null && contact.GetPostalAddresses() != null && postalAddresses != null)
            {
                contact.GetPostalAddresses().Clear();
                contact.GetPostalAddresses().AddRange(postalAddresses);
            }
        }

        /// <summary>
        /// Creates a <see cref="Contact"/> with the given <see cref="CompanyProfile"/>.
        /// </summary>
        /// <param name="company">The <see cref="CompanyProfile"/>.</param>
        /// <returns>The new <see cref="Contact"/>.</returns>
        public static Contact CreateContactWithCompanyProfile(CompanyProfile company)
        {
            // With a null company the contact keeps whatever CompanyProfileId a new Contact starts
            // with, and later alias checks run with that value.
            Contact contact = new Contact();
            if (company != null)
            {
                contact.CompanyProfileId = company.Id;
            }

            return contact;
        }

        #endregion

        #region Custom Function Enum

        public enum CustomFunction
        {
            ValidateDeletionOfContact,
            IsAliasUnique,
            GetContactModelByCompany
        }

        #endregion

        #region ICustomFunctionEnabled Members

        /// <summary>
        /// VerifyCustomFunction rejects enums other than this class's CustomFunction before the
        /// cast; the call then goes to the typed overload.
        /// </summary>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            this.VerifyCustomFunction<CustomFunction>(customFunction);

            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                case CustomFunction.ValidateDeletionOfContact:
                    // Returns the broken-rule list from ValidateForDatabaseDelete, so callers can
                    // test for dependents before deleting.
                    VerifyParameters<Contact>(customFunction, parameters);
                    result = ValidateForDatabaseDelete((BaseEntity)parameters[0]);
                    break;
                case CustomFunction.IsAliasUnique:
                    this.VerifyParameters<Contact>(customFunction, parameters);
                    // An argument that is not a Contact becomes null here, and IsAliasUnique then
                    // returns false.
                    result = IsAliasUnique(parameters[0] as Contact);
                    break;
                case CustomFunction.GetContactModelByCompany:
                    // Expects a company Guid and an includeInactive flag; the result is an
                    // IEnumerable of ContactModel.
                    this.VerifyParameters<Guid, bool>(customFunction, parameters);
                    result = GetContactModelByCompany((Guid)parameters[0], (bool)parameters[1]);
                    break;
                default:
                    this.VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return result;
        }

        #endregion

        #region Overriden Functions

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            Contact contact = entity as Contact;

            if (contact != null)
            {
                // A null id excludes no stored row, so any other contact with the same alias in
                // the same company counts as a duplicate.
                if (!MyDAC.IsAliasUnique(contact.Alias, null, contact.CompanyProfileId))
                {
                    brokenRules.Add(new BrokenRule(contact, "Alias", ContactAliasNotUniqueId));
                }
            }

            return brokenRules;
        }
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            Contact contact = entity as Contact;
            // Passing the contact's own Id keeps its stored row from matching itself, so saving an
            // unchanged alias passes.
            if (contact != null && !MyDAC.IsAliasUnique(contact.Alias, contact.Id, contact.CompanyProfileId))
            {
                brokenRules.Add(new BrokenRule(contact, "Alias", ContactAliasNotUniqueId));
            }
            return brokenRules;
        }
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Starts from the base class rules, so the dependency rule is added to them rather
            // than replacing them.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);
            Contact contact = entity as Contact;
            if (contact != null)
            {
                IList<string> dependentObjects = MyDAC.GetBusinessObjectDependenciesForContact(contact);
                if (dependentObjects.Count > 0)
                {
                    //if more then 10 then display ... as last 11th string.
                    string[] objects = dependentObjects.ToArray();
                    // Caps the list at eleven lines. For 15 dependents, the first ten names are
                    // kept and the eleventh slot, which first held the eleventh name, is
                    // overwritten with "...". Exactly ten dependents are shown in full.
                    if (objects.Length > 10)
                    {
                        string[] tempObjects = new string[11];
                        for (int i = 0; i < 11; i++)
                        {
                            tempObjects[i] = objects[i];
                        }
                        tempObjects[10] = "...";
                        objects = tempObjects;
                    }
                    string connectedObjects = string.Join(Environment.NewLine, objects);
                    // The resource text receives a line break as argument 0 and the newline-joined
                    // names as argument 1.
                    string errorMessage = string.Format(Resource.CannotDeleteContact, Environment.NewLine, connectedObjects);
                    brokenRules.Add(new BrokenRule(entity, errorMessage));
                }
            }
            return brokenRules;
        }
        #endregion
        private bool IsAliasUnique( Contact contact )
        {
            // The check is scoped by company and excludes the contact's own Id; a null contact
            // counts as not unique.
            return contact != null ? MyDAC.IsAliasUnique( contact.Alias, contact.Id, contact.CompanyProfileId ) : false;
        }
        private IEnumerable<ContactModel> GetContactModelByCompany(Guid companyId, bool includeInactive)
        {
            // The DAC's procedure takes the company alone and leaves includeInactive to it.
            return MyDAC.GetContactInfoByCompanyId(companyId);
        }

        /// <summary>
        /// Returns Contact for any master container type.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(Contact) };
        }

        /// <summary>
        /// Builds the associate's details from the reader's data through the DAC; ownerType plays
        /// no part in the result.
        /// </summary>
        public object GetPropertiesOfAssociate( TypedDataReader dataReader, Type ownerType )
        {
            return MyDAC.GetContactInfo(dataReader);
        }
    }
}
