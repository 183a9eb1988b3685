using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.SecurityLogic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using System.Linq;
using System;

namespace LormeNix.Common.UI.UserControls.DualMode
{
    /// <summary>
    /// Interaction logic for DualModeUC.xaml
    /// </summary>
    public partial class DualModeUC : UserControl
    {
        /// <summary>
        /// The constructor
        /// </summary>
        public DualModeUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The UI view model associated with the DualModeUC
        /// </summary>
        public DualModeUCViewModel ViewModel
        {
            get => (DualModeUCViewModel)DataContext;
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }

    /// <summary>
    /// The View Model for DualModeUC
    /// </summary>
    public class DualModeUCViewModel : EmptyViewModel
    {
        /// <summary>
        /// The entire DualMode configuration
        /// </summary>
        public List<DualModeApplicationDisplayPair> DualModeConfiguration {
            get => _dualModeConfigurations;
        }

        /// <summary>
        /// A list of all the possible dual mode values
        /// </summary>
        /// <returns></returns>
        public List<DualModeValue> DualModeValues { get; private set; }

        /// <summary>
        /// Only SoftwareManager may be changed by the user. Any other application row would be
        /// shown read-only.
        /// </summary>
        private readonly List<DualModeApplication> editableApplications = new List<DualModeApplication> { DualModeApplication.Management };
        /// <summary>
        /// Event that fires when the data changes
        /// </summary>
        public event EventHandler DataChanged;
        private readonly DualModeSettingsAPI _dualModeSettingsAPI;
        private System.Guid _facilityId;
        private List<DualModeApplicationDisplayPair> _dualModeConfigurations;
        private bool _hasChanges;
        /// <summary>
        /// Whether or not to show the dual mode setup button to the user.
        /// </summary>
        public bool ShowDualModeConfig { get; private set; }
        /// <summary>
        /// The constructor
        /// </summary>
        public DualModeUCViewModel()
        {
            // Uses the default data context for every load and save.
            _dualModeSettingsAPI = new DualModeSettingsAPI(Infrastructure.Entity.DataContextBuilder.DefaultContext);
        }
        /// <summary>
        /// Initializes the data for this UI
        /// </summary>
        /// <param name="facilityId">The facility Id being configured.</param>
        public void Initialize(Guid facilityId)
        {
            _facilityId = facilityId;
            // Initialize rebuilds the rows and clears the change flag. It must run before binding
            // or DoSave, since the list is null until then.
            _dualModeConfigurations = new List<DualModeApplicationDisplayPair>();
            _hasChanges = false;
            var dualModeSettings = _dualModeSettingsAPI.GetDualModeSettings(_facilityId);
            var appType = DualModeApplication.Management;
            // An application absent from the secondary list is treated as running against the
            // primary.
            var isUsingSecondary = dualModeSettings.ApplicationsRunningAgainstSecondary.Contains(appType);
            var editable = editableApplications.Any(ea => ea == appType);
            _dualModeConfigurations.Add(new DualModeApplicationDisplayPair(appType, isUsingSecondary, editable, this));
            // The combo maps these by Value onto IsUsingSecondary: false is primary, true is
            // secondary.
            DualModeValues = new List<DualModeValue>()
            {
                new DualModeValue(Resources.Resource.DualModeValue_Primary, false),
                new DualModeValue(Resources.Resource.DualModeValue_Secondary, true)
            };
            // The setup is shown only when the user holds CanSetPrivilege on the DualMode
            // permission.
            ShowDualModeConfig = SecurityLogicAPI.GetCurrentUserPrivilege(DualModePermission.AllowDualModeConfiguration).HasFlag(Privilege.Execute);
        }
        /// <summary>
        /// Saves the dual mode settings to the system.
        /// </summary>
        public void DoSave()
        {

            // Nothing is written unless a row changed since Initialize.
            if (!_hasChanges)
            {
                return;
            }
            // Only applications on the secondary are sent. Leaving one out stores it as primary.
            var applications = _dualModeConfigurations
                .Where(dmc => dmc.IsUsingSecondary)
                .Select(dmc => dmc.Application);
            var dualModeSettings = new Infrastructure.DAC.DualModeSettings(_facilityId, applications);
            _dualModeSettingsAPI.UpdateDualModeSettings(dualModeSettings);
        }

        internal void NotifyHasChanges()
        {
            _hasChanges = true;
            DataChanged.RaiseEvent(this, new EventArgs());
        }
    }

    /// <summary>
    /// A pair of Value Display for the Dual Mode selection dropdown
    /// </summary>
    public class DualModeApplicationDisplayPair
    {
        private DualModeUCViewModel _parent;
        private bool _isUsingSecondary;
        /// <summary>
        /// The application
        /// </summary>
        public DualModeApplication Application { get; }
        /// <summary>
        /// Whether or not to apply this to the secondary database.
        /// </summary>
        public bool IsUsingSecondary
        {
            get => _isUsingSecondary;
            set
            {
                if (_isUsingSecondary != value)
                {
                    _isUsingSecondary = value;
                    // The matching entry is normally this same instance, whose field already
                    // equals value, so the nested set stops at the equality check. First throws if
                    // the parent has no row for Application.
                    _parent.DualModeConfiguration
                        .Where(x => x.Application == Application)
                        .First()
                        .IsUsingSecondary = value;
                    // Marks the parent dirty so DoSave writes, and raises DataChanged.
                    _parent.NotifyHasChanges();
                }
            }
        }
        /// <summary>
        /// Whether or not this is allowed to be edited by the user.
        /// </summary>
        public bool IsEditable { get; }
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="application">The application</param>
        /// <param name="isUsingSecondary">Whether or not this application should use the Secondary db</param>
        /// <param name="isEditable">Whether or not this is editable by the user.</param>
        /// <param name="parent"></param>
        public DualModeApplicationDisplayPair(DualModeApplication application, bool isUsingSecondary, bool isEditable, DualModeUCViewModel parent)
        {
            Application = application;
            _isUsingSecondary = isUsingSecondary;
            IsEditable = isEditable;
            _parent = parent;
        }
    }

    /// <summary>
    /// A pair of Name and Value for the Dual Mode selection dropdown
    /// </summary>
    public class DualModeValue
    {
        /// <summary>
        /// The name of the selection
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// The value of the selection
        /// </summary>
        public bool Value { get; }
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="value">The value.</param>
        public DualModeValue(string name, bool value)
        {
            Name = name;
            Value = value;
        }
    }
}
