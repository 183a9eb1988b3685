using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// A button that opens its context menu under itself when clicked.
	/// </summary>
	public class DropDownButton : Button
	{
		protected override void OnClick()
		{
			base.OnClick();
			if (ContextMenu != null)
			{
				ContextMenu.PlacementTarget = this;
				ContextMenu.Placement = PlacementMode.Bottom;
				ContextMenu.DataContext = DataContext;
				ContextMenu.IsOpen = true;
			}
		}
	}
}
