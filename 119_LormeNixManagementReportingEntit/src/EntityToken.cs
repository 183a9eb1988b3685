/*
 * Holds a flat set of string values for a sales order and its project, such as reference, name,
 * job number, customer and site address, for callers that fill it field by field and read it back.
 * Every property is a plain get/set pair over its own private field with no validation or
 * conversion. Each value therefore starts null and keeps whatever was last assigned, including
 * null or empty strings. The SalesOrder and Project regions only group the members; nothing links
 * or cross-checks values between them.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Management.Reporting.Entities.Interfaces;

namespace LormeNix.Management.Reporting.Entities
{
    /// <summary>
    /// Class saves all token values.
    /// </summary>
    public class EntityToken
    {
        #region variables

        #region SalesOrder
        private string _reference;

        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _attachmentPath;

        public string AttachmentPath
        {
            get { return _attachmentPath; }
            set { _attachmentPath = value; }
        }
        #endregion

        #region Project
        /// <summary>
        /// JobNumber is kept as a string, so leading zeros or letters pass through unchanged and no
        /// numeric format is enforced.
        /// </summary>
        private string _jobNumber;

        public string JobNumber
        {
            get { return _jobNumber; }
            set { _jobNumber = value; }
        }

        private string _jobName;

        public string JobName
        {
            get { return _jobName; }
            set { _jobName = value; }
        }

        private string _customerName;

        public string CustomerName
        {
            get { return _customerName; }
            set { _customerName = value; }
        }

        private string _categoryName;

        public string CategoryName
        {
            get { return _categoryName; }
            set { _categoryName = value; }
        }

        /// <summary>
        /// The site address is split into separate street, second street line, city and state
        /// fields. There is no postal code field, and nothing here joins the parts into one line.
        /// </summary>
        private string _siteAddressStreet;

        public string SiteAddressStreet
        {
            get { return _siteAddressStreet; }
            set { _siteAddressStreet = value; }
        }

        private string _siteAddressStreet2;

        public string SiteAddressStreet2
        {
            get { return _siteAddressStreet2; }
            set { _siteAddressStreet2 = value; }
        }

        private string _siteAddressCity;

        public string SiteAddressCity
        {
            get { return _siteAddressCity; }
            set { _siteAddressCity = value; }
        }

        private string _siteAddressState;

        public string SiteAddressState
        {
            get { return _siteAddressState; }
            set { _siteAddressState = value; }
        }

        private string _siteName;

        public string SiteName
        {
            get { return _siteName; }
            set { _siteName = value; }
        }

        private string _subdivision;

        public string Subdivision
        {
            get { return _subdivision; }
            set { _subdivision = value; }
        }

        /// <summary>
        /// LotNumber, like JobNumber, is a plain string with no format check.
        /// </summary>
        private string _lotNumber;

        public string LotNumber
        {
            get { return _lotNumber; }
            set { _lotNumber = value; }
        }
        #endregion
        #endregion
    }
}
