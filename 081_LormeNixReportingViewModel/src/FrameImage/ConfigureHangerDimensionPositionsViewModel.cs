/*
 * Lets the user edit per-dimension hanger positions in a modal window and returns the result as
 * XML. The static ConfigureHangerDimensionPositionsSetting parses the current XML and the
 * inherited hierarchy, builds this view model and shows the window. The constructor rebuilds the
 * position list to match the given dimension names and wraps each entry in a
 * DimensionPositionDescriptor. Each descriptor pairs the editable position with display text for
 * the inherited values and a visibility and on/off state taken from the setting values.
 * Descriptors edit the HangerDimensionPosition objects directly, so DimensionPositionsXml reflects
 * every change, and OK validates all descriptors before closing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper.Settings.FrameImage;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.FrameImage;

namespace LormeNix.Reporting.ViewModel.FrameImage {
    public class ConfigureHangerDimensionPositionsViewModel : BaseViewModel {
        #region Private fields
        /// <summary>
        /// Edited in place by the descriptors; its XML is what the dialog returns on OK.
        /// </summary>
        private readonly HangerDimensionPositions _dimensionPositions;
        private readonly List<NamedSelectFromValue> _availableLocations;

        private readonly FrameSettings _settings;

        private List<DimensionPositionDescriptor> _positionDescriptors;
        private ListCollectionView _positionsView;
        #endregion

        #region Constructors
        public ConfigureHangerDimensionPositionsViewModel(HangerDimensionPositions dimensionPositions, Dictionary<string, object> settingValues, HangerDimensionPositions inheritedPositions, List<string> dimensionNames) {
            _dimensionPositions = dimensionPositions;
            // _dimensionPositions must already be assigned here, because
            // InitialiseDimensionPositions reads it and then rebuilds its list.
            InitialiseDimensionPositions(dimensionNames, inheritedPositions, settingValues);

            using (new FrameImageResourceHelper.ResourceManagerOverride(ReportingResourceHelper.GetResourceManager())) {
                _availableLocations = new List<NamedSelectFromValue>(PropertyHelper.GetDisplayEnumValues(typeof(HangerDimensionPosition.HangerLocation)));
                // The blank entry at index 0 carries a null value, matching the nullable Location,
                // so a row can be left with no location.
                _availableLocations.Insert(0, new NamedSelectFromValue(string.Empty, null));
            }

            _settings = FrameImageSettingsManager.FrameImageSettings.Clone() as FrameSettings;

            OkCommand = new DelegateCommand(ProcessOk);
            ResetPositionCommand = new DelegateCommand(ResetPosition, CanResetPosition);
        }
        #endregion

        public ListCollectionView Positions {
            get { return _positionsView; }
        }

        public List<NamedSelectFromValue> AvailableLocations {
            get { return _availableLocations; }
        }

        public string DimensionPositionsXml {
            get { return _dimensionPositions.ToXml(); }
        }

        public ICommand OkCommand { get; private set; }
        public ICommand ResetPositionCommand { get; set; }

        /// <summary>
        /// Returns the edited XML only when ShowDialog yields true; a false or null result returns
        /// dimensionPositionsXml unchanged. Edits land on a fresh HangerDimensionPositions parsed
        /// from the input, so a cancelled session leaves nothing behind.
        /// </summary>
        public static string ConfigureHangerDimensionPositionsSetting(string dimensionPositionsXml, Dictionary<string, object> settingValues, List<string> inheritedDimensionPositionsXml, List<string> dimensionNames) {
            // The inherited XML strings are merged into one set of positions, used here only to
            // show inherited values beside each row.
            HangerDimensionPositions inheritedPositions = HangerDimensionPositions.MergeHangerDimensionPositionHierarchy(inheritedDimensionPositionsXml);
            HangerDimensionPositions dimensionPositions = new HangerDimensionPositions(dimensionPositionsXml);

            ConfigureHangerDimensionPositionsWindow window = new ConfigureHangerDimensionPositionsWindow();
            ConfigureHangerDimensionPositionsViewModel configurationData = new ConfigureHangerDimensionPositionsViewModel(dimensionPositions, settingValues, inheritedPositions, dimensionNames);
            window.DataContext = configurationData;

            if (window.ShowDialog().GetValueOrDefault(false)) {
                return configurationData.DimensionPositionsXml;
            }

            return dimensionPositionsXml;
        }
        /// <summary>
        /// Rebuilds the position list in the order of dimensionNames, reusing an existing position
        /// with the same name and creating a blank one otherwise, so existing positions whose name
        /// is not listed are dropped. Example: existing A and C with names A and B gives A (the
        /// same object) then a new B, and C is removed.
        /// </summary>
        private void InitialiseDimensionPositions(List<string> dimensionNames, HangerDimensionPositions mergedInheritedPositions, Dictionary<string, object> settingValues) {
            Dictionary<string, HangerDimensionPosition> existingPositions = CollectionHelper.IndexBy(_dimensionPositions.DimensionPositions, (HangerDimensionPosition position) => position.DimensionName);
            // Cleared only after indexing, so the existing objects stay reachable through the
            // dictionary while the list is refilled.
            _dimensionPositions.DimensionPositions.Clear();

            foreach (string name in dimensionNames) {
                HangerDimensionPosition position;
                if (!existingPositions.TryGetValue(name, out position)) position = new HangerDimensionPosition(name);
                _dimensionPositions.DimensionPositions.Add(position);
            }

            Dictionary<string, HangerDimensionPosition> mergedInheritedPositionDictionary = CollectionHelper.IndexBy(mergedInheritedPositions.DimensionPositions, (HangerDimensionPosition position) => position.DimensionName);

            _positionDescriptors = new List<DimensionPositionDescriptor>(_dimensionPositions.DimensionPositions.Count);
            foreach (HangerDimensionPosition position in _dimensionPositions.DimensionPositions) {
                HangerDimensionPosition inheritedPosition;
                // A missing inherited entry leaves inheritedPosition null, which the descriptor
                // treats as nothing inherited.
                mergedInheritedPositionDictionary.TryGetValue(position.DimensionName, out inheritedPosition);
                _positionDescriptors.Add(new DimensionPositionDescriptor(position, inheritedPosition, settingValues));
            }

            _positionsView = new ListCollectionView(_positionDescriptors);
            // The filter hides rows whose dimension has no boolean setting value; hidden rows
            // remain in _positionDescriptors, so they are still validated and still written to the
            // XML.
            _positionsView.Filter = IsDimensionPositionVisible;
        }

        private bool IsDimensionPositionVisible(object parameter) {
            DimensionPositionDescriptor descriptor = parameter as DimensionPositionDescriptor;

            return descriptor != null && descriptor.IsVisible;
        }

        private bool Validate() {
            bool isValid = true;

            foreach (DimensionPositionDescriptor descriptor in _positionDescriptors) {
                // Uses &= rather than stopping at the first failure, so every descriptor runs
                // Validate and sets its own OffsetError.
                isValid &= descriptor.Validate();
            }

            return isValid;
        }
        private void ProcessOk(object parameter) {
            // Invalid input keeps the window open, with OffsetError set on each failing row.
            if (Validate()) Close(true);
        }
        private bool CanResetPosition(object parameter) {
            DimensionPositionDescriptor descriptor = parameter as DimensionPositionDescriptor;

            // The reset command is enabled only for a descriptor whose position has something set,
            // as judged by IsPopulated.
            return descriptor != null && descriptor.IsResettable();
        }

        private void ResetPosition(object parameter) {
            DimensionPositionDescriptor descriptor = parameter as DimensionPositionDescriptor;

            if (descriptor != null) descriptor.Reset();
        }

        /// <summary>
        /// Row wrapper that exposes one HangerDimensionPosition to the view, adding inherited
        /// display text, visibility, on/off state and an offset error.
        /// </summary>
        private class DimensionPositionDescriptor : BaseObservable {
            private HangerDimensionPosition _dimensionPosition;
            private bool _isEnabled;
            private bool _isVisible;
            private string _offsetError;
            private string _inheritedLocation;
            private string _inheritedPriority;
            private string _inheritedOffset;

            public DimensionPositionDescriptor(HangerDimensionPosition dimensionPosition, HangerDimensionPosition inheritedPosition, Dictionary<string, object> settingValues) {
                _dimensionPosition = dimensionPosition;

                object stateValue;
                // A bool stored under the dimension name makes the row visible, with that bool as
                // its on/off state; a missing or non-bool value hides the row and marks it off.
                // Example: false gives a visible row showing Off.
                if (settingValues.TryGetValue(dimensionPosition.DimensionName, out stateValue) && stateValue is bool) {
                    bool visible = ((bool) stateValue);

                    _isVisible = true;
                    _isEnabled = visible;
                } else {
                    _isVisible = false;
                    _isEnabled = false;
                }

                InitialiseInheritedValues(inheritedPosition);
            }

            public string DimensionName {
                get { return _dimensionPosition.DimensionName; }
            }

            public string State {
                // The text depends on _isEnabled, which is fixed when the descriptor is
                // constructed.
                get { return _isEnabled ? ReportingResourceHelper.GetResourceString("HangerDimensionPosition_State_On") : ReportingResourceHelper.GetResourceString("HangerDimensionPosition_State_Off"); }
            }

            public HangerDimensionPosition.HangerLocation? Location {
                get { return _dimensionPosition.Location; }
                set {
                    // The setters raise change notification only when the stored value actually
                    // changes.
                    if (_dimensionPosition.Location != value) {
                        _dimensionPosition.Location = value;
                        OnPropertyChanged("Location");
                    }
                }
            }

            public int? Priority {
                get { return _dimensionPosition.Priority; }
                set {
                    if (_dimensionPosition.Priority != value) {
                        _dimensionPosition.Priority = value;
                        OnPropertyChanged("Priority");
                    }
                }
            }

            public string Offset {
                // The offset is stored in invariant form and converted to the current culture for
                // display.
                get { return DesignRSize.ConvertSizeToCurrentCulture(_dimensionPosition.Offset); }
                set {
                    // Comparison and storage use the invariant form; any real change clears a
                    // previous error, since OffsetError is set again only by Validate.
                    string invariantValue = DesignRSize.ConvertSizeToInvariantCulture(value);

                    if (_dimensionPosition.Offset != invariantValue) {
                        _dimensionPosition.Offset = invariantValue;
                        OnPropertyChanged("Offset");
                        OffsetError = null;
                    }
                    

                }

            }

            public bool IsVisible {
                get { return _isVisible; }
            }

            public string OffsetError {
                get { return _offsetError; }
                set { UpdateProperty("OffsetError", ref _offsetError, value); }
            }

            public string InheritedLocation {
                get { return _inheritedLocation; }
            }

            public string InheritedPriority {
                get { return _inheritedPriority; }
            }

            public string InheritedOffset {
                get { return _inheritedOffset; }
            }

            public bool Validate() {
                bool result = true;

                double value;
                string dimUnit;
                // An empty or null offset is valid; anything else must parse as a size with the
                // invariant culture, matching how the setter stores it.
                if (!string.IsNullOrEmpty(_dimensionPosition.Offset) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, _dimensionPosition.Offset, out value, out dimUnit)) {
                    result = false;
                    // The message is formatted with the current-culture Offset, so it shows the
                    // value in the form the user sees.
                    OffsetError = string.Format(ReportingResourceHelper.GetResourceString("ConfigureHangerDimensionPositionsViewModel_SizeErrorFormat"), Offset);
                }

                return result;
            }

            public bool IsResettable() {
                return _dimensionPosition.IsPopulated();
            }

            public void Reset() {
                // Goes through the property setters, so bindings are notified of each field that
                // changes.
                Location = null;
                Offset = null;
                Priority = null;
            }

            private void InitialiseInheritedValues(HangerDimensionPosition inheritedPosition) {
                // Each inherited text stays null when the inherited position is missing,
                // unpopulated, or lacks that particular value.
                if (inheritedPosition != null && inheritedPosition.IsPopulated()) {
                    if (inheritedPosition.Location != null) {
                        using (new FrameImageResourceHelper.ResourceManagerOverride(ReportingResourceHelper.GetResourceManager())) {
                            // The location's display name is looked up under the same resource
                            // manager override used for the picker values.
                            _inheritedLocation = PropertyHelper.GetDisplayEnumValue((HangerDimensionPosition.HangerLocation) inheritedPosition.Location);
                        }
                    }

                    if (inheritedPosition.Priority != null) {
                        _inheritedPriority = inheritedPosition.Priority.Value.ToString();
                    }

                    if (!string.IsNullOrEmpty(inheritedPosition.Offset)) {
                        _inheritedOffset = DesignRSize.ConvertSizeToCurrentCulture(inheritedPosition.Offset);
                    }
                }
            }
        }


    }
}
