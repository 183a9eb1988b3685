/*
 * Groups build assemblies under a station name as a Stack element in the XML output. The
 * constructor starts the station as an empty string and the list empty. A new stack therefore
 * writes an empty Station element and an empty BuildAssemblies element rather than leaving them
 * out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("Stack")]
    public class LayoutAssemblyStack
    {
        private string _station;
        private List<LayoutBuildAssembly> _buildAssemblies;

        public LayoutAssemblyStack()
        {
            this._station = string.Empty;
            this._buildAssemblies = new List<LayoutBuildAssembly>();
        }

        [XmlElement("Station")]
        public string Station
        {
            get { return _station; }
            set { _station = value; }
        }

        [XmlArray("BuildAssemblies")]
        [XmlArrayItem("BuildAssembly")]
        public List<LayoutBuildAssembly> BuildAssemblies
        {
            get { return _buildAssemblies; }
            set { _buildAssemblies = value; }
        }
    }
}
