namespace Daldaren.Products
{
    /// <summary>
    /// The ids of the material categories a product belongs to; each is the value of its
    /// Daldaren.Materials.MaterialCategory, to which callers cast it.
    /// </summary>
    public enum MaterialCategoryID
    {
        Hanger = (int)Daldaren.Materials.MaterialCategory.Hangers,
        Fastener = (int)Daldaren.Materials.MaterialCategory.Fastener
    }
}
