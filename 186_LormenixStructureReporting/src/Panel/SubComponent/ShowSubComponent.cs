/*
 * Renders one wood-wall subcomponent as a report graphic: an elevation view, a bottom plate view,
 * or both, each switched by a Boolean setting. At run time the bound row is used to gather every
 * row in its table with the same CompUniqueNum, which are the per-member rows of one component.
 * The first of those rows supplies the wall and portal for ShowElevationViewHelper and
 * ShowBottomPlateViewHelper. The logical region covering the enabled views is computed first and
 * mapped onto the physical area through CRIDrawingHelper, and then the views are drawn in the same
 * order. Settings and the units service arrive through the ICriSettingsManager and
 * IUsesUnitsConversion interfaces, and a missing setting counts as on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.MaterialManagement;
using Daldaren.MaterialManagement.Interfaces;
using Daldaren.ModelInfo;
using Daldaren.ServiceInterfaces;
using Daldaren.Services;
using Daldaren.SimpleFramingModeler.Constants;
using Daldaren.Shared;
using Daldaren.Woodwall.CutList;
using Daldaren.Woodwall.SimpleFraming;
using Daldaren.Woodwall.Utilities;
using System.Windows;
using System.Windows.Media;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Structure.Reporting.Panel.Utils;
using System.Linq;
using System;
using LormeNix.Structure.Reporting.Panel.Elevation;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Structure.Reporting.Panel.SubComponent
{
    public class ShowSubComponent : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        /// <summary>
        /// Exposes DataRow to the report designer by reading and writing the design value of the
        /// "DataRow" entry, which the ShowSubComponent constructor adds; the dictionary passed in
        /// must hold that key or the indexer throws.
        /// </summary>
        internal class DesignerProperties
        {
            private IDictionary<string, Property> properties;

            public DesignerProperties(IDictionary<string, Property> properties)
            {
                this.properties = properties;
            }

            [Category("Custom Properties")]
            [Description("Gets or sets current row")]
            public string DataRow
            {
                get { return properties["DataRow"].CurrentDesignValue; }
                set { properties["DataRow"].CurrentDesignValue = value; }
            }
        }

        /// <summary>
        /// Backing field for DrawingHelper; it is cleared at the start of every run-time render and
        /// then replaced by InitializeDrawingHelper.
        /// </summary>
        private CRIDrawingHelper drawingHelper;

        /// <summary>
        /// The report units service.
        /// </summary>
        private ICriUnitsService reportUnits;

        //Settings
        /// <summary>
        /// Contains all settings definitions which are displayed in the settings dialog
        /// </summary>
        private List<CriSettingDefinition> settingDefns;
        /// <summary>
        /// Filled lazily by DefaultSettings; it only supplies the default text in the setting
        /// definitions, while IsSettingOn reads the applied settings.
        /// </summary>
        private Dictionary<String, bool> defaultSettings;

        /// <summary>
        /// Contains all of the settings and their values!
        /// </summary>
        private Dictionary<String, Object> settings;

        /// <summary>
        /// Helper property class containing drawing specific methods
        /// </summary>
        private CRIDrawingHelper DrawingHelper
        {
            get
            {
                // Lazy creation with empty regions means DC and Visual are never null, even when
                // rendering fails before InitializeDrawingHelper runs, so the finally block and
                // the return in CreateDrawingVisual always have a helper.
                if (drawingHelper == null)
                {
                    drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0, 0, 0, 0);
                }
                return drawingHelper;
            }
        }

        /// <summary>
        /// Exposes DrawingHelper's DC object
        /// </summary>
        private DrawingContext DC
        {
            get { return DrawingHelper.DC; }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public ShowSubComponent()
        {
            // This expression binds each instance to the current dataset row; CreateDrawingVisual
            // reads its evaluated value as a SubComponentRow.
            Properties.Add("DataRow", new Property("=Fields!ThisRow.Value"));
            CreateSettingDefinitions();
        }

        /// <summary>
        /// Static and shared by all instances; BottomPlateViewGap converts a constant from it into
        /// report-internal distance on every access.
        /// </summary>
        private static readonly Daldaren.Shared.Units units = UnitsFactory.DefaultInstance; // Wall's units instance

        /// <summary>
        /// Bottom plate view gap, so it doesn't overlap with the wall view. Empty space between two views.
        /// </summary>
        private static float BottomPlateViewGap => ConvertUtils.ConvertDistanceToReportInternal(units, Daldaren.Shared.Units.TolTwelveInchToInternal);
        #region setting

        private void CreateSettingDefinitions()
        {
            settingDefns = new List<CriSettingDefinition>();

            String header = "Component Graphic Options";

            // Default values come from DefaultSettings, so Boolean true becomes the text "True";
            // these setting names must match the keys IsSettingOn looks up.
            settingDefns.Add(new CriSettingDefinition(header,
                "Draw Elevation View",
                "Show the elevation view for each subcomponent in the report.",
                SettingValueType.Boolean,
                null,
                DefaultSettings["Draw Elevation View"].ToString(),
                null,
                null)
                );

            settingDefns.Add(new CriSettingDefinition(header,
                "Draw Subcomponent Bottom Plate View",
                "Show the bottom plate view for each subcomponent",
                SettingValueType.Boolean,
                null,
                DefaultSettings["Draw Subcomponent Bottom Plate View"].ToString(),
                null,
                null)
                );

        }

        private Dictionary<String, Boolean> DefaultSettings
        {
            get
            {
                if (defaultSettings == null)
                {
                    defaultSettings = new Dictionary<string, bool>();
                    defaultSettings.Add("Draw Elevation View", true);
                    defaultSettings.Add("Draw Subcomponent Bottom Plate View", true);

                }
                return defaultSettings;
            }
        }
        private bool IsSettingOn(string settingString)
        {
            // Defaults to true, so both views are drawn when ApplySettings was never called or the
            // dictionary lacks the key; a stored value must be a boxed bool for the cast below.
            bool value = true;
            object value2;
            if (settings != null && settings.TryGetValue(settingString, out value2))
            {
                value = (bool)value2;
            }
            return value;
        } 
        private bool ShowSubcomponentElevationView => IsSettingOn("Draw Elevation View");
        private bool ShowSubcomponentBottomPlateView => IsSettingOn("Draw Subcomponent Bottom Plate View");
        private ElevationViewDrawingSettings ElvSettings
        {
            // Builds a new settings object on every access, passing the current settings
            // dictionary and an empty second dictionary.
            get => new ElevationViewDrawingSettings(false, false, false, false, false, true, settings, new Dictionary<string, bool>());
        }
        private BottomPlateViewDrawingSettings BpvSettings
        {
            get =>
                       new BottomPlateViewDrawingSettings(false, true, true, false, false, false, false, false, false, false, false, false, false, false);
        }
        #endregion


        protected override object CreateDesignerProperties(IDictionary<string, Property> properties)
        {
            return new DesignerProperties(properties);
        }

        protected override DrawingVisual CreateDrawingVisual(int width, int height, double horizontalResolution, double verticalResolution, bool isDesignTime)
        {
            // At design time an empty visual is returned, so no data row is needed in the
            // designer.
            if (isDesignTime)
                return new DrawingVisual();

            // Drops the helper from any previous render, so a failure below falls back to a fresh
            // empty helper through the lazy property.
            drawingHelper = null;
            try
            {
                var dataRow = Properties["DataRow"].ActualValue as DataSets.DataSet.SubComponentRow;
                var rows = new List<DataSets.DataSet.SubComponentRow>();
                // Scans the whole table for every row of the current component; the current row
                // matches itself, so when it belongs to the table the array indexed below is not
                // empty.
                foreach (DataSets.DataSet.SubComponentRow row in dataRow.Table.DataRows)
                {
                    if (row.CompUniqueNum == dataRow.CompUniqueNum)
                    {
                        rows.Add(row);
                    }
                }
                IElevationViewDataRow[] dataRows = rows.Cast<IElevationViewDataRow>().ToArray();

                // SubComponentQuery fills all rows of one component from the same wall, so the
                // first row's wall and portal serve the whole set.
                IWoodWall wall = dataRows[0].WallObj as IWoodWall;
                IJobPortalEx portal = dataRows[0].Portal as IJobPortalEx;

                var bpvHelper = new ShowBottomPlateViewHelper(wall, BpvSettings, reportUnits);
                var elvHelper = new ShowElevationViewHelper(portal, wall, ElvSettings, reportUnits);
                // Drawing happens only when the regions are valid; otherwise the empty fallback
                // helper's visual is returned.
                if (InitializeDrawingHelper(bpvHelper, elvHelper, dataRows, width, height, horizontalResolution, verticalResolution))
                {
                    DrawingHelper.ClearDrawing();

                    // When the elevation is hidden, wallEnd and vdisp both stay 0, so the plate
                    // view gets offset 0; otherwise, if DrawElevation returns 100 and the gap is
                    // g, the plate view receives 100 − g.
                    var wallEnd = 0f;
                    var vdisp = 0f;
                    if (ShowSubcomponentElevationView)
                    {
                        wallEnd = elvHelper.DrawElevation(DrawingHelper, dataRows);
                        vdisp = BottomPlateViewGap;
                    }
                    if (ShowSubcomponentBottomPlateView)
                    {
                       
                        bpvHelper.DrawBottomPlateView(DrawingHelper, dataRows, wallEnd - vdisp);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                // Closes the context whether drawing succeeded, failed or was skipped; after the
                // reset above this is either the initialized helper's context or a lazily created
                // empty one.
                DC.Close();
            }

            return DrawingHelper.Visual;
        }

        /// <summary>
        /// Initializes the drawing helper with the logic region necessary for plugging into CRIDrawingHelper.
        /// </summary>
        /// <returns>True if the logical region is valid and the drawing helper is initialized.</returns>
        private bool InitializeDrawingHelper(ShowBottomPlateViewHelper bpvHelper, ShowElevationViewHelper elvHelper, IElevationViewDataRow[] rows, int width, int height, double horizontalResolution, double verticalResolution)
        {
            // Calculate physical region.
            double scaleX = width * (96.0 / horizontalResolution);
            // Converts pixels to 96-per-inch units; for example, a width of 300 pixels at 192 dpi
            // gives 150.
            double scaleY = height * (96.0 / verticalResolution);
            Rect physRegion = new Rect(0, 0, scaleX, scaleY);

            Rect logRegion = DetermineLogicalRegion(bpvHelper, elvHelper, rows);

            // Only the X and Y of both regions are checked for NaN; any NaN makes the method
            // return false with an empty helper.
            if (!float.IsNaN((float)physRegion.X) && !float.IsNaN((float)physRegion.Y) && !float.IsNaN((float)logRegion.X) && !float.IsNaN((float)logRegion.Y))
            {
                var xPad = 0.0;
                var yPad = 0.0;
                // The -10 and 20 padding applies only when both views are drawn together; a single
                // view gets no padding.
                if (ShowSubcomponentElevationView && ShowSubcomponentBottomPlateView)
                {
                    xPad = -10;
                    yPad = 20;
                }
                drawingHelper = new CRIDrawingHelper(physRegion, logRegion, 0, 0, xPad, yPad);
                return true;
            }
            else
            {
                drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0, 0, 0, 0);
                return false;
            }
        }

        /// <summary>
        /// The elevation helper also reports wallEnd, which positions the plate view, so the
        /// elevation is handled first; with only the plate view on, wallEnd stays 0, and with
        /// neither on, the zero-size default Rect is returned.
        /// </summary>
        private Rect DetermineLogicalRegion(ShowBottomPlateViewHelper bpvHelper, ShowElevationViewHelper elvHelper, IElevationViewDataRow[] rows)
        {
           
            var elvRegion = new Rect();
            var bpvRegion = new Rect();
            var logRegion = new Rect();
            var wallEnd = 0.0F;
            if (ShowSubcomponentElevationView)
            {
                elvRegion = logRegion = elvHelper.DetermineLogicalRegion(rows, out wallEnd);
            }
            if (ShowSubcomponentBottomPlateView)
            {
               
                bpvRegion = logRegion = bpvHelper.DetermineLogicalBottomPlateViewRegion(rows, wallEnd);
            }
            if (ShowSubcomponentElevationView && ShowSubcomponentBottomPlateView)
            {
                // The union is the smallest rectangle containing both view regions.
                logRegion = Rect.Union(elvRegion, bpvRegion);
            }
            return logRegion;
        }

        /// <summary>
        /// Replaces the whole dictionary reference; IsSettingOn and ElvSettings read the new values
        /// on the next render.
        /// </summary>
        void ICriSettingsManager.ApplySettings(Dictionary<string, object> newSettings) => this.settings = newSettings;
        string ICriSettingsManager.GetCriDescription()
        {
            // This string will show up as the text to the left of [EDIT] on parameters pane.
            return "Customize the elevation graphic.";
        }
        /// <summary>
        /// Returns the list built once in the constructor.
        /// </summary>
        List<CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions() => settingDefns;

        /// <summary>
        /// Stores the service that is passed to both view helpers; until this is called they
        /// receive null.
        /// </summary>
        void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            this.reportUnits = criUnitsService;
        }
    }
}
