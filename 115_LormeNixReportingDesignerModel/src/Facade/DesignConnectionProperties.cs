/*
 * Wraps an RDL ConnectionProperties object, exposing the data provider, connection string
 * expression, integrated security flag and prompt, and writes them back as a ConnectionProperties
 * element. The connection string is held as a DesignExpression created in the constructor.
 * DataProviderName derives a provider name from that expression for one specific provider value.
 * IsPopulated requires both a provider and a populated connection string.
 */
using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design representating the RDL construct ConnectionProperties.
    /// </summary>
    [Serializable]
    public class DesignConnectionProperties : BaseDesignItem
    {
        ConnectionProperties _rdlConnectionProperties;
        DesignExpression _connectString;

        #region Construction
        internal DesignConnectionProperties(BaseDesignItem parent, ConnectionProperties rdlConnectionProperties) : base(parent, rdlConnectionProperties)
        {
            _rdlConnectionProperties = rdlConnectionProperties;
            // Creates a string-typed RDL expression when the source has none, so _connectString
            // always wraps an existing expression after construction and IsPopulated can call into
            // it directly.
            if (_rdlConnectionProperties.ConnectString == null)
                _rdlConnectionProperties.ConnectString = CreateRDLExpression(ExpressionType.String);
            _connectString = new DesignExpression(this, _rdlConnectionProperties.ConnectString);
        }
        #endregion

        #region Facade properties

        #region Rdl Object Model
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly, false)]
        [Priority(10)]
        public string DataProvider
        {
            get { return _rdlConnectionProperties.DataProvider; }
            set
            {
                if (_rdlConnectionProperties.DataProvider != value)
                {
                    _rdlConnectionProperties.DataProvider = value;
                    OnPropertyChanged("DataProvider");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly, false)]
        [Priority(20)]
        public DesignExpression ConnectString
        {
            get { return _connectString; }
            set
            {
                // Assigning here replaces only the facade wrapper and does not reassign the RDL
                // object's ConnectString; ToXml serializes this wrapper.
                if (_connectString != value)
                {
                    _connectString = value;
                    OnPropertyChanged("ConnectString");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly, false)]
        [Priority(20)]
        public string DataProviderName
        {
            // The name is looked up from the connection string text only when DataProvider equals
            // "LormeNix" exactly, since string equality here is ordinal and case-sensitive. Any
            // other provider, including a different casing, gives null.
            get { return DataProvider == "LormeNix" ? DataProviderHelper.GetDataProviderName(this.ConnectString.Expression) : null; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public bool IntegratedSecurity
        {
            get { return _rdlConnectionProperties.IntegratedSecurity; }
            set
            {
                if (_rdlConnectionProperties.IntegratedSecurity != value)
                {
                    _rdlConnectionProperties.IntegratedSecurity = value;
                    OnPropertyChanged("IntegratedSecurity");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public string Prompt
        {
            get { return _rdlConnectionProperties.Prompt; }
            set
            {
                if (_rdlConnectionProperties.Prompt != value)
                {
                    _rdlConnectionProperties.Prompt = value;
                    OnPropertyChanged("Prompt");
                }
            }
        }
        #endregion

        #region Facade Object Model
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // A non-empty provider alone is not enough; the connection expression must report
            // itself populated too.
            get { return !string.IsNullOrEmpty(DataProvider) && _connectString.IsPopulated;  }
        }
        #endregion

        #endregion

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("ConnectionProperties");

            // DataProvider is written unconditionally. The remaining values go through
            // RdlPersistenceHelper, with false passed as the default for IntegratedSecurity.
            writer.WriteElementString("DataProvider", DataProvider);
            RdlPersistenceHelper.Serialize(writer, "ConnectString", _connectString);
            RdlPersistenceHelper.Serialize(writer, "IntegratedSecurity", IntegratedSecurity, false);
            RdlPersistenceHelper.Serialize(writer, "Prompt", Prompt);

            writer.WriteEndElement();
        }
        #endregion
    }
}
