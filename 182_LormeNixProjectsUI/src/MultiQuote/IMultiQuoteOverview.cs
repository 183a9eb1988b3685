/*
 * Declares a view contract exposing a settable multi-quote overview view model.
 */
namespace LormeNix.Projects.UI.MultiQuote
{
  public interface IMultiQuoteOverview
  {
    MultiQuoteOverviewViewModel ViewModel { get; set; }
  }
}
