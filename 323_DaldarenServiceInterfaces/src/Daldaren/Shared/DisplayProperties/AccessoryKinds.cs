// The kinds of floor accessories, written in part 331 (AccessoryTypes.cs) and moved here, below it:
// the floor truss accessory's settings (FloorTrussAccessoryProperties, in this part) name their kind.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of floor accessories a default material is looked up for (packers take Blocking's).
    /// </summary>
    public enum AllTypeOfAccessory
    {
        Block,
        Blocking,
        SquashBlocks
    }
}
