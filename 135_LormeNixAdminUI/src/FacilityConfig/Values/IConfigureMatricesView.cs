/*
 * View contract for matrix configuration: it switches to a layer tab by index and hit-tests mouse
 * events against a new-layer area.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public interface IConfigureMatricesView
    {
        ConfigureMatricesViewModel ViewModel { get; set; }

        void MoveToLayerTabItem(int idx);
		bool IsWithinNewLayerArea(GroupBox container, MouseButtonEventArgs e);
    }
}
