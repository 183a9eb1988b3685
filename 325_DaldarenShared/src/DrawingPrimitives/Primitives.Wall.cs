using System.Collections.Generic;

namespace Daldaren.Shared.DrawingPrimitives
{
    // What part 204's wall reads and sets on the primitives it draws.
    public partial class GroupPrimitive
    {
        private System.Collections.Hashtable primitiveInfo;

        /// <summary>Data the group carries for whoever shows it (the job tree's parent of a header, ...), by name
        /// (callers ask Contains(name) and read [name], null for a name it lacks).</summary>
        public System.Collections.Hashtable PrimitiveInfo
        {
            get { return primitiveInfo ?? (primitiveInfo = new System.Collections.Hashtable()); }
        }

        /// <summary>Whether the group carries any such data (read before PrimitiveInfo, which makes the table).</summary>
        public bool ContainsPrimitiveInfo
        {
            get { return primitiveInfo != null && primitiveInfo.Count > 0; }
        }

        /// <summary>How the group's visibility is checked (its VisibilityMode).</summary>
        public Primitive.VisibilityCheckType VisibilityType
        {
            get { return VisibilityMode; }
            set { VisibilityMode = value; }
        }
    }

    public partial class PolyLine
    {
        /// <summary>True when the outline takes its colours from a colour palette (a stacked bundle's) rather than from its masks.</summary>
        public bool UsePaletteColors { get; set; }

        /// <summary>The entry of the palette the outline is coloured by (the bundle's sequence number).</summary>
        public int ColorPaletteID { get; set; }
    }

    public partial class PrimitiveBuffer
    {
        /// <summary>The primitives the buffer holds, in order.</summary>
        public IEnumerable<Primitive> Context
        {
            get { return _items; }
        }
    }
}
