namespace Daldaren.Shared.DisplayProperties
{
    // The waste allowed on top of the wall sheathing and the loose plates the material reports
    // (part 186) list: whether any is, and how much, as a share or as a number of pieces.
    public partial class LengthRoundingSettings
    {
        /// <summary>Whether waste is added to the wall sheathing.</summary>
        public bool IncludeWallSheathingWasteFactor { get; set; }

        /// <summary>Whether the wall sheathing's waste is given as a share or as sheets.</summary>
        public WasteFactorTypes WallSheathingWasteFactorType { get; set; }

        /// <summary>The wall sheathing's waste as a share of its area (0.1 for 10 %).</summary>
        public float WallSheathingWasteFactorPercent { get; set; }

        /// <summary>The wall sheathing's waste as sheets added to each sheet material.</summary>
        public int WallSheathingWasteFactorQuantity { get; set; }

        /// <summary>Whether waste is added to the loose plates.</summary>
        public bool IncludeLoosePlateWasteFactor { get; set; }

        /// <summary>Whether the loose plates' waste is given as a share or as pieces.</summary>
        public WasteFactorTypes LoosePlateWasteFactorType { get; set; }

        /// <summary>The loose plates' waste as a share of their length (0.1 for 10 %).</summary>
        public float LoosePlateWasteFactorPercent { get; set; }

        /// <summary>The loose plates' waste as pieces added to each plate material.</summary>
        public int LoosePlateWasteFactorQuantity { get; set; }
    }
}
