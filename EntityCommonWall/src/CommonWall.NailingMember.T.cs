using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    /// <summary>
    /// A common wall's studs and cripples are nailed to its top plate, whose material each wall
    /// kind gives (TopPlateMaterial).
    /// </summary>
    public abstract partial class CommonWall : IStructuralWithNailingMember
    {
    }
}
