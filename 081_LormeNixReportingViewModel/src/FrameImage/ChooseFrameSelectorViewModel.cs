/*
 * Lets the user pick one frame selector from the supplied collection. SelectCommand is enabled
 * only for a non-null parameter. When the parameter is a FrameSelectorDescriptor, the command
 * stores it as SelectedItem and closes with a true result, so the caller can read SelectedItem
 * after the view closes.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.Controls;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	public class ChooseFrameSelectorViewModel : BaseViewModel
	{
		#region Private Fields
		private ICollection<FrameSelectorDescriptor> _frameSelectors;
		private FrameSelectorDescriptor _selectedItem;
		#endregion

		#region Public Properties
		public ICollection<FrameSelectorDescriptor> FrameSelectors
		{
			get { return _frameSelectors; }
		}

		public FrameSelectorDescriptor SelectedItem
		{
			get { return _selectedItem; }
		}
		#endregion

		#region Commands
		public DelegateCommand SelectCommand
		{
			get; private set;
		}
		#endregion

		public ChooseFrameSelectorViewModel(ICollection<FrameSelectorDescriptor> selectors)
		{
			_frameSelectors = selectors;
			SelectCommand = new DelegateCommand(OnSelect, CanSelect);
		}

		#region Private Methods
		private Boolean CanSelect(Object parameter)
		{
			return parameter != null;
		}

		private void OnSelect(Object parameter)
		{
			_selectedItem = parameter as FrameSelectorDescriptor;
			if (_selectedItem != null)
			{
				Close(true);
			}
		}
		#endregion

		#region Overrides
		public override bool CanClose(bool closeResult)
		{
			// Closing with a false result is always allowed. Only a true result is checked against
			// the base rules.
			return !closeResult || base.CanClose(closeResult);
		}
		#endregion
	}
}
