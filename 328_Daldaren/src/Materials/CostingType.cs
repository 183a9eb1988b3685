using LormeNix.DisplayProperties;

namespace Daldaren.Materials
{
    /// <summary>
    /// Describes the costing type
    /// </summary>
    public enum CostingType
    {

        /// <summary>
        /// Price
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.MaterialCosting_Type_Price)]
        Price = 0,

        /// <summary>
        /// Cost
        /// </summary>
        [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.MaterialCosting_Type_Cost)]
        Cost = 1,

        /// <summary>
        /// Both
        /// </summary>
        Both = 2,
        // Part 186: the count of costing types (a sheet row's cost method when none is set).
        MAX = 3
    }
}
