/*
 * Drives a dialog for reordering a list. ViewableItems holds the items in a CollectionView and
 * CurrentObject holds the picked item. MoveUpCommand and MoveDownCommand share MoveCmd, which
 * copies the list and shifts the picked item one place. It then wraps the result in a new view
 * with the moved item current and raises a change for ViewableItems. OkCommand closes with true
 * and CancelCommand with false, after which the caller reads ViewableItems for the new order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.Panel.OfsDataProvide.View;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.Reporting.ReportEngine.Entities;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.ViewModel
{
    public class ItemSortingViewModel : BaseViewModel
    {
        private ICommand okCmd = null;
        private ICommand cancelCmd = null;
        private ICommand moveUpCmd = null;
        private ICommand moveDownCmd = null;

        #region Classes

        internal class OkCmd : BaseCommand<ItemSortingViewModel>
        {
            #region Constructors
            public OkCmd(ItemSortingViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(true);
            }
            #endregion
        }
        internal class CancelCmd : BaseCommand<ItemSortingViewModel>
        {
            #region Constructors
            public CancelCmd(ItemSortingViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(false);
            }
            #endregion
        }
        /// <summary>
        /// goingUp true moves the picked item one place toward index 0; false moves it one place
        /// toward the end.
        /// </summary>
        internal class MoveCmd : BaseCommand<ItemSortingViewModel>
        {
            private readonly bool moveUp = true;
            public MoveCmd(ItemSortingViewModel viewModel, bool goingUp) : base(viewModel) { moveUp = goingUp; }
            public override void Execute(object parameter)
            {
                List<ViewableObject> list = new List<ViewableObject>(ViewModel.ViewableItems.Cast<ViewableObject>());
                ViewableObject currentValue = ViewModel.CurrentObject;
                // If CurrentObject is not in the list the index is -1; moving up then does
                // nothing, and moving down is refused as well.
                int currentIndex = list.IndexOf(currentValue);

                // Moves past either end are refused: up needs an index above 0, and down needs an
                // index below the last. Example: in [A, B, C] with B picked, moving up takes index
                // 1 to target 0, giving [B, A, C].
                if (currentIndex >= 0 && ((moveUp && currentIndex > 0) || (!moveUp && currentIndex < (list.Count - 1))))
                {
                    int targetIndex = moveUp ? (currentIndex - 1) : (currentIndex + 1);
                    // Removing before inserting keeps the target index valid. Moving B down in [A,
                    // B, C] removes it to leave [A, C], then inserts it at 2 to give [A, C, B].
                    list.RemoveAt(currentIndex);
                    list.Insert(targetIndex, currentValue);

                    // The view is replaced rather than edited, so the notification below is what
                    // makes bindings show the new order.
                    ViewModel.ViewableItems = new System.Windows.Data.CollectionView(list);
                    ViewModel.ViewableItems.MoveCurrentTo(currentValue);
                    ViewModel.OnPropertyChanged("ViewableItems");
                }
            }
        }
        #endregion

        /// <summary>
        /// The setter stores the view without notifying; MoveCmd raises the change itself after
        /// replacing it.
        /// </summary>
        private System.Windows.Data.CollectionView viewableObjects;
        public System.Windows.Data.CollectionView ViewableItems
        {
            get
            {
                return viewableObjects;
            }
            set
            {
                viewableObjects = value;
            }
        }

        /// <summary>
        /// MoveCmd never changes CurrentObject. The picked item stays the same object, so repeated
        /// moves keep shifting it.
        /// </summary>
        ViewableObject curObject;
        public ViewableObject CurrentObject
        {
            get
            {
                return this.curObject;
            }
            set
            {
                if (this.curObject != value)
                {
                    this.curObject = value;
                }
            }
        }

        readonly string titleName = null;
        public string Title => titleName;

        public ICommand OkCommand
        {
            get
            {
                if (this.okCmd == null)
                {
                    this.okCmd = new ItemSortingViewModel.OkCmd(this);
                }
                return this.okCmd;
            }
        }
        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCmd == null)
                {
                    this.cancelCmd = new ItemSortingViewModel.CancelCmd(this);
                }
                return this.cancelCmd;
            }
        }
        public ICommand MoveUpCommand
        {
            get
            {
                if (this.moveUpCmd == null)
                {
                    this.moveUpCmd = new ItemSortingViewModel.MoveCmd(this, true);
                }
                return this.moveUpCmd;
            }
        }
        public ICommand MoveDownCommand
        {
            get
            {
                if (this.moveDownCmd == null)
                {
                    this.moveDownCmd = new ItemSortingViewModel.MoveCmd(this, false);
                }
                return this.moveDownCmd;
            }
        }

        // -------------------------------------------------------------
        public ItemSortingViewModel(List<ViewableObject> objects, string windowName)
        {
            this.viewableObjects = new System.Windows.Data.CollectionView(objects);
            // objects must contain at least one item, because index 0 is read unconditionally and
            // an empty list throws here.
            this.curObject = objects[0];
            this.titleName = windowName;
        }   
    }
}
