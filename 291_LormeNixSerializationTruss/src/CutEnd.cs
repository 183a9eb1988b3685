/*
 * Bundles a Bevel, a list of MLine end cuts and a TurbOWeb into one settable data object.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class CutEnd
    {
        public Bevel BevelInfo { get; set; }

        public List<MLine> EndCuts { get; set; }

        public TurbOWeb TurbOWeb { get; set; }

        /// <summary>
        /// Leaves all three properties null, including EndCuts, until they are assigned.
        /// </summary>
        public CutEnd()
        {
        }

        public CutEnd(Bevel bevelInfo, List<MLine> endCuts, TurbOWeb turbOWeb)
        {
            BevelInfo = bevelInfo;
            EndCuts = endCuts;
            TurbOWeb = turbOWeb;
        }
    }
}
