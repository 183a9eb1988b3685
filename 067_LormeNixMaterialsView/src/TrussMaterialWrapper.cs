/*
 * Adapts a TrussMaterialViewModel resolved from the Unity container to the material screens' save,
 * refresh and soft-lock flow. The constructor resolves the inner model, initializes it with
 * element usage and manufacturer-level parameters for the organization selected in the static
 * MMSController data, and then listens to its PropertyChanged. HasChanges is delegated to the
 * inner model. Save validates the inner model's members before the base save runs, and DoSave
 * commits through MMSController. Dispose detaches the handler and disposes the inner model.
 */
using System;
using System.Collections.Generic;
using LormeNix.EngineeringProperties;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.Substitution;
using LormeNix.Materials.TrussMaterial;
using LormeNix.Common.UI.Navigation;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
using LormeNix.MaterialManagement.BusinessLogicInterface.Manager;
using LormeNix.MaterialManagement.BusinessLogicInterface.Manager.Extension;
using Prism.Commands;
using Prism.Events;
using static LormeNix.Materials.ModelAccess.MaterialSoftLock;
using Unity;

namespace LormeNix.Materials.View
{
    public class TrussMaterialWrapper : MaterialSoftLockingAwareViewModel, IDisposable
    {
        private readonly MMSController _controller;
        private TrussMaterialViewModel _trussMaterialViewModel;

        #region Public Properties

        public override MaterialNavigationEnum MaterialNavigationId { get { return MaterialNavigationEnum.MaterialDefaults; } }

        public System.Collections.Generic.IList<Guid> Qualifiers { get { return MMSController.DataHandle.Qualifiers; } }

        public string ModelDisplayName
        {
            get { return Resource.Navigation_MaterialDefaults; }
        }

        public override string TelemetryScreenName
        {
            get { return "Material Defaults"; }
        }
        /// <summary>
        /// Shortcuts to the static data handle and its selected block, not to the injected
        /// controller.
        /// </summary>
        internal DataHandle Data { get { return MMSController.DataHandle; } }
        internal BlockHandle Block { get { return MMSController.DataHandle.SelectedBlockHandle; } }

        public TrussMaterialViewModel TrussMaterialViewModel
        {
            get
            {
                return _trussMaterialViewModel;
            }
        }

        /// <summary>
        /// Once the inner model is gone after Dispose, this reads false and ignores writes.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                if (_trussMaterialViewModel == null)
                {
                    return false;
                }
                return _trussMaterialViewModel.HasChanges;
            }
            set
            {
                if (_trussMaterialViewModel != null)
                {
                    _trussMaterialViewModel.HasChanges = value;
                }
            }
        }

        #endregion

        #region Constructor
        public TrussMaterialWrapper(IUnityContainer container, MMSController controller, IEventAggregator eventAggregator, BusinessLevelModifierViewModel modifier, Guid shellId, SavableViewModelDependencies dependencies)
            : base (eventAggregator,dependencies, modifier, shellId)
        {
            _controller = controller;
            // The inner model must exist before InitializeTrussMaterialViewModel calls Initialize
            // on it. The handler is attached only afterwards, so notifications raised during
            // initialization are not forwarded.
            _trussMaterialViewModel = container.Resolve<TrussMaterialViewModel>();
            InitializeTrussMaterialViewModel();
            _trussMaterialViewModel.PropertyChanged += OnTrussMaterialUserControlChanged;

            LockZone = MaterialSoftLock.LockingZone.MaterialDefaults;
            LockOrganizationId = _modifier.OrganizationId;
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Only the inner model's HasChanges notifications are forwarded. Assigning HasChanges
        /// writes the same value back to the inner model, and the explicit OnPropertyChanged makes
        /// bindings on the wrapper refresh.
        /// </summary>
        void OnTrussMaterialUserControlChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender == _trussMaterialViewModel && e.PropertyName == "HasChanges")
            {
                HasChanges = _trussMaterialViewModel.HasChanges;
                OnPropertyChanged("HasChanges");
            }
        }
        #endregion

        #region Private Methods
        private void InitializeTrussMaterialViewModel()
        {
            TrussMaterialViewParams trussMaterialViewParams = new TrussMaterialViewParams();
            trussMaterialViewParams.DefaultUsage = LormeNix.EntityTypes.EntityTypeUsageCategory.ELEMENT;
            // The facility is the organization record fetched by the organization id currently
            // selected in the data handle.
            trussMaterialViewParams.Facility = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().Get(MMSController.DataHandle.SelectedOrganizationID, null, false);
            trussMaterialViewParams.IsManufacturerLevel = true;
            // Uses the helper's parent window handle as the owner.
            trussMaterialViewParams.Owner = MaterialManagementUIHelpers.ParentWinHnd;
            _trussMaterialViewModel.Initialize(trussMaterialViewParams);
        }
        #endregion

        #region Overrides
        /// <summary>
        /// When validation fails, false is returned before base.Save, so DoSave and the commit
        /// never run.
        /// </summary>
        public override bool Save()
        {
            if (!_trussMaterialViewModel.ValidateMembers())
            {
                return false;
            }

            return base.Save();
        }

        protected override ResultInfo DoSave()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                MMSController.CommitChanges();
                // HasInitializationChanges is cleared only after a successful commit; on failure
                // it stays set and the exception message is returned as a broken rule.
                _trussMaterialViewModel.HasInitializationChanges = false;
            }
            catch (Exception ex)
            {
                brokenRules.Add(new BrokenRule(ex.Message, null));
            }
            return new ResultInfo(brokenRules);
        }

        /// <summary>
        /// Reinitializes the existing inner model with freshly built parameters; it does not
        /// resolve a new instance.
        /// </summary>
        public override void RefreshView()
        {
            InitializeTrussMaterialViewModel();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// An explicit interface implementation, so it is reachable only through an IDisposable
        /// reference. Nulling the field makes a second call do nothing.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (_trussMaterialViewModel != null)
            {
                _trussMaterialViewModel.PropertyChanged -= OnTrussMaterialUserControlChanged;
                _trussMaterialViewModel.Dispose();
                _trussMaterialViewModel = null;
            }
        }

        #endregion
    }
}
