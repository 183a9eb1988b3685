using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BusinessEntities;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
	/// <summary>
	/// Represents a PricingSettings for specific facility.
	/// </summary>
	[Serializable()]
	public class PricingSetting: BaseEntity, IParentId
	{
		#region Fields
		/// <summary>
		/// Defaults are SellingPrice for the margin method and AllItem for what the threshold
		/// includes. Decimal fields start at zero.
		/// </summary>
		private decimal _marginThresholdPercent;
	    private CalculateMarginPercentMethod _calculateMarginPercentMethod;
	    private MarginThresholdPercentInclude _marginThresholdInclude;
	    private decimal _defaultMarkupPercent;
		private decimal _defaultMarkupWorkUnitRate;
		private Guid _facilityId;
		#endregion

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="PricingSetting"/> class.
		/// </summary>
		public PricingSetting()
		    : base()
		{
		    // These defaults also apply under the full constructor, which then overwrites them
		    // with stored values.
		    _calculateMarginPercentMethod = CalculateMarginPercentMethod.SellingPrice;
		    _marginThresholdInclude = MarginThresholdPercentInclude.AllItem;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="PricingSetting"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="facilityId">The facility id.</param>
		/// <param name="marginThresholdPercent">The margin threshold.</param>
		/// <param name="calculateMarginPercentMethod">The margin percent calculation method.</param>
		/// <param name="marginThresholdInclude">The items included in the margin threshold.</param>
		/// <param name="defaultMarkupPercent">The default markup percent.</param>
		/// <param name="defaultMarkupWorkUnitRate">The default markup work unit rate.</param>
		/// <param name="timeStamp">The time stamp.</param>
		public PricingSetting(Guid id, Guid facilityId, decimal marginThresholdPercent, CalculateMarginPercentMethod calculateMarginPercentMethod, MarginThresholdPercentInclude marginThresholdInclude, decimal defaultMarkupPercent, decimal defaultMarkupWorkUnitRate, SqlBinary timeStamp)
			: this()
		{
			// The full constructor chains to this(), so the defaults are set first and then
			// replaced.
			TimeStamp = timeStamp;
			_id = id;
			_facilityId = facilityId;
		    _marginThresholdPercent = marginThresholdPercent;
		    _calculateMarginPercentMethod = calculateMarginPercentMethod;
		    _marginThresholdInclude = marginThresholdInclude;
		    _defaultMarkupPercent = defaultMarkupPercent;
			_defaultMarkupWorkUnitRate = defaultMarkupWorkUnitRate;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PricingSetting"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public PricingSetting(PricingSetting source)
		{
			// The copy constructor does not chain to this(), but every field is assigned from the
			// source. The Id and TimeStamp are not copied.
			_facilityId = source.FacilityId;
			_marginThresholdPercent = source.MarginThresholdPercent;
		    // The source's method is read through the CalculateMarginPercent property, whose name
		    // differs from the field's.
		    _calculateMarginPercentMethod = source.CalculateMarginPercent;
		    _marginThresholdInclude = source.MarginThresholdInclude;
		    _defaultMarkupPercent = source.DefaultMarkupPercent;
			// The work-unit rate is read from the source's field directly; this is allowed within
			// the same class.
			_defaultMarkupWorkUnitRate = source._defaultMarkupWorkUnitRate;
		}
		#endregion

		#region Public Properties

        /// <summary>
        /// How to calculate the margin percent for items on estimates
        /// </summary>
        public CalculateMarginPercentMethod CalculateMarginPercent
	    {
            get { return _calculateMarginPercentMethod; }
            set { Set(ref _calculateMarginPercentMethod, value, CommonProperties.CalculateMarginPercent); }
	    }

        /// <summary>
        /// How to include the margin percent for items on estimates
        /// </summary>
        public MarginThresholdPercentInclude MarginThresholdInclude
        {
            get { return _marginThresholdInclude; }
            set { Set(ref _marginThresholdInclude, value, CommonProperties.MarginThresholdInclude); }
        }
		
		/// <summary>
		/// Gets or sets the margin threshold.
		/// </summary>
		/// <value>The margin threshold.</value>
        public decimal MarginThresholdPercent
		{
			get { return _marginThresholdPercent; }
			// No range is enforced. Negative values or values over 100 are stored as given.
			set { Set(ref _marginThresholdPercent, value, CommonProperties.MarginThresholdPercent); }
		}
		
		/// <summary>
		/// Gets the facility id.
		/// </summary>
		/// <value>The facility id.</value>
		public Guid FacilityId
		{
			get { return _facilityId; }
			set { Set(ref _facilityId, value, CommonProperties.FacilityId); }
		}

		/// <summary>
		/// Gets or sets the default markup percent.
		/// </summary>
		/// <value>The default markup percent.</value>
		public decimal DefaultMarkupPercent
		{
			get { return _defaultMarkupPercent; }
			set { Set(ref _defaultMarkupPercent, value, CommonProperties.DefaultMarkupPercent); }
		}

		/// <summary>
		/// Gets or sets the default markup work unit rate.
		/// </summary>
		/// <value>The default markup work unit rate.</value>
		public decimal DefaultMarkupWorkUnitRate
		{
			get { return _defaultMarkupWorkUnitRate; }
			set { Set(ref _defaultMarkupWorkUnitRate, value, CommonProperties.DefaultMarkupWorkUnitRate); }
		}

		#endregion
		
		#region IBusinessEntity Properties
		
		public override object Clone()
		{
			// If ManualClone returns another type, the "as" cast makes this return null.
			return ManualClone() as PricingSetting;
		}
		
		#endregion

        #region IParentId Members

        /// <summary>
        /// Gets the parent id.
        /// </summary>
        /// <value>The parent id.</value>
	    public Guid ParentId
	    {
	        // The parent of the pricing setting is its facility.
	        get { return _facilityId; }
	    }

	    #endregion
	}
}
