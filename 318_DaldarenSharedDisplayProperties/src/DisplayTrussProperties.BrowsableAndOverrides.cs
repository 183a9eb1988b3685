/*
 * Supplies the visibility and read-only switches that the property grid reads for a truss's
 * display properties. Most of them are worked out on each read from the wrapped truss properties,
 * the shape status, the Input versus Edit path (inputOnly), ViewedAsProperties, the program
 * configuration and license checks. Setters store only local flags, and the getters combine them
 * with the rest. So an override such as ReadOnlyGirder can make a field read-only, but it cannot
 * make it editable while ReadOnlyGrid is true. GetProperties builds the composite property list
 * lazily, and the ReadOnlyGrid setter clears that list so the next call rebuilds it. The truss
 * data is also mapped onto the hip overframe and raking top chord interfaces, with distances and
 * stacked-chord enums converted on the way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.Engineering;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Reports.BusinessEntities;
using Daldaren.SuiteHelpers;
using Daldaren.Truss.BusinessEntities;
using Daldaren.Utilities;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Settings;
using Daldaren.Shared;

using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.FabricLibraryExplorer.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Settings;

using LormeNix.Engineering.BuildingCode.NBCC;
using System.Drawing;
using System.ComponentModel.Design;
using System.Reflection;
using ps = Daldaren.Shared.ImageArchiveCustom;
using ID = Daldaren.LocalizedStrings.Strings.ID;
using System.Linq;
using Daldaren.MemberProblem;
using Daldaren.BusinessEntities;
using LormeNix.EntityTypes;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Display class for Truss entity.
	/// </summary>
	[Serializable]
	[CopyAndPasteProperties]
	public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, IModelInstantiatedSettings, IDisplayPropertiesCategorized, IDisplayRakingTopChordData, IHipInfillOverframe
	{
		#region Properties

		/// <summary>
		/// True when the linked truss is a library truss or the whole display is read-only. It
		/// feeds ReadOnlyGrid, so every read-only override below inherits it.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyLibraryTruss
		{
			get => (DisplayLinkedTrussProperties != null && DisplayLinkedTrussProperties.IsLibraryTruss) || ReadOnly;
		}

		/// <summary>
		/// Hidden only under the CGA configuration.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableShape
		{
			get => !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA);
		}
		
		/// <summary>
		/// Indicates whether the grid should be read-only or not.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyGrid
		{
		    // Combines the stored flag with ReadOnlyIsLocked and ReadOnlyLibraryTruss, so setting
		    // false does not unlock the grid while either of those holds.
		    get => bReadOnlyGrid || ReadOnlyIsLocked || ReadOnlyLibraryTruss;
		    set
			{
				bReadOnlyGrid = value;
				// Clearing the cached descriptors makes the next GetProperties call run
				// SetCompositeProperties again, so the new read-only state reaches the grid.
				CompositeProperties.Clear();
			}
		}

		/// <summary>
		/// Read-only if the grid is read-only or the truss is flat.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyStackedChordType
		{
			// && binds tighter than ||, so this reads as ReadOnlyGrid or (a top chord material
			// exists and is flat); a null material alone never makes it read-only.
			get => ReadOnlyGrid || properties.TopChordMaterial != null && properties.TopChordMaterial.SelectedMaterialIsFlat;
		}

		/// <summary>
		/// Indicates whether or not to override the grid's read-only setting for truss types.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyTrussTypes
		{
			// The override can only add read-only state: while ReadOnlyGrid is true the getter
			// returns true whatever was set. The girder, gable and webbing pattern overrides
			// follow the same rule.
			get => readOnlyTrussTypes || ReadOnlyGrid;
		    set { readOnlyTrussTypes = value; }
		}

		/// <summary>
		/// Indicates whether or not to override the grid's read-only setting for girders.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyGirder
		{
			get => readOnlyGirder || ReadOnlyGrid;
		    set { readOnlyGirder = value; }
		}

		/// <summary>
		/// Indicates whether or not to override the grid's read-only setting for gable data.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyGable
		{
			// Single-chord trusses are always read-only here, whatever the override holds.
			get => Properties.IsSingleChordTruss || readOnlyGable || ReadOnlyGrid;
		    set { readOnlyGable = value; }
		}

		/// <summary>
		/// Indicates whether or not to override the grid's read-only setting for the webbing pattern string.
		/// </summary>
		[Browsable(false)]
		public bool ReadOnlyWebbingPattern
		{
			// Also read-only when there is no web pattern, the pattern list is empty, or its first
			// entry is null or empty. AppearingMerged writes the override flag when a
			// multi-selection disagrees.
			get =>
				readOnlyWebbingPattern ||
				ReadOnlyGrid ||
				properties.WebPattern == null ||
				Properties.WebPatternList.Count < 1 ||
				string.IsNullOrEmpty(Properties.WebPatternList[0]);
		    set { readOnlyWebbingPattern = value; }
		}

		/// <summary>
		/// Indicates whether or not to display gable-end data.
		/// </summary>
		[Browsable(false)]
		public bool DisplayGable
        {
			// Shown only on the Edit path in properties view, and never for single-chord trusses
			// or parapet attachments.
			get { return EditOnlyNonSchemable && !Properties.IsSingleChordTruss && !IsParapetAttachment; }
        }

		/// <summary>
		/// Indicates whether or not to display member-spacing data.
		/// </summary>
		[Browsable(false)]
		public bool UseFirstMemberSpacing
		{
			// The stored UseFirstMemberSpacing only counts when member spacing is displayed at
			// all.
			get => DisplayMemberSpacing && properties.UseFirstMemberSpacing;
		}

		/// <summary>
		/// Indicates whether or not to display member-spacing data.
		/// </summary>
		[Browsable(false)]
		public bool DisplayMemberSpacing
		{
			// Shown in the input grid, or on the Input path in properties view, except for parapet
			// attachments.
			get => (this.ViewedAsProperties == false || InputOnly) && !IsParapetAttachment;
		}

		/// <summary>
		/// Indicates whether or not to display justification data.
		/// </summary>
		[Browsable(false)]
		public bool ShowJustification
		{
			get => !IsParapetAttachment;
		}

		/// <summary>
		/// Indicates whether or not to display ply data.
		/// </summary>
		[Browsable(false)]
		public bool ShowNumPly
		{
			get => !IsParapetAttachment;
		}

		/// <summary>
		/// Indicates whether or not to display "TrussOrRafterOnHipline" data.
		/// </summary>
		[Browsable(false)]
		public bool IsTrussOrRafterOnHipline
		{
			// Requires both the hip truss or rafter condition and the CGA configuration.
			get => IsHipTrussOrRafterAtHipline && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA);
		}

		/// <summary>
		/// Indicates whether or not to display the girder status.
		/// </summary>
		[Browsable(false)]
		public bool DisplayGirderStatus
		{
			get =>
				!IsCeilingJoist &&
				!IsHangingBeam &&
				!IsParapetAttachment;
		}

		/// <summary>
		/// Each of these Is* shape tests compares Properties.ShapeStatus with one ShapeClass value,
		/// and most browsable rules below are built from them.
		/// </summary>
		[Browsable(false)]
		public bool IsRafter
		{
			get => Properties.ShapeStatus == ShapeClass.Rafter;
		}

		[Browsable(false)]
		public bool IsValleyRafter
		{
			get => Properties.ShapeStatus == ShapeClass.ValleyRafter;
		}

		[Browsable(false)]
		public bool IsCeilingJoist
		{
			get => Properties.ShapeStatus == ShapeClass.CeilingJoist;
		}

		[Browsable(false)]
		public bool IsHangingBeam
		{
			get => Properties.ShapeStatus == ShapeClass.HangingBeam;
		}

		[Browsable(false)]
		public bool IsParapetAttachment
		{
			get => Properties.ShapeStatus == ShapeClass.ParapetAttachment;
		}

		[Browsable(false)]
		public bool IsPosiStrutRoof
		{
			get => Properties.IsPosiStrutRoof;
		}

		/// <summary>
		/// Requires a PosiStrut roof whose member materials include the MainTruss member type.
		/// </summary>
		private bool PosiStrutMaterialBrowsable
		{
			get =>
				IsPosiStrutRoof &&
				Properties.TrussMemberMaterialProperties
					.ContainsMemberType(EntityTypeMember.MainTruss);
		}

		/// <summary>
		/// Indicates whether or not to display the ability to view an engineering note.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayEngineeringNote
        {
			get { return DisplayEngineeringNote != null; }
		}

		/// <summary>
		/// Indicates whether or not to display the ability to view the shop note.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayShopNote
		{
			get { return DisplayShopNote != null; }
		}

		/// <summary>
		/// Indicates whether or not to display fabrication-type data.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayFabricationType
		{
			get { return !IsPosiStrutRoof && !IsParapetAttachment; }
		}

		/// <summary>
		/// Indicates whether or not to display the rafter design type.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayRafterDesignType
		{
			// Never shown under CGA. Otherwise it is always shown in the input grid, and in
			// properties view only for a conventionally fabricated rafter.
			get => !IsAPRegion && (ViewedAsProperties == false || (IsRafter && Properties.TrussFabrication == FabricatedType.Conventional));
		}

		/// <summary>
		/// The same test as BrowsableShape, inverted.
		/// </summary>
		private bool IsAPRegion
		{
			get => ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA);
		}

		/// <summary>
		/// Indicates whether or not to display strutural data.
		/// </summary>
		[Browsable(false)]
		public bool ShouldDisplayStrutural
		{
			// Two gates must both pass. The security gate needs a system trace or IsMiveLor false.
			// The view gate needs the input grid, or properties view of a rafter, or of a ceiling
			// joist under CGA.
			get => 
				(SecurityChecker.IsSystemTrace || SecurityChecker.IsMiveLor == false) &&
                (this.ViewedAsProperties == false || (IsRafter || (IsCeilingJoist && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA))));
		}

		[Browsable(false)]
		public bool BrowsableEditPosiStrutRoofMaterialInfo
        {
			get => IsPosiStrutRoof && this.ViewedAsProperties;
		}

		[Browsable(false)]
		public bool BrowsableInputPosiStrutRoofMaterialInfo
		{
			// Requires the rafter command input type to be displayed (a rafter or PosiStrut roof
			// on the Input path), PosiStrutRoof chosen as that input type, and properties view.
			get =>
				ShouldDisplayRafterCommandInputType &&
				this.RafterCommandInputType == RafterCommandInputTypes.PosiStrutRoof &&
				InputOnly && this.ViewedAsProperties;
		}

		[Browsable(false)]
		public bool ShouldDisplayRafterCommandInputType
		{
			get => (Properties.ShapeStatus == ShapeClass.Rafter || Properties.IsPosiStrutRoof) && InputOnly;
		}

		[Browsable(false)]
		public bool ShouldDisplayValleyRafterCommandInputType
		{
			get => Properties.ShapeStatus == ShapeClass.ValleyRafter && InputOnly;
		}

		[Browsable(false)]
		public bool BrowsableForValleysAndRafters
		{
			// Also true whenever the grid is not in properties view, which hides the BC and TC
			// extension and end cut entries in the input grid.
			get => IsValley || IsValleyRafter || this.ViewedAsProperties == false;
		}

		[Browsable(false)]
		public bool BrowsableForValleys
		{
			get => IsValley || this.ViewedAsProperties == false;
		}

		[Browsable(false)]
		public bool IsValley
		{
			get { return isValley;}	
			set { isValley = value;}	
		}


		[Browsable(false)]
		public bool BrowsableForPiggybacks
		{
			get => IsPiggyback || this.ViewedAsProperties == false;
		}

		[Browsable(false)]
		public bool IsPiggyback
		{
			get { return isPiggyback;}	
			set { isPiggyback = value;}	
		}


		/// <summary>
		/// The Edit path in properties view; several Edit-only displays build on it.
		/// </summary>
		[Browsable(false)]
		public bool EditOnlyNonSchemable
		{
			get => EditOnly && this.ViewedAsProperties;
		}

		/// <summary>
		/// Indicates whether or not to browse the webbing pattern string.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableWebPatternForm
		{
			// The form and string views of the web pattern are split on
			// IsWebPatternImageListValid: the form needs at least one non-null image, and the
			// string is used otherwise. Both need a non-empty pattern list and exclude PosiStrut
			// roofs, rafters and parapet attachments. Only the form also requires the Edit path.
			get =>
				EditOnlyNonSchemable &&
				!IsPosiStrutRoof &&
				!IsRafter &&
                 !IsParapetAttachment &&
				 IsWebPatternValid &&
				 IsWebPatternImageListValid;
		}

		/// <summary>
		/// Indicates whether or not to browse the webbing pattern string.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableWebPatternString
		{
			// Counterpart of BrowsableWebPatternForm, shown when no usable image exists.
			get =>
				this.ViewedAsProperties &&
                !IsPosiStrutRoof &&
                !IsRafter &&
                  !IsParapetAttachment &&
						!IsWebPatternImageListValid &&
				        IsWebPatternValid;
		}

		[Browsable(false)]
		private bool IsWebPatternValid
		{
			get => Properties.WebPatternList != null && Properties.WebPatternList.Count > 0;
		}

		[Browsable(false)]
		private bool IsWebPatternImageListValid
		{
			get
			{
				// A list that holds only null images counts as invalid, so the string view is
				// shown instead.
				if(Properties.WebPatternImageList != null && Properties.WebPatternImageList.Count>0 )
				{
					return Properties.WebPatternImageList.Any(image => image != null);
				}
				return false;
			}
		}

		/// <summary>
		/// Indicates whether or not the path from Edit was chosen.
		/// </summary>
		[Browsable(false)]
		public bool EditOnly
		{
			// EditOnly and InputOnly are complements of the same field, so exactly one of them is
			// true.
			get => !inputOnly;
		}

		/// <summary>
		/// Indicates whether or not the path from Input was chosen.
		/// </summary>
		[Browsable(false)]
		public bool InputOnly
		{
			get => inputOnly;
		    set { inputOnly = value; }
		}

		/// <summary>
		/// Indicates whether or not to display run data.
		/// </summary>
		[Browsable(false)]
		public bool BrowsableRun
		{
			// Hidden for valley ridge beams, which ReadOnlyRun also makes read-only.
			get { return (inputOnly || !this.ViewedAsProperties) && !IsParapetAttachment && !IsValleyRidgeBeam; }
		}

		/// <summary>
		/// Indicates whether or not to display the Lormenix features.
		/// </summary>
		[Browsable(false)]
		public bool LormenixLicenseActive
		{
			// Either the WindSpeed or the Engineering license option enables it.
			get =>
				SecurityChecker.IsOptionSelected(LicenseCategory.WindSpeed) ||
				SecurityChecker.IsOptionSelected(LicenseCategory.Engineering);
		}

		/// <summary>
		/// Indicates whether or not to display the Lormenix features.
		/// </summary>
		[Browsable(false)]
		public bool LormenixSpecialWindParametersActive
		{
			// Also needs the Edit path in properties view and a job that supports special wind
			// parameters, as stored through JobSupportsSpecialWindParameters.
			get =>
				LormenixLicenseActive &&
				EditOnlyNonSchemable &&
				JobSupportsSpecialWindParameters &&
				!IsParapetAttachment;
		}

		[Browsable(false)]
		public bool JobSupportsSpecialWindParameters
		{
			get { return _jobSupportsSpecialWindParameters; }	
			set { _jobSupportsSpecialWindParameters = value; }	
		}


		[Browsable(false)]
		public bool IsBuildingCodeNBCC
		{
			// True when the building code object implements IBuildingCodeNBCC; a null code gives
			// false.
			get => BuildingCode is IBuildingCodeNBCC;
		}

		[Browsable(false)]
		public bool FlatTruss
		{
			// The stored flag only takes effect in properties view; the input grid always reads
			// false.
			get { return bFlatTruss && this.ViewedAsProperties; }
			set { bFlatTruss = value; }
		}

		[Browsable(false)]
		public bool ShowBottomHeightProperty
        {
			get 
			{
				// Bottom height is offered for flat trusses that do not use the entity height.
				return FlatTruss && !properties.UseEntityHeight;
			}
		}

		[Browsable(false)]
		public bool California
		{
			// The opposite pattern: the input grid always reads true, and only properties view
			// uses the stored flag.
			get { return (this.ViewedAsProperties == false) || bCalifornia; }
			set { bCalifornia = value; }
		}

		[Browsable(false)]
		public bool TailBearingTruss
		{
			get { return bTailBearingTruss && this.ViewedAsProperties; }
			set { bTailBearingTruss = value; }
		}

		[Browsable(false)]
		public bool DisplayHeightFlatCeiling
		{
			get
            {
				// Needs tail bearing at both ends; TailBearingTruss already requires properties
				// view.
				return TailBearingTruss &&
				properties.TailBearingEnd == TrussProperties.TailEnd.Both;
			}
				
		}

		[Browsable(false)]
		public bool BrowsableBCExt
		{
			get
			{
				// Starts visible, and each branch can only hide it. For example, an unstacked
				// rafter is hidden at the first test. A stacked rafter in properties view on the
				// Edit path that is neither a valley nor a valley rafter stays visible.
				var browsableBCExt = true;

				if (IsRafter && !Properties.IsStacked)
				{
					browsableBCExt = false;
				}
				else if (BrowsableForValleysAndRafters)
				{
					browsableBCExt = false;
				}
				else if (EditOnly == false)
				{
					browsableBCExt = false;
				}

				return browsableBCExt;
			}
		}

		[Browsable(false)]
		public bool BrowsableRafterType
		{
			get => (IsRafter || IsValleyRafter) && !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA);
		}

		[Browsable(false)]
		public bool ReadOnlyRafterType
		{
			// A valley rafter outside CGA is always read-only, even when the grid is editable.
			get => ReadOnlyGrid || (IsValleyRafter && !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA));
		}

		[Browsable(false)]
		public bool ReadOnlyRun
		{
			get { return ReadOnlyGrid || IsValleyRidgeBeam; }
		}

		[Browsable(false)]
		public bool IsValleyRidgeBeam
		{
			// Compares the stored valley rafter command input type rather than a ShapeClass.
			get { return IsValleyRafter && (this.valleyRafterCommandInputType == ValleyRafterCommandInputTypes.ValleyRidgeRafter); }
		}

		[Browsable(false)]
		public bool IsHolesBrowsable
		{
			get { return IsRafter && !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA); }
		}

		private bool IsGroundedBrowsable
		{
			// Needs AllowRafterToBeGrounded, a structural rafter and the structural display gate.
			get => AllowRafterToBeGrounded && IsRafter && properties.IsStructural && ShouldDisplayStrutural;
		}

		[Browsable(false)]
		public bool IsDropTopPropsBrowsable
		{
			// Drop-top entries appear outside CGA, on the Edit path, and only when
			// RespectOutlookerSet is off. The material, distance and heel entries below narrow
			// this further.
			get { return (IsRespectOutlookerSetBrowsable) && (properties.RespectOutlookerSet == false) && (!InputOnly) ? true : false; }
		}
		
		[Browsable(false)]
		public bool IsRespectOutlookerSetBrowsable
		{
			get { return !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CGA); }
		}

		[Browsable(false)]
		public bool IsDropTopOutlookerMaterialBrowsable
		{
			// Additionally requires drop top on both sides.
			get { return IsDropTopPropsBrowsable && properties.DropTopState == DropTopOptions.BothSides ? true : false; }
		}

		[Browsable(false)]
		public bool IsDropTopDistanceBrowsable
		{
			// Distance is offered only when the outlooker depth is a custom node.
			get { return IsDropTopOutlookerMaterialBrowsable && properties.OutlookerMaterialDepth.IsCustomNode; }
		}

		[Browsable(false)]
		public bool IsHeelOffsetAndOrientationBrowsable
		{
			get
            {
				// Either side being RakedTop or SpringerBoth is enough.
				return IsDropTopOutlookerMaterialBrowsable
					&& (properties.LeftStackedTopChord == TrussStackedChord.RakedTop ||
						properties.LeftStackedTopChord == TrussStackedChord.SpringerBoth ||
						properties.RightStackedTopChord == TrussStackedChord.RakedTop ||
						properties.RightStackedTopChord == TrussStackedChord.SpringerBoth);
            }
		}


		[Browsable(false)]
		public bool IsNorthAmerica
		{
			get 
			{ 
				// Tests the Master configuration.
				return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Master); 
			}
		}

		[Browsable(false)]
		public bool IsUseAutoStubLogicBrowsable
		{
			get { return (ViewedAsProperties && IsNorthAmerica && !InputOnly) ? true : false; }
		}

		[Browsable(false)]
		public bool IsUseAutoStubLogicReadOnly
		{
			// Read-only when auto stubs are not possible or the grid is read-only.
			get { return (!properties.IsAutoStubPossible || ReadOnlyGrid)?true:false; }
		}

		[Browsable(false)]
		public bool BrowsableTCExt
		{
			get 
			{
				// Hidden for ceiling joists, in the input grid (through
				// BrowsableForValleysAndRafters), for valleys and valley rafters, for parapet
				// attachments and on the Input path. Ceiling joists are tested here where
				// BrowsableBCExt tests unstacked rafters.
				var browsableTCExt = true;

				if (IsCeilingJoist)
				{ 
					browsableTCExt = false;
				}
				else if (BrowsableForValleysAndRafters)
				{ 
					browsableTCExt = false;
				}
				else if( IsParapetAttachment)
				{
					browsableTCExt = false;
				}
				else if (EditOnly == false)
				{ 
					browsableTCExt = false;
				}

				return browsableTCExt;
			}
		}

		[Browsable(false)]
		public bool BrowsableEndCondition
		{
			get
			{ 
				// Rafter and PosiRoof are checked through ShapeStatus, whereas IsPosiStrutRoof
				// elsewhere reads a separate property.
				return !IsCeilingJoist && 
					!IsHangingBeam &&
					!IsValleyRafter &&
					properties.ShapeStatus != ShapeClass.Rafter &&
					properties.ShapeStatus != ShapeClass.PosiRoof &&
					!IsParapetAttachment;
			}
		}

		[Browsable(false)]
		public bool BrowsableUserSpecifiedSetback
		{
			get
			{
				return !IsCeilingJoist && 
					!IsHangingBeam && 
					!IsPosiStrutRoof && 
					!IsParapetAttachment &&
					!InputOnly;
			}
		}

		[Browsable(false)]
		public bool BrowsableOffset
		{
			// DisplayRun.CurrentData is cast to TrussRun, and an offset is shown only for a single
			// run. BrowsableRun must also hold, and it already excludes parapet attachments.
			get { return BrowsableRun && !IsParapetAttachment && (TrussInputProperties.TrussRun)DisplayRun.CurrentData == TrussInputProperties.TrussRun.Single; }
		}

		[Browsable(false)]
		public bool BrowsableEndCuts
		{
			get
			{
				return EditOnly && !BrowsableForValleysAndRafters && !IsParapetAttachment;
			}
		}

		[Browsable(false)]
		public float NextOffset
		{
			// A signed step: the OffsetDir enum value minus one, times Spacing. Values 0, 1 and 2
			// give -Spacing, 0 and +Spacing, so with Spacing 24 a value of 2 yields 24.
			get { return ( ( (int)properties.OffsetDir ) - 1 ) * properties.Spacing; }
		}

		[Browsable(false)]
		public float FirstOffset
		{
			// The same sign rule applied to FirstMemberSpacing.
			get { return ( ( (int)properties.OffsetDir ) - 1 ) * properties.FirstMemberSpacing; }
		}

		[Browsable(false)]
		public bool BrowsableInfillProperties
		{
			get
			{
				// Infill properties appear only in the input grid under the Master configuration.
				return !this.ViewedAsProperties &&
					!IsParapetAttachment &&
					ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Master);
			}
		}

		[Browsable(false)]
		public bool BrowsableForPiggyOrValley
		{
			get
			{
				return this.ViewedAsProperties &&
					(IsValley || IsPiggyback);
			}
		}

		[Browsable(false)]
		public bool ShowSheathingOptions
		{
			get
			{
				// Sheathing options need a piggyback or valley in properties view with a sheath
				// area other than None.
				return BrowsableForPiggyOrValley && properties.TrussInfillProperties.SheathArea != SheathArea.None;
			}
		}

		[Browsable(false)]
		public Strings.ID InfillCategoryName
		{
			get
			{
				// Outside properties view, or for trusses that are neither valley nor piggyback,
				// the generic infill heading is used. A truss flagged as both gets the valley
				// heading.
				if (!BrowsableForPiggyOrValley)
				{
					return Strings.ID.IDINFILL_PROPERTIES;
				}

				return IsValley ? Strings.ID.VALLEY : Strings.ID.PIGGYBACK;
			}
		}

		[Browsable(false)]
		public Strings.ID InfillCategoryNamePiggy
		{
			get
			{
				// In properties view the heading names the apply action; otherwise it is the plain
				// type name.
				if (this.ViewedAsProperties)
				{
					return Strings.ID.APPLY_PIGGYBACK;
				}

				return Strings.ID.PIGGYBACK;
			}
		}

		[Browsable(false)]
		public Strings.ID InfillCategoryNameValley
		{
			get
			{
				if (this.ViewedAsProperties)
				{
					return Strings.ID.APPLY_VALLEY;
				}

				return Strings.ID.VALLEY;
			}
		}

		[Browsable(false)]
		public Strings.ID InfillCategoryNameHipOverframe
		{
			get
			{
				if (this.ViewedAsProperties)
				{
					return Strings.ID.APPLY_VALLEY;
				}

				return Strings.ID.HIP;
			}
		}

		[Browsable(false)]
		public float LTCExt
		{
			get { return fLTCExt; }
			set { fLTCExt = value; }
		}

		[Browsable(false)]
		public float LBCExt
		{
			get { return fLBCExt; }
			set { fLBCExt = value; }
		}

		[Browsable(false)]
		public float RTCExt
		{
			get { return fRTCExt; }
			set { fRTCExt = value; }
		}

		[Browsable(false)]
		public float RBCExt
		{
			get { return fRBCExt; }
			set { fRBCExt = value; }
		}

		[Browsable(false)]
		public bool QuickTruss
		{
			// The stored flag only applies on the Input path.
			get => bQuickTruss && inputOnly;
		    set { bQuickTruss = value; }
		}

		[Browsable(false)]
		public bool ReadOnlyPiggyBackPlane
		{
			get { return properties.IsSingleChordTruss || ReadOnlyGrid; }
		}

		private bool HalfProfileClassBrowsable
		{
			// Needs properties view and HalfProfileClassApplicable.
			get { return ViewedAsProperties && HalfProfileClassApplicable; }
		}

		[Browsable(false)]
		public bool IsEngineeringViewable
		{
			get { return ViewedAsProperties && EditOnly && !IsParapetAttachment; }
		}

		private bool IsDesignByOthersBrowsable
		{
			// Design by others needs eligibility as stored through IsEligibleForDesignByOthers,
			// properties view, the structural display gate and a structural truss.
			get => 
				IsEligibleForDesignByOthers &&
				ViewedAsProperties &&
				ShouldDisplayStrutural &&
				Properties.IsStructural;
		}

		[Browsable(false)]
		public bool IsEligibleForDesignByOthers
		{
			get => _isEligibleForDesignByOthers;
		    set { _isEligibleForDesignByOthers = value; }
		}

		#endregion

		#region Commmon overrides

		/// <summary>
		/// Contrary to the name, this is used to handle special extra disable of properties that are "diff".
		/// </summary>
		/// <param name="mergeSibling"></param>
		public override void AppearingMerged(DisplayPropertiesBase[] mergeSibling)
		{
			// Starts enabled; any sibling whose web pattern list differs makes the pattern
			// read-only.
			bool disableIfDifferent = false;
			// The foreach casts each entry to DisplayTrussProperties, and null entries are
			// skipped.
			foreach (DisplayTrussProperties siblingProperty in mergeSibling)
			{
				if (siblingProperty != null)
				{
					// Lists match only when the intersection count equals both list counts. {A, B}
					// against {B, A} gives 2, 2 and 2, a match. {A, B} against {A} gives 1, which
					// is not 2, so it differs. Intersect returns distinct items, so a list with a
					// repeated entry never matches.
					var count = siblingProperty.Properties.WebPatternList.Intersect(Properties.WebPatternList).Count();
					if ((count != siblingProperty.Properties.WebPatternList.Count) || (count != Properties.WebPatternList.Count))
					{
						disableIfDifferent = true;
						// One difference is enough, so the scan stops.
						break;
					}
				}
			}

			// Written on every call, so a merge with matching siblings also clears an earlier
			// override.
			ReadOnlyWebbingPattern = disableIfDifferent;
		}

		/// <summary>
		/// Returns the name of the object being displayed.
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get { return Strings.Text(Strings.ID.ENTITY_PROPERTIES); }
		}

		/// <summary>
		/// Returns the generic name for all objects being displayed (Such as "Walls", "Members", etc).
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
                // Input grid versus properties view decides the heading.
                if (ViewedAsProperties == false)
                {
                    return Strings.Text(Strings.ID.INPUT_PROPERTIES);
                }
                else
                {
                    return Strings.Text(Strings.ID.PROPERTIES_SINGULAR);
                }
			}
		}

		/// <summary>
		/// Returns an image to display.
		/// </summary>
		/// <returns></returns>
		public override Image GetDisplayImage()
		{
			return ps.GetCommonImage("toolsNavigator.trussToolbar.ico");
		}

		/// <summary>
		/// returns the wrapped object
		/// </summary>
		/// <returns>the wrapped class</returns>
		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			// Returns the wrapped truss properties that most getters here read.
			return this.properties;
		}

		public override SettingCategory SettingDefaultCategory
		{
			get
			{
				return DefaultSettingCategories.Roof_Truss;
			}
		}

		/// <summary>
		/// Returns the read-only descriptors for the properties defined in the display class.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			// Composite descriptors are built lazily on first request and again after ReadOnlyGrid
			// clears them. Both overloads apply the same check before delegating to the base.
			if (CompositeProperties.Count == 0)
			{
				SetCompositeProperties();
			}

			return base.GetProperties();
		}

		public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			if (CompositeProperties.Count == 0)
			{
				SetCompositeProperties();
			}

			return base.GetProperties(attributes);
		}

		protected override void OnFacilitySet()
		{
			base.OnFacilitySet();
			// After the base call, the facility accessor is pushed recursively into the gable-end
			// bracing display properties when they exist.
			if (this.GableEndBracingDisplayProperties != null)
				this.GableEndBracingDisplayProperties.RecursivelySetFacilityAccessor(FacilityAccessor);
		}
		#endregion

		#region Settings Store Identification
		[Browsable(false)]
		public Guid SettingsID
		{
			get
			{
				// A new Guid is built on each read, but from the same constant, so the settings
				// identity never changes.
				return new Guid("F13C9EEC-6F3D-4415-BE1B-6E45F211F1DB");
			}
		}
		#endregion

		#region IHipInfillOverframe Implementation
		/// <summary>
		/// Each member forwards a truss property unchanged, except SheathPlys, which is cast to
		/// int, and SheathMaterial, which is looked up from the selected inventory material through
		/// Materials.GetMaterial.
		/// </summary>
		float IHipInfillOverframe.OverframeSetdown => this.properties.SetDown;

		bool IHipInfillOverframe.IsSetdownVertical => this.properties.SetDownIsVertical;

		LormeNix.ModeledTruss.OverframeType IHipInfillOverframe.HipOverframeType => this.properties.HipInfillOverframeType;

		bool IHipInfillOverframe.IsRetainEar => this.Properties.ChordEndType == SetdownInfo.ChordExtension.RetainEars;

		SpacingMethod IHipInfillOverframe.SpacingMethod => this.Properties.TrussInfillProperties.SpacingMethod;

		float IHipInfillOverframe.VerticalStudSpacing => this.Properties.TrussInfillProperties.VerticalStudSpacing;

		float IHipInfillOverframe.MinStudLength => this.Properties.TrussInfillProperties.MinimumStudLength;

		SheathArea IHipInfillOverframe.SheathArea => this.Properties.TrussInfillProperties.SheathArea;

		int IHipInfillOverframe.SheathPlys => (int)this.Properties.TrussInfillProperties.SheathPlys;

		LormeNix.MaterialManagement.BusinessInterfaces.IMaterial IHipInfillOverframe.SheathMaterial => Daldaren.SuiteHelpers.Materials.GetMaterial(this.Properties.TrussInfillProperties.SheathingMaterial.SelectedInventoryMaterial);
		#endregion

		#region IDisplayRakingTopChordData Implementation
		LormeNix.ModeledTruss.RakingTopChordData.DropTopOptions IRakingTopChordData.DropTopState => Properties.DropTopState;

		/// <summary>
		/// Distances are converted with UnitsFactory.DefaultInstance.DistanceToSuite before they
		/// are handed out.
		/// </summary>
		float IRakingTopChordData.DropTopDistance => UnitsFactory.DefaultInstance.DistanceToSuite(Properties.DropTopDistance);

		RakingTopChordTypes IRakingTopChordData.LeftRakingTopChordType => GetRakingTopChordType(Properties.LeftStackedTopChord);

		LormeNix.ModeledTruss.RakingTopChordData.RakingTopChordNotchingApplicationTypes IRakingTopChordData.LeftRakingTopChordNotchingApplicationType => GetRakingTopChordApplicationType(Properties.LeftStackedTopChordNotchingApplication);

		float IRakingTopChordData.LeftRakingTopChordNotchingTolerance => UnitsFactory.DefaultInstance.DistanceToSuite(Properties.LeftStackedTopChordNotchingTolerance);

		/// <summary>
		/// An empty outrigger list is reported as null rather than as an empty list; the right side
		/// does the same.
		/// </summary>
		List<IOutriggerLocation> IRakingTopChordData.LeftRakingTopChordOutriggersLocations => leftRakingTopChordOutriggersLocations != null && leftRakingTopChordOutriggersLocations.Count > 0 ? leftRakingTopChordOutriggersLocations : null;

		RakingTopChordTypes IRakingTopChordData.RightRakingTopChordType => GetRakingTopChordType(Properties.RightStackedTopChord);

		RakingTopChordNotchingApplicationTypes IRakingTopChordData.RightRakingTopChordNotchingApplicationType => GetRakingTopChordApplicationType(Properties.RightStackedTopChordNotchingApplication);

		float IRakingTopChordData.RightRakingTopChordNotchingTolerance => UnitsFactory.DefaultInstance.DistanceToSuite(Properties.RightStackedTopChordNotchingTolerance);

		List<IOutriggerLocation> IRakingTopChordData.RightRakingTopChordOutriggersLocations => rightRakingTopChordOutriggersLocations != null && rightRakingTopChordOutriggersLocations.Count > 0 ? rightRakingTopChordOutriggersLocations : null;

		private RakingTopChordTypes GetRakingTopChordType(TrussStackedChord stackedChordType)
		{
			// Auto and any unlisted value map to Auto, and SpringerBoth maps to Springer; RakedTop
			// and None map to the values of the same name.
			switch (stackedChordType)
			{
				case TrussStackedChord.Auto:
				default:
					return RakingTopChordTypes.Auto;
				case TrussStackedChord.RakedTop:
					return RakingTopChordTypes.RakedTop;
				case TrussStackedChord.SpringerBoth:
					return RakingTopChordTypes.Springer;
				case TrussStackedChord.None:
					return RakingTopChordTypes.None;
			}
		}
		#endregion
	}
}
