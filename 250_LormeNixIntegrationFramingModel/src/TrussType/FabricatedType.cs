namespace LormeNix.Integration.FramingModel.TrussType
{
    public enum FabricatedType
    {
        /// <summary>
        /// Unknown is set to -1 so the default 0 means Manufactured; FieldFramed follows as 1.
        /// </summary>
        Unknown = -1,
        Manufactured = 0,
        FieldFramed,
        // Part 182's import names: a hanger modelled as a truss (no item is made of it), an item
        // with no fabrication, and its short name for field framed.
        Hanger,
        None,
        // Part 185's truss and member kinds: a built-up (laminated) truss, a solid member, and a
        // member of its own (specific) material.
        Builtup,
        Solid,
        Specific,
        // Part 185's names: an item made in the shop or plant (a fabricated wall panel as a truss
        // is manufactured), and one whose fabrication is not known.
        Fabricated = Manufactured,
        Undefined = Unknown
    }

}
