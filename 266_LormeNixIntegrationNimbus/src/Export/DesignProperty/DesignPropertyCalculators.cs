using LormeNix.FabricatedItems;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Integration.Nimbus.Export.DesignProperty
{
    /// <summary>
    /// A design property total summed over the model's groups (the framing model processor's group calculators).
    /// </summary>
    internal interface IGroupDesignPropertyCalculator : IModelDesignPropertyCalculator<IGroup>
    {
    }

    /// <summary>
    /// A design property total summed over the model's entity items.
    /// </summary>
    internal interface IEntityItemDesignPropertyCalculator : IModelDesignPropertyCalculator<IEntityItem>
    {
    }
}
