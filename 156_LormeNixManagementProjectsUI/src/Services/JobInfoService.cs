/*
 * Loads and saves job information for the selected structure. Each reload throws away the previous
 * unit of work and creates a new one. For a Structure id, it builds a JobInfoModel from the
 * structure's job info and, when the selected navigation node carries an order transaction, that
 * transaction's job info and a permission-gated contract price. The category and sales-person
 * lists are then filled to match. The JobInfo setter moves a PropertyChanged subscription onto
 * each new model, so any edit raises HasChanged. Save commits through the unit of work from the
 * last reload, which holds the loaded entities.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models;
using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

namespace LormeNix.Management.Projects.UI.Services
{
    public sealed class JobInfoService : SavableProjectService, IJobInfoService
    {
        private readonly IPermissionsService _permissionsService;
        private readonly INavigationSelectionService _selectionService;
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;

        private JobInfoModel _jobInfo;
        /// <summary>
        /// This unit of work lives from one reload to the next. ResolveStructure,
        /// SetJobInfoProperties and Save all use it.
        /// </summary>
        private JobInfoUnitOfWork _unitOfWork;
        private bool _hasEditSalesPersonPermission;
        /// <summary>
        /// Raised with empty args for every property change on the current JobInfo model.
        /// </summary>
        public event EventHandler HasChanged;

        public EnhancedObservableCollection<EmployeeModel> SalesPeople { get; } =
            new EnhancedObservableCollection<EmployeeModel>();

        public EnhancedObservableCollection<ApplicationSelectionListModel> StructureCategories { get; } =
            new EnhancedObservableCollection<ApplicationSelectionListModel>();

        public JobInfoService(
            IPermissionsService permissionsService,
            ISaveAndLoadService saveAndLoadService,
            INavigationSelectionService selectionService,
            IUnitOfWorkFactory unitOfWorkFactory) : base(saveAndLoadService)
        {
            _permissionsService = permissionsService;
            _selectionService = selectionService;
            _unitOfWorkFactory = unitOfWorkFactory;
        }

        public JobInfoModel JobInfo
        {
            get => _jobInfo;
            // The handlers are moved only when Set reports a new instance, so assigning the same
            // model twice never subscribes it twice. The old model stops raising HasChanged.
            private set
            {
                var original = _jobInfo;
                if (Set(ref _jobInfo, value, nameof(JobInfo)))
                {
                    if (_jobInfo != null)
                    {
                        _jobInfo.PropertyChanged += CurrentModel_PropertyChanged;
                    }

                    if (original != null)
                    {
                        original.PropertyChanged -= CurrentModel_PropertyChanged;
                    }
                }
            }
        }

        public bool HasEditSalesPersonPermission
        {
            get => _hasEditSalesPersonPermission;
            private set => Set(ref _hasEditSalesPersonPermission, value, nameof(HasEditSalesPersonPermission));
        }

        protected override Task ReloadService(Guid? id, long? databaseId, Administration.BusinessEntities.TrackingPoints.BusinessObjectType? businessObjectType)
        {
            // The first reload finds no previous unit of work. Later reloads dispose the old one
            // before replacing it.
            _unitOfWork?.Dispose();
            _unitOfWork = _unitOfWorkFactory.Create<JobInfoUnitOfWork>();

            // Without both an id and a type, nothing is loaded, and JobInfo, the lists and the
            // permission flag keep their previous values.
            if (id.HasValue && businessObjectType.HasValue)
            {
                if (businessObjectType.Value == Administration.BusinessEntities.TrackingPoints.BusinessObjectType.Structure)
                {
                    // Only Structure loads job information. Other types refresh just the
                    // sales-person permission.
                    ResolveStructure(id.Value);
                }

                HasEditSalesPersonPermission = _permissionsService.HasPermission(ProjectManagementPermission.ChangeSalesPerson, Privilege.Update);
            }

            // All the work above runs synchronously, so an already completed task is returned.
            return Task.CompletedTask;
        }

        protected override void Save()
        {
            // Before the first reload there is no unit of work, and Save does nothing.
            if (_unitOfWork != null)
            {
                // Any new purchase order numbers reported by the model are added to the same unit
                // of work, so they are committed in one SaveChanges with the edits to the loaded
                // entities.
                if (_jobInfo.TryGetNewPurchaseOrderNumbers(out var poNumberModel))
                {
                    _unitOfWork.PurchaseOrderNumberRepository.Add(poNumberModel);
                }

                _unitOfWork.SaveChanges();
            }
        }

        private void CurrentModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            HasChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ResolveStructure(Guid id)
        {
            // The structure job info is looked up by the Guid id passed to the reload.
            var structureJobInfo = _unitOfWork.StructureJobInfoRepository.GetJobInfo(id);
            IOrderTransactionJobInfo orderTransactionJobInfo = null;
            decimal? contractPrice = null;

            // Order transaction info is loaded only when the selected node is a structure node
            // with an order transaction. Otherwise both it and the contract price stay null.
            if (_selectionService.SelectedNavigationNode is IStructureNavigationNode structureNode && structureNode.OrderTransaction != null)
            {
                orderTransactionJobInfo = _unitOfWork.OrderTransactionJobInfoRepository.GetJobInfo(structureNode.OrderTransaction.Id);

                // The contract price needs read access to pricing and is looked up by the node's
                // DatabaseId, not the Guid id.
                if (_permissionsService.HasPermission(ProjectManagementPermission.ManagePricing, Privilege.Read))
                {
                    contractPrice =
                        _unitOfWork.StructureJobInfoRepository.GetContractPrice(structureNode.DatabaseId);
                }
            }

            SetJobInfoProperties(orderTransactionJobInfo, structureJobInfo, contractPrice);
        }

        private void SetJobInfoProperties(IOrderTransactionJobInfo orderTransactionJobInfo, IStructureJobInfo structureJobInfo, decimal? contractPrice)
        {
            // A new model is built on each resolve, and the setter moves the HasChanged
            // subscription to it.
            JobInfo = new JobInfoModel(orderTransactionJobInfo, structureJobInfo, contractPrice);

            if (JobInfo.HasStructureJobInfo)
            {
                // The category list is filled only when the model has structure job info and is
                // cleared otherwise, so stale choices from a previous structure never remain.
                StructureCategories.Reset(_unitOfWork.StructureJobInfoRepository.GetAvailableStructureCategories());
            }
            else
            {
                StructureCategories.Clear();
            }

            if (JobInfo.HasOrderTransactionJobInfo)
            {
                // The sales-person list follows the same rule, keyed on whether order transaction
                // job info exists.
                SalesPeople.Reset(_unitOfWork.OrderTransactionJobInfoRepository.GetAvailableSalesPeople());
            }
            else
            {
                SalesPeople.Clear();
            }
        }
    }
}
