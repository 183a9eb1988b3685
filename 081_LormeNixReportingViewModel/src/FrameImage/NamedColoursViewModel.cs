/*
 * Manages the named colours of frame settings in a dialog. The constructor copies the stored
 * colours into a working collection and scans every colour scheme to find the names that schemes
 * reference. The new, edit and delete commands change only that copy, through NamedColourWindow
 * dialogs, and referenced names can be neither deleted nor renamed. Apply writes the copy to the
 * database and asks the parent updater to save. The ILiveUpdater members forward to the parent,
 * except that named colours are served from the working copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	public class NamedColoursViewModel : BaseViewModel, ILiveUpdater
	{
		private FrameSettings _database;
		/// <summary>
		/// The working copy that the dialogs edit; the database changes only when Apply runs.
		/// </summary>
		private ObservableCollection<NamedColour> _namedColours = new ObservableCollection<NamedColour>();
		/// <summary>
		/// Upper-cased names that at least one colour scheme refers to.
		/// </summary>
		private HashSet<string> _coloursInUse = new HashSet<string>();

		private ILiveUpdater _parentUpdater;

		private bool _hasAppliedUpdates;
		/// <summary>
		/// True only when the previewed style uses a scheme that refers to named colours; this
		/// gates Apply.
		/// </summary>
		private bool _coloursAffectPreview;

		public ICollection<NamedColour> NamedColours
		{
			get { return _namedColours; }
		}

		public bool CanParentUpdate
		{
			get { return true; }
		}

		public bool HasAppliedUpdates
		{
			get { return _hasAppliedUpdates; }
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

		public DelegateCommand NewColourCommand { get; private set; }
		public DelegateCommand EditColourCommand { get; private set; }
		public DelegateCommand DeleteColourCommand { get; private set; }
		public DelegateCommand OkCommand { get; private set; }
		public DelegateCommand ApplyCommand { get; private set; }

		public NamedColoursViewModel(FrameSettings database, ILiveUpdater parentUpdater)
		{
			_database = database;
			_parentUpdater = parentUpdater;

			foreach (NamedColour nc in database.NamedColours)
			{
				// Each entry is rebuilt, so the working list holds its own objects and not the
				// database's.
				NamedColour copy = new NamedColour(nc.Name, nc.Definition, nc.IsUserDefined);
				_namedColours.Add(copy);
			}

			DiagramStyle previewedStyle = _parentUpdater.PreviewedStyle;
			Guid? previewedChoice = (previewedStyle != null ? previewedStyle.StyleProperties.GetEntityPropertyValue("ColourScheme") : null);
			foreach (ColourScheme scheme in database.ColourSchemes)
			{
				bool involvesUserColours = false;

				foreach (KeyValuePair<ColourEntity, string> colour in scheme.DefinedColours)
				{
					// A scheme value that is not a literal colour definition is treated as the
					// name of a named colour.
					if (!ColourParser.IsColourDefinition(colour.Value))
					{
						_coloursInUse.Add(colour.Value.ToUpperInvariant());
						involvesUserColours = true;
					}
				}

				// A null previewed choice never equals a scheme Id, so with no previewed style
				// Apply stays disabled.
				if (previewedChoice == scheme.Id && involvesUserColours) _coloursAffectPreview = true;
			}

			NewColourCommand = new DelegateCommand(OnNewColour);
			EditColourCommand = new DelegateCommand(OnEditColour, IsColourSelected);
			DeleteColourCommand = new DelegateCommand(OnDeleteColour, IsColourSelected);
			OkCommand = new DelegateCommand(OnOk);
			ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
		}

		private bool IsColourSelected(object parameter)
		{
			return parameter != null;
		}

		private void OnNewColour(object parameter)
		{
			// Rebuilt on each call because the list may have changed since the last dialog.
			HashSet<string> namesInUse = new HashSet<string>();
			foreach (NamedColour colour in _namedColours) namesInUse.Add(colour.Name.ToUpperInvariant());
			NamedColourViewModel vm = new NamedColourViewModel(namesInUse);

			NamedColourWindow window = new NamedColourWindow();
			window.DataContext = vm;
			bool? result = ((BaseWindow)window).ShowDialog();

			if (result == true) _namedColours.Add(vm.EditedColour);
		}

		private void OnEditColour(object parameter)
		{
			NamedColour selectedColour = parameter as NamedColour;
			if (selectedColour != null)
			{
				// Taken before the dialog so that the edited result replaces the entry in place.
				int index = _namedColours.IndexOf(selectedColour);
				if (index >= 0)
				{
					HashSet<string> namesInUse = new HashSet<string>();
					// A name used by a scheme is locked because the scheme refers to the colour by
					// that name; its definition can still change.
					bool canChangeName = !_coloursInUse.Contains(selectedColour.Name.ToUpperInvariant());

					foreach (NamedColour colour in _namedColours) namesInUse.Add(colour.Name.ToUpperInvariant());
					NamedColourViewModel vm = new NamedColourViewModel(namesInUse, selectedColour, canChangeName);

					NamedColourWindow window = new NamedColourWindow();
					window.DataContext = vm;
					bool? result = ((BaseWindow)window).ShowDialog();

					if (result == true) _namedColours[index] = vm.EditedColour;
				}
			}
		}

		private void OnDeleteColour(object parameter)
		{
			NamedColour selectedColour = parameter as NamedColour;
			if (selectedColour != null)
			{
				// Referenced colours are refused with an error message naming the colour, and the
				// list stays unchanged.
				if (_coloursInUse.Contains(selectedColour.Name.ToUpperInvariant()))
				{
					MessageBoxEx.ShowErrorMessage(string.Format(ReportingResourceHelper.GetResourceString("FrameImage_NamedColour_InUse"), selectedColour.Name), MessageBoxEx.MessageBoxExButton.OK, null);
				}
				else
				{
					int index = _namedColours.IndexOf(selectedColour);
					if (index >= 0) _namedColours.RemoveAt(index);
				}
			}
		}

		private void OnOk(object parameter)
		{
			// OK only closes with a true result; it does not itself write the working list to
			// _database.
			Close(true);
		}

		private bool CanExecuteApply(object parameter)
		{
			return _coloursAffectPreview;
		}

		private void OnApply(object parameter)
		{
			// Once set, CancelButtonText switches to the Close text, because changes have already
			// been saved.
			_hasAppliedUpdates = true;

			_database.UpdateNamedColours(_namedColours);
			// The whole list reaches the database first, then the parent is told to save with a
			// null entity.
			_parentUpdater.SaveLiveChanges(null, LiveUpdateAction.Save);

			OnNonEntityPropertyChanged("HasAppliedUpdates");
			OnNonEntityPropertyChanged("CancelButtonText");
		}

		public override bool CanClose(bool closeResult)
		{
			// Cancelling always closes; only an OK result goes through the base check.
			if (!closeResult) return true;

			return base.CanClose(closeResult);
		}

		#region ILiveUpdater Members

		public void SaveLiveChanges(SettingEntity entity, LiveUpdateAction action)
		{
			// Forwards unchanged to the parent updater.
			_parentUpdater.SaveLiveChanges(entity, action);
		}

		// This method is intended to mask the entities we're managing from the parent updater,
		// but not the others, before it calls SaveLiveChanges
		public ICollection GetAllEntities(Type entityType)
		{
			return (entityType == typeof(NamedColour) ? (ICollection)_namedColours : _parentUpdater.GetAllEntities(entityType));
		}

		#endregion
	}
}
