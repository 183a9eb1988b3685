/*
 * Wraps a list of assembly stacks for XML under the Build type name. The constructor creates the
 * list empty, and it is written as an array element named Stack.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.Production.Output.XML
{
    [Serializable]
    [XmlType("Build")]
    public class LayoutBuild
    {
        private List<LayoutAssemblyStack> _buildAssemblyStacks;

        public LayoutBuild()
        {
            this._buildAssemblyStacks = new List<LayoutAssemblyStack>();
        }

        [XmlArray("Stack")]
        public List<LayoutAssemblyStack> AssemblyStacks
        {
            get { return _buildAssemblyStacks; }
            set { _buildAssemblyStacks = value; }
        }
    }
}
