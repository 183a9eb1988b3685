using System;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductionManualTracking;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductionManualTracking;
using LormeNix.Projects.UI.Dialogs.ProductionManualTracking;
using Unity;

namespace LormeNix.Projects.UI.Services
{
    /// <summary>
    /// The manual production tracking of the projects shell: opens the tracker for the selected
    /// structure, starts a production date's shifts from those in effect on it, and saves the
    /// shifts.
    /// </summary>
    public class ManualProductionService : IManualProductionService
    {
        private readonly IUnityContainer _container;
        private readonly IProjectsController _controller;
        private readonly IShiftManagerBC _shiftManagerBC;

        public ManualProductionService(IUnityContainer container, IProjectsController controller, IShiftManagerBC shiftManagerBC)
        {
            _container = container;
            _controller = controller;
            _shiftManagerBC = shiftManagerBC;
        }

        /// <summary>
        /// Opens the tracker (modal, over the active window) for the structure, which its view
        /// model reads as the shell's selected entity; the result tells whether it was closed with
        /// its changes kept.
        /// </summary>
        public ResultInfo OpenManualProductionTracker(Structure structure)
        {
            if (structure == null)
            {
                throw new ArgumentNullException(nameof(structure));
            }

            var view = _container.Resolve<ProductionManualTrackingView>();
            view.Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive);
            bool? result = view.ShowDialog();
            return new ResultInfo(Enumerable.Empty<BrokenRule>(), result == true);
        }

        /// <summary>
        /// New shifts for the production date, at the selected structure's manufacturing facility:
        /// copies of the shifts in effect on that date, effective from it (the shifts already
        /// effective from that very date are given as they are, cloned).
        /// </summary>
        public EnhancedObservableCollection<Shift> CreateNewProductionDate(DateTime productionDate)
        {
            var shifts = new EnhancedObservableCollection<Shift>();
            if (!(_controller.ClonedSelectedEntity is Structure structure))
            {
                return shifts;
            }

            foreach (var ids in _shiftManagerBC.GetShiftIdsByProductionDate(productionDate.Date, structure.ManufacturingFacilityId))
            {
                Shift shift = _shiftManagerBC.Get(ids.Item1, ids.Item2);
                if (shift == null)
                {
                    continue;
                }

                shifts.Add(shift.EffectiveDate.Date == productionDate.Date
                    ? (Shift)shift.Clone()
                    : new Shift
                    {
                        Name = shift.Name,
                        EffectiveDate = productionDate.Date,
                        Workers = shift.Workers,
                        Value = shift.Value,
                        FacilitiesId = shift.FacilitiesId,
                    });
            }

            return shifts;
        }

        /// <summary>
        /// Saves the shifts: those never stored are inserted, the others updated.
        /// </summary>
        public void SaveShifts(EnhancedObservableCollection<Shift> shifts)
        {
            if (shifts == null)
            {
                throw new ArgumentNullException(nameof(shifts));
            }

            var shiftManagerBC = ManagerBCMapper.Instance.GetManagerBC<ShiftManagerBC, Shift>();
            foreach (var shift in shifts)
            {
                if (shift.DatabaseId.GetValueOrDefault() == 0)
                {
                    shiftManagerBC.Insert(shift);
                }
                else
                {
                    shiftManagerBC.Update(shift);
                }
            }
        }
    }
}
