/*
 * View model holding the single ToolTip for the tooltip control, assigned through the base class's
 * Set helper.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.OnlineHelpClient.UI
{
  public class OnlineHelpTooltipUCViewModel : ObservableObject
  {
    private ToolTip _toolTip;

    public OnlineHelpTooltipUCViewModel()
    {

    }

    public ToolTip ToolTip
    {
      get { return this._toolTip; }
      set { this.Set(ref _toolTip, value); }
    }
  }
}
