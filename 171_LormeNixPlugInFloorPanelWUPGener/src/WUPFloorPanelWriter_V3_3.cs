using System;

namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    /// <summary>
    /// Version 3.3 implementation of the WUP writer.
    /// </summary>
    public sealed class WUPFloorPanelWriter_V3_3 : WUPFloorPanelWriterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WUPFloorPanelWriter_V3_3"/> class.
        /// </summary>
        public WUPFloorPanelWriter_V3_3()
        {
        }

        #region Properties

        /// <summary>
        /// Gets the version of the WUP for this writer.
        /// </summary>
        /// <value>The version.</value>
        public override string Version
        {
            // This string identifies the file format version that this writer emits. It is the
            // only behaviour this class adds to WUPFloorPanelWriterBase.
            get { return "3.3"; }
        }
        #endregion Properties
    }
}
