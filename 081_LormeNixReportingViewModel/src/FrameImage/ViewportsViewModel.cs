/*
 * Lists clones of the frame settings' viewports, sorted case-insensitively by display name, and
 * offers New, Edit and Delete commands that act on that observable list. New and Edit open a modal
 * ViewportWindow bound to a ViewportViewModel and apply its EditedViewport only when the dialog
 * returns true. No method here writes the list back to the settings, so a caller reads Viewports
 * and IsModified to decide what to store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.View.FrameImage;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class ViewportsViewModel : BaseViewModel
    {
        #region Properties

        public bool IsModified
        {
            get { return _isModified; }
        }

        public ICollection<ViewportDefinition> Viewports
        {
            get { return _viewports; }
        }

        public ICommand NewViewportCommand
        {
            get;
            private set;
        }

        public ICommand EditViewportCommand
        {
            get;
            private set;
        }

        public ICommand DeleteViewportCommand
        {
            get;
            private set;
        }

        #endregion

        #region Private Member Variables

        private FrameSettings _settingsDatabase;

        private ObservableCollection<ViewportDefinition> _viewports;

        /// <summary>
        /// Starts false and turns true on any accepted dialog or deletion; nothing in this class
        /// resets it.
        /// </summary>
        private bool _isModified;

        #endregion

        #region Constructors

        public ViewportsViewModel(FrameSettings settings)
        {
            _settingsDatabase = settings;
            _isModified = false;

            // Sort the restored viewports.
            //
            SortedDictionary<string, ViewportDefinition> viewportsMap = new SortedDictionary<string,ViewportDefinition>();
            foreach (ViewportDefinition viewport in settings.Viewports)
            {
                // Clones keep dialog edits out of the settings until the caller applies them. Two
                // names differing only in case would share one key, so a later one gets its ID
                // appended to keep both listed.
                string key = viewport.DisplayName.ToUpperInvariant();
                // For example, with "Main" then "main", the first gets key "MAIN" and the second
                // "MAIN " plus its Id text, so both survive.
                if (viewportsMap.ContainsKey(key))
                {
                    key += " " + viewport.Id.ToString();
                }
                viewportsMap[key] = (ViewportDefinition)viewport.Clone();
            }
            // The collection starts in sorted key order; viewports added later are appended at the
            // end rather than re-sorted.
            _viewports = new ObservableCollection<ViewportDefinition>(viewportsMap.Values);

            // Commands.
            //
            this.NewViewportCommand = new DelegateCommand(OnNewViewport);
            // Edit and Delete are enabled only when the command parameter is a ViewportDefinition;
            // New is given no predicate.
            this.EditViewportCommand = new DelegateCommand(OnEditViewport, CanExecuteViewportCommand);
            this.DeleteViewportCommand = new DelegateCommand(OnDeleteViewport, CanExecuteViewportCommand);
        }

        #endregion

        #region Functions

        private bool CanExecuteViewportCommand(object parameter)
        {
            return (parameter is ViewportDefinition);
        }

        private void OnNewViewport(object parameter)
        {
            ViewportWindow window = new ViewportWindow();
            ViewportViewModel context = new ViewportViewModel(new ViewportDefinition(_settingsDatabase), _viewports);
            window.DataContext = context;
            bool? result = window.ShowDialog();

            // A null dialog result counts as a cancel, the same as false.
            if (result.GetValueOrDefault(false))
            {
                _viewports.Add(context.EditedViewport);
                _isModified = true;
            }
        }

        private void OnEditViewport(object parameter)
        {
            ViewportDefinition viewport = parameter as ViewportDefinition;
            if (viewport != null)
            {
                // IndexOf finds the entry by equality; a parameter not in the list leaves
                // everything unchanged.
                int index = _viewports.IndexOf(viewport);
                if (index >= 0)
                {
                    ViewportWindow window = new ViewportWindow();
                    ViewportViewModel context = new ViewportViewModel(viewport, _viewports);
                    window.DataContext = context;
                    bool? result = window.ShowDialog();

                    if (result.GetValueOrDefault(false))
                    {
                        // With the same Id, the edited copy replaces the original at its position;
                        // with a different Id, the dialog yielded a separate viewport, which is
                        // appended and the original kept.
                        if (context.EditedViewport.Id == viewport.Id)
                        {
                            _viewports[index] = context.EditedViewport;
                            _isModified = true;
                        }
                        else
                        {
                            _viewports.Add(context.EditedViewport);
                            _isModified = true;
                        }
                    }
                }
            }
        }

        private void OnDeleteViewport(object parameter)
        {
            ViewportDefinition viewport = parameter as ViewportDefinition;
            if (viewport != null)
            {
                int index = _viewports.IndexOf(viewport);
                if (index >= 0)
                {
                    // Removal touches only this list; the settings object is not changed here.
                    _viewports.RemoveAt(index);
                    _isModified = true;
                }
            }
        }

        /// <summary>
        /// Closing is never blocked, even when IsModified is true.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            return true;
        }

        #endregion
    }
}
