using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace LormeNix.ModeledTruss.RakingTopChordData
{
    /// <summary>
    /// The job settings display that carries a truss's raking top chord data; part 077's job defaults
    /// read it from the job settings container.
    /// </summary>
    public interface IDisplayRakingTopChordData : IRakingTopChordData, IDisplayProperties, ICommonJobSettings
    {
    }
}
