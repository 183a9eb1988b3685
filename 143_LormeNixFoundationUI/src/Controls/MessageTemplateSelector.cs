using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using Prism.Mvvm;

namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// Selects a message template in the message box based on its icon type
	/// </summary>
	public class MessageTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Comparison is by reference, so only the exact SystemIcons instances match. Any other
		/// icon, including null, gets the error template.
		/// </summary>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			string key;

			// Choose template based on icon
			if(item == SystemIcons.Information)
			{
				key = "informationMessage";
			}
			else if(item == SystemIcons.Question)
			{
				key = "questionMessage";
			}
			else if(item == SystemIcons.Warning)
			{
				key = "warningMessage";
			}
			else
			{
				key = "errorMessage";
			}
			// The lookup climbs the container's resource tree. FindResource throws if the key is
			// missing, and a container that is not a FrameworkElement throws a
			// NullReferenceException.
			return (container as FrameworkElement).FindResource(key) as DataTemplate;
		}
	}
}
