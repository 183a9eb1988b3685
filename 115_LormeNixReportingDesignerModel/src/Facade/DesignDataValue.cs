/*
 * Wraps one data value of a report for the designer. The constructor makes sure the underlying
 * value has an expression and wraps that expression, and ToXml writes it back as a DataValue
 * element holding a Value child.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    [Serializable]
    public class DesignDataValue : BaseDesignItem
    {
        DataValue _rdlDataValue;
        DesignExpression _value;

        internal DesignDataValue(BaseDesignItem parent, DataValue rdlDataValue)
            : base(parent, rdlDataValue)
        {
            _rdlDataValue = rdlDataValue;

            // A missing value gets a new Variant expression, so the wrapper always has an
            // expression and IsPopulated can rely on it.
            if (_rdlDataValue.Value == null)
            {
                _rdlDataValue.Value =
                        CreateRDLExpression(ExpressionType.Variant);
            }

            _value = new DesignExpression(this, _rdlDataValue.Value);
            
        }

        #region DesignProperty
        
        [Expandable(ExpansionMode.NotVisible)]
        public DesignExpression Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        #endregion

        #region Extensions

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Populated only when its expression is populated.
            get { return _value.IsPopulated; }
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataValue");
            RdlPersistenceHelper.Serialize(writer, "Value", _value);
            writer.WriteEndElement();
        }

        #endregion //Extensions
    }
}
