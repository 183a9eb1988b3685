using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls
{
	public partial class AlmedexTextBox
	{
		/// <summary>
		/// The label of the box (the admin screens' matrix view sets it to the text block beside it);
		/// it names the box to accessibility clients.
		/// </summary>
		public static readonly DependencyProperty LinkedTextBlockProperty =
			DependencyProperty.Register("LinkedTextBlock", typeof(TextBlock), typeof(AlmedexTextBox),
				new FrameworkPropertyMetadata(null, (d, e) => AutomationProperties.SetLabeledBy(d, (UIElement)e.NewValue)));

		public TextBlock LinkedTextBlock
		{
			get { return (TextBlock)GetValue(LinkedTextBlockProperty); }
			set { SetValue(LinkedTextBlockProperty, value); }
		}
	}
}
