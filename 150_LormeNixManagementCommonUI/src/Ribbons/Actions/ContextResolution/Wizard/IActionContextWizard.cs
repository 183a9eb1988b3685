/*
 * A manual resolver driven as a step-by-step wizard over a settable list of controls, with back,
 * next, finish and cancel.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard
{
	using System.Collections.Generic;

	public interface IActionContextWizard : IActionContextManualResolver
	{
		IList<IActionContextWizardControl> Controls { get; set; }
		IActionContextWizardControl CurrentControl { get; }

		void Back();
		void Cancel();
		void Finish();
		void Next();
	}
}
