/*
 * Backs a dialog that creates or edits one named colour. The constructor fills the name and
 * definition either from defaults or from the colour passed in. OK runs Validate and closes only
 * when no broken rules remain, and the caller then reads EditedColour. Names are checked
 * case-insensitively against a set of upper-cased names from the caller, and the colour's own
 * original name is exempt.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	public class NamedColourViewModel : BaseViewModel<ReportingSettings>
	{
		/// <summary>
		/// The view model edits its own fields rather than an entity, so this one shared instance
		/// is passed to the base constructor with EditMode.None.
		/// </summary>
		private static readonly ReportingSettings _dummyEntity = new ReportingSettings();

		/// <summary>
		/// Upper-cased names supplied by the caller; when editing, this set also contains the
		/// edited colour's own name.
		/// </summary>
		private HashSet<string> _existingNames;

		private string _windowTitle;
		/// <summary>
		/// Upper-cased at construction so that Validate can tell a real rename from an unchanged or
		/// re-cased name.
		/// </summary>
		private string _originalName;
		private string _colourName;
		private string _definition;
		private bool _canChangeName;
		private bool _isUserDefined;
		private bool _isNewNamedColour;

		public string WindowTitle
		{
			get { return _windowTitle; }
		}

		public string ColourName
		{
			get { return _colourName; }
			set
			{
				if (_colourName != null)
				{
					_colourName = value;
					OnNonEntityPropertyChanged("ColourName");
				}
			}
		}

		public string Definition
		{
			get { return _definition; }
			set
			{
				if (_definition != value)
				{
					_definition = value;
					OnNonEntityPropertyChanged("Definition");
				}
			}
		}

		public NamedColour EditedColour
		{
			get
			{
				Colour colour;
				// An unparseable definition yields black instead of failing; after a successful
				// OK, Validate has already rejected bad definitions.
				if (!ColourParser.TryParseColourDefinition(_definition, out colour)) colour = Colour.Black;
				return new NamedColour(_colourName, colour, _isUserDefined);
			}
		}

		public bool IsNewNamedColour
		{
			get { return _isNewNamedColour; }
		}

		public DelegateCommand OkCommand { get; private set; }
		public DelegateCommand CancelCommand { get; private set; }

		public NamedColourViewModel(HashSet<string> existingNames) : this(existingNames, null, true) { }

		public NamedColourViewModel(HashSet<string> existingNames, NamedColour colourToEdit, bool canChangeName)
			: base(_dummyEntity, EditMode.None)
		{
			_existingNames = existingNames;

			if (colourToEdit == null)
			{
				_isNewNamedColour = true;
				_windowTitle = ReportingResourceHelper.GetResourceString("FrameImage_NamedColour_NewTitle");
				// New colours start with an empty name, which Validate rejects until the user
				// types one, and are always user defined.
				_colourName = string.Empty;
				_definition = "#FF000000";
				_isUserDefined = true;
			}
			else
			{
				_isNewNamedColour = false;
				_windowTitle = ReportingResourceHelper.GetResourceString("FrameImage_NamedColour_EditTitle");
				_colourName = colourToEdit.Name;
				_definition = ColourParser.ColourToString(colourToEdit.Definition);
				_isUserDefined = colourToEdit.IsUserDefined;
			}

			// For a new colour this is empty, so any non-blank name counts as a change and is
			// checked against the existing names.
			_originalName = _colourName.ToUpperInvariant();
			_canChangeName = canChangeName;

			OkCommand = new DelegateCommand(OnOk);
			CancelCommand = new DelegateCommand(OnCancel);
		}

		private void OnOk(object parameter)
		{
			Validate();
			if (Errors.Count < 1) Close(true);
		}

		private void OnCancel(object parameter)
		{
			Close(false);
		}

		public override void Validate()
		{
			Errors.Clear();

			base.Validate();

			// Example: editing "Sky" and typing "sky" compares equal, so there is no error; typing
			// "Sea" while "SEA" is in the set gives NameExists, and any rename at all gives
			// NameInUse when renaming is locked.
			if (String.IsNullOrWhiteSpace(_colourName))
			{
				Errors.Add(new BrokenRule(Entity, "ColourName", "FrameImage_NamedColour_NameRequired"));
			}
			else if (String.Compare(_originalName, _colourName, true) != 0 &&
				(!_canChangeName || _existingNames.Contains(_colourName.ToUpperInvariant())))
			{
				Errors.Add(new BrokenRule(Entity, "ColourName", _canChangeName ? "FrameImage_NamedColour_NameExists" : "FrameImage_NamedColour_NameInUse"));
			}

			// Colours that are not user defined may only be saved by a user whose security context
			// marks them as LormeNix users.
			if (!_isUserDefined && !SecurityContext.Instance.IsLormeNixUser)
			{
				Errors.Add(FrameImageSettingsHelper.CreateLormeNixOwnershipViolation(Entity, typeof(NamedColour).Name, _colourName));
			}

			if (!ColourParser.IsColourDefinition(_definition)) Errors.Add(new BrokenRule(Entity, "Definition", "FrameImage_NamedColour_BadDefinition"));
		}

		public override bool CanClose(bool closeResult)
		{
			// Cancelling always closes; only an OK result goes through the base check.
			if (!closeResult) return true;

			return base.CanClose(closeResult);
		}
	}
}
