namespace Daldaren.ServiceInterfaces
{
    /// <summary>A common wall is a wall: its components read the walls that meet it through it
    /// (part 204's sheet zones).</summary>
    public partial interface ICommonWall : Daldaren.Entity.IWall
    {
    }
}
