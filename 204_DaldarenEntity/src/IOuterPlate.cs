using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A row of a wood wall's outer plates (OuterPlateRow, through IEditableOuterPlates): it
    /// belongs in its wall, is edited as a line (extended, split, its edges switched) and is
    /// picked by its ends.
    /// </summary>
    public interface IOuterPlate : ILinearModify, ISelectableEnd, IBelongInWall
    {
    }
}
