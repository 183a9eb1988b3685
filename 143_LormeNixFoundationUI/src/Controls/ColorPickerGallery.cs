using System.Linq;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// A ribbon gallery of colour brushes, one for each named WPF colour; picking one raises
	/// SelectedItemChanged with the brush.
	/// </summary>
	public class ColorPickerGallery : PopupGallery
	{
		public ColorPickerGallery()
		{
			ItemsSource = typeof(Colors).GetProperties()
				.Select(p => (Color)p.GetValue(null, null))
				.Select(c => new SolidColorBrush(c))
				.ToList();
		}
	}
}
