using System.Drawing;

namespace Daldaren.Interfaces
{
    /// <summary>
    /// The wood wall as its members and external components (holdowns, ...) reach it: its actual
    /// length and the wall x of a point of its elevation view.
    /// </summary>
    public interface IInteractiveWoodWall
    {
        float GetActualLength();

        float GetLocalWallXElevView(PointF elevPt);
    }
}
