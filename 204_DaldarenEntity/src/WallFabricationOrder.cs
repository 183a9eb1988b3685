namespace Daldaren.Entity
{
    /// <summary>
    /// Where a wall's junctions come in the order its components are fabricated (their
    /// SortValue; the other components give theirs as numbers: plates 100-200, openings 500,
    /// shear and portal components 550-575, subassemblies 600, beam pockets 625, common studs 650,
    /// start and end studs 800-900). Junctions are laid out before the openings and the studs that
    /// fill round them: those put in by hand first, then the corner junctions at the wall's ends,
    /// then the tee junctions along it; a ladder junction comes one step after the plain junctions
    /// of its kind (its caller adds one), so the values are two apart. The numbers are read from
    /// the callers' order, not given in the files.
    /// </summary>
    public enum WallFabricationOrder
    {
        ManualJunctions = 400,
        CornerJunctions = 402,
        TeeJunctions = 404
    }
}
