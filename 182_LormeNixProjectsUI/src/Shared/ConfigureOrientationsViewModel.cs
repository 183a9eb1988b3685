/*
 * Backs a dialog that edits orientation definitions on a working copy. The constructor loads every
 * definition from the manager as the original set, clones each one into the editable list, and
 * appends a blank definition that starts selected. The add and remove commands change only the
 * working list, and removed definitions that already have a DatabaseId are remembered. Save
 * validates, drops rows left fully blank, and hands both lists to UpdateOrientationChanges to
 * compare. If that fails after removals, the removed rows are put back and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm.Native;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using Prism.Commands;

namespace LormeNix.Projects.UI.Shared
{
    public class ConfigureOrientationsViewModel : ValidatableViewModel
    {
        #region Fields

        private readonly DelegateCommand _addOrientationDefinitionCommand;
        private readonly DelegateCommand<OrientationDefinition> _removeOrientationDefinitionCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand _saveAndCloseCommand;
        private readonly EntityCollection<OrientationDefinition> _orientationDefinitions;
        /// <summary>
        /// Untouched snapshot from the manager, kept so UpdateOrientationChanges can compare it
        /// with the edited list.
        /// </summary>
        private readonly EntityCollection<OrientationDefinition> _originalOrientationDefinitions;
        /// <summary>
        /// Removed definitions that already exist in the database, held so they can be restored if
        /// the save is rejected.
        /// </summary>
        private EntityCollection<OrientationDefinition> _removedOrientationDefinitions = new EntityCollection<OrientationDefinition>();
        private OrientationDefinition _selectedOrientationDefinition;
        /// <summary>
        /// Selection to fall back to after a removal or a rejected save; it is set only from
        /// outside, through OriginalSelectedOrientationDefinition.
        /// </summary>
        private OrientationDefinition _originalSelectedOrientationDefinition;
        private readonly OrientationManagerBC _mgrBC = ManagerBCMapper.Instance.GetManagerBC<OrientationManagerBC, OrientationDefinition>();

        #endregion

        #region Constructors

        public ConfigureOrientationsViewModel()
        {
            _addOrientationDefinitionCommand = new DelegateCommand(AddDefinition);
            _removeOrientationDefinitionCommand = new DelegateCommand<OrientationDefinition>(RemoveDefinition);
            _closeCommand = new DelegateCommand(CloseDialog);
            _saveAndCloseCommand = new DelegateCommand(Save);

            _originalOrientationDefinitions = new EntityCollection<OrientationDefinition>(_mgrBC.GetAllItems().OfType<OrientationDefinition>());
            // Clones, so grid edits never touch the original objects that Save compares against.
            _orientationDefinitions = new EntityCollection<OrientationDefinition>(_originalOrientationDefinitions.Select(x => (OrientationDefinition)x.Clone()));
            // Trailing blank row for new input. Save discards it if both of its fields are left
            // empty.
            _orientationDefinitions.Add(_selectedOrientationDefinition = new OrientationDefinition());
        }

        #endregion

        #region Properties

        public ICommand RemoveOrientationDefinitionCommand => _removeOrientationDefinitionCommand;
        public ICommand AddOrientationDefinitionCommand => _addOrientationDefinitionCommand;
        public ICommand CloseCommand => _closeCommand;
        public ICommand SaveAndCloseCommand => _saveAndCloseCommand;
        public ObservableCollection<OrientationDefinition> OrientationDefinitions => _orientationDefinitions;

        public OrientationDefinition SelectedOrientationDefinition
        {
            get => _selectedOrientationDefinition;
            set => this.Set(ref _selectedOrientationDefinition, value, nameof(SelectedOrientationDefinition));
        }

        public OrientationDefinition OriginalSelectedOrientationDefinition
        {
            get => _originalSelectedOrientationDefinition;
            set => _originalSelectedOrientationDefinition = value;
        }

        #endregion

        #region Validation

        public override IList<BrokenRule> Validate()
        {
            var brokenRules = base.Validate();
            if (!brokenRules.Any())
            {
                // Rows with no standard orientation are skipped, so the starting blank row never
                // fails this check.
                var validOrientationDefinitions = _orientationDefinitions.Where(x => x.StandardOrientation != string.Empty && x.StandardOrientation != null);
                foreach (var obj in validOrientationDefinitions)
                {
                    // Rejects a definition whose reverse equals its standard, ignoring case; "Up"
                    // paired with "up" fails.
                    if (string.Equals(obj.StandardOrientation, obj.ReverseOrientation, StringComparison.OrdinalIgnoreCase))
                        brokenRules.Add(new BrokenRule(obj, "StandardOrientation", "Validation_Format_FieldIsUnique", new List<string> { obj.StandardOrientation }));
                }
            }
                

            return brokenRules;
        }

        #endregion

        #region Methods

        private void CloseDialog()
        {
            OnRequestClose(false);
        }

        private void Save()
        {
            var brokenRules = Validate();
            if (brokenRules != null && brokenRules.Any())
            {
                MessageBoxEx.ShowErrorMessages(Resource.System_Error_ValidatingData, brokenRules);
                return;
            }

            // Rows with both fields blank, including the initial blank row, are dropped from both
            // sets; the match by Id removes any original counterpart too. ToList materialises the
            // matches first, so removing them does not alter the sequence being enumerated.
            foreach (var definition in _orientationDefinitions.Where(x => string.IsNullOrWhiteSpace(x.StandardOrientation) && string.IsNullOrWhiteSpace(x.ReverseOrientation)).ToList())
            {
                _orientationDefinitions.Remove(definition);
                _originalOrientationDefinitions.Remove(_originalOrientationDefinitions.FirstOrDefault(x => x.Id == definition.Id));
            }

            brokenRules = _mgrBC.UpdateOrientationChanges(_originalOrientationDefinitions, _orientationDefinitions);
            if (brokenRules.Any())
            {
                // When definitions were removed, any failure shows the in-use message instead of
                // the broken rules. The removed rows are then appended back and the earlier
                // selection is restored.
                if (_removedOrientationDefinitions.Any())
                {
                    MessageBoxEx.ShowErrorMessage(ProjectManagement.Resources.Resource.ConfigureOrientation_RemoveInUseError);

                    _removedOrientationDefinitions.ForEach(x => _orientationDefinitions.Add(x));
                    _removedOrientationDefinitions.Clear();
                    SelectedOrientationDefinition = _originalSelectedOrientationDefinition;
                }
                else
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
                // On failure the dialog stays open, so the user can keep editing.
                return;
            }

            // Reached only when the update returned no broken rules.
            OnRequestClose(!brokenRules.Any());
        }

        private void AddDefinition()
        {
            _orientationDefinitions.Add(SelectedOrientationDefinition = new OrientationDefinition());
        }

        private void RemoveDefinition(OrientationDefinition definition)
        {
            _orientationDefinitions.Remove(definition);
            // Only persisted definitions need tracking; a new row that was never saved simply
            // disappears.
            if (definition.DatabaseId.HasValue)
                _removedOrientationDefinitions.Add(definition);

            // Reselects the row whose DatabaseId matches the original selection. If that row is
            // gone, the selection becomes null.
            if (_originalSelectedOrientationDefinition != null)
                SelectedOrientationDefinition = _orientationDefinitions.FirstOrDefault(x => x.DatabaseId == _originalSelectedOrientationDefinition.DatabaseId);
        }

        #endregion
    }
}
