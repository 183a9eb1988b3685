using System;
using System.Xml;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.ComponentModel;
namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Designer modeled equivalent for the designer model Visibility. Used for visibility control and interactivity.
    /// </summary>
    [Serializable]
    public class DesignVisibility : BaseDesignItem
    {
        private Visibility _rdlVisibility;                       // RDL modeled representation of handler
        private DesignExpression _hidden;

        internal DesignVisibility
            (BaseDesignItem parent, Visibility rdlVisibility)
            : base(parent, rdlVisibility)
        {
            _rdlVisibility = rdlVisibility;
            // A Boolean expression is created when missing, so Hidden always wraps a live RDL
            // node.
            if (_rdlVisibility.Hidden == null)
                _rdlVisibility.Hidden = CreateRDLExpression(ExpressionType.Boolean);
            _hidden = new DesignExpression(this, _rdlVisibility.Hidden);
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(80)] // Visibility needs to be set late in runtime processing so it overrides any subsequent manipulations of Visibility  
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("?~DesignerModel_LayoutDesignItem_Description_Visibility")]
        [TypeConverter(typeof(BoolExpressionConverter))]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression Hidden
        {
            get
            {
                return _hidden;
            }
            set
            {
                // Reference comparison; only the design wrapper is replaced, not
                // _rdlVisibility.Hidden.
                if (_hidden != value)
                {
                    _hidden = value;
                    OnPropertyChanged("Hidden");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string ToggleItem
        {
            get
            {
                return _rdlVisibility.ToggleItem;
            }
            set
            {
                if (_rdlVisibility.ToggleItem != value)
                {
                    _rdlVisibility.ToggleItem = value;
                    OnPropertyChanged("ToggleItem");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // An item is populated if it has a Hidden expression or a non-empty toggle item.
                return _hidden.IsPopulated || !string.IsNullOrEmpty(_rdlVisibility.ToggleItem);
            }
        }

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Visibility");
            RdlPersistenceHelper.Serialize(writer, "Hidden", _hidden);
            // Hidden is written before ToggleItem, inside a single Visibility element.
            RdlPersistenceHelper.Serialize(writer, "ToggleItem", _rdlVisibility.ToggleItem);
            writer.WriteEndElement();
        }
        #endregion

        public override string ToString()
        {
            if (_hidden == null)
                return string.Empty;
            return string.Format("Hidden: {0}", _hidden.ToString());
        }

        /// <summary>
        /// Allows us to provide dynamic keys based on the object's dynamic state. If not overridden, the system calculates an intuitive key based on 
        /// the property name.
        /// </summary>
        /// <param name="propertyName">Name of the property requesting description.</param>
        /// <param name="defaultKey">A default key to use in case logic determines a default key is sufficient.</param>
        /// <returns>The calculated key to use in locating description text, or null if no description.</returns>
        public override string SupplyDynamicDescriptionKey(string propertyName, string defaultKey)
        {
            // On a report page the Hidden property gets a page-specific description key, and all
            // other cases use the base key.
            if (propertyName == "Hidden" && DesignParent is DesignReportPage)
            {
                return "DesignerModel_DesignReportPage_Description_Visibility";
            }
            return base.SupplyDynamicDescriptionKey(propertyName, defaultKey);
        }

    }
}
