/*
 * Provides a dialog view model for picking one item from a list shown in a combo box.
 * ViewableObject wraps any object with a display name and a Guid, and its ToString returns the
 * name so list controls can show it. ComboSelectorViewModel wraps the caller's list in a
 * CollectionView and holds the chosen item in CurrentObject. OkCommand closes the dialog with true
 * and CancelCommand with false; afterwards the caller reads CurrentObject.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Reporting.Panel.OfsDataProvide.ViewModel
{
    /// <summary>
    /// Pairs a display name and an id with the object they stand for. GetObject hands back the
    /// wrapped object as given to the constructor.
    /// </summary>
    public class ViewableObject
    {
        readonly string name = string.Empty;
        readonly Guid id = Guid.Empty;
        readonly object viewedObject;
        public ViewableObject(string name, Guid id, object viewed)
        {
            this.name = name;
            this.id = id;
            this.viewedObject = viewed;
        }
        public string Name => this.name;
        public Guid GetID()
        {
            return this.id;
        }
        public object GetObject()
        {
            return this.viewedObject;
        }
        /// <summary>
        /// Returning Name lets item controls that fall back to ToString show the name without a
        /// template.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }

    // -------------------------------------------------------------
    public class ComboSelectorViewModel : BaseViewModel
    {
        private ICommand okCmd = null;
        private ICommand cancelCmd = null;


        #region Classes

        internal class OkCmd : BaseCommand<ComboSelectorViewModel>
        {
            #region Constructors
            public OkCmd(ComboSelectorViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(true);
            }
            #endregion
        }
        internal class CancelCmd : BaseCommand<ComboSelectorViewModel>
        {
            #region Constructors
            public CancelCmd(ComboSelectorViewModel viewModel) : base(viewModel) { }
            #endregion
            #region Methods
            public override void Execute(object parameter)
            {
                ViewModel.Close(false);
            }
            #endregion
        }
        #endregion

        #region Properties
        private readonly System.Windows.Data.CollectionView viewableObjects;
        public System.Windows.Data.CollectionView ViewableItems => viewableObjects;

        /// <summary>
        /// Starts as the initial value passed to the constructor and is not checked against the
        /// list. The setter stores the value without raising a change notification.
        /// </summary>
        ViewableObject currentSelection;
        public ViewableObject CurrentObject
        {
            get
            {
                return this.currentSelection;
            }
            set
            {                
                this.currentSelection = value;
            }
        }

        readonly string comboLabel = string.Empty;
        public string ComboBoxLabel
        {
            get
            {
                // A null or empty label is handed to the view as an empty string.
                if (string.IsNullOrEmpty(this.comboLabel))
                    return String.Empty;
                return this.comboLabel;
            }
        }

        readonly string windowLabel = string.Empty;
        public string WindowTitle => this.windowLabel;

        /// <summary>
        /// Created on first read and kept, so every binding gets the same command object.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (this.okCmd == null)
                {
                    this.okCmd = new ComboSelectorViewModel.OkCmd(this);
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
                    this.cancelCmd = new ComboSelectorViewModel.CancelCmd(this);
                }
                return this.cancelCmd;
            }
        }
        #endregion

        // -------------------------------------------------------------
        public ComboSelectorViewModel(
            ViewableObject initialValue, List<ViewableObject> objectsToShow, 
            string windowLabel, string comboLabel)
        {
            this.currentSelection = initialValue;
            // The caller's list is wrapped as the view's source collection, not copied.
            this.viewableObjects = new System.Windows.Data.CollectionView(objectsToShow);
            this.windowLabel = windowLabel;
            this.comboLabel = comboLabel;
        }   
    }
}
