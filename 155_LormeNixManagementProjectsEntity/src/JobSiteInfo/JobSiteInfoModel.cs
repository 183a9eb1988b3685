using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using ProjectManagement = LormeNix.ProjectManagement;
using ProjectManagementBusinessEntities = LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.Management.Projects.EntityFramework.Models.Mapping;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;

namespace LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo
{
	/// <summary>
	/// Job site details stored in BusinessMgmt.JobSiteInfo. The navigation setters keep their
	/// foreign key columns in step and raise change notifications for them.
	/// </summary>
	[Table("BusinessMgmt.JobSiteInfo")]
	public sealed class JobSiteInfoModel : ObservableObject, ProjectManagementBusinessEntities.InquiriesQuotesOrders.IJobSiteInfo
	{
		#region Members

		private string _latitude;

		private string _longitude;

		private string _lotNumber;

		private SalesDeliveryAreaModel _salesDeliveryArea;

		private SiteModel _site;

		private string _siteName;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the unique identifier.
		/// </summary>
		/// <value>The unique identifier.</value>
		[Column("JobSiteInfoId")]
		public Guid Id { get; internal set; }

		/// <summary>
		/// Database key
		/// </summary>
		[Column("JobSiteInfo_Id")]
		[Key]
		public Int64 DatabaseId { get; internal set; }

		/// <summary>
		/// Gets or sets the latitude.
		/// </summary>
		[Column("Latitude")]
		public String Latitude
		{
			get { return _latitude; }
			set { Set(ref _latitude, value); }
		}

		/// <summary>
		/// Gets or sets the longitude.
		/// </summary>
		[Column("Longitude")]
		public String Longitude
		{
			get { return _longitude; }
			set { Set(ref _longitude, value); }
		}

		/// <summary>
		/// The lot number of the Project job site.
		/// </summary>
		[Column("LotNumber")]
		public String LotNumber
		{
			get { return _lotNumber; }
			set { Set(ref _lotNumber, value); }
		}

		/// <summary>
		/// Gets or sets the record version.
		/// </summary>
		[Timestamp]
		[Column("RecordVersion")]
		public Byte[] RecordVersion { get; private set; }

		/// <summary>
		/// Gets or sets the sales delivery area.
		/// </summary>
		/// <value>The sales delivery area.</value>
		public SalesDeliveryAreaModel SalesDeliveryArea
		{
			get { return _salesDeliveryArea; }
			set
			{
				// Areas are compared by Id. Assigning a different instance with the same Id keeps
				// the current reference and raises no notification.
				if (_salesDeliveryArea?.Id != value?.Id )
				{
					if (Set(ref _salesDeliveryArea, value))
					{
						// SalesDeliveryAreaId is an auto-property, so its change notification has
						// to be raised here.
						SalesDeliveryAreaId = value?.Id;
						OnPropertyChanged(nameof(SalesDeliveryAreaId));
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the sales delivery area database id.
		/// </summary>
		/// <value> The sales delivery area database id. </value>
		[Column("SalesDeliveryAreasId")]
		[ForeignKey(nameof(SalesDeliveryArea))]
		public Guid? SalesDeliveryAreaId { get; set; }


		/// <summary>
		/// Gets the job site address (used as part of the full entity).
		/// </summary>
		public SiteModel Site
		{
			get { return _site; }
			set
			{
				// A negative DatabaseId counts as no site, so SiteDatabaseId becomes null rather
				// than negative.
				if (value?.DatabaseId < 0)
				{
					value = null;
				}

				// Sites are compared by DatabaseId, not by reference. Replacing a site with
				// another instance carrying the same id changes nothing.
				if (_site?.DatabaseId != value?.DatabaseId)
				{
					if (Set(ref _site, value))
					{
						// Like SalesDeliveryAreaId, this key has no notifying setter of its own,
						// so the change is raised here.
						SiteDatabaseId = value?.DatabaseId;
						OnPropertyChanged(nameof(SiteDatabaseId));
					}
				}
			}
		}

		/// <summary>
		/// Database column for Site_Id foreign key.
		/// </summary>
		[Column("Site_Id")]
		[ForeignKey(nameof(Site))]
		public long? SiteDatabaseId { get; private set; }

		/// <summary>
		/// Gets/sets the Name of Job Site.
		/// </summary>
		[Column("SiteName")]
		public String SiteName
		{
			get { return _siteName; }
			set { Set(ref _siteName, value); }
		}

		#endregion
	}
}
