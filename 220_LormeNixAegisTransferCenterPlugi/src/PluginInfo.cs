/*
 * Names the plugin and its version in the XML: Name becomes the element's text and Version becomes
 * an attribute.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    public sealed class PluginInfo
    {
        [XmlText]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute]
        public string Version
        {
            get;
            set;
        }
    }
}
