/*
 * Outer view model for the truss material window. It stores the launch parameters from its
 * constructor, and Initialize builds the inner TrussMaterialViewModel around a new user control
 * from those parameters plus the given lumber defaults. Initialize must run before either command,
 * because OK and Cancel both use the inner view model without a null check. OK disposes and closes
 * only when Save succeeds, and otherwise leaves the window open. Cancel disposes without saving,
 * sets IsCancel and closes. SelectedScheme exposes the inner model's active scheme.
 */
using System.Windows;
using Prism.Commands;
using Prism.Ioc;
using System;

using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Materials.TrussMaterial
{
    public class TrussMaterialMainViewModel : EmptyViewModel
    {
        private TrussMaterialViewModel _trussMaterialViewModel;
        private readonly EntityTypes.EntityTypeUsageCategory _defaultUsage;
        private readonly Guid _initialEntityTypeId;
        private readonly LormeNix.Common.IOrganization _organization;
        private readonly bool _isManufacturerLevel;
        private readonly IntPtr _owner;
        private readonly bool _performSubstitution;
        
        public TrussMaterialViewModel TrussMaterialViewModel => _trussMaterialViewModel;
      
        /// <summary>
        /// Set only by the cancel command and stays false after OK, so callers can tell the two
        /// endings apart once the window closes.
        /// </summary>
        public bool IsCancel { get; set; }

        public DelegateCommand<object> OkCommand { get; private set; }

        public DelegateCommand<object> CancelCommand { get; private set; }

        /// <summary>
        /// Null until Initialize has built the inner view model.
        /// </summary>
        public ModelAccess.MaterialDefaultSchemeHandle SelectedScheme => _trussMaterialViewModel?.ActiveScheme;

        public TrussMaterialMainViewModel(EntityTypes.EntityTypeUsageCategory defaultUsage, Guid initialEntityTypeId,
            LormeNix.Common.IOrganization organization, bool isManLevel,
            IntPtr owner, bool performSubstitution)
        {
            _defaultUsage = defaultUsage;
            _initialEntityTypeId = initialEntityTypeId;
            _organization = organization;
            _isManufacturerLevel = isManLevel;
            _owner = owner;
            _performSubstitution = performSubstitution;
            // The commands are created without a can-execute check, so both stay enabled at all
            // times.
            OkCommand = new DelegateCommand<object>(OnOK);
            CancelCommand = new DelegateCommand<object>(OnCancel);
        }

        public void Initialize(MaterialManagement.BusinessModel.TrussLumberDefaultsWrapper trussLumberDefaults)
        {
            TrussMaterialUserControl userControl = new TrussMaterialUserControl();
            _trussMaterialViewModel = new TrussMaterialViewModel(userControl);
           
            TrussMaterialViewParams trussMaterialViewParams = new TrussMaterialViewParams();
            trussMaterialViewParams.TrussLumberDefaults = trussLumberDefaults;
            trussMaterialViewParams.DefaultUsage = _defaultUsage;
            trussMaterialViewParams.InitialEntityTypeId = _initialEntityTypeId;
            trussMaterialViewParams.Facility = _organization;
            trussMaterialViewParams.IsManufacturerLevel = _isManufacturerLevel;
            trussMaterialViewParams.Owner = _owner;
            trussMaterialViewParams.PerformSubstitution = _performSubstitution;
            _trussMaterialViewModel.Initialize(trussMaterialViewParams);
        }

        private void OnOK(object parameter)
        {
            // A failed save keeps the window open and the inner view model alive, so the user can
            // correct and try again.
            if (_trussMaterialViewModel.Save())
            {
                _trussMaterialViewModel.Dispose();
                OnRequestClose();
            }
        }

        private void OnCancel(object parameter)
        {
            // Cancel disposes the inner view model without calling Save, so its edits are not
            // saved.
            _trussMaterialViewModel.Dispose();
            IsCancel = true;
            OnRequestClose();
        }
    }
}
