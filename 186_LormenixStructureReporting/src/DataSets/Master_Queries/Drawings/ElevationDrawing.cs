using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Reporting.ReportEngine.UnitsConversion;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using OfsCommon.Utilities;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using Daldaren.ServiceInterfaces;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.Structure.Reporting.Drawing;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries.Drawings
{
    /// <summary>
    /// Report item that renders the elevation view of a single drawable, with display settings for
    /// shading, non-reportable entities, reporting context and the layers to show.
    /// </summary>
    class ElevationDrawing : BaseCRI
                                    , ICriSettingsManager
                                    , IUsesUnitsConversion
    {
        #region GeconstructState
        /// <summary>
        /// Wrapper exposed to the report designer so the "Drawable" property can be edited in the
        /// designer property grid.
        /// </summary>
        class DesignerProperties
        {
            private System.Collections.Generic.IDictionary<string, BaseCRI.Property> properties;

            public DesignerProperties(System.Collections.Generic.IDictionary<string, BaseCRI.Property> properties)
            {
                this.properties = properties;
            }

            //
            //Custom Properties
            //
            [System.ComponentModel.CategoryAttribute("Custom Properties")]
            [System.ComponentModel.DescriptionAttribute("Gets or sets current drawable")]
            public string Drawable
            {
                get { return this.properties["Drawable"].CurrentDesignValue; }
                set { this.properties["Drawable"].CurrentDesignValue = value; }
            }
        }

        #endregion // DesignerStuff

        /// <summary>
        /// Overrides supplied through ApplySettings, keyed by lower-cased name; null until
        /// ApplySettings is called, in which case every setting falls back to DefaultSettings.
        /// </summary>
        System.Collections.Generic.Dictionary<string, object> settings = null;
        System.Collections.Generic.List<CriSettingDefinition> settingDefns = null;
        System.Collections.Generic.Dictionary<string, object> defaultSettings = null;
        ICriUnitsService reportUnits;


        private bool ShowNonReportables
        {
            get
            {
                return IsSettingOn(ReportStrings.Text(ReportStrings.ID.SHOW_NON_REPORTABLE_ENTITIES_SETTING));
            }
        }

        private bool UseReportingContext
        {
            get
            {
                return IsSettingOn(ReportStrings.Text(ReportStrings.ID.HIDE_ENTITIES_NOT_IN_CONTEXT_SETTING));
            }
        }

        private bool ShowShading
        {
            get
            {
                return IsSettingOn(ReportStrings.Text(ReportStrings.ID.SHOW_SHADING_SETTING));
            }
        }

        /// <summary>
        /// Built lazily on first use. Keys are the localized setting names as returned by
        /// ReportStrings, not lower-cased, so lookups here must use the original name.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, object> DefaultSettings
        {
            get
            {
                if (defaultSettings == null)
                {
                    defaultSettings = new System.Collections.Generic.Dictionary<string, object>();
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.SHOW_SHADING_SETTING), (bool)true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.SHOW_NON_REPORTABLE_ENTITIES_SETTING), (bool)false);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.HIDE_ENTITIES_NOT_IN_CONTEXT_SETTING), (bool)true);
                    defaultSettings.Add(ReportStrings.Text(ReportStrings.ID.LAYERS_TO_USE), ReportStrings.Text(ReportStrings.ID.ALL));
                }

                return defaultSettings;
            }
        }

        /// <summary>
        /// Reads the layer setting as a comma-separated list, e.g. "Roof,,Walls" yields "Roof" and
        /// "Walls" because empty entries are dropped. A blank value yields the single ALL entry.
        /// Entries are not trimmed or lower-cased here; TurnOnLayersPerSettings does that.
        /// </summary>
        private System.Collections.Generic.IEnumerable<string> LayersToUse
        {
            get
            {
                string settingName = ReportStrings.Text(ReportStrings.ID.LAYERS_TO_USE);

                object defaultValue;
                DefaultSettings.TryGetValue(settingName, out defaultValue);
                string settingValue = string.Empty;
                object obj;
                // Override keys were lower-cased in ApplySettings, so the lookup must lower-case
                // too, while DefaultSettings is looked up with the name as given.
                if (!(settings == null) && settings.TryGetValue(settingName.ToLower(), out obj))
                {
                    settingValue = obj.ToString();
                }
                else
                {
                    settingValue = defaultValue.ToString();
                }

                if (!string.IsNullOrWhiteSpace(settingValue))
                {
                    string[] layers = settingValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string layer in layers)
                    {
                        yield return layer;
                    }
                }
                else
                {
                    yield return ReportStrings.Text(ReportStrings.ID.ALL);
                }
            }
        }

        public ElevationDrawing()
        {
            // The default expression binds the property to the dataset field "Drawable"; at run
            // time its ActualValue is expected to be an IDraw.
            this.Properties.Add("Drawable", new BaseCRI.Property("=Fields!Drawable.Value"));

            // Must run after the Drawable property is added; it also builds DefaultSettings, whose
            // values become the definitions' default strings.
            CreateSettingDefinitions();
        }

        protected override DrawingVisual CreateDrawingVisual(int width
                                                           , int height
                                                           , double horizontalResolution
                                                           , double verticalResolution
                                                           , bool isDesignTime)
        {
            DrawingVisual visual = new DrawingVisual();
            DrawingContext drawingContext = visual.RenderOpen();

            // At design time no job data is read; only a placeholder rectangle and label are
            // drawn.
            if (isDesignTime)
            {
                drawingContext.DrawRectangle(Brushes.CornflowerBlue, null, new Rect(0, 0, width, height));

                FormattedText text = new FormattedText("[Drawable - Design]"
                                           , System.Globalization.CultureInfo.CurrentCulture
                                           , System.Windows.FlowDirection.LeftToRight
                                           , new Typeface("Arial")
                                           , 14
                                           , Brushes.Black);
                drawingContext.DrawText(text, new Point(10, 10));
            }
            else
            {
                IDraw drawable = this.Properties["Drawable"].ActualValue as IDraw;
                IJobPortalEx portal;
                IJob job;
                string jobName;
                JobUtils.GetJobInfo(out portal, out job, out jobName);

                DrawingBufferContextFlags contextFlag = DrawingBufferContextFlags.ContextReportable;
                // With the hide-not-in-context setting off, the buffer is requested with no
                // context flag, so entities outside the reporting context are included.
                if (!UseReportingContext)
                    contextFlag = DrawingBufferContextFlags.None;

                DrawingBufferArgs args = new DrawingBufferArgs(contextFlag, DrawingBufferViewStateFlags.None);

                PrimitiveBuffer buffer = portal.GetEntityDrawingBuffer(drawable, ViewType.Elevation, args);

                PrimitiveRendererWPF renderer = new PrimitiveRendererWPF(width, height, reportUnits, 0, 0, false, 0, false);
                renderer.SetPrimitives(buffer);

                var prims = PrimitiveBuffer.FlattenPrimitives(buffer, false);

                // Every primitive mask is hidden first so that only the view's visibility mask,
                // switched on next, decides what is shown. Reversing these two steps would leave
                // everything visible.
                foreach (Primitive p in prims)
                    renderer.SetVisibility(p.Mask, false);

                Mask visibilityMask = GetVisibilityMask(portal, drawable);

                renderer.SetVisibility(visibilityMask, true);

                // Layers are all switched off here and then selectively switched back on by
                // TurnOnLayersPerSettings below; the order matters because the second call only
                // ever sets layers visible.
                TurnOffLayers(buffer, renderer, job.LayeringContainer);

                // Set Display settings based on options
                renderer.LineColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
                renderer.FixedLineColor = System.Drawing.Color.Black;
                if (ShowShading)
                {
                    renderer.FillColorMode = PrimitiveRendererWPF.ColorType.SystemSettings;
                }
                else
                {
                    // Only render the lines
                    renderer.FillColorMode = PrimitiveRendererWPF.ColorType.FixedColors;
                    // A transparent fixed fill leaves only outlines when shading is off.
                    renderer.FixedFillColor = System.Drawing.Color.Transparent;
                }

                TurnOnLayersPerSettings(renderer, job.LayeringContainer);

                if (ShowNonReportables)
                {
                    renderer.ShowNonReportables = true;
                }

                renderer.LayeringContainer = job.LayeringContainer;
                renderer.Render(drawingContext, ShowShading);

            }
            // The context must be closed before the visual is returned, or the drawing is not
            // committed to the visual.
            drawingContext.Close();

            return visual;
        }

        protected override object CreateDesignerProperties(IDictionary<string, BaseCRI.Property> properties)
        {
            return new DesignerProperties(properties);
        }

        #region [Implemented] ICustomReportItem members

        public string GetCriDescription()
        {
            return ReportStrings.Text(ReportStrings.ID.ELEVATION_CRI_DESCRIPTION);
        }

        #endregion // [Implemented] ICustomReportItem members

        #region [Implemented] ICriSettingsManager members

        public List<CriSettingDefinition> GetSettingDefinitions()
        {
            return settingDefns;
        }

        /// <summary>
        /// Provide a new set of settings that can be used to programatticaly override settings defaults.
        /// Note that we don't take much in the way of error checking here and simply use or default the supplied setting;
        /// no internal validation.
        /// </summary>
        /// <param name="newSettings"></param>
        public void ApplySettings(System.Collections.Generic.Dictionary<string, object> newSettings)
        {
            settings = new System.Collections.Generic.Dictionary<string, object>();

            foreach (KeyValuePair<string, object> kvp in newSettings)
            {
                settings.Add(kvp.Key.ToLower(), kvp.Value);
            }

        }


        #endregion // [Implemented] ICriSettingsManager members

        #region helper methods

        /// <summary>
        /// Prefers the mask of a subscribed elevation view showing this exact drawable, matched by
        /// reference. Otherwise it ORs together the masks of all elevation runtime drawing data.
        /// </summary>
        private Daldaren.Shared.Mask GetVisibilityMask(Daldaren.ServiceInterfaces.IJobPortalEx portal, Daldaren.ServiceInterfaces.IDraw drawable)
        {
            Daldaren.Shared.Mask visMask = Daldaren.Shared.Mask.Zero;
            bool foundMask = false;
            foreach (IViewRouterEx router in portal.SubscribedViews)
            {
                if (router.ViewType == ViewType.Elevation
                    && object.ReferenceEquals(router.ViewedEntity, drawable))
                {
                    visMask = router.VisibiltyMask;
                    foundMask = true;
                    break;
                }
            }

            if (!foundMask)
            {
                // AnalysisModel path / Simulation managers, the element drawing data for this drawable isn't included.
                // We'll attempt to get the visibilityMask from the switchsRuntimeDrawingData.

                Daldaren.Shared.VisibilitySwitchesCollection switchData = Daldaren.Shared.RuntimeDrawingDataManager.SwitchRuntimeDrawingData;
                RuntimeDrawingData[] LookupData = null;

                // We can get the elevation visibility data from the current view
                if (portal.CurrentView == null || portal.CurrentView.ViewType != ViewType.Elevation)
                {
                    LookupData = switchData.Lookup(ViewType.Elevation); // The elevation view data
                }
                else
                {
                    LookupData = portal.CurrentView.GetLookupData(switchData, ViewType.Elevation);
                }


                // The masks are combined with OR, so the result shows anything visible in any of
                // the looked-up entries. An empty lookup leaves Mask.Zero.
                foreach (Daldaren.Shared.RuntimeDrawingData rd in LookupData)
                {
                    visMask = visMask | rd.Mask;
                }

            }

            return visMask;
        }

        /// <summary>
        /// Helper function to determine whether or not a particular custom setting is true or false
        /// 
        /// Note that we could make this (and other methods like it) take advantage of a smarter default system that attempted to find
        /// a default value from a common location for all default value stored based on the enumerations used by Daldaren for its settings,
        /// but this would require moving the reporting library to match the daldaren enumerations as a source, which would add to the complexity of many
        /// dependencies across the daldaren system.
        /// </summary>
        /// <param name="settingString"></param>
        /// <returns></returns>
        private bool IsSettingOn(string settingString)
        {
            object defaultValue;
            DefaultSettings.TryGetValue(settingString, out defaultValue);
            object obj;
            if (!(settings == null) && settings.TryGetValue(settingString.ToLower(), out obj))
            {
                defaultValue = (bool)obj;
            }

            // Assumes both the override and the default are bools; an unknown setting name leaves
            // defaultValue null and the unboxing throws.
            return (bool)defaultValue;
        }

        private void CreateSettingDefinitions()
        {
            settingDefns = new System.Collections.Generic.List<CriSettingDefinition>();

            string settingGroup = ReportStrings.Text(ReportStrings.ID.CRI_SETTING_DISPLAY_OPTIONS);
            // Show shading option
            settingDefns.Add(new CriSettingDefinition(settingGroup,
                ReportStrings.Text(ReportStrings.ID.SHOW_SHADING_SETTING),
                ReportStrings.Text(ReportStrings.ID.SHOW_SHADING_SETTING_DESCRIPTION),
                SettingValueType.Boolean,
                null,
                this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.SHOW_SHADING_SETTING)].ToString()));
            // Show non-reportable option
            settingDefns.Add(new CriSettingDefinition(settingGroup,
                ReportStrings.Text(ReportStrings.ID.SHOW_NON_REPORTABLE_ENTITIES_SETTING),
                ReportStrings.Text(ReportStrings.ID.SHOW_NON_REPORTABLE_ENTITIES_SETTING_DESCRIPTION),
                SettingValueType.Boolean,
                null,
                this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.SHOW_NON_REPORTABLE_ENTITIES_SETTING)].ToString()));
            // Hide Entities not in context
            settingDefns.Add(new CriSettingDefinition(settingGroup,
                ReportStrings.Text(ReportStrings.ID.HIDE_ENTITIES_NOT_IN_CONTEXT_SETTING),
                ReportStrings.Text(ReportStrings.ID.HIDE_ENTITIES_NOT_IN_CONTEXT_SETTING_DESCRIPTION),
                SettingValueType.Boolean,
                null,
                this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.HIDE_ENTITIES_NOT_IN_CONTEXT_SETTING)].ToString()));
            // Layers to use option
            settingDefns.Add(new CriSettingDefinition(settingGroup,
                ReportStrings.Text(ReportStrings.ID.LAYERS_TO_USE),
                ReportStrings.Text(ReportStrings.ID.LAYERS_TO_USE_DESCRIPTION),
                SettingValueType.String,
                null,
                this.DefaultSettings[ReportStrings.Text(ReportStrings.ID.LAYERS_TO_USE)].ToString(),
                ValidateLayerSetting,
                ReportStrings.Text(ReportStrings.ID.LAYERS_SETTING_PLACEHOLDER)));
        }

        /// <summary>
        /// Rejects null, empty or whitespace-only input. Any other text, including names matching
        /// no layer, is accepted.
        /// </summary>
        public bool ValidateLayerSetting(string potential)
        {
            if (string.IsNullOrWhiteSpace(potential))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Entries are compared lower-cased and trimmed. A single ALL entry shows every layer and a
        /// single NONE entry leaves them all off. Otherwise a layer is shown when its name contains
        /// any entry as a substring, so "wall" matches "Exterior Walls".
        /// </summary>
        private void TurnOnLayersPerSettings(PrimitiveRendererWPF renderer, ILayeringContainer defaultContainer)
        {

            Guid coreLayerId = defaultContainer.CoreLayer.ID;
            List<string> layerList = new List<string>();
            foreach (string layer in LayersToUse)
            {
                layerList.Add(layer.ToLower().Trim());
            }
            bool showAll = false;
            if (layerList.Count == 1)
            {
                if (layerList[0] == ReportStrings.Text(ReportStrings.ID.ALL).ToLower())
                {
                    showAll = true;
                }
                else if (layerList[0] == ReportStrings.Text(ReportStrings.ID.NONE).ToLower())
                {
                    return;
                }
            }


            foreach (var layer in defaultContainer.Entities.Filter<ILayeringEntity>(false))
            {
                // The core layer is skipped because TurnOffLayers already keeps it visible.
                if (layer.ID == coreLayerId)
                {
                    continue;
                }

                foreach (var l in layerList)
                {
                    if (showAll || layer.LayerName.ToLower().Contains(l))
                    {
                        renderer.SetLayerVisibility(layer.ID, true);
                        break;
                    }
                }
            }

        }
        // Since we're displaying just a single drawable, we want turn off all the layers used by other drawables
        private void TurnOffLayers(PrimitiveBuffer buffer, PrimitiveRendererWPF renderer, ILayeringContainer defaultContainer)
        {
            // The core layer always stays visible; every other layer found in the buffer is
            // hidden.
            Guid coreLayerId = defaultContainer.CoreLayer.ID;
            // We can't just turn off the visibility on layers we know about, some things, like cads, will put their layerID as a group on their cad primitive
            // with the underlying values being the layering values.
            // Therefore, to get a full list of the layers we want to remove from our renderer, we have to enumerate through the display code to pull them out.

            renderer.SetLayerVisibility(coreLayerId, true);

            foreach (var layerID in GetAllValidLayers(buffer, defaultContainer).Distinct())
            {
                if (layerID != coreLayerId)
                {
                    renderer.SetLayerVisibility(layerID, false);
                }
            }
        }



        /// <summary>
        /// May yield the same layer ID many times; callers apply Distinct.
        /// </summary>
        private IEnumerable<Guid> GetAllValidLayers(PrimitiveBuffer buffer, ILayeringContainer layeringContainer)
        {
            foreach (Primitive p in buffer)
            {
                foreach (var layers in GetAllValidLayers(p, layeringContainer))
                {
                    yield return layers;
                }
            }
        }

        /// <summary>
        /// Only group primitives carry layers. Non-group primitives yield nothing, and children are
        /// walked recursively whatever the group's entity ID.
        /// </summary>
        private IEnumerable<Guid> GetAllValidLayers(Primitive prim, ILayeringContainer layeringContainer)
        {
            GroupPrimitive primitive = prim as GroupPrimitive;

            if (primitive != null)
            {
                // If this primitive is identified as not being from an entity, then we don't have any layers to track (acts as a catch-all in the rare instance we forget to assign the proper entityID to a grouping primitive.
                if (primitive.EntityID != Guid.Empty)
                {
                    // Note that the layering container that we have requested data from might have layers associated with them that we might lack in our supplied layering container;
                    //  but from our standpoint, that just means we have a layer we want to check that doesn't exist here.
                    foreach (Guid layerID in layeringContainer.GetLayers(primitive.EntityID))
                    {
                        yield return layerID;
                    }
                }

                // Regardless of the case, we want to recurse through the primitives on the group.
                foreach (Primitive childPrim in primitive.Primitives)
                {
                    foreach (Guid layerID in GetAllValidLayers(childPrim, layeringContainer))
                    {
                        yield return layerID;
                    }
                }
            }
        }

        #endregion //helper methods

        /// <summary>
        /// The units service received here is passed to the renderer. It stays null if the engine
        /// never calls this method before rendering.
        /// </summary>
        void IUsesUnitsConversion.AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            this.reportUnits = criUnitsService;
        }
    }
}
