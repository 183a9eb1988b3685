/*
 * Holds Then and Else as dependency properties; because the type is a Freezable, they can take
 * bindings and resource references when the converter is declared in XAML.
 */
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI.Converters
{
	public abstract class IfElseConverterBase : Freezable
	{
		public static readonly DependencyProperty ThenProperty = DependencyProperty.Register(nameof(Then), typeof(object), typeof(IfElseConverterBase));

		public static readonly DependencyProperty ElseProperty = DependencyProperty.Register(nameof(Else), typeof(object), typeof(IfElseConverterBase));

		public object Then
		{
			get { return GetValue(ThenProperty); }
			set { SetValue(ThenProperty, value); }
		}

		public object Else
		{
			get {return GetValue(ElseProperty);}
			set {SetValue(ElseProperty, value);}
		}
	}
}
