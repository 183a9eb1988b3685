/*
 * Holds the switches that decide what a panel elevation drawing shows, chiefly which dimensions
 * appear. The constructor copies the plain display flags and resolves a fixed set of named
 * dimension settings into a lookup table. Each value comes from the caller's settings map when
 * present, else from a defaults map, else false. IsDimensionShown maps a dimension, or its
 * purpose, onto one of those names, after checking user-placed and label dimensions first. A
 * separate method sets the output units of every text primitive in a buffer from a dimension
 * purpose.
 */
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using ServiceInterfaces.MaterialList;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.ServiceInterfaces.AutoDimension;
using System.Collections.Generic;


namespace LormeNix.Structure.Reporting.Panel.Elevation
{
    /// <summary>
    /// Instances should come from the constructor: a default value leaves dimensionSettings null,
    /// so any purpose that reaches a table lookup would throw a NullReferenceException.
    /// </summary>
    public struct ElevationViewDrawingSettings
    {
        #region Member Variables
        public readonly bool ShowShading;
        public readonly bool ShowLabels;
        public readonly bool ShowSheathingMembers;
        public readonly bool ShowDimensionLabels;
        public readonly bool ShowUserInputDimensions;
        public readonly bool ForceDimensionConnectivity;
        /// <summary>
        /// Keys must match the lookups in IsDimensionShown character for character, including the
        /// trailing spaces on "Header Height ", "Major Components " and "Bracing ", or the indexer
        /// throws KeyNotFoundException. Copies of the struct share this same dictionary reference.
        /// </summary>
        Dictionary<string, bool> dimensionSettings;
        #endregion

        public ElevationViewDrawingSettings(bool showShading, bool showLabels, bool showSheathingMembers, bool showDimensionLabels, bool showUserInputDims, 
            bool forceDimensionConnectivity, Dictionary<string, object> settings, Dictionary<string, bool> defaultSettings)
        {
            ShowShading = showShading;
            ShowLabels = showLabels;
            ShowSheathingMembers = showSheathingMembers;
            ShowDimensionLabels = showDimensionLabels;
            ShowUserInputDimensions = showUserInputDims;
            ForceDimensionConnectivity = forceDimensionConnectivity;

            // Every name listed below is filled in here, so the later indexer lookups always find
            // a key. Adding a name twice would make Add throw ArgumentException.
            dimensionSettings = new Dictionary<string, bool>();
            dimensionSettings.Add("Blocking", IsSettingOn(settings, defaultSettings, "Blocking"));
            dimensionSettings.Add("Header Height ", IsSettingOn(settings, defaultSettings, "Header Height "));
            dimensionSettings.Add("Header Extension", IsSettingOn(settings, defaultSettings, "Header Extension"));
            dimensionSettings.Add("Opening Drop Off Height", IsSettingOn(settings, defaultSettings, "Opening Drop Off Height"));
            dimensionSettings.Add("Window Sill Height", IsSettingOn(settings, defaultSettings, "Window Sill Height"));
            dimensionSettings.Add("Left Wall Height", IsSettingOn(settings, defaultSettings, "Left Wall Height"));
            dimensionSettings.Add("Major Components ", IsSettingOn(settings, defaultSettings, "Major Components "));
            dimensionSettings.Add("Opening Chain Dimension", IsSettingOn(settings, defaultSettings, "Opening Chain Dimension"));
            dimensionSettings.Add("Overall Length", IsSettingOn(settings, defaultSettings, "Overall Length"));
            dimensionSettings.Add("Overall Wall Height", IsSettingOn(settings, defaultSettings, "Overall Wall Height"));
            dimensionSettings.Add("Right Wall Height", IsSettingOn(settings, defaultSettings, "Right Wall Height"));
            dimensionSettings.Add("Rough Opening Height", IsSettingOn(settings, defaultSettings, "Rough Opening Height"));
            dimensionSettings.Add("Rough Opening Width", IsSettingOn(settings, defaultSettings, "Rough Opening Width"));
            dimensionSettings.Add("Sheathing Dimensions", IsSettingOn(settings, defaultSettings, "Sheathing Dimensions"));
            dimensionSettings.Add("Bracing ", IsSettingOn(settings, defaultSettings, "Bracing "));
            dimensionSettings.Add("Square Dimension", IsSettingOn(settings, defaultSettings, "Square Dimension"));
            dimensionSettings.Add("VTP Offsets", IsSettingOn(settings, defaultSettings, "VTP Offsets"));
            dimensionSettings.Add("Chain Stud Dimension", IsSettingOn(settings, defaultSettings, "Chain Stud Dimension"));
            dimensionSettings.Add("Internal Room", IsSettingOn(settings, defaultSettings, "Internal Room"));
            dimensionSettings.Add("Lifting Point\\Obstruction Dimensions", IsSettingOn(settings, defaultSettings, "Lifting Point\\Obstruction Dimensions"));
            dimensionSettings.Add("First Cripple Location", IsSettingOn(settings, defaultSettings, "First Cripple Location"));
            dimensionSettings.Add("Opening Size Dimensions", IsSettingOn(settings, defaultSettings, "Opening Size Dimensions"));
            dimensionSettings.Add("Header Cripple Chain Dimensions", IsSettingOn(settings, defaultSettings, "Header Cripple Chain Dimensions"));
            dimensionSettings.Add("Sill Cripple Chain Dimensions", IsSettingOn(settings, defaultSettings, "Sill Cripple Chain Dimensions"));
        }

        /// <summary>
        /// Resolves one setting in order: caller value, then default, then false. For example,
        /// settings {"Blocking": true} with defaults {"Blocking": false} gives true. A name missing
        /// from settings but present in defaults as false gives false, and a name in neither gives
        /// false.
        /// </summary>
        bool IsSettingOn(Dictionary<string, object> settings, Dictionary<string, bool> defaultSettings, string settingString)
        {
            object value;
            bool result = false;

            // A null settings map is allowed and sends every name to the defaults. A key present
            // here wins even when the defaults hold a different value.
            if (settings != null && settings.TryGetValue(settingString, out value))
            {
                // The stored object must be a boxed bool; any other type makes this unboxing cast
                // throw InvalidCastException.
                result = (bool)value;
            }
            else
            {
                // defaultSettings is only touched when the caller's map lacks the name, and at
                // that point it must not be null.
                if (defaultSettings.ContainsKey(settingString))
                    result = defaultSettings[settingString];
            }
            return result;
        }
        
        /// <summary>
        /// The order of checks matters: a dimension that is not auto-managed returns
        /// ShowUserInputDimensions before the label check runs. A user-placed bar annotation is
        /// therefore shown with labels off, as long as user input dimensions are on.
        /// </summary>
        public bool IsDimensionShown(IDimension dim)
        {
            // Return false early if one of these conditions are met
            if (!dim.AutoManage)
            {
                return ShowUserInputDimensions;     // User placed dimension
            }
            else if (dim.IsBarAnnotation && !ShowDimensionLabels)
            {
                return false;                                      // Dim bar is a label, dim labels are off
            }

            // Auto-managed dimensions that pass the label check are decided by purpose alone, with
            // unmapped purposes hidden.
            return IsDimensionShown(dim.Purpose);
        }

        public bool IsDimensionShown(DimensionPurpose dimPurpose)
        {
            // Purposes with no table entry fall back to false here, so they are hidden.
            return IsDimensionShown(dimPurpose, false);
        }
        public bool IsDimensionShown(DimensionPurpose dimPurpose, bool defaultVal)
        {
            // Several purposes share one key: ChainOpeningsDimension and OpeningSize both read
            // "Opening Size Dimensions". The plain and middle wall height variants read the same
            // height setting, and the three stud-to-stud purposes all read "First Cripple
            // Location".
            switch (dimPurpose)
            {
                case DimensionPurpose.ChainOpeningsDimension:                       return dimensionSettings["Opening Size Dimensions"];
                case DimensionPurpose.CommonBlockingHeight:                         return dimensionSettings["Blocking"];
                case DimensionPurpose.CommonHeadersChainBottom:                     return dimensionSettings["Header Height "];
                case DimensionPurpose.HeaderExtension:                              return dimensionSettings["Header Extension"];
                case DimensionPurpose.OpeningDropOffHeight:                         return dimensionSettings["Opening Drop Off Height"];
                case DimensionPurpose.OpeningSillHeight:                            return dimensionSettings["Window Sill Height"];
                case DimensionPurpose.MajorComponentSize:                           return dimensionSettings["Major Components "];
                case DimensionPurpose.OpeningDimensionChain:                        return dimensionSettings["Opening Chain Dimension"];
                case DimensionPurpose.OverallLength:                                return dimensionSettings["Overall Length"];
                case DimensionPurpose.WallHeight:
                case DimensionPurpose.WallHeightMiddle:                             return dimensionSettings["Overall Wall Height"];
                case DimensionPurpose.WallHeightLeft:
                case DimensionPurpose.WallHeightLeftMiddle:                         return dimensionSettings["Left Wall Height"];
                case DimensionPurpose.WallHeightRight:
                case DimensionPurpose.WallHeightRightMiddle:                        return dimensionSettings["Right Wall Height"];
                case DimensionPurpose.OpeningHeight:                                return dimensionSettings["Rough Opening Height"];
                case DimensionPurpose.OpeningWidth:                                 return dimensionSettings["Rough Opening Width"];
                // Sheathing sizes need both the named setting and ShowSheathingMembers. For
                // example, the setting on with sheathing members hidden gives false, because the
                // members these dimensions refer to are not drawn.
                case DimensionPurpose.SheathingSize:                                return dimensionSettings["Sheathing Dimensions"] && ShowSheathingMembers;
                case DimensionPurpose.Bracing:                                      return dimensionSettings["Bracing "] && ShowSheathingMembers;
                case DimensionPurpose.SideOpeningDimension:                         return dimensionSettings["Square Dimension"];
                case DimensionPurpose.StrapWasherNailToEnd:                         return dimensionSettings["VTP Offsets"];
                case DimensionPurpose.WallRooms:                                    return dimensionSettings["Internal Room"];
                case DimensionPurpose.WallStudsChain:                               return dimensionSettings["Chain Stud Dimension"];
                case DimensionPurpose.SiteHardware:                                 return dimensionSettings["Lifting Point\\Obstruction Dimensions"];
                case DimensionPurpose.StudToStudTransition:
                case DimensionPurpose.StudToStudSameMaterial:
                case DimensionPurpose.StudToStudDifferentMaterial:                  return dimensionSettings["First Cripple Location"];
                case DimensionPurpose.OpeningSize:                                  return dimensionSettings["Opening Size Dimensions"];
                case DimensionPurpose.HeaderCrippleChain:                           return dimensionSettings["Header Cripple Chain Dimensions"];
                case DimensionPurpose.SillCrippleChain:                             return dimensionSettings["Sill Cripple Chain Dimensions"];
                // Any purpose not listed, such as InchesOnlyDimension, returns the caller's
                // fallback.
                default:
                    return defaultVal;
            };
        }

        // Sets the drawing primitives that are basically dimension text to use inches instead of feet
        public void SetDimensionTextUnitUsage(DimensionPurpose dimensionPurpose, PrimitiveBuffer buffer)
        {
            // Only InchesOnlyDimension selects inches; every other purpose leaves text in the
            // system unit setting.
            TextString.OutputUnits outputUnitType;
            if (dimensionPurpose == DimensionPurpose.InchesOnlyDimension)
                outputUnitType = TextString.OutputUnits.Inches;
            else
                outputUnitType = TextString.OutputUnits.system;

            // Every TextString the buffer returns gets the same unit type, replacing any value set
            // earlier, so the buffer should hold only the text for this one dimension.
            foreach (Primitive prim in buffer.GetAllPrimitivesOfType(typeof(TextString), true))
            {
                ((TextString)prim).UnitsType = outputUnitType;
            }

        }
    }
}
