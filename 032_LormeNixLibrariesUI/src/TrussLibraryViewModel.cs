/*
 * Backs the truss library screen. It loads the organization's trusses into a master list and a
 * bound list for the view, tracks the current selection, and writes label, comment, obsolete and
 * library-name edits back to stored truss values. The constructor fills both lists.
 * LoadTrussesForSelectedLibrary refilters the bound list from the master list according to the
 * view's library choice. Add and remove operations change the store and both lists together, while
 * the import, export and delete commands receive this instance to work through.
 */
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.UI.ViewModel;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Integration.Utilities;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.BusinessManagers;
using LormeNix.Libraries.UI.Utilities;
using LormeNix.Libraries.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Libraries.UI
{
    public class TrussLibraryViewModel : EmptyViewModel, IViewAware<TrussLibraryControl>
    {
        private readonly TrussLibraryControl _view;
        private List<TrussMetaData> allTrusses;
        private BindingList<TrussMetaData> trussList;
        private List<string> trussLibraryNames;

        private List<TrussMetaData> selectedTrusses = new List<TrussMetaData>();
        private TrussLibraryBlockSettings blockSettings;
        private ImportTrussCommand importCommand;
        private ExportTrussCommand exportCommand;
        private DeleteTrussCommand deleteCommand;

        /// <summary>
        /// Choice of import source: individual files or a whole folder.
        /// </summary>
        internal enum SelectionType
        {
            Files,
            Folder
        }

        /// <summary>
        /// Options for an import: whether duplicate trusses are allowed and which kind of source
        /// was chosen.
        /// </summary>
        internal class ImportArgs
        {
            public bool AllowDuplicateTrusses { get; set; }
            public SelectionType SelectionType { get; set; }
        }

        /// <summary>
        /// The commands are built first, then both lists are loaded. When the view supplies no
        /// truss GUIDs, the bound list holds every truss and allows add, remove and edit. Otherwise
        /// it holds only the trusses matching those GUIDs and the obsolete setting, and the list is
        /// read-only.
        /// </summary>
        public TrussLibraryViewModel(TrussLibraryControl view)
        {
            this._view = view;
            this.importCommand = new ImportTrussCommand(this);
            this.exportCommand = new ExportTrussCommand(this);
            this.deleteCommand = new DeleteTrussCommand(this);

            allTrusses = TrussLibraryManagerBC.GetAllTrusses(BlocksID).ToList();
            trussLibraryNames = TrussLibraryManagerBC.GetAllUniqueTrussLibraryNames(PropertyNameType.TrussLibraryName.GetGuid());
            if (view.TrussGuids == null)
            {
                IEnumerable<TrussMetaData> trusses = TrussLibraryManagerBC.GetAllTrusses(BlocksID);
                trussList = new BindingList<TrussMetaData>(trusses.ToList())
                {
                    AllowNew = true,
                    AllowRemove = true,
                    AllowEdit = true
                };
            }
            else
            {
                IEnumerable<TrussMetaData> trusses = TrussLibraryManagerBC.GetTrussesFromCriteria(BlocksID, view.TrussGuids, view.ShowObsoleteTrusses);
                trussList = new BindingList<TrussMetaData>(trusses.ToList())
                {
                    AllowNew = false,
                    AllowRemove = false,
                    AllowEdit = false
                };
            }
        }
        public TrussLibraryControl View
        {
            get
            {
                return this._view;
            }
        }
        /// <summary>
        /// Each read fetches the root organization again and looks up its truss library block ID;
        /// the value is not cached.
        /// </summary>
        public Guid BlocksID
        {
            get
            {
                IOrganization currentOrg = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>().GetRootOrganization();
                return TrussLibraryManagerBC.GetTrussLibraryBlockID(currentOrg);
            }
        }
        /// <summary>
        /// The label is normalized through the ref parameter, so the caller gets back the trimmed
        /// upper-case form. Checks run only when exactly one truss is selected and the label
        /// differs from its current one; otherwise the result is valid. For example, " a12 "
        /// becomes "A12", and if the selected truss is labelled "a12" the case-insensitive compare
        /// gives 0, so it returns true with no further checks.
        /// </summary>
        public bool ValidateNewTrussLabel(ref string newLabel, out string errorText)
        {
            TrussMetaData truss = SelectedTruss;

            bool bIsValid = true;
            errorText = string.Empty;

            newLabel = newLabel.ToUpper().Trim();

            if (truss != null && string.Compare(newLabel, truss.Label, true) != 0)
            {
                //Check to see if fits the truss naming standard
                if (!DisplayProperties.DisplayLabel.LabelIsValid(newLabel) || newLabel.Contains(" "))
                {
                    bIsValid = false;
                    errorText = "Label cannot contain invalid characters, spaces or be blank.";
                }
                else if(!IsUniqueLabel(truss, newLabel))
                {
                    bIsValid = false;
                    errorText = "Label must be unique.";
                }
            }

            return bIsValid;
        }
        /// <summary>
        /// Compares case-insensitively against the trusses in the bound list only, skipping the
        /// truss being renamed by reference. It returns false on the first match.
        /// </summary>
        public bool IsUniqueLabel(TrussMetaData t, string newLabel)
        {
            foreach (TrussMetaData truss in TrussesFilteredByLibrary)
            {
                //Don't check the current truss
                if (truss != t)
                {
                    //Check if label is unique
                    if (string.Compare(truss.Label, newLabel, true) == 0)
                        return false;
                }
            }

            return true;
        }
        public List<TrussMetaData> AllTrusses
        {
            get
            {
                return allTrusses;
            }
        }
        public IList<TrussMetaData> TrussesFilteredByLibrary
        {
            get
            {
                return this.trussList;
            }
        }
        public List<string> TrussLibraryNames
        {
            get
            {
                return this.trussLibraryNames;
            }
        }
        /// <summary>
        /// Returns null unless exactly one truss is selected, so the edit handlers below do nothing
        /// during a multi-selection.
        /// </summary>
        public TrussMetaData SelectedTruss
        {
            get
            {
                if (selectedTrusses.Count == 1)
                {
                    return selectedTrusses[0];
                }
                return null;
            }

        }
        public List<TrussMetaData> SelectedTrusses
        {
            get
            {
                return selectedTrusses;
            }
            set
            {
                selectedTrusses = value;
            }
        }
        public virtual string GetModelDisplayName()
        {
            return Resource.ModelName_TrussLibrary;
        }
        /// <summary>
        /// A null selection is stored as an empty list, which keeps SelectedTruss's Count check
        /// from failing.
        /// </summary>
        internal void Trusses_SelectionChanged(List<TrussMetaData> selected)
        {
            selectedTrusses = selected == null ? new List<TrussMetaData>() : selected;
        }
        /// <summary>
        /// Each edit handler follows the same steps. It updates the in-memory truss, fetches the
        /// stored value row for that property, and gets the string and hash form from
        /// GetTrussPropertyForDB. It copies both into the row and saves it.
        /// </summary>
        internal void OnTrussLabelChanged(string newLabel)
        {
            TrussMetaData t = SelectedTruss;
            if (t != null)
            {
                t.Label = newLabel;
                TrussLibraryValue temp = TrussLibraryValueManagerBC.GetValue(PropertyNameType.TrussLabel.GetGuid(), t.TrussID, BlocksID);
                string value;
                int hash;
                t.GetTrussPropertyForDB(PropertyNameType.TrussLabel, out value, out hash);
                temp.StringValue = value;
                temp.HashValue = hash;
                TrussLibraryValueManagerBC.UpdateValue(temp);

            }
        }
        internal void OnTrussCommentsChanged(string commentText)
        {
            if (SelectedTruss != null)
            {
                SelectedTruss.Comments = commentText;
                TrussLibraryValue temp = TrussLibraryValueManagerBC.GetValue(PropertyNameType.Comments.GetGuid(), SelectedTruss.TrussID, BlocksID);
                string value;
                int hash;
                SelectedTruss.GetTrussPropertyForDB(PropertyNameType.Comments, out value, out hash);
                temp.StringValue = value;
                temp.HashValue = hash;
                TrussLibraryValueManagerBC.UpdateValue(temp);
            }
        }
        internal void OnTrussObsoleteChanged(string obsoleteVal)
        {
            if (SelectedTruss != null)
            {
                // Only the exact string "True" sets the flag, so "true" or any other text stores
                // false.
                SelectedTruss.Obsolete = obsoleteVal == "True" ? true : false;
                TrussLibraryValue temp = TrussLibraryValueManagerBC.GetValue(PropertyNameType.Obsolete.GetGuid(), SelectedTruss.TrussID, BlocksID);
                string value;
                int hash;
                SelectedTruss.GetTrussPropertyForDB(PropertyNameType.Obsolete, out value, out hash);
                temp.StringValue = value;
                temp.HashValue = hash;
                TrussLibraryValueManagerBC.UpdateValue(temp);
            }
        }
        /// <summary>
        /// The bound list and the master list change only when the store reports no broken rules.
        /// The rules themselves are not returned, and the caller sees only false, just as it does
        /// for a null truss.
        /// </summary>
        internal bool AddTruss(TrussMetaData t, bool allowDuplicateTrusses, string trussLibraryName)
        {
            if (t != null)
            {
                IList<BrokenRule> brokenRules = TrussLibraryManagerBC.AddTrussToLibrary(t, BlocksID, allowDuplicateTrusses, trussLibraryName);
                if (brokenRules.Count == 0)
                {
                    TrussesFilteredByLibrary.Add(t);
                    AllTrusses.Add(t);
                    OnPropertyChanged("Trusses");
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Deletes, by ID, every truss currently shown in the bound list. The master list has to be
        /// pruned before the bound list is cleared, because the RemoveAll predicate checks
        /// membership in trussList.
        /// </summary>
        internal bool RemoveAllTrusses()
        {
            TrussLibraryManagerBC.DeleteTrussesFromLibrary(this.TrussesFilteredByLibrary.Select(t => t.TrussID), BlocksID);
            allTrusses.RemoveAll(t => trussList.Contains(t));
            trussList.Clear();
            OnPropertyChanged("Trusses");
            return true;
        }
        internal bool RemoveTruss(TrussMetaData t)
        {
            if (t != null)
            {
                TrussesFilteredByLibrary.Remove(t);
                AllTrusses.Remove(t);
                TrussLibraryManagerBC.DeleteTrussFromLibrary(t, BlocksID);
                OnPropertyChanged("Trusses");
                return true;
            }
            return false;
        }
        /// <summary>
        /// Built lazily on first read. It takes the first settings record stored for this block and
        /// deserializes it with the binary formatter. When no record exists or the result is not a
        /// TrussLibraryBlockSettings, it uses new settings with AllowDuplicates set to false.
        /// </summary>
        public TrussLibraryBlockSettings BlockSettings
        {
            get
            {
                if (blockSettings == null)
                {
                    TrussLibraryBlockSettings settings = null;
                    blockSettings = new TrussLibraryBlockSettings();
                    SettingsData data = SettingsManagerBC.GetSettingsByOwnerType(BlocksID, SettingsOwnerType.TrussLibraryBlock).FirstOrDefault();
                    if (data != null)
                    {
                        using (Stream s = data.Blob.ToStream())
                        {
                            var formatter = BinaryFormatterFactory.Instance.CreateFormatter();
                            settings = formatter.Deserialize(s) as TrussLibraryBlockSettings;
                        }
                    }
                    if (settings == null)
                    {
                        blockSettings.AllowDuplicates = false;
                    }
                    else
                    {
                        blockSettings = settings;
                    }
                }
                return blockSettings;
            }
        }
        public ICommand ImportCommand
        {
            get
            {
                return this.importCommand;
            }
        }
        public ICommand ExportCommand
        {
            get
            {
                return this.exportCommand;
            }
        }
        public ICommand DeleteCommand
        {
            get
            {
                return this.deleteCommand;
            }
        }
        /// <summary>
        /// Reloads only the master list. The bound list keeps its old contents until
        /// LoadTrussesForSelectedLibrary refilters it.
        /// </summary>
        public void UpdateTrussList()
        {
            allTrusses = TrussLibraryManagerBC.GetAllTrusses(BlocksID).ToList();
        }
        /// <summary>
        /// Refilters from the master list. Unassigned matches a null or empty library name, and
        /// SpecificLibraryName uses an exact, case-sensitive match with the view's selected name.
        /// Any other library type leaves the bound list unchanged.
        /// </summary>
        public void LoadTrussesForSelectedLibrary()
        {
            if (this._view.libraryType == TrussLibraryControl.LibraryTypes.AllLibraries)
            {
                UpdateTrussBindingList(allTrusses);
            }
            //Show all trusses that are unassigned
            else if (this._view.libraryType == TrussLibraryControl.LibraryTypes.Unassigned)
            {
                UpdateTrussBindingList(allTrusses.Where(x => String.IsNullOrEmpty(x.TrussLibraryName)));
            }
            else if (this._view.libraryType == TrussLibraryControl.LibraryTypes.SpecificLibraryName)
            {
                UpdateTrussBindingList(allTrusses.Where(x => x.TrussLibraryName == this._view.SelectedLibraryName));
            }
        }
        /// <summary>
        /// Change events are switched off while the list is refilled. ResetBindings then sends a
        /// single reset notification, instead of one per added item.
        /// </summary>
        private void UpdateTrussBindingList(IEnumerable<TrussMetaData> trusses)
        {
            this.trussList.RaiseListChangedEvents = false;
            this.trussList.Clear();
            foreach (TrussMetaData t in trusses)
            {
                this.trussList.Add(t);
            }
            this.trussList.RaiseListChangedEvents = true;
            this.trussList.ResetBindings();

        }
        /// <summary>
        /// With useSelectedTrusses, the selection list itself is walked. Otherwise every truss in
        /// the master list whose library name equals originalLibraryName is changed. Each change is
        /// saved through the same value-row update used by the edit handlers.
        /// </summary>
        internal void UpdateTrussLibraryName(string originalLibraryName, string newLibraryName, bool useSelectedTrusses)
        {
            List<TrussMetaData> trusses = new List<TrussMetaData>();
            if (useSelectedTrusses)
            {
                trusses = SelectedTrusses;
            }
            else
            {
                trusses = allTrusses.Where(x => x.TrussLibraryName == originalLibraryName).ToList();                
            }
            
            foreach (TrussMetaData metaData in trusses)
            {
                metaData.TrussLibraryName = newLibraryName;
                TrussLibraryValue temp = TrussLibraryValueManagerBC.GetValue(PropertyNameType.TrussLibraryName.GetGuid(), metaData.TrussID, BlocksID);
                metaData.GetTrussPropertyForDB(PropertyNameType.TrussLibraryName, out string value, out int hash);
                temp.StringValue = value;
                temp.HashValue = hash;
                TrussLibraryValueManagerBC.UpdateValue(temp);
            }
        }        
    }
}
