using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Entity
{
    internal partial class WoodWall
    {
        /// <summary>
        /// Gives the group the wall's picture: the named icon of the common image archive (e.g.
        /// "wall.woodWall.ico" in the plate editor's drawing); a name the archive does not hold
        /// gives a blank picture.
        /// </summary>
        private void AddImageToPrimitive(GroupPrimitive gp, string imageName)
        {
            if (gp == null || string.IsNullOrEmpty(imageName))
            {
                return;
            }
            gp.Image = ImageArchiveCustom.GetCommonImage(imageName);
        }
    }
}
