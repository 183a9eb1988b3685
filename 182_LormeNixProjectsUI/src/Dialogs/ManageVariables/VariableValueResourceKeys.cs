/*
 * Provides a shared resource key for the variable value style, created on first access and reused
 * afterwards, pairing this type with the name "VariableValueStyle".
 */
using System.Windows;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
	public static class VariableValueResourceKeys
	{
		#region Data Templates

        private static ComponentResourceKey _variableValueStyle;
		public static ResourceKey VariableValueStyle
		{
			get
			{
			    return _variableValueStyle ?? (_variableValueStyle = new ComponentResourceKey(typeof(VariableValueResourceKeys), "VariableValueStyle"));
			}
		}

		#endregion
	}
}
