/*
 * Drives the auto-scheduling dialog over an AutoSchedulingArgs. The constructor copies the args
 * into bindable fields, the setters raise change notification through Set, and only OK writes the
 * edited values back to the same args object before closing with true. Cancel closes without
 * touching the args, so the caller still sees the original values. Conditions are kept as XML
 * text: the edit command parses it into a packet, opens a conditions builder for the business
 * object that matches the scheduling level, and rebuilds the XML if the builder returns true.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using DevExpress.Mvvm;

using LormeNix.Admin.UI.Services;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.Admin.UI.Dialogs
{
    public sealed class AutoSchedulingWindowViewModel : EmptyViewModel
    {
        private readonly IAdminController _controller;
        /// <summary>
        /// Filled once in the constructor from the args and not refilled afterwards, so later
        /// changes to the args' calendars aren't reflected here.
        /// </summary>
        private readonly EnhancedObservableCollection<Calendar> _calendars = new EnhancedObservableCollection<Calendar>();
        private readonly AutoSchedulingArgs _autoSchedulingArgs;
        private readonly CalendarService _calendarService;
        private readonly ICommand _cancelCommand;
        private readonly ICommand _okCommand;
        private readonly ICommand _editConditionsCommand;
        private readonly ICommonDialogService _dialogService;
        private short _cutOff;
        private bool _isEnabled;
        private short _offset;
        private bool _closeGapWithChainedCalendar;
        private bool _useDeliveryRules;
        private Calendar _selectedCalendar;
        private AutoScheduleStartingPoint _selectedStartingPoint;
        private bool _areConditionsEnabled;
        private string _conditions;
        private short _conditionsLimit;
        /// <summary>
        /// All business object metadata, loaded once here;
        /// GetBusinessObjectMetadataForSchedulingLevel searches it by name.
        /// </summary>
        private readonly ListCollectionView _businessObjectsView;

        public AutoSchedulingWindowViewModel(
            AutoSchedulingArgs autoSchedulingArgs,
            ICommonDialogService dialogService,
            IAdminController adminController,
            CalendarService calendarService)
        {
            _controller = adminController;
            _calendarService = calendarService;
            _autoSchedulingArgs = autoSchedulingArgs;
            _businessObjectsView = MetadataHelper.GetAllBusinessObjectMetadata();

            _isEnabled = _autoSchedulingArgs.IsEnabled;
            _offset = autoSchedulingArgs.Offset;
            _cutOff = autoSchedulingArgs.CutOff;
            _closeGapWithChainedCalendar = autoSchedulingArgs.CloseGapWithChainedCalendar;
            _selectedStartingPoint = autoSchedulingArgs.StartingPoint;
            _calendars.AddRange(autoSchedulingArgs.Calendars);
            _useDeliveryRules = autoSchedulingArgs.UseDeliveryRules;
            _areConditionsEnabled = autoSchedulingArgs.AreConditionsEnabled;
            _conditionsLimit = autoSchedulingArgs.ConditionsLimit;
            _conditions = autoSchedulingArgs.Conditions;
            // The stored Id belongs to a facility calendar, so the match picks the first Calendar
            // whose FacilityCalendarsCollection contains it. With no Id, or with no match,
            // SelectedCalendar stays null.
            if (autoSchedulingArgs.SelectedFacilityCalendarId.HasValue)
            {
                _selectedCalendar = _calendars.FirstOrDefault(x => x.FacilityCalendarsCollection.Any(y => y.Id == autoSchedulingArgs.SelectedFacilityCalendarId.Value));
            }

            _dialogService = dialogService;

            _cancelCommand = new DelegateCommand(Cancel);
            _okCommand = new DelegateCommand(OK);
            _editConditionsCommand = new DelegateCommand(EditConditions);
        }

        public ObservableCollection<Calendar> Calendars
        {
            get { return _calendars; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public short CutOff
        {
            get { return _cutOff; }
            set
            {
                Set(ref _cutOff, value, "CutOff");
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                Set(ref _isEnabled, value, "IsEnabled");
            }
        }

        public short Offset
        {
            get { return _offset; }
            set
            {
                Set(ref _offset, value, "Offset");
            }
        }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public bool CloseGapWithChainedCalendar
        {
            get { return _closeGapWithChainedCalendar; }
            set
            {
                Set(ref _closeGapWithChainedCalendar, value, "CloseGapWithChainedCalendar");
            }
        }

        public bool UseDeliveryRules
        {
            get { return _useDeliveryRules; }
            set
            {
                Set(ref _useDeliveryRules, value, "UseDeliveryRules");
            }
        }

        public Calendar SelectedCalendar
        {
            get { return _selectedCalendar; }
            set
            {
                Set(ref _selectedCalendar, value, "SelectedCalendar");
            }
        }

        public AutoScheduleStartingPoint SelectedStartingPoint
        {
            get { return _selectedStartingPoint; }
            set
            {
                Set(ref _selectedStartingPoint, value, "SelectedStartingPoint");
            }
        }

        /// <summary>
        /// All declared AutoScheduleStartingPoint values, for the starting point picker.
        /// </summary>
        public IEnumerable StartingPoints
        {
            get
            {
                return Enum.GetValues(typeof(AutoScheduleStartingPoint));
            }
        }

        public bool AreConditionsEnabled
        {
            get { return _areConditionsEnabled; }
            set
            {
                Set(ref _areConditionsEnabled, value, "AreConditionsEnabled");
            }
        }

        public string Conditions
        {
            get { return _conditions; }
            set
            {
                Set(ref _conditions, value, "Conditions");
            }
        }

        public short ConditionsLimit
        {
            get { return _conditionsLimit; }
            set
            {
                Set(ref _conditionsLimit, value, "ConditionsLimit");
            }
        }

        public ICommand EditConditionsCommand
        {
            get { return _editConditionsCommand; }
        }

        /// <summary>
        /// Closes without an argument and writes nothing to the args, unlike OK, which closes with
        /// true.
        /// </summary>
        private void Cancel()
        {
            OnRequestClose();
        }

        private void OK()
        {
            // A Calendar starting point needs a chosen calendar; without one an error is shown and
            // the dialog stays open with the args untouched.
            if (SelectedStartingPoint == AutoScheduleStartingPoint.Calendar && SelectedCalendar == null)
            {
                _dialogService.ShowErrorMessage(Resource.AutoSchedule_CalendarRequired);
                return;
            }

            _autoSchedulingArgs.CutOff = CutOff;
            _autoSchedulingArgs.IsEnabled = IsEnabled;
            _autoSchedulingArgs.Offset = Offset;
            _autoSchedulingArgs.UseDeliveryRules = UseDeliveryRules;
            _autoSchedulingArgs.StartingPoint = SelectedStartingPoint;
            // Writes back the Id of the selected calendar's facility calendar whose FacilitiesId
            // equals the current organization's Id. If no calendar is selected, or none of its
            // facility calendars matches, null is written. For example, a calendar with facility
            // calendars for organizations A and B, edited while B is current, stores B's facility
            // calendar Id.
            _autoSchedulingArgs.SelectedFacilityCalendarId = SelectedCalendar?.FacilityCalendarsCollection.FirstOrDefault(x => x.FacilitiesId == _controller.CurrentOrganization.Id)?.Id;
            _autoSchedulingArgs.CloseGapWithChainedCalendar = CloseGapWithChainedCalendar;
            _autoSchedulingArgs.AreConditionsEnabled = AreConditionsEnabled;
            _autoSchedulingArgs.ConditionsLimit = ConditionsLimit;
            _autoSchedulingArgs.Conditions = Conditions;
            OnRequestClose(true);
        }

        private void EditConditions()
        {
            // The same packet is passed to the builder and then serialized with BuildXML, so
            // Conditions becomes whatever state the packet holds after the dialog closes.
            var packet = MetadataParser.GetPacketFromXML(_conditions, false);
            var metadata = GetBusinessObjectMetadataForSchedulingLevel();
            // When no metadata matches the scheduling level, the command does nothing and no
            // dialog opens.
            if (metadata != null)
            {
                var result = _calendarService.ShowConditionsBuilderDialog(packet, metadata, "Edit Conditions", false);
                // A null or false result leaves Conditions unchanged; assigning through the
                // property raises change notification.
                if (result.HasValue && result.Value)
                {
                    Conditions = packet.BuildXML(false);
                }
            }
        }

        private BusinessObjectMetadata GetBusinessObjectMetadataForSchedulingLevel()
        {
            // Maps the scheduling level to a business object name, then takes the first metadata
            // whose Name equals it under the ordinal, case-sensitive string comparison; returns
            // null if none matches.
            string schedulingBusinessObjectName = _calendarService.GetSchedulingBusinessObjectName(_autoSchedulingArgs.SchedulingLevel);
            var boMetadata = _businessObjectsView.Cast<BusinessObjectMetadata>().FirstOrDefault(x => x.Name.Equals(schedulingBusinessObjectName));
            return boMetadata;
        }
    }
}
