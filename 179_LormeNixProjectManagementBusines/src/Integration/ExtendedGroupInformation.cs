using System;
namespace LormeNix.ProjectManagement.BusinessEntities.Integration
{
	/// <summary>
	/// Provides extended group information
	/// </summary>
	public class ExtendedGroupInformation
	{
		/// <summary>
		/// All values are fixed at construction; this is a read-only snapshot of order and group
		/// details.
		/// </summary>
		private readonly String _orderTransactionDeliveryNotes;
		/// <summary>
		/// When true, the order is left out of the delivery report.
		/// </summary>
		private readonly Boolean _hideDelivery;
		private readonly Guid _companyProfilesId;
		private readonly Guid _jobCategoryId;

		/// <summary>
		/// Initializes a new instance of ExtendedGroupInformation
		/// </summary>
		/// <param name="orderTransactionDeliveryNotes">Order transaction delivery notes</param>
		/// <param name="hideDelivery">Whether the order should be hidden from the delivery report</param>
		/// <param name="companyProfilesId">The company profile id</param>
		/// <param name="jobCategoryId">The facility job category id</param>
		public ExtendedGroupInformation(String orderTransactionDeliveryNotes, Boolean hideDelivery, Guid companyProfilesId, Guid jobCategoryId)
		{
			_orderTransactionDeliveryNotes = orderTransactionDeliveryNotes;
			_hideDelivery = hideDelivery;
			_companyProfilesId = companyProfilesId;
			// Empty Guids are stored as given; no check is made that a profile or category was
			// supplied.
			_jobCategoryId = jobCategoryId;
		}

		/// <summary>
		/// Order transaction delivery notes.
		/// </summary>
		public String OrderTransactionDeliveryNotes
		{
			get { return _orderTransactionDeliveryNotes; }
		}

		/// <summary>
		/// Whether the order should be hidden from the delivery report
		/// </summary>
		public Boolean HideDelivery
		{
			get { return _hideDelivery; }
		}

		/// <summary>
		/// The company profile id.
		/// </summary>
		public Guid CompanyProfilesId
		{
			get { return _companyProfilesId; }
		}
		/// <summary>
		/// The facility job category id.
		/// </summary>
		public Guid JobCategoryId
		{
			get { return _jobCategoryId; }
		}
	}
	}
