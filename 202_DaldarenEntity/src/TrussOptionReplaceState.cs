using System;
using Daldaren.ServiceInterfaces.Options;

// A truss's saved option state and a rafter's splice, which no part declares: written from the roof
// truss (this part), which saves its state into the one and copies the other into it.
namespace Daldaren.Entity
{
    /// <summary>
    /// The state of a truss that an option replace saves and restores, under TrussOptionReplaceIndex ids.
    /// </summary>
    [Serializable]
    public class TrussOptionReplaceState : OptionReplaceState
    {
        public TrussOptionReplaceState(IOptionReplace truss)
            : base(truss)
        {
        }
    }

    /// <summary>
    /// Where a spliced rafter is joined: the distance along its top chord from its start.
    /// </summary>
    [Serializable]
    public class RafterTrussSplice
    {
        public RafterTrussSplice()
        {
        }

        /// <summary>
        /// A copy (an unspliced rafter's, null, gives a splice at its start).
        /// </summary>
        public RafterTrussSplice(RafterTrussSplice source)
        {
            SpliceLocation = source?.SpliceLocation ?? 0f;
        }

        public float SpliceLocation { get; set; }
    }

    public partial class RoofTrussEntity
    {
        /// <summary>
        /// Where the rafter is spliced (its properties say whether it is).
        /// </summary>
        public RafterTrussSplice RafterTrussSplice { get; set; } = new RafterTrussSplice();
    }
}
