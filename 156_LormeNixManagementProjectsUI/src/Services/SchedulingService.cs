/*
 * Holds the scheduling units and personnel details of the selected business object and saves them
 * through one long-lived scheduling unit of work. Each reload disposes the previous unit of work
 * and creates a new one. It then detaches from the old personnel details, refills both collections
 * and attaches to the new ones, so any property change on a personnel detail raises HasChanged. A
 * save commits that same unit of work, whether it comes from the shared OnSave event through the
 * base class or from SaveService. ForceReload calls ReloadService directly rather than going
 * through the base Reload.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Scheduling;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.UI.Shell.PersonnelDetails;
using LormeNix.Projects.UI.Shared.PersonnelDetails;
using IPersonnelDetailsFactory = LormeNix.Management.Projects.UI.Shell.PersonnelDetails.IPersonnelDetailsFactory;

namespace LormeNix.Management.Projects.UI.Services
{
    public sealed class SchedulingService : SavableProjectService, ISchedulingService
    {
        private readonly IPersonnelDetailsFactory _personnelDetailsFactory;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        private readonly INavigationSelectionService _navigationSelectionService;
        private readonly AuditManager _auditManager;
        /// <summary>
        /// Kept between reloads so that Save commits the entities loaded into the collections. It
        /// is replaced on every reload.
        /// </summary>
        private SchedulingUnitOfWork _unitOfWork;

        public EnhancedObservableCollection<PersonnelDetailWrapper> PersonnelDetails { get; } = new();

        public EnhancedObservableCollection<SchedulingUnitModel> SchedulingUnits { get; } = new();

        public SchedulingService(IPersonnelDetailsFactory personnelDetailsFactory, ISaveAndLoadService saveAndLoadService, IUnitOfWorkFactory unitOfWorkFactory, INavigationSelectionService navigationSelectionService, AuditManager auditManager) : base(saveAndLoadService)
        {
            _auditManager = auditManager;
            _personnelDetailsFactory = personnelDetailsFactory;
            _unitOfWorkFactory = unitOfWorkFactory;
            _navigationSelectionService = navigationSelectionService;
        }

        public event EventHandler HasChanged;

        public async Task Reload(long? databaseId, BusinessObjectType? businessObjectType)
        {
            await Reload(null, databaseId, businessObjectType);
        }

        public void SaveService()
        {
            Save();
        }

        public void ForceReload(long? databaseId, BusinessObjectType? businessObjectType)
        {
            // ReloadService finishes synchronously and returns a completed task, so not awaiting
            // it drops no work.
            ReloadService(null, databaseId, businessObjectType);
        }

        protected override Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? businessObjectType)
        {
            // dispose the old unit of work
            _unitOfWork?.Dispose();

            // re-create the unit of work
            _unitOfWork = _unitOfWorkFactory.Create<SchedulingUnitOfWork>();

            // Must run before the collections are reset, while they still hold the old wrappers;
            // afterwards the handlers could no longer be removed from them.
            UnsubscribePersonnelDetails();

            // scheduling units
            if (databaseId != null && businessObjectType != null)
            {

                SchedulingUnits.Reset(_unitOfWork.SchedulingUnitRepository.GetSchedulingUnits(databaseId.Value, businessObjectType.Value));

                // personnel details
                if (businessObjectType.Value != BusinessObjectType.BillOfMaterial)
                {

                    // The factory receives this unit of work, so edits to the details are
                    // committed by Save. The structure ids are a lazy sequence over every
                    // structure navigation node.
                    PersonnelDetails.Reset(_personnelDetailsFactory.Create(new SimplePersonnelInput { BusinessObjectType = businessObjectType.Value, DatabaseId = databaseId.Value, FacilityId = _navigationSelectionService.Facility.Id, StructureIds = _navigationSelectionService.StructureNavigationNodes.Select(x => x.DatabaseId), UnitOfWork = _unitOfWork }));

                }
                else
                {
                    PersonnelDetails.Clear();
                }

                SubscribePersonnelDetails();
            }

            return Task.CompletedTask;

        } // ReloadService

        /// <summary>
        /// Any property change raises HasChanged, without detail about which property changed.
        /// </summary>
        private void CurrentModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            HasChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SubscribePersonnelDetails()
        {
            foreach (PersonnelDetailWrapper personnelDetail in PersonnelDetails)
            {
                personnelDetail.PropertyChanged += CurrentModel_PropertyChanged;

            }
        }


        private void UnsubscribePersonnelDetails()
        {
            foreach (PersonnelDetailWrapper personnelDetail in PersonnelDetails)
            {
                personnelDetail.PropertyChanged -= CurrentModel_PropertyChanged;

            }
        }

        protected override void Save()
        {
            // Does nothing before the first reload.
            _unitOfWork?.SaveChanges();
        }
    }
}
