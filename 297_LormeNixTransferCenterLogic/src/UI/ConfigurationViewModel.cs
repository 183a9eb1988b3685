/*
 * Abstract base for configuration screens that show one active sub view at a time in MainRegion.
 * It copies that view's Save and Cancel commands into its own SaveCommand and
 * CancelChangesCommand, or an always-disabled empty command when the view is not savable.
 * Initialize hooks region activation and the controller's SelectedItemChangedEvent. On each
 * navigation selection it asks the user to save or discard pending edits, then loads the node's
 * sub view, or reselects the previous node if the user declined. When credential validity changes,
 * every navigation node is shown or hidden and each one is reported to derived classes.
 */
using System;
using System.AddIn.Contract;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Security;
using System.Windows.Input;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.API;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.ViewModel;
using Unity;
using Unity.Exceptions;
using Unity.Resolution;
using Prism.Regions;
using System.Windows;
using System.Linq;
using Prism.Commands;

namespace LormeNix.TransferCenter.Logic.UI
{
	internal abstract class ConfigurationViewModel : RemotableViewModel
	{
		/// <summary>
		/// CanExecute is always false, so Save and Cancel show as disabled rather than null until a
		/// savable view becomes active, and again after it is removed.
		/// </summary>
		private readonly ICommand _emptyCommand = new DelegateCommand(() => { }, () => false);
		private readonly IUnityContainer _container;
		private readonly TransferCenterController _controller;
		private readonly Guid _shellId;
		private ICommand _saveCommand;
		private ICommand _cancelCommand;
		private bool _areCredentialsValid = true;
		private IntPtr? _ownerWindowHandle;

		protected readonly IUIService _uiService;

		public ConfigurationViewModel(IUnityContainer container, IUIService uiService, TransferCenterController controller, Guid shellId)
		{
			_container = container ?? throw new ArgumentNullException(nameof(container));
			_uiService = uiService ?? throw new ArgumentNullException(nameof(uiService));
			_controller = controller ?? throw new ArgumentNullException(nameof(controller));
			_shellId = shellId;
			_saveCommand = _emptyCommand;
			_cancelCommand = _emptyCommand;
		}
		public ICommand CancelChangesCommand
		{
			get => _cancelCommand;
			private set
			{
				// Reference comparison, so assigning the same command again raises no hook and no
				// change notification.
				if (_cancelCommand != value)
				{
					// The hook runs before the field changes so derived classes get both the old
					// and the new command, for example to move event subscriptions.
					OnCancelCommandChanged(_cancelCommand, value);
					_cancelCommand = value;
					OnPropertyChanged(nameof(CancelChangesCommand));
				}
			}
		}

		public ICommand SaveCommand
		{
			get => _saveCommand;
			private set
			{
				if (_saveCommand != value)
				{
					OnSaveCommandChanged(_saveCommand, value);
					_saveCommand = value;
					OnPropertyChanged(nameof(SaveCommand));
				}
			}
		}
		public IntPtr? OwnerWindowHandle
		{
			get => _ownerWindowHandle;
			set => Set(ref _ownerWindowHandle, value, nameof(OwnerWindowHandle));
		}

		protected abstract ConfigurationNavigationViewModel NavigationViewModel
		{
			get;
		}

		protected abstract IRegion MainRegion
		{
			get;
		}

		protected IUnityContainer Container
			=> _container;

		protected TransferCenterController Controller
			=> _controller;

		protected Guid ShellId
			=> _shellId;

		protected bool AreCredentialsValid
		{
			get => _areCredentialsValid;
			set
			{
				// Set returns true only on a real change, so assigning the current value does not
				// walk the navigation tree again.
				if (Set(ref _areCredentialsValid, value, nameof(AreCredentialsValid)))
				{
					if (NavigationViewModel != null)
					{
						ShowNavigationNodes(NavigationViewModel.RootNode, value);
					}
				}
			}
		}

		/// <summary>
		/// Walks depth-first, parent before children, and reports node.IsVisible as read after the
		/// request rather than the requested flag.
		/// </summary>
		private void ShowNavigationNodes(NavigationNode node, bool show)
		{
			node.RequestVisibility(show);
			OnNodeVisibilityChanged(new NavigationNodeVisibilityEventArgs(node.Key, node.IsVisible));
			foreach (var childNode in node.Children)
			{
				ShowNavigationNodes(childNode, show);
			}

		}

		public virtual void Initialize(Configuration config)
		{
			if (config == null)
				throw new ArgumentNullException("config");

			// MainRegion must be available here, so derived classes need their region ready before
			// this base Initialize runs.
			MainRegion.ActiveViews.CollectionChanged += ActiveViewsCollectionChanged;
			_controller.Subscribe<SelectedItemChangedEvent, SelectedItemChangedEventArgs>(OnSelectedItemChanged);
		}

		/// <summary>
		/// Returns true when leaving the current page is allowed, and true with nothing to ask when
		/// no region view is dirty. A view counts as dirty when its SaveCommand can execute. Yes
		/// saves, No discards, and Cancel or any other answer blocks. The first blocking answer
		/// stops the loop, so later views are not asked.
		/// </summary>
		protected bool PromptSaveCancelDialog()
		{
			bool result = true;
			var savableVMs = GetCurrentSavableViewModels();
			foreach (var savableVM in savableVMs)
			{
				if (savableVM.SaveCommand.CanExecute(null))
				{
					var resultOfSave = _uiService.ShowConfirmDialog(null, 
						                                            LormeNix.TransferCenter.Logic.Properties.Resources.System_Question_Cancel_Msg, 
						                                            LormeNix.TransferCenter.SharedTypes.Properties.Resources.TransferCenterDisplayName, 
						                                            MessageBoxExButton.YesNoCancel, 
						                                            _ownerWindowHandle);
					switch (resultOfSave)
					{
						case ResultValue.Yes:
							// The save command can set Cancel on these args to refuse, for example
							// on failed validation, and that also blocks navigation.
							CancelEventArgs save = new CancelEventArgs();
							savableVM.SaveCommand.Execute(save);
							if (save.Cancel)
							{
								result = false;
							}
							break;
						case ResultValue.No:
							savableVM.CancelChangesCommand.Execute(null);
							break;
						case ResultValue.Cancel:
							result = false;
							break;
						default:
							result = false;
							break;
					}
					// This check is necessary because we could loop through multiple viewmodels not finding a dirty one
					// to save and in the end the user doesn't want to leave the page.
					if(result == false)
					{
						break;
					}
				}
			}
			return result;
		}

		#region Virtual Methods
		protected virtual void OnUserCredentialsChanged(UserCredentialsChangedArgs e)
		{
			// Setting this to false hides the whole navigation tree and setting it to true shows
			// it again, through the AreCredentialsValid setter.
			AreCredentialsValid = e.AreValid;
		}
		protected virtual void OnCancelCommandChanged(ICommand oldCommand, ICommand newCommand)
		{
		}

		protected virtual void OnSaveCommandChanged(ICommand oldCommand, ICommand newCommand)
		{
		}

		protected virtual void OnNodeVisibilityChanged(NavigationNodeVisibilityEventArgs args)
		{
		}
		#endregion

		#region Private Methods
		private void OnSelectedItemChanged(SelectedItemChangedEventArgs e)
		{
			NavigationNode node = e.Data as NavigationNode;
			// Because && short-circuits, a node whose Key is empty is never prompted for. It goes
			// straight to the else branch, which reselects the previous node.
			if ((node == null || node.Key != string.Empty) && PromptSaveCancelDialog())
			{
				if (node != null)
				{
					try
					{
						// If loading fails on a node other than the user options node, the error
						// is logged and selection falls back to the user options node. If it fails
						// on that node, the exception is rethrown unless it is a resolution
						// failure for a type other than "UserOptionsView".
						OnShowNodeSubViews(node);
					}
					catch (Exception ex)
					{
						if (NavigationViewModel != null && NavigationViewModel.SelectedNavigationNode.Key != ConfigurationNavigationNodeFactory.UserOptionsKey)
						{
							SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
							// Set before changing the selection so the fallback is treated as
							// already confirmed.
							NavigationViewModel.SelectionConfirmed = true;
							NavigationViewModel.SelectedNavigationNode = NavigationViewModel.RootNode.Find(ConfigurationNavigationNodeFactory.UserOptionsKey);
						}
						else
						{
							var resolutionException = ex as ResolutionFailedException;
							if (resolutionException != null &&
								resolutionException.TypeRequested != "UserOptionsView")
							{
								SuiteLogger.Instance.WriteError(ExceptionHelper.GetExceptionDescription(ex));
							}
							else
							{
								throw;
							}
						}
					}
				}
			}
			else
			{
				NavigationNode old = e.OldData as NavigationNode;
				if (old != null && NavigationViewModel != null)
				{
					// The old key is looked up in the live tree so the navigation view model is
					// handed its own node instance.
					var oldNode = NavigationViewModel.RootNode.Find(old.Key);
					if (oldNode != null)
					{
						NavigationViewModel.SelectedNavigationNode = oldNode;
					}
				}
			}
			if (NavigationViewModel != null)
			{
				// Runs on every path that does not throw, whether the change was accepted, refused
				// or redirected.
				NavigationViewModel.SelectionConfirmed = true;
			}
		}

		private IEnumerable<ISavableViewModel> GetCurrentSavableViewModels()
		{
			if (MainRegion == null)
			{
				return Enumerable.Empty<ISavableViewModel>();
			}

			// Only FrameworkElement views whose DataContext implements ISavableViewModel are kept.
			// The result is built once as an array, so the prompt loop walks a fixed list.
			var result = MainRegion.Views.OfType<FrameworkElement>().
					Select(fe => fe.DataContext).
					OfType<ISavableViewModel>().ToArray();
			return result;
		}

		private void OnShowNodeSubViews(NavigationNode node)
		{
			// Deactivation comes first so only the node's view ends up active.
			PresentationManager.DeactivateLoadedViews(MainRegion);

			if (node.SubViewType != null)
			{
				// The override name must match the sub view's constructor parameter name for the
				// shell id to reach it.
				ParameterOverride shellIdParam = new ParameterOverride("shellId", _shellId);
				var subView = Container.Resolve(node.SubViewType, shellIdParam) as FrameworkElement;
				MainRegion.Add(subView);
			}
			// With no SubViewType the first view already in the region is activated, if there is
			// one.
			if (MainRegion.Views.Any())
			{
				MainRegion.Activate(MainRegion.Views.First());
			}
		}

		private void ActiveViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			

			switch (e.Action)
			{
				case NotifyCollectionChangedAction.Add:
					// Single() expects exactly one active view and throws otherwise. A view
					// without a savable DataContext falls through to Remove, which resets both
					// commands.
					var savableVM = (MainRegion.ActiveViews.Single() as FrameworkElement).DataContext as ISavableViewModel;
					if(savableVM == null)
					{
						goto case NotifyCollectionChangedAction.Remove;
					}
					SaveCommand = savableVM.SaveCommand;
					CancelChangesCommand = savableVM.CancelChangesCommand;
					break;
				case NotifyCollectionChangedAction.Remove:
					SaveCommand = _emptyCommand;
					CancelChangesCommand = _emptyCommand;
					break;
				// Replace, Move and Reset leave the current commands unchanged.
				default:
					break;
			}
		}
		#endregion Private Methods
	}
}
