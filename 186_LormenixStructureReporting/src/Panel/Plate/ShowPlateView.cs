/*
 * Draws a wall's bottom plate view as a report item. The constructor binds the DataRow property to
 * the current row and builds a list of on/off setting definitions. The host hands in settings
 * through ICriSettingsManager.ApplySettings and a units service through AcquireCriUnitsService. At
 * render time, CreateDrawingVisual gathers every row that shares the current row's PanelUniqueID.
 * It then builds a ShowBottomPlateViewHelper from the first row's wall and a snapshot of the
 * settings, and sizes a CRIDrawingHelper so the plate's logical region fills the layout box.
 * IsSettingOn reads the dictionary that only ApplySettings assigns, so settings are expected to be
 * applied before rendering.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren.Entity;

namespace LormeNix.Structure.Reporting.Panel.Plate
{
    public class ShowPlateView : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        // currently only applicable for wood wall since it's the only case where
        // bottom plate views are shown...
        LormeNix.Structure.Reporting.Panel.Utils.CRIDrawingHelper drawingHelper;
        /// <summary>
        /// Designer-facing wrapper that shows DataRow in the property grid; reads and writes go
        /// through CurrentDesignValue of the CRI's own property dictionary.
        /// </summary>
        internal class DesignerProperties
        {
            private IDictionary<string, BaseCRI.Property> properties;

            public DesignerProperties(IDictionary<string, Property> properties)
            {
                // Keeps the same dictionary instance, so edits in the designer change the CRI's
                // Property objects directly.
                this.properties = properties;
            }

            [Category("Custom Properties")]
            [Description("Gets or sets current row")]
            public string DataRow { get { return properties["DataRow"].CurrentDesignValue; } set { properties["DataRow"].CurrentDesignValue = value; } }
        }


        public ShowPlateView()
        {
            // CreateDrawingVisual casts this property's ActualValue to IBottomPlateViewDataRow, so
            // the binding must yield such a row at run time.
            Properties.Add("DataRow", new Property("=Fields!ThisRow.Value"));
            // The setting names built here must match the strings that IsSettingOn looks up in the
            // Show properties below.
            CreateSettingDefinitions();
        }

        //instantiate lazily so that width and height are set
        private CRIDrawingHelper DrawingHelper
        {
            get
            {
                // Fallback with empty rectangles and zero offsets, so DC and Visual still exist
                // when rendering fails before InitializeDrawingHelper replaces this field.
                if (drawingHelper == null)
                {
                    drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0, 0, 0, 0);
                }
                return drawingHelper;
            }
        }

        /// <summary>
        /// CreateDrawingVisual closes this context in its finally block, whichever helper is
        /// current at that point.
        /// </summary>
        private DrawingContext DC { get { return DrawingHelper.DC; } }

        private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

        #region From CRIs with settings

        private ICriUnitsService reportUnits;

        /// <summary>
        ///   Sets up the user-selected settings on this CRI.
        /// </summary>
        /// <param name="newSettings">A dictionary that maps the setting names to new values</param>
        void ICriSettingsManager.ApplySettings(Dictionary<string, object> newSettings)
        {
            // Stores the caller's dictionary as given; keys are setting names from settingDefns
            // and values are read back as boxed bools.
            settings = newSettings;
        }

        string ICriSettingsManager.GetCriDescription()
        {
            return "Customize the bottom plate graphic.";
        }

        List<CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions()
        {
            return settingDefns;
        }

        private Dictionary<string, object> settings;
        private List<CriSettingDefinition> settingDefns;

        private void CreateSettingDefinitions()
        {
            settingDefns = new List<CriSettingDefinition>();

            string categoryForObjects = "Objects";
            string cripples, cripplesDesc, studIndicators, studIndicatorsDesc;
            // The names depend on the region at construction time, and ShowCripples and
            // ShowStudIndicators pick the same names with the same IsAsiaPacific test.
            GetCrippleSettingStrings(out cripples, out cripplesDesc, out studIndicators, out studIndicatorsDesc);
            // Every definition defaults to "True", which matches the true that IsSettingOn returns
            // for a missing key.
            settingDefns.Add(new CriSettingDefinition(categoryForObjects, cripples, cripplesDesc, SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(categoryForObjects, studIndicators, studIndicatorsDesc, SettingValueType.Boolean, null, "True"));

            string category = "Labels";
            settingDefns.Add(new CriSettingDefinition(category, "Opening Label", "Show opening labels in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Opening Size", "Show opening sizes in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Header Name", "Show header names in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Header Height", "Show header heights in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Bracing", "Show bracing labels in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Subcomponent Name", "Show subcomponent names in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Junction Label", "Show junction labels in bottom plate view.", SettingValueType.Boolean, null, "True"));

            category = "Dimensions";
            settingDefns.Add(new CriSettingDefinition(category, "Stud Locations", "Show stud locations in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Sheathing Hold and Extend Values", "Show sheathing hold and extend values in bottom plate view.", SettingValueType.Boolean, null, "True"));
            settingDefns.Add(new CriSettingDefinition(category, "Major Components", "Show major component dimensions in bottom plate view.", SettingValueType.Boolean, null, "True"));
        }

        #endregion

        #region settings

        /// <summary>
        /// Returns true when the key is absent and otherwise casts the stored value, which must be
        /// a bool. Example: with settings {"Bracing": false}, ShowBracingLabels is false and
        /// ShowJunctionLabels stays true.
        /// </summary>
        private bool IsSettingOn(string settingString)
        {
            object setting;
            bool showThis = true;
            if (settings.TryGetValue(settingString, out setting))
            {
                showThis = (bool)setting;
            }
            return showThis;
        }

        /// <summary>
        /// Shading has no user setting and is always on.
        /// </summary>
        private bool ShowShading { get { return true; } }
        /// <summary>
        /// Chooses the key with the same region test that GetCrippleSettingStrings used when naming
        /// the setting.
        /// </summary>
        private bool ShowCripples { get { return IsAsiaPacific ? IsSettingOn("Unders/Overs") : IsSettingOn("Cripples"); } }
        private bool ShowStudIndicators { get { return IsAsiaPacific ? IsSettingOn("Stud and Unders/Overs Type Indicators") : IsSettingOn("Stud and Cripple Type Indicators"); } }
        private bool ShowOpeningLabels { get { return IsSettingOn("Opening Label"); } }
        private bool ShowOpeningSizeLabels { get { return IsSettingOn("Opening Size"); } }
        private bool ShowHeaderLabels { get { return IsSettingOn("Header Name"); } }
        private bool ShowHeaderHeightLabels { get { return IsSettingOn("Header Height"); } }
        private bool ShowBracingLabels { get { return IsSettingOn("Bracing"); } }
        private bool ShowSubcomponentLabels { get { return IsSettingOn("Subcomponent Name"); } }
        private bool ShowJunctionLabels { get { return IsSettingOn("Junction Label"); } }
        private bool ShowMemberDimensions { get { return IsSettingOn("Stud Locations"); } }
        private bool ShowMajorComponentDimensions { get { return IsSettingOn("Major Components"); } }
        private bool ShowSheathingExtensions { get { return IsSettingOn("Sheathing Hold and Extend Values"); } }
        /// <summary>
        /// A new snapshot on each read, so a render picks up whatever settings were applied last;
        /// the final argument is fixed at false.
        /// </summary>
        private BottomPlateViewDrawingSettings BpvSettings
        {
            get
            {
                return new BottomPlateViewDrawingSettings(
                    ShowShading,
                    ShowCripples,
                    ShowStudIndicators,
                    ShowOpeningLabels,
                    ShowOpeningSizeLabels,
                    ShowHeaderLabels,
                    ShowHeaderHeightLabels,
                    ShowBracingLabels,
                    ShowSubcomponentLabels,
                    ShowJunctionLabels,
                    ShowMemberDimensions,
                    ShowMajorComponentDimensions,
                    ShowSheathingExtensions,
                    false
                    );
            }
        }

        /// <summary>
        /// Re-queried on every access rather than cached.
        /// </summary>
        private bool IsAsiaPacific { get { return Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific); } }
        #endregion

        protected override object CreateDesignerProperties(IDictionary<string, Property> properties)
        {
            return new DesignerProperties(properties);
        }

        /// <summary>
        /// Creates the DrawingVisual that represents this CRI
        /// </summary>
        /// <param name="width">Width of element in points (from report layout)</param>
        /// <param name="height">Height of element in points (from report layout)</param>
        /// <param name="horizontalResolution">resolution in dots per inch for the horizontal direction</param>
        /// <param name="verticalResolution">resolution in dots per inch for the vertical direction</param>
        /// <param name="isDesignTime">true only if generating an in-memory image for display in the Report Designer</param>
        /// <returns>DrawingVisual that draws this CRI</returns>
        protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
        {
            // The designer preview gets an empty visual and skips all data access.
            if (isDesignTime)
            {
                return new DrawingVisual();
            }
            // Drops the previous render's helper; if initialization below fails, the DrawingHelper
            // getter supplies the empty fallback.
            drawingHelper = null;
            try
            {
                IBottomPlateViewDataRow dataRow = Properties["DataRow"].ActualValue as IBottomPlateViewDataRow;
                // This CRI gets the list of data rows instead of just the one data row for the shape since the CRI is on
                // the shape.  Only one copy of the CRI should be drawn for the entire shape, so it will only draw
                // data from the first row in the list.  The underlying data has the shapeId denormalized. in every row
                // so that the CRI can get the data for the entire shape.
                List<IBottomPlateViewDataRow> dataRows = new List<IBottomPlateViewDataRow>();
                // Scans the whole table in table order; the current row matches its own
                // PanelUniqueID, so the list always contains at least that row.
                foreach (IBottomPlateViewDataRow row in dataRow.ThisRow.Table.DataRows)
                {
                    if (row.PanelUniqueID == dataRow.PanelUniqueID)
                    {
                        dataRows.Add(row);
                    }
                }
                IBottomPlateViewDataRow[] rows = dataRows.ToArray();

                // Uses the first matching row's wall; the as-cast yields null when WallObj is not
                // an IWoodWall.
                ShowBottomPlateViewHelper bpvHelper = new ShowBottomPlateViewHelper(rows[0].WallObj as IWoodWall, BpvSettings, reportUnits);
                
                // InitializeDrawingHelper needs to be called to calculate the correct scaling factor
                // for the bottom plate graphic
                InitializeDrawingHelper(bpvHelper, rows, width, height, horizontalResolution, verticalResolution);
                
                // Starts from a blank drawing on the freshly built helper.
                DrawingHelper.ClearDrawing();

                // Draws the rows onto the helper's context, starting at index 0 of the array.
                bpvHelper.DrawBottomPlateView(DrawingHelper, rows, 0);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Closing the DrawingContext commits what was drawn into the visual, so it must
                // happen before Visual is returned; it runs even after a caught exception.
                DC.Close();
            }

            // If an exception came before InitializeDrawingHelper, this is the fallback helper's
            // empty visual; otherwise it holds whatever was drawn before any failure.
            return DrawingHelper.Visual;
        }

        private void InitializeDrawingHelper(ShowBottomPlateViewHelper bpvHelper, IBottomPlateViewDataRow[] rows, int width, int height, double horizontalResolution, double verticalResolution)
        {
            //convert points to DIPs
            double visualWidth = width * (96.0 / horizontalResolution);
            // Scales each side by 96 over its resolution. Example: width 600 at 192 dpi gives 600
            // * 0.5 = 300; at 96 dpi the value is unchanged.
            double visualHeight = height * (96.0 / verticalResolution);

            Rect visualRegion = new Rect(0, 0, visualWidth, visualHeight);
            //the wall supplied by the data row is the best; the one in the bpv helper can sometimes be out of date...
            Rect logicalRegion = bpvHelper.DetermineLogicalBottomPlateViewRegion( rows, 0);
            // Replaces the field directly, so later DrawingHelper reads return this scaled helper
            // instead of creating the fallback.
            drawingHelper = new CRIDrawingHelper(visualRegion, logicalRegion, 0, 0, -10, 20);
        }

        /// <summary>
        /// Gives the region-specific name and description for the cripple and stud-indicator
        /// settings; the names double as the dictionary keys used at render time.
        /// </summary>
        private void GetCrippleSettingStrings(out string cripples, out string cripplesDesc, out string studIndicators, out string studIndicatorsDesc)
        {
            if (IsAsiaPacific)
            {
                cripples = "Unders/Overs";
                cripplesDesc = "Show unders/overs in bottom plate view.";
                studIndicators = "Stud and Unders/Overs Type Indicators";
                studIndicatorsDesc = "Show stud and unders/overs type indicators in bottom plate view.";
            }
            else
            {
                cripples = "Cripples";
                cripplesDesc = "Show cripples in bottom plate view.";
                studIndicators = "Stud and Cripple Type Indicators";
                studIndicatorsDesc = "Show stud and cripple type indicators in bottom plate view.";
            }
        }

        #region IUsesUnitsConversion
        void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            // Kept and passed into each new ShowBottomPlateViewHelper; it stays null if the host
            // never calls this.
            reportUnits = criUnitsService;
        }
        #endregion
    }
}
