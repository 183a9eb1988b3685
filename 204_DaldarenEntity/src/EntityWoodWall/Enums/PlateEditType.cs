/*
 * Plate edit kinds: trim at start or end, split, remove, or None.
 */
namespace EntityWoodWall.Enums
{
    public enum PlateEditType
    {
        TrimStart = 0,
        TrimEnd = 1,
        Split = 2,
        Remove = 3,
        None = 4,
    }
}
