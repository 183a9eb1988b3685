/*
 * Edits a tract master option combination and returns a bool.
 */
using LormeNix.Defaults;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;

namespace LormeNix.Projects.UI.Services
{
	public interface ITractDialogService
	{
		bool EditTractOptionCombination(TractMasterOptionModel tractMasterOption);
	}
}
