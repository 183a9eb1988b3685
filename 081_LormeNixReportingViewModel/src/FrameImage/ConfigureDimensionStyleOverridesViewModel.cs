/*
 * Runs a modal dialog for editing per-dimension style overrides and returns the result as XML. The
 * static ConfigureDimensionStyleOverridesSetting parses the current XML and merges the inherited
 * XML, then builds this view model and shows the window. It returns the edited XML only when the
 * dialog reports true. The constructor rebuilds the override list to match the known names. It
 * wraps each override in a StyleOverrideDescriptor that writes edits straight into the shared
 * DimensionStyleOverride objects and shows inherited values as hints. A filtered view exposes only
 * the dimensions enabled in settingValues. OK validates every descriptor, hidden ones included,
 * before closing, and the reset command clears one descriptor's fields.
 */
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Resources;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.View.FrameImage;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using Colour = LormeNix.Reporting.Utilities.GraphicsHelper.Colour;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// View model bound as the window's DataContext; the dialog's bindings reach its lists, the
    /// filtered StyleOverrides view and the two commands.
    /// </summary>
    public class ConfigureDimensionStyleOverridesViewModel: BaseViewModel
    {
        /// <summary>
        /// dimensionStyles is edited in place, so the caller's object ends up holding whatever the
        /// user typed even if the dialog is cancelled. The static entry point avoids this by only
        /// reading StyleOverridesXml on success.
        /// </summary>
        public ConfigureDimensionStyleOverridesViewModel(DimensionStyleOverrides dimensionStyles, 
                                                         Dictionary<string,object> settingValues, 
                                                         DimensionStyleOverrides inheritedStyles, 
                                                         List<string> styleOverrideNames)
        {
            // Must be assigned before InitialiseStyleOverrides, which reads and rewrites
            // _dimensionStyles.StyleOverrides.
            this._dimensionStyles = dimensionStyles;

            this.InitialiseStyleOverrides(styleOverrideNames, inheritedStyles, settingValues);

            // The enum display names below are looked up while this resource manager override
            // object is alive, and it is disposed at the end of the block.
            using (new FrameImageResourceHelper.ResourceManagerOverride(
                         LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceManager()))
            {
                this._availableTextStyles = new List<NamedSelectFromValue>(PropertyHelper.GetDisplayEnumValues(typeof(TextStyle)));
                // A blank entry with a null value lets a combo box select "no override", which the
                // nullable TextStyle property stores as null.
                this._availableTextStyles.Insert(0, new NamedSelectFromValue(string.Empty, null));
                
                this._availableTextOrientations = new List<NamedSelectFromValue>(PropertyHelper.GetDisplayEnumValues(typeof(TextOrientation)));
                this._availableTextOrientations.Insert(0, new NamedSelectFromValue(string.Empty, null));
            }

            // Three choices match the bool? properties ShowBox and IsOpaque: blank maps to null
            // (not overridden), then true and false with localised labels.
            this._availableNullableBooleanValues = new List<NamedSelectFromValue>(3)
            {
                new NamedSelectFromValue(string.Empty, null),
                new NamedSelectFromValue(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DesignerModel_TrueText"), true),
                new NamedSelectFromValue(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DesignerModel_FalseText"), false),
            };

            // Works on a clone of the frame image settings, so the named colours the parser knows
            // are those present when the dialog opened.
            this._settings = FrameImageSettingsManager.FrameImageSettings.Clone() as FrameSettings;
            // Used only by Validate to check the three colour fields against the named colours and
            // the parser's other formats.
            this._colourParser = new ColourParser(this._settings.NamedColours);

            OkCommand = new DelegateCommand(OnOk);
            // The command parameter is expected to be a StyleOverrideDescriptor. Both the
            // can-execute check and the action ignore anything else.
            ResetStyleOverrideCommand = new DelegateCommand(ResetStyleOverride, CanResetStyleOverride);
        }

        public List<NamedSelectFromValue> AvailableTextStyles { get { return this._availableTextStyles; } }
        public List<NamedSelectFromValue> AvailableTextOrientations { get { return this._availableTextOrientations; } }
        public List<NamedSelectFromValue> AvailableNullableBooleanValues { get { return this._availableNullableBooleanValues; } }

        /// <summary>
        /// Filtered view over _styleDescriptors. Descriptors hidden by the filter still exist and
        /// are still validated on OK.
        /// </summary>
        public ListCollectionView StyleOverrides { get { return this._styleOverridesView; } }

        /// <summary>
        /// Serialised on every read from _dimensionStyles. Because descriptors write through to the
        /// same override objects, this reflects the current edits.
        /// </summary>
        public string StyleOverridesXml { get { return this._dimensionStyles.ToXml(); } }

        public ICommand OkCommand { get; private set; }
        public ICommand ResetStyleOverrideCommand { get; set; }

        private DimensionStyleOverrides _dimensionStyles;
        private List<StyleOverrideDescriptor> _styleDescriptors;
        private ListCollectionView _styleOverridesView;

        private List<NamedSelectFromValue> _availableTextStyles;
        private List<NamedSelectFromValue> _availableTextOrientations;
        private List<NamedSelectFromValue> _availableNullableBooleanValues;

        private FrameSettings _settings;
        private ColourParser _colourParser;

        /// <summary>
        /// Entry point used by callers that hold the setting as XML. On cancel, or on any dialog
        /// result other than true, the original styleOverridesXml string is returned unchanged, so
        /// callers can always assign the result back.
        /// </summary>
        public static string ConfigureDimensionStyleOverridesSetting(string styleOverridesXml,
                                                                     Dictionary<string,object> settingValues,
                                                                     List<string> inheritedStyleOverridesXml,
                                                                     List<string> styleOverrideNames)
        {
            // Folds the list of inherited XML documents into one set of overrides. The descriptors
            // use it only for read-only hint text.
            var inheritedStyles = DimensionStyleOverrides.MergeStyleOverridesHierarchy(inheritedStyleOverridesXml);
            var initialSelection = new DimensionStyleOverrides(styleOverridesXml);
            var configureWindow = new ConfigureDimensionStyleOverridesWindow();
            var viewModel = new ConfigureDimensionStyleOverridesViewModel(initialSelection, settingValues, inheritedStyles, styleOverrideNames);
            configureWindow.DataContext = viewModel;

            // ShowDialog returns bool?, so both null and false are treated as cancel.
            if (configureWindow.ShowDialog() == true)
            {
                return viewModel.StyleOverridesXml;
            }
            else
            {
                return styleOverridesXml;
            }
        }

        /// <summary>
        /// Rebuilds _dimensionStyles.StyleOverrides so it holds one entry per name in
        /// styleOverrideNames, in that order. Existing override objects are reused by
        /// DimensionName, and blank ones are created for missing names. For example, existing
        /// overrides {A, C} and names [A, B] give [A (existing values kept), B (new, empty)]; C is
        /// dropped and so is absent from the saved XML.
        /// </summary>
        private void InitialiseStyleOverrides(List<string> styleOverrideNames, DimensionStyleOverrides inheritedStyles, Dictionary<string,object> settingValues)
        {
            // Index the existing overrides by name
            var existingStyles = CollectionHelper.IndexBy<string, DimensionStyleOverride>(
                                     this._dimensionStyles.StyleOverrides,
                                     style => style.DimensionName);

            // Safe only because existingStyles already holds references to the old entries;
            // clearing before indexing would lose every existing value.
            this._dimensionStyles.StyleOverrides.Clear();

            foreach(var knownName in styleOverrideNames)
            {
                DimensionStyleOverride style;

                // A name with no saved override gets a fresh empty override, so every known
                // dimension gets a row that can be edited.
                if(!existingStyles.TryGetValue(knownName, out style))
                {
                    style = new DimensionStyleOverride(knownName);
                }

                this._dimensionStyles.StyleOverrides.Add(style);
            }

            // Index the inherited overrides for this dimension group
            var inheritedStylesIndex = CollectionHelper.IndexBy<string, DimensionStyleOverride>(
                inheritedStyles.StyleOverrides,
                style => style.DimensionName);

            // Create property descriptors that wrap values and provide inherited values
            this._styleDescriptors = new List<StyleOverrideDescriptor>(this._dimensionStyles.StyleOverrides.Count);

            foreach(var style in this._dimensionStyles.StyleOverrides)
            {
                DimensionStyleOverride inherited;
                // When no inherited override exists for the name, inherited stays null, and the
                // descriptor then leaves all its hint values null.
                inheritedStylesIndex.TryGetValue(style.DimensionName, out inherited);
                // Descriptors are built from the rebuilt list, so _styleDescriptors lines up
                // one-to-one and in order with _dimensionStyles.StyleOverrides.
                this._styleDescriptors.Add(new StyleOverrideDescriptor(style, inherited, settingValues));
            }

            this._styleOverridesView = new ListCollectionView(this._styleDescriptors);
            // The filter runs per item, keeping only descriptors whose visibility was fixed from
            // settingValues at construction.
            this._styleOverridesView.Filter = this.IsStyleOverrideVisible;
        }

        /// <summary>
        /// Returns false for null or any item that is not a StyleOverrideDescriptor, so only
        /// descriptors can appear in the view.
        /// </summary>
        private bool IsStyleOverrideVisible(object parameter)
        {
            var descriptor = parameter as StyleOverrideDescriptor;
            return (descriptor != null) && descriptor.IsVisible;
        }

        /// <summary>
        /// Uses &amp;= rather than stopping at the first failure, so every descriptor runs its
        /// checks and sets its error messages in one pass. Hidden descriptors are included, so an
        /// invalid value on a disabled dimension still blocks OK.
        /// </summary>
        private bool Validate()
        {
            bool isValid = true;

            foreach(var descriptor in this._styleDescriptors)
            {
                isValid &= descriptor.Validate(this._colourParser);
            }

            return isValid;
        }
        /// <summary>
        /// Binding wrapper around one DimensionStyleOverride. Size fields are shown in the current
        /// culture but stored in invariant form. Every setter writes through to the override,
        /// raises a change only when the stored value differs, and clears that field's error so a
        /// stale message disappears until the next Validate.
        /// </summary>
        private class StyleOverrideDescriptor : BaseObservable
        {
            public StyleOverrideDescriptor(DimensionStyleOverride styleOverride, DimensionStyleOverride inheritedStyle, Dictionary<string,object> settingValues)
            {
                this._styleOverride = styleOverride;

                object overrideEnabledValue;

                // Visibility is true only when settingValues has an entry under this dimension's
                // name whose value is a boolean true. A missing key or a non-bool value leaves it
                // at the false default.
                if(settingValues.TryGetValue(styleOverride.DimensionName, out overrideEnabledValue) && overrideEnabledValue is bool)
                {
                    var enabled = (bool)overrideEnabledValue;
                    this._isVisible = enabled;
                }
                
                // Hints are computed once here; later edits to the inherited source are not
                // reflected.
                this.InitialiseInheritedValues(inheritedStyle);
            }

            public string DimensionName { get { return this._styleOverride.DimensionName; } }
            
            /// <summary>
            /// The getter converts the stored invariant size to current-culture text. The setter
            /// converts the typed text back before comparing, so retyping the same size in a
            /// different form raises nothing.
            /// </summary>
            public string Offset
            {
                get { return DesignRSize.ConvertSizeToCurrentCulture(this._styleOverride.Offset); }
                set 
                { 
                    var invariantCultureValue = DesignRSize.ConvertSizeToInvariantCulture(value);

                    if (this._styleOverride.Offset != invariantCultureValue)
                    {
                        this._styleOverride.Offset = invariantCultureValue;
                        this.OnPropertyChanged("Offset");
                        // Clears the error last, after the new value is stored, so any message
                        // from an earlier Validate no longer sits next to changed text.
                        this.OffsetError = null;
                    }
                }
            }

            /// <summary>
            /// Same current-culture/invariant round trip and error clearing as Offset.
            /// </summary>
            public string TextDistance
            {
                get { return DesignRSize.ConvertSizeToCurrentCulture(this._styleOverride.TextDistance); }
                set
                { 
                    var invariantCultureValue = DesignRSize.ConvertSizeToInvariantCulture(value);

                    if (this._styleOverride.TextDistance != invariantCultureValue)
                    {
                        this._styleOverride.TextDistance = invariantCultureValue;
                        this.OnPropertyChanged("TextDistance");
                        this.TextDistanceError = null;
                    }
                }
            }

            /// <summary>
            /// Same pattern as Offset; the stored invariant form is what Validate parses.
            /// </summary>
            public string Height
            {
                get { return DesignRSize.ConvertSizeToCurrentCulture(this._styleOverride.Height); }
                set
                { 
                    var invariantCultureValue = DesignRSize.ConvertSizeToInvariantCulture(value);

                    if (this._styleOverride.Height != invariantCultureValue)
                    {
                        this._styleOverride.Height = invariantCultureValue;
                        this.OnPropertyChanged("Height");
                        this.HeightError = null;
                    }
                }
            }

            /// <summary>
            /// Same pattern as Offset; the stored invariant form is what Validate parses.
            /// </summary>
            public string Width
            {
                get { return DesignRSize.ConvertSizeToCurrentCulture(this._styleOverride.Width); }
                set
                { 
                    var invariantCultureValue = DesignRSize.ConvertSizeToInvariantCulture(value);

                    if (this._styleOverride.Width != invariantCultureValue)
                    {
                        this._styleOverride.Width = invariantCultureValue;
                        this.OnPropertyChanged("Width");
                        this.WidthError = null;
                    }
                }
            }

            /// <summary>
            /// Stored exactly as typed, with no culture conversion, no validation and no error
            /// property.
            /// </summary>
            public string FontName
            {
                get { return this._styleOverride.FontName; }
                set 
                { 
                    if (this._styleOverride.FontName != value)
                    {
                        this._styleOverride.FontName = value; 
                        this.OnPropertyChanged("FontName");
                    }
                }
            }

            /// <summary>
            /// Treated as a size like the other dimensions, so Validate parses it with SizeHelper
            /// and a unit may be included.
            /// </summary>
            public string FontSize 
            {
                get { return DesignRSize.ConvertSizeToCurrentCulture(this._styleOverride.FontSize); }
                set 
                { 
                    var invariantCultureValue = DesignRSize.ConvertSizeToInvariantCulture(value);
                    if (this._styleOverride.FontSize != invariantCultureValue)
                    {
                        this._styleOverride.FontSize = invariantCultureValue;
                        this.OnPropertyChanged("FontSize");
                        this.FontSizeError = null;
                    }
                }
            }

            /// <summary>
            /// Nullable so the blank entry in AvailableTextStyles can mean "not overridden".
            /// </summary>
            public TextStyle? TextStyle
            {
                get { return this._styleOverride.TextStyle; }
                set 
                { 
                    if (this._styleOverride.TextStyle != value)
                    {
                        this._styleOverride.TextStyle = value; 
                        this.OnPropertyChanged("TextStyle"); 
                    }
                }
            }

            /// <summary>
            /// Not validated; null means not overridden, and the inherited hint shows the number as
            /// text.
            /// </summary>
            public int? FontWeight
            {
                get { return this._styleOverride.FontWeight; }
                set
                { 
                    if (this._styleOverride.FontWeight != value)
                    {
                        this._styleOverride.FontWeight = value; 
                        this.OnPropertyChanged("FontWeight");
                    }
                }
            }

            /// <summary>
            /// Kept as raw text, with no culture conversion. Validate checks it through
            /// ColourParser, so named colours from the settings are accepted.
            /// </summary>
            public string TextColour
            {
                get { return this._styleOverride.TextColour; }
                set 
                { 
                    if (this._styleOverride.TextColour != value)
                    {
                        this._styleOverride.TextColour = value; 
                        this.OnPropertyChanged("TextColour");
                        this.TextColourError = null;
                    }
                }
            }

            /// <summary>
            /// Nullable so the blank entry in AvailableTextOrientations can mean "not overridden".
            /// </summary>
            public TextOrientation? TextOrientation
            {
                get { return this._styleOverride.TextOrientation; }
                set 
                { 
                    if (this._styleOverride.TextOrientation != value)
                    {
                        this._styleOverride.TextOrientation = value; 
                        this.OnPropertyChanged("TextOrientation"); 
                    }
                }
            }

            /// <summary>
            /// Bound through AvailableNullableBooleanValues, where null, true and false are the
            /// three choices.
            /// </summary>
            public bool? ShowBox
            {
                get { return this._styleOverride.ShowBox; }
                set 
                { 
                    if (this._styleOverride.ShowBox != value)
                    {
                        this._styleOverride.ShowBox = value; 
                        this.OnPropertyChanged("ShowBox"); 
                    }
                }
            }

            /// <summary>
            /// Raw colour text validated like TextColour; editing it clears BoxColourError.
            /// </summary>
            public string BoxColour
            {
                get { return this._styleOverride.BoxColour; }
                set 
                { 
                    if (this._styleOverride.BoxColour != value)
                    {
                        this._styleOverride.BoxColour = value; 
                        this.OnPropertyChanged("BoxColour");
                        this.BoxColourError = null;
                    }
                }
            }

            /// <summary>
            /// Same three-state binding as ShowBox.
            /// </summary>
            public bool? IsOpaque
            {
                get { return this._styleOverride.IsOpaque; }
                set 
                { 
                    if (this._styleOverride.IsOpaque != value)
                    {
                        this._styleOverride.IsOpaque = value; 
                        this.OnPropertyChanged("IsOpaque"); 
                    }
                }
            }

            /// <summary>
            /// Raw colour text validated like TextColour; editing it clears LineColourError.
            /// </summary>
            public string LineColour
            {
                get { return this._styleOverride.LineColour; }
                set 
                { 
                    if (this._styleOverride.LineColour != value)
                    {
                        this._styleOverride.LineColour = value; 
                        this.OnPropertyChanged("LineColour");
                        this.LineColourError = null;
                    }
                }
            }

            /// <summary>
            /// Size text with the same culture round trip as Offset; Validate parses the stored
            /// invariant form.
            /// </summary>
            public string LineThickness
            {
                get 
                { 
                    return DesignRSize.ConvertSizeToCurrentCulture(this._styleOverride.LineThickness); }
                set 
                { 
                    var invariantCultureValue = DesignRSize.ConvertSizeToInvariantCulture(value);

                    if (this._styleOverride.LineThickness != invariantCultureValue)
                    {
                        this._styleOverride.LineThickness = invariantCultureValue; 
                        this.OnPropertyChanged("LineThickness");
                        this.LineThicknessError = null;
                    }
                }
            }

            /// <summary>
            /// Fixed at construction from settingValues and never changed, so the view filter does
            /// not need refreshing.
            /// </summary>
            public bool IsVisible { get { return this._isVisible; } }

            /// <summary>
            /// Error texts go through UpdateProperty so bindings see them. Validate sets them and
            /// the matching value setters reset them to null.
            /// </summary>
            public string OffsetError { get { return this._offsetError; } set { this.UpdateProperty("OffsetError", ref this._offsetError, value); } }
            public string TextDistanceError { get { return this._textDistanceError; } set { this.UpdateProperty("TextDistanceError", ref this._textDistanceError, value); } }
            public string HeightError { get { return this._heightError; } set { this.UpdateProperty("HeightError", ref this._heightError, value); } }
            public string WidthError { get { return this._widthError; } set { this.UpdateProperty("WidthError", ref this._widthError, value); } }
            public string FontSizeError { get { return this._fontSizeError; } set { this.UpdateProperty("FontSizeError", ref this._fontSizeError, value); } }
            public string TextColourError { get { return this._textColourError; } set { this.UpdateProperty("TextColourError", ref this._textColourError, value); } }
            public string BoxColourError { get { return this._boxColourError; } set { this.UpdateProperty("BoxColourError", ref this._boxColourError, value); } }
            public string LineColourError { get { return this._lineColourError; } set { this.UpdateProperty("LineColourError", ref this._lineColourError, value); } }
            public string LineThicknessError { get { return this._lineThicknessError; } set { this.UpdateProperty("LineThicknessError", ref this._lineThicknessError, value); } }

            /// <summary>
            /// Read-only hint texts for the inherited value. Each stays null when there is no
            /// inherited override or when that field was not set on it.
            /// </summary>
            public string InheritedOffset { get { return this._inheritedOffset; } }
            public string InheritedTextDistance { get { return this._inheritedTextDistance; } }
            public string InheritedHeight { get { return this._inheritedHeight; } }
            public string InheritedWidth { get { return this._inheritedWidth; } }
            public string InheritedFontName { get { return this._inheritedFontName; } }
            public string InheritedFontSize { get { return this._inheritedFontSize; } }
            public string InheritedTextStyle { get { return this._inheritedTextStyle; } }
            public string InheritedFontWeight { get { return this._inheritedFontWeight; } }
            public string InheritedTextColour { get { return this._inheritedTextColour; } }
            public string InheritedTextOrientation { get { return this._inheritedTextOrientation; } }
            public string InheritedShowBox { get { return this._inheritedShowBox; } }
            public string InheritedBoxColour { get { return this._inheritedBoxColour; } }
            public string InheritedIsOpaque { get { return this._inheritedIsOpaque; } }
            public string InheritedLineColour { get { return this._inheritedLineColour; } }
            public string InheritedLineThickness { get { return this._inheritedLineThickness; } }

            /// <summary>
            /// Checks each field on its own, so all bad fields get messages at once. Null or empty
            /// means "not overridden" and always passes. Size fields are parsed from the stored
            /// invariant text, but the message is formatted with the current-culture property so
            /// the user sees what they typed. Validate only sets errors and never clears one;
            /// clearing happens in the setters.
            /// </summary>
            public bool Validate(ColourParser colourParser)
            {
                bool isValid = true;
                double temp;
                string tempUnit;

                if (!string.IsNullOrEmpty(this._styleOverride.Offset) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, this._styleOverride.Offset, out temp, out tempUnit))
                {
                    isValid = false;
                    this.OffsetError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat"), this.Offset);
                }

                if (!string.IsNullOrEmpty(this._styleOverride.TextDistance) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, this._styleOverride.TextDistance, out temp, out tempUnit))
                {
                    isValid = false;
                    this.TextDistanceError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat"), this.TextDistance);
                }

                if (!string.IsNullOrEmpty(this._styleOverride.Height) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, this._styleOverride.Height, out temp, out tempUnit))
                {
                    isValid = false;
                    this.HeightError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat"), this.Height);
                }

                if (!string.IsNullOrEmpty(this._styleOverride.Width) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, this._styleOverride.Width, out temp, out tempUnit))
                {
                    isValid = false;
                    this.WidthError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat"), this.Width);
                }

                if (!string.IsNullOrEmpty(this._styleOverride.FontSize) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, this._styleOverride.FontSize, out temp, out tempUnit))
                {
                    isValid = false;
                    this.FontSizeError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat"), this.FontSize);
                }

                // The parsed colour is discarded; TryParseColour is only used as a pass/fail test.
                Colour tempColour = default(Colour);

                // Colours are read through the properties, which return the stored text unchanged,
                // so this checks exactly what is saved.
                if (!string.IsNullOrEmpty(this.TextColour) && !colourParser.TryParseColour(this.TextColour, out tempColour))
                {
                    isValid = false;
                    this.TextColourError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_ColourErrorFormat"), this.TextColour);
                }

                if (!string.IsNullOrEmpty(this.BoxColour) && !colourParser.TryParseColour(this.BoxColour, out tempColour))
                {
                    isValid = false;
                    this.BoxColourError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_ColourErrorFormat"), this.BoxColour);
                }

                if (!string.IsNullOrEmpty(this.LineColour) && !colourParser.TryParseColour(this.LineColour, out tempColour))
                {
                    isValid = false;
                    this.LineColourError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_ColourErrorFormat"), this.LineColour);
                }

                if (!string.IsNullOrEmpty(this._styleOverride.LineThickness) && !SizeHelper.TryParseSize(CultureInfo.InvariantCulture, this._styleOverride.LineThickness, out temp, out tempUnit))
                {
                    isValid = false;
                    this.LineThicknessError = string.Format(LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("ConfigureDimensionStyleOverridesViewModel_SizeErrorFormat"), this.LineThickness);
                }

                return isValid;
            }

            /// <summary>
            /// Feeds the reset command's can-execute. It delegates to IsPopulated on the wrapped
            /// override rather than checking fields here.
            /// </summary>
            public bool IsResettable()
            {
                return this._styleOverride.IsPopulated();
            }

            /// <summary>
            /// Goes through the property setters rather than the override's fields, so each field
            /// that actually changes raises its change notification and clears its error message.
            /// </summary>
            public void Reset()
            {
                this.Offset = null;
                this.TextDistance = null;
                this.Height = null;
                this.Width = null;

                this.FontName = null;
                this.FontSize = null;
                this.TextStyle = null;
                this.FontWeight = null;

                this.TextColour = null;
                this.TextOrientation = null;

                this.ShowBox = null;
                this.BoxColour = null;
                this.IsOpaque = null;

                this.LineColour = null;
                this.LineThickness = null;
            }

            private DimensionStyleOverride _styleOverride;
            /// <summary>
            /// Hidden unless the constructor finds a true bool in settingValues.
            /// </summary>
            private bool _isVisible = false;

            private string _offsetError;
            private string _textDistanceError;
            private string _heightError;
            private string _widthError;
            private string _fontSizeError;
            private string _textColourError;
            private string _boxColourError;
            private string _lineColourError;
            private string _lineThicknessError;

            private string _inheritedOffset;
            private string _inheritedTextDistance;
            private string _inheritedHeight;
            private string _inheritedWidth;
            private string _inheritedFontName;
            private string _inheritedFontSize;
            private string _inheritedTextStyle;
            private string _inheritedFontWeight;
            private string _inheritedTextColour;
            private string _inheritedTextOrientation;
            private string _inheritedShowBox;
            private string _inheritedBoxColour;
            private string _inheritedIsOpaque;
            private string _inheritedLineColour;
            private string _inheritedLineThickness;

            /// <summary>
            /// Converts the inherited override into display strings. If it is null or not
            /// populated, every hint stays null. Sizes are converted to the current culture, enums
            /// to their display names, booleans to the same localised true/false labels as the
            /// combo box, and FontWeight to text with ToString.
            /// </summary>
            private void InitialiseInheritedValues(DimensionStyleOverride inheritedStyle)
            {
                if ((inheritedStyle != null) && inheritedStyle.IsPopulated())
                {
                    if (!string.IsNullOrEmpty(inheritedStyle.Offset))
                    {
                        this._inheritedOffset = DesignRSize.ConvertSizeToCurrentCulture(inheritedStyle.Offset);
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.TextDistance))
                    {
                        this._inheritedTextDistance = DesignRSize.ConvertSizeToCurrentCulture(inheritedStyle.TextDistance);
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.Height))
                    {
                        this._inheritedHeight = DesignRSize.ConvertSizeToCurrentCulture(inheritedStyle.Height);
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.Width))
                    {
                        this._inheritedWidth = DesignRSize.ConvertSizeToCurrentCulture(inheritedStyle.Width);
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.FontName))
                    {
                        this._inheritedFontName = inheritedStyle.FontName;
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.FontSize))
                    {
                        this._inheritedFontSize = DesignRSize.ConvertSizeToCurrentCulture(inheritedStyle.FontSize);
                    }
                    if (inheritedStyle.TextStyle != null)
                    {
                        this._inheritedTextStyle = PropertyHelper.GetDisplayEnumValue<TextStyle>(inheritedStyle.TextStyle.Value);
                    }
                    if (inheritedStyle.FontWeight != null)
                    {
                        this._inheritedFontWeight = inheritedStyle.FontWeight.Value.ToString();
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.TextColour))
                    {
                        this._inheritedTextColour = inheritedStyle.TextColour;
                    }
                    if (inheritedStyle.TextOrientation != null)
                    {
                        this._inheritedTextOrientation = PropertyHelper.GetDisplayEnumValue<TextOrientation>(inheritedStyle.TextOrientation.Value);
                    }
                    if (inheritedStyle.ShowBox != null)
                    {
                        this._inheritedShowBox = GetBooleanValueHintText(inheritedStyle.ShowBox.Value);
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.BoxColour))
                    {
                        this._inheritedBoxColour = inheritedStyle.BoxColour;
                    }
                    if (inheritedStyle.IsOpaque != null)
                    {
                        this._inheritedIsOpaque = GetBooleanValueHintText(inheritedStyle.IsOpaque.Value);
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.LineColour))
                    {
                        this._inheritedLineColour = inheritedStyle.LineColour;
                    }
                    if (!string.IsNullOrEmpty(inheritedStyle.LineThickness))
                    {
                        this._inheritedLineThickness = DesignRSize.ConvertSizeToCurrentCulture(inheritedStyle.LineThickness);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same resource keys as AvailableNullableBooleanValues, so an inherited hint
        /// matches the label the user would pick.
        /// </summary>
        private static string GetBooleanValueHintText(bool booleanValue)
        {
            return LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString(booleanValue 
                   ? "DesignerModel_TrueText" 
                   : "DesignerModel_FalseText");
        }
        /// <summary>
        /// When validation fails the dialog stays open, and the error properties set by Validate
        /// show what to correct.
        /// </summary>
        private void OnOk(object parameter)
        {
            if (Validate())
            {
                this.Close(true);
            }
        }
        /// <summary>
        /// Returns false for a null or non-descriptor parameter, and for a descriptor whose
        /// override has nothing populated.
        /// </summary>
        private bool CanResetStyleOverride(object parameter)
        {
            var styleDescriptor = parameter as StyleOverrideDescriptor;
            return (styleDescriptor != null) && styleDescriptor.IsResettable();
        }
        /// <summary>
        /// A null or non-descriptor parameter is ignored, matching CanResetStyleOverride.
        /// </summary>
        private void ResetStyleOverride(object parameter)
        {
            var styleDescriptor = parameter as StyleOverrideDescriptor;

            if (styleDescriptor != null)
            {
                styleDescriptor.Reset();
            }
        }
    }
}
