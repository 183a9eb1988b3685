using System;

namespace Daldaren.Shared.DisplayProperties.Stacking
{
    /// <summary>
    /// How a stacked wall panel is shown (a wood wall keeps its own while it stands in a stack).
    /// </summary>
    [Serializable]
    public class DisplayStackedWallPanelProperties : DisplayStackedPanelProperties
    {
    }
}
