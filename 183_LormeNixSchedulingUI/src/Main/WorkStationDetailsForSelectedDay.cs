/*
 * Pairs a fixed work station with a replaceable display string for a selected day, raising change
 * notification whenever the string is set so bound views refresh.
 */
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;

namespace LormeNix.Scheduling.UI.Main
{
    public class WorkStationDetailsForSelectedDay : ObservableObject
    {
        private readonly WorkStation _workStation;
        private string _unitsAndCap;

        public WorkStationDetailsForSelectedDay(WorkStation workstation)
        {
            _workStation = workstation;
        }

        public WorkStation WorkStation => _workStation;

        public string UnitsAndCap
        {
            get => _unitsAndCap;
            set
            {
                _unitsAndCap = value;
                // Fires even when the new value equals the old one, and the string must match the
                // property name for listeners to react.
                OnPropertyChanged("UnitsAndCap");
            }
        }
    }
    
}
