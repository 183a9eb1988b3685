/*
 * Handles company profile root entities. Static helpers replace a profile's child collections, and
 * validation checks the company id against the data layer before inserts and updates. Named custom
 * functions are dispatched through an enum to the data layer. All database work goes through the
 * CompanyProfileDAC obtained by casting the base DAC. As an associates provider, it also reads a
 * company name and profile models from one data reader.
 */
namespace LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Administration.BusinessLogic.CommonFunctions;
    using LormeNix.Administration.DataAccess.InquiriesQuotesOrders;
    using LormeNix.Common.BusinessEntities.ContactInformation;
    using LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;
    using LormeNix.Domain.DataAccess.InquiriesQuotesOrders;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.DAC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// This class manages Company Profile items.
    /// </summary>
    public class CompanyProfileBC
        : RootEntityBC<CompanyProfile>, IAssociatesProviderBC
    {
        /// <summary>
        /// Property name and rule id attached to the broken rule raised when the company id is not
        /// unique.
        /// </summary>
        private const string CompanyIdPropertyName = "CompanyId";
        private const string SaveCompanyIdDescriptionId = "Company_CompanyId_NotUnique";

        /// <summary>
        /// Set the Email Addresses on a company profile to the matching values as the provided list.
        /// </summary>
        /// <param name="companyProfile">The company profile to be updated.</param>
        /// <param name="emailAddresses">The values to update to.</param>
        public static void SetEmailAddresses(
            CompanyProfile companyProfile,
            IList<EmailAddress> emailAddresses)
        {
            // Replaces the contents rather than merging: existing addresses are cleared and the
            // given ones are appended in list order, so an empty list leaves none. A null profile,
            // null collection or null list changes nothing. The clear and the add both call
            // GetEmailAddresses, so they act on one collection only if it returns the same
            // instance each time.
            if (companyProfile != null
                && companyProfile.GetEmailAddresses() != null
                && emailAddresses != null)
            {
                companyProfile.GetEmailAddresses().Clear();
                companyProfile.GetEmailAddresses().AddRange(emailAddresses);
            }
        }

        /// <summary>
        /// Set the Postal Addresses on a company profile to the matching values as the provided list.
        /// </summary>
        /// <param name="companyProfile">The company profile to be updated.</param>
        /// <param name="postalAddresses">The values to update to.</param>
        public static void SetPostalAddresses(
            CompanyProfile companyProfile,
            IList<PostalAddress> postalAddresses)
        {
            // Same replace-not-merge rule and null handling as the email setter, applied to postal
            // addresses.
            if (companyProfile != null
                && companyProfile.GetPostalAddresses() != null
                && postalAddresses != null)
            {
                companyProfile.GetPostalAddresses().Clear();
                companyProfile.GetPostalAddresses().AddRange(postalAddresses);
            }
        }

        /// <summary>
        /// Set the Phone Numbers on a company profile to the matching values as the provided list.
        /// </summary>
        /// <param name="companyProfile">The company profile to be updated.</param>
        /// <param name="phoneNumbers">The values to update to.</param>
        public static void SetPhoneNumbers(
            CompanyProfile companyProfile,
            IList<PhoneNumber> phoneNumbers)
        {
            // Same replace-not-merge rule and null handling as the email setter, applied to phone
            // numbers.
            if (companyProfile != null
                && companyProfile.GetPhoneNumbers() != null
                && phoneNumbers != null)
            {
                companyProfile.GetPhoneNumbers().Clear();
                companyProfile.GetPhoneNumbers().AddRange(phoneNumbers);
            }
        }

        /// <summary>
        /// Replaces the notes the same way; a null profile, null notes collection or null list
        /// leaves the profile as it was.
        /// </summary>
        public static void SetNotes(CompanyProfile companyProfile,
            IList<CompanyProfileNote> notes)
        {
            if (companyProfile != null
                && companyProfile.GetNotes() != null
                && notes != null)
            {
                companyProfile.GetNotes().Clear();
                companyProfile.GetNotes().AddRange(notes);
            }
        }

        internal int GenerateNewCompanyId()
        {
            return MyDAC.GenerateNewCompanyId();
        }

        #region Validation
        
        /// <summary>
        /// Inserts and updates share one rule set, so a new profile is checked for company id
        /// uniqueness exactly as an edited one is.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return this.ValidateForDatabaseUpdate(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // An empty list, not null, means the entity passed. An entity that is not a
            // CompanyProfile passes with no checks.
            var returnRule = new List<BrokenRule>();

            var companyProfile = entity as CompanyProfile;
            if (companyProfile != null)
            {
                if (!this.IsCompanyProfileIdUnique(companyProfile))
                {
                    returnRule.Add(new BrokenRule(companyProfile, CompanyIdPropertyName, SaveCompanyIdDescriptionId));
                }
            }

            return returnRule;
        }
        
        #endregion

        #region uniqueness

        private bool IsCompanyProfileNameUnique(CompanyProfile companyProfile)
        {
            // Used only through the CheckCompanyProfileNameUnique custom function; save validation
            // does not check the name.
            return this.MyDAC.IsCompanyProfileNameUnique(companyProfile.Id, companyProfile.Name);
        }

        private bool IsCompanyProfileIdUnique(CompanyProfile companyProfile)
        {
            // Passes both the profile's Id and its CompanyId, leaving the uniqueness decision to
            // the DAC query.
            return this.MyDAC.IsCompanyProfileIdUniqueInBranch(companyProfile.Id, companyProfile.CompanyId);
        }

        #endregion uniqueness

        #region custom functionality

        #region constants
        /// <summary>
        /// Each member has a matching case in the typed ExecuteCustomFunction; a member added here
        /// without a case falls through to the default branch.
        /// </summary>
        public enum CustomFunction
        {
            GenerateNewCompanyId,
            CheckCompanyProfileUnique,
            CheckCompanyProfileNameUnique,
            GetDefaultImportPatternInfo,
            GetCompanyProfilesByBlockId,
        }
        #endregion

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The enum is verified as this class's CustomFunction before the cast, so the typed
            // overload receives only checked values.
            this.VerifyCustomFunction<CompanyProfileBC.CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CompanyProfileBC.CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CompanyProfileBC.CustomFunction customFunction, object[] parameters)
        {
            // Results come back boxed: an int for a new company id, a bool for the uniqueness
            // checks, and DAC results for the other two cases. returnObj stays null if the default
            // branch returns.
            object returnObj = null;
            switch (customFunction)
            {
                case CompanyProfileBC.CustomFunction.GenerateNewCompanyId:
                    {
                        returnObj = this.GenerateNewCompanyId();
                        break;
                    }
                case CompanyProfileBC.CustomFunction.CheckCompanyProfileUnique:
                    {
                        this.VerifyParameters<CompanyProfile>(customFunction, parameters);
                        returnObj = this.IsCompanyProfileIdUnique(parameters[0] as CompanyProfile);
                        break;
                    }
                case CompanyProfileBC.CustomFunction.CheckCompanyProfileNameUnique:
                    {
                        this.VerifyParameters<CompanyProfile>(customFunction, parameters);
                        returnObj = this.IsCompanyProfileNameUnique(parameters[0] as CompanyProfile);
                        break;
                    }
                case CompanyProfileBC.CustomFunction.GetDefaultImportPatternInfo:
                    {
                        this.VerifyParameters(customFunction, parameters);
                        returnObj = this.GetDefaultImportPatternInfo();
                        break;
                    }
                case CompanyProfileBC.CustomFunction.GetCompanyProfilesByBlockId:
                    {
                        // The first parameter is unboxed directly to Guid, so it must hold a boxed
                        // Guid value.
                        this.VerifyParameters<Guid>(customFunction, parameters);
                        returnObj = this.MyDAC.GetCompanyProfilesByConfigurationBlock((Guid)parameters[0]);
                        break;
                    }
                default:
                    base.VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return returnObj;
        }

        private IEnumerable<CompanyDefaultImportPatternInfo> GetDefaultImportPatternInfo()
        {
            return this.MyDAC.GetCompanyDefaultImportPatternInfo();
        }
        #endregion

        #region private methods

        private CompanyProfileDAC MyDAC
        {
            // Direct cast: if the base DAC is not a CompanyProfileDAC, an InvalidCastException is
            // thrown at first use.
            get { return (CompanyProfileDAC)this.DAC; }
        }

        #endregion private methods

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The parent type is CompanyProfile whatever master container is passed.
            return new[] { typeof(CompanyProfile) };
        }

        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
        {
            // The reader must hold two result sets in this order: the company name first, then the
            // profile models after NextResult. The returned array keeps that order, with the name
            // at index 0 and the models at index 1.
            string companyName = this.MyDAC.GetCompanyNameById(dataReader);
            dataReader.NextResult();
            IEnumerable<CompanyProfileModel> companyProfileModel = this.MyDAC.GetCompanyProfileModel(dataReader);
            return new object[] { companyName, companyProfileModel };
        }
    }
}
