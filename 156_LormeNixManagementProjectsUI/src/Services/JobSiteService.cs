/*
 * Loads the job-site information of a selected structure into observable state, reports edits
 * through HasChanged, and saves them through a unit of work. ReloadService disposes the previous
 * unit of work, creates a new one and refills the delivery-area and site lists. For a Structure it
 * then resolves the structure as the job-site container and loads that job site's postal address.
 * The private setters move the PropertyChanged subscription from the old model to the new one, so
 * CurrentModel_PropertyChanged hears the container and address that were assigned last. Save
 * commits the unit of work and then flushes the matching JobSiteInfo from the entity cache.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Management.Projects.UI.Services
{
	public sealed class JobSiteService : SavableProjectService, IJobSiteService
	{
		private readonly IUnitOfWorkFactory _unitOfWorkFactory;

		/// <summary>
		/// Replaced on each reload; the resolve helpers and Save work against whichever instance is
		/// current.
		/// </summary>
		private JobSiteInfoUnitOfWork _unitOfWork;

		private PostalAddressModel _postalAddress;

		private IJobSiteInfoContainer _jobSiteInfoContainer;

		public JobSiteInfoModel JobSiteInfo => _jobSiteInfoContainer?.JobSiteInfo;

		public PostalAddressModel PostalAddress
		{
			get
			{
				return _postalAddress;
			}
			private set
			{
				PostalAddressModel postalAddress = _postalAddress;
				// When Set reports no change, the early return keeps the handler from being
				// attached twice to the same address.
				if (!Set(ref _postalAddress, value, "PostalAddress"))
				{
					return;
				}
				// The new address is subscribed before the old one is released; both checks skip
				// null, so clearing the address only unsubscribes.
				if (_postalAddress != null)
				{
					_postalAddress.PropertyChanged += CurrentModel_PropertyChanged;
				}
				if (postalAddress != null)
				{
					postalAddress.PropertyChanged -= CurrentModel_PropertyChanged;
				}
			}
		}

		public EnhancedObservableCollection<SalesDeliveryAreaModel> SalesDeliveryAreas { get; } = new EnhancedObservableCollection<SalesDeliveryAreaModel>();

		public EnhancedObservableCollection<SiteModel> Sites { get; } = new EnhancedObservableCollection<SiteModel>();

		private IJobSiteInfoContainer JobSiteInfoContainer
		{
			set
			{
				if (_jobSiteInfoContainer != value)
				{
					INotifyPropertyChanged jobSiteInfoContainer = _jobSiteInfoContainer;
					_jobSiteInfoContainer = value;
					if (_jobSiteInfoContainer != null)
					{
						_jobSiteInfoContainer.PropertyChanged += CurrentModel_PropertyChanged;
					}
					if (jobSiteInfoContainer != null)
					{
						jobSiteInfoContainer.PropertyChanged -= CurrentModel_PropertyChanged;
					}
					OnPropertyChanged("JobSiteInfo");
				}
			}
		}

		public event EventHandler HasChanged;

		public JobSiteService(ISaveAndLoadService saveAndLoadService, IUnitOfWorkFactory unitOfWorkFactory)
			: base(saveAndLoadService)
		{
			_unitOfWorkFactory = unitOfWorkFactory;
		}

		protected override Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? businessObjectType)
		{
			// The previous unit of work is disposed before its replacement is created, so only one
			// is held at a time.
			_unitOfWork?.Dispose();
			_unitOfWork = _unitOfWorkFactory.Create<JobSiteInfoUnitOfWork>();
			SalesDeliveryAreas.Clear();
			Sites.Clear();
			// The lists are filled only when both an id and a type are supplied; they are filled
			// for any type, but job-site resolution runs only for Structure.
			if (databaseId.HasValue && businessObjectType.HasValue)
			{
				SalesDeliveryAreas.AddRange(_unitOfWork.SalesDeliveryAreaRepository.GetSalesDeliveryAreas());
				Sites.AddRange(_unitOfWork.SiteRepository.GetSites());
				if (businessObjectType.Value == BusinessObjectType.Structure)
				{
					ResolveStructureJobSiteInfo(databaseId.Value);
				}
			}
			else
			{
				// The container is cleared through the setter, so the old container loses its
				// PropertyChanged handler and a JobSiteInfo notification is raised.
				JobSiteInfoContainer = null;
				PostalAddress = null;
			}
			return Task.CompletedTask;
		}

		protected override void Save()
		{
			// Before the first reload there is no unit of work, and Save does nothing.
			if (_unitOfWork != null)
			{
				_unitOfWork.SaveChanges();
				// A business-entity copy is built from the saved model's identifiers to serve as
				// the key for the cache flush; if there is no JobSiteInfo, nothing is flushed.
				ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo jobSiteInfo = JobSiteInfo == null ? null : new ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo(JobSiteInfo.Id, JobSiteInfo.DatabaseId, string.Empty, JobSiteInfo.SiteName, JobSiteInfo.SiteDatabaseId, JobSiteInfo.LotNumber, JobSiteInfo.Latitude, JobSiteInfo.Longitude, JobSiteInfo.SalesDeliveryAreaId, JobSiteInfo.RecordVersion);
				if (jobSiteInfo != null)
				{
					ManagerBCHelper.FlushObjectFromCache(jobSiteInfo, EntityCacheFactory.Instance.GetCache<ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo>());
				}
			}
		}

		/// <summary>
		/// Any property change on the container or the address raises HasChanged, without saying
		/// which property changed.
		/// </summary>
		private void CurrentModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.HasChanged?.Invoke(this, EventArgs.Empty);
		}

		private void ResolveStructureJobSiteInfo(long structureDatabaseId)
		{
			// Assigned through the setter, so the subscription moves to the loaded structure and a
			// JobSiteInfo notification is raised.
			JobSiteInfoContainer = _unitOfWork.StructureRepository.GetStructure(structureDatabaseId);
			if (JobSiteInfo != null)
			{
				ResolvePostalAddress(JobSiteInfo.DatabaseId, PostalAddressType.JobSiteInfo);
			}
		}

		private void ResolvePostalAddress(long? ownerDatabaseId, PostalAddressType ownerType)
		{
			PostalAddress = _unitOfWork.PostalAddressRepository.GetPostalAddress(ownerDatabaseId, ownerType);
		}
	}
}
