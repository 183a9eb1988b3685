/*
 * WPF user control for the map gadget that keeps its view model as the DataContext. Cleanup passes
 * the release on to the hosted map control, and the view model calls it when disposing.
 */
using System.Windows.Controls;

namespace LormeNix.Fusion.Gadgets.Map
{
    /// <summary>
    /// Interaction logic for MapGadget.xaml
    /// </summary>
    public partial class MapGadget : UserControl, IMapGadget
    {
        public MapGadget()
        {
            this.InitializeComponent();
        }

        public MapGadgetViewModel ViewModel
        {
            get { return this.DataContext as MapGadgetViewModel; }
            set
            {
                if (this.DataContext != value)
                {
                    this.DataContext = value;
                }
            }
        }

        public void Cleanup()
        {
            this._bingMap.Cleanup();
        }
    }
}
