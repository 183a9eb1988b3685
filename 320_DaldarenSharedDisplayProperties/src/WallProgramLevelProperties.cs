using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program's wall settings (ProgramSettings.GetProgramSetting): whether a junction that the
    /// user did not change is shifted onto the edge of a flat stud by the program's own rule, and
    /// the sides walls are seen from in elevation and in the bottom plate view.
    /// </summary>
    [Serializable]
    public class WallProgramLevelProperties : PropertiesBase
    {
        public WallProgramLevelProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>Whether junctions are moved onto flat stud edges.</summary>
        public bool MoveJunction { get; set; }

        /// <summary>The side walls are seen from in elevation (their exterior face until the user chooses another).</summary>
        public Daldaren.Entity.GenericWallReferenceSide WallElevationViewSide { get; set; }

        /// <summary>The side walls' bottom plate views are drawn from (as built until the user chooses outside).</summary>
        public BottomPlateViewSide WallBottomPlateViewSide { get; set; }

        /// <summary>The rule applies until the user turns it off.</summary>
        public override void InitializeDefaultValues()
        {
            MoveJunction = true;
            WallElevationViewSide = Daldaren.Entity.GenericWallReferenceSide.External;
            WallBottomPlateViewSide = BottomPlateViewSide.UseConstruction;
        }
    }
}
