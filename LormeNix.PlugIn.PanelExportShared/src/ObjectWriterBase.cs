using System.Text;
using static Daldaren.Shared.Units;

namespace LormeNix.PlugIn.PanelExportShared
{
    /// <summary>
    /// Base of the panel output plug-ins' file writers (part 171's WUP writers): each writer
    /// appends its commands to <see cref="_output"/>, in the units it names, for one file format
    /// version and file extension.
    /// </summary>
    public abstract class ObjectWriterBase
    {
        /// <summary>
        /// The text written so far.
        /// </summary>
        protected internal StringBuilder _output = new StringBuilder();

        /// <summary>
        /// The extension of the files the writer writes.
        /// </summary>
        public abstract string Extension { get; }

        /// <summary>
        /// The file format version the writer writes; the factory finds the writer by it.
        /// </summary>
        public abstract string Version { get; }

        /// <summary>
        /// The unit of the distances the writer writes.
        /// </summary>
        public abstract LengthUnits DistanceUnitType { get; }

        /// <summary>
        /// The unit of the angles the writer writes.
        /// </summary>
        public abstract AngleUnits AngleUnitType { get; }
    }
}
