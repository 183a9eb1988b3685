/*
 * One wizard step that exposes its selected contexts, raises an event when they change, and
 * accepts contexts offered to it.
 */
namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard
{
	using System;
	using System.Collections.Generic;

	public interface IActionContextWizardControl
	{
		IEnumerable<ActionContext> SelectedContexts { get; }

		event EventHandler SelectedContextsChangedEventHandler;

		void AcceptContext(IEnumerable<ActionContext> actionContexts);
	}
}
