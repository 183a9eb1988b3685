using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity whose end the user picks (a blocking row, a wall header, an outer plate row): the
    /// point of the end a hit names. Part 204's wall parts implement it.
    /// </summary>
    public interface ISelectableEnd
    {
        FPoint EndPoint(HitTestDetail detail);
    }
}
