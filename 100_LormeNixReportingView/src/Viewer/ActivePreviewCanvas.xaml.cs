/*
 * An items control whose constructor loads its XAML content, with a Transform dependency property
 * that bindings or callers can set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LormeNix.Reporting.View.Viewer
{
	public partial class ActivePreviewCanvas : ItemsControl
	{
		/// <summary>
		/// The default is null, so no transform applies until one is assigned.
		/// </summary>
		public static readonly DependencyProperty CanvasRenderTransformProperty = DependencyProperty.Register(
			"CanvasRenderTransform", typeof(Transform), typeof(ActivePreviewCanvas), new PropertyMetadata(null));

		public ActivePreviewCanvas()
		{
			InitializeComponent();
		}

		public Transform CanvasRenderTransform
		{
			get { return (Transform)GetValue(CanvasRenderTransformProperty); }
			set { SetValue(CanvasRenderTransformProperty, value); }
		}
	}
}
