/*
 * Selection list view model for the admin tool. It builds on the shared selection list logic and
 * adds admin locking, using a lock id fixed for selection lists. It also lists the entity types
 * this view reports for on-demand syncing, and it can refresh its data. Refresh first hands all
 * current categories to the admin controller, then reloads the categories through the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.UI.UserControls.SelectionLists;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.UI.Interfaces;
using Prism.Events;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    public class SelectionListsViewModel : SelectionListsUCViewModel, ISyncOnDemand, IAdminLockable
    {
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminController _controller;

        public SelectionListsViewModel(IAdminController controller, ISelectionListsUCView view,
                                                        SavableViewModelDependencies dependencies)
            : base(view, dependencies)
        {
            _controller = controller;
            // Every instance uses the same selection-lists lock id, so all instances share one
            // lock identity.
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.SelectionListsLockingId);
        }

        public AdminLockingInfo LockingInfo => _lockingInfo;

        /// <summary>
        /// Builds a new array on each read. It holds the 15 entity types listed below, interfaces
        /// included.
        /// </summary>
        public Type[] EntityTypes
        {
            get
            {
                var types = new List<Type>();
                types.Add(typeof(IConfigurationBlock));
                types.Add(typeof(IOrganization));
                types.Add(typeof(WorkStation));
                types.Add(typeof(WorkStationCapacity));
                types.Add(typeof(LaborCostSchemeFacility));
                types.Add(typeof(MaterialCostCategoryFacility));
                types.Add(typeof(FacilityProduct));
                types.Add(typeof(DeliveryCostToArea));
                types.Add(typeof(FacilityService));
                types.Add(typeof(PricingSetting));
                types.Add(typeof(TrackingPointFacility));
                types.Add(typeof(EmailAddress));
                types.Add(typeof(PostalAddress));
                types.Add(typeof(PhoneNumber));
                types.Add(typeof(SystemSettingItemType));

                return types.ToArray();
            }
        }

        /// <summary>
        /// Always false for this view model.
        /// </summary>
        public bool InclusiveIndication => false;

        /// <summary>
        /// Copies each category into a list of BaseEntity and asks the controller to refresh those
        /// models for this view model. After that, the base class's category reload runs, so the
        /// reload comes after the controller call.
        /// </summary>
        public void Refresh()
        {
            var models = new List<BaseEntity>();
            foreach (var thisCategory in SelectionListCategoryList)
            {
                models.Add(thisCategory);
            }
            _controller.RefreshModels(models, this);

            RefreshSelectionListCategories();
        }
    }
}
