/*
 * Designer wrapper for an RDL ValueAxis whose only content is a single axis. The constructor
 * creates the RDL axis when it is missing and wraps it in a DesignAxis, so Axis is never null.
 * Both the populated check and the XML output delegate to that wrapper. The serialized axis is
 * written nested inside a ValueAxis element.
 */
using System;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;
using System.Xml;
namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignValueAxis : BaseDesignItem
    {
        private ValueAxis _rdlValueAxis;
        private DesignAxis _axis;

        internal DesignValueAxis
            (BaseDesignItem parent, ValueAxis rdlValueAxis)
            : base(parent, rdlValueAxis)
        {
            _rdlValueAxis = rdlValueAxis;
            // Creating the missing axis also changes the RDL object passed in.
            if (_rdlValueAxis.Axis == null)
                _rdlValueAxis.Axis = CreateRDLAxis();
            _axis = new DesignAxis(this, _rdlValueAxis.Axis);
        }

        public DesignAxis Axis
        {
            get
            {
                return _axis;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                return _axis.IsPopulated;
            }
        }

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ValueAxis");
            RdlPersistenceHelper.Serialize(writer, _axis);
            writer.WriteEndElement();
        }
        #endregion
    }
}
