using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.Logic.UISettings
{
    /// <summary>
    /// This class is a direct serialization-friendly representation of the UI settings.  It roughly aligns
    /// to what's in UI.  Everything is done through properties and public field because this class is specific
    /// for serialization using XmlSerializer.
    /// </summary>
    [XmlRoot("UISettings")]
    public class SettingsGroupXml
    {
        public SettingsGroupXml()
        {
            // Null is passed to the setters, which replace it with empty lists, so both
            // collections are never null.
            SubGroups = null;
            Items = null;
        }

        [XmlAttribute]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// We color use the XmlElementAttribute to specifies the concrete derived types, but
        /// it's not maintainable.
        /// </summary>
        [XmlElement(typeof(ExpanderSettings), ElementName = "Expander")]
        [XmlElement(typeof(ComboBoxSettings), ElementName = "ComboBox")]
        [XmlElement(typeof(GridSettings), ElementName = "Grid")]
        public List<BaseSettings> Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value ?? new List<BaseSettings>();
            }
        }
        List<BaseSettings> _items;

        /// <summary>
        /// Elements named "Group" hold nested groups, giving the same tree shape as SettingsGroup.
        /// </summary>
        [XmlElement("Group")]
        public List<SettingsGroupXml> SubGroups
        {
            get
            {
                return _subGroups;
            }

            set
            {
                _subGroups = value ?? new List<SettingsGroupXml>();
            }
        }

        /// <summary>
        /// XmlSerializer uses the ...Specified properties to skip writing empty lists.
        /// </summary>
        public bool SubGroupsSpecified
        {
            get
            {
                return _subGroups.Count > 0;
            }
        }

        public bool ItemsSpecified
        {
            get
            {
                return _items.Count > 0;
            }
        }

        /// <summary>
        /// ToGroupXml uses this to drop sub-groups that would serialize with no content.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return !SubGroupsSpecified && !ItemsSpecified;
            }
        }
        List<SettingsGroupXml> _subGroups;
    }
}
