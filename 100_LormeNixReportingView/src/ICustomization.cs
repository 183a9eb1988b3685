/*
 * Declares a load and a save of customization, each taking a WPF UIElement as the container or
 * control it concerns.
 */
using System.Windows;

namespace LormeNix.Reporting.View {
	public interface ICustomization {
		#region Interface
		void LoadContainerCustomization(UIElement container);
		void SaveContainerCustomization(UIElement control);
		#endregion
	}
}
