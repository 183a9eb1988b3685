using Daldaren.Interfaces;

namespace Daldaren.Entity
{
    internal partial class WoodWall
    {
        /// <summary>
        /// What the program shows about the wall, with its id (the estimation keys the wall's
        /// intersections by it): filled in by the wall as for a hover.
        /// </summary>
        public EntityInfo EntityInfo
        {
            get
            {
                EntityInfo info = new EntityInfo { EntityID = ID };
                UpdateEntityInfo(info);
                return info;
            }
        }
    }
}
