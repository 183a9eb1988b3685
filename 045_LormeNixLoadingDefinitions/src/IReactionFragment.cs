using System.Collections.Generic;

namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// The support reactions at one node: Qr for the loads spread over the member, and Q'r for
    /// concentrated loads that sit over the support.
    /// </summary>
    public interface IReactionFragment
    {
        float NodeLocation { get; }

        List<float> QrReactions { get; }

        List<float> QprimeRReactions { get; }
    }
}
