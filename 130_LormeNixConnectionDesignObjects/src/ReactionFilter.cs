using System;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// ReactionFilter is used to find the ModelReaction objects for specific ModelTimberGrouop and ModelLoadDuration objects.
    /// </summary>
    [Flags]
    public enum ReactionFilter
    {
        /// <summary>
        /// Unknown describes hat the ModelReactionFilter is not be known.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// LoadDuration describes that the load duration is in effect, in other words, ModelReaction objects will be filtered for this ModelLoadDuration object.
        /// </summary>
        LoadDuration = 1,
        /// <summary>
        /// TimberGroup describes that the timber group is in effect, in other words, ModelReactions will be filtered for this ModelTimberGroup object.
        /// </summary>
        TimberGroup = 2,
        /// <summary>
        /// TimberGroupAndLoadDuration describes that both the load duration and timber group are in effect, in other words, ModelReactions will be filtered for both this ModelLoadDuration and ModelTimberGroup objects. This is also its default value.
        /// </summary>
        TimberGroupAndLoadDuration = LoadDuration | TimberGroup,
        rfInputUpliftAndDownload = 4
    }
}
