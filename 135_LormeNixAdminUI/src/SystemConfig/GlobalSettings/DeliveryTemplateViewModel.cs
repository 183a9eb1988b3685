/*
 * Edits the system-wide delivery settings on a copy of the cached SystemSettings: the view toggles
 * delivery cost method flags and picks a distribution level, and the savable base class saves
 * whatever GetModel returns. After a save or a Refresh, the copy is reloaded from the entity
 * cache, so the view model never keeps an object that has gone stale. A separate command, after a
 * yes/no prompt, pushes the current distribution level to every company at once, apart from the
 * save path. Locking and sync-on-demand members give the admin controller a lock id and the entity
 * types whose changes concern this dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;

using Prism;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Ioc;

using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Admin.UI;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.Interfaces;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    public class DeliveryTemplateViewModel : SavableBaseViewModel, ISyncOnDemand, IAdminLockable
    {
      #region data members
        /// <summary>
        /// Built once in the constructor with a fixed id and never replaced.
        /// </summary>
        private readonly AdminLockingInfo _lockingInfo;
        private readonly IAdminController _controller;
        private SystemSettings _systemSetting = null;
        /// <summary>
        /// Holds every DistributionLevel value, built once, for the view to pick from.
        /// </summary>
        private ListCollectionView _distributionLevels;
        #endregion

        #region commands
        public DelegateCommand<object> DeliveryMethodClickedCommand { get; private set; }
        public DelegateCommand PushSystemDistributionSettingCommand { get; private set; }
        #endregion

        #region constructor/destructor
        public DeliveryTemplateViewModel(IAdminController controller, SavableViewModelDependencies dependencies)
            : base(dependencies)
        {
            _controller = controller;
            this.DeliveryMethodClickedCommand = new DelegateCommand<object>(this.OnDeliveryMethodClickedCommand);
            this.PushSystemDistributionSettingCommand = new DelegateCommand(this.PushSystemDistributionSetting);
            // Enum.GetValues returns the enum's values in order of their underlying numbers, so
            // the list follows that order.
            this._distributionLevels = new System.Windows.Data.ListCollectionView(Enum.GetValues(typeof(DistributionLevel)));
            // Loads SystemSetting before the view can bind to it, so the view never starts with a
            // null model.
            InitializeSystemSetting();
            _lockingInfo = new AdminLockingInfo(AdminLockingInfo.DeliveryTemplateLockingId);
        }
        #endregion

        /// <summary>
        /// Expects a list of exactly two items, the new checked state and the method that was
        /// clicked; any other parameter is ignored.
        /// </summary>
        private void OnDeliveryMethodClickedCommand(object obj)
        {
            var args = obj as IList<object>;
            if (args == null || args.Count != 2)
                return;

            // These unboxing casts throw if the view passes the two items in the other order or
            // with other types.
            var deliverMethodAllowed = (bool)args[0];
            var deliveryMethodClicked = (DeliveryCostMethod)args[1];

            // Flag arithmetic with example values 1 and 4: with 5 stored, checking 2 gives 5|2 =
            // 7, and unchecking 4 gives 5 & ~4 = 1.
            if (deliverMethodAllowed)
                this.SystemSetting.DeliveryCostMethods = this.SystemSetting.DeliveryCostMethods | deliveryMethodClicked;
            else
                this.SystemSetting.DeliveryCostMethods = this.SystemSetting.DeliveryCostMethods & ~deliveryMethodClicked;
        }

        /// <summary>
        /// Runs only after the user answers Yes. It sends the in-memory DistributionLevel, which
        /// may not be saved yet, to the manager that updates all companies.
        /// </summary>
        private void PushSystemDistributionSetting()
        {
            var selection = MessageBoxEx.ShowQuestionMessage(LormeNix.Administration.Resources.Resource.PushSystemDistributionLevelToAllCustomers_Message, MessageBoxEx.MessageBoxExButton.YesNo);
            if(selection == MessageBoxEx.ResultValue.Yes)
            {
                ManagerBCMapper.Instance.GetManagerBC<CompanyProfileBlockDetailsManagerBC, CompanyProfileBlockDetails>().UpdateAllCompaniesDistributionLevel(SystemSetting.DistributionLevel);
            }
        }

        /// <summary>
        /// Sets the property to the result of Clone() on the cached entry, not to the cached
        /// instance itself; "as" yields null if Clone returns another type.
        /// </summary>
        public void InitializeSystemSetting()
        {
            this.SystemSetting = LormeNix.Infrastructure.Entity.EntityCacheFactory.Instance.GetCache<SystemSettings>().GetValue((ApplicationModel.SystemSetting).Id).Clone() as SystemSettings;
            
        }

         /// <summary>
         /// Reloads from the cache before the base post-save handling runs.
         /// </summary>
         protected override void PostSave(ResultInfo info)
        {
            this.InitializeSystemSetting();
            base.PostSave(info);
        }

        #region IAdminLockable Members
      /// <summary>
      /// This property contains information about the necessary objects to lock for this dialog.
      /// </summary>
        public AdminLockingInfo LockingInfo
        {
            get
            {
                return _lockingInfo;
            }
        }

        #endregion

        #region Model Properties

        /// <summary>
        /// Describes the features settings for the current unit system.
        /// </summary>
        public SystemSettings SystemSetting 
        {
            get
            {
                return _systemSetting;
            }
            set 
            {
               // SetObject stores the new value under the name "SystemSetting".
               SetObject(ref _systemSetting, value, "SystemSetting");
            }
        }

        /// <summary>
        /// The base class works with the same field that SystemSetting exposes, so any reload
        /// changes what a later save uses.
        /// </summary>
        protected override object GetModel()
        {
            return _systemSetting;
        }
        #endregion

        #region Exposed View Data
        public System.Windows.Data.ListCollectionView DistributionLevels
        {
            get
            {
                return _distributionLevels;
            }
        }
        #endregion

        #region ISyncOnDemand members
        /// <summary>
        /// Replaces the copy first, then hands that new object to the controller along with this
        /// view model.
        /// </summary>
        public void Refresh()
        {
            InitializeSystemSetting();
            List<BaseEntity> entities = new List<BaseEntity>() { _systemSetting};
            _controller.RefreshModels(entities, this);
        }

        /// <summary>
        /// Builds a fresh array of the fifteen listed types on each read.
        /// </summary>
        public Type[] EntityTypes
        {
            get
            {
                List<Type> types = new List<Type>() { typeof(IConfigurationBlock),
                                            typeof(IOrganization), 
                                            typeof(WorkStation), 
                                            typeof(WorkStationCapacity),
                                            typeof(LaborCostSchemeFacility),
                                            typeof(MaterialCostCategoryFacility),
                                            typeof(FacilityProduct),
                                            typeof(DeliveryCostToArea),
                                            typeof(FacilityService),
                                            typeof(PricingSetting),
                                            typeof(LormeNix.Administration.BusinessEntities.TrackingPoints.TrackingPointFacility),
                                            typeof(EmailAddress),
                                            typeof(PostalAddress),
                                            typeof(PhoneNumber),
                                            typeof(SystemSettingItemType)
                    };
                return types.ToArray();
            }
        }
        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool InclusiveIndication 
        {
            get 
            {
                return false;
            }
        }
        #endregion
    }
}
