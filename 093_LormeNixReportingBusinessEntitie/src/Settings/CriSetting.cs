using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessEntities.Settings
{
    /// <summary>
    /// The settings of one custom report item, as its CriSetting element stores them: the item's
    /// name and type, and a CriSettingValue element per value.
    /// </summary>
    [Serializable]
    public class CriSetting : BaseEntity
    {
        private const string _typeAttribId = "Type";
        private const string _nameAttribId = "Name";

        private readonly EntityCollection<CriSettingValue> _settingValues = new EntityCollection<CriSettingValue>();
        [NonSerialized]
        private ReadOnlyObservableCollection<CriSettingValue> _readOnlySettingValues;

        /// <summary>Both the Name and Type attributes must be present; each child element is a value.</summary>
        public CriSetting(XmlNode node)
        {
            CriName = node.Attributes[_nameAttribId].InnerText;
            CriType = node.Attributes[_typeAttribId].InnerText;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                    _settingValues.Add(new CriSettingValue(child));
            }
        }

        /// <summary>The settings of an item with no values yet.</summary>
        public CriSetting(string criName, string criType)
        {
            CriName = criName;
            CriType = criType;
        }

        public string CriName { get; }

        public string CriType { get; }

        public IReadOnlyList<CriSettingValue> SettingValues
        {
            get { return CollectionHelper.LazyCreateReadOnlyObservableCollection(_settingValues, ref _readOnlySettingValues); }
        }

        /// <summary>The live collection that SettingValues shows.</summary>
        public EntityCollection<CriSettingValue> GetEditableSettingValues()
        {
            return _settingValues;
        }

        /// <summary>The value of the given name (ordinal, case-sensitive); null when none has it.</summary>
        public CriSettingValue this[string name]
        {
            get
            {
                foreach (CriSettingValue value in _settingValues)
                {
                    if (string.Equals(value.Name, name, StringComparison.Ordinal))
                        return value;
                }
                return null;
            }
        }

        /// <summary>The CriSetting element as text.</summary>
        public string ToXml()
        {
            var xmlBuilder = new System.Text.StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xmlBuilder, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                ToXml(writer);
            }
            return xmlBuilder.ToString();
        }

        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("CriSetting");
            writer.WriteAttributeString(_typeAttribId, CriType);
            writer.WriteAttributeString(_nameAttribId, CriName);
            foreach (CriSettingValue value in _settingValues)
                value.ToXml(writer);
            writer.WriteEndElement();
        }
    }
}
