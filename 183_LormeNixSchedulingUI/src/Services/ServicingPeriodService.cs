/*
 * Creates, edits, deletes and reassigns servicing periods through a manager taken from the global
 * manager mapper. Creation and editing go through a shared dialog path. It resolves the edit
 * window from the Unity container, seeds it with the given period or a new default one, and
 * returns the window's period on OK. Broken rules from insert or update are shown to the user. The
 * work station assignment call shows a busy cursor around the manager call.
 */
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessManagers.Scheduling;
using LormeNix.Scheduling.UI.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Unity;
using Unity.Resolution;

namespace LormeNix.Scheduling.UI.Services
{
    public sealed class ServicingPeriodService
    {
        private readonly IUnityContainer _container;
        /// <summary>
        /// Taken from the global mapper, not from the injected container.
        /// </summary>
        private readonly ServicingPeriodManagerBC _servicingPeriodManagerBC;

        public ServicingPeriodService(IUnityContainer container)
        {
            this._container = container;
            this._servicingPeriodManagerBC = ManagerBCMapper.Instance
                .GetManagerBC<ServicingPeriodManagerBC, ServicingPeriod>();
        }

        /// <summary>
        /// Returns the manager's broken rules unchanged, with no message shown.
        /// </summary>
        public List<BrokenRule> DeleteServicingPeriod(ServicingPeriod servicingPeriod)
        {
            return this._servicingPeriodManagerBC.Delete(servicingPeriod);
        }

        /// <summary>
        /// Returns a clone of the inserted period. It returns null when the dialog is cancelled,
        /// when no period types exist, or when the insert reports broken rules.
        /// </summary>
        public ServicingPeriod NewServicingPeriod(DateTime selectedDate, FacilityCalendar facilityCalendar)
        {
            ServicingPeriod servicingPeriod = null;

            bool? servicingPeriodDialogResult = this.ShowServicingPeriodDialog(
                selectedDate,
                facilityCalendar,
                ref servicingPeriod);

            ServicingPeriod existingServicingPeriod = null;

            if (servicingPeriodDialogResult.HasValue && servicingPeriodDialogResult.Value == true)
            {
                // Scheduling attributes are refreshed before the insert so that the saved record
                // carries them.
                this._servicingPeriodManagerBC.UpdateSchedulingAttributesInfo(servicingPeriod);
                var insertResults = _servicingPeriodManagerBC.Insert(servicingPeriod);
                if (insertResults.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, insertResults);
                }
                else
                {
                    // Save a clone of the latest value.
                    existingServicingPeriod = (ServicingPeriod)servicingPeriod.Clone();
                }
            }

            return existingServicingPeriod;
        }

        /// <summary>
        /// Returns true whenever the dialog ends with OK, even if the update reported broken rules,
        /// which are shown to the user instead.
        /// </summary>
        public bool EditServicingPeriod(ServicingPeriod servicingPeriod, FacilityCalendar facilityCalendar)
        {
            if (servicingPeriod == null)
            {
                return false;
            }

            // The ref replaces only this parameter, so the object saved is the dialog's period,
            // and the caller's variable is left unchanged.
            bool? servicingPeriodDialogResult = this.ShowServicingPeriodDialog(
                servicingPeriod.ScheduledDate,
                facilityCalendar,
                ref servicingPeriod);

            if (servicingPeriodDialogResult.HasValue && servicingPeriodDialogResult.Value == true)
            {
                this._servicingPeriodManagerBC.UpdateSchedulingAttributesInfo(servicingPeriod);
                var updateResults = this._servicingPeriodManagerBC.Update(servicingPeriod);
                if (updateResults.Any())
                {
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, updateResults);
                }
            }

            return servicingPeriodDialogResult.HasValue && servicingPeriodDialogResult.Value == true;
        }

        public void AssignServicingPeriodToWorkStation(
            ServicingPeriod servicingPeriodToAssign,
            Guid targetWorkStationsId,
            IList<IScheduledCalendarEntry> scheduledEntities)
        {
            Mouse.OverrideCursor = Cursors.AppStarting;
            try
            {
                this._servicingPeriodManagerBC.AssignServicingPeriodToWorkStation(
                servicingPeriodToAssign,
                targetWorkStationsId,
                scheduledEntities);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Returns false without showing a window when no period types are available. Otherwise it
        /// returns the dialog's result and sets the ref to the view model's period on OK, or to
        /// null on any other result.
        /// </summary>
        private bool? ShowServicingPeriodDialog(
            DateTime selectedDate,
            FacilityCalendar facilityCalendar,
            ref ServicingPeriod servicingPeriodToEdit)
        {
            // A Guid.Empty shell id is supplied as the constructor override for the window.
            var dialog = this._container.Resolve<EditServicingPeriodWindow>(
                new ParameterOverride("shellId", Guid.Empty));

            if (dialog.ViewModel.PeriodTypesView.Any())
            {
                // A new period takes the first listed period type as its default.
                dialog.ViewModel.Initialize(
                    servicingPeriodToEdit ?? this.CreateNewServicingPeriod(
                        selectedDate,
                        facilityCalendar,
                        dialog.ViewModel.PeriodTypesView[0]),
                    facilityCalendar);

                dialog.Owner = WindowHelper.GetActiveWindow();
                var result = dialog.ShowDialog();
                servicingPeriodToEdit = result.HasValue && result.Value ? dialog.ViewModel.ServicingPeriod : null;
                return result;
            }

            return false;
        }

        private ServicingPeriod CreateNewServicingPeriod(
            DateTime selectedDate,
            FacilityCalendar facilityCalendar,
            ApplicationSelectionListItem periodType)
        {
            // First throws if the calendar has no system-defined work station. The new period
            // defaults to that station on the selected date.
            var newServicingPeriod = new ServicingPeriod(
                facilityCalendar.CalendarId,
                facilityCalendar.FacilitiesId)
            {
                ActualScheduledDate = selectedDate,
                WorkStationsID = facilityCalendar.WorkStationCollection
                    .First(ws => ws.IsSystemDefined).Id,
                PeriodType = periodType,
            };

            return newServicingPeriod;
        }
    }
}
