using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Mvvm.UI;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Projects.UI.Services.MultiFamily;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
	/// <summary>
	/// A ViewModel for the MultiFamilyGroup.
	/// </summary>
	public class MultiFamilyGroupViewModel : EmptyViewModel
	{
		private readonly IMultiFamilyProjectShellService _projectShellService;
		private readonly IProjectsController _controller;
		private readonly AsyncCommand _openProjectPlannerCommand;

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiFamilyGroupViewModel"/> class.
		/// </summary>
		/// <param name="projectShellService">The Project Shell Service.</param>
		/// <param name="controller">The controller.</param>
		public MultiFamilyGroupViewModel(IMultiFamilyProjectShellService projectShellService, IProjectsController controller)
		{
			_projectShellService = projectShellService;
			_controller = controller;
			// The command stays disabled until the current project has at least one order
			// transaction; CanOpenProjectPlanner is evaluated whenever the command re-queries its
			// state.
			_openProjectPlannerCommand = new AsyncCommand(OpenProjectPlanner, CanOpenProjectPlanner);
		}

		/// <summary>
		/// Command to Open Project Planner
		/// </summary>
		public ICommand OpenProjectPlannerCommand => _openProjectPlannerCommand;

		private async Task OpenProjectPlanner()
		{
			// The shell is saved before the planner reopens so that the planner works from the
			// current project state.
			_controller.ExecuteShellSave(false);
			await _projectShellService.ReopenProjectPlanner(_controller.CachedCurrentProject);
		}

		private bool CanOpenProjectPlanner()
		{
			// The null check must come first; otherwise reading OrderTransactions with no project
			// loaded would throw.
			return _controller.CachedCurrentProject != null && _controller.CachedCurrentProject.OrderTransactions.Any();
		}
	}
}
