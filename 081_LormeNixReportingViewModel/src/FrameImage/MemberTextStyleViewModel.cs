using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	/// <summary>
	/// MemberTextStyleVIewModel.
	/// </summary>
	public class MemberTextStyleViewModel : BaseViewModel<ReportingSettings>
	{
		/// <summary>
		/// This is one shared settings instance passed to the base in EditMode.None. The dialog
		/// edits _editedStyle, not this entity.
		/// </summary>
		private static readonly ReportingSettings _dummyEntity;
		private static readonly List<MemberSpecializationType> _allSpecializationTypes;
		private static readonly NamedSelectFromValue[] _memberTextLocations;
		private static readonly NamedSelectFromValue[] _memberTextOrientations;

		/// <summary>
		/// This is set by Apply and never cleared, so the dialog reports that the parent already
		/// holds changes.
		/// </summary>
		private bool _hasAppliedUpdates;
		private bool _isNewTextStyle;
		private bool _affectPreview;

		/// <summary>
		/// Existing style names.
		/// </summary>
		private readonly Dictionary<string, Guid> _existingStyleNames;

		/// <summary>
		/// Parents updater.
		/// </summary>
		private readonly ILiveUpdater _parentUpdater;

		/// <summary>
		/// Edited style.
		/// </summary>
		private readonly MemberTextStyle _editedStyle;

		/// <summary>
		/// Styles.
		/// </summary>
		private readonly ObservableCollection<TextStyleSpecialization> _styles;
		/// <summary>
		/// This is the cache behind AllowedMemberTypes, and null means it must be rebuilt.
		/// </summary>
		private List<MemberSpecializationType> _allowedTypes;
		private int _selectionIndex;

		/// <summary>
		/// Has applied updates.
		/// </summary>
		public bool HasAppliedUpdates
		{
			get { return _hasAppliedUpdates; }
		}

		/// <summary>
		/// Cancel button text.
		/// </summary>
		public string CancelButtonText
		{
			// After an Apply the changes already live in the parent, so the button closes rather
			// than cancels.
			get { return ReportingResourceHelper.GetResourceString(_hasAppliedUpdates ? @"FrameImage_LiveUpdate_Close" : @"FrameImage_LiveUpdate_Cancel"); }
		}

		/// <summary>
		/// Window title.
		/// </summary>
		public string WindowTitle
		{
			get { return ReportingResourceHelper.GetResourceString(_isNewTextStyle ? @"FrameImage_MemberTextStyle_NewTitle" : @"FrameImage_MemberTextStyle_EditTitle"); }
		}

		/// <summary>
		/// Edited member text style.
		/// </summary>
		public MemberTextStyle EditedMemberTextStyle
		{
			get
			{
				//
				// Rebuild the list of specializtions.
				//
				List<MemberTypeTextStyle> memberTypeSpecializations = new List<MemberTypeTextStyle>();
				foreach (TextStyleSpecialization specialization in _styles)
				{
					// The default entry is matched by member type alone and written back into
					// DefaultStyle in place. Every other entry gets a fresh MemberTypeTextStyle,
					// so each read of this getter replaces the whole specialization list with the
					// current dialog state.
					if (specialization.MemberSpecializationType.MemberType == _editedStyle.DefaultStyle.MemberType)
					{
						specialization.UpdateMemberTextStyle(_editedStyle.DefaultStyle);
					}
					else
					{
						MemberTypeTextStyle memberTypeTextStyle = new MemberTypeTextStyle(specialization.MemberSpecializationType.MemberType, specialization.MemberSpecializationType.MemberTypeSpecialization);
						specialization.UpdateMemberTextStyle(memberTypeTextStyle);
						memberTypeSpecializations.Add(memberTypeTextStyle);
					}
				}
				// Only entries present in _styles survive here. A specialization whose type was
				// not found in _allSpecializationTypes when the dialog opened is left out of
				// _styles and so is dropped on the first read.
				_editedStyle.UpdateSpecialisationStyles(memberTypeSpecializations);

				return _editedStyle;
			}
		}

		/// <summary>
		/// Gets or sets the display name.
		/// </summary>
		public string DisplayName
		{
			get { return _editedStyle.DisplayName; }
			set
			{
				if (_editedStyle.DisplayName != value)
				{
					_editedStyle.DisplayName = value;
					OnNonEntityPropertyChanged(@"DisplayName");
				}
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description
		{
			get { return _editedStyle.Description; }
			set
			{
				if (_editedStyle.Description != value)
				{
					_editedStyle.Description = value;
					OnNonEntityPropertyChanged(@"Description");
				}
			}
		}

		/// <summary>
		/// Gets the styles.
		/// </summary>
		public ICollection Styles
		{
			get { return _styles; }
		}

		/// <summary>
		/// The index of the selected style.
		/// </summary>
		public int SelectionIndex
		{
			get { return _selectionIndex; }
			set
			{
				if (_selectionIndex != value)
				{
					_selectionIndex = value;
					_allowedTypes = null;
					OnNonEntityPropertyChanged(@"SelectionIndex");
					OnNonEntityPropertyChanged(@"AllowedMemberTypes");
				}
			}
		}

		/// <summary>
		/// Allowed member types.
		/// </summary>
		public ICollection<MemberSpecializationType> AllowedMemberTypes
		{
			get
			{
				// The list is built lazily and cached until SelectionIndex changes. If the index
				// is out of range and nothing is cached, this returns null.
				if (_allowedTypes == null && _selectionIndex >= 0 && _selectionIndex < _styles.Count)
				{
					_allowedTypes = new List<MemberSpecializationType>();

					TextStyleSpecialization styleSpecialization = _styles[_selectionIndex];
					// The default entry may only show one choice: the first entry in the sorted
					// list that has its member type.
					if (styleSpecialization.IsDefault)
					{
						//
						// Default member text style can only keep its own member type.
						// 
						foreach (MemberSpecializationType specializationType in _allSpecializationTypes)
						{
							if (specializationType.MemberType == styleSpecialization.MemberSpecializationType.MemberType)
							{
								_allowedTypes.Add(specializationType);
								break;
							}
						}
					}
					else
					{
						// The selected entry is excluded from the taken set so that its own
						// current type stays selectable while every type used by another entry is
						// hidden.
						HashSet<Tuple<CutMemberType, MemberTypeSpecialization>> existingTypeSpecializations = new HashSet<Tuple<CutMemberType, MemberTypeSpecialization>>();
						foreach (TextStyleSpecialization specialization in _styles)
						{
							if (!ReferenceEquals(specialization, styleSpecialization))
							{
								existingTypeSpecializations.Add(new Tuple<CutMemberType, MemberTypeSpecialization>(specialization.MemberSpecializationType.MemberType, specialization.MemberSpecializationType.MemberTypeSpecialization));
							}
						}

						foreach (MemberSpecializationType specializationType in _allSpecializationTypes)
						{
							Tuple<CutMemberType, MemberTypeSpecialization> specializationTypeTuple = new Tuple<CutMemberType, MemberTypeSpecialization>(specializationType.MemberType, specializationType.MemberTypeSpecialization);
							if (!existingTypeSpecializations.Contains(specializationTypeTuple))
							{
								_allowedTypes.Add(specializationType);
							}
						}
					}
				}

				return _allowedTypes;
			}
		}

		/// <summary>
		/// Gets the MemberLocation.
		/// </summary>
		public ICollection MemberTextLocations
		{
			get { return _memberTextLocations; }
		}

		/// <summary>
		/// Gets the MemberOrientation.
		/// </summary>
		public ICollection MemberTextOrientations
		{
			get { return _memberTextOrientations; }
		}

		/// <summary>
		/// Is new text style.
		/// </summary>
		public bool IsNewTextStyle
		{
			get { return _isNewTextStyle; }
		}

		/// <summary>
		/// Gets the NewTextStyleCommand.
		/// </summary>
		public DelegateCommand NewTextStyleCommand { get; private set; }

		/// <summary>
		/// Gets the DeleteTextStyleCommand.
		/// </summary>
		public DelegateCommand DeleteTextStyleCommand { get; private set; }

		/// <summary>
		/// Gets the OkCommand.
		/// </summary>
		public DelegateCommand OkCommand { get; private set; }

		/// <summary>
		/// Gets the ApplyCommand.
		/// </summary>
		public DelegateCommand ApplyCommand { get; private set; }

		/// <summary>
		/// Gets the SaveAsCopyCommand.
		/// </summary>
		public DelegateCommand SaveAsCopyCommand { get; private set; }

		/// <summary>
		/// This builds one entry per member type. Chord adds top and bottom specializations and Web
		/// adds a vertical one. For example, an enum of Standard, Chord and Web gives 1 + 3 + 2 = 6
		/// entries.
		/// </summary>
		static MemberTextStyleViewModel()
		{
			_dummyEntity = new ReportingSettings();
			NamedSelectFromValue[] memberTypes = PropertyHelper.GetDisplayEnumValues(typeof(CutMemberType));
			_allSpecializationTypes = new List<MemberSpecializationType>();
			foreach (NamedSelectFromValue item in memberTypes)
			{
				CutMemberType memberType = (CutMemberType)item.Value;
				switch (memberType)
				{
					case CutMemberType.Standard:
						string defaultStandardName = ReportingResourceHelper.GetResourceString(@"FrameImage_MemberTextStyle_DefaultStyle");
						_allSpecializationTypes.Add(new MemberSpecializationType(defaultStandardName, memberType));
						break;
					case CutMemberType.Chord:
						_allSpecializationTypes.Add(new MemberSpecializationType(item.Name, memberType));
						string topChord = PropertyHelper.GetDisplayEnumValue(MemberTypeSpecialization.Commercial_top);
						_allSpecializationTypes.Add(new MemberSpecializationType(topChord, memberType, MemberTypeSpecialization.Commercial_top));
						string bottomChord = PropertyHelper.GetDisplayEnumValue(MemberTypeSpecialization.Commercial_bottom);
						_allSpecializationTypes.Add(new MemberSpecializationType(bottomChord, memberType, MemberTypeSpecialization.Commercial_bottom));
						break;
					case CutMemberType.Web:
						_allSpecializationTypes.Add(new MemberSpecializationType(item.Name, memberType));
						string webVertical = PropertyHelper.GetDisplayEnumValue(MemberTypeSpecialization.Commercial_web_vertical);
						_allSpecializationTypes.Add(new MemberSpecializationType(webVertical, memberType, MemberTypeSpecialization.Commercial_web_vertical));
						break;
					default:
						_allSpecializationTypes.Add(new MemberSpecializationType(item.Name, memberType));
						break;
				}
			}
			//
			// Sort by display name.
			//
			_allSpecializationTypes.Sort();

			_memberTextLocations = PropertyHelper.GetDisplayEnumValues(typeof(MemberTextLocation));
			_memberTextOrientations = PropertyHelper.GetDisplayEnumValues(typeof(MemberTextOrientation));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parentUpdater">Parent live updater.</param>
		/// <param name="styleToEdit">Style to edit.</param>
		/// <param name="isNewStyle">Is new style.</param>
		public MemberTextStyleViewModel(ILiveUpdater parentUpdater, MemberTextStyle styleToEdit, bool isNewStyle)
				: base(_dummyEntity, EditMode.None)
		{
			_parentUpdater = parentUpdater;
			_existingStyleNames = new Dictionary<string, Guid>();

			_isNewTextStyle = isNewStyle;
			// All edits go to the object returned by Clone, and that object is what OK, Apply and
			// copy act on.
			_editedStyle = styleToEdit.Clone() as MemberTextStyle;
			_styles = new ObservableCollection<TextStyleSpecialization>();

			MemberSpecializationType specialization;
			// A style whose type and specialization pair is not in the known list gets no row in
			// the dialog.
			if (TryFindMemberSpecializationType(_editedStyle.DefaultStyle, out specialization))
			{
				_styles.Add(new TextStyleSpecialization(_editedStyle.DefaultStyle, true, specialization));
			}

			foreach (MemberTypeTextStyle textStyle in _editedStyle.MemberTypeSpecializations)
			{
				if (TryFindMemberSpecializationType(textStyle, out specialization))
				{
					_styles.Add(new TextStyleSpecialization(textStyle, false, specialization));
				}
			}

			// This must run before the commands are used, because their CanExecute checks read
			// _existingStyleNames and _affectPreview.
			UpdateValidationCriteria();

			NewTextStyleCommand = new DelegateCommand(OnNewTextStyle, CanExecuteNewTextStyle);
			DeleteTextStyleCommand = new DelegateCommand(OnDeleteTextStyle, CanExecuteDeleteTextStyle);
			OkCommand = new DelegateCommand(CommitChanges, CanExecuteCommitChanges);
			ApplyCommand = new DelegateCommand(OnApply, CanExecuteApply);
			SaveAsCopyCommand = new DelegateCommand(OnSaveAs, CanExecuteSaveAs);
		}

		/// <summary>
		/// Attempts find and member specialization type in the list of all known specialisations.
		/// </summary>
		/// <param name="textStyle">Style to find matching member specialisation type for.</param>
		/// <param name="memberSpecializationType">Matching member specialisation type.</param>
		/// <returns>True if found, false otherwise.</returns>
		private bool TryFindMemberSpecializationType(MemberTypeTextStyle textStyle, out MemberSpecializationType memberSpecializationType)
		{
			foreach (MemberSpecializationType item in _allSpecializationTypes)
			{
				if (item.MemberType == textStyle.MemberType && item.MemberTypeSpecialization == textStyle.MemberTypeSpecialization)
				{
					memberSpecializationType = item;
					return true;
				}
			}
			memberSpecializationType = null;
			return false;
		}

		/// <summary>
		/// Check if new text style can execute.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		/// <returns>True if the number of styles is less than the number of member text style types, false otherwise.</returns>
		private bool CanExecuteNewTextStyle(object parameter)
		{
			return _styles.Count < _allSpecializationTypes.Count;
		}

		/// <summary>
		/// Event handler for command.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		private void OnNewTextStyle(object parameter)
		{
			// This repeats the CanExecute test, because the command can be invoked without the
			// check.
			if (_styles.Count < _allSpecializationTypes.Count)
			{
				//
				// Create a hashset of all the member types in use so far.
				//
				HashSet<Tuple<CutMemberType, MemberTypeSpecialization>> existingTypes = new HashSet<Tuple<CutMemberType, MemberTypeSpecialization>>();
				foreach (TextStyleSpecialization specialization in _styles)
				{
					existingTypes.Add(new Tuple<CutMemberType, MemberTypeSpecialization>(specialization.MemberSpecializationType.MemberType, specialization.MemberSpecializationType.MemberTypeSpecialization));
				}

				//
				// Find first entry in all member specialization types that hasn't been specialized.
				//
				foreach (MemberSpecializationType specializationType in _allSpecializationTypes)
				{
					Tuple<CutMemberType, MemberTypeSpecialization> specializationTypeTuple = new Tuple<CutMemberType, MemberTypeSpecialization>(specializationType.MemberType, specializationType.MemberTypeSpecialization);
					if (!existingTypes.Contains(specializationTypeTuple))
					{
						TextStyleSpecialization newStyle = new TextStyleSpecialization(specializationType);
						// The count is captured before Add, so it equals the new item's position.
						// Setting SelectionIndex also clears the cached allowed types so they are
						// rebuilt without the new type.
						int index = _styles.Count;
						_styles.Add(newStyle);
						SelectionIndex = index;
						// This is raised after selection so the bound view picks up the type of
						// the newly selected row.
						newStyle.RefreshProperties();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Check if delete text style can execute.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		/// <returns>True if a non-default entry in Styles is selected, false otherwise.</returns>
		private bool CanExecuteDeleteTextStyle(object parameter)
		{
			return _selectionIndex >= 0 && _selectionIndex < _styles.Count && !_styles[_selectionIndex].IsDefault;
		}

		/// <summary>
		/// Event handler for command.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		private void OnDeleteTextStyle(object parameter)
		{
			if (_selectionIndex >= 0 && _selectionIndex < _styles.Count && !_styles[_selectionIndex].IsDefault)
			{
				// The selection is kept at the same position after removal, or moved back one if
				// the last row went. For example, deleting index 2 of 3 selects index 1, and
				// deleting index 0 selects the row that moved into index 0.
				int index = _selectionIndex;
				_styles.RemoveAt(_selectionIndex);
				if (index >= _styles.Count)
				{
					SelectionIndex = _styles.Count - 1;
				}
				else
				{
					_allowedTypes = null;
					SelectionIndex = index;
					OnNonEntityPropertyChanged(@"AllowedMemberTypes");
				}
			}
		}

		/// <summary>
		/// Check if ok command can execute.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		/// <returns>True if there are no errors.</returns>
		private bool CanExecuteCommitChanges(object parameter)
		{
			bool canExecute = !string.IsNullOrWhiteSpace(_editedStyle.DisplayName);
			if (canExecute)
			{
				Guid existingId;
				// Names are compared upper-cased with the invariant culture, so "Beam" and "BEAM"
				// clash. A match is allowed only when it is this style's own id, so keeping the
				// current name passes.
				if (_existingStyleNames.TryGetValue(_editedStyle.DisplayName.ToUpperInvariant(), out existingId))
				{
					canExecute = existingId == _editedStyle.Id;
				}
			}
			return canExecute;
		}

		/// <summary>
		/// Event handler for command.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		private void CommitChanges(object parameter)
		{
			Validate();
			if (Errors.Count < 1)
			{
				Close(true);
			}
		}

		/// <summary>
		/// Check if update command can execute.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		/// <returns>True if there are no validation errors.</returns>
		private bool CanExecuteApply(object parameter)
		{
			// Apply is offered only when the previewed diagram uses this style, since only then
			// does a live update show anything.
			return _affectPreview && CanExecuteCommitChanges(parameter);
		}

		/// <summary>
		/// Event handler for command.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		private void OnApply(object parameter)
		{
			// This reads EditedMemberTextStyle, which rebuilds the specializations from the dialog
			// rows before they are handed to the parent.
			_parentUpdater.SaveLiveChanges(EditedMemberTextStyle, _isNewTextStyle ? LiveUpdateAction.Create : LiveUpdateAction.Save);
			// After the first Apply the style exists in the parent, so later Applies send Edit,
			// and the title and cancel text switch accordingly.
			_isNewTextStyle = false;
			_hasAppliedUpdates = true;
			// This refreshes the name table so the style's own name now maps to its id and does
			// not count as a clash.
			UpdateValidationCriteria();
		}

		/// <summary>
		/// Check if save as command can execute.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		/// <returns>True if there are no validation errors.</returns>
		private bool CanExecuteSaveAs(object parameter)
		{
			// Save as copy only makes sense for a style that already exists.
			return !_isNewTextStyle && CanExecuteCommitChanges(parameter);
		}

		/// <summary>
		/// Event handler for command.
		/// </summary>
		/// <param name="parameter">Command parameter.</param>
		private void OnSaveAs(object parameter)
		{
			// In this mode any existing name clashes, including this style's own, so a copy must
			// be given a new name first. The ownership check only runs in the non-copy path.
			if (ValidateInternal(true))
			{
				_editedStyle.SaveAs();
				Close(true);
			}
		}

		/// <summary>
		/// Validate.
		/// </summary>
		/// <param name="isSaveAs">Is save as.</param>
		/// <returns>True if valid.</returns>
		private bool ValidateInternal(bool isSaveAs)
		{
			Errors.Clear();
			string displayName = _editedStyle.DisplayName;
			if (string.IsNullOrWhiteSpace(displayName))
			{
				Errors.Add(new BrokenRule(Entity, @"DisplayName", @"FrameImage_MemberTextStyle_NameBlank"));
			}
			else
			{
				string displayNameUpper = displayName.ToUpperInvariant();
				if (isSaveAs)
				{
					//
					// Is new or copy as.
					//
					if (_existingStyleNames.ContainsKey(displayNameUpper))
					{
						Errors.Add(new BrokenRule(Entity, @"DisplayName", @"FrameImage_MemberTextStyle_NameExists"));
					}
				}
				else
				{
					Guid existingStyleId;
					if (_existingStyleNames.TryGetValue(displayNameUpper, out existingStyleId))
					{
						//
						// Editing existing style.
						//
						if (existingStyleId != _editedStyle.Id)
						{
							Errors.Add(new BrokenRule(Entity, @"DisplayName", @"FrameImage_MemberTextStyle_NameExists"));
						}
					}
					FrameImageSettingsHelper.ValidateLormeNixOwnership(Entity, _editedStyle, Errors);
				}
			}

			// This stops at the first row with a bad size and selects it so its fields are shown.
			// Later rows are not checked until that one passes.
			for (int index = 0; index < _styles.Count; index++)
			{
				bool hasError = false;
				TextStyleSpecialization specialization = _styles[index];

				// Sizes are held in UI-culture form in the rows, so they are validated with that
				// culture.
				if (!SizeHelper.IsValidSize(CultureInfo.CurrentUICulture, specialization.TextSize))
				{
					Errors.Add(new BrokenRule(Entity, @"SelectedValue.TextSize", @"FrameImage_MemberTextStyle_BadTextSize"));
					hasError = true;
				}
				if (!SizeHelper.IsValidSize(CultureInfo.CurrentUICulture, specialization.Offset))
				{
					Errors.Add(new BrokenRule(Entity, @"SelectedValue.Offset", @"FrameImage_MemberTextStyle_BadOffset"));
					hasError = true;
				}
				if (!SizeHelper.IsValidSize(CultureInfo.CurrentUICulture, specialization.VerticalOffset))
				{
					Errors.Add(new BrokenRule(Entity, @"SelectedValue.VerticalOffset", @"FrameImage_MemberTextStyle_BadOffset"));
					hasError = true;
				}

				if (hasError)
				{
					SelectionIndex = index;
					break;
				}
			}
			return Errors.Count < 1;
		}

		/// <summary>
		/// Update validation criteria.
		/// </summary>
		private void UpdateValidationCriteria()
		{
			_existingStyleNames.Clear();
			foreach (MemberTextStyle style in _parentUpdater.GetAllEntities(typeof(MemberTextStyle)))
			{
				// Dictionary.Add throws if two existing styles have names that differ only in
				// case.
				_existingStyleNames.Add(style.DisplayName.ToUpperInvariant(), style.Id);
			}
			DiagramStyle previewStyle = _parentUpdater.PreviewedStyle;
			if (previewStyle != null)
			{
				// When no preview exists, _affectPreview keeps its previous value, which is false
				// until first set.
				_affectPreview = previewStyle.StyleProperties.GetEntityPropertyValue(@"MemberTextStyle") == _editedStyle.Id;
			}

			OnNonEntityPropertyChanged(@"CancelButtonText");
			OnNonEntityPropertyChanged(@"HasAppliedUpdates");
			OnNonEntityPropertyChanged(@"WindowTitle");
			OnNonEntityPropertyChanged(@"IsNewTextStyle");
		}

		/// <summary>
		/// Check if can close.
		/// </summary>
		/// <param name="closeResult">Close result.</param>
		/// <returns>True if close result is false. Otherwise the base class result.</returns>
		public override bool CanClose(bool closeResult)
		{
			if (!closeResult)
			{
				// Cancel or close without a result is always allowed and skips base checks.
				return true;
			}
			return base.CanClose(closeResult);
		}

		/// <summary>
		/// Validation override.
		/// </summary>
		public override void Validate()
		{
			Errors.Clear();
			base.Validate();
			// ValidateInternal rebuilds Errors, so the base rules are kept aside and added back.
			List<BrokenRule> baseErrors = new List<BrokenRule>(Errors);
			ValidateInternal(false);
			Errors.AddRange(baseErrors);
		}

		/// <summary>
		/// TextStyleSpecialization.
		/// </summary>
		private class TextStyleSpecialization : INotifyPropertyChanged
		{
			/// <summary>
			/// Is default style.
			/// </summary>
			private readonly bool _isDefaultStyle;

			/// <summary>
			/// Member specialization type.
			/// </summary>
			private MemberSpecializationType _memberSpecializationType;

			/// <summary>
			/// Location.
			/// </summary>
			private MemberTextLocation _location;

			/// <summary>
			/// Orientation.
			/// </summary>
			private MemberTextOrientation _orientation;

			/// <summary>
			/// Text size.
			/// </summary>
			private string _textSize;

			/// <summary>
			/// Horizontal offset.
			/// </summary>
			private string _offset;

			/// <summary>
			/// Vertical offset.
			/// </summary>
			private string _verticalOffset;

			/// <summary>
			/// Is inside.
			/// </summary>
			private bool _isInside;

			/// <summary>
			/// Show member label.
			/// </summary>
			private bool _showMemberLabel;

			/// <summary>
			/// Show member joints.
			/// </summary>
			private bool _showMemberJoints;

			/// <summary>
			/// Show member grade.
			/// </summary>
			private bool _showMemberGrade;

			/// <summary>
			/// Show member length.
			/// </summary>
			private bool _showMemberLength;

			/// <summary>
			/// Show member size.
			/// </summary>
			private bool _showMemberSize;

			/// <summary>
			/// Show just depth.
			/// </summary>
			private bool _showJustDepth;

			/// <summary>
			/// Show just width.
			/// </summary>
			private bool _showJustWidth;

			/// <summary>
			/// Show odd depth.
			/// </summary>
			private bool _showOddDepth;

			/// <summary>
			/// Show odd width.
			/// </summary>
			private bool _showOddWidth;

			/// <summary>
			/// Hide duplicate labels.
			/// </summary>
			private bool _hideDuplicateLabels;

			/// <summary>
			/// Property changed event.
			/// </summary>
			public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

			/// <summary>
			/// Is default member text style.
			/// </summary>
			public bool IsDefault
			{
				get { return _isDefaultStyle; }
			}

			/// <summary>
			/// Display type.
			/// </summary>
			public string DisplayType
			{
				get { return _memberSpecializationType.DisplayName; }
			}

			/// <summary>
			/// Member type and specialization.
			/// </summary>
			public MemberSpecializationType MemberSpecializationType
			{
				get
				{
					return _memberSpecializationType;
				}
				set
				{
					// Null is ignored so the row always keeps a type for DisplayType and for the
					// rebuild.
					if (!ReferenceEquals(_memberSpecializationType, value) && value != null)
					{
						_memberSpecializationType = value;
						OnPropertyChanged(@"MemberSpecializationType");
						OnPropertyChanged(@"DisplayType");
					}
				}
			}

			/// <summary>
			/// Member text location.
			/// </summary>
			public MemberTextLocation Location
			{
				get
				{
					return _location;
				}
				set
				{
					if (_location != value)
					{
						_location = value;
						OnPropertyChanged(@"Location");
					}
				}
			}

			/// <summary>
			/// Member text orientation.
			/// </summary>
			public MemberTextOrientation Orientation
			{
				get
				{
					return _orientation;
				}
				set
				{
					if (_orientation != value)
					{
						_orientation = value;
						OnPropertyChanged(@"Orientation");
					}
				}
			}

			/// <summary>
			/// Text is Left/Right offset from location.
			/// </summary>
			public string Offset
			{
				get
				{
					return _offset;
				}
				set
				{
					if (_offset != value)
					{
						_offset = value;
						OnPropertyChanged(@"Offset");
					}
				}
			}

			/// <summary>
			/// Text is Up/Down offset from location.
			/// </summary>
			public string VerticalOffset
			{
				get
				{
					return _verticalOffset;
				}
				set
				{
					if (_verticalOffset != value)
					{
						_verticalOffset = value;
						OnPropertyChanged(@"VerticalOffset");
					}
				}
			}

			/// <summary>
			/// Text size.
			/// </summary>
			public string TextSize
			{
				get
				{
					return _textSize;
				}
				set
				{
					if (_textSize != value)
					{
						_textSize = value;
						OnPropertyChanged(@"TextSize");
					}
				}
			}

			/// <summary>
			/// Is text inside member.
			/// </summary>
			public bool IsInside
			{
				get
				{
					return _isInside;
				}
				set
				{
					if (_isInside != value)
					{
						_isInside = value;
						OnPropertyChanged(@"IsInside");
					}
				}
			}

			/// <summary>
			/// Show Member Label.
			/// </summary>
			public bool ShowMemberLabel
			{
				get
				{
					return _showMemberLabel;
				}
				set
				{
					if (_showMemberLabel != value)
					{
						_showMemberLabel = value;
						OnPropertyChanged(@"ShowMemberLabel");
					}
				}
			}

			/// <summary>
			/// Show Member Joints.
			/// </summary>
			public bool ShowMemberJoints
			{
				get
				{
					return _showMemberJoints;
				}
				set
				{
					if (_showMemberJoints != value)
					{
						_showMemberJoints = value;
						OnPropertyChanged(@"ShowMemberJoints");
					}
				}
			}

			/// <summary>
			/// Show Member Grade.
			/// </summary>
			public bool ShowMemberGrade
			{
				get
				{
					return _showMemberGrade;
				}
				set
				{
					if (_showMemberGrade != value)
					{
						_showMemberGrade = value;
						OnPropertyChanged(@"ShowMemberGrade");
					}
				}
			}

			/// <summary>
			/// Show Member Length.
			/// </summary>
			public bool ShowMemberLength
			{
				get
				{
					return _showMemberLength;
				}
				set
				{
					if (_showMemberLength != value)
					{
						_showMemberLength = value;
						OnPropertyChanged(@"ShowMemberLength");
					}
				}
			}

			/// <summary>
			/// Show Member Size.
			/// </summary>
			public bool ShowMemberSize
			{
				get
				{
					return _showMemberSize;
				}
				set
				{
					if (_showMemberSize != value)
					{
						_showMemberSize = value;
						OnPropertyChanged(@"ShowMemberSize");
					}
				}
			}

			/// <summary>
			/// Show SawN of just depth.
			/// </summary>
			public bool ShowJustDepth
			{
				get
				{
					return _showJustDepth;
				}
				set
				{
					if (_showJustDepth != value)
					{
						_showJustDepth = value;
						OnPropertyChanged(@"ShowJustDepth");
					}
				}
			}

			/// <summary>
			/// Show SawN of just width.
			/// </summary>
			public bool ShowJustWidth
			{
				get
				{
					return _showJustWidth;
				}
				set
				{
					if (_showJustWidth != value)
					{
						_showJustWidth = value;
						OnPropertyChanged(@"ShowJustWidth");
					}
				}
			}

			/// <summary>
			/// Show SawN of odd depth.
			/// </summary>
			public bool ShowOddDepth
			{
				get
				{
					return _showOddDepth;
				}
				set
				{
					if (_showOddDepth != value)
					{
						_showOddDepth = value;
						OnPropertyChanged(@"ShowOddDepth");
					}
				}
			}

			/// <summary>
			/// Show SawN of odd width.
			/// </summary>
			public bool ShowOddWidth
			{
				get
				{
					return _showOddWidth;
				}
				set
				{
					if (_showOddWidth != value)
					{
						_showOddWidth = value;
						OnPropertyChanged(@"ShowOddWidth");
					}
				}
			}

			/// <summary>
			/// Hide common text labels which have same text components and text style.
			/// </summary>
			public bool HideDuplicateLabels
			{
				get
				{
					return _hideDuplicateLabels;
				}
				set
				{
					if (_hideDuplicateLabels != value)
					{
						_hideDuplicateLabels = value;
						OnPropertyChanged(@"HideDuplicateLabels");
					}
				}
			}

			/// <summary>
			/// Constructor for creating NEW style specialization.
			/// </summary>
			/// <param name="specializationType">Specialization type.</param>
			public TextStyleSpecialization(MemberSpecializationType specializationType)
			{
				_isDefaultStyle = false;
				_memberSpecializationType = specializationType;
				// New rows start in UI-culture text form. These literals carry no decimal
				// separator, so they read the same in any culture.
				_offset = @"0pt";
				_verticalOffset = @"0pt";
				_textSize = @"6pt";
				_isInside = true;
			}

			/// <summary>
			/// Constructor for creating EXISTING style specialization.
			/// </summary>
			/// <param name="style">Style to create specialization from.</param>
			/// <param name="isDefault">Is default style.</param>
			/// <param name="specializationType">Specialization type.</param>
			public TextStyleSpecialization(MemberTypeTextStyle style, bool isDefault, MemberSpecializationType specializationType)
			{
				_isDefaultStyle = isDefault;
				_memberSpecializationType = specializationType;
				_location = style.Location;
				_orientation = style.Orientation;
				// Stored values are invariant-culture text and are shown in the UI culture. For
				// example, "1.5pt" could display as "1,5pt" where the comma is the decimal
				// separator.
				_offset = SizeHelper.ConvertCultures(CultureInfo.InvariantCulture, CultureInfo.CurrentUICulture, style.Offset);
				_verticalOffset = SizeHelper.ConvertCultures(CultureInfo.InvariantCulture, CultureInfo.CurrentUICulture, style.VerticalOffset);
				_textSize = SizeHelper.ConvertCultures(CultureInfo.InvariantCulture, CultureInfo.CurrentUICulture, style.TextSize);
				_isInside = style.IsInside;
				_showMemberLabel = style.ShowMemberLabel;
				_showMemberJoints = style.ShowMemberJoints;
				_showMemberGrade = style.ShowMemberGrade;
				_showMemberLength = style.ShowMemberLength;
				_showMemberSize = style.ShowMemberSize;
				_showJustDepth = style.ShowJustDepth;
				_showJustWidth = style.ShowJustWidth;
				_showOddDepth = style.ShowOddDepth;
				_showOddWidth = style.ShowOddWidth;
				_hideDuplicateLabels = style.HideDuplicateLabels;
			}

			/// <summary>
			/// Update member type text style.
			/// 
			/// NOTE:
			/// 
			/// Takes into account the culture when saving values.
			/// </summary>
			/// <param name="style">Style.</param>
			public void UpdateMemberTextStyle(MemberTypeTextStyle style)
			{
				style.Location = _location;
				style.Orientation = _orientation;
				// This is the reverse of the constructor's conversion, so what is saved is always
				// invariant-culture text.
				style.Offset = SizeHelper.ConvertCultures(CultureInfo.CurrentUICulture, CultureInfo.InvariantCulture, _offset);
				style.VerticalOffset = SizeHelper.ConvertCultures(CultureInfo.CurrentUICulture, CultureInfo.InvariantCulture, _verticalOffset);
				style.TextSize = SizeHelper.ConvertCultures(CultureInfo.CurrentUICulture, CultureInfo.InvariantCulture, _textSize);
				style.IsInside = _isInside;
				style.ShowMemberLabel = _showMemberLabel;
				style.ShowMemberJoints = _showMemberJoints;
				style.ShowMemberGrade = _showMemberGrade;
				style.ShowMemberLength = _showMemberLength;
				style.ShowMemberSize = _showMemberSize;
				style.ShowJustDepth = _showJustDepth;
				style.ShowJustWidth = _showJustWidth;
				style.ShowOddDepth = _showOddDepth;
				style.ShowOddWidth = _showOddWidth;
				style.HideDuplicateLabels = _hideDuplicateLabels;
			}

			/// <summary>
			/// Refresh properties in UI.
			/// </summary>
			public void RefreshProperties()
			{
				// This is raised explicitly for a newly added row, whose type was set in the
				// constructor without notification.
				OnPropertyChanged(@"MemberSpecializationType");
				OnPropertyChanged(@"DisplayType");
			}

			/// <summary>
			/// Property changed handler.
			/// </summary>
			/// <param name="propertyName">Property name.</param>
			private void OnPropertyChanged(string propertyName)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}

			/// <summary>
			/// ToString override.
			/// </summary>
			/// <returns>String.</returns>
			public override string ToString()
			{
				return DisplayType;
			}
		}

		/// <summary>
		/// MemberSpecializationType.
		/// </summary>
		public class MemberSpecializationType : IComparable<MemberSpecializationType>
		{
			/// <summary>
			/// Display name.
			/// </summary>
			private readonly string _displayName;

			/// <summary>
			/// Member type.
			/// </summary>
			private readonly CutMemberType _memberType;

			/// <summary>
			/// Specialization.
			/// </summary>
			private readonly MemberTypeSpecialization _memberTypeSpecialization;

			/// <summary>
			/// Display name.
			/// </summary>
			public string DisplayName
			{
				get { return _displayName; }
			}

			/// <summary>
			/// Member type.
			/// </summary>
			public CutMemberType MemberType
			{
				get { return _memberType; }
			}

			/// <summary>
			/// Member type specialization.
			/// </summary>
			public MemberTypeSpecialization MemberTypeSpecialization
			{
				get { return _memberTypeSpecialization; }
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="displayName">Display name.</param>
			/// <param name="memberType">Member type.</param>
			public MemberSpecializationType(string displayName, CutMemberType memberType)
					: this(displayName, memberType, MemberTypeSpecialization.NotApplicable)
			{
			}

			/// <summary>
			/// Constructor.
			/// </summary>
			/// <param name="displayName">Display name.</param>
			/// <param name="memberType">Member type.</param>
			/// <param name="memberTypeSpecialization">Specialization.</param>
			public MemberSpecializationType(string displayName, CutMemberType memberType, MemberTypeSpecialization memberTypeSpecialization)
			{
				_displayName = displayName;
				_memberType = memberType;
				_memberTypeSpecialization = memberTypeSpecialization;
			}

			/// <summary>
			/// Compare to.
			/// </summary>
			/// <param name="other">Other.</param>
			/// <returns>String comparison.</returns>
			public int CompareTo(MemberSpecializationType other)
			{
				// This is a culture-sensitive comparison of display names, and a null other
				// throws.
				return string.Compare(_displayName, other.DisplayName);
			}
		}
	}
}
