using Daldaren.ServiceInterfaces;

// The repair scab entity (Entity/TrussDesignRepairScab.cs) is a repair part of its truss design;
// no caller asks more of it than that it is one.
namespace Daldaren.Entity
{
    /// <summary>A repair part (a scab or a gusset) of a truss design, as an entity of its truss.</summary>
    public interface ITrussDesignRepairPart : IEntity
    {
    }
}
