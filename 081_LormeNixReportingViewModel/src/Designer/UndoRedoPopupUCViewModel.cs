/*
 * Backs a dropdown that undoes or redoes several actions at once. The owner sets ItemsSource to an
 * undo or redo stack; when the popup opens, up to 20 entries are copied from the top of the stack
 * into DisplayItems, and ExcessItems describes how many more exist. Selecting an entry marks it
 * and every entry before it and puts the action count in the button text, and executing it passes
 * that count, index plus one, to the command given to the constructor.
 */
using System.Collections.Generic;
using System.Windows.Input;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
#pragma warning disable 1591

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class UndoRedoPopupUCViewModel : BaseObservable
	{
		public enum UndoRedoTypes
		{
			Undo,
			Redo
		}

		/// <summary>
		/// One row of the popup; Description is fixed at construction, and IsSelected is set by
		/// SelectItems and raises change notification.
		/// </summary>
		public class UndoRedoDescriptor : BaseObservable
		{
			private string _description;

			public string Description
			{
				get { return _description; }
			}

            private bool _isSelected;

            public bool IsSelected
            {
                get { return _isSelected; }
                set
                {
                    UpdateProperty("IsSelected", ref _isSelected, value);
                }
            }

            public UndoRedoDescriptor(string description)
			{
				_description = description;
                _isSelected = false;
			}
		}

		/// <summary>
		/// Largest number of rows shown, and the threshold above which ExcessItems returns text.
		/// </summary>
		private const int maxListItems = 20;

        private string _infoCancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");

		/// <summary>
		/// Read only when the popup opens or ExcessItems is evaluated, so DisplayItems reflects the
		/// stack as it was when the popup opened.
		/// </summary>
		private Stack<UndoRedoAction> _itemsSource;

		private List<UndoRedoDescriptor> _displayItems;

		public List<UndoRedoDescriptor> DisplayItems
		{
			get { return _displayItems; }
			private set { UpdateProperty("DisplayItems", ref _displayItems, value); }
		}

		public Stack<UndoRedoAction> ItemsSource
		{
			set { _itemsSource = value; }
		}

		private UndoRedoTypes _undoRedoType;

		public UndoRedoTypes UndoRedoType
		{
			get { return _undoRedoType; }
		}

		public int MaxListItems
		{
			get { return maxListItems; }
		}
        		
		public string InfoCancelButtonText
		{
			get { return _infoCancelButtonText; }
			private set { UpdateProperty("InfoCancelButtonText", ref _infoCancelButtonText, value); }
		}
		
		/// <summary>
		/// Null when the stack holds 20 entries or fewer; 21 entries give 1 with the singular
		/// format, 23 give 3 with the plural format.
		/// </summary>
		public string ExcessItems
		{
			get
			{
				if (_itemsSource != null)
				{
					int excessDifference = _itemsSource.Count - MaxListItems;

					if (excessDifference < 1)
						return null;

					string format;
					
					if(excessDifference == 1)
						format = ReportingResourceHelper.GetResourceString("UndoRedoPopup_ExcessItemsSingularFormat");
					else
						format = ReportingResourceHelper.GetResourceString("UndoRedoPopup_ExcessItemsPluralFormat");

					return string.Format(format, excessDifference);
				}

				return null;
			}
		}

		#region ICommands

		public ICommand UndoRedoCommand { get; private set; }

		public ICommand DoUndoRedoCommand { get; private set; }

		public ICommand SelectItemsCommand { get; private set; }

		public ICommand PopupOpeningCommand { get; private set; }

		#endregion

		public UndoRedoPopupUCViewModel(UndoRedoTypes undoRedoType, ICommand undoRedoCommand)
		{
			_undoRedoType = undoRedoType;

			this.UndoRedoCommand = undoRedoCommand;
			this.DoUndoRedoCommand = new DelegateCommand(this.ExecuteUndoRedo, this.CanExecuteUndoRedo);
			this.SelectItemsCommand = new DelegateCommand(this.SelectItems);
			this.PopupOpeningCommand = new DelegateCommand(this.PopupOpening, this.CanExecutePopupOpeningCommand);
		}

        /// <summary>
        /// Opening is allowed only with a non-empty stack.
        /// </summary>
        private bool CanExecutePopupOpeningCommand(object obj)
        {
            return (this._itemsSource != null && this._itemsSource.Count > 0);
        }

		private void PopupOpening(object obj)
		{
			List<UndoRedoDescriptor> items = new List<UndoRedoDescriptor>();

            // Stack enumeration starts at the top, so the most recent action comes first; the loop
            // stops after min(20, count) entries.
            int endIteration = System.Math.Min(this.MaxListItems, this._itemsSource.Count);
			
			int i = 0;

			foreach (UndoRedoAction undoRedoAction in _itemsSource)
			{
                items.Add(new UndoRedoDescriptor(undoRedoAction.Description));

                if ((++i) >= endIteration)
				    break;
			}

            this.DisplayItems = items;
			
			OnPropertyChanged("ExcessItems");
		}

		/// <summary>
		/// The count sent to the command is the entry's position plus one; the third entry (index
		/// 2) asks for 3 steps, and an entry not in the list asks for 0.
		/// </summary>
		private bool CanExecuteUndoRedo(object parameter)
		{
			UndoRedoDescriptor descriptor = parameter as UndoRedoDescriptor;

            return (descriptor != null && this.UndoRedoCommand.CanExecute(this.GetItemIndex(descriptor) + 1));
		}

		private void ExecuteUndoRedo(object parameter)
		{
			UndoRedoDescriptor descriptor = parameter as UndoRedoDescriptor;

			if (descriptor != null)
			{
				this.UndoRedoCommand.Execute(this.GetItemIndex(descriptor) + 1);
			}
		}

		/// <summary>
		/// An item that is null or not in the list gives index -1, which clears every selection and
		/// restores the Cancel text.
		/// </summary>
		private void SelectItems(object obj)
		{
			UndoRedoDescriptor item = obj as UndoRedoDescriptor;

			int itemIndex = this.GetItemIndex(item);

			itemIndex = System.Math.Min(this.DisplayItems.Count, itemIndex);

			int i = 0;

			foreach (UndoRedoDescriptor displayItem in this.DisplayItems)
			{
				this.DisplayItems[i].IsSelected = i++ <= itemIndex;
			}

			this.SetInfoCancelButtonText(itemIndex);
		}

		private int GetItemIndex(UndoRedoDescriptor item)
		{
			return this.DisplayItems.IndexOf(item);
		}

		/// <summary>
		/// Index 0 uses the singular format and larger indexes the plural, each filled with the
		/// Undo or Redo word and the count index plus one.
		/// </summary>
		private void SetInfoCancelButtonText(int itemIndex)
		{
            if (itemIndex >= 0)
            {
                string type = ReportingResourceHelper.GetResourceString(this.UndoRedoType == UndoRedoTypes.Undo ?
                    "UndoRedo_Undo" : "UndoRedo_Redo");

                string format;

                if (itemIndex == 0)
                    format = ReportingResourceHelper.GetResourceString("UndoRedoPopup_ActionCountSingularFormat");
                else
                    format = ReportingResourceHelper.GetResourceString("UndoRedoPopup_ActionCountPluralFormat");

                string infoCancelText = string.Format(format, type, itemIndex + 1);

                this.InfoCancelButtonText = infoCancelText;
            }
            else
                this.InfoCancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");
		}
	}
}
