namespace LormeNix.Management.Common.UI.Ribbons
{
	using System.Windows.Controls;
	using System.Windows.Data;
	using LormeNix.Management.Common.UI.ApplicationMenu;

	/// <summary>
	/// What the shells' ribbons show beside their tabs: the name of the user signed in, from the
	/// shell's view model (its data context).
	/// </summary>
	public class RibbonTabPanelItemsUC : UserControl
	{
		public RibbonTabPanelItemsUC()
		{
			var userName = new TextBlock { VerticalAlignment = System.Windows.VerticalAlignment.Center };
			userName.SetBinding(TextBlock.TextProperty, new Binding(nameof(ShellViewModel.UserName)));
			Content = userName;
		}
	}
}
