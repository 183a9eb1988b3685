using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using LormeNix.Structure.Reporting.DataSets;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Panel.Elevation;

using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;

namespace LormeNix.Structure.Reporting.Panel.HeaderJack
{
    // The report rows' namespace, which the drawing names as DataSet.
    using DataSet = LormeNix.Structure.Reporting.DataSets.DataSet;
    /// <summary>
    /// Shows WallLayoutComponent.
    /// </summary>
    public class ShowComponent : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
        /// <summary>
        /// CTOR.
        /// </summary>
        public ShowComponent() : base()
        {
            // The DataRow property is bound to the current row's ThisRow field, and
            // CreateDrawingVisual reads it as a ComponentRow.
            Properties.Add("DataRow", new BaseCRI.Property("=Fields!ThisRow.Value"));
            CreateSettingDefinitions();
        }

        #region Private Fields - SI

        /// <summary>
        /// This is set up to easily pull units from SI.
        /// </summary>
        static Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
        /// <summary>
        /// Sets vertical gap between the elevation view and the BPV using SI units.
        /// </summary>
        static float BottomPlateViewGap
        {
            get
            {
                // The twelve-inch tolerance is converted to report units on every read.
                return ConvertUtils.ConvertDistanceToReportInternal(ShowComponent.units, Daldaren.Shared.Units.TolTwelveInchToInternal);
            }
        }
        #endregion
        #region ICriSettingsManager Members
        /// <summary>
        ///  Pulls in settings from UX.
        /// </summary>
        /// <param name="newSettings"></param>
        void ICriSettingsManager.ApplySettings(Dictionary<string, object> newSettings)
        {
            // The dictionary is stored by reference and not merged. Keys missing from it are left
            // to the drawing settings, which also receive DefaultSettings.
            settings = newSettings;
        }
        /// <summary>
        /// Brief info on CRI for UX.
        /// </summary>
        /// <returns></returns>
        string ICriSettingsManager.GetCriDescription()
        {
            return "Customize the elevation graphic.";
        }
        /// <summary>
        /// List of Settings for the UX to display
        /// </summary>
        /// <returns></returns>
        List<CriSettingDefinition> ICriSettingsManager.GetSettingDefinitions()
        {
            return settingDefns;
        }
        /// <summary>
        /// Create/Populate list of setting definitions for the Panel CRIs.
        /// </summary>
        void CreateSettingDefinitions()
        {
            this.settingDefns = new List<CriSettingDefinition>();
            var category = "Component Graphic Options";
            //Elevation View
            settingDefns.Add(new CriSettingDefinition(category, "First Cripple Location", "If checked on, the First Cripple Location Autodimension will be displayed on the Component Graphic.", SettingValueType.Boolean, null, DefaultSettings["First Cripple Location"].ToString()));
            // The key "Header Height " ends with a space. It must match the DefaultSettings key
            // exactly, or the indexer will throw when the item is built.
            settingDefns.Add(new CriSettingDefinition(category, "Header Height ", "If checked on, Header Height Autodimensions will be displayed on the Component Graphic.", SettingValueType.Boolean, null, DefaultSettings["Header Height "].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Header Extension", "If checked on, Header Extension Autodimensions will be displayed on the Component Graphic.", SettingValueType.Boolean, null, DefaultSettings["Header Extension"].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Opening Drop Off Height", "If checked on, Opening Drop Off Height Autodimensions will be displayed on the Elevation Graphic.", SettingValueType.Boolean, null, DefaultSettings["Opening Drop Off Height"].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Window Sill Height", "If checked on, Window Sill Height Height Autodimensions will be displayed on the Elevation Graphic.", SettingValueType.Boolean, null, DefaultSettings["Window Sill Height"].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Rough Opening Height", "If checked on, the Rough Opening Height Autodimension will be displayed on the Comopnent Graphic.", SettingValueType.Boolean, null, DefaultSettings["Rough Opening Height"].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Rough Opening Width", "If checked on, the Rough Opening Width Autodimension will be displayed on the Comopnent Graphic.", SettingValueType.Boolean, null, DefaultSettings["Rough Opening Width"].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Header Cripple Chain Dimensions", "If checked on, Header Cripple Chain autodimensions will be displayed on the Elevation Graphic.", SettingValueType.Boolean, null, DefaultSettings["Header Cripple Chain Dimensions"].ToString()));
            settingDefns.Add(new CriSettingDefinition(category, "Sill Cripple Chain Dimensions", "If checked on, Sill Cripple Chain autodimensions will be displayed on the Elevation Graphic.", SettingValueType.Boolean, null, DefaultSettings["Sill Cripple Chain Dimensions"].ToString()));
            
        }
        Dictionary<string, object> settings;
        List<CriSettingDefinition> settingDefns;
        /// <summary>
        /// Default settings used when user hasnt specified settings
        /// </summary>
        Dictionary<string, bool> defaultSettings;
        /// <summary>
        /// Default settings used when user hasnt specified settings
        /// </summary>
        Dictionary<string, bool> DefaultSettings
        {
            get
            {
                // The defaults are built on first use and then cached on this instance. The
                // constructor's call to CreateSettingDefinitions is the first thing to fill it.
                if (this.defaultSettings == null)
                {
                    this.defaultSettings = new Dictionary<string, bool>();
                    //Elevation
                    this.defaultSettings.Add("First Cripple Location", true);
                    this.defaultSettings.Add("Header Height ", true);
                    this.defaultSettings.Add("Header Extension", false);
                    this.defaultSettings.Add("Opening Drop Off Height", false);
                    this.defaultSettings.Add("Window Sill Height", false);
                    this.defaultSettings.Add("Rough Opening Height", true);
                    this.defaultSettings.Add("Rough Opening Width", true);
                    this.defaultSettings.Add("Header Cripple Chain Dimensions", false);
                    this.defaultSettings.Add("Sill Cripple Chain Dimensions", false);
                }
                return this.defaultSettings;
            }
        }


        #endregion
        /// <summary>
        ///  ElevationViewSettings to pass into the ShowElv Graphic
        /// </summary>
        ElevationViewDrawingSettings ElvSettings
        {
            get
            {
                // This property builds a new settings object on every read, so it picks up the
                // latest settings applied.
                return new ElevationViewDrawingSettings(//first 3, booleans used to block out other graphic pieces, not needed here
                                                        false, false, false,
                                                        //drawShowExploded, boolean not used in the Component Graphic
                                                        false,
                                                        //drawghost is a boolean not needed here
                                                        false,
                                                        //drawWall is always true here.
                                                        true,
                                                        this.settings, this.DefaultSettings);
            }
        }

        /// <summary>
        /// BottomPlateViewSettings
        /// </summary>
        BottomPlateViewDrawingSettings BpvSettings
        {
            get
            {
                return new BottomPlateViewDrawingSettings(//Draw the Floor Beams Top Caps
                                                            false,
                                                            //Draw the Floor Beams
                                                            true,
                                                            //draw Top Plate
                                                            true,
                                                            //Plate Style
                                                            false,//not needed here
                                                            //Billed Material
                                                            false,//not needed here
                                                            //PrintPlateMarkPlate
                                                            false,//not needed here
                                                            //DrawPlateLevels
                                                            false,//not needed here
                                                            //Draw Area Text
                                                            false,//not needed here
                                                            //Draw Header Tops
                                                            false,//not needed here
                                                            //Draw Cripples
                                                            false,//not needed here
                                                            //Draw BTMater Dimensions
                                                            false,//not needed here
                                                            //Draw Cut Dimensions
                                                            false,//not needed here
                                                            //Draw Ghost
                                                            false,//not needed here
                                                            false//not needed here
                                                            );
            }
        }
        /// <summary>
        /// Required for OF ICriSettings per instance
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        protected override object CreateDesignerProperties(
            IDictionary<string, BaseCRI.Property> properties)
        {
            return new DesignerProperties(properties);
        }


        /// <summary>
        /// Creates the DrawingVisual for this CRI, from a static image.
        /// </summary>
        /// <param name="isDesignTime">true if creating design-time visual; false otherwise</param>
        /// <returns>the new DrawingVisual object</returns>
        protected override DrawingVisual CreateDrawingVisual(int width, int height,
                                                               double horizontalResolution, double verticalResolution,
                                                               bool isDesignTime)
        {
            // CRI is not intended to draw anything at design time.
            if (isDesignTime)
            {
                // Nothing is drawn at design time, so the data row is never touched there.
                return new DrawingVisual();
            }

            this.drawingHelper = null;
            try
            {
                DataSet.ComponentRow row = Properties["DataRow"].ActualValue as DataSet.ComponentRow;
                //Rows on this CC Group
                List<IElevationViewDataRow> groupComponents = new List<IElevationViewDataRow>();
                //Iterate over the Data Row. 
                foreach (DataSet.ComponentRow curRow in row.ThisRow.Table.DataRows)
                {
                    //When the Component Consolidation ID of the target row, matches the current rows Component Consolidation ID add the current row to the list.
                    if (curRow.ComponentConsolidationID == row.ComponentConsolidationID)
                        groupComponents.Add(curRow);
                }
                IElevationViewDataRow[] components = groupComponents.ToArray();



                // Sizing and drawing use the first row's wall and portal for the whole group. Rows
                // come from the same table, and the row bound to this item has its own
                // consolidation ID, so the list is never empty when that row is in its table. If
                // the bound value is not a ComponentRow, the resulting exception is swallowed
                // below and an empty drawing is returned.
                Daldaren.Entity.IWoodWall wall = components[0].WallObj as Daldaren.Entity.IWoodWall;
                Daldaren.ServiceInterfaces.IJobPortalEx jPortal = components[0].Portal as Daldaren.ServiceInterfaces.IJobPortalEx;
                
                ShowBottomPlateViewHelper bpvHelper = new ShowBottomPlateViewHelper(wall, this.BpvSettings, this.reportUnits);

                //Configure ELV for first row only.
                ShowElevationViewHelper elvHelper = new ShowElevationViewHelper(jPortal, wall, ElvSettings, this.reportUnits);

                // This must run before ClearDrawing and the two Draw calls. It replaces the
                // drawingHelper field, so DC and the Draw calls below all use the helper sized for
                // this call's region and resolution.
                InitializeDrawingHelper(bpvHelper, elvHelper, components, width, height, horizontalResolution, verticalResolution);

                DrawingHelper.ClearDrawing();

                // Line up the ELV with the BPV, which follows.     
                float xCenterElv = elvHelper.DrawElevation(DrawingHelper, components);

                // The plate view is offset by the elevation's returned x centre minus the gap, so
                // the plate view is placed one gap away from the elevation. DetermineLogicalRegion
                // sizes its rectangle from the x floor it gets back, so both regions have to agree
                // on this layout.
                bpvHelper.DrawBottomPlateView(DrawingHelper, components, xCenterElv - BottomPlateViewGap);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The context is closed on success and on failure, so the visual returned below is
                // always usable. If setup fails before InitializeDrawingHelper runs, this closes
                // the placeholder helper's context instead.
                DC.Close();
            }

            return DrawingHelper.Visual;
        }
        /// <summary>
        /// Drawing Helper for the Client View Scaling
        /// </summary>
        CRIDrawingHelper DrawingHelper
        {
            get
            {
                if (this.drawingHelper == null)
                    this.drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0, 0, 0, 0);
                return this.drawingHelper;
            }
        }
        /// <summary>
        /// Drawing Context
        /// </summary>
        DrawingContext DC
        {
            get
            {
                return this.DrawingHelper.DC;
            }
        }


        /// <summary>
        /// Initialize a <see cref="CRIDrawingHelper"/>.
        /// </summary>
        ///<remarks>
        /// Uses the same style for all of the graphics.
        ///  gap between top/left of logical region and top/left of plate view.
        ///  Uses ELV first row (static)
        /// </remarks>
        /// <param name="width">The width of the region to draw, expressed in pixels.</param>
        /// <param name="height">The height of the region to draw, expressed in pixels.</param>
        /// <param name="horizontalResolution">The horizontal resolution (DPI) of the referenced device.</param>
        /// <param name="verticalResolution">The vertical resolution (DPI) of the referenced device.</param>
        void InitializeDrawingHelper(ShowBottomPlateViewHelper bpvHelper, ShowElevationViewHelper elvHelper, IElevationViewDataRow[] rows, int width, int height,
                                                                      double horizontalResolution, double verticalResolution)
        {
            // Create the visible region in convenient units.
            double visibleWidth = width*(96.0/horizontalResolution);
            // This turns device pixels into 96-per-inch units. For example, 300 pixels at 150 DPI
            // gives 300 × 96 / 150 = 192 units. A resolution of zero would give infinity here.
            double visibleHeight = height*(96.0/verticalResolution);
           
            Rect visibleRegion = new Rect(0, 0, visibleWidth, visibleHeight);

            // Figure out what the logical region must look like.
            Rect logicalRegion = DetermineLogicalRegion(bpvHelper, elvHelper, rows);

            // The two constants pad the logical region. From their names, -10 is subtracted and 20
            // is added, which likely allows a 10-unit margin on each side.
            drawingHelper = new CRIDrawingHelper(visibleRegion, logicalRegion,
                                                   0,
                                                   0,
                                                   SUBTRAHEND,
                                                   ADDITIVE);
        }
        /// <summary>
        /// Constants for DrawingHelpers to pad the graphics by.
        /// </summary>
        const double SUBTRAHEND = -10;
        /// <summary>
        /// Constants for DrawingHelpers to pad the graphics by.
        /// </summary>
        const double ADDITIVE = 20;


        /// <summary>
        /// Determine the logical region that needs to be present in order to render the ELV, and then the Bottom Plate View below it.
        /// </summary>
        /// <param name="bpvHelper"></param>
        /// <param name="elvHelper"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        Rect DetermineLogicalRegion(ShowBottomPlateViewHelper bpvHelper, ShowElevationViewHelper elvHelper, IElevationViewDataRow[] rows)
        {
            float xFloor;
            Rect elevationRect = elvHelper.DetermineLogicalRegion(rows, out xFloor);
            Rect bpvRect = bpvHelper.DetermineLogicalBottomPlateViewRegion(rows, xFloor);
            // The union covers both views, so neither is clipped when the two do not share a
            // bounding box.
            return Rect.Union(elevationRect, bpvRect);
        }
        #region CRi Settings
        /// <summary>
        /// Drawing Helper holder
        /// </summary>
        CRIDrawingHelper drawingHelper;
        /// <summary>
        /// Configures Unit Service
        /// </summary>
        /// <param name="criUnitsService"></param>
        void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            this.reportUnits = criUnitsService;
        }
        /// <summary>
        /// Report Units
        /// </summary>
        ICriUnitsService reportUnits;
        #endregion
        #region DesignerProperties (OF)
        internal class DesignerProperties
        {
            private IDictionary<string, BaseCRI.Property> properties;
            public DesignerProperties(IDictionary<string, BaseCRI.Property> properties)
            {
                this.properties = properties;
            }
            [Category("Custom Properties")]
            [Description("Gets or sets current row")]
            public String DataRow
            {
                get { return properties["DataRow"].CurrentDesignValue; }
                set { properties["DataRow"].CurrentDesignValue = value; }
            }
        }
        #endregion
    }
}
