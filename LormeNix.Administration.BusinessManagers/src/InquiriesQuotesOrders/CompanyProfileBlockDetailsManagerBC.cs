using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.DataAccess.InquiriesQuotesOrders;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The manager controller of a company profile's details in a configuration block.
    /// </summary>
    public partial class CompanyProfileBlockDetailsManagerBC : RootEntityManagerBC<CompanyProfileBlockDetails, CompanyProfileBlockDetailsManagerBC>
    {
        protected override bool Realize(CompanyProfileBlockDetails entity)
        {
            return true;
        }

        /// <summary>
        /// Gives every company the distribution level, in the database.
        /// </summary>
        public void UpdateAllCompaniesDistributionLevel(DistributionLevel distributionLevel)
        {
            ((CompanyProfileBlockDetailsDAC)DAC).UpdateAllCompaniesDistributionLevel(distributionLevel);
        }
    }
}
