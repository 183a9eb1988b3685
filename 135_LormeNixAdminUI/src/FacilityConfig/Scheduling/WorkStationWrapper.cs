/*
 * Wraps a WorkStation for selection in scheduling lists, adding an IsSelected flag and a Capacity
 * value taken from an optional capacity wrapper. Until a wrapper is assigned, Capacity reads as 0
 * and writes to it are dropped. Once one is attached, its PropertyChanged events are re-raised
 * from this object, so bindings on the WorkStationWrapper refresh when the wrapper changes.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public class WorkStationWrapper : ObservableObject
    {
        #region Member Variables

        private readonly WorkStation _workStation;
        private bool _isSelected;
        private IWorkStationCapacity _workStationCapacityWrapper;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// WorkStationId reads from workStation, so it must not be null.
        /// </summary>
        public WorkStationWrapper(WorkStation workStation)
        {
            _workStation = workStation;
            _isSelected = false;
            _workStationCapacityWrapper = null;
        }

        #endregion Constructors

        #region Public Properties

        public WorkStation WorkStation { get { return _workStation; } }

        public Guid WorkStationId { get { return _workStation.Id; } }

        public decimal Capacity
        {
            get
            {
                if (_workStationCapacityWrapper != null)
                {
                    return _workStationCapacityWrapper.Capacity;
                }

                // With no wrapper attached, for example straight after construction, the value
                // reads as zero.
                return 0.0M;
            }
            set
            {
                // Without a wrapper, the assigned value is discarded and no notification is
                // raised.
                if (_workStationCapacityWrapper != null)
                {
                    _workStationCapacityWrapper.Capacity = value;
                    OnPropertyChanged(() => Capacity);
                }
            }
        }

        public IWorkStationCapacity WorkStationCapacityWrapper
        {
            get
            {
                return _workStationCapacityWrapper;
            }
            set
            {
                // The cast means only WorkStationCapacityWrapper instances may be assigned; any
                // other IWorkStationCapacity, or null, throws here once the value changes.
                // Handlers on a replaced wrapper are detached.
                var oldWrapper = _workStationCapacityWrapper as INotifyPropertyChanged;
                // Re-subscription and notification run only when Set reports a change, so
                // assigning the current wrapper again does nothing.
                if (Set(ref _workStationCapacityWrapper, value))
                {
                    if (oldWrapper != null)
                    {
                        oldWrapper.PropertyChanged -= workStationCapacityWrapper_PropertyChanged;
                    }
                    ((WorkStationCapacityWrapper)value).PropertyChanged += workStationCapacityWrapper_PropertyChanged;
                    // Capacity comes from the wrapper, so replacing the wrapper changes it even
                    // though no Capacity setter ran.
                    OnPropertyChanged(() => Capacity);
                }    
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                Set(ref _isSelected, value);
            }
        }

        #endregion Public Properties

        #region Event Handlers

        /// <summary>
        /// The wrapper's property name is forwarded as-is, so a change to its Capacity refreshes
        /// this object's Capacity binding.
        /// </summary>
        private void workStationCapacityWrapper_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        #endregion Event Handlers
    }
}
