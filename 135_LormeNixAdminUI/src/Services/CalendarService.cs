using System.Collections.Generic;
using System.Linq;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ConditionalFormatting;
using LormeNix.Common.UI.Services;
using Unity;
using Unity.Resolution;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// The calendar screens' levels and dialogs: the business object levels that a calendar, a
    /// trigger or a delivery rule can schedule at, the business object (metadata) name of each,
    /// and the work station, days off and conditions dialogs, owned by the active window.
    /// </summary>
    public class CalendarService : DialogService
    {
        private static readonly BusinessObjectType[] _schedulingLevels =
        {
            BusinessObjectType.OrderTransaction,
            BusinessObjectType.Structure,
            BusinessObjectType.ProjectDeliveryGroup,
            BusinessObjectType.StructureDeliveryGroup,
            BusinessObjectType.BandingPack,
            BusinessObjectType.ProjectProductionGroup,
            BusinessObjectType.StructureProductionGroup,
            BusinessObjectType.Item,
            BusinessObjectType.ProductionPack
        };

        private readonly IUnityContainer _container;
        private readonly CommonFunctionService _commonFunctionService;

        public CalendarService(IUnityContainer container, CommonFunctionService commonFunctionService)
        {
            _container = container;
            _commonFunctionService = commonFunctionService;
        }

        /// <summary>
        /// The levels a calendar schedules at, in the order the pickers show them; a new list each
        /// time, so a screen may filter its own.
        /// </summary>
        public IList<BusinessObjectType> SchedulingBusinessObjectTypes => _schedulingLevels.ToList();

        /// <summary>
        /// The name of the business object metadata of a scheduling level (the metadata is named
        /// after the type); null for a level that is not scheduled.
        /// </summary>
        public string GetSchedulingBusinessObjectName(BusinessObjectType schedulingLevel)
        {
            return _schedulingLevels.Contains(schedulingLevel) ? schedulingLevel.ToString() : null;
        }

        /// <summary>
        /// Shows the dialog that adds work stations to and removes them from the facility calendar.
        /// </summary>
        public bool? ShowAddRemoveWorkstationsDialog(FacilityCalendar facilityCalendar)
        {
            var window = _container.Resolve<AddRemoveWorkStationRibbonWindow>();
            window.ViewModel.Initialize(facilityCalendar);
            window.Owner = FindActiveWindow();
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the bulk reset of days off over the range the arguments hold; true when the user
        /// confirmed, and the arguments then hold the new days off.
        /// </summary>
        public bool ShowBulkResetDaysOffDialog(BulkResetWorkDayExceptionsArgs args)
        {
            var window = _container.Resolve<BulkResetWorkDayExceptionsWindow>(new ParameterOverride("bulkResetWorkDayExceptionsArgs", args));
            window.Owner = FindActiveWindow();
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Shows the auto-scheduling settings over the arguments; true when the user confirmed, and
        /// the arguments then hold the new settings.
        /// </summary>
        public bool? ShowAutoSchedulingDialog(AutoSchedulingArgs args)
        {
            var window = _container.Resolve<AutoSchedulingWindow>(new ParameterOverride("autoSchedulingArgs", args));
            window.Owner = FindActiveWindow();
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the set capacity dialog over the arguments; true when the user confirmed, and the
        /// arguments then hold the range and the weekdays' capacities.
        /// </summary>
        public bool ShowSetCapacityDialog(SetCapacityArgs args)
        {
            var window = _container.Resolve<SetCapacityWindow>(new ParameterOverride("setCapacityArgs", args));
            window.Owner = FindActiveWindow();
            return window.ShowDialog() == true;
        }

        /// <summary>
        /// Shows the conditions builder on a conditional formatting packet over the given properties.
        /// </summary>
        public bool? ShowConditionalFormattingConditionsBuilderDialog(ConditionalFormattingPacket packet, List<BusinessPropertyMetadata> businessProperties, string title)
        {
            var window = new ConditionsBuilderWindow
            {
                ViewModel = new ConditionsBuilderWindowViewModel(_container.Resolve<ICommonDialogService>(), null, businessProperties, packet, false),
                Title = title,
                Owner = FindActiveWindow()
            };
            return window.ShowDialog();
        }

        /// <summary>
        /// Shows the conditions builder on the packet for the business object's properties.
        /// </summary>
        public bool? ShowConditionsBuilderDialog(IConditionsPacket packet, BusinessObjectMetadata metadata, string title, bool isReadOnly = false)
        {
            return _commonFunctionService.ShowConditionsBuilderDialog(packet, metadata, title, isReadOnly);
        }
    }
}
