using System.Collections.Generic;
using LormeNix.Production.Output.WUP.Layers.Components;
using LormeNix.Production.Output.WUP.Utilities;

namespace LormeNix.Production.Output.WUP.Panels
{
    /// <summary>
    /// A panel of the WUP file: its header, components and element measurement, written in that
    /// order by each kind of panel.
    /// </summary>
    public abstract class WUPPanel
    {
        protected string _nameExternal;
        protected string _fileName;
        protected WUPHeader _header;
        protected WUPElementMeasurement _elm;
        protected List<IWUPComponent> _components = new List<IWUPComponent>();

        /// <summary>The panel's name in the design.</summary>
        public string NameExternal => _nameExternal;

        /// <summary>The name of the panel's file, without folder or extension.</summary>
        public string FileName { get => _fileName; set => _fileName = value; }

        public WUPHeader Header { get => _header; set => _header = value; }

        public List<IWUPComponent> Components => _components;

        public abstract void Write(WUPWriter writer);
    }
}
