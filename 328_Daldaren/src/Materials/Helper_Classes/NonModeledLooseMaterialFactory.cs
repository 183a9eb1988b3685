namespace Daldaren.Materials.Helper_Classes;

/// <summary>
/// creates instances on non-modeled loose materials (materials such as concrete where each instance of the material in a design is not different, but a raw amount of material in generic locations)
/// </summary>
public static class NonModeledLooseMaterialFactory
{
    /// <summary>
    /// creates an non-modeled loose material item
    /// </summary>
    /// <param name="name">name of the material</param>
    /// <returns>the newly created non-modeled loose material</returns>
    public static Daldaren.Materials.Interfaces.INonModeledLooseMaterial CreateNonModeledLooseMaterial(string name)
    {
        // Only Name is set; width, depth and source stay at their defaults until the caller sets
        // them.
        return new Daldaren.Materials.Inventory.NonModeledLooseMaterial()
        {
            Name = name,
        };

    }
}
