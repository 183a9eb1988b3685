namespace LormeNix.Materials.ModelAccess.Interface
{
    /// <summary>
    /// A material product that is sold as one item, as opposed to an aggregate of several.
    /// </summary>
    public interface ISimpleProduct
    {
    }
}
