/*
 * Where floor webbing starts: Top is 0, Bottom 1 and Bearing 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FloorWebStartLocation
    {
        Top = 0,
        Bottom = 1,
        Bearing = 2,
    }
}
