using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.CommonEntities;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Foundation.Validation.Rule;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;


namespace LormeNix.Administration.BusinessLogic.CommonFunctions
{
    /// <summary>
    /// Business rules for the phone numbers of a contact or facility: descriptions must be unique
    /// per phone type, there is one default per phone type, and each part of a number is validated.
    /// </summary>
    public class PhoneNumberBC : ChildEntityBC<PhoneNumber>
    {
        #region Constants

        private const string CountrySymbol = "+";
        private const string ExtensionSymbol = "x";
        private const string AreaFirstMark = "(";
        private const string AreaSecondMark = ")";
        private const string DeleteLastNumberRuleId = "PhoneNumber_Delete_LastNumber";
        private const string DeleteDefaultRuleId = "PhoneNumber_Delete_Default";
 
        #endregion

        #region Private Methods

        /// <summary>
        /// Check unique description
        /// </summary>
        /// <param name="phones">PhoneNumbers collection</param>
        /// <param name="phone">Phone instance</param>
        /// <returns>Broken rule instanse or null</returns>
        private static BrokenRule CheckUniqueDescription(EntityCollection<PhoneNumber> phones, PhoneNumber phone)
        {
            for (int i = 0; i < phones.Count; i++)
            {
                // The match ignores case and is per phone type, so "Home" and "HOME" clash only
                // under the same type. A null description on the checked phone never clashes, and
                // a null in the collection never matches.
                if (phone.Description != null && phone.Description.ToUpper() == phones[i].Description?.ToUpper() &&
                    phone.PhoneTypeId == phones[i].PhoneTypeId)
                {
                    // Only the first description match decides. If it is the phone itself (same
                    // Id), the check passes without looking further, so a later duplicate with
                    // another Id goes unreported.
                    if (phone.Id == phones[i].Id)
                    {
                        return null;
                    }

                    return new BrokenRule(phone, "Description", "PhoneNumber_Description_NotUnique");
                }
            }

            return null;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Validate Business rule and Add.
        /// </summary>
        /// <param name="phoneNumbers">a list of phone number.</param>
        /// <param name="phone">A phone number.</param>
        /// <returns>A <see cref="BrokenRule"/> object if there is any error; otherwise, <c>null</c>.</returns>
        public static BrokenRule AddPhoneNumber(EntityCollection<PhoneNumber> phoneNumbers, PhoneNumber phone)
        {
            // On add, the phone is not yet in the collection, so any matching description with
            // another Id is a duplicate. The phone is added only when the check passes.
            BrokenRule rule = CheckUniqueDescription(phoneNumbers, phone);
            if (rule != null)
            {
                return rule;
            }

            AddDefaultStatus(phoneNumbers, phone);
            phoneNumbers.Add(phone);
            return null;
        }

        /// <summary>
        /// Validate Business rule and Update.
        /// </summary>
        /// <param name="phoneNumbers">a list of phone number.</param>
        /// <param name="phone">A phone number.</param>
        /// <returns>A <see cref="BrokenRule"/> object if there is any error; otherwise, <c>null</c>.</returns>
        public static BrokenRule UpdatePhoneNumber(EntityCollection<PhoneNumber> phoneNumbers, PhoneNumber phone)
        {
            BrokenRule rule = CheckUniqueDescription(phoneNumbers, phone);
            if (rule != null)
            {
                return rule;
            }

            // The default flags are fixed while the old copy of the phone is still in the
            // collection. That copy is what shows the previous phone type to UpdateDefaultStatus.
            UpdateDefaultStatus(phoneNumbers, phone);

            // The old copy is swapped for the incoming instance, so the collection ends up holding
            // the edited object.
            BCHelper.RemoveEntityFromCollection(phoneNumbers, phone);
            phoneNumbers.Add(phone);
            return null;
        }

        /// <summary>
        /// Validate Business rule and remove.
        /// </summary>
        /// <param name="phoneNumbers">a list of phone number.</param>
        /// <param name="phone">A phone number.</param>
        /// <returns>A <see cref="BrokenRule"/> object if there is any error; otherwise, <c>null</c>.</returns>
        public static BrokenRule RemovePhoneNumber(EntityCollection<PhoneNumber> phoneNumbers, BaseEntity phone)
        {
            BCHelper.RemoveEntityFromCollection(phoneNumbers, phone);
            return null;
        }

        /// <summary>
        /// Check Whether or not it can be deleted.
        /// </summary>
        /// <param name="phoneNumbers">a list of phone number.</param>
        /// <param name="phone">A phone number.</param>
        /// <returns>A <see cref="BrokenRule"/> object if there is any error; otherwise, <c>null</c>.</returns>
        public static BrokenRule CanDeletePhoneNumber(EntityCollection<PhoneNumber> phoneNumbers, PhoneNumber phone)
        {
            // The last remaining number can never be deleted, whatever its type or default flag.
            if (phoneNumbers.Count == 1)
            {
                return new BrokenRule(phone, DeleteLastNumberRuleId);
            }

            // A default can be deleted only when it is the sole number of its type. Otherwise
            // another number of that type would be left with no default.
            if (phone.IsDefault && CountPhoneNumbersByPhoneType(phoneNumbers, phone.PhoneTypeId) > 1)
            {
                return new BrokenRule(phone, DeleteDefaultRuleId);
            }

            return null;
        }

        /// <summary>
        /// Count the phone numbers by specified phone type.
        /// </summary>
        /// <param name="phoneNumbers">a list of phone number.</param>
        /// <param name="phoneTypeId">the specified phone type.</param>
        /// <returns>The total count numbers.</returns>
        private static int CountPhoneNumbersByPhoneType(EntityCollection<PhoneNumber> phoneNumbers, Guid phoneTypeId)
        {
            int count = 0;

            foreach (PhoneNumber cell in phoneNumbers)
            {
                if (cell.PhoneTypeId == phoneTypeId)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Set the default status for the Adding phone number.
        /// </summary>
        /// <param name="phoneNumbers">A list of Phone number.</param>
        /// <param name="phone">Phone object instance.</param>
        private static void AddDefaultStatus(EntityCollection<PhoneNumber> phoneNumbers, PhoneNumber phone)
        {
            // The first number of a type becomes its default. A new default for a type clears the
            // flag on every other number of that type, keeping one default per type.
            if (CountPhoneNumbersByPhoneType(phoneNumbers, phone.PhoneTypeId) == 0)
            {
                phone.IsDefault = true;
            }
            else
            {
                if (phone.IsDefault)
                {
                    foreach (PhoneNumber phoneNo in phoneNumbers)
                    {
                        if (phoneNo.Id != phone.Id && phoneNo.IsDefault && phoneNo.PhoneTypeId == phone.PhoneTypeId)
                        {
                            phoneNo.IsDefault = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the default status for the updating phone number.
        /// </summary>
        /// <param name="phoneNumbers">A list of Phone number.</param>
        /// <param name="phone">Phone object instance.</param>
        private static void UpdateDefaultStatus(EntityCollection<PhoneNumber> phoneNumbers, PhoneNumber phone)
        {
            // Runs the add rules first. The old copy of the phone is found by Id, so the count
            // already includes the phone being edited.
            AddDefaultStatus(phoneNumbers, phone);

            PhoneNumber targetPhone = null;
            foreach (PhoneNumber currentPhone in phoneNumbers)
            {
                if (currentPhone.Id == phone.Id)
                {
                    targetPhone = currentPhone;
                    break;
                }
            }

            // When a default phone moves to another type, its old type loses its default. The
            // first other number of the old type is promoted, unless that number is already the
            // default.
            if (targetPhone != null && targetPhone.IsDefault && phone.PhoneTypeId != targetPhone.PhoneTypeId)
            {
                foreach (PhoneNumber cell in phoneNumbers)
                {
                    if (cell.Id != phone.Id && cell.PhoneTypeId == targetPhone.PhoneTypeId)
                    {
                        if (cell.IsDefault)
                        {
                            break;
                        }

                        cell.IsDefault = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Get phone number types that have been used by existed phone numbers.
        /// </summary>
        /// <param name="phoneNumbers">Phone number list.</param>
        /// <returns>Phone number types that have been used by existed phone number.</returns>
        public static EntityCollection<ApplicationSelectionListItem> GetAvailablePhoneNumberTypes(IEnumerable<PhoneNumber> phoneNumbers)
        {
            EntityCollection<ApplicationSelectionListItem> availablePhoneTypes = new EntityCollection<ApplicationSelectionListItem>();

            foreach (PhoneNumber phoneNumber in phoneNumbers)
            {
                // Contains relies on the equality of ApplicationSelectionListItem, so each type is
                // listed once only if equal types compare equal.
                if (!availablePhoneTypes.Contains(phoneNumber.PhoneType))
                {
                    availablePhoneTypes.Add(phoneNumber.PhoneType);
                }
            }

            return availablePhoneTypes;
        }

        /// <summary>
        /// Check the format of phone.
        /// </summary>
        /// <param name="phone">phone information.</param>
        /// <param name="number">phone number.</param>
        /// <returns>broken rule</returns>
        public static BrokenRule IsValidFormat(PhoneNumber phone, string number)
        {
            BrokenRule rule = null;
            // Only emptiness is checked here. The number's format is checked by IsNumberValid and
            // the related methods.
            if (string.IsNullOrEmpty(number))
            {
                rule = new BrokenRule(phone, "DisplayPhone", "PhoneNumber_Number_Required");
            }

            return rule;
        }

        /// <summary>
        /// Check whether number is valid.
        /// </summary>
        /// <param name="number">number string.</param>
        public static bool IsNumberValid(string number)
        {
            // An empty number is invalid. This differs from country code and extension, which are
            // optional.
            bool status = false;

            if (!string.IsNullOrEmpty(number))
            {
                if (new PropertyTypeRule { Type = PropertyTypeRule.PropertyType.PhoneNumber }.Validate(number, CultureInfo.InvariantCulture) == null)
                {
                    status = true;
                }
            }

            return status;
        }

        /// <summary>
        /// Check whether area code is valid.
        /// </summary>
        /// <param name="areaCode">area code string.</param>
        public static bool IsAreaCodeValid(string areaCode)
        {
            bool status = false;

            if (!string.IsNullOrEmpty(areaCode))
            {
                if (new PropertyTypeRule { Type = PropertyTypeRule.PropertyType.PhoneAreaCode }.Validate(areaCode, CultureInfo.InvariantCulture) == null)
                {
                    status = true;
                }
            }

            return status;
        }

        /// <summary>
        /// Check whether country code is valid.
        /// </summary>
        /// <param name="countryCode">country code string.</param>
        public static bool IsCountryCodeValid(string countryCode)
        {
            // An empty country code counts as valid, so the field is optional. Any text given must
            // pass the CountryCode rule.
            bool status = false;
            if (!string.IsNullOrEmpty(countryCode))
            {
                if (new PropertyTypeRule { Type = PropertyTypeRule.PropertyType.CountryCode }.Validate(countryCode, CultureInfo.InvariantCulture) == null)
                {
                    status = true;
                }
            }
            else
            {
                status = true;
            }

            return status;
        }

        /// <summary>
        /// Check whether extension is valid.
        /// </summary>
        /// <param name="extension">extension string.</param>
        public static bool IsExtensionValid(string extension)
        {
            // An empty extension counts as valid, as the extension is optional.
            bool status = false;
            if (!string.IsNullOrEmpty(extension))
            {
                if (new PropertyTypeRule { Type = PropertyTypeRule.PropertyType.PhoneExtension }.Validate(extension, CultureInfo.InvariantCulture) == null)
                {
                    status = true;
                }
            }
            else
            {
                status = true;
            }

            return status;
        }

        /// <summary>
        /// Check before validate phone list.
        /// </summary>
        /// <param name="phones">phone list.</param>
        /// <returns>broken rule infomation</returns>
        public static BrokenRule CheckValidate(EntityCollection<PhoneNumber> phones)
        {
            BrokenRule rule = null;

            foreach (PhoneNumber phone in phones)
            {
                // Stops at the first duplicate description and returns only that one broken rule.
                rule = CheckUniqueDescription(phones, phone);

                if (rule != null)
                {
                    return rule;
                }
            }

            return null;
        }

        /// <summary>
        /// Get only phone numbers that have been enter detail information.
        /// </summary>
        /// <param name="phoneNumbers">Phone number list.</param>
        /// <returns>Phone number list that have been enter detail information.</returns>
        public static EntityCollection<PhoneNumber> GetNonBlankPhoneNumbers(EntityCollection<PhoneNumber> phoneNumbers)
        {
            EntityCollection<PhoneNumber> targetPhones = new EntityCollection<PhoneNumber>();

            foreach (PhoneNumber phone in phoneNumbers)
            {
                // Numbers with an empty DisplayPhone are dropped before defaults are resolved, so
                // a blank row can never end up as the default.
                if (!string.IsNullOrEmpty(phone.DisplayPhone))
                {
                    targetPhones.Add(phone);
                }
            }

            List<PhoneNumber> defaultPhoneNumbers = targetPhones.Where(x => x.IsDefault).ToList();
            // Exactly one default becomes the displayed number. With two or more, all are cleared,
            // and the number chosen below takes over.
            if (defaultPhoneNumbers.Count == 1)
            {
                defaultPhoneNumbers.First().IsDisplayed = true;
            }
            else if (defaultPhoneNumbers.Count > 1)
            {
                foreach (PhoneNumber phone in defaultPhoneNumbers)
                {
                    phone.IsDefault = false;
                    phone.IsDisplayed = false;
                }
            }

            // If nothing is default and displayed, the number whose type has the lowest ItemOrder
            // becomes both. With no numbers left, nothing is set.
            if (!targetPhones.Any(x => x.IsDefault && x.IsDisplayed))
            {
                PhoneNumber firstPhone = targetPhones.OrderBy(x => x.PhoneType.ItemOrder).FirstOrDefault();
                if (firstPhone != null)
                {
                    firstPhone.IsDefault = true;
                    firstPhone.IsDisplayed = true;
                }
            }

            return targetPhones;
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Get parent type for children of master container.
        /// </summary>
        /// <param name="masterContainerType">master container type.</param>
        /// <returns>children of master container.</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // For a Facility container the parent is Facility; for every other container it is
            // Contact.
            if (masterContainerType == typeof(Facility))
            {
                return new[] { typeof(Facility) };
            }

            return new[] { typeof(Contact) };
        }

        #endregion
    }
}
