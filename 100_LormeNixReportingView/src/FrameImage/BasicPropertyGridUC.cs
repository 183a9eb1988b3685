using System.Windows.Controls;

namespace LormeNix.Reporting.View.FrameImage
{
    /// <summary>
    /// The property grid of the frame image style windows: it lists the grid items of a property
    /// set (<see cref="BasicPropertyGridCategoryItem"/> headings, each followed by its
    /// <see cref="BasicPropertyGridPropertyItem"/> rows) in the order given, each through the
    /// item template selector (the value editors the view model picks).
    /// </summary>
    public class BasicPropertyGridUC : ItemsControl
    {
        public BasicPropertyGridUC()
        {
            Grid.SetIsSharedSizeScope(this, true);
        }
    }
}
