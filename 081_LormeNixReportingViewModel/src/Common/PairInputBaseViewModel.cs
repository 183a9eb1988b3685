/*
 * An empty view-model base that adds nothing to BaseViewModel.
 */
namespace LormeNix.Reporting.ViewModel.Common
{
	public class PairInputBaseViewModel : BaseViewModel
	{
		public PairInputBaseViewModel()
		{
		}
	}
}
