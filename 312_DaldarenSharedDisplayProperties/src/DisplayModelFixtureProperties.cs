/*
 * Wraps a ModelFixtureProperties object so that a property grid can show and edit it, and declares
 * the enums whose values that grid offers. Each Display property reads from and writes to the
 * single wrapped object through a display type such as Distance, EnumPicker or YesNo, and its
 * attributes give its category, order and localized label. The protected state flags decide which
 * properties are shown or read-only, so one object yields different sheets depending on
 * ViewedAsScheme and the current choices. Static action handlers add, remove and copy templates
 * inside a DisplayModelFixtureLibrary. Each keeps the library's ContainedLibrary and its display
 * list in step and sets PropertyState before notifying the library.
 */
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.ModelFixture;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.AddIn.Resources;
using Daldaren.LocalizedStrings;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Receives the properties being renamed and the proposed, already trimmed name. While any
    /// handler is attached, DisplaySchemeName leaves setting Name entirely to that handler.
    /// </summary>
    public delegate void ApplyTemplateNameHandler(ModelFixtureProperties dispTemplate, string newName);

    #region Enums

    /// <summary>
    /// Each value carries a localized display name, so an EnumPicker built from this type lists
    /// translated labels rather than member names.
    /// </summary>
    public enum ModelFixtureCategory
    {
        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureCategoryGeneral)]
        General,

        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureCategoryMechanical)]
        Mechanical,

        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureCategoryElectrical)]
        Electrical,

        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureCategoryPlumbing)]
        Plumbing
    };

    public enum ModelFixtureColorMode
    {
        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureColorModeCategory)]
        Category,

        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureColorModeDefault)]
        Default,
        
        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureColorModeCustom)]
        Custom
    };

    public enum ModelFixtureElevationMode
    {
        [LocDisplayName(Strings.ID.definition_EnumModelFixtureElevationMode_AbsoluteWorld)]
        AbsoluteWorld,

        [LocDisplayName(Strings.ID.definition_EnumModelFixtureElevationMode_RelativeLevel)]
        RelativeLevel
    };

    /// <summary>
    /// Default reuses the display-name key of ModelFixtureColorMode.Default, so both enums show the
    /// same label for that choice.
    /// </summary>
    public enum ContactSurfaceShape
    {
        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureColorModeDefault)]
        Default,

        [LocDisplayName(ModelFixtureStrings.EnumModelFixtureContactSurfaceShapeBounds3d)]
        Bounds3D
    };

    /// <summary>
    /// Holds ModelFixtureGroupNone followed by ten numbered groups, with default numbering 0 to 10.
    /// None is therefore 0, the default value of the enum.
    /// </summary>
    public enum AutoInterferenceModelFixtureGroup
    {
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroupNone)]
        ModelFixtureGroupNone,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup1)]
        ModelFixtureGroup1,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup2)]
        ModelFixtureGroup2,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup3)]
        ModelFixtureGroup3,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup4)]
        ModelFixtureGroup4,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup5)]
        ModelFixtureGroup5,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup6)]
        ModelFixtureGroup6,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup7)]
        ModelFixtureGroup7,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup8)]
        ModelFixtureGroup8,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup9)]
        ModelFixtureGroup9,
        [LocDisplayName(ModelFixtureStrings.EnumAutoInterferenceModelFixtureGroup10)]
        ModelFixtureGroup10
    };
    #endregion

    /// <summary>
    /// There is one display object per fixture template. Editing any property writes straight into
    /// the object returned by ContainedProperties, so the grid and the library share one instance.
    /// </summary>
    public class DisplayModelFixtureProperties : DisplayPropertiesBase, ICloneable, ILibrarySettingsAccessorConsumer
    {
        /// <summary>
        /// Set once in a constructor. No member of this class replaces it.
        /// </summary>
        private ModelFixtureProperties properties;

        public event ApplyTemplateNameHandler ApplyTemplateName;

        [Browsable(false)]
        public ModelFixtureProperties ContainedProperties { get { return properties; } }

        #region construction

        public DisplayModelFixtureProperties()
        {
            properties = new ModelFixtureProperties();
            CreateObjectActions();
        }

        /// <summary>
        /// Keeps the reference it is given instead of copying it, so edits made here are visible to
        /// whoever else holds sourceProperties.
        /// </summary>
        public DisplayModelFixtureProperties(ModelFixtureProperties sourceProperties)
        {
            properties = sourceProperties;
            CreateObjectActions();
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return properties.Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return AddInStrings.Text(ModelFixtureStrings.RsModelFixtureTypeName);
            }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        #endregion
        #region state logic

        /// <summary>
        /// Visibility and read-only attributes read these flags by name, so renaming one also means
        /// updating every nameof that refers to it.
        /// </summary>
        protected bool IsSystem { get { return properties.IsSystem; } }
        protected bool IsNotSystem { get { return !properties.IsSystem; } }
        protected bool IsNotViewedAsScheme { get { return !ViewedAsScheme; } }
        protected bool IsFileNameDefined { get { return properties.SourceFileName != null; } }
        protected bool IsSystemOrIsNotViewedAsScheme { get { return IsSystem || IsNotViewedAsScheme; } }
        protected bool IsNotSystemAndViewedAsScheme { get { return IsNotSystem; } }
        /// <summary>
        /// IsDebug returns false, so every property gated by this flag is never browsable. That
        /// covers the dimension fields and the System and Locked flags.
        /// </summary>
        protected bool IsDebugAndViewedAsScheme { get { return IsDebug; } }
        protected bool IsDebug { get { return false; } }

        protected bool ShowCustomColorStyle
        {
            get { return properties.ColorMode == ModelFixtureColorMode.Custom; }
        }

        /// <summary>
        /// The file name is shown only when a source file name exists and the object is viewed as a
        /// scheme.
        /// </summary>
        protected bool ShowFileName
        {
            get { return IsFileNameDefined && ViewedAsScheme; }
        }

        protected bool ShowZoneOfProximityDimensions
        {
            get { return properties.ContactSurfaceShape == ContactSurfaceShape.Bounds3D; }
        }

        #endregion
        #region General

        /// <summary>
        /// Browsable only when ViewedAsScheme is true, while DisplaySchemeName is browsable only
        /// when it is false. Each view therefore gets exactly one editor for Name. This one writes
        /// Name directly, with no length check and no rename events, and it is read-only for system
        /// templates.
        /// </summary>
        [DynamicBrowsable(nameof(ViewedAsScheme))]
        [DynamicReadOnly(nameof(IsSystem))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesGeneral, 0)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesName)]
        [SortHint(10)]
        public string DisplayName
        {
            get { return properties.Name; }
            set { properties.Name = value; }
        }

        [DynamicBrowsable(nameof(IsNotViewedAsScheme))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesScheme, 0)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesName)]
        [SortHint(10)]
        public DisplayLabel DisplaySchemeName
        {
            get { return new DisplayLabel(ContainedProperties.Name); }

            set
            {
                // Trims the input, then enforces a length of 1 to 32 characters. For example, "
                // Sink  " becomes "Sink" (4) and is accepted. An all-space entry trims to length 0
                // and raises the minimum-length alert filled with "1". A 33-character name raises
                // the maximum-length alert filled with "32". Nothing is changed when either alert
                // is thrown.
                string trimmedLabel = value.Value.Trim();
                if (trimmedLabel.Length > 32 || trimmedLabel.Length <= 0)
                {
                    if (trimmedLabel.Length == 0)
                    {
                        throw new Exception(string.Format(Strings.Text(Daldaren.LocalizedStrings.Strings.ID.alert_NameMinimumLength), "1"));
                    }
                    else throw new Exception(String.Format(Strings.Text(Daldaren.LocalizedStrings.Strings.ID.alert_NameMaximumLength), 32.ToString()));
                }
                // Captured before any renaming happens, so NameChanged can report the old and the
                // new name together.
                string previousName = ContainedProperties.Name;
                if (ApplyTemplateName != null) ApplyTemplateName(ContainedProperties, trimmedLabel);
                else ContainedProperties.Name = trimmedLabel;
                // The new name is read back from ContainedProperties rather than taken from
                // trimmedLabel. Listeners therefore get whatever name an ApplyTemplateName handler
                // actually stored, which may differ from the typed text.
                NameChanged?.Invoke(ContainedProperties.Name, previousName);
            }
        }

        [DynamicBrowsable(nameof(IsNotViewedAsScheme))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesScheme, 0)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesAutoInterferenceGroup)]
        [SortHint(20)]
        public EnumPicker DisplayAutoInterferenceGroup
        {
            get { return new EnumPicker(ContainedProperties.AutoInterferenceGroup); }
            // The grid hands back the picker as a StringPicker. Its CurrentData holds the chosen
            // enum value, which is cast back to AutoInterferenceModelFixtureGroup.
            set { ContainedProperties.AutoInterferenceGroup = (AutoInterferenceModelFixtureGroup)(value as StringPicker).CurrentData; }
        }

        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesGeneral, 0)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesCategory)]
        [SortHint(20)]
        public EnumPicker DisplayCategory
        {
            get { return new EnumPicker((ModelFixtureCategory)properties.Category); }
            set { properties.Category = (ModelFixtureCategory)(value as StringPicker).CurrentData; }
        }

        [DynamicBrowsable(nameof(ShowFileName))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesGeneral, 0)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesFileName)]
        [SortHint(30)]
        public string DisplayFileName { get { return properties.SourceFileName; } }

        #endregion

        #region Dimensions
        /// <summary>
        /// Each getter builds a new Distance from the stored number, so changing the returned
        /// object has no effect until it is assigned back through the setter.
        /// </summary>
        [DynamicBrowsable(nameof(IsDebugAndViewedAsScheme))]
        [CategorySortHint(Strings.ID.hardware_IntellitiesCategory, 55)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesWidth)]
        [SortHint(10)]
        public Distance DisplayWidth
        {
            get { return new Distance(properties.Width); }
            set { properties.Width = value.Value; }
        }

        [DynamicBrowsable(nameof(IsDebugAndViewedAsScheme))]
        [CategorySortHint(Strings.ID.hardware_IntellitiesCategory, 55)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesDepth)]
        [SortHint(20)]
        public Distance DisplayDepth
        {
            get { return new Distance(properties.Depth); }
            set { properties.Depth = value.Value; }
        }

        [DynamicBrowsable(nameof(IsDebugAndViewedAsScheme))]
        [CategorySortHint(Strings.ID.hardware_IntellitiesCategory, 55)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesHeight)]
        [SortHint(30)]
        public Distance DisplayHeight
        {
            get { return new Distance(properties.Height); }
            set { properties.Height = value.Value; }
        }
        #endregion

        #region Location

        /// <summary>
        /// The angle is stored in radians. The Angle wrapper carries it to and from the grid.
        /// </summary>
        [DynamicBrowsable(nameof(IsNotSystemAndViewedAsScheme))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesLocation, 15)]
        [LocDisplayName(Strings.ID.general_Angle)]
        [SortHint(10)]
        public Angle DisplayAngle
        {
            get { return new Angle(properties.AngleRadians); }
            set { properties.AngleRadians = value.Value; }
        }

        [DynamicBrowsable(nameof(IsNotSystemAndViewedAsScheme))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesLocation, 15)]
        [LocDisplayName(Strings.ID.general_BaseZElevation)]
        [SortHint(20)]
        public Distance DisplayZElevation
        {
            get { return new Distance(properties.BaseZElevation); }
            set { properties.BaseZElevation = value.Value; }
        }

        [DynamicBrowsable(nameof(IsNotSystemAndViewedAsScheme))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesLocation, 15)]
        [LocDisplayName(Strings.ID.general_ElevationMode)]
        [LocDescription(Strings.ID.general_ElevationModeTooltip)]
        [SortHint(30)]
        public EnumPicker DisplayZElevationMode
        {
            get { return new EnumPicker(properties.ElevationMode); }
            set { properties.ElevationMode = (ModelFixtureElevationMode)(value as StringPicker).CurrentData; }
        }

        #endregion
        #region Color

        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after a change here. This
        /// lets DisplayCustomColorStyle appear or disappear as soon as ColorMode becomes or stops
        /// being Custom.
        /// </summary>
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesColor, 25)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesColorMode)]
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(10)]
        public EnumPicker DisplayColorMode
        {
            get { return new EnumPicker(properties.ColorMode); }
            set { properties.ColorMode = (ModelFixtureColorMode)(value as StringPicker).CurrentData; }
        }

        /// <summary>
        /// Shown only while ColorMode is Custom. The stored CustomColorStyle is kept even when it
        /// is hidden.
        /// </summary>
        [DynamicBrowsable(nameof(ShowCustomColorStyle))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesColor, 25)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesCustomColorStyle)]
        [SortHint(20)]
        public DisplayColorLineStyle DisplayCustomColorStyle
        {
            get { return new DisplayColorLineStyle(properties.CustomColorStyle); }
            set { properties.CustomColorStyle = value.InternalStyle; }
        }

        #endregion
        #region Zone of Proximity Properties

        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesZoneOfProximity, 35)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesIsObstruction)]
        [LocDescription(ModelFixtureStrings.RsModelFixturePropertiesIsObstructionDescription)]
        [SortHint(10)]
        public YesNo DisplayIsObstruction
        {
            get { return new YesNo(properties.IsObstruction); }
            set { properties.IsObstruction = value.Value; }
        }

        /// <summary>
        /// RefreshProperties.All makes the grid re-query visibility, so the four tolerance
        /// distances below appear only after Bounds3D is chosen. Their SortHints of 5 to 20 place
        /// them after this selector, whose hint is 0.
        /// </summary>
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesContactSurfaces, 40)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesShape)]
        [LocDescription(ModelFixtureStrings.RsModelFixturePropertiesContactSurfaceShapeDescription)]
        [SortHint(0)]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayContactSurfaceShape
        {
            get { return new EnumPicker(properties.ContactSurfaceShape); }
            set { properties.ContactSurfaceShape = (ContactSurfaceShape)(value as StringPicker).CurrentData; }
        }

        /// <summary>
        /// Visible only for the Bounds3D shape. Like the other tolerances, this value stays stored
        /// when the shape is switched back to Default.
        /// </summary>
        [DynamicBrowsable(nameof(ShowZoneOfProximityDimensions))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesContactSurfaces, 40)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesWidth)]
        [LocDescription(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesWidthDescription)]
        [SortHint(5)]
        public Distance DisplayContactSurfacesTolWidth
        {
            get { return new Distance(properties.ContactSurfacesTolWidth); }
            set { properties.ContactSurfacesTolWidth = value.Value; }
        }

        [DynamicBrowsable(nameof(ShowZoneOfProximityDimensions))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesContactSurfaces, 40)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesDepth)]
        [LocDescription(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesDepthDescription)]
        [SortHint(10)]
        public Distance DisplayContactSurfacesTolDepth
        {
            get { return new Distance(properties.ContactSurfacesTolDepth); }
            set { properties.ContactSurfacesTolDepth = value.Value; }
        }

        [DynamicBrowsable(nameof(ShowZoneOfProximityDimensions))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesContactSurfaces, 40)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesTop)]
        [LocDescription(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesTopDescription)]
        [SortHint(15)]
        public Distance DisplayContactSurfacesTolTop
        {
            get { return new Distance(properties.ContactSurfacesTolTop); }
            set { properties.ContactSurfacesTolTop = value.Value; }
        }

        [DynamicBrowsable(nameof(ShowZoneOfProximityDimensions))]
        [CategorySortHint(ModelFixtureStrings.RsModelFixturePropertiesContactSurfaces, 40)]
        [LocDisplayName(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesBottom)]
        [LocDescription(ModelFixtureStrings.RsModelFixturePropertiesContactSurfacesTolerancesBottomDescription)]
        [SortHint(20)]
        public Distance DisplayContactSurfacesTolBottom
        {
            get { return new Distance(properties.ContactSurfacesTolBottom); }
            set { properties.ContactSurfacesTolBottom = value.Value; }
        }

        #endregion

        #region IntelliticsItems
        /// <summary>
        /// Read-only view with no setter, so the System flag cannot be changed from the grid. The
        /// label is a fixed, non-localized string.
        /// </summary>
        [DynamicBrowsable(nameof(IsDebugAndViewedAsScheme))]
        [CategorySortHint(Strings.ID.hardware_IntellitiesCategory, 55)]
        [DisplayName("System")]
        [SortHint(100)]
        public YesNo DisplayIsSystem { get { return new YesNo((properties.IsSystem)); } }

        [DynamicBrowsable(nameof(IsDebugAndViewedAsScheme))]
        [CategorySortHint(Strings.ID.hardware_IntellitiesCategory, 55)]
        [DisplayName("Locked")]
        [SortHint(110)]
        public YesNo DisplayIsLocked { get { return new YesNo(properties.IsLocked); } }
        #endregion

        #region actions and handlers

        /// <summary>
        /// Passed on to templates created by AddTemplateEventHandler and to clones, so all
        /// templates in one collection share one accessor.
        /// </summary>
        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor { get; set; }

        /// <summary>
        /// Replaces the action collection each time it is called, so calling it again discards
        /// earlier actions rather than adding duplicates. Only Remove and Copy are attached to a
        /// template. The Add handler is exposed separately through GetAddTemplateHandler because it
        /// expects a library as the selected object.
        /// </summary>
        public void CreateObjectActions()
        {
            actions = new ObjectActionCollection();

            ObjectActionTriggeredEventHandler handler = GetRemoveTemplateHandler();

            ObjectAction removeTemplate = new ObjectAction(
                AddInStrings.Text(ModelFixtureStrings.RsModelFixtureRemoveTemplate),
                ActionType.View,
                handler
                );
            base.Actions.Add(removeTemplate);

            ObjectActionTriggeredEventHandler handler2 = GetCopyTemplateHandler();

            ObjectAction copyTemplate = new ObjectAction(
                AddInStrings.Text(ModelFixtureStrings.RsModelFixtureCopyTemplate),
                ActionType.View,
                handler2

                );

            base.Actions.Add(copyTemplate);
        }

        public static ObjectActionTriggeredEventHandler GetAddTemplateHandler()
        {
            return AddTemplateEventHandler;
        }

        public static ObjectActionTriggeredEventHandler GetRemoveTemplateHandler()
        {
            return RemoveTemplateEventHandler;
        }

        public static ObjectActionTriggeredEventHandler GetCopyTemplateHandler()
        {
            return CopyTemplateEventHandler;
        }

        /// <summary>
        /// Runs only when the selected object is a DisplayModelFixtureLibrary and the container is
        /// a DisplayModelFixtureLibraryCollection. For any other pairing it silently does nothing.
        /// </summary>
        public static void AddTemplateEventHandler(IDisplayProperties selectedObject, IDisplayProperties container)
        {
            if (selectedObject is DisplayModelFixtureLibrary library)
            {
                if (container is DisplayModelFixtureLibraryCollection collection)
                {
                    // The new template wraps fresh, default ModelFixtureProperties and takes its
                    // settings accessor from the collection.
                    DisplayModelFixtureProperties displayTemplate = new DisplayModelFixtureProperties(new ModelFixtureProperties()) { LibrarySettingsAccessor = collection.LibrarySettingsAccessor };
                    // The template is added to the display library before ApplyTemplateName is
                    // raised on it, and before its properties go into ContainedLibrary.
                    library.Add(displayTemplate);
                    
                    // apply a scheme name
                    displayTemplate.ApplyTemplateName(displayTemplate.ContainedProperties, AddInStrings.Text(ModelFixtureStrings.RsModelFixtureScheme));

                    library.ContainedLibrary.Add(displayTemplate.ContainedProperties);
                    // Marking the template New before ItemAdded lets listeners see its final state
                    // when they are notified.
                    displayTemplate.PropertyState = DisplayPropertiesState.New;
                    library.ItemAdded(displayTemplate);
                }
            }
        }

        /// <summary>
        /// Needs a template as the selected object and its library as the container; otherwise it
        /// does nothing. It removes the template from both the underlying ContainedLibrary and the
        /// display list. It then marks the template Deleted, notifies the library, and finally
        /// marks the library itself Modified.
        /// </summary>
        public static void RemoveTemplateEventHandler(IDisplayProperties selectedObject, IDisplayProperties container)
        {
            if (selectedObject is DisplayModelFixtureProperties displayTemplate)
            {
                if (container is DisplayModelFixtureLibrary library)
                {
                    library.ContainedLibrary.Remove(displayTemplate.ContainedProperties);
                    library.Remove(displayTemplate);
                    displayTemplate.PropertyState = DisplayPropertiesState.Deleted;
                    library.ItemDeleted(displayTemplate);
                    container.PropertyState = DisplayPropertiesState.Modified;
                }
            }
        }

        /// <summary>
        /// A null argument leads to the ArgumentException below. An argument of another type makes
        /// the direct cast throw an InvalidCastException before that check is reached.
        /// </summary>
        public static void CopyTemplateEventHandler(IDisplayProperties selectedObject, IDisplayProperties container)
        {
            DisplayModelFixtureProperties selectedTemplate = (DisplayModelFixtureProperties)selectedObject;
            DisplayModelFixtureLibrary library = (DisplayModelFixtureLibrary)container;
            if (selectedTemplate == null || library == null)
            {
                throw new ArgumentException("Bad Copy Template Event Handler Argument");
            }
            // The copy is a separate display object with its own cloned properties. It is placed
            // in ContainedLibrary first and then in the display list, the reverse of the order
            // used by the add handler.
            DisplayModelFixtureProperties newTemplate = (DisplayModelFixtureProperties)selectedTemplate.Clone();
            library.ContainedLibrary.Add(newTemplate.ContainedProperties);
            library.Add(newTemplate);
            // apply a scheme name
            newTemplate.ApplyTemplateName(newTemplate.ContainedProperties, AddInStrings.Text(ModelFixtureStrings.RsModelFixtureCopyOf) + @" " + newTemplate.ContainedProperties.Name);
            // The copied name is the localized copy prefix, a space and the source name. For
            // example, a template named "Sink" gets that prefix followed by " Sink".
            newTemplate.PropertyState = DisplayPropertiesState.New;
            library.ItemAdded(newTemplate);
        }

        #endregion

        #region clone support

        /// <summary>
        /// Builds a new display object around ContainedProperties.Clone() and shares the same
        /// LibrarySettingsAccessor. ApplyTemplateName handlers are not carried over, so the clone
        /// starts with no subscribers.
        /// </summary>
        public override object Clone()
        {
            return new DisplayModelFixtureProperties(ContainedProperties.Clone() as ModelFixtureProperties) { LibrarySettingsAccessor = LibrarySettingsAccessor };
        }

        /// <summary>
        /// Orders ModelFixtureProperties by Name using IntelligentStringComparer with
        /// current-culture, case-insensitive comparison. Anything that is not a
        /// ModelFixtureProperties is treated as null.
        /// </summary>
        private class TemplateSorter : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                ModelFixtureProperties xTemplate = x as ModelFixtureProperties;
                ModelFixtureProperties yTemplate = y as ModelFixtureProperties;

                // Puts nulls first. Two nulls compare as 0, a null against a template gives -1,
                // and a template against a null gives 1. This keeps the ordering consistent when
                // either side is missing.
                if (xTemplate == null && yTemplate == null)
                {
                    return 0;
                }

                if (xTemplate == null)
                {
                    return -1;
                }

                if (yTemplate == null)
                {
                    return 1;
                }

                return IntelligentStringComparer.Compare(xTemplate.Name, yTemplate.Name, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        #endregion
    }
}
