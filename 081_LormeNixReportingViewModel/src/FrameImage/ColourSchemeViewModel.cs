/*
 * Edits a working copy of one colour scheme as a list of entity-to-colour rows bound to a dialog.
 * The constructor clones the given scheme, empties the clone, and builds rows sorted by entity
 * display name; the clone is refilled from the rows only when EditedColourScheme is read. The
 * ILiveUpdater passed in supplies every scheme's name for duplicate checks and the style currently
 * previewed. Apply pushes the scheme through that updater while the dialog stays open, OK
 * validates and closes, and Save As calls SaveAs on the copy and closes. The nested rows share one
 * collection, so each row offers only entities that no other row has taken.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	public class ColourSchemeViewModel : BaseViewModel<ReportingSettings>
	{
		#region Private Members
		/// <summary>
		/// Shared empty settings object handed to the base class and used as the target of every
		/// BrokenRule; the data actually edited lives in _editingScheme.
		/// </summary>
		private static readonly ReportingSettings _dummyEntity = new ReportingSettings();
		/// <summary>
		/// True when the scheme passed in had no colours. The first successful Apply clears it,
		/// after which Apply saves instead of creating and Save As can be enabled.
		/// </summary>
		private Boolean _isNewColourScheme;
		/// <summary>
		/// True only when the previewed style's ColourScheme property holds this scheme's Id; Apply
		/// is disabled otherwise.
		/// </summary>
		private Boolean _affectsPreview;
		/// <summary>
		/// Upper-cased display name mapped to scheme Id for every scheme the updater reports;
		/// rebuilt by UpdateValidationCriteria.
		/// </summary>
		private Dictionary<String, Guid> _existingNames;
		private ObservableCollection<ColourSchemeEntry> _entries;
		private ColourParser _namedColours;
		private ICollection<String> _colourNames;
		private Int32 _selectedIndex;
		/// <summary>
		/// Every ColourEntity with its display name; its count is the upper bound on the number of
		/// rows.
		/// </summary>
		private List<NamedSelectFromValue> _sortedColourEntities;
		private ColourScheme _editingScheme;
		private ILiveUpdater _parentUpdater;
		private Boolean _hasAppliedUpdates;
		#endregion

		#region Data Bound Properties
		/// <summary>
		/// Writes straight through to the working copy and raises a non-entity notification,
		/// because the base entity is only the shared placeholder.
		/// </summary>
		public String DisplayName
		{
			get { return _editingScheme.DisplayName; }
			set
			{
				if (_editingScheme.DisplayName != value)
				{
					_editingScheme.DisplayName = value;
					OnNonEntityPropertyChanged("DisplayName");
				}
			}
		}

		public String Description
		{
			get { return _editingScheme.Description; }
			set
			{
				if (_editingScheme.Description != value)
				{
					_editingScheme.Description = value;
					OnNonEntityPropertyChanged("Description");
				}
			}
		}

		public ICollection Entries
		{
			get { return _entries; }
		}

		#region Display Only Properties
		public String WindowTitle
		{
			get { return ReportingResourceHelper.GetResourceString(_isNewColourScheme ? "FrameImage_ColourScheme_NewTitle" : "FrameImage_ColourScheme_EditTitle"); }
		}

		public String CancelButtonText
		{
			get { return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel"); }
		}

		public Int32 SelectedIndex
		{
			get { return _selectedIndex; }
			set
			{
				if (_selectedIndex != value)
				{
					_selectedIndex = value;
					OnNonEntityPropertyChanged("SelectedIndex");
				}
			}
		}

		public ICollection<String> ColourNames
		{
			get { return _colourNames; }
		}
		#endregion
		#endregion

		#region Public Properties
		/// <summary>
		/// Each read clears the working copy and refills it from the current rows, so edits to rows
		/// reach the scheme only through this getter.
		/// </summary>
		public ColourScheme EditedColourScheme
		{
			get
			{
				_editingScheme.Clear();
				foreach (ColourSchemeEntry entry in _entries)
				{
					_editingScheme.AddEntityColour(entry.Entity, entry.Colour);
				}
				return _editingScheme;
			}
		}

		public Boolean HasAppliedUpdates
		{
			get { return _hasAppliedUpdates; }
		}

		public Boolean IsNewColourScheme
		{
			get { return _isNewColourScheme; }
		}
		#endregion

		#region Commands
		public DelegateCommand NewColourEntryCommand
		{
			get; private set;
		}

		public DelegateCommand DeleteColourEntryCommand
		{
			get; private set;
		}

		public DelegateCommand OkCommand
		{
			get; private set;
		}

		public DelegateCommand ApplyCommand
		{
			get; private set;
		}

		public DelegateCommand SaveAsCopyCommand
		{
			get; private set;
		}
		#endregion

		public ColourSchemeViewModel(ILiveUpdater updater, ColourParser namedColours, ColourScheme scheme) : base(_dummyEntity, EditMode.None)
		{
			Boolean hasColours = false;
			_parentUpdater = updater;
			_existingNames = new Dictionary<String, Guid>();
			_namedColours = namedColours;
			_colourNames = _namedColours.Colours;
			_entries = new ObservableCollection<ColourSchemeEntry>();
			// The caller's scheme is left unchanged; the clone is emptied here because _entries
			// becomes the only source of colours.
			_editingScheme = scheme.Clone() as ColourScheme;
			_editingScheme.Clear();

			_sortedColourEntities = new List<NamedSelectFromValue>(PropertyHelper.GetDisplayEnumValues(typeof(ColourEntity)));

			// Keyed by display name so rows start in alphabetical order; Add throws
			// ArgumentException if two entities resolve to the same display name.
			SortedDictionary<String, KeyValuePair<ColourEntity, String>> displayColours = new SortedDictionary<String, KeyValuePair<ColourEntity, String>>();
			foreach (KeyValuePair<ColourEntity, String> pair in scheme.DefinedColours)
			{
				displayColours.Add(ColourSchemeEntry.GetEntityDisplayName(pair.Key, _sortedColourEntities), pair);
			}

			foreach (KeyValuePair<ColourEntity, String> pair in displayColours.Values)
			{
				hasColours = true;
				_entries.Add(new ColourSchemeEntry(_entries, _sortedColourEntities, pair.Key, pair.Value));
			}

			// A scheme without any defined colours counts as new, which changes the window title
			// and blocks Save As.
			_isNewColourScheme = hasColours ? false : true;
			// Must run after _editingScheme is set, since it compares the scheme's Id with the
			// names map and the previewed style.
			UpdateValidationCriteria();

			NewColourEntryCommand = new DelegateCommand(OnNewColourEntry, CanExecuteNewColourEntry);
			DeleteColourEntryCommand = new DelegateCommand(OnDeleteColourEntry, IsEntrySelected);
			OkCommand = new DelegateCommand(CommitChanges, CanExecuteCommitChanges);
			ApplyCommand = new DelegateCommand(OnApplyChanges, CanExecuteApplyChanges);
			SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
		}

		#region Private Methods
		private Boolean CanExecuteNewColourEntry(Object parameter)
		{
			// Stays enabled until every ColourEntity has a row.
			return _entries.Count < _sortedColourEntities.Count;
		}

		private void OnNewColourEntry(Object parameter)
		{
			// Repeats the CanExecute test so a direct call cannot add a row past the limit.
			if (_entries.Count < _sortedColourEntities.Count)
			{
				HashSet<ColourEntity> definedValues = new HashSet<ColourEntity>();
				foreach (ColourSchemeEntry entry in _entries)
				{
					definedValues.Add(entry.Entity);
				}

				ColourSchemeEntry newEntry = null;
				// Picks the first unused entity in the order given by GetDisplayEnumValues and
				// gives it the colour "#000000".
				foreach (NamedSelectFromValue nameValue in _sortedColourEntities)
				{
					ColourEntity currEntity = (ColourEntity)nameValue.Value;
					if (!definedValues.Contains(currEntity))
					{
						newEntry = new ColourSchemeEntry(_entries, _sortedColourEntities, currEntity, "#000000");
						break;
					}
				}

				if (newEntry != null)
				{
					_entries.Add(newEntry);
					// Called after the Add, so every row, including the new one, rebuilds its list
					// and the chosen entity drops out of the other rows' choices.
					newEntry.UpdateSelectableEntities();
				}
			}
		}

		private Boolean IsEntrySelected(Object parameter)
		{
			return parameter != null;
		}

		private void OnDeleteColourEntry(Object parameter)
		{
			ColourSchemeEntry entry = parameter as ColourSchemeEntry;
			if (entry != null)
			{
				Int32 index = _entries.IndexOf(entry);
				if (index >= 0)
				{
					_entries.RemoveAt(index);
					// The removed row still holds the shared collection, so this refreshes the
					// remaining rows and makes the freed entity selectable again.
					entry.UpdateSelectableEntities();
				}
			}
		}

		private Boolean CanExecuteApplyChanges(Object parameter)
		{
			// Apply needs the scheme to be the one being previewed, plus a non-blank name and at
			// least one row.
			return _affectsPreview && CanExecuteCommitChanges(parameter);
		}

		private void OnApplyChanges(Object parameter)
		{
			if (InternalValidate(false))
			{
				// The first Apply creates the scheme in the parent and later ones save it. The
				// names map is then rebuilt so the scheme's own name maps to its Id, and the
				// cancel text changes to Close.
				_parentUpdater.SaveLiveChanges(EditedColourScheme, _isNewColourScheme ? LiveUpdateAction.Create : LiveUpdateAction.Save);
				_isNewColourScheme = false;
				_hasAppliedUpdates = true;
				UpdateValidationCriteria();
			}
		}

		private Boolean CanExecuteCommitChanges(Object parameter)
		{
			// A blank or whitespace name, or no rows at all, keeps OK, Apply and Save As disabled.
			return !String.IsNullOrWhiteSpace(_editingScheme.DisplayName) && _entries.Count > 0;
		}

		private void CommitChanges(Object parameter)
		{
			// Validate merges base rules with InternalValidate results; the dialog closes only
			// when none are broken.
			Validate();
			if (Errors.Count < 1)
			{
				Close(true);
			}
		}

		private Boolean CanExecuteSaveAs(Object parameter)
		{
			return !_isNewColourScheme && CanExecuteCommitChanges(parameter);
		}

		private void OnSaveAs(Object parameter)
		{
			// In Save As mode the name must not match any existing scheme, including this one:
			// copying "Steel" as "steel" fails, since both map to "STEEL".
			if (InternalValidate(true))
			{
				_editingScheme.SaveAs();
				Close(true);
			}
		}

		/// <summary>
		/// Clears Errors and rebuilds it from the name check and the colour check, returning true
		/// when nothing was added. Names are compared after ToUpperInvariant, so they match
		/// regardless of case.
		/// </summary>
		public Boolean InternalValidate(Boolean isSaveAs)
		{
			Errors.Clear();

			String entityName = _editingScheme.DisplayName;
			if (String.IsNullOrWhiteSpace(entityName))
			{
				Errors.Add(new BrokenRule(_dummyEntity, "DisplayName", "FrameImage_ColourScheme_NameBlank"));
			}
			else
			{
				String sortableName = entityName.ToUpperInvariant();
				Boolean checkOk = false;

				if (isSaveAs)
				{
					checkOk = !_existingNames.ContainsKey(sortableName);
				}
				else
				{
					Guid existingGuid;
					// Outside Save As a name already in use is accepted only when it maps to this
					// scheme's own Id, so renaming "Steel" to "STEEL" on the same scheme passes.
					checkOk = !_existingNames.TryGetValue(sortableName, out existingGuid);
                    if(!checkOk)
					{
						checkOk = existingGuid == _editingScheme.Id;
					}
                    FrameImageSettingsHelper.ValidateLormeNixOwnership(Entity, _editingScheme, Errors);
				}

				if (!checkOk)
				{
					Errors.Add(new BrokenRule(_dummyEntity, "DisplayName", "FrameImage_ColourScheme_NameExists", new String[] { entityName }));
				}
			}

			// Each row whose colour string the parser rejects adds its own error naming the
			// entity, so three bad colours give three errors.
			foreach (ColourSchemeEntry entry in _entries)
			{
				if (!_namedColours.IsValidColourDefinition(entry.Colour))
				{
					Errors.Add(new BrokenRule(_dummyEntity, "Entries", "FrameImage_ColourSchemeEntry_BadColour", new String[] {entry.Entity.ToString()}));
				}
			}

			return Errors.Count < 1;
		}

		/// <summary>
		/// Runs at construction and after each Apply. It rebuilds the names map from the updater's
		/// current list, recomputes _affectsPreview, and raises change notices for the four
		/// properties that depend on this state.
		/// </summary>
		private void UpdateValidationCriteria()
		{
			_existingNames.Clear();
			foreach (ColourScheme scheme in _parentUpdater.GetAllEntities(typeof(ColourScheme)))
			{
				// Indexer assignment, so two schemes whose names differ only in case do not throw;
				// the later one's Id wins.
				_existingNames[scheme.DisplayName.ToUpperInvariant()] = scheme.Id;
			}

			_affectsPreview = false;
			DiagramStyle previewedStyle = _parentUpdater.PreviewedStyle;
			if (previewedStyle != null)
			{
				Guid? schemeId = previewedStyle.StyleProperties.GetEntityPropertyValue("ColourScheme");
				// A previewed style pointing at a different scheme, or at none, leaves
				// _affectsPreview false.
				_affectsPreview = schemeId.HasValue && schemeId.GetValueOrDefault() == _editingScheme.Id;
			}

			OnNonEntityPropertyChanged("CancelButtonText");
			OnNonEntityPropertyChanged("HasAppliedUpdates");
			OnNonEntityPropertyChanged("WindowTitle");
			OnNonEntityPropertyChanged("IsNewColourScheme");
		}
		#endregion

		#region Overrides
		public override void Validate()
		{
			Errors.Clear();
			base.Validate();
			// InternalValidate rebuilds Errors, so the base rules are kept aside and added back.
			List<BrokenRule> baseErrors = new List<BrokenRule>(Errors);
			InternalValidate(false);
			Errors.AddRange(baseErrors);
		}

		public override bool CanClose(bool closeResult)
		{
			// A false result may always close; a true result defers to the base rules.
			return !closeResult || base.CanClose(closeResult);
		}
		#endregion

		#region Private Classes
		/// <summary>
		/// One row pairing an entity with a colour string. It keeps the shared collection of all
		/// rows, so it can work out which entities remain free and notify its sibling rows.
		/// </summary>
		private class ColourSchemeEntry : INotifyPropertyChanged
		{
			private ICollection<ColourSchemeEntry> _otherEntries;
			private ICollection<NamedSelectFromValue> _sortedColourEntities;
			private List<NamedSelectFromValue> _selectableEntities;
			private ColourEntity _entity;
			private String _colour;
			private String _entityDisplayName;

			public ColourEntity Entity
			{
				get { return _entity; }
				set
				{
					if (_entity != value)
					{
						_entity = value;
						OnPropertyChanged("Entity");
						UpdateEntityDisplayName();
						// Changing the entity updates the display name and makes every row
						// recompute its choices.
						UpdateSelectableEntities();
					}
				}
			}

			#region Display Only Properties
			public String EntityDisplayName
			{
				get { return _entityDisplayName; }
				set
				{
					if (_entityDisplayName != value)
					{
						_entityDisplayName = value;
						OnPropertyChanged("EntityDisplayName");
					}
				}
			}
			#endregion

			public String Colour
			{
				get { return _colour; }
				set
				{
					if (_colour != value)
					{
						_colour = value;
						OnPropertyChanged("Colour");
					}
				}
			}

			/// <summary>
			/// Built lazily and cached until UpdateSelectableEntities clears it. It holds this
			/// row's own entity plus every entity no other row uses, sorted by upper-cased display
			/// name; names that differ only in case collapse into one item.
			/// </summary>
			public ICollection<NamedSelectFromValue> SelectableEntities
			{
				get
				{
					if (_selectableEntities == null)
					{
						HashSet<ColourEntity> otherEntities = new HashSet<ColourEntity>();

						foreach (ColourSchemeEntry entry in _otherEntries)
						{
							if (entry != this)
							{
								otherEntities.Add(entry.Entity);
							}
						}

						SortedDictionary<String, NamedSelectFromValue> displayList = new SortedDictionary<String, NamedSelectFromValue>();
						foreach (NamedSelectFromValue nameValue in _sortedColourEntities)
						{
							ColourEntity currentEntity = (ColourEntity)nameValue.Value;
							if (!otherEntities.Contains(currentEntity))
							{
								displayList[nameValue.Name.ToUpperInvariant()] = nameValue;
							}
						}

						_selectableEntities = new List<NamedSelectFromValue>(displayList.Values);
					}

					return _selectableEntities;
				}
			}

			public event PropertyChangedEventHandler PropertyChanged;

			public ColourSchemeEntry(ICollection<ColourSchemeEntry> otherEntries, ICollection<NamedSelectFromValue> colourEntities, ColourEntity entity, String colour)
			{
				_otherEntries = otherEntries;
				_sortedColourEntities = colourEntities;
				_entity = entity;
				_colour = colour;
				UpdateEntityDisplayName();
			}

			/// <summary>
			/// Clears the cache on every row in the shared collection, this one included, and
			/// raises PropertyChanged so bindings read the list again.
			/// </summary>
			public void UpdateSelectableEntities()
			{
				PropertyChangedEventArgs args = new PropertyChangedEventArgs("SelectableEntities");
				foreach (ColourSchemeEntry entry in _otherEntries)
				{
					entry._selectableEntities = null; // Force recreation next time it is needed.
					entry.OnPropertyChanged(args);
				}
			}

			/// <summary>
			/// Linear search by value; an entity without a display entry falls back to its enum
			/// name.
			/// </summary>
			public static String GetEntityDisplayName(ColourEntity entity, ICollection<NamedSelectFromValue> sortedColourEntities)
			{
				foreach (NamedSelectFromValue nameValue in sortedColourEntities)
				{
					if ((ColourEntity)nameValue.Value == entity)
					{
						return nameValue.Name;
					}
				}
				return entity.ToString();
			}

			private void OnPropertyChanged(String name)
			{
				if (PropertyChanged != null)
				{
					PropertyChangedEventArgs args = new PropertyChangedEventArgs(name);
					PropertyChanged(this, args);
				}
			}

			/// <summary>
			/// Lets UpdateSelectableEntities send one args object to every row.
			/// </summary>
			private void OnPropertyChanged(PropertyChangedEventArgs args)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, args);
				}
			}

			private void UpdateEntityDisplayName()
			{
				EntityDisplayName = GetEntityDisplayName(_entity, _sortedColourEntities);
			}

			public override String ToString()
			{
				return _entity.ToString() + ": " + _colour;
			}
		}
		#endregion
	}
}
