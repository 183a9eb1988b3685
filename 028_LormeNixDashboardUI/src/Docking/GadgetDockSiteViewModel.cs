/*
 * Hosts the dashboard's docking layout. Docked gadgets come straight from the controller's
 * user-selected gadgets. Tool windows live in a local collection: it holds the gadget toolbox and,
 * while the controller's ShowInteractiveConditions flag is true, the interactive conditions panel.
 * The gadget most recently made active is tracked as LastSelectedGadget, and the apply, cancel and
 * reset delegate commands registered on the shared ribbon commands act on it. Any change to that
 * selection, and every command run, re-raises CanExecuteChanged. Cleanup undoes the command
 * registrations and the event subscription made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Common;
using LormeNix.Common.ComponentBroker.Base;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SecurityLogic;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;
using Prism.Commands;

namespace LormeNix.Dashboard.UI.Docking
{
	public class GadgetDockSiteViewModel : ObservableObject, ICleanupable
	{
		#region Private fields

		private readonly IDashboardController _controller;
		private readonly Ribbons.ManageConditionsCommands _commands;
		private readonly DelegateCommand _applyCommand;
		private readonly DelegateCommand _cancelCommand;
		private readonly DelegateCommand _resetCommand;
		
		private readonly InteractiveConditionsViewModel _conditionsViewModel;
		/// <summary>
		/// Survives focus changes: it stays set while a non-gadget docking item is active, so the
		/// ribbon commands keep acting on the last gadget the user worked with.
		/// </summary>
		private GadgetDockingItemViewModel _lastSelectedGadget;
		private DockingItemViewModel _activeDockingItem;
		
		#endregion

		#region Constructor

		public GadgetDockSiteViewModel(GadgetsToolboxViewModel gadgetsToolbox, IDashboardController controller, InteractiveConditionsViewModel conditionsViewModel, Ribbons.ManageConditionsCommands commands)
		{
			if (gadgetsToolbox == null)
			{ 
				throw new ArgumentNullException("gadgetsToolbox");
			}
			if (conditionsViewModel == null)
			{
				throw new ArgumentNullException("conditionsViewModel");
			}

			_toolItems.Add(gadgetsToolbox);

			if (controller.ShowInteractiveConditions.Value)
			{
				_toolItems.Add(conditionsViewModel);
			}

			_controller = controller;
		    _commands = commands;
			_conditionsViewModel = conditionsViewModel;

            _applyCommand = new DelegateCommand(ApplyConditions, CanApplyOrCancel);
            _cancelCommand = new DelegateCommand(CancelConditions, CanApplyOrCancel);
            _resetCommand = new DelegateCommand(ResetConditions, CanResetConditions);

            // Registration links these delegate commands into the shared ribbon commands; Cleanup
            // has to unregister them, or the shared commands keep running against this instance.
            _commands.ApplyCommand.RegisterCommand(_applyCommand);
            _commands.CancelCommand.RegisterCommand(_cancelCommand);
            _commands.ResetCommand.RegisterCommand(_resetCommand);

			_controller.ShowInteractiveConditions.PropertyChanged += ShowInteractiveConditions_PropertyChanged;
		}

		private readonly ObservableCollection<ToolItemViewModel> _toolItems = new ObservableCollection<ToolItemViewModel>();

		#endregion

		#region Public properties

		public IEnumerable<DockingItemViewModel> DockingItems
		{
			get { return _controller.UserSelectedGadgets; }
		}

		public IEnumerable<ToolItemViewModel> ToolItems
		{
			get { return _toolItems; }
		}

		public DockingItemViewModel ActiveDockingItem
		{
			get
			{
				return _activeDockingItem;
			}

			set
			{
				// Set returns true only when the value actually changed, so re-activating the same
				// item or clearing the active item to null leaves LastSelectedGadget untouched.
				if (Set(ref _activeDockingItem, value) && _activeDockingItem != null)
				{
					if (_activeDockingItem is GadgetDockingItemViewModel)
					{
						LastSelectedGadget = (GadgetDockingItemViewModel) _activeDockingItem;
					}
					else
					{
                        // A tool window became active. The last gadget stays selected unless the
                        // controller has no gadgets left, in which case the selection is cleared
                        // and the commands disable.
                        if (!_controller.UserSelectedGadgets.Any())
                        {
                            LastSelectedGadget = null;
                        }
					}
				}
			}
		}

		public GadgetDockingItemViewModel LastSelectedGadget
		{
			get { return _lastSelectedGadget; }
			private set
			{
				// Every real change re-evaluates the command states, since all three depend on
				// which gadget is selected.
				if (Set(ref _lastSelectedGadget, value))
				{
                    RefreshCommands();				    
				}
			}
		}

		public ObservableObject<bool> HideGadgetCloseButtons
		{
			get { return _controller.HideGadgetCloseButtons; }
		}

		#endregion

		#region Public methods

		public void CancelConditions()
		{
			if (_lastSelectedGadget != null)
			{
				_lastSelectedGadget.CancelConditions();
			}
            RefreshCommands();												
		}

		public void ResetConditions()
		{
			if (_lastSelectedGadget != null)
			{
				_lastSelectedGadget.ResetConditions();
			}
            RefreshCommands();												
		}

		public void Cleanup()
		{
			foreach (ICleanupable item in _toolItems.OfType<ICleanupable>())
			{
				item.Cleanup();
			}

		    _commands.ApplyCommand.UnregisterCommand(_applyCommand);
            _commands.CancelCommand.UnregisterCommand(_cancelCommand);
            _commands.ResetCommand.UnregisterCommand(_resetCommand);

            _controller.ShowInteractiveConditions.PropertyChanged -= ShowInteractiveConditions_PropertyChanged;

		    // Fields are cleared directly, bypassing the setters, so no change notification or
		    // command refresh is raised during teardown.
		    _lastSelectedGadget = null;
            _activeDockingItem = null;
		}

		#endregion

		#region Private methods

        /// <summary>
        /// Apply and Cancel are enabled only when a gadget is selected and it reports pending
        /// changes; with no gadget both are disabled.
        /// </summary>
        private bool CanApplyOrCancel()
        {
            return _lastSelectedGadget != null && 
                   _lastSelectedGadget.HasChanges;
        }

        private bool CanResetConditions()
        {
            if (_lastSelectedGadget != null)
			{
			    // Reset is offered only when the selected gadget's settings carry a business
			    // object metadata id.
			    return _lastSelectedGadget.Gadget.Settings.BusinessObjectMetadataId.HasValue;
			}   
            
		    return false;
        }

        private void ApplyConditions()
        {
            if (_lastSelectedGadget != null)
            {
                _lastSelectedGadget.ApplyConditions();
            }
            RefreshCommands();                                
        }

		/// <summary>
		/// Reacts to any property change on the flag object by reading its current Value. True adds
		/// the conditions panel to the tool windows, and false removes it; removing an absent item
		/// does nothing.
		/// </summary>
		private void ShowInteractiveConditions_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (_controller.ShowInteractiveConditions.Value)
			{
				_toolItems.Add(_conditionsViewModel);
			}
			else
			{
				_toolItems.Remove(_conditionsViewModel);
			}
		}

	    private void RefreshCommands()
	    {
            // Raises CanExecuteChanged on every DelegateCommand registered on each shared command,
            // not only on this instance's commands, so the combined enabled state of the ribbon
            // buttons is recomputed.
            _commands.ResetCommand.RegisteredCommands.OfType<DelegateCommand>().ToList().ForEach(x=>x.RaiseCanExecuteChanged());
            _commands.ApplyCommand.RegisteredCommands.OfType<DelegateCommand>().ToList().ForEach(x => x.RaiseCanExecuteChanged());
            _commands.CancelCommand.RegisteredCommands.OfType<DelegateCommand>().ToList().ForEach(x => x.RaiseCanExecuteChanged());
	    }
		#endregion
	}
}
