/*
 * Business logic for Organization root entities. A custom-function dispatcher routes
 * OrganizationCustomFunction requests to queries on OrganizationDAC, and three static helpers
 * replace an organization's contact collections. The Enum overload first checks the enum type and
 * then defers to the typed overload, which checks each request's parameter types before casting
 * and forwarding them. Results come back as object, and values that reach the default case are
 * handed to VerifyNotImplementedFunction.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.Validation;

namespace LormeNix.Common.BusinessLogic.BusinessOrganizationConfiguration
{
    public class OrganizationBC : RootEntityBC<Organization>
    {
        /// <summary>
        /// ExecuteCustomFunction
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Runs before the cast on the next line, so a value of some other enum type is
            // rejected by the verifier instead of being reinterpreted as an
            // OrganizationCustomFunction.
            this.VerifyCustomFunction<OrganizationCustomFunction>(customFunction);

            return ExecuteCustomFunction((OrganizationCustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// ExecuteCustomFunction
        /// </summary>
        /// <param name="customFunction"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public object ExecuteCustomFunction(OrganizationCustomFunction customFunction, object[] parameters)
        {
            object result = null;

            switch (customFunction)
            {
                // Takes no parameters, so nothing in the array is checked or read for this
                // function.
                case OrganizationCustomFunction.GetRootOrganization:
                    result = GetRootOrganization();
                    break;
                case OrganizationCustomFunction.GetBusinessFiscalDateByFacilityId:
                    // Checked against a single Guid type argument, which matches the cast on
                    // parameters[0] that follows.
                    ParameterVerifier.VerifyParametersEnum<OrganizationCustomFunction, Guid>(customFunction, parameters);

                    result = (this.DAC as OrganizationDAC).GetBusinessFiscalDateByFacilityId((Guid)parameters[0]);
                    break;

                case OrganizationCustomFunction.GetBusinessNameByUserIdAndType:
                    ParameterVerifier.VerifyParametersEnum<OrganizationCustomFunction, Guid, Int32>(customFunction, parameters);

                    result = (this.DAC as OrganizationDAC).GetBusinessNameByUserIdAndType((Guid)parameters[0],
                        (Int32)parameters[1]);
                    break;
                case OrganizationCustomFunction.GetFacilityNamesByUserIdAndType:
                    // The Guid and the Int32 are forwarded in that order to the DAC's
                    // GetFacilityNamesByFacilityIdAndType query.
                    ParameterVerifier.VerifyParametersEnum<OrganizationCustomFunction, Guid, Int32>(customFunction, parameters);

                    result = (this.DAC as OrganizationDAC).GetFacilityNamesByFacilityIdAndType((Guid)parameters[0],
                         (Int32)parameters[1]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            };

            return result;

        }

        /// <summary>
        /// Gets the root organization
        /// </summary>
        /// <returns></returns>
        public Organization GetRootOrganization()
        {
            // Direct cast, so a DAC of any other type raises InvalidCastException here instead of
            // giving null.
            return ((OrganizationDAC)DAC).GetRootOrganization();
        }

        /// <summary>
        /// Replaces the organization's phone numbers with the given list. With 3 existing numbers
        /// and a list of 1, the collection ends up holding that 1, and an empty list leaves it
        /// empty. If the organization, its collection or the list is null, nothing changes.
        /// </summary>
        public static void SetPhoneNumbers(Organization organization, IList<PhoneNumber> phoneNumbers)
        {
            if (organization != null && organization.PhoneNumbersCollection != null && phoneNumbers != null)
            {
                organization.PhoneNumbersCollection.Clear();

                organization.PhoneNumbersCollection.AddRange(phoneNumbers);
            }
        }

        /// <summary>
        /// Follows the same replace-all and null rules as SetPhoneNumbers, applied to email
        /// addresses.
        /// </summary>
        public static void SetEmailAddresses(Organization organization, IList<EmailAddress> emailAddresses)
        {
            if (organization != null && organization.EmailAddressesCollection != null && emailAddresses != null)
            {
                organization.EmailAddressesCollection.Clear();

                organization.EmailAddressesCollection.AddRange(emailAddresses);
            }
        }

        /// <summary>
        /// Follows the same replace-all and null rules, applied to postal addresses.
        /// </summary>
        public static void SetPostalAddresses(Organization organization, IList<PostalAddress> postalAddresses)
        {
            if (organization != null && organization.PostalAddressesCollection != null && postalAddresses != null)
            {
                organization.PostalAddressesCollection.Clear();

                organization.PostalAddressesCollection.AddRange(postalAddresses);
            }
        }
    }
}
