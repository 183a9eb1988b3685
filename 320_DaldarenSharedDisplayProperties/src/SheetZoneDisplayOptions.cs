using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Provides display options for sheeting zone properties in the properties window.
    /// </summary>
    public class SheetZoneDisplayOptions : INotifyPropertyChanged
    {
        /// <summary>
        /// Like the other switches, this one's setter raises a PropertyChanged event.
        /// </summary>
        private bool _showMinStrappingProperty;
        private bool _materialLayersUsed;
        private bool _materialLayerTemplateUsed;
        private bool _strappingUsed;
        private bool _showOpeningHoldbackProps;
        private bool _showAutoPlacementProperties;
        private bool _showGeneralProperties;
        private bool _showFastenerProperties;
        private bool _showInLibraries;
        
        /// <summary>
        /// Min strapping property indicator.
        /// </summary>
        public bool ShowMinStrappingProperty
        {
            get
            {
                return _showMinStrappingProperty;
            }

            set
            {
                _showMinStrappingProperty = value;
                OnPropertyChanged("ShowMinStrappingProperty");
            }
        }
       
        /// <summary>
        /// Indicator if material layers element is used.
        /// </summary>
        public bool MaterialLayersUsed
        {
            get
            {
                return _materialLayersUsed;
            }

            set
            {
                _materialLayersUsed = value;
                // The name passed must match the property name exactly, or bound views will not
                // pick up the change. The event fires on every assignment, even when the value is
                // unchanged.
                OnPropertyChanged("MaterialLayersUsed");
            }
        }

        /// <summary>
        /// Indicator if material layer templates element is used (i.e. finish systems).
        /// </summary>
        public bool MaterialLayerTemplateUsed
        {
            get
            {
                return _materialLayerTemplateUsed;
            }

            set
            {
                _materialLayerTemplateUsed = value;
                OnPropertyChanged("MaterialLayerTemplateUsed");
            }
        }

        /// <summary>
        /// Indicator if strapping element is used.
        /// </summary>
        public bool StrappingUsed
        {
            get
            {
                return _strappingUsed;
            }
            set
            {
                _strappingUsed = value;
                OnPropertyChanged("StrappingUsed");
            }
        }       

        /// <summary>
        /// Indicator if ShowOpeningHoldbackProperties element is used.
        /// </summary>
        public bool ShowOpeningHoldbackProperties
        {
            get
            {
                return _showOpeningHoldbackProps;
            }
            set
            {
                _showOpeningHoldbackProps = value;
                OnPropertyChanged("ShowOpeningHoldbackProperties");
            }
        }

        /// <summary>
        /// Indicator if ShowAutoPlacementProperties element is used.
        /// </summary>
        public bool ShowAutoPlacementProperties
        {
            get
            {
                return _showAutoPlacementProperties;
            }
            set
            {
                _showAutoPlacementProperties = value;
                OnPropertyChanged("ShowAutoPlacementProperties");
            }
        }

        /// <summary>
        /// Indicator if ShowGeneralProperties element is used.
        /// </summary>
        public bool ShowGeneralProperties
        {
            get
            {
                return _showGeneralProperties;
            }
            set
            {
                _showGeneralProperties = value;
                OnPropertyChanged("ShowGeneralProperties");
            }
        }

        /// <summary>
        /// Indicator if ShowFastenerProperties element is used.
        /// </summary>
        public bool ShowFastenerProperties
        {
            get
            {
                return _showFastenerProperties;
            }
            set
            {
                _showFastenerProperties = value;
                OnPropertyChanged("ShowFastenerProperties");
            }
        }
        /// <summary>
        /// Indicator if ShowInLibraries element is used.
        /// </summary>
        public bool ShowInLibraries
        {
            get
            {
                return _showInLibraries;
            }
            set
            {
                _showInLibraries = value;
                OnPropertyChanged("ShowInLibraries");
            }
        }

        /// <summary>
        /// Initializes class instance.
        /// </summary>
        /// <param name="materialLayerTempalteUsed">Indicator if surface elements are using just a finish system.</param>
        public SheetZoneDisplayOptions(bool materialLayerUsed = false, bool materialLayerTempalteUsed = false, bool strappingUsed = false, bool shownInLibraries = false)
        {
            // Fields are written directly, so building an instance raises no PropertyChanged
            // events.
            _materialLayersUsed = materialLayerUsed;
            _materialLayerTemplateUsed = materialLayerTempalteUsed;
            _strappingUsed = strappingUsed;
            _showMinStrappingProperty = false;
            // Opening holdback, general and automatic placement settings start shown, and minimum
            // strapping starts hidden, whatever arguments are passed.
            _showOpeningHoldbackProps = true;
            _showGeneralProperties = true;
            // Reads the property, so it must come after the template field is set above. Fastener
            // settings start hidden when a finish template is used. This is the only place the two
            // are linked: changing MaterialLayerTemplateUsed later leaves ShowFastenerProperties
            // as it is.
            _showFastenerProperties = !MaterialLayerTemplateUsed;
            _showAutoPlacementProperties = true;
            _showInLibraries = shownInLibraries;
        }

        /// <summary>
        /// Handler for INotifyPropertyChanged. 
        /// </summary>
        /// <param name="propertyName">Property name</param>
        private void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // Does nothing when no view has subscribed. The handler runs on the caller's thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// PropertyChanged event for INotifyPropertyChanged interface implementation.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

    }
}
