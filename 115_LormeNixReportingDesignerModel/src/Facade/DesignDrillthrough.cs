/*
 * Wraps a report drillthrough action for the designer, exposing the target report name and a
 * parameter collection. The constructor creates missing parameters in the underlying definition,
 * and ToXml writes a Drillthrough element with the report name followed by the parameters.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Collections.ObjectModel;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]

    public class DesignDrillthrough : BaseDesignItem
    {
        Drillthrough _rdlDrillthrough;
        DesignDrillthroughParameters _designDrillthroughParameters;

        #region DesignProperty

        [Expandable(ExpansionMode.NotVisible)]
        public string ReportName
        {
            get { return _rdlDrillthrough.ReportName; }
            set
            {
                if (_rdlDrillthrough.ReportName != value)
                {
                    _rdlDrillthrough.ReportName = value;
                    OnPropertyChanged("ReportName");
                }
            }
        }

        /// <summary>
        /// Exposes the parameter wrapper as an ObservableCollection, so callers can edit the
        /// parameters and observe changes to them.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignDrillthroughParameter> Parameters
        {
            get { return _designDrillthroughParameters; }
        }

        #endregion

        #region Extensions

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Populated only when a target report name is set; parameters alone do not count.
            get { return (!String.IsNullOrEmpty(_rdlDrillthrough.ReportName)); }
        }
            
        internal DesignDrillthrough(BaseDesignItem parent, Drillthrough rdlDrillthrough)
            : base(parent, rdlDrillthrough)
        {
            _rdlDrillthrough = rdlDrillthrough;

            //fill it up in case it's null
            if (_rdlDrillthrough.DrillthroughParameters == null)
            {
                _rdlDrillthrough.DrillthroughParameters =
                    this.CreateRDLDrillThroughParameters();
            }

            _designDrillthroughParameters = new DesignDrillthroughParameters(this, _rdlDrillthrough.DrillthroughParameters);
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("Drillthrough");
            RdlPersistenceHelper.Serialize(writer, "ReportName", ReportName);
            _designDrillthroughParameters.ToXml(writer);
            writer.WriteEndElement();
        }

        #endregion //Extensions
    }

}
