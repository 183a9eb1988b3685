using LormeNix.Foundation.IncidentReportClient;
using LormeNix.Infrastructure.ProductInfo;
using LormeNixLicensing;

namespace LormeNix.Infrastructure.Common
{
    /// <summary>
    /// This class provides a generator for exception report data that is tailored to the Suite of products.  This includes
    /// use of proper service endpoints for update webservice calls along with suite make-up.
    /// </summary>
    public class SuiteExceptionReportGenerator : ExceptionReportGenerator
    {
        /// <summary>
        /// Constructs a new <see cref="SuiteExceptionReportGenerator"/> for generating data for use in the suite.
        /// </summary>
        /// <param name="applicationName">
        /// Optional application name.  If unspecified the name to use will be discovered via the self-referencing
        /// classes.  Any give name must match a valid suite application or Service.
        /// </param>
        public SuiteExceptionReportGenerator(string applicationName = null)
            : base(applicationName, true)
        {
            // The build version and update URL come from the product information singleton and are
            // set even when no licence is found.
            ILormeNixProductInformation info = LormeNixProductInformation.Instance;
            BuildVersion = info.SuiteVersion.ToString();
            BaseServiceUrl = info.UpdateURL;

            ILicenseInfo licenseInfo = AlmedexLicensing.GetLicenseInfo();

            // With no licence information the contact and customer fields keep whatever values the
            // base class gave them.
            if (licenseInfo != null)
            {
                ContactEmail = licenseInfo.UserEmail;
                ContactName = licenseInfo.UserName;
                CustomerNumber = licenseInfo.CustomerNumber;
            }
        }
    }
}
