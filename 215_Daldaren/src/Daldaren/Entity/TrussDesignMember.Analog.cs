using System;
using System.Collections.Generic;
using LormeNix.Analogs.Analysis;

// The analysis members a design member carries while its truss's elevation is open (part 215's
// entity creator collects them, part 204's truss header clears them when its elevation closes).
namespace Daldaren.Entity
{
    public partial class TrussDesignMember
    {
        [NonSerialized]
        private List<IEngrMember> analogMembers;

        /// <summary>
        /// The members of the design's analysis model drawn with this member in the elevation; kept
        /// only while the elevation is open, never saved.
        /// </summary>
        public List<IEngrMember> AnalogMembers
        {
            get { return analogMembers ?? (analogMembers = new List<IEngrMember>()); }
        }
    }
}
