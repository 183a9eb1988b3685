/*
 * Groups a truss's detailing values: top chord slope, chord counts, depth, several flags, a
 * material Guid and one DetailInfo for each end. The twelve-argument constructor copies each
 * argument straight into its property; the parameterless constructor leaves every property at its
 * default.
 */
using System;

namespace LormeNix.Serialization.Truss
{
    public sealed class DetailBasics
    {
        

        public DetailBasics() { }
        public DetailBasics(float? topChordSlope, bool? useLormeNixAutomatedMachine, bool? showTrimmableIcon, bool? useFullMetalWebOnly, TrimmableEnds trimEnds, DetailInfo leftEnd, DetailInfo rightEnd, int? numTopChords, int? numBotChords, float? depth, Guid? posiMaterialID, WebMethod webMethod)
        {
            TopChordSlope = topChordSlope;
            UseLormeNixAutomatedMachine = useLormeNixAutomatedMachine;
            ShowTrimmableIcon = showTrimmableIcon;
            UseFullMetalWebOnly = useFullMetalWebOnly;
            TrimEnds = trimEnds;
            // LeftEnd and RightEnd are separate references, and DetailInfo is a class. Passing the
            // same DetailInfo for both makes the two ends share one object, so a change made
            // through one end appears on the other.
            LeftEnd = leftEnd;
            RightEnd = rightEnd;
            NumTopChords = numTopChords;
            NumBotChords = numBotChords;
            Depth = depth;
            PosiMaterialID = posiMaterialID;
            WebMethod = webMethod;
        }

        public float? TopChordSlope { get; set; }
        public bool? UseLormeNixAutomatedMachine { get; set; }
        public bool? ShowTrimmableIcon { get; set; }
        public bool? UseFullMetalWebOnly { get; set; }
        public TrimmableEnds TrimEnds { get; set; }
        public DetailInfo LeftEnd { get; set; }
        public DetailInfo RightEnd { get; set; }
        public int? NumTopChords { get; set; }
        public int? NumBotChords { get; set; }
        public float? Depth { get; set; }
        public Guid? PosiMaterialID { get; set; }

        public WebMethod WebMethod { get; set; }
    }
}
