// Stand-in for WPF's DesignerProperties (PresentationFramework; Mono has no WPF): the design-mode
// flag that value converters read on a failed conversion. It is an attached property, false unless
// a designer sets it, as at run time.
using System.Windows;

namespace System.ComponentModel
{
	public static class DesignerProperties
	{
		public static readonly DependencyProperty IsInDesignModeProperty =
			DependencyProperty.RegisterAttached("IsInDesignMode", typeof(bool), typeof(DesignerProperties), new PropertyMetadata(false));

		public static bool GetIsInDesignMode(DependencyObject element)
		{
			return (bool)element.GetValue(IsInDesignModeProperty);
		}
	}
}
