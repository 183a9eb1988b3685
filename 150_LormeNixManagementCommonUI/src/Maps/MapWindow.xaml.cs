/*
 * WPF window that exposes its DataContext as a typed view model and passes cleanup on to its map
 * element.
 */
using System.Windows;

namespace LormeNix.Management.Common.UI.Maps;

public partial class MapWindow : Window
{
	public MapWindowViewModel ViewModel
	{
		get
		{
			return (MapWindowViewModel)base.DataContext;
		}
		set
		{
			if (value != base.DataContext)
			{
				base.DataContext = value;
			}
		}
	}

	public MapWindow()
	{
		InitializeComponent();
	}

	public void Cleanup()
	{
		_bingMap.Cleanup();
	}
}
