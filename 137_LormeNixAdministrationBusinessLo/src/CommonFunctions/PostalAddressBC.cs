using System;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.DataAccess.ContactInformation;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.CommonFunctions
{
    /// <summary>
    /// Business rules for postal addresses. Descriptions must be unique across all addresses, with
    /// no split by kind, and there is one default address.
    /// </summary>
    public class PostalAddressBC : ChildEntityBC<PostalAddress>
    {
        #region Constants

        private const string DeleteInUseRuleId = "PostalAddress_CannotDelete_BillingAddress";
        private const string DeleteDefaultRuleId = "PostalAddress_Delete_Default";
        private const string DescriptionNotUniqueDescriptionId = "PostalAddress_Description_NotUnique";
        private const string DescriptionPropertyName = "Description";

        #endregion

        #region Override Methods

        /// <summary>
        /// Functionality before database insert.
        /// </summary>
        /// <param name="entity">Entity object instance.</param>
        protected override void BeforeDatabaseInsert(BaseEntity entity)
        {
            PostalAddress postalAddress = entity as PostalAddress;
            // Before a default address is inserted, the data access layer resets the other
            // defaults. This happens only when DAC is a PostalAddressDAC.
            if (postalAddress != null && postalAddress.IsDefault)
            {
                if (postalAddress.OwnerType != PostalAddressType.Billing || postalAddress.OwnerType != PostalAddressType.Shipping)
                {
                    if (DAC is PostalAddressDAC postalDac)
                    {
                        postalDac.ResetDefaultValues(postalAddress);
                    }
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Validate Business rule and Add.
        /// </summary>
        /// <param name="postalAddresses">PostalAddress collection</param>
        /// <param name="postalAddress">PostalAddress instance</param>
        /// <returns>Broken rule instanse or null</returns>
        public static BrokenRule AddPostalAddress(EntityCollection<PostalAddress> postalAddresses, PostalAddress postalAddress)
        {
            BrokenRule rule = CheckUniqueDescription(postalAddresses, postalAddress);
            if (rule != null)
            {
                return rule;
            }

            postalAddresses.Add(postalAddress);
            return null;
        }

        /// <summary>
        /// Validate Business rule and Update.
        /// </summary>
        /// <param name="postalAddresses">PostalAddress collection</param>
        /// <param name="postalAddress">PostalAddress instance</param>
        /// <returns>Broken rule instanse or null</returns>
        public static BrokenRule UpdatePostalAddress(EntityCollection<PostalAddress> postalAddresses, PostalAddress postalAddress)
        {
            BrokenRule rule = CheckUniqueDescription(postalAddresses, postalAddress);
            if (rule != null)
            {
                return rule;
            }

            // Unlike phones, the default is fixed after the swap. The edited instance is already
            // in the collection, so only the other entries are cleared.
            BCHelper.RemoveEntityFromCollection(postalAddresses, postalAddress);
            postalAddresses.Add(postalAddress);
            UpdateDefaultPostal(postalAddresses, postalAddress);

            return null;
        }

        /// <summary>
        /// Validate Business rule and Remove.
        /// </summary>
        /// <param name="postalAddresses">PostalAddress collection</param>
        /// <param name="postalAddress">PostalAddress instance</param>
        /// <returns>Broken rule instanse or null</returns>
        public static BrokenRule RemovePostalAddress(EntityCollection<PostalAddress> postalAddresses, BaseEntity postalAddress)
        {
            BCHelper.RemoveEntityFromCollection(postalAddresses, postalAddress);
            return null;
        }

        /// <summary>
        /// Check unqiue description
        /// </summary>
        /// <param name="postalAddresses">PostalAddress collection</param>
        /// <param name="postalAddress">PostalAddress instance</param>
        /// <returns>Broken rule instanse or null</returns>
        public static BrokenRule CheckUniqueDescription(EntityCollection<PostalAddress> postalAddresses, PostalAddress postalAddress)
        {
            for (int i = 0; i < postalAddresses.Count; i++)
            { 
                // The match ignores case and takes in every address in the collection. A null
                // description on the checked address never clashes.
                if (postalAddress.Description != null && postalAddress.Description.ToUpper() == postalAddresses[i].Description?.ToUpper())
                {
                    // The first match decides. If it is the address itself (same Id), the check
                    // passes without looking at later entries.
                    if (postalAddress.Id == postalAddresses[i].Id)
                    {
                        return null;
                    }

                    return new BrokenRule(postalAddress, DescriptionPropertyName, DescriptionNotUniqueDescriptionId);
                }
            }

            return null;
        }

        /// <summary>
        /// Update Default PostalAddress after update certain Postal Address.
        /// If only one PostalAddress exists, it would be set default.
        /// Some PostalAddress from collection maybe changed auto, when some postal was set default.
        /// </summary>
        /// <param name="postalAddresses">PostalAddress collection</param>
        /// <param name="postalAddress">PostalAddress instance</param>
        public static void UpdateDefaultPostal(EntityCollection<PostalAddress> postalAddresses, PostalAddress postalAddress)
        {
            // An empty collection means this address is the only one, so it becomes the default.
            if (postalAddresses.Count == 0)
            {
                postalAddress.IsDefault = true;
            }
            else
            {
                // Setting an address as default clears the flag on every other entry, leaving one
                // default in the whole collection.
                if (postalAddress.IsDefault)
                {
                    for (int i = 0; i < postalAddresses.Count; i++)
                    {
                        if (postalAddress.Id != postalAddresses[i].Id)
                        {
                            postalAddresses[i].IsDefault = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return a collection of postal address objects that are not null or empty.
        /// </summary>
        /// <param name="postalAddresses">Postal address collection</param>
        /// <returns>Return a collection of postal address objects that are not null or empty.</returns>
        public static EntityCollection<PostalAddress> GetNonBlankPostalAddresses(EntityCollection<PostalAddress> postalAddresses)
        {
            EntityCollection<PostalAddress> targetPostalAddresses = new EntityCollection<PostalAddress>();

            foreach (PostalAddress postalAddress in postalAddresses)
            {
                // An address counts as non-blank when its Description is not empty; the other
                // fields are not checked.
                if (!string.IsNullOrEmpty(postalAddress.Description))
                {
                    targetPostalAddresses.Add(postalAddress);
                }
            }

            return targetPostalAddresses;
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
            if (masterContainerType == typeof(Facility))
            {
                return new[] { typeof(Facility) };
            }

            // A Facility container gives Facility as the parent. Any other container accepts
            // either Contact or Facility.
            return new[] { typeof(Contact), typeof(Facility) };
        }

        #endregion
    }
}
