using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Integration.Production
{
    /// <summary>
    /// Immutable bundle of job-level data shared by every sort method; every value is fixed in the
    /// constructor.
    /// </summary>
    public class ProductionSortMethodCommonData
    {
        private readonly Guid _facilityId;
        private readonly Guid _sortSchemeId;
        private readonly string _modelName;
        private readonly string _framingModelPath;
        private readonly int _jobMultiplier;
        /// <summary>
        /// Kept as the caller's sequence and not copied, so a lazy query is evaluated again each
        /// time it is enumerated.
        /// </summary>
        private readonly IEnumerable<IProductionItem> _entitiesToSort;
        /// <summary>
        /// Supplied by the caller and not worked out from EntitiesToSort, so the two can disagree
        /// if the caller is careless.
        /// </summary>
        private readonly bool _entitiesToSortContainsWalls;
        private readonly string _loggedInUserName;
        private readonly string _customerName;
        private readonly string _siteName;
        private readonly string _siteAddressLine1;
        private readonly string _siteAddressLine2;
        private readonly string _siteCity;
        private readonly string _siteStateAndPostalCode;
        private readonly string _otStatus;
        private readonly string _scheduledDeliveryDate;
        private readonly string _requestedDeliveryDate;
        /// <summary>
        /// Nullable, because a sort may run with no length wastage scheme.
        /// </summary>
        private readonly Guid? _lengthWastageSchemeId;
        private readonly string _productionGroupReference;
        private readonly string _otReference;
        private readonly string _projectReference;
        /// <summary>
        /// A plain Guid, so when no id is supplied it is Guid.Empty rather than null.
        /// </summary>
        private readonly Guid _modelId;

        public Guid FacilityId
		{
			get { return _facilityId; }
		}

        public Guid SortSchemeId
		{
			get { return _sortSchemeId; }
		}

        public string ModelName
		{
			get { return _modelName; }
		}

		/// <summary>
		/// The folder path for the framing model and production file.
		/// </summary>
        public string FramingModelPath
		{
			get { return _framingModelPath; }
		}

        public int JobMultiplier
		{
			get { return _jobMultiplier; }
		}

        public IEnumerable<IProductionItem> EntitiesToSort
		{
			get { return _entitiesToSort; }
		}

		/// <summary>
		/// Indicates whether the set of entities contains any walls (only one wall per set is allowed for now).  
		/// </summary>
        public bool EntitiesToSortContainsWalls
		{
			get { return _entitiesToSortContainsWalls; }
		}

		/// <summary>
		/// The name of the account of the person that started the export process.
		/// </summary>
        public string LoggedInUserName
		{
			get { return _loggedInUserName; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string CustomerName
		{
			get { return _customerName; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string SiteName
		{
			get { return _siteName; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string SiteAddressLine1
		{
			get { return _siteAddressLine1; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string SiteAddressLine2
		{
			get { return _siteAddressLine2; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string SiteCity
		{
			get { return _siteCity; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string SiteStateAndPostalCode
		{
			get { return _siteStateAndPostalCode; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string OTStatus
		{
			get { return _otStatus; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string ScheduledDeliveryDate
		{
			get { return _scheduledDeliveryDate; }
		}

		/// <summary>
		/// Used in PIGGY BACK replacement fields.
		/// </summary>
        public string RequestedDeliveryDate
		{
			get { return _requestedDeliveryDate; }
		}

        public Guid? LengthWastageSchemeId
		{
			get { return _lengthWastageSchemeId; }
		}

		/// <summary>
		/// Only used by production group machines.
		/// </summary>
        public string ProductionGroupReference
		{
			get { return _productionGroupReference; }
		}

		/// <summary>
		/// This gets set when using management structure and currently only used by the OTP.dat export.
		/// </summary>
        public string OTReference
		{
			get { return _otReference; }
		}

		/// <summary>
		/// This gets set when using management structure and currently only used by the OTP.dat export.
		/// </summary>
        public string ProjectReference
		{
			get { return _projectReference; }
		}

		/// <summary>
		/// This Id is ONLY valid when the sort has been initiated from the quote screen AND the interface supports the new event and item classes and the model Id is included in the export.
		/// This was added in preparation for managing global EPX exclusions and resrictions.
		/// </summary>
        public Guid ModelId
		{
			get { return _modelId; }
		}

        /// <summary>
        /// Takes every value in a fixed order with no checks; strings and the entity sequence may
        /// be null, and because many parameters share a type, swapped arguments compile without
        /// error.
        /// </summary>
        public ProductionSortMethodCommonData(Guid facilityId,
            Guid sortSchemeId,
            string modelName,
            string framingModelPath,
            int jobMultiplier,
            IEnumerable<IProductionItem> entitiesToSort,
            bool entitiesToSortContainsWalls,
            string loggedInUserName,
            string customerName,
            string siteName,
            string siteAddressLine1,
            string siteAddressLine2,
            string siteCity,
            string siteStateAndPostalCode,
            string otStatus,
            string scheduledDeliveryDate,
            string requestedDeliveryDate,
            Guid? lengthWastageSchemeId,
            string productionGroupReference,
            string otReference,
            string projectReference,
            Guid modelId)
        {
			_facilityId = facilityId;
			_sortSchemeId = sortSchemeId;
			_modelName = modelName;
			_framingModelPath = framingModelPath;
			_jobMultiplier = jobMultiplier;
			_entitiesToSort = entitiesToSort;
			_entitiesToSortContainsWalls = entitiesToSortContainsWalls;
			_loggedInUserName = loggedInUserName;
			_customerName = customerName;
			_siteName = siteName;
			_siteAddressLine1 = siteAddressLine1;
			_siteAddressLine2 = siteAddressLine2;
			_siteCity = siteCity;
			_siteStateAndPostalCode = siteStateAndPostalCode;
			_otStatus = otStatus;
			_scheduledDeliveryDate = scheduledDeliveryDate;
			_requestedDeliveryDate = requestedDeliveryDate;
			_lengthWastageSchemeId = lengthWastageSchemeId;
			_productionGroupReference = productionGroupReference;
			_otReference = otReference;
			_projectReference = projectReference;
			_modelId = modelId;
        }


    }
}
