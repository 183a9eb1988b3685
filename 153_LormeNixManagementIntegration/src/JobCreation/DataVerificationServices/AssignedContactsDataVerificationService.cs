/*
 * Checks the contacts assigned to an order against the customer company's contact list before a
 * job is created. VerifyAssignedContactsData runs its checks in a fixed order and returns the
 * first failure as an error Result, while a new, empty Result means every check passed. A null or
 * empty assigned-contact list passes without any contact lookup.
 */
using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;

namespace LormeNix.Management.Integration.JobCreation.DataVerificationServices
{
    public class AssignedContactsDataVerificationService : IAssignedContactsDataVerificationService
    {

        #region Constructor

        public AssignedContactsDataVerificationService()
        {

        }

        #endregion

        #region ValidateData

        /// <summary>
        /// Precondition: orderTransactionData and its Customer must be non-null, since the error
        /// for a null customer reads Customer.CompanyId.
        /// </summary>
        public Result VerifyAssignedContactsData(OrderTransactionData orderTransactionData, CompanyProfile customer)
        {
            if (customer == null)
            {
                return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "CompanyProfileData", "CompanyId",
                                                orderTransactionData.Customer.CompanyId));
            }
            if (orderTransactionData.AssignedContacts != null && orderTransactionData.AssignedContacts.Any())
            {
                // Compares the count of distinct ids with the total count; for ids A, A, B that is
                // 2 against 3, so the duplicate error is returned.
                if (orderTransactionData.AssignedContacts.Select(ac => ac.ContactId).Distinct().Count() != orderTransactionData.AssignedContacts.Count())
                {
                    return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_DuplicateAssignedContactIds, "CreateJob", "AssignedContacts"));
                }
                // Zero primary contacts is accepted; only two or more fail.
                if (orderTransactionData.AssignedContacts.Where(ac => ac.IsPrimary).Count() > 1)
                {
                    return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_TooManyPrimaryAssignedContacts, "CreateJob", "AssignedContacts"));
                }

                // Fetched once, so each assigned contact is matched against the same list; a
                // Guid.Empty id is reported as a missing field rather than an unknown contact
                // because that check comes first.
                var customerContacts = customer.GetContacts();
                foreach (var acData in orderTransactionData.AssignedContacts)
                {
                    if (acData.ContactId == Guid.Empty)
                    {
                        return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_RequiredField, "CreateJob",
                                                        "ContactId"));
                    }
                    if (!customerContacts.Any(c => c.Id == acData.ContactId))
                    {
                        return ResultHelper.CreateErrorMessage(String.Format(Administration.Resources.Resource.CreateJobPrototype_Error_InvalidValue, "CreateJob", "AssignedContactData", "ContactId",
                                                        acData.ContactId));
                    }
                }
            }
            return new Result();
        }

        #endregion

    }
}
