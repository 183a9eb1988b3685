/*
 * Lets the logged-in user view and edit which physical executable each logical output program maps
 * to, at user level and facility level. The constructor loads every logical program and the stored
 * mappings for the user and their facility. It wraps each program in an OutputProgramDescriptor
 * that holds a user mapping and a facility mapping, and shows these through a view sorted by name.
 * Commands edit or clear a descriptor's mapping, and each descriptor then recomputes its validity.
 * OnOk validates, collects each descriptor's differences from the stored entities, saves them in
 * one UpdateChanges call, and closes unless that save reports broken rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Helpers;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ProgramMappingViewModel : BaseViewModel
    {
        /// <summary>
        /// Sorted view over one OutputProgramDescriptor per logical program; its current item is
        /// the program selected in the UI.
        /// </summary>
        private ListCollectionView _programs;
        private bool _showFacilityLevel;
        /// <summary>
        /// Set once in the constructor from the EditFacilityProgramMapping permission; it gates
        /// both facility edit and facility remove commands.
        /// </summary>
        private bool _allowEditFacilityLevel;
        private bool _showUserLevel;

        public CollectionView Programs
        {
            get { return _programs; }
        }

        public OutputLogicalProgram CurrentLogicalProgram
        {
            get
            {
                // Falls back to null when the view has no current item, for example when no
                // logical programs exist.
                OutputProgramDescriptor descriptor = _programs.CurrentItem as OutputProgramDescriptor;
                return descriptor == null ? null : descriptor.Program;
            }
            
            set
            {
                // A null value is ignored, and an Id that matches no descriptor leaves the
                // selection unchanged; matching is by Id, not by reference.
                if (value != null)
                {
                    foreach (OutputProgramDescriptor descriptor in _programs)
                    {
                        if (descriptor.Program.Id == value.Id)
                        {
                            _programs.MoveCurrentTo(descriptor);
                            break;
                        }
                    }
                }
            }
        }

        public bool HasInvalidMappings
        {
            get
            {
                // Scans the whole view and stops at the first descriptor whose IsValidMapping is
                // false; an empty list gives false.
                foreach (OutputProgramDescriptor d in _programs)
                {
                    if (!d.IsValidMapping)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool ShowFacilityLevel
        {
            get { return _showFacilityLevel; }
        }

        public bool AllowEditFacilityLevel
        {
            get { return _allowEditFacilityLevel; }
        }

        public bool ShowUserLevel
        {
            get { return _showUserLevel; }
        }

        public ICommand OkCommand { get; private set; }
        public ICommand EditUserMappingCommand { get; private set; }
        public ICommand EditFacilityMappingCommand { get; private set; }
        public ICommand RemoveUserMappingCommand { get; private set; }
        public ICommand RemoveFacilityMappingCommand { get; private set; }

        /// <summary>
        /// Create a model with both user level and facility level mappings showing
        /// </summary>
        public ProgramMappingViewModel() : this(false)
        {
        }

        /// <summary>
        /// Create a model specifying what level mapping will show
        /// </summary>
        public ProgramMappingViewModel(bool facilityMappingsOnly)
        {
            // The facility level always shows; only the user level depends on the argument.
            _showUserLevel = !facilityMappingsOnly;
            _showFacilityLevel = true;
            _allowEditFacilityLevel = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.EditFacilityProgramMapping);

            // define commands
            OkCommand = new DelegateCommand(OnOk);
            // No can-execute predicate is given, so editing the user mapping is always enabled.
            EditUserMappingCommand = new DelegateCommand(EditUserMapping);
            EditFacilityMappingCommand = new DelegateCommand(EditFacilityMapping, CanEditFacilityMapping);
            RemoveUserMappingCommand = new DelegateCommand(RemoveUserMapping, CanRemoveUserMapping);
            RemoveFacilityMappingCommand = new DelegateCommand(RemoveFacilityMapping, CanRemoveFacilityMapping);


            // pull out user and facility guids
            Guid userId = LoggedInUserHelper.UserId;
            Guid facilityId = LoggedInUserHelper.FacilityIdFromUserId(userId);

            // collect user and facility mappings
            Dictionary<Guid, OutputProgramMapping> userMappings = new Dictionary<Guid, OutputProgramMapping>();
            Dictionary<Guid, OutputProgramMapping> facilityMappings = new Dictionary<Guid, OutputProgramMapping>();
            // Each returned mapping goes to the user dictionary when UserId is set, even if
            // FacilityId is also set. Otherwise it goes to the facility dictionary only when
            // FacilityId is set. A later mapping for the same program Id overwrites an earlier
            // one.
            foreach (OutputProgramMapping mappping in ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>().GetMappingsByOwner(userId, facilityId))
            {
                if (mappping.UserId != null)
                {
                    userMappings[mappping.OutputLogicalProgramId] = mappping;
                }
                else if (mappping.FacilityId != null)
                {
                    facilityMappings[mappping.OutputLogicalProgramId] = mappping;
                }
            }

            // set up an descriptor per logical program per user/facility
            List<OutputProgramDescriptor> descriptors = new List<OutputProgramDescriptor>();
            foreach (OutputLogicalProgram program in ManagerBCMapper.Instance.GetManagerBC<OutputLogicalProgramManagerBC, OutputLogicalProgram>().GetAllItems())
            {

                OutputProgramMapping facilityMapping = null;
                OutputProgramMapping userMapping = null;

                if (_showFacilityLevel)
                {
                    // An existing stored mapping is edited through its Clone result; a program
                    // with no stored mapping gets a new unsaved facility mapping owned by the
                    // facility.
                    if (facilityMappings.TryGetValue(program.Id, out facilityMapping))
                    {
                        facilityMapping = facilityMapping.Clone() as OutputProgramMapping;
                    }
                    else
                    {
                        facilityMapping = new OutputProgramMapping();
                        facilityMapping.OutputLogicalProgram = program;
                        facilityMapping.UserId = null;
                        facilityMapping.FacilityId = facilityId;
                    }
                }

                // When facilityMappingsOnly was true, userMapping stays null, so the descriptor's
                // user getter returns an empty string and its user setter does nothing.
                if (_showUserLevel)
                {
                    if (userMappings.TryGetValue(program.Id, out userMapping))
                    {
                        userMapping = userMapping.Clone() as OutputProgramMapping;
                    }
                    else
                    {
                        userMapping = new OutputProgramMapping();
                        userMapping.OutputLogicalProgram = program;
                        userMapping.UserId = userId;
                        userMapping.FacilityId = null;
                    }
                }

                OutputProgramDescriptor descriptor = new OutputProgramDescriptor(program, userMapping, facilityMapping);
                descriptors.Add(descriptor);
            }


            _programs = new ListCollectionView(descriptors);
            // Sorting by the descriptor's ProgramName property means index 0 of the view, used by
            // SelectFirstLogicalProgram, is the alphabetically first program.
            _programs.SortDescriptions.Add(new SortDescription("ProgramName", ListSortDirection.Ascending));



            // Runs after the sort is applied so that the first program by name becomes current.
            SelectFirstLogicalProgram();
        }

        /// <summary>
        /// Pairs one logical program with its optional user-level and facility-level mappings,
        /// exposes their physical paths for binding, and tracks whether the pair counts as valid.
        /// </summary>
        public class OutputProgramDescriptor : BaseObservable
        {
            private OutputLogicalProgram _program;
            private OutputProgramMapping _userProgramMapping;
            private OutputProgramMapping _facilityProgramMapping;
            private bool _isValidMapping;

            public OutputLogicalProgram Program { get { return _program; } }

            public bool IsValidMapping 
            {
                get { return _isValidMapping; }
                // Raises a change notification through UpdateProperty, so HasInvalidMappings users
                // can react when a descriptor's validity flips.
                set { UpdateProperty("IsValidMapping", ref _isValidMapping, value); }
            }

            public string ProgramName { get { return _program.UiName; } }
            public string ProgramDescription { get { return _program.UiDescription; } }

            public string UserMapping
            {
                get { return _userProgramMapping == null ? string.Empty : _userProgramMapping.PhysicalProgram; }
                set 
                {
                    // Assigning the same path again does nothing, which avoids a needless
                    // revalidation and change notification.
                    if (_userProgramMapping != null && _userProgramMapping.PhysicalProgram != value)
                    {
                        _userProgramMapping.PhysicalProgram = value;
                        RefreshProgramMappingStatus("UserMapping");
                    }
                }
            }

            public string FacilityMapping
            {
                get { return _facilityProgramMapping == null ? string.Empty : _facilityProgramMapping.PhysicalProgram; }
                set 
                {
                    // Unlike UserMapping, this has no null check on the mapping; the constructor
                    // always supplies a facility mapping because the facility level always shows.
                    if (_facilityProgramMapping.PhysicalProgram != value)
                    {
                        _facilityProgramMapping.PhysicalProgram = value;
                        RefreshProgramMappingStatus("FacilityMapping");
                    }
                }
            }

            public OutputProgramMapping UserProgramMapping { get { return _userProgramMapping; } }
            public OutputProgramMapping FacilityProgramMapping { get { return _facilityProgramMapping; } }


            public OutputProgramDescriptor(OutputLogicalProgram program, OutputProgramMapping userMapping, OutputProgramMapping facilityMapping)
            {
                _program = program;
                _userProgramMapping = userMapping;
                _facilityProgramMapping = facilityMapping;
                // A null property name skips the change notification and only computes the initial
                // IsValidMapping.
                RefreshProgramMappingStatus(null);
            }


            /// <summary>
            /// Raises a change for the named property, then revalidates both mappings. The result
            /// is true when at least one present mapping has no broken rules. For example, a
            /// facility mapping with rules broken and a user mapping without them gives true. If
            /// neither mapping is present, the result is false.
            /// </summary>
            public void RefreshProgramMappingStatus(string propertyName)
            {
                if (!String.IsNullOrEmpty(propertyName))
                {
                    OnPropertyChanged(propertyName);
                }

                bool validMapping = false;
                List<BrokenRule> brokenRules = null;
                if (_facilityProgramMapping != null)
                {
                    brokenRules = OutputProgramMappingBC.ValidateProgramMapping(_facilityProgramMapping, false);
                    // A null or empty broken-rules list counts as valid.
                    if (brokenRules == null || brokenRules.Count < 1)
                        validMapping = true;
                }

                if (_userProgramMapping != null)
                {
                    brokenRules = OutputProgramMappingBC.ValidateProgramMapping(_userProgramMapping, false);
                    if (brokenRules == null || brokenRules.Count < 1)
                        validMapping = true;
                }

                IsValidMapping = validMapping;
            }

            /// <summary>
            /// Collects the stored-entity differences for whichever of the two mappings exist; the
            /// list starts with room for two, one per level.
            /// </summary>
            public IList<ChangedEntity> GetChanges()
            {
                List<ChangedEntity> changes = new List<ChangedEntity>(2);
                if (_userProgramMapping != null)
                {
                    changes.AddRange(GetMappingChanges(_userProgramMapping));
                }
                if (_facilityProgramMapping != null)
                {
                    changes.AddRange(GetMappingChanges(_facilityProgramMapping));
                }

                return changes;
            }

            public static IList<ChangedEntity> GetMappingChanges(OutputProgramMapping mapping)
            {
                // Loads the stored copy by the mapping's Id so the edited mapping can be compared
                // against it; a new unsaved mapping may have no stored copy.
                OutputProgramMapping databaseCopy = ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>().Get(mapping.Id, null, false);

                // if the program path is empty we don't want to save this
                if (String.IsNullOrWhiteSpace(mapping.PhysicalProgram))
                {
                    // A blank path turns the comparison into stored copy versus null, so a cleared
                    // mapping is diffed as absent rather than saved with an empty path.
                    mapping = null;
                }

                // When there is no stored copy and no mapping to save, for example a new mapping
                // left blank, no change is produced.
                if (mapping != null || databaseCopy != null)
                {       
                    return ManagerBCHelper.GetChanges(databaseCopy, mapping, EntityCacheFactory.Instance.GetCache<OutputProgramMapping>());
                }

                return new ChangedEntity[0];
            }
        }


        #region Commands

        /// <summary>
        /// Opens a file dialog for the mapping's executable and stores the chosen path relative to
        /// the program folder. It returns true only when the user confirms with OK, and false for a
        /// null mapping or a cancelled dialog.
        /// </summary>
        public static bool DefineProgramMappingPath(OutputProgramMapping mapping)
        {
            if (mapping != null)
            {
                // show the navigator dialog to find the desired executable
                using (System.Windows.Forms.OpenFileDialog sp = new System.Windows.Forms.OpenFileDialog())
                {
                    // The title is formatted from a resource string with the logical program's
                    // Name.
                    sp.Title = String.Format(ReportingResourceHelper.GetResourceString("LogicalProgramMapping_Open_Title"), mapping.OutputLogicalProgram.Name);
                
                    // An existing path seeds the file name and starts the dialog in that file's
                    // folder after resolving the relative path. Otherwise the dialog starts in the
                    // last folder the user picked. Both go through CheckInitialDirectory with
                    // Program Files as the fallback.
                    if (!String.IsNullOrWhiteSpace(mapping.PhysicalProgram))
                    {
                        sp.FileName = System.IO.Path.GetFileName(mapping.PhysicalProgram);
                        sp.InitialDirectory = PathHelper.CheckInitialDirectory(
                            Path.GetDirectoryName(PathHelper.ResolveProgramFolderRelativePath(mapping.PhysicalProgram)), 
                            PathHelper.ProgramFilesFolder);
                    }
                    else
                    {
                        sp.InitialDirectory = PathHelper.CheckInitialDirectory(
                            ReportDesignerSettings.Instance.PreviousExecutableSelectionPath, 
                            PathHelper.ProgramFilesFolder);
                    }
                
                    sp.Multiselect = false;
                    sp.Filter = ReportingResourceHelper.GetResourceString("DeliveryDefinition_ProgramFileFilter");
                    sp.RestoreDirectory = true;

                    // Only OK updates the stored selection folder and the mapping; any other
                    // dialog result leaves both unchanged.
                    if (sp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // get the path name
                        String fileName = sp.FileName;

                        // remember the selected directory for the next time
                        ReportDesignerSettings.Instance.PreviousExecutableSelectionPath = System.IO.Path.GetDirectoryName(fileName);

                        // set the name (if it is a change the entity will properly make it dirty)
                        mapping.PhysicalProgram = PathHelper.MakeRelativeToProgramFolder(fileName);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Selects the item at index 0 of the sorted view; with no programs, nothing is selected.
        /// </summary>
        private void SelectFirstLogicalProgram()
        {
            if (_programs.Count > 0)
            {
                OutputProgramDescriptor d = _programs.GetItemAt(0) as OutputProgramDescriptor;
                if (d != null)
                {
                    CurrentLogicalProgram = d.Program;
                }
            }
        }


        /// <summary>
        /// The parameter is expected to be a descriptor, and any other object is ignored. Status is
        /// refreshed only when a new path was picked.
        /// </summary>
        private void EditUserMapping(object parameter)
        {
            OutputProgramDescriptor descriptor = parameter as OutputProgramDescriptor;
            if (descriptor != null)
            {
                if (DefineProgramMappingPath(descriptor.UserProgramMapping))
                    descriptor.RefreshProgramMappingStatus("UserMapping");
            }
        }

        /// <summary>
        /// The parameter is not used; facility editing depends only on the permission read at
        /// construction.
        /// </summary>
        private bool CanEditFacilityMapping(object parameter)
        {
            return AllowEditFacilityLevel;
        }

        private void EditFacilityMapping(object parameter)
        {
            OutputProgramDescriptor descriptor = parameter as OutputProgramDescriptor;
            if (descriptor != null)
            {
                // Refreshing with "FacilityMapping" raises that property's change notification and
                // recomputes IsValidMapping.
                if (DefineProgramMappingPath(descriptor.FacilityProgramMapping))
                    descriptor.RefreshProgramMappingStatus("FacilityMapping");
            }
        }

        private bool CanRemoveUserMapping(object parameter)
        {
            OutputProgramDescriptor descriptor = parameter as OutputProgramDescriptor;
            // Removing is enabled only when a user path is present; an absent user mapping returns
            // an empty string here and so disables the command.
            return descriptor != null && !String.IsNullOrEmpty(descriptor.UserMapping);
        }

        private void RemoveUserMapping(object parameter)
        {
            OutputProgramDescriptor descriptor = parameter as OutputProgramDescriptor;
            if (descriptor != null)
            {
                // Setting null goes through the setter, which revalidates. GetMappingChanges later
                // treats the null path as blank and compares the stored copy against null.
                descriptor.UserMapping = null;
            }
        }

        private bool CanRemoveFacilityMapping(object parameter)
        {
            OutputProgramDescriptor descriptor = parameter as OutputProgramDescriptor;
            // Facility removal needs the edit permission as well as a non-empty facility path.
            return descriptor != null && AllowEditFacilityLevel && !String.IsNullOrEmpty(descriptor.FacilityMapping);
        }

        private void RemoveFacilityMapping(object parameter)
        {
            OutputProgramDescriptor descriptor = parameter as OutputProgramDescriptor;
            if (descriptor != null)
            {
                // Goes through the FacilityMapping setter, which changes the path only when it
                // differs and then refreshes validity.
                descriptor.FacilityMapping = null;
            }
        }

        private void OnOk(object parameter)
        {
            // Validate may already have closed the window when the user chose No; in that case
            // nothing is saved.
            if (Validate())
            {
                List<ChangedEntity> changes = new List<ChangedEntity>();
                // Iterates the view, so changes are gathered in program-name order, and both
                // levels of every descriptor are included.
                foreach (OutputProgramDescriptor descriptor  in _programs)
                {
                    changes.AddRange(descriptor.GetChanges());
                }

                if (changes.Count > 0)
                {
                    // All changes are saved in one UpdateChanges call. Its result is passed to the
                    // broken-rules dialog, which returns true when the save failed, and then the
                    // window stays open for correction.
                    bool failed = BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(ManagerBCMapper.Instance.GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>().UpdateChanges(changes.ToArray(), null), "LogicalProgramMapping_Title");
                    if (failed)
                    {
                        return;
                    }
                }

                // Also reached when there were no changes, so OK with nothing edited simply
                // closes.
                Close();
            }
        }

        #endregion

        #region Validation

        /// <summary>
        /// With invalid mappings present, the user is asked to choose. Yes continues to save, and
        /// No closes without saving and returns false. Cancel returns false and leaves the window
        /// open. Any other dialog result also continues.
        /// </summary>
        private bool Validate()
        {
            // check for invalid mappings
            if (HasInvalidMappings)
            {
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(ReportingResourceHelper.GetResourceString("LogicalProgramMapping_InvalidMappings"), ReportingResourceHelper.GetResourceString("LogicalProgramMapping_Title"),
                    System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Warning);
                if (result == System.Windows.Forms.DialogResult.No)
                {
                    Close();
                    return false;
                }
                else if (result == System.Windows.Forms.DialogResult.Cancel)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
