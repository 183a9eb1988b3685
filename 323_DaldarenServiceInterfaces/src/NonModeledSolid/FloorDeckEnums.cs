// The strapping and blocking of a floor's joists (no part declares them): written from part 087's
// callers, which read them from the joist's properties.
namespace Daldaren.Engineering
{
    /// <summary>
    /// The strapping under a floor's joists.
    /// </summary>
    public enum Strappings
    {
    }

    /// <summary>
    /// The blocking between a floor's joists.
    /// </summary>
    public enum BlockingType
    {
    }
}

// The board stock materials (decking and sheathing), which no part holds: the plywood kind that
// a horizontal solid's deck is made of.
namespace Daldaren.BoardStockMaterials
{
    /// <summary>
    /// The kind of plywood a deck is made of.
    /// </summary>
    public enum PlywoodMaterialType
    {
    }
}
