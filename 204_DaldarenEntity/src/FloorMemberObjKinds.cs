namespace Daldaren.Entity
{
    // The kinds of a floor panel's member row that part 170's floor CDT output makes from a
    // member's material (FloorMemberObjFactory): what each kind adds to the row is what the
    // material gives it. Only the members part 170 sets stand here.

    /// <summary>
    /// The row of an engineered wood product member (a rectangular EWP: an LVL, an LSL, ...).
    /// </summary>
    public class FloorEWPMemberObj : FloorMemberObj
    {
        /// <summary>The product's series, as its material names it.</summary>
        public string Series { get; set; }
    }

    /// <summary>
    /// The row of a member cut from a sheet material (a sheet product, or a user-defined flat
    /// material): its grade (the product's name) and its kind of sheet.
    /// </summary>
    public class FloorSheetMemberObj : FloorMemberObj
    {
        public string MaterialGrade { get; set; }

        public string MaterialType { get; set; }
    }

    /// <summary>
    /// The row of a dimension lumber member (or a user-defined rectangle material): its grade and
    /// its species.
    /// </summary>
    public class FloorDimensionalMemberObj : FloorMemberObj
    {
        public string MaterialGrade { get; set; }

        public string MaterialSpecies { get; set; }
    }

    /// <summary>
    /// The row of a floor truss: its kind is the floor truss (part 015's CDT writer labels those
    /// rows by their depth and the truss's label).
    /// </summary>
    public class FloorTrussObj : FloorMemberObj
    {
        public FloorTrussObj()
        {
            Type = Daldaren.ServiceInterfaces.StructuralType.FloorTruss.ToString();
        }
    }
}
