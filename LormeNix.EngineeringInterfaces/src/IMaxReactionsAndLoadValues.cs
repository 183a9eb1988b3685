namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Maximum loading and reactions of a material.
    /// </summary>
    public interface IMaxReactionsAndLoadValues : IDesignValues
    {
        float MaxLoading { get; }

        float AccessoryLoading { get; }

        float IntermediateReactionLongBearingNoWebStiff { get; }

        float EndReactionLongBearingNoWebStiff { get; }

        float EndReactionShortBearingNoWebStiff { get; }

        float EndReactionShortBearingWidth { get; }

        float EndReactionLongBearingWidth { get; }

        float MaxLength { get; }
    }
}
