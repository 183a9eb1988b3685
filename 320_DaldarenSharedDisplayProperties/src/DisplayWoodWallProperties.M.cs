using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class DisplayWoodWallProperties
    {
        /// <summary>
        /// The view of a wall's own settings with what the wall is now (part 204's wood wall): its
        /// rakes, local bottom and top heights, whether its bottom is sheathed, the bundle it is
        /// stacked in, and what its plates tell; its common studs' and automatic sheathing's views
        /// are shown with it as parts (where the wall has them).
        /// </summary>
        public DisplayWoodWallProperties(WoodWallProperties properties, float minimumHeightOfTopRakes, float maximumHeightOfBottomRakes, bool sheathedBottom,
            float bottomHeight, float topHeight, bool isBottomRaked, bool isTopRaked, string bundleName,
            DisplayCommonStudProperties commonStudProperties, DisplayAutoSheetZoneProperties autoSheetZoneProperties, bool singleBottomPlate, bool doubleTopPlate)
            : this(properties, singleBottomPlate, doubleTopPlate)
        {
            MinimumHeightOfTopRakes = minimumHeightOfTopRakes;
            MaximumHeightOfBottomRakes = maximumHeightOfBottomRakes;
            SheathedBottom = sheathedBottom;
            BottomHeight = bottomHeight;
            TopHeight = topHeight;
            IsBottomRaked = isBottomRaked;
            IsTopRaked = isTopRaked;
            BundleName = bundleName ?? string.Empty;
            if (commonStudProperties != null)
                CompositeProperties.Add(commonStudProperties);
            if (autoSheetZoneProperties != null)
                CompositeProperties.Add(autoSheetZoneProperties);
        }

        /// <summary>The lowest height of the wall's top rakes (its top height where it has none).</summary>
        [Browsable(false)]
        public float MinimumHeightOfTopRakes { get; }

        /// <summary>The highest height of the wall's bottom rakes (its bottom height where it has none).</summary>
        [Browsable(false)]
        public float MaximumHeightOfBottomRakes { get; }

        /// <summary>True when a sheet zone the user placed sheathes the wall's bottom.</summary>
        [Browsable(false)]
        public bool SheathedBottom { get; }

        [Browsable(false)]
        public float BottomHeight { get; }

        [Browsable(false)]
        public float TopHeight { get; }

        [Browsable(false)]
        public bool IsBottomRaked { get; }

        [Browsable(false)]
        public bool IsTopRaked { get; }

        /// <summary>The bundle the wall is stacked in (empty while it is in none).</summary>
        [Browsable(false)]
        public string BundleName { get; }
    }
}
