/*
 * Routes a MaterialEntryMessage to the first view model in its list that accepts it, gives that
 * view model the stored user settings, and exposes it as ActiveViewModel for the dialog to show.
 * Disposing cleans up every view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Management.Settings;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
	public sealed class MaterialEntryConductor : ObservableObject, IDisposable
	{

		#region Fields

		private readonly IEnumerable<MaterialEntryViewModel> _viewModels;
		private MaterialEntryViewModel _activeViewModel;
        private ManagementUserSettings _userSettings = null;

		#endregion Fields

		#region Properties

		public MaterialEntryViewModel ActiveViewModel
		{
			get
			{
				return _activeViewModel;
			}
			private set
			{
				SetObject(ref _activeViewModel, value, "ActiveViewModel");
			}
		}
		#endregion Properties

		#region Constructors

		public MaterialEntryConductor(IEnumerable<MaterialEntryViewModel> viewModels)
		{
			if (viewModels == null)
			{
				throw new ArgumentNullException("viewModels");
			}

			// Copied into an array so that each FirstOrDefault scan walks the same fixed list
			// instead of re-running a lazy sequence.
			_viewModels = viewModels.ToArray();
		}
		#endregion Constructors

		#region Public Interface

		public bool CanHandle(MaterialEntryMessage message)
		{
			return _viewModels.FirstOrDefault(vm => vm.CanHandle(message)) != null;
		}
		public void Dispose()
		{
			// Every view model must implement ICleanupable, or the cast throws
			// InvalidCastException.
			foreach (var viewModel in _viewModels)
			{
				((ICleanupable)viewModel).Cleanup();
			}

			GC.SuppressFinalize(this);
		}
		/// <summary>
		/// Sets the appropriate view model to an active state
		/// </summary>
		/// <param name="message"></param>
		public void Handle(MaterialEntryMessage message)
		{
			var viewModel = _viewModels.FirstOrDefault(vm => vm.CanHandle(message));
			if (viewModel != null)
			{
				viewModel.UserSettings = this._userSettings;
				viewModel.Handle(message);
			}
			// Assigned even when no view model matched, which clears the previously active one to
			// null.
			ActiveViewModel = viewModel;
		}

		public void ResetActiveViewModel()
		{
			ActiveViewModel = null;

		}

        /// <summary>
        /// Only affects view models activated by later Handle calls.
        /// </summary>
        public void InitializeUserSettings(ManagementUserSettings userSettings )
        {
            this._userSettings = userSettings;
        }

		#endregion Public Interface

	}
}
