namespace LormeNix.Foundation.UI.Controls
{
	/// <summary>
	/// A ribbon button that stays enabled whatever its command reports (as the pricing table's expand and
	/// collapse buttons, which work on the grid itself while the view's commands are busy or disabled).
	/// </summary>
	public class AlwaysEnabledRibbonButton : ActiproSoftware.Windows.Controls.Ribbon.Controls.Button
	{
		protected override bool IsEnabledCore => true;
	}
}
