namespace LormeNix.Materials.Model
{
    /// <summary>
    /// Base of every provider interface of the catalogue data layer.
    /// </summary>
    public interface IProvider
    {
    }
}
