using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.DataAccess.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration
{
    /// <summary>
    /// This business-centric layer class provides user-specific logic
    /// and functionality related to the retrieving / updating / deleting
    /// of Business objects from / to the database.
    /// </summary>
    public class BusinessBC : RootEntityBC<Business>, IElementDependency
    {
        /// <summary>
        /// Custom functions for the business entity.
        /// </summary>
        /// <remarks>
        /// Contains all the unique functions offereded by the
        /// <see cref="BusinessBC"/>.
        /// </remarks>
        public enum CustomFunction
        {
            /// <summary>
            /// Gets the <see cref="LormeNix.Common.Resource.Logo"/> image of
            /// this businesses if one exists otherwise it returns null.
            /// </summary>
            GetLogo,

            /// <summary>
            /// Returns a bool to indicates if the given <see cref="Business.BusinessID"/> is unique.
            /// </summary>
            IsBusinessIdUnique,

            /// <summary>
            /// Returns a string representation of a unique business id.
            /// </summary>
            AutoGenerateBusinessId,

            /// <summary>
            /// Configuration block requires atleast one business to be available.
            /// </summary>
            IsBusinessActiveRequired
        }

        /// <summary>
        /// An error occurred because the <see cref="Business.Name"/> is not a
        /// unique value.
        /// </summary>
        private const string BusinessNameNotUniqueDescriptionId =
            "Business_Name_NotUnique";

        /// <summary>
        /// An error occurred because the <see cref="Business.BusinessID"/> is not a
        /// unique value.
        /// </summary>
        private const string BusinessIdNotUniqueDescriptionId =
            "Business_ID_NotUnique";

        /// <summary>
        /// The name of the <see cref="Business.Name"/> property.
        /// </summary>
        private const string NamePropertyName = "Name";

        /// <summary>
        /// The name of the <see cref="Business.BusinessID"/> property.
        /// </summary>
        private const string IdPropertyName = "BusinessID";

        #region Instantiation

        /// <summary>
        /// Instantiates a concrete business
        /// </summary>
        /// <param name="parent">Parent entity</param>
        /// <returns>Concrete instance of business</returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            // Defaults are applied only when the parent is an Organization; any other parent
            // yields a bare Business with no parent set.
            Business business = new Business();

            Organization parentOrganization = parent as Organization;

            if (parentOrganization != null)
            {
                business.Parent = parentOrganization;
                // A business created under an organization starts active, with the fiscal year
                // beginning on day 1 of month 1.
                business.Active = ActiveStatus.Active;
                business.FiscalDay = 1;
                business.FiscalMonth = 1;
            }

            return business;
        }

        /// <summary>
        /// Instantiates a concrete business to directly serve as an operating company.
        /// </summary>
        /// <returns>Concrete instance of business</returns>
        public static BaseEntity CreateNewOperatingCompany()
        {
            // An operating company has no parent and starts inactive, unlike a business created
            // under an organization.
            Business business = new Business();
            business.Parent = null;
            business.IsOperatingCompany = true;
            business.Active = ActiveStatus.ManuallyInActive;
            business.FiscalDay = 1;
            business.FiscalMonth = 1;

            return business;
        }

        #endregion Instantiation

        #region BusinessLogic Function Implementation

        /// <summary>
        /// This method executes the custom business logic identified by
        /// the given identifier.
        /// </summary>
        /// <param name="customFunction">
        /// A reference to an enumeration whose value uniquely identifies
        /// the business logic to execute.
        /// </param>
        /// <param name="parameters">
        /// An array containing parameters to be used by the custom business
        /// logic. If the logic does not require any parameters this cannot
        /// be null. Instead it should reference a zero-size array.
        /// </param>
        /// <returns>
        /// A reference to an object containing information returned
        /// by the custom business logic or null if no value is returned.
        /// </returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // The cast below relies on this check that the enum belongs to this BC.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return this.ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// This method executes the custom business logic identified by the given identifier.
        /// </summary>
        /// <param name="customFunction">A reference to an enumeration whose value uniquely identifies the business logic to execute.</param>
        /// <param name="parameters">An array containing parameters to be used by the custom business logic. If the logic does not
        /// require any parameters this cannot be null. Instead it should reference a zero-size array.</param>
        /// <returns>A reference to an object containing information returned by the custom business logic or null if no value
        /// is returned.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object returnValue = null;

            switch (customFunction)
            {
                case CustomFunction.GetLogo:
                    VerifyParameters<Guid>(customFunction, parameters);

                    returnValue = GetLogo((Guid)parameters[0]);

                    break;

                case CustomFunction.AutoGenerateBusinessId:
                    // The check names string, yet the second parameter is cast to List<string>, so
                    // callers must pass a list there.
                    VerifyParameters<Guid, string>(customFunction, parameters);

                    returnValue = AutoGenerateBusinessId((Guid)parameters[0], (List<string>)parameters[1]);

                    break;

                case CustomFunction.IsBusinessIdUnique:
                    VerifyParameters<Business>(customFunction, parameters);

                    returnValue = IsBusinessIdUnique((Business)parameters[0]);

                    break;

                case CustomFunction.IsBusinessActiveRequired:
                    VerifyParameters<Guid>(customFunction, parameters);

                    // The same check blocks deletion in ValidateForDatabaseDelete.
                    returnValue = this.MyDAC.IsBusinessRequiredToBeActive((Guid)parameters[0]);

                    break;

                default:
                    // Any function without a case ends here and null is returned.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return returnValue;
        }

        #endregion BusinessLogic Function Implementation

        #region Validation

        /// <summary>
        /// Checks the entity for broken validation rules
        /// </summary>
        /// <param name="entity">Entity to perform validation logic on</param>
        /// <returns>List of <seealso cref="BrokenRule"/></returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            Business business = entity as Business;

            if (business != null)
            {
                // Passing the entity's own Id keeps a saved business from clashing with itself.
                if (!this.MyDAC.IsBusinessNameUnique(business.Name, business.Id))
                {
                    brokenRules.Add(new BrokenRule(business,
                        NamePropertyName, BusinessNameNotUniqueDescriptionId));
                }

                // Name and BusinessID are checked independently, so both rules can be reported
                // together.
                if (!this.MyDAC.AreAliasAndBusinessIdUnique(business.BusinessID, business.Id))
                {
                    brokenRules.Add(new BrokenRule(business,
                        IdPropertyName, BusinessIdNotUniqueDescriptionId));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks the entity for broken validation rules
        /// </summary>
        /// <param name="entity">Entity to perform validation logic on</param>
        /// <returns>List of <seealso cref="BrokenRule"/></returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // This repeats the insert checks; keep the two in step when a rule changes.
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            Business business = entity as Business;

            if (business != null)
            {
                if (!this.MyDAC.IsBusinessNameUnique(business.Name, business.Id))
                {
                    brokenRules.Add(new BrokenRule(business,
                        NamePropertyName, BusinessNameNotUniqueDescriptionId));
                }

                if (!this.MyDAC.AreAliasAndBusinessIdUnique(business.BusinessID, business.Id))
                {
                    brokenRules.Add(new BrokenRule(business,
                        IdPropertyName, BusinessIdNotUniqueDescriptionId));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Checks the entity for broken validation rules
        /// </summary>
        /// <param name="entity">Entity to perform validation logic on</param>
        /// <returns>List of <seealso cref="BrokenRule"/></returns>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Base delete rules are kept and the active-required rule is appended.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);
            Business business = entity as Business;

            if (business != null)
            {
                if (this.MyDAC.IsBusinessRequiredToBeActive(business.Id))
                {
                    // The message comes from the resource text, not a key constant, and is
                    // attached to no entity or property.
                    brokenRules.Add(new BrokenRule(Resource.Business_Delete_ActiveRequired, null, null));
                }
            }

            return brokenRules;
        }

        #endregion Validation

        #region Custom BC Logic

        /// <summary>
        /// Responsible for establishing a relationship to the
        /// operating system file used as the businesss logo.
        /// </summary>
        /// <param name="organizationId">
        /// The id used to link to a specific Organization.
        /// </param>
        /// <returns>
        /// A reference to an Image object if the block provides
        /// a logo otherwise returns null.
        /// </returns>
        /// <remarks>
        /// This method replaces the
        /// <see cref="LormeNix.Common.Resource.Logo"/> property
        /// of the <see cref="Organization"/> so that all images
        /// can be handled and stored in one place.
        /// </remarks>
        public object GetLogo(Guid organizationId)
        {
            return this.MyDAC.GetLogo(organizationId);
        }

        /// <summary>
        /// Insure that the
        /// <see cref="LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Business.BusinessID"/>
        /// is a unique value to the <see cref="LormeNix.Common.IOrganization"/>
        /// </summary>
        /// <param name="business">
        ///     A reference to a
        ///     <see cref="LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Business"/>
        ///     object that contains the
        ///     <see cref="LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Business.BusinessID"/>
        ///     and the <see cref="LormeNix.Common.Gateway.Id"/> to test for uniqueness.
        /// </param>
        /// <returns>
        /// True if the <see cref="LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Business.BusinessID"/>
        /// value is unique for that <see cref="LormeNix.Common.IOrganization"/> otherwise false.
        /// </returns>
        public bool IsBusinessIdUnique(Business business)
        {
            // The business's own Id is passed so it is not counted as a duplicate of its own
            // BusinessID.
            return this.MyDAC.AreAliasAndBusinessIdUnique(business.BusinessID, business.Id);
        }

        /// <summary>
        /// Updates the reference to the changed configuration block.
        /// </summary>
        /// <param name="block">Block that has to be updated.</param>
        /// <param name="blockElementType">The type of element that dependency will be updated.</param>
        /// <param name="oldId">The old id for the dependency.</param>
        /// <param name="newId">The new id for the dependency.</param>
        /// <returns>List of <seealso cref="BrokenRule" /></returns>
        public IList<BrokenRule> UpdateElementDependency(IConfigurationBlock block, Type blockElementType, Guid oldId, Guid newId)
        {
            // Null means nothing was updated or no error arose; callers must allow for a null
            // list.
            List<BrokenRule> errors = null;

            try
            {
                Business baseBusiness = block.Organization as Business;

                if (baseBusiness != null)
                {
                    // Only a block whose organization is a Business with a TaxGroupId equal to
                    // oldId is changed and saved.
                    if (baseBusiness.TaxGroupId.HasValue)
                    {
                        if (baseBusiness.TaxGroupId.Value.Equals(oldId))
                        {
                            baseBusiness.TaxGroupId = newId;

                            errors = this.Update(baseBusiness);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception is turned into a single broken rule; if none comes back, null is
                // returned.
                BrokenRule brokenRule = HandleException(ex);

                if (brokenRule != null)
                {
                    errors = new List<BrokenRule>();
                    errors.Add(brokenRule);
                }
            }

            return errors;
        }

        /// <summary>
        /// Generates a business id that is not yet in use.
        /// </summary>
        /// <param name="businessId">Id of the business the generated id is meant for</param>
        /// <param name="businessIds">Business ids that are already taken</param>
        /// <returns>The generated business id</returns>
        private string AutoGenerateBusinessId(Guid businessId, List<string> businessIds)
        {
            // If no loop pass finds a free id, "B0" is returned.
            int maxId = 0;
            string businessID = string.Format("B{0}", maxId);

            //the operation will not be time-consuming, since it depends on how much business is in the DB.
            for (int i = this.MyDAC.CountAutoGenerateBusinessId() + 1; i < Int32.MaxValue; i++)
            {
                // The search starts one above the DAC count and stops at the first id free both in
                // the given list and in the database.
                maxId = i;

                //here I create the zero positions.
                //the B is also one of the characters.
                string zeroPositions = string.Empty;
                // Pads to four characters including the B: 7 gives "B007", 42 gives "B042", and
                // 12345 gets no padding, giving "B12345".
                for (int j = maxId.ToString().Length + 1; j < 5; j++)
                {
                    zeroPositions += "0";
                }

                businessID = string.Format("B{0}{1}", zeroPositions, maxId);

                bool flag = true;

                //checking if the generated business ID already exists.
                if (businessIds != null)
                {
                    foreach (string id in businessIds)
                    {
                        // The comparison is culture-sensitive CompareTo, not ordinal equality.
                        if (id.CompareTo(businessID) == 0)
                        {
                            flag = false;
                            break;
                        }
                    }
                }

                //checking if the generated business Id already exists in the DB.
                if (flag == true && this.MyDAC.AreAliasAndBusinessIdUnique(businessID, businessId) == true)
                {
                    // The database is queried only when the id is absent from the given list.
                    break;
                }
            }

            return businessID;
        }

        #endregion

        #region Convenience properties

        /// <summary>
        /// Gets the data access object associated with this business
        /// centric layer object
        /// </summary>
        private BusinessDAC MyDAC
        {
            get
            {
                // The cast assumes this BC is always wired to a BusinessDAC.
                return (BusinessDAC)this.DAC;
            }
        }

        #endregion Convenience properties

        #region Public Methods

        /// <summary>
        /// Gets all the facilities under the business (recursively).
        /// </summary>
        /// <param name="business">The business to start from.</param>
        /// <returns>All the facilities under the given business.</returns>
        public static IEnumerable<Facility> GetAllFacilitiesUnderBusiness(Business business)
        {
            if (business == null)
            {
                // Null is rejected up front because the recursion below reads Businesses and
                // Facilities directly.
                throw new ArgumentException("Business passed can't be null!");
            }

            List<Facility> facilities = new List<Facility>();

            // Child businesses are walked depth-first, so their facilities come before this
            // business's own.
            facilities.AddRange(business.Businesses.SelectMany(b => GetAllFacilitiesUnderBusiness(b)));

            facilities.AddRange(business.Facilities);

            return facilities;
        }

        #endregion
    }
}
