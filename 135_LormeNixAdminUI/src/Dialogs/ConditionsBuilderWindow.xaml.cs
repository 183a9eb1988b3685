/*
 * Hosts a dialog for editing a conditions packet: the window receives its view model through Unity
 * property injection, and the view model owns the OK and Cancel commands. The filter type offered
 * to the editor is chosen once, from the packet's runtime type. OK validates the packet only when
 * there are changes, and both buttons close through OnRequestClose with true or false. When the
 * home facility is hidden, a filter whose value is the home-facility token stops OK from closing
 * and brings up a warning on Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Prism.Commands;
using LormeNix.Common.UI.Utility;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.UI.Services;
using Unity;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.Controls.NavigationDataAware;
using System.Windows.Controls.Primitives;
using LormeNix.Common.Resources.FilterConfiguration;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.Resources;
using FilterConfiguration = LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Admin.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ConditionsBuilderWindow.xaml
    /// </summary>
    public partial class ConditionsBuilderWindow : Window
    {
        public ConditionsBuilderWindow()
        {
            this.InitializeComponent();

            // This runs after InitializeComponent, so the window's XAML content is already loaded
            // when the detector is given the window.
            ChangeDetector _changeDetector = new ChangeDetector();
            _changeDetector.Initialize(this, false);
        }

        /// <summary>
        /// Unity sets this when it builds the window, and the view model is kept only as the
        /// DataContext. The getter uses an explicit cast, so a DataContext of another type throws
        /// rather than returning null.
        /// </summary>
        [Dependency]
        public ConditionsBuilderWindowViewModel ViewModel
        {
            get { return (ConditionsBuilderWindowViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }

    public sealed class ConditionsBuilderWindowViewModel : ValidatableViewModel
    {
        /// <summary>
        /// The caller's packet instance is held as it is, not copied, so validation on OK reads the
        /// same object the caller passed in.
        /// </summary>
        private readonly IConditionsPacket _workingPacket = null;
        private readonly BusinessObjectMetadata _businessObjectMetadata = null;
        private readonly DelegateCommand _okCommand = null;
        private readonly DelegateCommand _cancelCommand = null;
        private readonly ICommonDialogService _commonDialogService;
        /// <summary>
        /// This is only exposed for binding; neither OnOK nor OnCancel checks it.
        /// </summary>
        private readonly bool _isReadonly;
        private readonly FilterConfiguration.FilterType _filterType;
        private readonly List<BusinessPropertyMetadata> _businessProperties;
        /// <summary>
        /// False means the home-facility token may not remain in the filters; both OnOK and
        /// OnCancel test this flag.
        /// </summary>
        private readonly bool _showHomeFacility;

        public IConditionsPacket WorkingPacket
        {
            get { return this._workingPacket; }
        }

        public BusinessObjectMetadata BusinessObjectMetadata
        {
            get { return this._businessObjectMetadata; }
        }

        public List<BusinessPropertyMetadata> BusinessProperties
        {
            get { return this._businessProperties; }
        }

        public DelegateCommand OKCommand
        {
            get { return _okCommand; }
        }

        public DelegateCommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public ICommonDialogService CommonDialogService
        {
            get { return _commonDialogService; }
        }

        public bool IsReadonly
        {
            get { return _isReadonly; }
        }

        public bool ShowHomeFacility
        {
            get { return _showHomeFacility; }
        }

        public FilterConfiguration.FilterType FilterType
        {
            get { return this._filterType; }
        }

        /// <summary>
        /// showHomeFacility defaults to true, which turns off every home-facility token check in
        /// OnOK and OnCancel.
        /// </summary>
        public ConditionsBuilderWindowViewModel(
            ICommonDialogService dialogService, 
            BusinessObjectMetadata businessObjectMetadata,
            List<BusinessPropertyMetadata> businessProperties, 
            IConditionsPacket packet,
            bool isReadOnly,
            bool showHomeFacility = true
            )
        {
            this._okCommand = new DelegateCommand(OnOK);
            this._cancelCommand = new DelegateCommand(OnCancel);
            this._commonDialogService = dialogService;
            this._workingPacket = packet;
            this._businessObjectMetadata = businessObjectMetadata;
            this._isReadonly = isReadOnly;
            // A ConditionalFormattingPacket, or any subclass of it, selects MaterialFilter; any
            // other packet, including null, selects ListResultFilter.
            this._filterType = this._workingPacket is ConditionalFormattingPacket ?
                FilterConfiguration.FilterType.MaterialFilter : 
                FilterConfiguration.FilterType.ListResultFilter;
            this._businessProperties = businessProperties;
            this._showHomeFacility = showHomeFacility;
        }

        private void OnCancel()
        {
            // The warning does not stop the close, because OnRequestClose(false) runs either way.
            if (!this._showHomeFacility &&
                this._workingPacket.Filters.Any(f => f.Value == LormeNix.Common.Resources.Resource.QueryFilterValueToken_HomeFacility))
            {
                MessageBoxEx.ShowWarningMessage(Resource.ConfigureCalendar_HomeFacilityWarningMsg);
            }
            OnRequestClose(false);
        }

        private void OnOK()
        {
            // This is computed once so the no-changes path and the changed path share the same
            // test. For example, with showHomeFacility false and one filter equal to the token, it
            // is true and OK leaves the dialog open.
            bool hasHomeFacilityTokenInFilter = 
                !this._showHomeFacility && 
                this._workingPacket.Filters.Any(f => f.Value == LormeNix.Common.Resources.Resource.QueryFilterValueToken_HomeFacility);

            // HasChanges comes from the base view model; with no changes, packet validation is
            // skipped entirely.
            if (HasChanges == false)
            {
                if (hasHomeFacilityTokenInFilter)
                {
                    MessageBoxEx.ShowErrorMessage(Resource.ConfigureCalendar_HomeFacilityErrorMsg);
                    return;
                }
                // Reaching here means the token flag is false, so OnCancel's identical check also
                // fails and it closes with false without a warning.
                OnCancel();
            }
            else
            {
                List<BrokenRule> brokenRules = new List<BrokenRule>();
                // Any exception from the parser becomes a single broken rule carrying its message,
                // so at most one rule is ever collected.
                try
                {
                    MetadataParser.IsValidPacket(this._workingPacket);
                }
                catch (Exception ex)
                {
                    brokenRules.Add(new BrokenRule(ex.Message));
                }

                // Format errors are checked before the home-facility rule, so a packet that fails
                // both shows only the format error and returns.
                if (brokenRules.Count > 0)
                {
                    MessageBoxEx.ShowErrorMessages(Infrastructure.Resources.Resource.Validation_InvalidFormat, brokenRules);
                    return;
                }
                if (hasHomeFacilityTokenInFilter)
                {
                    MessageBoxEx.ShowErrorMessage(Resource.ConfigureCalendar_HomeFacilityErrorMsg);
                    return;
                }
                // Only a changed packet that parses and has no disallowed token closes with true.
                OnRequestClose(true);
            }
        }
    }
}
