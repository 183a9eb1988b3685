/*
 * Names a display-modifier setting and exposes the property modifier collection it holds.
 */
#region Using Directives


#endregion // Using Directives

namespace LormeNix.DisplayProperties.Filters
{
	public interface IDisplayPropertyModifierSetting {
		string DisplayModifierName { get; }
		IDisplayPropertyModifierCollection PropertyModifierCollection { get; }
	}
}
