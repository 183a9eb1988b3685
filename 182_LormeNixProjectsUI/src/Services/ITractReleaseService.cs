/*
 * Creates a tract release from a TractReleaseBuilderEventArgs.
 */
using LormeNix.Common.UI.Events;

namespace LormeNix.Projects.UI.Services
{
	public interface ITractReleaseService
	{
		void CreateNewTractRelease(TractReleaseBuilderEventArgs args);
	}
}
