using System;

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        /// <summary>
        /// The line id the segment names, where it names one.
        /// </summary>
        public Enum SelectedEntityDetail { get; internal set; }
    }
}
