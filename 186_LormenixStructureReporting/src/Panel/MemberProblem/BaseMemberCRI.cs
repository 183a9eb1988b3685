/*
 * Shared base for the member-graphic report items. It registers an ImageData property, keeps the
 * user's viewer settings and a units service for subclasses, and gives designers a wrapper over
 * the property dictionary. Subclasses fill settingDefns, which GetSettingDefinitions returns to
 * the settings dialog. The dialog's choices come back through ApplySettings and are read with
 * IsSettingOn. reportUnits stays null until AcquireCriUnitsService is called, so that call must
 * come before any subclass passes it on.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.ReportEngine.Units;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Structure.Reporting.Panel.CRIUtil;
using LormeNix.Structure.Reporting.Panel.Utils;
using Daldaren;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.UtilityTypes;
using Daldaren.ShapeDescriptor;
using Daldaren.Geometry2D;

namespace LormeNix.Structure.Reporting.Panel.MemberProblem
{
    public abstract class BaseMemberCRI : BaseCRI, ICriSettingsManager, IUsesUnitsConversion
    {
            #region fields
        #endregion fields

        #region properties

        /// <summary>
        /// Static, so one Units instance is shared by every item of every subclass.
        /// </summary>
        protected static Units units =UnitsFactory.DefaultInstance;
        CRIDrawingHelper drawingHelper;
        protected CRIDrawingHelper DrawingHelper
        {
            get
            {
                // Created on first access with empty rectangles and zero values. DC reads from
                // this same instance, so both always refer to one helper.
                if (drawingHelper == null)
                {
                    drawingHelper = new CRIDrawingHelper(new Rect(), new Rect(), 0.0, 0.0, 0.0, 0.0);
                }

                return drawingHelper;
            }
        }

        protected DrawingContext DC { get { return DrawingHelper.DC; } }

        #endregion properties

        #region ctor

        public BaseMemberCRI()
            : base()
        {
            // Registers the ImageData property with an expression that refers to the ImageData
            // field. Subclasses read its ActualValue at render time, and DesignerProperties reads
            // and writes its CurrentDesignValue.
            Properties.Add("ImageData",  new Property("=Fields!ImageData.Value"));
        }

            #endregion ctor

                    #region methods


        protected override object CreateDesignerProperties(IDictionary<string, Property> properties)
        {
           return new DesignerProperties(properties);
        }

            #endregion methods

        #region Custom Report Item methods


        // used in viewer settings dialog
        public void ApplySettings(Dictionary<string, object> settings)
        {
            // Keeps the caller's dictionary itself, not a copy, so later changes to it are seen by
            // IsSettingOn.
            this.settings = settings;
        }


        // used in viewer settings dialog
        public List<CriSettingDefinition> GetSettingDefinitions()
        {
            // Returns the list a subclass built, or null if no subclass set it.
            return settingDefns;
        }

        public abstract string GetCriDescription();

        protected Dictionary<string, object> settings;   // key is Label of user setting, value is the user setting value [settings used in Design Review Page]
        protected List<CriSettingDefinition> settingDefns;

        protected bool IsSettingOn(string settingString) 
        {
            object isOn;
            bool value = true;
            // A setting that was never applied counts as on: with settings null or the label
            // missing, the result stays true. A stored value must be a boxed bool, or the cast
            // throws.
            if (settings != null && settings.TryGetValue(settingString, out isOn)) {
                value = (bool)isOn;
            }
            return value;
        }


        protected ICriUnitsService reportUnits;

        #region IUsesUnits methods

        /// <summary>
        /// Service used for unit conversion for this CRI
        /// </summary>
        public void AcquireCriUnitsService(ICriUnitsService criUnitsService)
        {
            reportUnits = criUnitsService;
        }

        #endregion

        #endregion Custom Report Item methods


        internal class DesignerProperties
        {
            IDictionary<string, Property> properties;
            public DesignerProperties(IDictionary<string, Property> properties)
            {
                this.properties = properties;
            }

            [Category("Custom Properties"), Description("Gets or sets the image data")]
            public string ImageData
            {
                get
                {
                    // The indexer throws KeyNotFoundException if the wrapped dictionary has no
                    // ImageData entry.
                    return properties["ImageData"].CurrentDesignValue;
                }
                set
                {
                    properties["ImageData"].CurrentDesignValue = value;
                }
            }
        }
    }
}
