// Stand-in for WPF's validation rule types (System.Windows.Controls; Mono has no WPF): the base of the
// suite's input rules (part 143's RuleBase), its step and its result, so rules run in tests.
using System.Globalization;

namespace System.Windows.Controls
{
	public enum ValidationStep
	{
		RawProposedValue,
		ConvertedProposedValue,
		UpdatedValue,
		CommittedValue,
	}

	public abstract class ValidationRule
	{
		protected ValidationRule() : this(ValidationStep.RawProposedValue, false)
		{
		}

		protected ValidationRule(ValidationStep validationStep, bool validatesOnTargetUpdated)
		{
			ValidationStep = validationStep;
			ValidatesOnTargetUpdated = validatesOnTargetUpdated;
		}

		public ValidationStep ValidationStep { get; set; }

		public bool ValidatesOnTargetUpdated { get; set; }

		public abstract ValidationResult Validate(object value, CultureInfo cultureInfo);
	}

	public class ValidationResult
	{
		public ValidationResult(bool isValid, object errorContent)
		{
			IsValid = isValid;
			ErrorContent = errorContent;
		}

		public static ValidationResult ValidResult { get; } = new ValidationResult(true, null);

		public bool IsValid { get; }

		public object ErrorContent { get; }
	}
}
