/*
 * Lists all colour schemes from a FrameSettings in case-insensitive name order and opens
 * ColourSchemeViewModel dialogs to create or edit them. It serves as the ILiveUpdater for those
 * dialogs. An Apply in a dialog calls SaveLiveChanges here, which puts a clone of the scheme into
 * the list at _editedColourSchemeIndex, writes the whole list to the settings, and forwards a Save
 * to this view model's own parent updater. _editedColourSchemeIndex is shared between the dialog
 * handlers and SaveLiveChanges, so it is set before each dialog opens. Schemes referenced by a
 * diagram style at construction cannot be deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.FrameImage;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	public class ColourSchemesViewModel : BaseViewModel, ILiveUpdater
	{
		#region Private Fields
		private ObservableCollection<ColourScheme> _colourSchemes;
		/// <summary>
		/// Ids named by any DiagramStyle's ColourScheme property at construction; never refreshed
		/// afterwards.
		/// </summary>
		private HashSet<Guid> _schemesInUse;
		private ColourParser _namedColours;
		private FrameSettings _database;
		private ILiveUpdater _parentUpdater;
		/// <summary>
		/// Set once any dialog has applied changes; switches the cancel text to Close.
		/// </summary>
		private Boolean _hasAppliedUpdates;
		/// <summary>
		/// Slot in _colourSchemes of the scheme being edited. -1 means a new scheme has not yet
		/// been created by an Apply.
		/// </summary>
		private Int32 _editedColourSchemeIndex;
		
		#region Display Only Properties
		public String CancelButtonText
		{
			get { return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? "FrameImage_LiveUpdate_Close" : "FrameImage_LiveUpdate_Cancel"); }
		}
		#endregion
		#endregion

		#region Public Properties
		public ICollection<ColourScheme> ColourSchemes
		{
			get { return _colourSchemes; }
		}
		#endregion

		#region Commands
		public DelegateCommand NewColourSchemeCommand
		{
			get; private set;
		}

		public DelegateCommand EditColourSchemeCommand
		{
			get; private set;
		}

		public DelegateCommand DeleteColourSchemeCommand
		{
			get; private set;
		}

		public DelegateCommand OkCommand
		{
			get; private set;
		}
		#endregion

		public ColourSchemesViewModel(FrameSettings settingDatabase, ILiveUpdater updater)
		{
			// Make sure the colour schemes are in alphabetical order.
			SortedDictionary<String, ColourScheme> sortedSchemes = new SortedDictionary<string, ColourScheme>();

			_parentUpdater = updater;
			_database = settingDatabase;

			// Schemes are keyed by upper-cased display name. Names differing only by case would
			// share one key, so a later one gets its Id appended to keep both listed. For example
			// "Steel" and "STEEL" both sort as "STEEL".
			foreach (ColourScheme scheme in _database.ColourSchemes)
			{
				// The list holds clones, so the settings object is changed only through
				// UpdateColourSchemes.
				ColourScheme clonedScheme = scheme.Clone() as ColourScheme;
				String sortableName = clonedScheme.DisplayName.ToUpperInvariant();
				if (sortedSchemes.ContainsKey(sortableName))
				{
					sortableName += " " + clonedScheme.Id.ToString();
				}
				sortedSchemes[sortableName] = clonedScheme;
			}

			// Only the initial contents are sorted; later additions are appended at the end.
			_colourSchemes = new ObservableCollection<ColourScheme>(sortedSchemes.Values);
			_namedColours = new ColourParser(_database.NamedColours);
			_schemesInUse = new HashSet<Guid>();

			foreach (DiagramStyle style in _database.DiagramStyles)
			{
				Guid? colourId = style.StyleProperties.GetEntityPropertyValue("ColourScheme");
				if (colourId.HasValue)
				{
					_schemesInUse.Add(colourId.Value);
				}
			}

			NewColourSchemeCommand = new DelegateCommand(OnNewColourScheme);
			EditColourSchemeCommand = new DelegateCommand(OnEditColourScheme, IsColourSchemeSelected);
			DeleteColourSchemeCommand = new DelegateCommand(OnDeleteColourScheme, IsColourSchemeSelected);
			OkCommand = new DelegateCommand(CommitChanges);
		}

		#region Private Methods
		private Boolean IsColourSchemeSelected(Object parameter)
		{
			return parameter != null;
		}

		private void OnNewColourScheme(Object parameter)
		{
			ColourScheme newScheme = new ColourScheme(_database);
			ColourSchemeViewModel viewModel = new ColourSchemeViewModel(this, _namedColours, newScheme);
			ColourSchemeWindow window = new ColourSchemeWindow();
			window.DataContext = viewModel;
			// If the user applies while the dialog is open, the Create in SaveLiveChanges sets
			// this to the appended slot, so OK replaces that slot instead of adding the scheme a
			// second time.
			_editedColourSchemeIndex = -1;

			if (window.ShowDialog().GetValueOrDefault(false))
			{
				if (_editedColourSchemeIndex < 0)
				{
					_colourSchemes.Add(viewModel.EditedColourScheme);
				}
				else
				{
					_colourSchemes[_editedColourSchemeIndex] = viewModel.EditedColourScheme;
				}

				// Without an Apply the result is kept only in _colourSchemes; this method does not
				// write it to _database.
				if (viewModel.HasAppliedUpdates)
				{
					_database.UpdateColourSchemes(_colourSchemes);
					_parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
				}
			}
		}

		private void OnEditColourScheme(Object parameter)
		{
			ColourScheme editedState = parameter as ColourScheme;
			if (editedState != null)
			{
				// -1 means the scheme is not in the list, and no dialog opens.
				_editedColourSchemeIndex = _colourSchemes.IndexOf(editedState);
				Guid editedSchemeId = editedState.Id;
			
				if (_editedColourSchemeIndex >= 0)
				{
					ColourSchemeViewModel viewModel = new ColourSchemeViewModel(this, _namedColours, editedState);
					ColourSchemeWindow window = new ColourSchemeWindow();
					window.DataContext = viewModel;
					// Snapshot used to detect whether a Create in SaveLiveChanges moved the index
					// while the dialog was open.
					Int32 oldReportIndex = _editedColourSchemeIndex;

					if (window.ShowDialog().GetValueOrDefault(false))
					{
						ColourScheme colourScheme = viewModel.EditedColourScheme;
						
						// If the UI has not done a SaveAs, the index from the original should still be there, so override it
						if (editedSchemeId == colourScheme.Id)
						{
							_colourSchemes[_editedColourSchemeIndex] = colourScheme;
						}
						// Otherwise this is an edit to a new colour scheme so we need to add it.
						else if (_editedColourSchemeIndex == oldReportIndex)
						{
							// When a Create has moved the index, the copy SaveLiveChanges stored
							// at that slot is left as it is.
							_colourSchemes.Add(colourScheme);
						}

						if (viewModel.HasAppliedUpdates)
						{
							_database.UpdateColourSchemes(_colourSchemes);
							_parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
						}
					}
				}
			}
		}

		private void OnDeleteColourScheme(Object parameter)
		{
			ColourScheme scheme = parameter as ColourScheme;
			if (scheme != null)
			{
				// A scheme in use gets a warning naming it and stays listed.
				if (_schemesInUse.Contains(scheme.Id))
				{
					String title = ReportingResourceHelper.GetResourceString("FrameImage_Settings_MessageBoxTitle");
					String message = String.Format(ReportingResourceHelper.GetResourceString("FrameImage_ColourScheme_InUse"), scheme.DisplayName);
					System.Windows.MessageBox.Show(WindowHelper.GetActiveWindow(), message, title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
				}
				else
				{
					// Only the list changes here; _database follows on the next
					// UpdateColourSchemes.
					_colourSchemes.Remove(scheme);
				}
			}
		}

		private void CommitChanges(Object parameter)
		{
			Close(true);
		}
		#endregion

		#region ILiveUpdater Members
		public Boolean HasAppliedUpdates
		{
			get { return _hasAppliedUpdates; }
		}

		public Boolean CanParentUpdate
		{
			get { return true; }
		}

		public DiagramStyle PreviewedStyle
		{
			get { return _parentUpdater.PreviewedStyle; }
		}

		/// <summary>
		/// Create appends a clone and records its slot; for example, with five schemes the index
		/// becomes 5. Save replaces the clone at _editedColourSchemeIndex, so that index must
		/// already point to the scheme's slot. Any other action skips the list change. In every
		/// case the full list is written to _database and a Save with no entity is forwarded to the
		/// parent.
		/// </summary>
		public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
		{
			ColourScheme colourScheme = (ColourScheme)entity;
			
			if (action == LiveUpdateAction.Create)
			{
				ColourScheme clonedScheme = colourScheme.Clone() as ColourScheme;
				_editedColourSchemeIndex = _colourSchemes.Count;
				_colourSchemes.Add(clonedScheme);
			}
			else if (action == LiveUpdateAction.Save)
			{
				ColourScheme clonedScheme = colourScheme.Clone() as ColourScheme;
				_colourSchemes[_editedColourSchemeIndex] = clonedScheme;
			}

			_database.UpdateColourSchemes(_colourSchemes);
			_parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);
			_hasAppliedUpdates = true;
			OnNonEntityPropertyChanged("HasAppliedUpdates");
			OnNonEntityPropertyChanged("CancelButtonText");
		}

		/// <summary>
		/// For ColourScheme this returns the live list, unapplied edits included, so name checks in
		/// a child dialog see current names; every other type is delegated to the parent.
		/// </summary>
		public ICollection GetAllEntities(Type entityType)
		{
			if (entityType == typeof(ColourScheme))
			{
				return _colourSchemes;
			}
			else
			{
				return _parentUpdater.GetAllEntities(entityType);
			}
		}
		#endregion
	}
}
