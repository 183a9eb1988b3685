namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The soft lock of the materials screens: the zone of the materials data a screen edits, by
    /// which a check for changed data is limited to what the screen holds locked.
    /// </summary>
    public partial class MaterialSoftLock
    {
        public enum LockingZone
        {
            NotLocked,
            // The zones the materials screens (part 067) lock, one per screen or tab.
            MaterialDefaults,
            ApplicationCategories,
            MaterialList,
            ConsiderList,
            MaterialCosting,
            CostingData,
            MaterialCostSchemes,
            MaterialSearch,
            Substitutions,
            PartCodes,
            MMSLengthConsumption,
            StructuralRound,
            AccumulationScheme,
            Aggregates,
        }
    }
}
