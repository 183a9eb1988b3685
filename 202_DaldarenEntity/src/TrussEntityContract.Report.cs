namespace Daldaren.Entity
{
    // The truss's height and top chord test as part 186's truss report reads them off the entity truss,
    // and its holes and chord profiles by way of the basic truss contract (the roof truss holds them already).
    public partial interface ITruss : Daldaren.ServiceInterfaces.Truss.IBasicTruss
    {
        /// <summary>
        /// The truss's height, from its lower heel to its top.
        /// </summary>
        float Height();

        /// <summary>
        /// Whether the truss has a top chord.
        /// </summary>
        bool HasTC();

        /// <summary>
        /// The truss's entity type: one value, the grouped truss's and the member-problem truss's.
        /// </summary>
        new System.Guid EntityTypeID { get; }
    }
}
