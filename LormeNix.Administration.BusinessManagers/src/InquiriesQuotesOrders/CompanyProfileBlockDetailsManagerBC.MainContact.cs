using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// A company's main contact, which its details in a configuration block name (each
    /// organization's company block may name another).
    /// </summary>
    public partial class CompanyProfileBlockDetailsManagerBC
    {
        public static bool IsMainContact(CompanyProfileBlockDetails companyProfileBlockDetails, Contact contact)
        {
            return companyProfileBlockDetails != null && contact != null && companyProfileBlockDetails.MainContactId == contact.Id;
        }

        /// <summary>
        /// Names the contact the main contact of the details; null names none.
        /// </summary>
        public static void SetMainContact(CompanyProfileBlockDetails companyProfileBlockDetails, Contact contact)
        {
            if (companyProfileBlockDetails != null)
            {
                companyProfileBlockDetails.MainContactId = contact?.Id;
            }
        }

        /// <summary>
        /// Whether the contact is the company's main contact in the organization's company block
        /// (the nearest one up the organization's parents); false where the company has no details
        /// there.
        /// </summary>
        public static bool IsMainContact(CompanyProfile companyProfile, IOrganization organization, Contact contact)
        {
            return IsMainContact(GetBlockDetails(companyProfile, organization), contact);
        }

        public static void SetMainContact(CompanyProfile companyProfile, IOrganization organization, Contact contact)
        {
            SetMainContact(GetBlockDetails(companyProfile, organization), contact);
        }

        /// <summary>
        /// The company's contact that the details name its main contact; null where they name
        /// none or the company has no such contact.
        /// </summary>
        public static Contact GetMainContact(CompanyProfile companyProfile, CompanyProfileBlockDetails companyProfileBlockDetails)
        {
            if (companyProfile == null || companyProfileBlockDetails?.MainContactId == null)
            {
                return null;
            }

            return companyProfile.Contacts.FirstOrDefault(contact => contact.Id == companyProfileBlockDetails.MainContactId.Value);
        }

        /// <summary>
        /// The company's main contact in the organization's company block.
        /// </summary>
        public static Contact GetMainContact(CompanyProfile companyProfile, IOrganization organization)
        {
            return GetMainContact(companyProfile, GetBlockDetails(companyProfile, organization));
        }

        private static CompanyProfileBlockDetails GetBlockDetails(CompanyProfile companyProfile, IOrganization organization)
        {
            IConfigurationBlock block = ConfigurationBlockManagerBC.Instance.GetBlock<CompanyConfigurationBlockElement>(organization);
            if (companyProfile == null || block == null)
            {
                return null;
            }

            return ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockRelationManagerBC, CompanyProfileBlockRelation>()
                .GetAllItems()
                .FirstOrDefault(relation => relation.CompanyProfileId == companyProfile.Id && relation.ConfigurationBlockId == block.Id)
                ?.CompanyProfileBlockDetails;
        }

        /// <summary>
        /// The company's details in the organization's company block; null where it has none there.
        /// </summary>
        public static CompanyProfileBlockDetails GetCompanyProfileBlockDetails(CompanyProfile companyProfile, IOrganization organization)
        {
            return GetBlockDetails(companyProfile, organization);
        }
    }
}
