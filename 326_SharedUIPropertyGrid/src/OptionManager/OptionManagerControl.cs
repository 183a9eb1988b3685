using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.DevEx.Structure.EventArgs;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.Enums;
using Shared.UI.PropertyGrid.OptionManager.ComboConfiguration;
using Shared.UI.PropertyGrid.OptionManager.PlanDefinition;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ID = Daldaren.LocalizedStrings.Strings.ID;
using OptionState = Daldaren.Shared.Enums.OptionState;

namespace Shared.UI.PropertyGrid.OptionManager
{
	/// <summary>The control that creates the Daldaren Option Manager dialog component containign the PlanView (multiple Elevations/PlanParts) and the ComboView (Options combinations)</summary>
	public class OptionManagerControl : UserControl
	{
		#region nested types
		/// <summary>Delegate used by the Controller to trigger an Render, Refresh, or Transfer of the data using the OptionManager Plugin</summary>
		public delegate void NewOptionsJobDataSet();

		/// <summary>Triggered when the DataSyncRequired property is true or when a model data change has been made by the OptionManagerControl</summary>
		public delegate void OptionsJobDataChanged();

		/// <summary>Triggered when the entity with the specified id is double clicked in one of the treeviews</summary>
		public delegate bool OptionEntityDoubleClick(Guid id);

		/// <summary>Triggered when the entity with the specified id is loaded</summary>
		public delegate bool OptionEntitySelected(Guid id);
		#endregion

		#region public fields
		/// <summary>Color used to highlight a tree node</summary>
		public static readonly Color HighlightBackColor = Color.FromArgb(217, 232, 255);

		/// <summary>The delimiter used to separate elevation options from plan part options</summary>
		public static string ComboNameDelimiter = "-";

		/// <summary>Invoked when the job data has been set and the views should be refreshed</summary>
		public NewOptionsJobDataSet OptionsJobDataSet;

		/// <summary>Invoked when the job data has been changed</summary>
		public OptionsJobDataChanged DataChanged;

		/// <summary>Invoked when an option is to be activated</summary>
		public OptionEntityDoubleClick OptionActivated;

		/// <summary>Invoked when an entity is selected</summary>
		public OptionEntitySelected EntitySelected;
		#endregion

		#region internal fields
		internal OptionsJobDataChanged InternalDataChanged;
		#endregion

		#region private fields
		private DisplayOptionsJobData _optionsJobData;

		/// <summary>Stores the images for the option states</summary>
		private Dictionary<OptionState, Image> _stateImages = new Dictionary<OptionState, Image>();

		/// <summary>Stores the names for the option states</summary>
		private Dictionary<OptionState, string> _optionStateDisplayNames = new Dictionary<OptionState, string>();

		/// <summary>Stores the Guid of the Option with visual focus</summary>
		private Guid _focusedOptionId = Guid.Empty;

		/// <summary>Stores the Guid of the Combo with visual focus</summary>
		private Guid _focusedComboId = Guid.Empty;

		/// <summary>The tab header that represents Elevations and its PlanParts</summary>
		private LormeNixDevExXtraTabPage _planPartsTab;

		/// <summary>The tab header that represents Option Combinations</summary>
		private LormeNixDevExXtraTabPage _combosTab;

		/// <summary>The default size of the control</summary>
		private Size _defaultSize = new Size(500, 200);

		/// <summary>The minimum allowable panel size of a LormeNixDevExXtraSplitContainer</summary>
		private int _minSplitterPanelSize = 100;

		/// <summary>The initial postion of the splitter of a LormeNixDevExXtraSplitContainer</summary>
		private int _defaultSplitterDistance = 300;

		/// <summary>Stores the images for the icons located throughout the Option Manager</summary>
		private Dictionary<OptionManagerIcon, Image> _iconImages = new Dictionary<OptionManagerIcon, Image>();

		/// <summary>True if the TreeView should be bound to the main dataset when the HideablePropertyPropertyChanged event is called</summary>
		private bool _shouldProcessNewOptionsJobData = true;

		/// <summary>True if focus should cause a tree databind</summary>
		private bool _focusCausesTreeBinding = true;

		/// <summary>True if the property OptionsJobData.  This setter was accessed when ShouldProcessNewOptionsJobData = false</summary>
		private bool _hasOptionsJobDataChanged = false;

		/// <summary>True if the Option Manager should respond to Option activations</summary>
		private bool _listenToActivations = false;

		/// <summary>The plan parts list control.</summary>
		private PlanPartsListControl _planPartsListControl;

		/// <summary>The plan definition control</summary>
		private PlanDefintionControl _planDefinitionControl;

		/// <summary>The combos list control</summary>
		private CombosListControl _combosListControl;

		/// <summary>The combo configuration control.</summary>
		private ComboConfigurationControl _comboConfigurationControl;
		#endregion

		#region public constructors
		/// <summary>Create a new instance an Option Manager Control</summary>
		/// <param name="listenToActivations">True if the Option Manager should respond to Option activations</param>
		public OptionManagerControl(bool listenToActivations = false)
		{
			_listenToActivations = listenToActivations;
			InitializeComponent();

			// Load image archives
			foreach (OptionState state in Enum.GetValues(typeof(OptionState)))
			{
				Image img = state.GetImage();
				if (img != null)
				{
					// States and icons without an image are left out of the dictionaries, so
					// lookups must allow for missing keys.
					_stateImages.Add(state, img);
				}

				string displayName = state.ExtractDisplayName();
				_optionStateDisplayNames.Add(state, displayName);
			}

			foreach (OptionManagerIcon item in Enum.GetValues(typeof(OptionManagerIcon)))
			{
				Image img = item.GetImage();
				if (img != null)
				{
					_iconImages.Add(item, img);
				}
			}

			InitializeTabPages();
			ProcessNewOptionsJobData();
			Resize += OptionManagerControl_Resize;
			InternalDataChanged += InvokeDataChangedAndSync;
		}
		#endregion

		#region public properties
		/// <summary>The primary data set used by the option manager</summary>
		public DisplayOptionsJobData OptionsJobData
		{
			get { return _optionsJobData; }

			set
			{
				_optionsJobData = value;

				// While processing is suspended, the new data is only stored and flagged. It is
				// processed when ShouldProcessNewOptionsJobData is set back to true.
				if (ShouldProcessNewOptionsJobData)
				{
					ProcessNewOptionsJobData();
				}
				else
				{
					_hasOptionsJobDataChanged = true;
				}
			}
		}

		/// <summary>Gets the state images.</summary>
		/// <value>The state images.</value>
		public Dictionary<OptionState, Image> StateImages => _stateImages;

		/// <summary>Gets the icon images.</summary>
		/// <value>The icon images.</value>
		internal Dictionary<OptionManagerIcon, Image> IconImages => _iconImages;

		/// <summary>Gets a value indicating whether the  OptionsJobData dataset has been loaded into the combo box.</summary>
		/// <value><c>true</c> if data bound; otherwise, <c>false</c>.</value>
		public bool DataBound => OptionsJobData != null;

		/// <summary>True if focus should cause a tree databind</summary>
		public bool FocusCausesTreeBinding { get => _focusCausesTreeBinding; set => _focusCausesTreeBinding = value; }

		/// <summary>True if the Option Manager should respond to Option activations</summary>
		public bool ListeningToActivations => _listenToActivations;

		/// <summary>The guid of the Option currently focused in the Plan Parts tab</summary>
		public Guid FocusedOptionID
		{
			get => _focusedOptionId;
			set
			{
				_focusedOptionId = value;
				// The property pane is updated before EntitySelected is raised, so handlers see
				// the new focus already shown.
				_planDefinitionControl.SetFocusedPlanPart(_focusedOptionId, false);

				EntitySelected?.Invoke(_focusedOptionId);

				if (_focusCausesTreeBinding)
				{
					RunTreeDataBinding();
				}
			}
		}

		/// <summary>The guid of the Combo currenctly focused in the Combos tab</summary>
		public Guid FocusedComboID
		{
			get => _focusedComboId;
			set
			{
				_focusedComboId = value;
				_comboConfigurationControl.SetFocusedCombo(_focusedComboId);

				EntitySelected?.Invoke(_focusedComboId);

				if (_focusCausesTreeBinding)
				{
					RunTreeDataBinding();
				}
			}
		}

		/// <summary>True if the TreeView should be bound to the main dataset when the HideablePropertyPropertyChanged event
		/// is called</summary>
		public bool ShouldProcessNewOptionsJobData
		{
			get => _shouldProcessNewOptionsJobData;
			set
			{
				_shouldProcessNewOptionsJobData = value;
				// Turning processing back on replays at most one pending data set. The flag is
				// cleared first.
				if (_shouldProcessNewOptionsJobData && _hasOptionsJobDataChanged)
				{
					_hasOptionsJobDataChanged = false;
					ProcessNewOptionsJobData();
				}
			}
		}
		#endregion

		#region public methods
		/// <summary>Check the states of all of the combos and provide a default state if all referneced models are either
		/// modeled or approved</summary>
		public void CheckComboStates()
		{
			// Modeled and Approved are the only states that let a combo default to Overlay.
			bool IsModeledOrApproved(OptionState state)
			{
				return state == OptionState.Modeled ||
					state == OptionState.Approved;
			}

			foreach (DisplayOptionProperties combo in _optionsJobData.OptionComboPropertiesList)
			{
				// Only NotCoded and Overlay combos are re-evaluated. Combos in any other state
				// keep what the user chose.
				if (combo.OptionState == OptionState.NotCoded ||
					combo.OptionState == OptionState.Overlay)
				{
					bool defaultToModeled = true;

					// A combo whose elevation is the container is checked against the container's
					// own state, because the container is not looked up through the indexer.
					if (combo.ElevationID == _optionsJobData.OptionContainerProperties.ID)
					{
						if (!IsModeledOrApproved(_optionsJobData.OptionContainerProperties.OptionState))
						{
							defaultToModeled = false;
						}
					}
					else if (_optionsJobData[combo.ElevationID] == null || !IsModeledOrApproved(_optionsJobData[combo.ElevationID].OptionState))
					{
						defaultToModeled = false;
					}

					if (defaultToModeled)
					{
						foreach (Guid id in combo.CombinedOptions)
						{
							if (_optionsJobData[id] == null || !IsModeledOrApproved(_optionsJobData[id].OptionState))
							{
								defaultToModeled = false;
								break;
							}
						}
					}

					if (defaultToModeled)
					{
						// When the elevation and every combined option are Modeled or Approved,
						// the combo is promoted to Overlay. Nothing here ever demotes it back.
						combo.OptionState = OptionState.Overlay;
						RunTreeDataBinding();
					}
				}
			}
		}

		/// <summary>Returns the list of the display names for the given option states, filtering out specified states</summary>
		/// <param name="currentState">The current selection in the state drop down list</param>
		/// <returns>Returns a list of option state display names</returns>
		public IEnumerable<string> GetOptionStatesList(OptionState currentState)
		{
			List<string> statesList = _optionStateDisplayNames.Values.ToList();

			// NotCoded and Overlay are only offered as a pair with each other. From NotCoded the
			// user cannot pick Overlay, from Overlay the user cannot pick NotCoded, and from any
			// other state both are hidden.
			switch (currentState)
			{
				case OptionState.NotCoded:
					{
						statesList.Remove(_optionStateDisplayNames[OptionState.Overlay]);
						break;
					}
				case OptionState.Overlay:
					{
						statesList.Remove(_optionStateDisplayNames[OptionState.NotCoded]);
						break;
					}
				default:
					{
						statesList.Remove(_optionStateDisplayNames[OptionState.Overlay]);
						statesList.Remove(_optionStateDisplayNames[OptionState.NotCoded]);
						break;
					}
			}

			return statesList;
		}

		/// <summary>Search the dictonary of option state display names to retreive the associated OptionState enum</summary>
		/// <param name="displayName">The option state display name</param>
		/// <returns>Return the OptionState the display name represents</returns>
		public OptionState GetOptionStateFromDisplayName(string displayName)
		{
			foreach (var keyValuePair in _optionStateDisplayNames)
			{
				if (keyValuePair.Value == displayName)
				{
					return keyValuePair.Key;
				}
			}

			// An unknown display name falls back to NotCoded instead of throwing.
			return OptionState.NotCoded;
		}

		/// <summary>Search the dictonary of option state display names to retreive the associated OptionState enum</summary>
		/// <param name="state">The state to retreive text from</param>
		/// <returns>Return the Display name option state</returns>
		public string GetDisplayNameFromOptionState(OptionState state)
		{
			return _optionStateDisplayNames[state];
		}

		/// <summary>Update all combo names with new sequence data</summary>
		/// <param name="optionThatChanged">The options sequence that has changed</param>
		/// <param name="oldSequence">The options old sequence</param>
		/// <param name="newSequence">The options new sequence</param>
		public void UpdateComboNames(Guid optionThatChanged, string oldSequence, string newSequence)
		{
			foreach (DisplayOptionProperties combo in OptionsJobData.OptionComboPropertiesList)
			{
				if (combo.CombinedOptions.Contains(optionThatChanged))
				{
					// Only whole segments after the first delimiter are matched, so a plan part
					// sequence is only replaced on the part side of the name. For example, "A-1"
					// becomes "A-3" when part sequence 1 becomes 3.
					combo.OptionName = string.Join(ComboNameDelimiter, combo.OptionName.Split(new[] { ComboNameDelimiter }, StringSplitOptions.None).Select((s, i) => i > 0 && s == oldSequence ? newSequence : s));
				}
				else if (combo.ElevationID == optionThatChanged)
				{
					if (combo.CombinedOptions.Count > 0)
					{
						// When the combo has parts, the elevation sequence is matched with its
						// trailing delimiter so the part segments are left untouched.
						combo.OptionName = combo.OptionName.Replace(oldSequence + ComboNameDelimiter, newSequence + ComboNameDelimiter);
					}
					else
					{
						// A combo without parts has no delimiter, so every occurrence of the old
						// sequence is replaced.
						combo.OptionName = combo.OptionName.Replace(oldSequence, newSequence);
					}
				}
			}

			_combosListControl.SetTreeDataFromJobData();
		}

		/// <summary>Checks to see if the two specified plan parts can be used together in any combo</summary>
		/// <param name="planPartId1">The first part.</param>
		/// <param name="planPartId2">The second part.</param>
		/// <returns>true if both parts being used together</returns>
		public bool PartsUsedInCombo(Guid planPartId1, Guid planPartId2)
		{
			foreach (DisplayOptionProperties combo in OptionsJobData.OptionComboPropertiesList)
			{
				if ((combo.ElevationID == planPartId1) || (combo.CombinedOptions.Contains(planPartId1)))
				{
					if ((combo.ElevationID == planPartId2) || (combo.CombinedOptions.Contains(planPartId2)))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>Creates a new DisplayOptionsProperties with Final set to true and inserts it into the OptionContainerProperties</summary>
		public void CreateNewElevation()
		{
			// Get the current collection of combined options
			HashSet<NamingData> combinedOptionProperties = OptionManagerUtilities.GetCurrentNamingData(_optionsJobData);

			// Get the exsting names and abbreviations our for sequence convenience
			IEnumerable<string> existingNames = combinedOptionProperties.Select(n => n.Name);
			IEnumerable<string> existingAbbreviations = combinedOptionProperties.Select(n => n.Abbreviation);

			// Setup the sequence variables
			string nameSequence = $"{Strings.Text(ID.TID2716)} ";
			int sequence = 0;
			// Abbreviations are generated from sequence 0 upward, and the first probe is reused
			// inside the loop before the counter advances. So the same candidate for 0 is checked
			// twice before moving on to 1, and each later probe tests the value for the counter
			// before the increment.
			string abbreviation = OptionManagerUtilities.GenerateAlphabeticSequence(sequence);
			string sequenceString = nameSequence + abbreviation;

			// Increment the sequence variables until we find unique names and abbreviations
			while (existingNames.Contains(sequenceString) || existingAbbreviations.Contains(abbreviation))
			{
				// Generation happens before the increment, so on exit the counter is one past the
				// index of the abbreviation that was chosen.
				abbreviation = OptionManagerUtilities.GenerateAlphabeticSequence(sequence);
				sequence++;
				sequenceString = nameSequence + abbreviation;
			}

			// Create the new ID
			Guid newID = Guid.NewGuid();

			// Create the new OptionProperties
			OptionProperties optionProperties = new OptionProperties(OptionType.PlanPart, newID)
			{
				Name = sequenceString,
				Abbreviation = abbreviation
			};

			// Create the new display properties
			DisplayOptionProperties createOptionParameters = new DisplayOptionProperties(optionProperties)
			{
				ID = newID
			};

			// put the new option under the plan configuration elevation branch
			(_optionsJobData as DisplayPropertiesCollection).Add(createOptionParameters);
			// The parent id is published before the data events fire, so listeners can place the
			// new node.
			_optionsJobData.NewOptionParentData = (newID, _optionsJobData.OptionContainerProperties.ID);

			InternalDataChanged?.Invoke();    // force databinding
			OptionsJobDataSet?.Invoke();    // force databinding
			// Setting focus raises EntitySelected and may rebind. The explicit call below raises
			// the event again.
			FocusedOptionID = newID;
			FocusedComboID = Guid.Empty;

			EntitySelected?.Invoke(newID);
		}

		/// <summary>Create a new option</summary>
		/// <param name="parent">The parent of our new option</param>
		public void CreateNewOption(Guid parent, Guid optionId)
		{
			// Get the current collection of combined options
			HashSet<NamingData> combinedOptionProperties = OptionManagerUtilities.GetCurrentNamingData(_optionsJobData);

			// Get the exsting names and abbreviations our for sequence convenience
			HashSet<string> existingNames = combinedOptionProperties.Select(n => n.Name).ToHashSet();
			HashSet<string> existingAbbreviations = combinedOptionProperties.Select(n => n.Abbreviation).ToHashSet();

			// Setup the sequence variables
			string nameSequence = $"{Strings.Text(ID.TID2718)} ";
			// Option names and abbreviations share one counter starting at 1. Both "Name N" and
			// the bare number N must be free, so the first N that is unused in both sets wins. For
			// example, if "Name 1" is taken and abbreviation "2" is taken, the result is 3.
			int sequence = 1;
			string sequenceString = nameSequence + sequence.ToString();

			// Increment the sequence variables until we find unique names and abbreviations
			while (existingNames.Contains(sequenceString) || existingAbbreviations.Contains(sequence.ToString()))
			{
				sequence++;
				sequenceString = nameSequence + sequence.ToString();
			}

			// Create our new option and add it to the parent
			if (parent == _optionsJobData.OptionContainerProperties.ID)
			{
				// Create the new display properties
				DisplayOptionProperties createOptionParameters = new DisplayOptionProperties(
					new OptionProperties(OptionType.Elevation, _optionsJobData.OptionContainerProperties.ID)
					{
						Name = sequenceString,
						Abbreviation = sequence.ToString()
					})
				{
					ID = optionId
				};

				// put the new option under the plan configuration elevation branch
				(_optionsJobData as DisplayPropertiesCollection).Add(createOptionParameters);
			}
			else
			{
				// Create the new display properties
				DisplayOptionProperties parentElev = _optionsJobData.GetFlatPropertiesSet()[parent];
				// The new part gets the parent's ElevationID and a copy of the parent's exclusion
				// list. The loop below then makes the exclusion two-way by adding the new id to
				// each excluded option's own list.
				OptionProperties optionProperties = new OptionProperties(OptionType.Elevation, parentElev.ElevationID)
				{
					Name = sequenceString,
					ExcludeOptions = parentElev.ExcludeOptions.ToList(),
					Abbreviation = sequence.ToString()
				};

				// take the original exclusion list from the target parent exclude this new Plan Part from all Options that have the coded Option in their exclusion list
				foreach (Guid excludeOption in parentElev.ExcludeOptions)
				{
					DisplayOptionProperties excludeElev = _optionsJobData[excludeOption];
					// Excluded ids that no longer resolve in the job data are skipped rather than
					// treated as an error.
					if (excludeElev == null) { continue; }
					excludeElev.ExcludeOptions.AddUnique(optionId);
				}

				DisplayOptionProperties createOptionParameters = new DisplayOptionProperties(optionProperties)
				{
					ID = optionId
				};

				// put the new option under the parent elevation branch
				(parentElev as DisplayPropertiesCollection).Add(createOptionParameters);
			}

			_optionsJobData.NewOptionParentData = (optionId, parent);
			InternalDataChanged?.Invoke();    // force databinding
			OptionsJobDataSet?.Invoke();    // force databinding
			FocusedOptionID = optionId;
			FocusedComboID = Guid.Empty;

			EntitySelected?.Invoke(optionId);
		}

		/// <summary>Creates a new combo</summary>
		/// <param name="comboId">The id of the new combo</param>
		/// <param name="combinedOptions">The comnbinated options list</param>
		/// <param name="elevationID">The ID of the elevation the combo applies to</param>
		/// <param name="parentComboID">The ID of the parent combo</param>
		public void CreateNewCombo(Guid comboId, IEnumerable<Guid> combinedOptions, Guid elevationID, Guid parentComboID)
		{
			// Create the new display properties
			DisplayOptionProperties createOptionParameters = new DisplayOptionProperties(
				new OptionProperties(OptionType.Combo, elevationID)
				{
					CombinedOptions = combinedOptions.ToList(),
					ParentComboID = parentComboID
				})
			{
				ID = comboId
			};

			Guid comboParentId = parentComboID;

			// After the initial creation, the plan part combo is actually underneath the elevation
			if (parentComboID != Guid.Empty)
			{
				// put the new combo under the selected combo
				(_optionsJobData[comboParentId] as DisplayPropertiesCollection).Add(createOptionParameters);
			}
			else // this is a top level combo in the elevation
			{
				// put the new combo under the plan configuration node
				(_optionsJobData as DisplayPropertiesCollection).Add(createOptionParameters);
				// Top-level combos are reported as children of the container id, even though they
				// are added to the job data root.
				comboParentId = _optionsJobData.OptionContainerProperties.ID;
			}

			_optionsJobData.NewOptionParentData = (comboId, comboParentId);
			// This runs before the change events so a new combo can already show Overlay when the
			// views rebind.
			CheckComboStates();
			InternalDataChanged?.Invoke();    // force databinding
			OptionsJobDataSet?.Invoke();    // force databinding
			FocusedComboID = comboId;
			EntitySelected?.Invoke(comboId);
		}

		/// <summary>Duplicate the specified option</summary>
		/// <param name="sourceOption">The data of the Option to duplicate</param>
		/// <param name="recursive">True if the duplication should be recursive</param>
		public void DuplicateOption(DisplayOptionProperties sourceOption, bool recursive = true)
		{
			// The original display properties
			DisplayOptionProperties parent = null;

			// Find the parent of the plan part, else if we're already equal to the plan part, don't bother to change it and leave it as null
			if (!OptionsJobData.Contains(sourceOption))
			{
				// Combo branches are left out, so combos are never searched as parents of the
				// option being duplicated.
				foreach (DisplayOptionProperties child in OptionsJobData.OfType<DisplayOptionProperties>().Where(o => !o.ContainedProperties.IsOptionCombo))
				{
					if (TraverseOptionTree(child, ref sourceOption, ref parent))
					{
						break;
					}
				}

				// If the option is neither at the top level nor found anywhere in the tree,
				// nothing is duplicated.
				if (parent == null)
				{
					return;
				}
			}

			// Get the current collection of combined options
			HashSet<NamingData> combinedOptionProperties = OptionManagerUtilities.GetCurrentNamingData(_optionsJobData);

			// Get the exsting names and abbreviations our for sequence convenience
			HashSet<string> existingNames = combinedOptionProperties.Select(n => n.Name).ToHashSet();
			HashSet<string> existingAbbreviations = combinedOptionProperties.Select(n => n.Abbreviation).ToHashSet();

			DisplayOptionProperties newProperties = Duplicate(sourceOption, parent);
			FocusedOptionID = newProperties.ID;
			FocusedComboID = Guid.Empty;
			OptionsJobDataSet?.Invoke();
			// Cleared only after OptionsJobDataSet has run, so listeners of that call can still
			// see the last duplication pair.
			_optionsJobData.ModelDataDuplication = (Guid.Empty, Guid.Empty);

			// Duplicates the sourceOption to the targetParent collection, returning the id of the new option
			DisplayOptionProperties Duplicate(DisplayOptionProperties toDuplicate, DisplayOptionProperties targetParent)
			{
				// The doubled braces survive interpolation as a literal {0}, which string.Format
				// then fills. For example, "Front" becomes "Front (1)", or "Front (2)" if "Front
				// (1)" already exists.
				string nameSequence = $"{toDuplicate.OptionName} ({{0}})";
				int sequence = 1;
				while (existingNames.Contains(string.Format(nameSequence, sequence))) { sequence++; }
				string siblingName = string.Format(nameSequence, sequence);

				string abbreviation = string.Empty;
				if (toDuplicate.ContainedProperties.IsElevation)
				{
					sequence = 0;
					abbreviation = OptionManagerUtilities.GenerateAlphabeticSequence(sequence);
					while (existingAbbreviations.Contains(abbreviation))
					{
						abbreviation = OptionManagerUtilities.GenerateAlphabeticSequence(sequence);
						sequence++;
					}
				}
				else
				{
					sequence = 1;
					while (existingAbbreviations.Contains(sequence.ToString())) { sequence++; }
					abbreviation = sequence.ToString();
				}

				// create a copy of the of the optionToDuplicate with a new guid
				OptionProperties cloneProperties = new OptionProperties(toDuplicate.ContainedProperties)
				{
					Name = siblingName,
					Abbreviation = abbreviation
				};

				// The new name is added so that recursive child copies in the same call do not
				// pick the same name.
				existingNames.Add(siblingName);
				// The chosen abbreviation is recorded so that recursive child copies in the same
				// call do not pick the same abbreviation.
				existingAbbreviations.Add(abbreviation);

				DisplayOptionProperties siblingClone = new DisplayOptionProperties(cloneProperties);
				Guid newGuid = Guid.NewGuid();
				// This is overwritten for every node copied, so during recursion it holds the most
				// recent source/clone pair. It is reset to empty once the whole duplication
				// finishes.
				_optionsJobData.ModelDataDuplication = (toDuplicate.ID, newGuid);

				siblingClone.ID = newGuid;

				if (targetParent == null)
				{
					(_optionsJobData as DisplayPropertiesCollection).Add(siblingClone);
					_optionsJobData.NewOptionParentData = (newGuid, _optionsJobData.OptionContainerProperties.ID);
				}
				else
				{
					(targetParent as DisplayPropertiesCollection).Add(siblingClone);
					_optionsJobData.NewOptionParentData = (newGuid, targetParent.ID);
				}

				foreach (Guid excludeOption in toDuplicate.ExcludeOptions)
				{
					DisplayOptionProperties excludeElev = _optionsJobData[excludeOption];
					if (excludeElev == null) { continue; }
					excludeElev.ExcludeOptions.AddUnique(newGuid);
				}

				// Raised once per copied node, before its children are copied. Each call also runs
				// CheckComboStates through InvokeDataChangedAndSync.
				InternalDataChanged?.Invoke();

				if (recursive)
				{
					// ToList takes a snapshot of the children first, so the copy loop walks a
					// fixed list.
					foreach (DisplayOptionProperties child in toDuplicate.OfType<DisplayOptionProperties>().ToList())
					{
						Duplicate(child, siblingClone);
					}
				}

				// This compares against the top-level sourceOption, not toDuplicate. The check
				// therefore repeats at every recursion level whenever the source itself was
				// active.
				if (_optionsJobData.ActiveOptionID == sourceOption.ID)
				{
					if (targetParent == null)
					{
						ActivateOption(_optionsJobData.OptionContainerProperties.ID);
					}
					else
					{
						ActivateOption(targetParent.ID);
					}
				}

				return siblingClone;
			}

			// Searches the target tree for the toFind properties, storing the parent branch containing the toFind option in the 'foundParent' reference.
			// This method returns true if the toFind is found
			// (This search method is limited to the context of this function but could be moved into DisplayOptionProperties if ever needed)
			bool TraverseOptionTree(DisplayOptionProperties container, ref DisplayOptionProperties toFind, ref DisplayOptionProperties foundParent)
			{
				foreach (DisplayOptionProperties child in container)
				{
					if (child == toFind)
					{
						foundParent = container;
						return true;
					}

					// A direct child of container matches in the check above. Here a match one
					// level deeper is recorded as that child's parent before the recursion runs.
					if (child.Contains(toFind))
					{
						foundParent = child;
						return true;
					}

					if (TraverseOptionTree(child, ref toFind, ref foundParent))
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>Deletes the specified delete form the Job data</summary>
		/// <param name="optionID">The option ID</param>
		public void DeleteOption(Guid optionID)
		{
			// Empty ids and the container itself can never be deleted.
			if (!DataBound || optionID == Guid.Empty || optionID == OptionsJobData.OptionContainerProperties.ID)
			{
				return;
			}

			// This works as a queue of ids still to resolve. Combos that reference a deleted id
			// through CombinedOptions or ElevationID are appended, so they are deleted along with
			// it.
			List<Guid> optionsToDestroy = new List<Guid>() { optionID };
			List<(Guid parent, Guid target)> orderedDestructionList = new List<(Guid parent, Guid target)>();

			// Recursively iterate over the element to gain a list of every element to remove
			bool Traverse(DisplayPropertiesBase collection, Guid target)
			{
				bool targetFound = false;
				// Walks backwards by index. Nothing is removed during the walk itself; removal
				// happens later from orderedDestructionList.
				for (int i = collection.Count() - 1; i >= 0; i--)
				{
					if (collection[i] is DisplayOptionProperties properties)
					{
						if (properties.ID == target)
						{
							// search the children of target and add their guids to the deletion list
							for (int j = properties.Count() - 1; j >= 0; j--)
							{
								if (properties[j] is DisplayOptionProperties child)
								{
									// Children are queued before their parent is added, so each
									// descendant is removed before the branch that contains it.
									Traverse(properties, child.ID);
								}
							}

							// add this element to the list of elements to remove, pre-pending the parent guid
							orderedDestructionList.AddUnique((collection.ID, properties.ID));
							targetFound = true;
							optionsToDestroy.Remove(properties.ID);
						}
						else if (!optionsToDestroy.Contains(properties.ID))
						{
							if (properties.CombinedOptions.Contains(target) ||
								properties.ElevationID == target)
							{
								optionsToDestroy.Add(properties.ID);
							}
						}

						// Every ExcludeOptions list that still refers to the deleted id is cleared
						// of it. Such a removal also counts as found, which keeps the outer loop
						// going.
						targetFound |= properties.ExcludeOptions.Remove(target);
						targetFound |= Traverse(properties, target);
					}
				}

				return targetFound;
			}

			while (optionsToDestroy.Any())
			{
				// The loop stops as soon as an id is not found anywhere. Any ids still queued
				// behind it are left alone.
				if (Traverse(OptionsJobData, optionsToDestroy.First()) == false)
				{
					break;
				}
			}

			// Focus moves back to the container before anything is removed, so the detail panes
			// never point at a deleted entity.
			if (orderedDestructionList.Any(d => d.target == FocusedComboID || d.target == FocusedOptionID))
			{
				FocusedComboID = Guid.Empty;
				FocusedOptionID = _optionsJobData.OptionContainerProperties.ID;
			}

			// The container is activated without a rebind, because OptionsJobDataSet is raised
			// once at the end.
			if (ListeningToActivations && orderedDestructionList.Any(d => d.target == _optionsJobData.ActiveOptionID))
			{
				ActivateOption(_optionsJobData.OptionContainerProperties.ID, false);
			}

			// destroy all of the recursively found elements in the correct order
			foreach ((Guid parent, Guid target) in orderedDestructionList)
			{
				// A parent id that does not resolve means the element sits directly in the job
				// data root.
				DisplayOptionProperties parentElev = _optionsJobData[parent];
				if (parentElev != null)
				{
					(parentElev as DisplayPropertiesCollection).Remove(OptionsJobData[target]);
				}
				else
				{
					(OptionsJobData as DisplayPropertiesCollection).Remove(OptionsJobData[target]);
				}

				InternalDataChanged?.Invoke();
			}

			OptionsJobDataSet?.Invoke();    // force databinding
		}

		/// <summary>Invokes the OptionActivated delegate and stores the new ActiveOptionID value</summary>
		/// <param name="optionId">The guid of the option item that has been activated.</param>
		/// <param name="invokeDataSet">true if OptionsJobDataSet should be invoked.</param>
		/// <returns>true if the active option is successfully changed</returns>
		public bool ActivateOption(Guid optionId, bool invokeDataSet = true)
		{
			// Activating the option that is already active is a no-op and returns false.
			if (!DataBound || optionId == Guid.Empty || _optionsJobData.ActiveOptionID == optionId)
			{
				return false;
			}

			// The new active id is stored only when a handler exists and accepts it. A null
			// delegate counts as a refusal.
			if (OptionActivated?.Invoke(optionId) == true)
			{
				_optionsJobData.ActiveOptionID = optionId;

				if (invokeDataSet)
				{
					OptionsJobDataSet?.Invoke();    // force databinding
				}

				return true;
			}

			return false;
		}

		/// <summary>Clears all active tree nodes not found on the caller tree</summary>
		public void SetOtherTreesAsInactive(Control control)
		{
			if (control is PlanPartsListControl)
			{
				_combosListControl.SetNoActiveRow();
			}
			else if (control is CombosListControl)
			{
				_planPartsListControl.SetNoActiveRow();
			}
		}
		#endregion

		#region private methods
		/// <summary>
		/// Refreshes the tree based on the active tab
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RefreshTrees(object sender, LormeNixDevExTabPageChangedEventArgs e)
		{
			if (DataBound)
			{
				RunTreeDataBinding();
			}
		}

		/// <summary>Refreshes both of the trees with the latest job data</summary>
		internal void RunTreeDataBinding()
		{
			if (DataBound)
			{
				_planPartsListControl.SetTreeDataFromJobData();
				_combosListControl.SetTreeDataFromJobData();
			}
		}

		/// <summary>Respond to key inputs in the tree view</summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
		public void HandleKeyDown(object sender, KeyEventArgs e)
		{
			Guid focusID = _tabControl.SelectedTabPage == _planPartsTab ? FocusedOptionID : FocusedComboID;

			// The container can never be deleted from the keyboard. The focused id comes from
			// whichever tab is selected.
			if (e.KeyCode == Keys.Delete && focusID != OptionsJobData.OptionContainerProperties.ID)
			{
				if (MessageBox.Show(Strings.Text(ID.TID2717), Strings.Text(ID.TID2716), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					DeleteOption(focusID);    // delete the option
				}
			}
		}

		public bool HasDependentOption(DisplayOptionProperties target)
		{
			// A null target stands for the container.
			Guid targetID = target != null ? target.ID : _optionsJobData.OptionContainerProperties.ID;

			bool targetFound = false;
			bool activeFound = false;

			// Combo targets could be a dependant of any elevation
			foreach (DisplayOptionProperties plan in _optionsJobData.OfType<DisplayOptionProperties>().Where(o => !o.ContainedProperties.IsOptionCombo))
			{
				targetFound = false;
				activeFound = false;

				if (Traverse(plan))
				{
					return true;
				}
			}

			// An active combo depends on the target if it names it as a part or as its elevation.
			DisplayOptionProperties activeOption = _optionsJobData[_optionsJobData.ActiveOptionID];

			if (activeOption != null && activeOption.ContainedProperties.IsOptionCombo)
			{
				if (activeOption.CombinedOptions.Contains(targetID) ||
					activeOption.ElevationID == targetID)
				{
					return true;
				}
			}

			// Reset the search markers
			targetFound = false;
			activeFound = false;

			// Non-combo targets can only use the same elevation's parts-tree
			return Traverse(target);

			// Recursively iterate over the element to gain a list of every element to remove
			bool Traverse(DisplayOptionProperties collection)
			{
				targetFound = targetFound || targetID == collection.ID;
				activeFound = activeFound || (!collection.ContainedProperties.IsElevation && _optionsJobData.ActiveOptionID == collection.ID);

				// If the target and the active option appear together in any combo, the target
				// counts as dependent at once.
				if (targetID == collection.ID && PartsUsedInCombo(targetID, _optionsJobData.ActiveOptionID))
				{
					return true;
				}

				foreach (DisplayOptionProperties child in collection.OfType<DisplayOptionProperties>())
				{
					bool childIsTarget = targetID == child.ID;
					targetFound = targetFound || childIsTarget;
					activeFound = activeFound || _optionsJobData.ActiveOptionID == child.ID;

					// The && binds before ||. A target child counts as an immediate match only
					// when its parent is not an elevation; otherwise the search goes deeper.
					if (childIsTarget && !collection.ContainedProperties.IsElevation ||
						Traverse(child))
					{
						return true;
					}
				}

				// True when both the target and the active option were seen in the same subtree
				// walk. The markers are carried across calls through the outer locals.
				return targetFound && activeFound;
			}
		}

		/// <summary>Binds the Data Sets to the primary TreeView</summary>
		private void ProcessNewOptionsJobData()
		{
			SuspendLayout();

			// The control is hidden whenever there is no job data.
			Visible = DataBound;

			if (DataBound)
			{
				// Check the ActiveElevationID to see what tab to focus
				DisplayOptionProperties activePartOption = _optionsJobData[_optionsJobData.ActiveOptionID];
				if (activePartOption != null)
				{
					// The tab opened matches the kind of active option. When a combo is active,
					// the parts tab keeps focus on the container.
					if (activePartOption.ContainedProperties.IsOptionCombo)
					{
						// The backing fields are set directly, so no EntitySelected or extra
						// rebind is raised during the load.
						_focusedComboId = _optionsJobData.ActiveOptionID;
						_focusedOptionId = _optionsJobData.OptionContainerProperties.ID;
						_tabControl.SelectedTabPage = _combosTab;
					}
					else
					{
						_focusedOptionId = _optionsJobData.ActiveOptionID;
						_focusedComboId = Guid.Empty;
						_tabControl.SelectedTabPage = _planPartsTab;
					}
				}
				else
				{
					_focusedOptionId = _optionsJobData.OptionContainerProperties.ID;
					_focusedComboId = Guid.Empty;
					_tabControl.SelectedTabPage = _planPartsTab;
				}

				RunTreeDataBinding();
				OptionsJobDataSet?.Invoke();    // force databinding
			}

			ResumeLayout();
		}

		/// <summary>Initializes the plan visibility tree elements, such as the images and positions</summary>
		private void InitializeTabPages()
		{
			SuspendLayout();

			const int SplitterWidth = 10;
			Color defaultColor = Color.FromKnownColor(KnownColor.Control);

			// Create the PlanParts Tab Page
			LormeNixDevExXtraTabPage planPartPage = new LormeNixDevExXtraTabPage();
			planPartPage.PageVisible = true;
			planPartPage.Text = Strings.Text(ID.TID2714);
			planPartPage.Control.Dock = DockStyle.Fill;
			SplitContainer planPartSplitter = new SplitContainer();
			planPartSplitter.BeginInit();
			planPartSplitter.Dock = DockStyle.Fill;
			planPartSplitter.Orientation = Orientation.Vertical;
			planPartSplitter.SplitterDistance = _defaultSplitterDistance;
			planPartSplitter.SplitterWidth = SplitterWidth;
			planPartSplitter.BackColor = defaultColor;
			planPartSplitter.Panel1MinSize = _minSplitterPanelSize;
			planPartSplitter.Panel1.BackColor = Color.White;
			_planPartsListControl = new PlanPartsListControl(this);
			planPartSplitter.Panel1.Controls.Add(_planPartsListControl);
			planPartSplitter.Panel2MinSize = _minSplitterPanelSize;
			planPartSplitter.Panel2.BackColor = Color.White;
			_planDefinitionControl = new PlanDefintionControl(this);
			planPartSplitter.Panel2.Controls.Add(_planDefinitionControl);

			// Add to the tab control
			planPartSplitter.EndInit();
			planPartPage.Control.Controls.Add(planPartSplitter);
			_tabControl.TabPages.Add(planPartPage);
			_planPartsTab = planPartPage;

			// Create the Combos Tab Page
			LormeNixDevExXtraTabPage comboPage = new LormeNixDevExXtraTabPage();
			comboPage.PageVisible = true;
			comboPage.Text = Strings.Text(ID.TID2715);
			comboPage.Control.Dock = DockStyle.Fill;
			SplitContainer combosSplitter = new SplitContainer();
			combosSplitter.BeginInit();
			combosSplitter.Dock = DockStyle.Fill;
			combosSplitter.Orientation = Orientation.Vertical;
			combosSplitter.SplitterDistance = _defaultSplitterDistance;
			combosSplitter.SplitterWidth = SplitterWidth;
			combosSplitter.BackColor = defaultColor;
			combosSplitter.Panel1MinSize = _minSplitterPanelSize;
			combosSplitter.Panel1.BackColor = Color.White;
			_combosListControl = new CombosListControl(this);
			combosSplitter.Panel1.Controls.Add(_combosListControl);
			combosSplitter.Panel2MinSize = _minSplitterPanelSize;
			_comboConfigurationControl = new ComboConfigurationControl(this);
			combosSplitter.Panel2.Controls.Add(_comboConfigurationControl);
			combosSplitter.Panel2.BackColor = Color.White;

			// Add to the tab control
			combosSplitter.EndInit();
			comboPage.Control.Controls.Add(combosSplitter);
			_tabControl.TabPages.Add(comboPage);
			_combosTab = comboPage;

			// Setup the tab change behavior
			_tabControl.CustomSelectedPageChanged += RefreshTrees;

			// Resume layouts because we're done
			ResumeLayout();
		}

		/// <summary>Occurs when the control is resized.</summary>
		private void OptionManagerControl_Resize(object sender, System.EventArgs e)
		{
			// The tab control is resized by hand to follow the client area.
			_tabControl.Control.Size = ClientSize;
		}

		/// <summary>Runs the data bindings and then forces a sync if the data was changed</summary>
		private void InvokeDataChangedAndSync()
		{
			// Combo states are recomputed before DataChanged so that listeners see the promoted
			// states.
			CheckComboStates();
			DataChanged?.Invoke();

			// A sync request is cleared before OptionsJobDataSet is raised, so a handler that
			// changes data again does not loop.
			if (_optionsJobData.DataSyncRequired)
			{
				_optionsJobData.DataSyncRequired = false;
				OptionsJobDataSet?.Invoke();
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._tabControl = new LormeNix.DevEx.Structure.LormeNixDevExXtraTabControl();
			this.SuspendLayout();
			// 
			// _tabControl
			// 
			this._tabControl.BeginInit();
			this._tabControl.Control.AllowDrop = true;
			this._tabControl.AppearancePage.Header.ForeColor = System.Drawing.Color.Black;
			this._tabControl.AppearancePage.Header.Options.UseForeColor = true;
			this._tabControl.Control.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tabControl.Control.Location = new System.Drawing.Point(0, 0);
			this._tabControl.LookAndFeel.UseDefaultLookAndFeel = false;
			this._tabControl.PaintStyleName = "PropertyView";
			this._tabControl.Control.Name = "tabControl";
			this._tabControl.ShowHeaderFocus = LormeNix.DevEx.Structure.Enums.LormeNixDevExDefaultBoolean.True;
			this._tabControl.Control.Size = this._defaultSize;
			this._tabControl.TabIndex = 1;
			this._tabControl.Control.Dock = DockStyle.Fill;
			this._tabControl.Control.Padding = new System.Windows.Forms.Padding(5);
			// 
			// OptionManagerControl
			// 
			this.MinimumSize = this._defaultSize;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tabControl.Control);
			this.Name = "OptionManagerControl";
			this.Size = this._defaultSize;
			this.Dock = DockStyle.Fill;
			this._tabControl.EndInit();
			this.ResumeLayout();
		}

		/// <summary>Required designer variable.</summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>The option manager tab control</summary>
		private LormeNix.DevEx.Structure.LormeNixDevExXtraTabControl _tabControl;
		#endregion
		#endregion
	}
}
