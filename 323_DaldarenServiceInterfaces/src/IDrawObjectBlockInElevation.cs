namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// An entity whose object blocks (the symbols of the items it holds, as a gang box component's)
    /// are drawn in the elevation view of its wall as well as in plan.
    /// </summary>
    public interface IDrawObjectBlockInElevation
    {
    }
}
