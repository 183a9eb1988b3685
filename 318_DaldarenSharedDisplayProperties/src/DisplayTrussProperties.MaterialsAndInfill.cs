/*
 * Most Display* members expose one truss setting as a property-grid row: the getter wraps a value
 * from Properties, or a note field, in a display type such as YesNo, Distance or EnumPicker, and
 * the setter writes the edited value straight back. Attributes set each row's category, order and
 * label, and name a property that is looked up by string to decide whether the row is visible or
 * read-only. The materials row is rebuilt on every read from the entity type's visible member
 * options, and each member row reports edits through MaterialChanged. MaterialChanged replaces
 * TrussMemberMaterialProperties with a new instance that covers the edited member and every member
 * whose material depends on it. The valley and piggy infill groups repeat the same settings, each
 * bound to its own infill properties object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.Drawing;
using LormeNix.EntityTypes;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.ModelAccess;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Settings;
using LormeNix.Truss.Facility.Interface;
using LormeNix.Unit;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, ICommonJobSettings, IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayProperties, ISettingStorageIdentification, IRakingTopChordData, IHipInfillOverframe, ILibrarySettingsAccessorConsumer, IFavoritable, IDisplayRakingTopChordData
	{
		/// <summary>
		/// Shown only while the property named IsDesignByOthersBrowsable returns true; unlike most
		/// YesNo rows here, the setter converts back with an explicit bool cast rather than reading
		/// value.Value.
		/// </summary>
		[CategorySortHint(Strings.ID.TrussPropertyCategory_general, 10)]
		[SortHint(239)]
		[LocDisplayName(Strings.ID.ModelPropertyDisplayToBeDesignByOthers)]
		[LocDescription(Strings.ID.ModelPropertyDisplayToBeDesignByOthersDescription)]
		[DynamicBrowsable("IsDesignByOthersBrowsable")]
		public YesNo DisplayToBeDesignByOthers
		{
			get
			{
				return new YesNo(Properties.DesignByOthers);
			}
			set
			{
				Properties.DesignByOthers = (bool)value;
			}
		}

		/// <summary>
		/// The Distance range runs from 0 to float.MaxValue, so only negative setbacks fall outside
		/// it; the setter stores value.Value without further checks.
		/// </summary>
		[SortHint(240)]
		[LocDisplayName(Strings.ID.ModelPropertyDisplayUserSpecifiedSetback)]
		[LocDescription(Strings.ID.ModelPropertyDisplayUserSpecifiedSetbackDescription)]
		[CategorySortHint(Strings.ID.TrussPropertyCategory_general, 10)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("ShouldDisplayUserSpecifiedSetback")]
		public Distance DisplayUserSpecifiedSetback
		{
			get
			{
				return new Distance(Properties.UserSpecifiedSetback, 0f, float.MaxValue);
			}
			set
			{
				Properties.UserSpecifiedSetback = value.Value;
			}
		}

		/// <summary>
		/// True only when all three hold: EditOnly is set, the roof is not a PosiStrut roof, and
		/// the truss is not a parapet attachment. For example, EditOnly with a parapet attachment
		/// gives false, and so does a non-edit view of any truss.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayUserSpecifiedSetback
		{
			get
			{
				if (EditOnly && !IsPosiStrutRoof)
				{
					return !IsParapetAttachment;
				}
				return false;
			}
		}

		/// <summary>
		/// Locked trusses show this row read-only through ReadOnlyIsLocked, and
		/// BrowsableFixHeelHeight decides whether it appears at all.
		/// </summary>
		[SortHint(250)]
		[LocDisplayName(Strings.ID.ModelRakingTopChordFixHeelHeightDescription)]
		[LocDescription(Strings.ID.ModelRakingTopChordFixHeelHeightShortDescription)]
		[CategorySortHint(Strings.ID.TrussPropertyCategory_general, 10)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableFixHeelHeight")]
		public YesNo DisplayFixHeelDetail
		{
			get
			{
				return new YesNo(Properties.FixHeelHeight);
			}
			set
			{
				Properties.FixHeelHeight = value.Value;
			}
		}

		/// <summary>
		/// The grid shows this row only when AreMaterialsBrowsable returns true.
		/// RefreshProperties.All makes the grid re-query every row after a change, because a
		/// material edit can change other members' materials through MaterialChanged.
		/// </summary>
		[SortHint(1)]
		[CategorySortHint(Strings.ID.AnalysisMaterialCategoryName, 22)]
		[LocDisplayName(Strings.ID.AnalysisMaterialCategoryName)]
		[LocDescription(Strings.ID.TrussMemberMaterialDescriptionsMoreDescription)]
		[RefreshProperties(RefreshProperties.All)]
		[PlanChecker(Show = false)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("AreMaterialsBrowsable")]
		public SingleMaterialDisplayList DisplayMaterialsCategory
		{
			get
			{
				// The list is rebuilt on every read, so it always reflects the current
				// TrussMemberMaterialProperties rather than a cached copy.
				SingleMaterialDisplayList singleMaterialDisplayList = AddTrussMemberMaterials();
				if (singleMaterialDisplayList != null)
				{
					return singleMaterialDisplayList;
				}
				return new SingleMaterialDisplayList();
			}
			// Assigning a list does nothing; edits reach Properties only through the change
			// delegate attached to each material row.
			set
			{
			}
		}

		/// <summary>
		/// Visible only in the properties view and only when SecurityChecker.IsMiveLor is false.
		/// </summary>
		[Browsable(false)]
		public bool AreMaterialsBrowsable
		{
			get
			{
				if (ViewedAsProperties)
				{
					return !SecurityChecker.IsMiveLor;
				}
				return false;
			}
		}

		/// <summary>
		/// Prefers the truss's own EntityTypeID and falls back to the material set's
		/// MaterialPropertiesID when that is Guid.Empty. The name lookup, the option lookup and the
		/// dependent-member lookup all go through this method, so they resolve the same entity
		/// type.
		/// </summary>
		private Guid GetEntityTypeID()
		{
			if (Properties.EntityTypeID != Guid.Empty)
			{
				return Properties.EntityTypeID;
			}
			return Properties.TrussMemberMaterialProperties.MaterialPropertiesID;
		}

		/// <summary>
		/// Resolves the member's label from the entity type returned by GetEntityTypeID.
		/// </summary>
		private string GetTrussMemberDisplayName(EntityTypeMember memberType)
		{
			return EntityTypingUtility.GetEntityTypeMemberName(GetEntityTypeID(), memberType);
		}

		/// <summary>
		/// Every material row gets this same localized description, whichever member it is for.
		/// </summary>
		private string GetTrussMemberDisplayDescription()
		{
			return Strings.Text(Strings.ID.TrussMemberMaterialDescriptionsMoreDescription);
		}

		/// <summary>
		/// Builds one analysis-material row for each member option that is visible and has a
		/// material. If the entity type returns no options, the result is an empty list, and its
		/// ReadOnly flag is still set.
		/// </summary>
		private SingleMaterialDisplayList AddTrussMemberMaterials()
		{
			SingleMaterialDisplayList singleMaterialDisplayList = new SingleMaterialDisplayList();
			SingleMaterialDisplay.ChangeDelegate changeDelegate = MaterialChanged;
			// The counter is pre-incremented before each add, so rows get sort hints from 6
			// upward. For example, with three options where the second is hidden, the first and
			// third rows get 6 and 7. Skipped options do not use up a number.
			ushort num = 5;
			EntityTypeMemberOptionCollection entityTypeMemberOptions = EntityTypingUtility.GetEntityTypeMemberOptions(GetEntityTypeID());
			if (entityTypeMemberOptions != null)
			{
				foreach (EntityTypeMemberOption item in entityTypeMemberOptions)
				{
					// An option is skipped when it is hidden or when TrussMemberMaterialProperties
					// holds no material for its member type.
					if (item.Visible && Properties.TrussMemberMaterialProperties.GetTrussMemberMaterial(item.Type, out ITrussMemberMaterial memberMaterial))
					{
						AddTrussMemberMaterial(memberMaterial, ++num, singleMaterialDisplayList, changeDelegate);
					}
				}
			}
			// The whole list follows ReadOnlyGrid, while the row itself uses ReadOnlyIsLocked, so
			// either flag can stop editing.
			singleMaterialDisplayList.ReadOnly = ReadOnlyGrid;
			return singleMaterialDisplayList;
		}

		/// <summary>
		/// Pairs the member's analysis info and material in a DisplayAnalysisMaterialSelection and
		/// adds a row to the given list. The row name comes from the entity type unless
		/// memberNameOverride is non-null, and the row is created with rediffOnMaterialChange set
		/// and the supplied change delegate.
		/// </summary>
		private void AddTrussMemberMaterial(ITrussMemberMaterial memberMaterial, ushort sortHint, SingleMaterialDisplayList materialDisplayList, SingleMaterialDisplay.ChangeDelegate changeDelegate, string memberNameOverride = null)
		{
			DisplayAnalysisMaterialSelection material = new DisplayAnalysisMaterialSelection(UnitsFactory.DefaultInstance, memberMaterial.AnalysisInfo, memberMaterial.MemberMaterial, base.FacilityAccessor);
			EntityTypeMember trussMember = memberMaterial.TrussMember;
			string displayName = ((memberNameOverride == null) ? GetTrussMemberDisplayName(trussMember) : memberNameOverride);
			string trussMemberDisplayDescription = GetTrussMemberDisplayDescription();
			materialDisplayList.AddMaterial(new SingleAnalysisMaterialDisplay(trussMember, material, memberMaterial.AnalysisInfo, Strings.Text(Strings.ID.AnalysisMaterialCategoryName), sortHint, displayName, trussMemberDisplayDescription, null, rediffOnMaterialChange: true, changeDelegate, base.FacilityAccessor));
		}

		/// <summary>
		/// Builds a single row for one member type outside the list, with sort hint 0. It returns
		/// null when the member has no material, and it does not check the option's Visible flag.
		/// Edits still go through MaterialChanged, so they update the same material set as rows in
		/// the list.
		/// </summary>
		public SingleAnalysisMaterialDisplay CreateTrussMemberMaterial(EntityTypeMember memberType)
		{
			if (!Properties.TrussMemberMaterialProperties.GetTrussMemberMaterial(memberType, out ITrussMemberMaterial memberMaterial))
			{
				return null;
			}
			DisplayAnalysisMaterialSelection material = new DisplayAnalysisMaterialSelection(UnitsFactory.DefaultInstance, memberMaterial.AnalysisInfo, memberMaterial.MemberMaterial, base.FacilityAccessor);
			string trussMemberDisplayName = GetTrussMemberDisplayName(memberType);
			string trussMemberDisplayDescription = GetTrussMemberDisplayDescription();
			SingleMaterialDisplay.ChangeDelegate changeDelegate = MaterialChanged;
			return new SingleAnalysisMaterialDisplay(memberType, material, memberMaterial.AnalysisInfo, Strings.Text(Strings.ID.AnalysisMaterialCategoryName), 0, trussMemberDisplayName, trussMemberDisplayDescription, null, rediffOnMaterialChange: true, changeDelegate, base.FacilityAccessor);
		}

		/// <summary>
		/// Only the first entry of the changed list is used, and nothing happens when the list is
		/// empty or that entry is not a SingleAnalysisMaterialDisplay. The selected material and
		/// analysis info are then applied to the edited member and to every member the entity type
		/// marks as depending on its material.
		/// </summary>
		private void MaterialChanged(List<SingleMaterialDisplay> materialDisplayList)
		{
			if (materialDisplayList.Count <= 0 || !(materialDisplayList[0] is SingleAnalysisMaterialDisplay singleAnalysisMaterialDisplay))
			{
				return;
			}
			DisplayAnalysisMaterialSelection material = singleAnalysisMaterialDisplay.Material;
			MaterialSelectionBase materialSelection = material.MaterialSelection;
			MaterialAnalysisInfo analysisInfo = material.AnalysisInfo;
			EntityTypeMember entityTypeMember = singleAnalysisMaterialDisplay.EntityTypeMember;
			List<EntityTypeMember> materialDependentMember = EntityTypingUtility.GetMaterialDependentMember(GetEntityTypeID(), entityTypeMember);
			// Puts the edited member first, ahead of its dependents. For example, editing member A
			// with dependents B and C gives the array A, B, C.
			materialDependentMember.Insert(0, entityTypeMember);
			// The new instance is built from the current material set and assigned back through
			// the Properties member, rather than changing the existing material set in place.
			Properties.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(Properties.TrussMemberMaterialProperties, materialSelection, analysisInfo, materialDependentMember.ToArray());
		}

		/// <summary>
		/// The row is read-only because it has no setter, and its value is recomputed from the
		/// PosiStrut member material on every read. SortHint 0 places it ahead of the materials
		/// list, which has SortHint 1, in the same category.
		/// </summary>
		[SortHint(0)]
		[LocDisplayName(Strings.ID.TrussMemberContinuousMemberPositiveDimension)]
		[LocDescription(Strings.ID.TrussMemberContinuousMemberPositiveDimensionDescription)]
		[CategorySortHint(Strings.ID.AnalysisMaterialCategoryName, 22)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableEditPosiStrutRoofMaterialInfo")]
		public Distance DisplayPosiStrutRoofTrussDepth => new Distance(Properties.GetPosiStrutMemberMaterialDepth());

		/// <summary>
		/// The value is stored in this class's engineeringNote field, not in Properties, and it is
		/// edited through NoteEditor.
		/// </summary>
		[SortHint(10)]
		[LocDisplayName(Strings.ID.TrussPropertyCategory_note_engineering)]
		[LocDescription(Strings.ID.TrussPropertyCategory_note_engineering)]
		[CategorySortHint(Strings.ID.TrussPropertyCategory_notes, 24)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("ShouldDisplayEngineeringNote")]
		[Editor(typeof(NoteEditor), typeof(UITypeEditor))]
		public string DisplayEngineeringNote
		{
			get
			{
				return engineeringNote;
			}
			set
			{
				engineeringNote = value;
			}
		}

		/// <summary>
		/// Works like the engineering note, but the text is kept in the shopNote field and sorted
		/// after it.
		/// </summary>
		[SortHint(20)]
		[LocDisplayName(Strings.ID.TrussPropertyCategory_note_shop)]
		[LocDescription(Strings.ID.TrussPropertyCategory_note_shop)]
		[CategorySortHint(Strings.ID.TrussPropertyCategory_notes, 24)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("ShouldDisplayShopNote")]
		[Editor(typeof(NoteEditor), typeof(UITypeEditor))]
		public string DisplayShopNote
		{
			get
			{
				return shopNote;
			}
			set
			{
				shopNote = value;
			}
		}

		/// <summary>
		/// The setter casts CurrentData back to CutToDeckingType, so the picker must carry a value
		/// of that enum. RefreshProperties.All makes the grid re-query the other splice rows after
		/// a change. This group uses ReadOnlyGrid rather than ReadOnlyIsLocked.
		/// </summary>
		[SortHint(10)]
		[DynamicBrowsable("BrowsableForValleysAndRafters")]
		[RefreshProperties(RefreshProperties.All)]
		[LocDisplayName(Strings.ID.TrussPropertyCategory_CutToDecking)]
		[LocDescription(Strings.ID.TrussPropertyCategory_DescriptionCutToDecking)]
		[CategorySortHint(Strings.ID.IOCategoryNameSplice, 25)]
		[DynamicReadOnly("ReadOnlyGrid")]
		public EnumPicker DisplayCutToDecking
		{
			get
			{
				return new EnumPicker(Properties.CutToDecking);
			}
			set
			{
				Properties.CutToDecking = (CutToDeckingType)value.CurrentData;
			}
		}

		/// <summary>
		/// The range runs from 0 to 12, converted to internal units with the factory's default
		/// unit. ShowDeckingThickness decides whether the row appears.
		/// </summary>
		[SortHint(20)]
		[DynamicBrowsable("ShowDeckingThickness")]
		[LocDisplayName(Strings.ID.ModelPropertyDisplayDeckingThickness)]
		[LocDescription(Strings.ID.ModelPropertyDisplayDeckingThicknessDescription)]
		[CategorySortHint(Strings.ID.IOCategoryNameSplice, 25)]
		[DynamicReadOnly("ReadOnlyGrid")]
		public Distance DisplayDeckingThickness
		{
			get
			{
				return new Distance(Properties.DeckingThickness, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(12f));
			}
			set
			{
				Properties.DeckingThickness = value.Value;
			}
		}

		/// <summary>
		/// The range runs from 0 to 6 in the factory's default unit converted to internal units,
		/// and only valley trusses see this row.
		/// </summary>
		[SortHint(30)]
		[DynamicBrowsable("BrowsableForValleys")]
		[LocDisplayName(Strings.ID.ModelPropertyDisplayButtCut)]
		[LocDescription(Strings.ID.ModelPropertyDisplayButtCutDescription)]
		[CategorySortHint(Strings.ID.IOCategoryNameSplice, 25)]
		[DynamicReadOnly("ReadOnlyGrid")]
		public Distance DisplayButtCut
		{
			get
			{
				return new Distance(Properties.ButtCut, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(6f));
			}
			set
			{
				Properties.ButtCut = value.Value;
			}
		}

		/// <summary>
		/// RefreshProperties.All makes the grid re-query the rows after a change. This lets the
		/// bevel offset row, which depends on ShowBevelOffset, appear or disappear.
		/// </summary>
		[SortHint(40)]
		[DynamicBrowsable("BrowsableForValleysAndRafters")]
		[RefreshProperties(RefreshProperties.All)]
		[LocDisplayName(Strings.ID.ModelPropertyDisplayBevelBC)]
		[LocDescription(Strings.ID.ModelPropertyDisplayBevelBCDescription)]
		[CategorySortHint(Strings.ID.IOCategoryNameSplice, 25)]
		[DynamicReadOnly("ReadOnlyGrid")]
		public YesNo DisplayBevelBC
		{
			get
			{
				return new YesNo(Properties.BevelBC);
			}
			set
			{
				Properties.BevelBC = value.Value;
			}
		}

		/// <summary>
		/// The range runs from 0 to 1.5, converted through the default unit like the other splice
		/// distances.
		/// </summary>
		[SortHint(50)]
		[DynamicBrowsable("ShowBevelOffset")]
		[LocDisplayName(Strings.ID.ModelPropertyDisplayBevelOffset)]
		[LocDescription(Strings.ID.ModelPropertyDisplayBevelOffsetDescription)]
		[CategorySortHint(Strings.ID.IOCategoryNameSplice, 25)]
		[DynamicReadOnly("ReadOnlyGrid")]
		public Distance DisplayBevelOffset
		{
			get
			{
				return new Distance(Properties.BevelOffset, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(1.5f));
			}
			set
			{
				Properties.BevelOffset = value.Value;
			}
		}

		/// <summary>
		/// The category name is resolved at run time from the property InfillCategoryNameValley,
		/// with order 35, so the piggy group, at 40, sorts after it. The setter casts the picker
		/// value back to SpacingMethod.
		/// </summary>
		[SortHint(10)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySpacing)]
		[LocDescription(Strings.ID.InfillPropertySpacingDescription)]
		[DynamicCategorySortHint("InfillCategoryNameValley", 35)]
		public EnumPicker DisplaySpacingMethodValley
		{
			get
			{
				return new EnumPicker(Properties.InfillValleyProperties.SpacingMethod);
			}
			set
			{
				Properties.InfillValleyProperties.SpacingMethod = (SpacingMethod)value.CurrentData;
			}
		}

		[SortHint(20)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertyVerticalStudSpacing)]
		[LocDescription(Strings.ID.InfillPropertyVerticalStudSpacingDescription)]
		[DynamicCategorySortHint("InfillCategoryNameValley", 35)]
		public Distance DisplayVerticalStudSpacingValley
		{
			// The upper bound is 99 in LengthUnits.InchHundredths, converted to internal units,
			// and the lower bound is 0.
			get
			{
				return new Distance(Properties.InfillValleyProperties.VerticalStudSpacing, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(99f, LengthUnits.InchHundredths));
			}
			set
			{
				Properties.InfillValleyProperties.VerticalStudSpacing = value.Value;
			}
		}

		[SortHint(30)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertyMinimumStudLength)]
		[LocDescription(Strings.ID.InfillPropertyMinimumStudLengthDescription)]
		[DynamicCategorySortHint("InfillCategoryNameValley", 35)]
		public Distance DisplayMinimumStudLengthValley
		{
			// The range runs from 0 to 10 in LengthUnits.InchHundredths, converted to internal
			// units.
			get
			{
				return new Distance(Properties.InfillValleyProperties.MinimumStudLength, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.InchHundredths));
			}
			set
			{
				Properties.InfillValleyProperties.MinimumStudLength = value.Value;
			}
		}

		[SortHint(40)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySheathArea)]
		[LocDescription(Strings.ID.InfillPropertySheathAreaDescription)]
		[DynamicCategorySortHint("InfillCategoryNameValley", 35)]
		public EnumPicker DisplaySheathAreaValley
		{
			// The picker value is cast back to SheathArea, so it must hold a member of that enum.
			get
			{
				return new EnumPicker(Properties.InfillValleyProperties.SheathArea);
			}
			set
			{
				Properties.InfillValleyProperties.SheathArea = (SheathArea)value.CurrentData;
			}
		}

		[SortHint(50)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySheathPlys)]
		[LocDescription(Strings.ID.InfillPropertySheathPlysDescription)]
		[DynamicCategorySortHint("InfillCategoryNameValley", 35)]
		public EnumPicker DisplaySheathingPlyValley
		{
			// The picker value is cast back to SheathPly before it is stored in the valley infill
			// properties.
			get
			{
				return new EnumPicker(Properties.InfillValleyProperties.SheathPlys);
			}
			set
			{
				Properties.InfillValleyProperties.SheathPlys = (SheathPly)value.CurrentData;
			}
		}

		[SortHint(60)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySheathingMaterialDescription)]
		[LocDescription(Strings.ID.InfillPropertySheathingMaterialOverridesDescription)]
		[DynamicCategorySortHint("InfillCategoryNameValley", 35)]
		public DisplayNonDesignMaterial DisplaySheathingMaterialValley
		{
			// The getter builds a new wrapper around the stored selection on each read. Only the
			// wrapper's MaterialSelection is written back.
			get
			{
				return new DisplayNonDesignMaterial(Properties.InfillValleyProperties.SheathingMaterial, base.FacilityAccessor);
			}
			set
			{
				Properties.InfillValleyProperties.SheathingMaterial = value.MaterialSelection;
			}
		}

		/// <summary>
		/// The piggy group repeats the valley settings against InfillPiggyProperties, under a
		/// category resolved from InfillCategoryNamePiggy.
		/// </summary>
		[SortHint(10)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySpacing)]
		[LocDescription(Strings.ID.InfillPropertySpacingDescription)]
		[DynamicCategorySortHint("InfillCategoryNamePiggy", 40)]
		public EnumPicker DisplaySpacingMethodPiggy
		{
			get
			{
				return new EnumPicker(Properties.InfillPiggyProperties.SpacingMethod);
			}
			set
			{
				Properties.InfillPiggyProperties.SpacingMethod = (SpacingMethod)value.CurrentData;
			}
		}

		[SortHint(20)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertyVerticalStudSpacing)]
		[LocDescription(Strings.ID.InfillPropertyVerticalStudSpacingDescription)]
		[DynamicCategorySortHint("InfillCategoryNamePiggy", 40)]
		public Distance DisplayVerticalStudSpacingPiggy
		{
			get
			{
				// Uses the same 0 to 99 InchHundredths bound as the valley stud spacing.
				return new Distance(Properties.InfillPiggyProperties.VerticalStudSpacing, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(99f, LengthUnits.InchHundredths));
			}
			set
			{
				Properties.InfillPiggyProperties.VerticalStudSpacing = value.Value;
			}
		}

		[SortHint(30)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertyMinimumStudLength)]
		[LocDescription(Strings.ID.InfillPropertyMinimumStudLengthDescription)]
		[DynamicCategorySortHint("InfillCategoryNamePiggy", 40)]
		public Distance DisplayMinimumStudLengthPiggy
		{
			get
			{
				// Uses the same 0 to 10 InchHundredths bound as the valley minimum stud length.
				return new Distance(Properties.InfillPiggyProperties.MinimumStudLength, 0f, UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.InchHundredths));
			}
			set
			{
				Properties.InfillPiggyProperties.MinimumStudLength = value.Value;
			}
		}

		[SortHint(40)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySheathArea)]
		[LocDescription(Strings.ID.InfillPropertySheathAreaDescription)]
		[DynamicCategorySortHint("InfillCategoryNamePiggy", 40)]
		public EnumPicker DisplaySheathAreaPiggy
		{
			get
			{
				// The picker value is cast back to SheathArea before it is stored in the piggy
				// infill properties.
				return new EnumPicker(Properties.InfillPiggyProperties.SheathArea);
			}
			set
			{
				Properties.InfillPiggyProperties.SheathArea = (SheathArea)value.CurrentData;
			}
		}

		[SortHint(50)]
		[DynamicReadOnly("ReadOnlyIsLocked")]
		[DynamicBrowsable("BrowsableInfillProperties")]
		[LocDisplayName(Strings.ID.InfillPropertySheathPlys)]
		[LocDescription(Strings.ID.InfillPropertySheathPlysDescription)]
		[DynamicCategorySortHint("InfillCategoryNamePiggy", 40)]
		public EnumPicker DisplaySheathPlyPiggy
		{
			get
			{
				// The picker value is cast back to SheathPly; the row sorts last in the piggy
				// group with SortHint 50.
				return new EnumPicker(Properties.InfillPiggyProperties.SheathPlys);
			}
			set
			{
				Properties.InfillPiggyProperties.SheathPlys = (SheathPly)value.CurrentData;
			}
		}
	}
}
