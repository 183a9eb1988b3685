/*
 * Describes the interactive conditions tool window: its name, title and icon, and that it docks on
 * the bottom edge and starts auto-hidden. It also passes the dialog service it receives on to
 * whatever binds to CommonDialogService.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Dashboard.UI.Properties;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Resources;
using ActiproSoftware.Windows.Controls;

namespace LormeNix.Dashboard.UI.Docking
{
    using Resources = LormeNix.Dashboard.UI.Properties.Resources;
	public class InteractiveConditionsViewModel : ToolItemViewModel
	{
		private readonly ICommonDialogService _commonDialogService;

		public InteractiveConditionsViewModel(ICommonDialogService commonDialogService)
		{
			_commonDialogService = commonDialogService;

			Name = GetType().Name;
			Title = Resources.InteractiveConditionsTitle;
			DefaultDockSide = Side.Bottom;
			IsInitiallyAutoHidden = true;
			ImageSource = ResourceKeys.InteractiveConditions16Image;
		}

		public ICommonDialogService CommonDialogService
		{
			get { return _commonDialogService; }
		}
	}
}
