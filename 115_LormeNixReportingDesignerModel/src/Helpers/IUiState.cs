/*
 * Declares the UI state as a sequence of selected item strings.
 */
using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
	public interface IUiState
	{
		IEnumerable<string> SelectedItems { get; }
	}
}
