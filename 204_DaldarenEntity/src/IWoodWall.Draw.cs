using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>A wood wall draws itself into the views (part 204's WoodWall is an IDraw); the
    /// elevation report (part 186) asks the job for a wall's drawing as such.</summary>
    public partial interface IWoodWall : IDraw
    {
    }
}
