/*
 * Backs the dialog that lists each non-default dimension definition of a FrameSettings database,
 * sorted by upper-cased display name, with commands to add, edit and delete entries. New and
 * edited definitions open in a child DimensionDefinitionViewModel window with this object as its
 * live updater. Each live change from the child replaces or appends an entry at
 * _editedDimensionIndex, writes the whole list back to the database and forwards a Save to the
 * parent updater. After the child closes with OK, its final definition goes into the list the same
 * way, and the database is written again only when the child applied updates.
 */
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class DimensionDefinitionsViewModel : BaseViewModel, ILiveUpdater
    {
        #region Fields

        private FrameSettings _database;
        private ObservableCollection<DimensionDefinition> _dimensions;
        /// <summary>
        /// Ids referenced by any dimension instance in the database's diagram styles; the set is
        /// built on the first delete and kept afterwards.
        /// </summary>
        private HashSet<Guid> _dimensionIdsInUse;
        private ILiveUpdater _parentUpdater;

        private bool _hasAppliedUpdates;
        /// <summary>
        /// Slot in _dimensions that the child's result replaces, with -1 meaning append. A live
        /// Create from the child moves it to the appended slot.
        /// </summary>
        private int _editedDimensionIndex;

        #endregion

        #region Properties

        public ICollection<DimensionDefinition> Dimensions
        {
            get { return _dimensions; }
        }

        public bool HasAppliedUpdates
        {
            get { return _hasAppliedUpdates; }
        }

        public bool CanParentUpdate
        {
            get { return true; }
        }

        public DiagramStyle PreviewedStyle
        {
            get { return _parentUpdater.PreviewedStyle; }
        }

        public string CancelButtonText
        {
            get
            {
                return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel");
            }
        }

        public DelegateCommand NewDimensionCommand { get; private set; }
        public DelegateCommand EditDimensionCommand { get; private set; }
        public DelegateCommand DeleteDimensionCommand { get; private set; }
        public DelegateCommand OkCommand { get; private set; }

        #endregion

        #region Constructors

        public DimensionDefinitionsViewModel(FrameSettings database, ILiveUpdater parentUpdater)
        {
            _database = database;
            _parentUpdater = parentUpdater;

            // The list is sorted case-insensitively by display name. Two names differing only in
            // case would share one key, so a later one gets its ID appended to keep both listed.
            SortedDictionary<string, DimensionDefinition> sortedDefinitions = new SortedDictionary<string, DimensionDefinition>();

            foreach (DimensionDefinition definition in database.DimensionDefinitions)
            {
                if (definition.Id != DimensionDefinition.DefaultDefinitionId)
                {
                    string key = definition.DisplayName.ToUpperInvariant();
                    if (sortedDefinitions.ContainsKey(key))
                    {
                        // For example, a definition named width that follows Width gets the key
                        // WIDTH followed by a space and its Id, which sorts right after plain
                        // WIDTH.
                        key += " " + definition.Id.ToString();
                    }
                    sortedDefinitions[key] = definition;
                }
            }

            _dimensions = new ObservableCollection<DimensionDefinition>(sortedDefinitions.Values);

            NewDimensionCommand = new DelegateCommand(OnNewDimension);
            EditDimensionCommand = new DelegateCommand(OnEditDimension, IsDimensionSelected);
            DeleteDimensionCommand = new DelegateCommand(OnDeleteDimension, IsDimensionSelected);
            OkCommand = new DelegateCommand(OnCommitChanges);
        }
        #endregion

        #region Command Methods

        private void OnNewDimension(object parameter)
        {
            DimensionDefinition newDefinition = new DimensionDefinition(_database);
            _editedDimensionIndex = -1;

            // The child treats a definition with no points as new, so its first Apply arrives here
            // as a Create.
            DimensionDefinitionViewModel newViewModel = new DimensionDefinitionViewModel(newDefinition, this);
            DimensionDefinitionWindow dialog = new DimensionDefinitionWindow();
            dialog.DataContext = newViewModel;

            bool? dialogResult = dialog.ShowDialog();

            if (dialogResult == true)
            {
                // The index is still -1 when nothing was applied live, so the result is appended.
                // After a live Create it names the slot already holding the earlier copy, which is
                // overwritten.
                if (_editedDimensionIndex < 0)
                {
                    _dimensions.Add(newViewModel.EditedDimensionDefinition);
                }
                else
                {
                    _dimensions[_editedDimensionIndex] = newViewModel.EditedDimensionDefinition;
                }

                if (newViewModel.HasAppliedUpdates)
                {
                    // Applied changes were already written live; writing again stores the final
                    // state and refreshes the parent.
                    _database.UpdateDimensionDefinitions(_dimensions);
                    _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
                }
            }
        }

        private bool IsDimensionSelected(object parameter)
        {
            return parameter != null;
        }

        private void OnEditDimension(object parameter)
        {
            DimensionDefinition selectedDefinition = parameter as DimensionDefinition;

            if (selectedDefinition != null)
            {
                _editedDimensionIndex = _dimensions.IndexOf(selectedDefinition);
                Guid originalId = selectedDefinition.Id;

                if (_editedDimensionIndex >= 0)
                {
                    // The list entry itself is handed over, and the child works on its own clone
                    // of it.
                    DimensionDefinitionViewModel editedViewModel = new DimensionDefinitionViewModel(_dimensions[_editedDimensionIndex], this);
                    DimensionDefinitionWindow dialog = new DimensionDefinitionWindow();
                    dialog.DataContext = editedViewModel;

                    // Kept so that a plain Save As can be told apart from one whose copy was
                    // already created live.
                    int originalEditedIndex = _editedDimensionIndex;

                    bool? dialogResult = dialog.ShowDialog();

                    if (dialogResult == true)
                    {
                        DimensionDefinition editedDefinition = editedViewModel.EditedDimensionDefinition;

                        // A new Id with an unchanged index means a Save As that was never applied,
                        // so the copy is appended and the original entry stays; for example,
                        // editing entry 3 of 10 adds entry 10. If the copy was applied live,
                        // SaveLiveChanges already appended it and moved the index to 10, so the
                        // else branch overwrites entry 10 instead.
                        if ((originalId != editedDefinition.Id) && (_editedDimensionIndex == originalEditedIndex))
                        {
                            _dimensions.Add(editedDefinition);
                        }
                        else
                        {
                            _dimensions[_editedDimensionIndex] = editedDefinition;
                        }

                        if (editedViewModel.HasAppliedUpdates)
                        {
                            _database.UpdateDimensionDefinitions(_dimensions);
                            _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
                        }
                    }
                }
            }
        }

        private void OnDeleteDimension(object parameter)
        {
            if (_dimensionIdsInUse == null)
            {
                _dimensionIdsInUse = new HashSet<Guid>();

                foreach (DiagramStyle style in _database.DiagramStyles)
                {
                    foreach (DimensionSet set in style.DimensionSets)
                    {
                        foreach (DimensionInstance instance in set.Dimensions)
                        {
                            if (instance.Definition != null)
                            {
                                _dimensionIdsInUse.Add(instance.Definition.Id);
                            }
                        }
                    }
                }
            }

            DimensionDefinition definition = parameter as DimensionDefinition;

            if (definition != null)
            {
                int index = _dimensions.IndexOf(definition);

                if (index >= 0)
                {
                    // A definition in use is kept, and a warning naming it is shown over the
                    // active window.
                    if (_dimensionIdsInUse.Contains(definition.Id))
                    {
                        string title = ReportingResourceHelper.GetResourceString("FrameImage_Settings_MessageBoxTitle");
                        string message = string.Format(ReportingResourceHelper.GetResourceString("FrameImage_DimensionDefinition_InUse"), definition.DisplayName);
                        MessageBox.Show(WindowHelper.GetActiveWindow(), message, title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    _dimensions.RemoveAt(index);
                }
            }
        }

        private void OnCommitChanges(object parameter)
        {
            Close(true);
        }

        public override bool CanClose(bool closeResult)
        {
            // Closing with false (cancel) is always allowed; closing with true defers to the base
            // check.
            return (!closeResult || base.CanClose(closeResult));
        }

        #endregion

        #region ILiveUpdater Methods

        /// <summary>
        /// Called by the child definition dialog. The entity is cloned so the list holds its own
        /// copy, apart from the child's working object. Create appends and records the slot, while
        /// Save replaces the entry at _editedDimensionIndex. For every action, the whole list is
        /// written to the database and a Save with no entity is forwarded to the parent.
        /// </summary>
        public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
        {
            if (action == LiveUpdateAction.Create)
            {
                DimensionDefinition definition = (DimensionDefinition)entity.Clone();

                _editedDimensionIndex = _dimensions.Count;
                _dimensions.Add(definition);
            }
            else if (action == LiveUpdateAction.Save)
            {
                DimensionDefinition definition = (DimensionDefinition)entity.Clone();
                _dimensions[_editedDimensionIndex] = definition;
            }

            _database.UpdateDimensionDefinitions(_dimensions);
            _parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);

            _hasAppliedUpdates = true;

            OnNonEntityPropertyChanged("HasAppliedUpdates");
            OnNonEntityPropertyChanged("CancelButtonText");
        }

        public System.Collections.ICollection GetAllEntities(Type entityType)
        {
            // Definitions come from the in-memory list, including entries not yet written to the
            // database, so the child's name checks see them; other types come from the database.
            if (entityType == typeof(DimensionDefinition))
            {
                return _dimensions;
            }

            return _database.GetAllEntities(entityType);
        }
        #endregion
    }
}
