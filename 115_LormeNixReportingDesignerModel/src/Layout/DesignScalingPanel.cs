/*
 * Exposes the scaling panel's two extra settings, the size mode and the first-page exclusion flag,
 * on top of the rectangle design item. It strips the rectangle's corner properties from every
 * property list it returns. The size mode is stored in the nullable RDL AutoSize flag: no value or
 * true means fit-to-content, and false means scale-content. New panels are built from an XML
 * template carrying a report-unique name. The nested converter and enum supply the size mode's
 * localized choices.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

using ScalingPanelRDL = LormeNix.Reporting.ReportEngine.Core.ScalingPanel;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    /// <summary>
    /// Design item for a scaling panel, saved as a LormeNixExPanel element; reuses the rectangle
    /// model and hides the corner properties that do not apply to it.
    /// </summary>
    internal class DesignScalingPanel : DesignRectangle
    {
        /// <summary>
        /// Same object the base rectangle wraps, kept here with its panel type for the AutoSize and
        /// ExcludeItemsNotOnFirstPage fields.
        /// </summary>
        private ScalingPanelRDL _rdlScalingPanel;

        public DesignScalingPanel(BaseDesignItem parent, ScalingPanelRDL rdlScalingPanel) : base(parent, rdlScalingPanel)
        {
            _rdlScalingPanel = rdlScalingPanel;
        }

        #region Public Properties

        [Priority(0)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignScalingPanel_Description_PanelSizeMode")]
        [TypeConverter(typeof(ScaleModeConverter))]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public SizeMode PanelSizeMode
        {
            get
            {
                // A missing AutoSize counts as true, so a panel saved without the element reads as
                // FitToContent.
                return (_rdlScalingPanel.AutoSize.GetValueOrDefault(true) ? SizeMode.FitToContent : SizeMode.ScaleContent);
            }
            set
            {
                // Compares effective values: with AutoSize unset, choosing FitToContent changes
                // nothing and leaves it unset, while choosing ScaleContent stores an explicit
                // false.
                bool currentvalue = _rdlScalingPanel.AutoSize.GetValueOrDefault(true);
                bool newValue = (value == SizeMode.FitToContent);
                if (currentvalue != newValue)
                {
                    _rdlScalingPanel.AutoSize = newValue;
                    OnPropertyChanged("PanelSizeMode");
                }
            }
        }

        [Priority(1)]
        [Category("DesignerModel_CategoryName_Behaviour")]
        [Description("DesignerModel_DesignScalingPanel_Description_ExcludeItemNotOnFirstPage")]
        [DefaultValue(false)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public bool ExcludeItemsNotOnFirstPage
        {
            get { return _rdlScalingPanel.ExcludeItemsNotOnFirstPage; }
            set
            {
                // Notifies only when the flag really changes.
                if (_rdlScalingPanel.ExcludeItemsNotOnFirstPage != value)
                {
                    _rdlScalingPanel.ExcludeItemsNotOnFirstPage = value;
                    OnPropertyChanged("ExcludeItemsNotOnFirstPage");
                }
            }
        }

        #endregion

        #region Overriden Methods

        protected static DesignScalingPanel CreateInstance(CreationParameters createParams)
        {
            string defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignScalingPanel_DefaultName");
            // The template sets AutoSize to True, so a new panel starts in FitToContent mode; {0}
            // receives the name.
            string rdlItem = "<LormeNixExPanel Name=\"{0}\">\r\n" +
                        "            <AutoSize>True</AutoSize>\r\n" +
                        "         </LormeNixExPanel>";

            DesignReport report = createParams.VisualParent.GetDesignReport();
            if (report != null)
            {
                // The resource default name is made unique among the report's item names; without
                // a report, it is used unchanged.
                defaultName = report.DesignItemNames.GenerateName(defaultName, false);
            }

            XmlNode rdlFragment = CreateRDLFragment(string.Format(rdlItem, defaultName));
            // The RDL panel is built from the fragment under the visual parent's owner report and
            // link before the design wrapper exists.
            ScalingPanelRDL rdlScalingPanel = new ScalingPanelRDL(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, rdlFragment);

            DesignScalingPanel designScalingPanel = new DesignScalingPanel(createParams.VisualParent, rdlScalingPanel);
            // Completes setup from the creation parameters after construction.
            designScalingPanel.InitialiseCreatedItem(createParams);
            return designScalingPanel;
        }

        /// <summary>
        /// Writes any rectangle as a panel element, always with AutoSize true after the rectangle's
        /// inner content.
        /// </summary>
        public static void ToScalingPanelXml(XmlWriter writer, DesignRectangle panel)
        {
            writer.WriteStartElement("LormeNixExPanel");
            panel.ToInnerXml(writer);
            RdlPersistenceHelper.Serialize(writer, "AutoSize", true);
            writer.WriteEndElement();
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("LormeNixExPanel");
            ToInnerXml(writer);
            // AutoSize is written only when explicitly set, so an unset value stays unset and
            // still reads as FitToContent when loaded back.
            if (_rdlScalingPanel.AutoSize.HasValue)
            {
                RdlPersistenceHelper.Serialize(writer, "AutoSize", _rdlScalingPanel.AutoSize.Value);
            }
            // Written only when true, so the default of false produces no element.
            if (_rdlScalingPanel.ExcludeItemsNotOnFirstPage)
            {
                RdlPersistenceHelper.Serialize(writer, "ExcludeItemsNotOnFirstPage", _rdlScalingPanel.ExcludeItemsNotOnFirstPage);
            }
            writer.WriteEndElement();
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            // Both panel settings are searched before the rectangle's own properties.
            searcher.Search(this, "PanelSizeMode", PanelSizeMode);
            searcher.Search(this, "ExcludeItemsNotOnFirstPage", ExcludeItemsNotOnFirstPage);
            base.PerformSearch(searcher);
        }

        public override List<DesignProperty> GetDesignProperties()
        {
            // Every property list this class returns, including live preview, comparison and
            // format painter, passes through the same corner filter.
            return RemoveNonScalingPanelProperties(base.GetDesignProperties());
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            return RemoveNonScalingPanelProperties(base.GetLivePreviewProperties());
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            return RemoveNonScalingPanelProperties(base.GetComparisonProperties(beingExpanded));
        }

        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            return RemoveNonScalingPanelProperties(base.GetFormatPainterProperties());
        }

        private static List<DesignProperty> RemoveNonScalingPanelProperties(List<DesignProperty> properties)
        {
            // Corner style and offset belong to the rectangle but are removed here, for both their
            // names and their types.
            RemoveProperty(properties, "CornerStyle", typeof(CornerStyle));
            RemoveProperty(properties, "CornerOffset", typeof(DesignRSize));
            return properties;
        }

        #endregion

        #region Value Converters

        internal class ScaleModeConverter : BaseNamedValueConverter
        {
            private static StandardValuesCollection _standardValues;

            static ScaleModeConverter()
            {
                // Built once per process and shared by every converter instance; each size mode is
                // paired with its resource key.
                _standardValues = CreateLocalizedObjectStandardValues(new object[,]
                {
                    { SizeMode.FitToContent, "DesignerModel_ScalingPanelSizeMode_FitToContent" },
                    { SizeMode.ScaleContent, "DesignerModel_ScalingPanelSizeMode_ScaleContent" }
                });
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return _standardValues;
            }
        }

        #endregion

        #region Real Enumeration Types

        public enum SizeMode
        {
            /// <summary>
            /// ScaleContent maps to AutoSize false and FitToContent to AutoSize true, as set by the
            /// PanelSizeMode property.
            /// </summary>
            ScaleContent,
            FitToContent,
        }

        #endregion
    }
}
