/*
 * Shows the truss import dialogs and turns the user's choices into return values. The first two
 * dialogs are resolved from the Unity container, titled by replacing the "<>" placeholder of a
 * resource text with a name, owned by the active window, and shown modally. A dialog closed
 * without confirmation yields false. The manual component dialog appears only for nailing or
 * boring settings; otherwise true comes back with no window shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Common.UI.Services;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Projects.UI.Dialogs;
using Unity;

namespace LormeNix.Projects.UI.Services.ImportSync
{
	/// <summary>
	/// Provides the truss dialog services.
	/// </summary>
	public sealed class TrussDialogService : DialogService, ITrussDialogService
	{
		#region Fields
		private readonly IUnityContainer _container;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TrussDialogService"/> class.
		/// </summary>
		/// <param name="container">The DI container.</param>
		public TrussDialogService(IUnityContainer container)
		{
			_container = container;
		}

		/// <inheritdoc cref="ITrussDialogService.ShowImportTrussOptionsDialog"/>
		public bool ShowImportTrussOptionsDialog(Component existingComponent, out bool applyToAll)
		{
			var result = false;
			var window = _container.Resolve<ImportTrussOptionsWindow>();
			var dialogTitle = Resource.Imported_Truss_Exists;
			window.ViewModel.Title = dialogTitle.Replace("<>", existingComponent.Name);
			window.ViewModel.IsProcessTrussOnly = true;
			window.Owner = this.FindActiveWindow();

			// ShowDialog returns bool?, and GetValueOrDefault treats null like false, so the view
			// model is read only after the user confirms.
			if (window.ShowDialog().GetValueOrDefault())
			{
				result = window.ViewModel.IsOverwriteTruss;
				applyToAll = window.ViewModel.IsApplyToAll;
			}
			else
			{
				// An out parameter must be assigned on every path, so a dismissed dialog reports
				// no apply-to-all.
				applyToAll = false;
			}

			return result;
		}

		/// <inheritdoc cref="ITrussDialogService.ShowImportTrussDuplicateRemovalWarningDialog"/>
		public bool ShowImportTrussDuplicateRemovalWarningDialog(string trussName, string pathInStructure, string pathInModel)
		{
			bool result = false;
			var window = _container.Resolve<ImportTrussRemovalWarning>();
			string dialogTitle = Resource.Imported_Truss_Exists;
			// Unlike the options dialog, the name is upper-cased here, and the result reports
			// IsApplyToAll, not an overwrite choice.
			window.ViewModel.Title = dialogTitle.Replace("<>", trussName.ToUpper());
			window.ViewModel.PathInStructure = pathInStructure;
			window.ViewModel.PathInModel = pathInModel;
			window.Owner = this.FindActiveWindow();

			if (window.ShowDialog().GetValueOrDefault())
			{
				result = window.ViewModel.IsApplyToAll;
			}

			return result;
		}

		/// <inheritdoc cref="ITrussDialogService.ShowManualComponentSettingsDialog"/>
		public bool? ShowManualComponentSettingsDialog(List<ManualComponentSetting> existingSettings)
		{
			// Defaults to true, so an empty list or one without nailing or boring settings counts
			// as accepted. When the dialog is shown, its raw bool? is returned, and null can reach
			// the caller.
			bool? result = true;
			if (existingSettings.Any(x => x.SettingType == ManualComponentSettingType.Nailing || x.SettingType == ManualComponentSettingType.Boring))
			{
				result = new SelectManualComponentDialog { Owner = this.FindActiveWindow(), ViewModel = new SelectManualComponentViewModel(existingSettings) }.ShowDialog();
			}

			return result;
		}
	}
}
