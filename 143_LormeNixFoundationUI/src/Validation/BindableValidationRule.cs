/*
 * Lets a ValidationRule be supplied through data binding: ValidationRule is not a
 * DependencyObject, so this Freezable stores the rule in an attached dependency property that can
 * be the target of a binding. DynamicValidationRule reads the rule back from here at each
 * validation.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Validation
{
	public class BindableValidationRule : Freezable
	{
		public static readonly DependencyProperty RuleProperty =
			DependencyProperty.RegisterAttached("Rule", typeof(ValidationRule), typeof(BindableValidationRule), null);

		public static ValidationRule GetRule(DependencyObject owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			return (ValidationRule)owner.GetValue(RuleProperty);
		}

		public static void SetRule(DependencyObject owner, ValidationRule value)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			owner.SetValue(RuleProperty, value);
		}

		public ValidationRule Rule
		{
			// The instance property reads and writes the attached property on this object itself.
			get { return GetRule(this); }
			set { SetRule(this, value); }
		}

		protected override Freezable CreateInstanceCore()
		{
			// Required by Freezable so that clones are of this type.
			return new BindableValidationRule();
		}
	}
}
