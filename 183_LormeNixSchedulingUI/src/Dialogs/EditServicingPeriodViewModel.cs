/*
 * Edits a servicing period in a dialog by working on a clone and copying fields back to the
 * original only on a validated OK. Period types are loaded from the system configuration service
 * at construction. Initialize must run before the view binds, since the properties are empty until
 * then. It takes the original period and a facility calendar, reads the scheduling unit type and
 * workstation settings, looks up a formula name when the unit type is Formula, and builds a sorted
 * workstation list. Cancel and the close button leave the original untouched.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Admin.UI.Services;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using Prism.Commands;

namespace LormeNix.Scheduling.UI.Dialogs
{
    public class EditServicingPeriodViewModel : ValidatableViewModel
    {
        private readonly SystemConfigurationService _systemConfigurationService;
        private readonly ObservableCollection<ApplicationSelectionListItem> _periodTypesView;

        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _xButtonClickedCommand;
        private readonly DelegateCommand _okCommand;

        private ServicingPeriod _servicingPeriod;
        /// <summary>
        /// Clone of the period that the dialog binds to; changes reach the original only through
        /// Ok.
        /// </summary>
        private ServicingPeriod _editingServicingPeriod;
        private SchedulingUnitType _schedulingUnitType;
        private string _formulaName;
        private bool _useWorkStations;
        private Infrastructure.Entity.EntityCollection<WorkStation> _workStationCollection;
        private ListCollectionView _workStations;

        public EditServicingPeriodViewModel(SystemConfigurationService systemConfigurationService)
        {
            _systemConfigurationService = systemConfigurationService;
            _periodTypesView = _systemConfigurationService.GetAppSelectionListItems(ApplicationSelectionListCategoryType.ReservedPeriodType);

            _cancelCommand = new DelegateCommand(Cancel);
            _okCommand = new DelegateCommand(Ok);
            _xButtonClickedCommand = new DelegateCommand(XButtonClicked);
        }

        public ServicingPeriod ServicingPeriod => _servicingPeriod;
        public ServicingPeriod EditingServicingPeriod => _editingServicingPeriod;
        public SchedulingUnitType SchedulingUnitType => _schedulingUnitType;

        public bool UseWorkStations => _useWorkStations;
        public ListCollectionView WorkStations => _workStations;

        /// <summary>
        /// True only when Initialize found a non-empty formula name; it stays false if the unit
        /// type is not Formula, the calendar has no formula id, or the lookup returns null.
        /// </summary>
        public bool UsesFormula => !string.IsNullOrEmpty(_formulaName);
        public string FormulaName => _formulaName;
        public ObservableCollection<ApplicationSelectionListItem> PeriodTypesView => _periodTypesView;

        
        public ICommand OkCommand => _okCommand;
        public ICommand CancelCommand => _cancelCommand;
        public ICommand XButtonClickedCommand => _xButtonClickedCommand;

        public void Initialize(ServicingPeriod servicingPeriod, FacilityCalendar facilityCalendar)
        {
            _servicingPeriod = servicingPeriod;
            // Cloning lets the user edit freely without touching the original until Ok copies
            // fields back.
            _editingServicingPeriod = (ServicingPeriod)servicingPeriod.Clone();

            _schedulingUnitType = facilityCalendar.SchedulingUnitType;

            _useWorkStations = facilityCalendar.UseWorkStations;
            _workStationCollection = facilityCalendar.WorkStationCollection;

            if (_schedulingUnitType == SchedulingUnitType.Formula)
            {
                if (facilityCalendar.FormulaId.HasValue)
                {
                    Formula formula = ManagerBCMapper.Instance.GetManagerBC<Common.BusinessManagers.Formulas.FormulaManagerBC, Common.BusinessEntities.Formulas.Formula>().Get(facilityCalendar.FormulaId.Value);

                    if (formula != null)
                    {
                        _formulaName = formula.Name;
                    }
                }
            }

            InitializeWorkStations();
        }

        private void InitializeWorkStations()
        {
            // The system-defined workstation is always the first entry and is shown with an empty
            // name. The collection must contain one, since First throws InvalidOperationException
            // otherwise.
            List<IdValuePair> workstationList = new List<IdValuePair>
            {
                new IdValuePair(_workStationCollection.First(ws => ws.IsSystemDefined).Id, string.Empty)
            };

            // Named workstations are added only when the calendar uses workstations; otherwise the
            // list holds just the system-defined entry.
            if (_useWorkStations)
            {
                foreach (var workStation in _workStationCollection.Where(ws => !ws.IsSystemDefined))
                {
                    workstationList.Add(new IdValuePair(workStation.Id, workStation.Name));
                }
            }

            _workStations = new ListCollectionView(workstationList);
            // Ascending order on Value puts the empty-named system entry ahead of the named ones,
            // e.g. "", "Bay A", "Bay B".
            _workStations.SortDescriptions.Add(new SortDescription("Value", ListSortDirection.Ascending));
        }

        private void Ok()
        {
            // An invalid edit keeps the dialog open and leaves the original period unchanged.
            IList<BrokenRule> brokenRules = Validate();
            if (brokenRules == null || brokenRules.Count == 0)
            {
                // Only these five fields are copied from the clone; any other change made on the
                // clone is dropped when the dialog closes.
                _servicingPeriod.PeriodType = _editingServicingPeriod.PeriodType;
                _servicingPeriod.Name = _editingServicingPeriod.Name;
                _servicingPeriod.ScheduledDate = _editingServicingPeriod.ScheduledDate;
                _servicingPeriod.UnitSize = _editingServicingPeriod.UnitSize;
                
                _servicingPeriod.WorkStationsID = _editingServicingPeriod.WorkStationsID;

                OnRequestClose(true);
            }
        }

        private void Cancel()
        {
            OnRequestClose(false);
        }

        /// <summary>
        /// Closing the window with its X button is treated the same as Cancel.
        /// </summary>
        private void XButtonClicked()
        {
            Cancel();
        }
    }
}
