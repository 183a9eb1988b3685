using LormeNix.Infrastructure.Entity;
using LormeNix.EntityTypes.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace LormeNix.EntityTypes
{
	/// <summary>
	/// This class contains the entity types, usage categories, and entity instances for the entity types
	/// in this implementation.  
	/// </summary>
	internal sealed class EntityTypeMembersSetupModel
	{
		readonly IDataContext _context;
		readonly EntityTypeTypesSetupModel _typesModel;
		readonly EntityTypeEditorSettings _editorSettings;
		readonly List<EntityTypeCollection> _currentETypes = new List<EntityTypeCollection>();
		readonly List<EntityTypeUsageCategory> _usages = new List<EntityTypeUsageCategory>();
		int _currentUsage = -1;
		int _currentEntityType = -1;

		private bool _areMembersDirty;

		#region Constructors

		internal EntityTypeMembersSetupModel(EntityTypeTypesSetupModel typesSetupModel, IDataContext context)
		{
			if (typesSetupModel == null) throw new ArgumentNullException("typesSetupModel");
			if (context == null) throw new ArgumentNullException("context", @"The Data Context cannot be null.  Use DataContextBuilder.DefaultContext if the context is not known.");

			_typesModel = typesSetupModel;
			_context = context;

			// The order of this list follows the enum's declaration order, skipping None and
			// obsolete values. Every index-based call on this class depends on that order matching
			// the order the types model uses for its own usage indexes.
			foreach (EntityTypeUsageCategory usage in Enum.GetValues(typeof(EntityTypeUsageCategory)))
			{
				if (usage == EntityTypeUsageCategory.Unknown || AttributeHelper.IsObjectObsolete(usage))
					continue;

				_usages.Add(usage);
			}

			for (int i = 0; i < _usages.Count; i++)
			{
				// The working copy is indexed in step with _usages, so entry i of _currentETypes
				// always belongs to usage category i. Cloning keeps edits away from the types
				// model until SaveMembers copies them back.
				_currentETypes.Add(EntityTypeManager.CloneEntityTypes(_typesModel.GetUsageCategoryTypes(i)));

				foreach (EntityType et in _currentETypes[i])
				{
					// Set up the default member options if they are not found
					if (!et.MemberOptions.Any())
						et.MemberOptions.AddRange(EntityTypeManager.CreateDefaultMemberOptions(et.Properties));
				}
			}

			_editorSettings = EntityTypeManager.GetInstance(_context).GetEditorSettings();
			// The reason starts as the passed text, so reading it before any validation does not
			// return null.
			_invalidMemberTypeNameReason = ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_Passed");

			// Everything done in the constructor is setup of the working copy, so the model starts
			// out clean.
			_areMembersDirty = false;
		}
		#endregion

		internal bool AreMembersDirty
		{
			get { return _areMembersDirty; }
		}

		internal int NumberOfUsages
		{
			get { return _usages.Count; }
		}

		internal int CurrentUsage
		{
			get { return _currentUsage; }
			set
			{
				_currentUsage = value;
			}
		}

		internal EntityTypeUsageCategory CurrentUsageCategory
		{
			get
			{
				// This indexes the list directly, so it throws while no usage is selected (-1).
				return _usages[_currentUsage];
			}
		}

		internal int CurrentEntityType
		{
			get { return _currentEntityType; }
			set
			{
				_currentEntityType = value;
			}
		}

		internal EntityTypeMemberOptionCollection CurrentTypeMembers
		{
			get
			{
				// Returns null until both a usage and an entity type have been selected.
				if (_currentUsage == -1 || _currentEntityType == -1)
					return null;

				return _currentETypes[_currentUsage][_currentEntityType].MemberOptions;
			}
		}

		/// <summary>
		/// When the <see cref="IsMemberNameValid"/> method is false, this is set a message explaining why the name is invalid.
		/// </summary>
		private string _invalidMemberTypeNameReason;

		/// <summary>
		/// When the <see cref="IsMemberNameValid"/> method is false, this is set a message explaining why the name is invalid.
		/// </summary>
		internal string InvalidMemberTypeNameReason
		{
			get { return _invalidMemberTypeNameReason; }
		}

		internal string GetUsageCategoryName(int usageIndex)
		{
			// Out-of-range indexes return an empty name instead of throwing. The other index-based
			// getters follow the same pattern with 0 or an empty collection.
			if (usageIndex < 0 || usageIndex >= _usages.Count)
				return string.Empty;

			return AttributeHelper.GetUsageCategoryDisplayName(_usages[usageIndex]);
		}

		internal int GetNumberOfEntityTypesInUsageCategory(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= _currentETypes.Count)
				return 0;

			return _currentETypes[usageIndex].Count;
		}

		internal List<int> GetUsageCategoryTypeUsageCats(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= _currentETypes.Count)
				return new List<int>();

			List<int> usageCats = new List<int>();
			foreach (EntityType type in _currentETypes[usageIndex])
			{
				// Each type's own Usage is turned into its index in _usages. A usage that was
				// skipped in the constructor (None or obsolete) is not in the list, so it gives
				// -1.
				usageCats.Add(_usages.FindIndex(usage => usage == type.Usage));
			}
			return usageCats;
		}

		internal List<string> GetUsageCategoryTypeNames(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= _currentETypes.Count)
				return new List<string>();

			List<string> typeNames = new List<string>();
			foreach (EntityType type in _currentETypes[usageIndex])
			{
				typeNames.Add(type.Name);
			}
			return typeNames;
		}

		/// <summary>
		/// Gets the usage category type image
		/// </summary>
		/// <returns>The MemoryStream that originated from an 
		/// image, or an empty MemoryStream if the type has no image assigned to it.</returns>
		internal MemoryStream GetUsageCategoryImage(int usageIndex)
		{
			if (usageIndex < 0 || usageIndex >= _usages.Count)
				return new MemoryStream();

			return EntityTypeManager.GetUsageCategoryImage(_usages[usageIndex]);
		}

		internal List<MemberTypeImageType> GetMemberTypeImageTypesForUsageCategory(int usageIndex)
		{
			List<MemberTypeImageType> memberTypeImageTypes = new List<MemberTypeImageType>();

			if (usageIndex >= 0 && usageIndex < _currentETypes.Count)
			{
				switch (_usages[usageIndex])
				{
					case EntityTypeUsageCategory.Roof:
					case EntityTypeUsageCategory.Floor:
						// Set up the member type image type collection for the metal and wood entity types
						for (MemberTypeImageType imageType = MemberTypeImageType.Chord; imageType <= MemberTypeImageType.Parapet; imageType++)
						{
							memberTypeImageTypes.Add(imageType);
						}
						break;
					case EntityTypeUsageCategory.Wall:
						// Set up the member type image type collection for the jigs entity types
						for (MemberTypeImageType imageType = MemberTypeImageType.Stud; imageType <= MemberTypeImageType.Nog; imageType++)
						{
							memberTypeImageTypes.Add(imageType);
						}
						break;
				}
			}

			return memberTypeImageTypes;
		}

		internal int GetNumberOfMembersInEntityType(int usageIndex, int entityIndex)
		{
			if (usageIndex >= 0 && usageIndex < _currentETypes.Count &&
				entityIndex >= 0 && entityIndex < _currentETypes[usageIndex].Count)
			{
				return _currentETypes[usageIndex][entityIndex].MemberOptions.Count;
			}
			return 0;
		}

		/// <summary>
		/// Finds all of the unique visible member type names for the <see cref="EntityTypeMemberOption"/>'s
		/// in the <see cref="EntityType"/> and places them in the <see cref="MemberNameAndTypeCollection"/>
		/// </summary>
		/// <param name="usageIndex">The usage index to find the unique visible member type names for</param>
		/// <param name="entityIndex">The entity index to find the unique visible member type names for</param>
		internal MemberNameAndTypeCollection GetUniqueVisibleMemberTypeNames(int usageIndex, int entityIndex)
		{
			MemberNameAndTypeCollection memberTypeNameAndTypeOptions = new MemberNameAndTypeCollection();

			if (usageIndex >= 0 && usageIndex < _currentETypes.Count && entityIndex >= 0 && entityIndex < _currentETypes[usageIndex].Count)
			{
				// Create our member type name list.
				for (int i = 0; i < _currentETypes[usageIndex][entityIndex].MemberOptions.Count; i++)
				{
					EntityTypeMemberOption mbrOption = _currentETypes[usageIndex][entityIndex].MemberOptions[i];
					if (!mbrOption.Visible)
						continue;

					bool isUnique = true;

					// Check for uniqueness
					foreach (MemberNameAndType existingMbrType in memberTypeNameAndTypeOptions)
					{
						// The names are compared case-insensitively, so "Beam" and "beam" count as
						// one entry and the first visible option in list order keeps its Type.
						if (string.Compare(existingMbrType.Name, mbrOption.TypeName, true) == 0)
						{
							isUnique = false;
							break;
						}
					}

					if (isUnique)
					{
						MemberNameAndType memberType = new MemberNameAndType(mbrOption.TypeName, mbrOption.Type);
						memberTypeNameAndTypeOptions.Add(memberType);
					}
				}
			}

			return memberTypeNameAndTypeOptions;
		}

		/// <summary>
		/// Finds all of the visible <see cref="EntityTypeMemberOption"/>'s in the <see cref="EntityType"/>
		/// and returns them in a <see cref="MemberNameAndTypeCollection"/>.  Also adds a member type option
		/// with a name of "None" to the returned member name and type collection.
		/// </summary>
		/// <param name="usageIndex">The usage index of the entity type</param>
		/// <param name="entityIndex">The entity index within the entity type</param>
		internal MemberNameAndTypeCollection GetValidMaterialCompatibilityMemberTypes(int usageIndex, int entityIndex)
		{
			MemberNameAndTypeCollection memberMaterialCompatibilityMbrTypeOptions = new MemberNameAndTypeCollection();

			if (usageIndex >= 0 && usageIndex < _currentETypes.Count && entityIndex >= 0 && entityIndex < _currentETypes[usageIndex].Count)
			{
				// The None entry always comes first, ahead of the visible names, so that an option
				// can have no compatibility type. The list stays empty when the indexes are out of
				// range.
				MemberNameAndType noneMemberType = new MemberNameAndType(ResourceHelper.GetString("UI_MemberTypeName_None"), EntityTypeMember.None);
				memberMaterialCompatibilityMbrTypeOptions.Add(noneMemberType);

				memberMaterialCompatibilityMbrTypeOptions.AddRange(this.GetUniqueVisibleMemberTypeNames(usageIndex, entityIndex));
			}

			return memberMaterialCompatibilityMbrTypeOptions;
		}

		/// <summary>
		/// Finds all of the visible <see cref="EntityTypeMemberOption"/>'s in the <see cref="EntityType"/>
		/// and returns them in a <see cref="MemberNameAndTypeCollection"/>.
		/// </summary>
		/// <param name="usageIndex">The usage index of the entity type</param>
		/// <param name="entityIndex">The entity index within the entity type</param>
		internal MemberNameAndTypeCollection GetValidDefaultMemberTypes(int usageIndex, int entityIndex)
		{
			MemberNameAndTypeCollection defaultMbrTypeOptions = new MemberNameAndTypeCollection();

			if (usageIndex >= 0 && usageIndex < _currentETypes.Count && entityIndex >= 0 && entityIndex < _currentETypes[usageIndex].Count)
			{
				defaultMbrTypeOptions.AddRange(this.GetUniqueVisibleMemberTypeNames(usageIndex, entityIndex));
			}

			return defaultMbrTypeOptions;
		}

		/// <summary>
		/// Determines if the settings member type of the member option can be currently edited.
		/// It can be edited only when the <see cref="EntityTypeMemberOption.Visible"/> property is false.
		/// </summary>
		internal bool CanEditSettingsMemberType(EntityTypeMemberOption mbrOption)
		{
			// Only a hidden option may borrow another type's settings; a visible one always uses
			// its own.
			return !mbrOption.Visible;
		}

		internal bool CanEditMaterialCompatibilityOptions(EntityTypeMemberOption mbrOption)
		{
			return mbrOption.MaterialCompatibilityType != EntityTypeMember.None;
		}

		#region Set

		#region Member Type

		internal void SwapEntityMemberTypePositions(int usageIndex, int entityIndex, int index1, int index2)
		{
			if (usageIndex >= 0 && usageIndex < _currentETypes.Count && entityIndex >= 0 && entityIndex < _currentETypes[usageIndex].Count &&
				_currentETypes[usageIndex][entityIndex].MemberOptions.SwapMemberTypePositions(index1, index2))
			{
				_areMembersDirty = true;
			}
		}

		internal bool SaveMembers()
		{
			bool saved = true;

			if (_areMembersDirty)
			{
				// Every usage category is written back, not only the ones that changed, because
				// the dirty flag is tracked for the whole model rather than per category.
				for (int i = 0; i < _usages.Count; i++)
				{
					_typesModel.SetUsageCategoryTypes(i, _currentETypes[i]);
				}

				// Clearing the flag here means a second call with no edits in between writes
				// nothing.
				_areMembersDirty = false;
				saved = true;
			}

			return saved;
		}

		internal string GetMemberTypeImageTypeName(MemberTypeImageType imageType)
		{
			if (!Enum.IsDefined(typeof(MemberTypeImageType), imageType))
				return string.Empty;

			return AttributeHelper.GetMemberTypeImageTypeDisplayName(imageType);
		}

		internal EntityTypeMemberOption CreateNewMemberType(int usageIndex, int entityIndex, EntityTypeMember newMemberType)
		{
			EntityTypeMemberOption mbrOption = null;

			if (usageIndex >= 0 && usageIndex < _currentETypes.Count && entityIndex >= 0 && entityIndex < _currentETypes[usageIndex].Count && Enum.IsDefined(typeof(EntityTypeMember), newMemberType))
			{
				string nameResVar = @"EntityTypeMember_" + Enum.GetName(typeof(EntityTypeMember), newMemberType);
				// The fallback settings type depends on the category: Duration for Jigs and
				// SpacingHorz for the rest. It is only used when the entity type has no options
				// yet; otherwise the first existing option's type wins.
				EntityTypeMember defaultSettingsUI = (_usages[usageIndex] == EntityTypeUsageCategory.Wall ? EntityTypeMember.Stud : EntityTypeMember.TopChord);
				if (_currentETypes[usageIndex][entityIndex].MemberOptions.Any())
				{
					defaultSettingsUI = _currentETypes[usageIndex][entityIndex].MemberOptions[0].Type;
				}

				// Jigs start at the first image in their own range (New). Metal and wood start at
				// Connector, matching the ranges offered by
				// GetMemberTypeImageTypesForUsageCategory.
				MemberTypeImageType imageType = (_usages[usageIndex] == EntityTypeUsageCategory.Wall ? MemberTypeImageType.Stud : MemberTypeImageType.Chord);
				// The new option's default type starts out equal to its settings type.
				EntityTypeMember defaultMemberType = defaultSettingsUI;

				// New members start out hidden, with no material compatibility type and no
				// material code. The display name comes from the resource "EntityTypeMember_" plus
				// the enum name, for example "EntityTypeMember_Duration".
				mbrOption = new EntityTypeMemberOption(newMemberType, ResourceHelper.GetString(nameResVar), false, defaultSettingsUI,
					EntityTypeMember.None, MaterialCompatibilityCodes.None, imageType, defaultMemberType);

				_currentETypes[usageIndex][entityIndex].MemberOptions.AddMember(mbrOption);

				_areMembersDirty = true;
			}

			return mbrOption;
		}

		/// <summary>
		/// Determines if the new name is valid.  Verifies that it has at least one character so
		/// that the entity type model is not corrupted. Also, the name must be unique among all
		/// visible member types	in this entity type.
		/// </summary>
		/// <param name="memberTypeIndexToCheck">The member type that we are checking the name for</param>
		/// <param name="name">The name to check uniqueness for, among the member types in this entity
		/// type.</param>
		/// <returns>True if the name is valid, false if not</returns>
		internal bool IsMemberNameValid(int memberTypeIndexToCheck, string name)
		{
			// Trimming before the checks keeps the length limit and the uniqueness test in line
			// with SetMemberTypeName, which also stores the trimmed text. A null name throws here.
			name = name.Trim();

			// The pattern comes from resources, so the rule for allowed characters can change
			// without changing this code.
			bool result = Regex.IsMatch(name, ResourceHelper.GetString("UI_ValidMemberTypeNameRegex"));
			if (!result)
			{
				_invalidMemberTypeNameReason = ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_FailedRegex");
			}

			// The length check runs only after the pattern has passed, so the reason text always
			// describes the first rule that failed.
			if (result && name.Length > _editorSettings.MemberTypeNameLengthLimit)
			{
				result = false;
				_invalidMemberTypeNameReason = string.Format(ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_FailedLength"), _editorSettings.MemberTypeNameLengthLimit);
			}

			if (result)
			{
				if (_currentUsage == -1 || _currentEntityType == -1)
				{
					result = false;
					_invalidMemberTypeNameReason = ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_InvalidIndex");
				}
				else if (memberTypeIndexToCheck < 0 || memberTypeIndexToCheck >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				{
					result = false;
					_invalidMemberTypeNameReason = ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_InvalidIndex");
				}
				else
				{
					EntityTypeMemberOption optionToCheck = _currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndexToCheck];
					// A hidden option's name is not checked against the others. Only a visible
					// option must differ from the other visible ones, ignoring case; the option is
					// skipped by reference so it does not clash with its own current name.
					if (optionToCheck.Visible)
					{
						foreach (EntityTypeMemberOption option in _currentETypes[_currentUsage][_currentEntityType].MemberOptions)
						{
							if (option.Visible && !ReferenceEquals(option, optionToCheck))
							{
								// Check to see if the new name is the same as an existing member type:
								if (string.Compare(option.TypeName, name, true) == 0)
								{
									result = false;
									_invalidMemberTypeNameReason = ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_FailedUnique");
									break;
								}
							}
						}
					}
				}
			}

			if (result)
			{
				// On success the reason is reset to the passed text, so an old failure message is
				// not left behind for the next read.
				_invalidMemberTypeNameReason = ResourceHelper.GetString("UI_InvalidMemberTypeNameReason_Passed");
			}

			return result;
		}

		/// <summary>
		/// This method will delete the member type at the index for the current usage category
		/// and the current entity type.
		/// </summary>
		/// <param name="indexToDelete">The index of the member type that should be removed</param>
		internal void DeleteMemberType(int indexToDelete)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (indexToDelete < 0 || indexToDelete >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			// The type is read before RemoveAt, because after the removal this index refers to a
			// different option or is out of range.
			EntityTypeMember deletedMemberType = _currentETypes[_currentUsage][_currentEntityType].MemberOptions[indexToDelete].Type;
			_currentETypes[_currentUsage][_currentEntityType].MemberOptions.RemoveAt(indexToDelete);
			_areMembersDirty = true;

			// Ensure that if another member type was pointing to the deleted member
			// type, then they are updated to a valid value.
			foreach (EntityTypeMemberOption mbrOption in _currentETypes[_currentUsage][_currentEntityType].MemberOptions)
			{
				if (mbrOption.SettingsType == deletedMemberType)
				{
					// After the removal, any option whose settings pointed at the deleted type is
					// redirected to the first visible member type that is left. The removal has to
					// come first so the deleted option cannot be picked as its own replacement.
					mbrOption.SettingsType = _currentETypes[_currentUsage][_currentEntityType].MemberOptions.FirstVisibleMemberType();
				}
			}
		}

		/// <summary>
		/// For the member type index for the current usage category and current entity type this member type
		/// will be given a new name.
		/// </summary>
		/// <param name="memberTypeIndex">The member type that we want to rename</param>
		/// <param name="newName">The new name to give the member type</param>
		internal void SetMemberTypeName(int memberTypeIndex, string newName)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (memberTypeIndex < 0 || memberTypeIndex >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			// Blank names are ignored, so this path can never store an empty name. Uniqueness is
			// left to IsMemberNameValid.
			if (String.IsNullOrWhiteSpace(newName))
				return;

			newName = newName.Trim();
			// The comparison is exact and case-sensitive, so a change in case alone, such as
			// "beam" to "Beam", still counts as an edit and marks the model dirty.
			if (_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].TypeName != newName)
			{
				_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].TypeName = newName;
				_areMembersDirty = true;
			}
		}

		/// <summary>
		/// For the member type index for the current usage category and current entity type this member type
		/// will be set to the new visibility state.
		/// </summary>
		/// <param name="memberTypeIndex">The member type that we want to make visible or not visible</param>
		/// <param name="visible">True if the member type can be seen by the user, false if not.</param>
		internal void SetMemberTypeVisibility(int memberTypeIndex, bool visible)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (memberTypeIndex < 0 || memberTypeIndex >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			// The type is captured before the change, because it is needed both to point the
			// option back at itself and to find the options that referenced it.
			EntityTypeMember origType = _currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].Type;
			if (_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].Visible != visible)
			{
				_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].Visible = visible;
				_areMembersDirty = true;

				if (visible)
				{
					// Turning visibility on, so the member type now points to its own settings.
					_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].SettingsType = origType;
				}
				else
				{
					// Turning visibility off, so we need to make sure that any member options pointed to the member type that is now
					//	being marked as invisible, then make them point to an existing member type.
					foreach (EntityTypeMemberOption option in _currentETypes[_currentUsage][_currentEntityType].MemberOptions)
					{
						if (option.SettingsType == origType)
						{
							// Options that pointed at the newly hidden type, including the hidden
							// option itself, are moved to the first type that is still visible.
							option.SettingsType = _currentETypes[_currentUsage][_currentEntityType].MemberOptions.FirstVisibleMemberType();
						}
					}
				}
			}
		}

		#endregion

		#region Helper

		/// <summary>
		/// Sets the settings member type for the member type at the specified member type index
		/// </summary>
		/// <param name="memberTypeIndex">The member type index that has the settings we will update.</param>
		/// <param name="settingsMemberType">The new settings member type.  The enumeration must be a 
		/// valid enumeration value for <see cref="EntityTypeMember"/>.</param>
		internal void SetMemberTypeSettingsMemberType(int memberTypeIndex, EntityTypeMember settingsMemberType)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (memberTypeIndex < 0 || memberTypeIndex >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			if (!Enum.IsDefined(typeof(EntityTypeMember), settingsMemberType))
				return;

			if (_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].SettingsType != settingsMemberType)
			{
				_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].SettingsType = settingsMemberType;
				_areMembersDirty = true;
			}
		}

		/// <summary>
		/// Sets the material compatibility type for the member type at the specified member type index
		/// </summary>
		/// <param name="memberTypeIndex">The member type index that has the compatibility member type we are updating.</param>
		/// <param name="matCompatibilityMemberType">The new material compatibility member type.  The enumeration must be a 
		/// valid enumeration value for <see cref="EntityTypeMember"/>.</param>
		internal void SetMemberTypeMaterialCompatibilityMemberType(int memberTypeIndex, EntityTypeMember matCompatibilityMemberType)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (memberTypeIndex < 0 || memberTypeIndex >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			if (!Enum.IsDefined(typeof(EntityTypeMember), matCompatibilityMemberType))
				return;

			if (_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].MaterialCompatibilityType != matCompatibilityMemberType)
			{
				_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].MaterialCompatibilityType = matCompatibilityMemberType;

				// Setting the type to None also clears the material code, because codes are only
				// editable while a compatibility type is set (see
				// CanEditMaterialCompatibilityOptions).
				if (matCompatibilityMemberType == EntityTypeMember.None)
				{
					_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].MaterialCompatibilityCode = MaterialCompatibilityCodes.None;
				}
				_areMembersDirty = true;
			}
		}

		/// <summary>
		/// Sets the material compatibility options for the member type at the specified member type index
		/// </summary>
		/// <param name="memberTypeIndex">The member type index that has the compatibility member type we are updating.</param>
		/// <param name="matCompatibilityOptions">The new material compatibility options.  The string will be parsed and must represent
		/// a valid <see cref="MaterialCompatibilityCodes"/> enumeration value..</param>
		internal void SetMemberTypeMaterialCompatibilityOptions(int memberTypeIndex, string matCompatibilityOptions)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			EntityTypeMemberOptionCollection mbrOptions = _currentETypes[_currentUsage][_currentEntityType].MemberOptions;

			if (memberTypeIndex < 0 || memberTypeIndex >= mbrOptions.Count)
				return;

			// Blank input, or text that does not parse as a case-sensitive enum name or number,
			// falls back to NoMaterial rather than keeping the previous code.
			MaterialCompatibilityCodes newMatCompatOptions = MaterialCompatibilityCodes.None;
			if (!String.IsNullOrWhiteSpace(matCompatibilityOptions))
			{
				matCompatibilityOptions = matCompatibilityOptions.Trim();
				MaterialCompatibilityCodes tempCodes;
				if (Enum.TryParse(matCompatibilityOptions, false, out tempCodes))
				{
					newMatCompatOptions = tempCodes;
				}
			}

			EntityTypeMemberOption mbrOption = mbrOptions[memberTypeIndex];
			if (mbrOption.MaterialCompatibilityCode != newMatCompatOptions)
			{
				mbrOption.MaterialCompatibilityCode = newMatCompatOptions;
				_areMembersDirty = true;
			}
		}

		/// <summary>
		/// For the member type index for the current usage category and current entity type this member type
		/// image will be set to the new value.
		/// </summary>
		/// <param name="memberTypeIndex">The member type index</param>
		/// <param name="imageType">The new member type image type</param>
		internal void SetMemberTypeImageType(int memberTypeIndex, MemberTypeImageType imageType)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (memberTypeIndex < 0 || memberTypeIndex >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			if (!Enum.IsDefined(typeof(MemberTypeImageType), imageType))
				return;

			if (_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].ImageType != imageType)
			{
				_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].ImageType = imageType;
				_areMembersDirty = true;
			}
		}

		/// <summary>
		/// Sets the default member type for the member type at the specified member type index
		/// </summary>
		/// <param name="memberTypeIndex">The member type index that has the default we will update.</param>
		/// <param name="defaultMemberType">The new default member type.  The enumeration must be a 
		/// valid enumeration value for <see cref="EntityTypeMember"/>.</param>
		internal void SetMemberTypeDefaultMemberType(int memberTypeIndex, EntityTypeMember defaultMemberType)
		{
			if (_currentUsage == -1 || _currentEntityType == -1)
				return;

			if (memberTypeIndex < 0 || memberTypeIndex >= _currentETypes[_currentUsage][_currentEntityType].MemberOptions.Count)
				return;

			if (!Enum.IsDefined(typeof(EntityTypeMember), defaultMemberType))
				return;

			if (_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].DefaultType != defaultMemberType)
			{
				_currentETypes[_currentUsage][_currentEntityType].MemberOptions[memberTypeIndex].DefaultType = defaultMemberType;
				_areMembersDirty = true;
			}
		}

		#endregion

		#endregion
	}

}
