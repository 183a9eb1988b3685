/*
 * Drives a two-list dialog in which items move between an include list and an exclude list. Each
 * list is a CollectionView, and CurrentInclude and CurrentExclude hold the item picked on each
 * side. MoveCmd, shared by IncludeCommand and ExcludeCommand, rebuilds both views from copies
 * after moving the picked item, sets each view's current item, and raises change notifications so
 * bindings pick up the new views. OkCommand closes with true and CancelCommand with false; the
 * caller then reads the two views.
 */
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

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.ViewModel
{
    public class ItemSelectingViewModel : BaseViewModel
    {
        private ICommand okCmd = null;
        private ICommand cancelCmd = null;
        private ICommand includeCmd = null;
        private ICommand excludeCmd = null;

        #region Classes

        internal class OkCmd : BaseCommand<ItemSelectingViewModel>
        {
            #region Constructors
            public OkCmd(ItemSelectingViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(true);
            }
            #endregion
        }
        internal class CancelCmd : BaseCommand<ItemSelectingViewModel>
        {
            #region Constructors
            public CancelCmd(ItemSelectingViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(false);
            }
            #endregion
        }
        /// <summary>
        /// One class serves both directions. With include true it moves the picked exclude item
        /// into the include list; with include false it moves the picked include item into the
        /// exclude list.
        /// </summary>
        internal class MoveCmd : BaseCommand<ItemSelectingViewModel>
        {
            private readonly bool include = true;
            public MoveCmd(ItemSelectingViewModel viewModel, bool include) : base(viewModel) { this.include = include; }
            public override void Execute(object parameter)
            {
                // Both lists are copied out of the current views, so the lists given to the
                // constructor are left unchanged and the views are replaced rather than edited.
                List<ViewableObject> otherList =
                    this.include ?
                    new List<ViewableObject>(ViewModel.ViewableExcludeItems.Cast<ViewableObject>()) :
                    new List<ViewableObject>(ViewModel.ViewableIncludeItems.Cast<ViewableObject>());
                List<ViewableObject> currentList =
                    this.include ?
                    new List<ViewableObject>(ViewModel.ViewableIncludeItems.Cast<ViewableObject>()) :
                    new List<ViewableObject>(ViewModel.ViewableExcludeItems.Cast<ViewableObject>());
                // The item to move comes from the source side: CurrentExclude when including,
                // CurrentInclude when excluding. If nothing is picked, the command does nothing.
                ViewableObject currentValue = include ? ViewModel.CurrentExclude : ViewModel.CurrentInclude;
                if (currentValue != null)
                {
                    // Example: include is [A], exclude is [B, C] and CurrentExclude is B.
                    // Including gives exclude [C] and include [A, B], with C current on the
                    // exclude side and B current on the include side.
                    otherList.Remove(currentValue);
                    currentList.Add(currentValue);

                    if (this.include)
                    {
                        ViewModel.ViewableExcludeItems = new System.Windows.Data.CollectionView(otherList);
                        ViewModel.ViewableIncludeItems = new System.Windows.Data.CollectionView(currentList);

                        // The source side makes its first remaining item current, if any is left.
                        // The destination side makes the moved item current.
                        if (otherList.Count > 0)
                            ViewModel.ViewableExcludeItems.MoveCurrentTo(otherList[0]);
                        ViewModel.ViewableIncludeItems.MoveCurrentTo(currentValue);
                    }
                    else
                    {
                        ViewModel.ViewableExcludeItems = new System.Windows.Data.CollectionView(currentList);
                        ViewModel.ViewableIncludeItems = new System.Windows.Data.CollectionView(otherList);

                        ViewModel.ViewableExcludeItems.MoveCurrentTo(currentValue);
                        if (otherList.Count > 0)
                            ViewModel.ViewableIncludeItems.MoveCurrentTo(otherList[0]);
                    }
                    // The setters raise no notification, so these two calls are what tell bindings
                    // that both views were replaced.
                    ViewModel.OnPropertyChanged("ViewableIncludeItems");
                    ViewModel.OnPropertyChanged("ViewableExcludeItems");
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The setter stores the view without notifying. Code that replaces the view must raise the
        /// change itself, as MoveCmd does.
        /// </summary>
        private System.Windows.Data.CollectionView viewableIncludeObjects;
        public System.Windows.Data.CollectionView ViewableIncludeItems 
        { 
            get
            {
                return viewableIncludeObjects;
            }
            set
            {
                viewableIncludeObjects = value;
            }
        }

        private System.Windows.Data.CollectionView viewableExcludeObjects;
        public System.Windows.Data.CollectionView ViewableExcludeItems
        {
            get
            {
                return viewableExcludeObjects;
            }
            set
            {
                viewableExcludeObjects = value;
            }
        }

        ViewableObject curIncludeObject;
        public ViewableObject CurrentInclude
        {
            get
            {
                return this.curIncludeObject;
            }
            set
            {
                // The equality check only skips a redundant store; no change event is raised in
                // either case.
                if (this.curIncludeObject != value)
                {
                    this.curIncludeObject = value;
                }
            }
        }

        ViewableObject curExcludeObject;
        public ViewableObject CurrentExclude
        {
            get
            {
                return this.curExcludeObject;
            }
            set
            {
                if (this.curExcludeObject != value)
                {
                    this.curExcludeObject = value;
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
                    this.okCmd = new ItemSelectingViewModel.OkCmd(this);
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
                    this.cancelCmd = new ItemSelectingViewModel.CancelCmd(this);
                }
                return this.cancelCmd;
            }
        }
        public ICommand IncludeCommand
        {
            get
            {
                if (this.includeCmd == null)
                {
                    this.includeCmd = new ItemSelectingViewModel.MoveCmd(this, true);
                }
                return this.includeCmd;
            }
        }
        public ICommand ExcludeCommand
        {
            get
            {
                if (this.excludeCmd == null)
                {
                    this.excludeCmd = new ItemSelectingViewModel.MoveCmd(this, false);
                }
                return this.excludeCmd;
            }
        }
        #endregion

        // -------------------------------------------------------------
        public ItemSelectingViewModel(List<ViewableObject> include, List<ViewableObject> exclude, string windowName)
        {
            // Each side starts with its first item picked when it has any, so a move works without
            // a prior pick. An empty side leaves its current item null, and moves out of that side
            // do nothing.
            this.viewableIncludeObjects = new System.Windows.Data.CollectionView(include);
            if (include.Count > 0)
            {
                this.curIncludeObject = include[0];
            }
            this.viewableExcludeObjects = new System.Windows.Data.CollectionView(exclude);
            if (exclude.Count > 0)
            {
                this.curExcludeObject = exclude[0];
            }
            this.titleName = windowName;
        }   
    }
}
