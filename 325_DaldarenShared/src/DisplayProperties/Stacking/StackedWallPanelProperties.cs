using System;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Stacking
{
    /// <summary>
    /// What a stacked wall panel shows of itself (part 204's wood wall fills it once and keeps
    /// it until its stacking cache is refreshed): its name, its length, height, thickness and
    /// manufactured height, whether it stands inside or outside, its level, whether it is
    /// sheathed, and its shipping weight.
    /// </summary>
    [Serializable]
    public class StackedWallPanelProperties : PropertiesBase
    {
        public StackedWallPanelProperties()
        {
            InitializeDefaultValues();
        }

        public override void InitializeDefaultValues()
        {
            Name = string.Empty;
            Location = string.Empty;
            LevelName = string.Empty;
        }

        public string Name { get; set; }

        public float Length { get; set; }

        public float Height { get; set; }

        public float Thickness { get; set; }

        public float ManufacturedHeight { get; set; }

        /// <summary>Where the wall stands (its interior or exterior location), as text.</summary>
        public string Location { get; set; }

        public string LevelName { get; set; }

        public bool Sheathed { get; set; }

        public float Weight { get; set; }
    }
}
