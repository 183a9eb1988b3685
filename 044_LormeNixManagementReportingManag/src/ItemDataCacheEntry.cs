namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    /// <summary>
    /// What the provider keeps of one item between reads: its configurations and properties (as
    /// the item configurations and properties fields show them) and, for a wall set, the counts of
    /// its components by kind (the wood wall component type fields). The field definitions take
    /// their names from these members.
    /// </summary>
    public class ItemDataCacheEntry
    {
        public string Configurations { get; set; }

        public string Properties { get; set; }

        public SetComponentCounts SetComponents { get; set; } = new SetComponentCounts();

        /// <summary>
        /// The component counts of a wall set, by kind.
        /// </summary>
        public class SetComponentCounts
        {
            public int Junctions { get; set; }

            public int Openings { get; set; }

            public int Subassemblies { get; set; }

            public int BeamPockets { get; set; }

            public int CustomComponents { get; set; }
        }
    }
}
