using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program's wall settings (ProgramSettings.GetProgramSetting): whether a junction that the
    /// user did not change is shifted onto the edge of a flat stud by the program's own rule.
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

        /// <summary>The rule applies until the user turns it off.</summary>
        public override void InitializeDefaultValues()
        {
            MoveJunction = true;
        }
    }
}
