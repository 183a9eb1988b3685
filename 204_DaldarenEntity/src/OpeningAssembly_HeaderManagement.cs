/*
 * Applies imported legacy member data to this wood-wall opening and answers questions about its
 * header. ImportWallMember sorts each imported member by type and by start or end side, and writes
 * the result into the shared `properties` through PopulateMaterial. GetHeaderContactLocations
 * finds the header's horizontal span and vertical limits. It widens the opening by trimmer and
 * king stud plies and then searches the wall's available regions, unless the user has edited the
 * header polygon. The `shareHeader` and `openingContainingSharedHeader` fields decide whether this
 * opening owns a header. RequiresHeader, label visibility, the display properties and the fit
 * check all depend on them. The remaining members copy, clone and prune the assembly, and classify
 * header extension modes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Lormenix.Design;

using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.DesignInterface;
using Daldaren.Commonwall;
using Daldaren.Common.Entity;
using Daldaren.EntityManager;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Materials.DesignModel.Interfaces;
using Daldaren.Materials.ModelAccess;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Assemblies;
using Daldaren.ServiceInterfaces.Engineering;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.ServiceInterfaces.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Packaging;
using Daldaren.Woodwall.Utilities;

using IBuildingCode = LormeNix.Engineering.BuildingCode.IBuildingCode;
using Daldaren.Entity.Factory;
using Daldaren.Shared.TrenchingOpenings;
using Daldaren.Common.Settings;
using LormeNix.Settings;
using DisplayPropertiesBase = LormeNix.DisplayProperties.DisplayPropertiesBase;

namespace Daldaren.Entity
{
	#region OpeningAssembly

	public partial class OpeningAssembly : WoodWallComponentEntity, IOpeningAssembly
	{
		#region IImportWallSupport Members

		/// <summary>
		/// Import openings and their contents.
		/// </summary>
		public override IWallMember ImportWallMember(Daldaren.ServiceInterfaces.Importing.Wall.WallMemberImportArgs importArgs)
		{
			// The imported entity type selects which opening member the data describes; any other
			// type matches no case and leaves the properties unchanged.
			ImportProductionArgsBase.EntityType ownerType = importArgs.Type;
			// Chooses start or end side: a member away from the front (DistFromFront above
			// tolerance) is startmost on a wall starting at its right end; a member at the front
			// is startmost on a wall that does not. For example, DistFromFront 0 on a wall not
			// starting at the right end gives true through the second clause. A distance exactly
			// equal to the tolerance fails both comparisons and is treated as endmost.
			bool startmost = importArgs.DistFromFront > Shared.Units.ToleranceDistance &&
				(parentWall as Daldaren.ServiceInterfaces.IElevationViewCommonWall).StartsAtRightEnd;
			startmost = startmost || importArgs.DistFromFront < Shared.Units.ToleranceDistance &&
				!(parentWall as Daldaren.ServiceInterfaces.IElevationViewCommonWall).StartsAtRightEnd;

			switch (ownerType)
			{
				// Header import: the material is repopulated first, and the ply count is then
				// applied on top of the repopulated material.
				case ImportProductionArgsBase.EntityType.rough_opening_header:
					properties.HeaderMaterial = PopulateMaterial(properties.HeaderMaterial, importArgs) as DesignMaterialSelection;
					// Do not use the default ply
					if (!importArgs.MatInfo.UseDefaultPly)
					{
						// Zero imported plies turn the header off instead of building a zero-ply
						// selection; the repopulated HeaderMaterial is still kept.
						if (importArgs.MatInfo.Plies == 0)
						{
							properties.IncludeHeader = false;
						}
						else
						{
							// Rebuilds the selection with the current material's application
							// category and the imported ply count.
							properties.HeaderMaterial = DesignMaterialSelection.NewInstance(properties.HeaderMaterial.ApplicationCategory,
								properties.HeaderMaterial,
								importArgs.MatInfo.Plies);
						}
					}


					// The header style is set to the library's default framed header style
					// whatever the imported data says; the library is read through the containing
					// job's settings accessor.
					System.Guid headerStyleId = Shared.DisplayProperties.HeaderStyleLibraryAccessor.DefaultHeaderStyleIdentifier(Shared.DisplayProperties.DefaultHeaderStyle.FramedHeader);
					
					Shared.DisplayProperties.HeaderStyleCollectionProperties hstProperties =
						Shared.DisplayProperties.HeaderStyleLibraryAccessor.GetHeaderStyles(LibraryManager.CreateLibrarySettingsAccessor(ContainingJob));
					
					properties.HeaderStyleProps =
						Shared.DisplayProperties.HeaderStyleLibraryAccessor.GetHeaderStyle(headerStyleId, hstProperties);

					break;

				// Only the chosen side of the start/end material and ply pair is replaced, and
				// PopulateMaterial starts from that side's existing material.
				case ImportProductionArgsBase.EntityType.rough_opening_kingstud:
					{
						if (startmost)
						{
							properties.KingStudMat = Shared.DisplayProperties.StartEndMaterial.New_StartMaterial(properties.KingStudMat, 
								PopulateMaterial(properties.KingStudMat.Startmost, importArgs) as NonDesignMaterialSelection);
							if (!importArgs.MatInfo.UseDefaultPly)
							{
								properties.KingStudPly = 
									Shared.DisplayProperties.StartEndPly.New_StartPly(properties.KingStudPly, importArgs.MatInfo.Plies);
							}
						}
						else
						{
							properties.KingStudMat = Shared.DisplayProperties.StartEndMaterial.New_EndMaterial(properties.KingStudMat, 
								PopulateMaterial(properties.KingStudMat.Endmost, importArgs) as NonDesignMaterialSelection);
							if (!importArgs.MatInfo.UseDefaultPly)
							{
								properties.KingStudPly =
									Shared.DisplayProperties.StartEndPly.New_EndPly(properties.KingStudPly, importArgs.MatInfo.Plies);
							}
						}
					}
					break;

				// Trimmers follow the same one-side-only pattern as king studs.
				case ImportProductionArgsBase.EntityType.rough_opening_trimmer:
					{
						if (startmost)
						{
							properties.TrimmerMat = Shared.DisplayProperties.StartEndMaterial.New_StartMaterial(properties.TrimmerMat, 
								PopulateMaterial(properties.TrimmerMat.Startmost, importArgs) as NonDesignMaterialSelection);
							if (!importArgs.MatInfo.UseDefaultPly)
							{
								properties.TrimmerPly = 
									Shared.DisplayProperties.StartEndPly.New_StartPly(properties.TrimmerPly, importArgs.MatInfo.Plies);
							}
						}
						else
						{
							properties.TrimmerMat = Shared.DisplayProperties.StartEndMaterial.New_EndMaterial(properties.TrimmerMat, 
								PopulateMaterial(properties.TrimmerMat.Endmost, importArgs) as NonDesignMaterialSelection);
							if (!importArgs.MatInfo.UseDefaultPly)
							{
								properties.TrimmerPly =
									Shared.DisplayProperties.StartEndPly.New_EndPly(properties.TrimmerPly, importArgs.MatInfo.Plies);
							}
						}
					}
					break;
			}
			// Import only updates this opening's properties, so null is returned on every path.
			return null;
		}

		/// <summary>
		/// Returns null for a null input, and the original selection when the import asks for the
		/// default material. Otherwise it tries to repopulate from the legacy list name, material
		/// name, ID, width and depth. If that call reports failure, the original is kept. In both
		/// outcomes the flat or rotated orientation is then applied through Copy_SetFlat, and that
		/// result is returned.
		/// </summary>
		private MaterialSelectionBase PopulateMaterial(MaterialSelectionBase originalMaterial, WallMemberImportArgs importArgs)
		{
			if (originalMaterial != null)
			{
  				MaterialSelectionBase newMaterial = originalMaterial;
				if (!importArgs.MatInfo.UseDefaultMaterial)
				{
					MaterialSelectionBase updatedMaterial = null;
					if (originalMaterial.Copy_RepopulateFromLegacyData(importArgs.MatInfo.ConsiderListName,
														importArgs.MatInfo.MaterialName,
														importArgs.MatInfo.MaterialID,
														importArgs.MatInfo.Width,
														importArgs.MatInfo.Depth,
														out updatedMaterial))
					{
						newMaterial = updatedMaterial;
					}

					newMaterial = newMaterial.Copy_SetFlat(importArgs.MatInfo.RotatedMaterial);
				}
				return newMaterial;
			}
			return null;
		}

		#endregion

		#region IWallComponent Members

		/// <summary>
		/// True when the opening's left extent lies at or before the wall's startmost X plus
		/// TolStartOrEndComponent. For example, with StartMostX 0 any minX up to the tolerance
		/// counts. An opening spanning the whole wall can be both a start and an end component.
		/// </summary>
		public bool StartComponent
		{
			get
			{
				float minX, maxX;
				Extents(out minX, out maxX);

				return minX <= parentWall.WallRegions.StartMostX + DefaultConstants.Walls.TolStartOrEndComponent;
			}
		}

		/// <summary>
		/// Mirror of StartComponent: compares the right extent with the wall's endmost X minus the
		/// same tolerance.
		/// </summary>
		public bool EndComponent
		{
			get
			{
				float minX, maxX;
				Extents(out minX, out maxX);

				return maxX >= parentWall.WallRegions.EndMostX - DefaultConstants.Walls.TolStartOrEndComponent;
			}
		}

		#endregion

		#region IEntity Members

		/// <summary>
		/// Copies through the copy constructor; an unlocked bottom plate view label is cleared on
		/// the copy, while a locked one stays as the constructor set it.
		/// </summary>
		public override IEntity CreateCopy()
		{
			OpeningAssembly copiedEntity = new OpeningAssembly(this);
			if (bottomPlateViewLabel != null && !bottomPlateViewLabel.LockedFlag)
			{
				copiedEntity.BottomPlateViewLabel = null;
			}
			return copiedEntity;
		}

		#endregion

		#region IDistributable Members

		#region IOpeningAssembly methods

		#region Header management

        /// <summary>
        /// Calculate the locations for left and right header contact based on the location and width of the header.
        /// </summary>
        /// <param name="headerLeft">left coordinate of the header contact</param>
		/// <param name="headerRight">right coordinate of the header contact</param>
		/// <param name="headerBottom">bottom coordinate of the header</param>
		/// <param name="headerTop">top coordinate of the header</param>
		/// <returns>true if it was calculated\false of it did not</returns>
		public bool GetHeaderContactLocations(out float headerLeft, out float headerRight, out float headerBottom, out float headerTop)
        {
			// All outputs start at zero, so every false return leaves them at 0.
			headerBottom = 0.0f;
			headerTop   = 0.0f;
            headerLeft  =  0.0f;
			headerRight  = 0.0f;
            // No contacts are reported when the header is excluded or another opening holds the
            // shared header; only the holder reports them.
            if (!this.Properties.IncludeHeader ||
                (this.OpeningContainingSharedHeader != null && this.OpeningContainingSharedHeader != this))
                return false;

            // For a user-modified assembly the bounding box of HeaderPoly is used directly, and no
            // region analysis is done.
            if (this.UserModified)
            {
				if (HeaderPoly != null)
				{

					headerLeft  = HeaderPoly.Select(a => a.X).Min();
					headerRight = HeaderPoly.Select(a => a.X).Max();
					headerBottom = HeaderPoly.Select(a => a.Y).Min();
					headerTop = HeaderPoly.Select(a => a.Y).Max();


					return true;
				}
				return false; // There shouldn't be a case where we have a user modified polygon without one.
			}
			
			float headerStart;
			float headerEnd;
			// The header's start and end come from GetCompleteHeaderExtents and become the left
			// and right contacts below; the steps after this only feed the top and bottom.
			GetCompleteHeaderExtents(out headerStart, out headerEnd);

			float openingStart;
			float openingEnd;
			float bottomOfOpening;
			float topOfHeader;
			Region2DCollection allowable;
			Region2DCollection selectedRing;
			GetOpeningExtents(out openingStart, out openingEnd, out bottomOfOpening, out topOfHeader);

			// A missing trimmer or king stud material is replaced by a new default wall-member
			// selection, so a width can still be measured.
			MaterialSelectionBase tempMat1 = (Properties.TrimmerMat.Startmost != null) ? Properties.TrimmerMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
			MaterialSelectionBase tempMat2 = (Properties.TrimmerMat.Endmost != null) ? Properties.TrimmerMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
			        
			// Widens the opening outward by trimmer plies, then by king stud plies. For example,
			// opening start 100 with 2 trimmer plies 1.5 wide gives 97; one king stud ply 1.5 wide
			// then gives 95.5.
			float tempOpeningStart = openingStart - StartmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(tempMat1.SelectedInstanceMaterial);

			float tempOpeningEnd = openingEnd + EndmostTrimmerPly * CommonWallUtilities.GetMaterialWidth(tempMat2.SelectedInstanceMaterial);
			MaterialSelectionBase tempKingMat1 = (Properties.KingStudMat.Startmost != null) ? Properties.KingStudMat.Startmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);
			MaterialSelectionBase tempKingMat2 = (Properties.KingStudMat.Endmost != null) ? Properties.KingStudMat.Endmost : NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.WallMembers, base.FacilityAccessor.FacilityID);

			tempOpeningStart -= StartmostKingStudPly * CommonWallUtilities.GetMaterialWidth(tempKingMat1.SelectedInstanceMaterial);

			float trimmerOpeningStart = tempOpeningStart;

			float kingStudWidth = CommonWallUtilities.GetMaterialWidth(tempKingMat2.SelectedInstanceMaterial);
			float trimmerOpeningEnd = tempOpeningEnd + EndmostKingStudPly * kingStudWidth;

			// Keeps only the available regions between the widened start and end, which is the
			// span covered by the opening, its trimmers and its king studs.
			Region2DCollection allowableTrimmer = AvailableRegions.GetEverythingTowardsStart(trimmerOpeningEnd).GetEverythingTowardsEnd(trimmerOpeningStart);

			// A shared header, or an extended header whose cripples are not extended, searches the
			// full header span instead of the trimmer span.
			if (ContainSharedHeader || (!Properties.ExtendHeaderCripple && IsHeaderExtended()))	
			{
				//we have to keep the cripples extended because of the header re-extending them.
				allowable = AvailableRegions.GetEverythingTowardsStart(headerEnd).GetEverythingTowardsEnd(headerStart);
			}
			else
			{
				allowable = allowableTrimmer;	
			}
			
			// Picks the allowable regions above the opening bottom that contain the bottom's Y
			// value; these regions fix the header's top and bottom.
			selectedRing = allowable.GetEverythingAbove(bottomOfOpening).GetRegionsWithYValue(bottomOfOpening);
			// Fallback: on a wall with populated regions, every wall region between the raw
			// opening ends above the bottom is used. Otherwise the HeaderPoly bounding box is
			// reported, or false if there is no polygon.
			if (selectedRing.IsEmpty())
			{
				WoodWall wall = parentWall as WoodWall;
				if (wall.HasPopulatedRegions)
				{
					selectedRing = parentWall.WallRegions.GetEverythingBetween(openingStart, openingEnd);
					selectedRing = selectedRing.GetEverythingAbove(bottomOfOpening);
				}
				else
				{
					if (HeaderPoly != null)
					{
						headerLeft = HeaderPoly.Select(a => a.X).Min();
						headerRight = HeaderPoly.Select(a => a.X).Max();
						headerBottom = HeaderPoly.Select(a => a.Y).Min();
						headerTop = HeaderPoly.Select(a => a.Y).Max();


						return true;
					}
					return false;
					
				}
			}
			
            CalculateHeaderTopAndBottom(Properties, selectedRing); //only changes header top and bottom

            // Now get left and right contacts
            headerLeft = Math.Min(headerStart, headerEnd);
			// Min and Max keep left at or below right even if the extents run backward; start 120
			// and end 80 give left 80 and right 120.
			headerRight = Math.Max(headerStart, headerEnd);

            // Set the header properties
			headerTop = this.HeaderTop;
			// HeaderTop and HeaderBottom hold what CalculateHeaderTopAndBottom just computed, so
			// that call must come before these reads.
			headerBottom = this.HeaderBottom;

            return true;
        }

		/// <summary>
		/// Returns if the opening requires a header.
		/// </summary>
		public bool RequiresHeader
		{
			get
			{
				// For a user-modified assembly without a truss header, the answer comes from the
				// first IHeader child: it is true only if that header contains an IWoodWallMember.
				// With no header child the result is false.
				if (UserModified && !(Header is WoodWallTrussHeader))
				{
                    // If we have a header, just use that to determine this
                    foreach (IEntity a in Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Filter(Entities, false, new Type[]{typeof(IHeader)}))
                    {
                        return Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Contains((a as IHeader).Entities, typeof(IWoodWallMember), true);
                    }

					return false;
				}

				if (this.Properties.IncludeHeader)
				{
					// Otherwise a header is needed when it is included and the opening either does
					// not share it or holds the shared one.
					return (!this.ShareHeader || this.ContainSharedHeader);
				}
				return false;
			}
		}

		void IOpeningAssembly.CreateHeader()
		{
			// Adds a header built from the header style only when no IHeader child exists, so
			// repeated calls never add a second one.
			if (!Daldaren.ServiceInterfaces.EntityEnumerableUtilities.Contains(this.Entities, typeof(IHeader), false))
			{
				AddEntity(HeaderBaseFactory.CreateHeader(Properties.HeaderStyleProps));
			}
		}

		public void UpdateHeaderLabelVisibility()
		{
			IHeader header = Header;
			if (header != null && header.Label != null)
			{
				// Uses the same rule as RequiresHeader's non-user-modified branch. Labels are
				// suppressed when it fails, and the header is notified with a LabelMessage change.
				bool useLabels = (properties.IncludeHeader && (!ShareHeader || ContainSharedHeader));
				header.Label.SuppressLabels = !useLabels;
				header.EntityChanged(header.Label, EntityChangeType.LabelMessage);
			}
		}
      
		/// <summary>
		/// The IOpeningAssembly that is the container for the shared header
		/// </summary>
		public IOpeningAssembly OpeningContainingSharedHeader
		{
			get
			{
				return this.openingContainingSharedHeader;
			}
			set
			{
				this.openingContainingSharedHeader = value;
			}
		}

		/// <summary>
		/// Tells if this opening contains the Shared Header
		/// </summary>
		public bool ContainSharedHeader
		{
			get
			{
				// True only for a sharing opening that is itself the recorded holder; the check
				// compares references.
				return this.ShareHeader &&
					this == this.openingContainingSharedHeader;
			}
		}

		/// <summary>
		/// The ShareHeader property.
		/// </summary>
		public bool ShareHeader
		{
			get { return this.shareHeader; }
			set { this.shareHeader = value; }
		}

		#endregion

		#region IOpeningAssembly Members

		/// <summary>
		/// This is the opening's display properties.
		/// </summary>
		public IDisplayOpeningAssemblyProperties DisplayOpeningAssemblyProperties
		{
			get
			{
				// A sharing opening that does not hold the header gets a browsable header section,
				// which is disabled only once a holder is known.
				bool requiresBrowsableHeader = (this.ShareHeader && !this.ContainSharedHeader);
				bool disableHeader = requiresBrowsableHeader && (this.openingContainingSharedHeader != null);
				// The header's design solution is passed on only when its member problem is a
				// solid one; otherwise null is passed.
				IDesignStatusResults topSolution = (this.Header != null) && (this.Header.MemberProblem is IMemberProblemSolid) ? 
					(this.Header.MemberProblem as IMemberProblemSolid).Solution : null;

				 ElevViewTransformer viewTransformer;
				bool trenchingEnabled;
				OpeningLibraryCollection openingLibs;
				IBuildingCode code;
				// Outside a job there is no trenching, no view transformer, an empty opening
				// library collection and no building code.
				if (ContainedInJob)
				{
					trenchingEnabled = parentWall.Properties.OpeningTrenchingProps.EnableTrenching;
					viewTransformer = (parentWall as IWall).GetWallElevViewTransformer();
					WallInputSettings wallRules = ContainingJob.CreatePropertiesType<DisplayWallInputSettings>().Properties;
					openingLibs = wallRules.GetFilteredOpeningLibraries((ILibrarySettingsContainer)this.ContainingJob);
					code = ContainingJob.EngineeringSetup.BuildingCode;
				}
				else
				{
					trenchingEnabled = false;
					viewTransformer = null;
					openingLibs = new OpeningLibraryCollection();
					code = null;
				}

				// The king stud arguments are the negations of the fabricate flags, so a king stud
				// that is not fabricated passes true.
				DisplayOpeningAssemblyProperties type_1_prop = new DisplayOpeningAssemblyProperties(this.Properties,
					topSolution,
					this.roughOpening.Properties,
					(parentWall as ISimpleWall).Thickness,
					disableHeader, requiresBrowsableHeader, !this.fabricateLeftKingStud, !this.fabricateRightKingStud,
					trenchingEnabled,
					viewTransformer,
					openingLibs,
                    code,
                    (parentWall as IWall).MemberProductionScheme);

				DisplayHeaderProperties dhp = type_1_prop.DisplayHeaderProps;
				// Sets up the header section's browsable state from the displayed include-header
				// value, the cap and sill flags and the support material browsability.
				type_1_prop.DisplayHeaderProps.SetupBrowsable(type_1_prop.DisplayIncludeHeader.Value, true,
					(Daldaren.LocalizedStrings.Strings.ID)LormeNix.BusinessEntities.IDFor.HeaderProperties_IncludeHeaderCap,
					Properties.IncludeHeaderCap,
					Properties.IncludeHeaderSill,
					dhp.BrowsableLeftSupportMaterial,
					dhp.BrowsableRightSupportMaterial);

				type_1_prop.CurrentLoadChart = (this.Parent as IWoodWall).Properties.WoodWallOpeningProperties.CurrentLoadChart;

				type_1_prop.ConcealProperties = this.parentWall.Properties.ConcealProperties;

                // The maximum header height is recalculated on every read, not stored.
                type_1_prop.DisplayedRoughProps.CalculatedMaxHeaderHeight = MaxHeaderHeight();

				// With automatic brickwork, every rough-opening part of the composite is flagged
				// to adjust its location for brickwork.
				if ((this.Parent as IWoodWall).Properties.BrickworkProps.AutoBrick)
				{
					foreach (DisplayPropertiesBase current in type_1_prop.CompositeProperties)
					{
						if (current is DisplayRoughOpeningProperties)
							(current as DisplayRoughOpeningProperties).AdjustLocationForBrickwork = true;
					}
				}

				return type_1_prop;
			}

			set
			{
				// Only DisplayOpeningAssemblyProperties values are applied; anything else is
				// ignored.
				if (value is Shared.DisplayProperties.DisplayOpeningAssemblyProperties)
				{
					DisplayOpeningAssemblyProperties type_1_prop = (value as DisplayOpeningAssemblyProperties);

					if (type_1_prop.ContainedProps is Shared.DisplayProperties.OpeningAssemblyProperties)
					{
						this.Properties = type_1_prop.ContainedProps as Shared.DisplayProperties.OpeningAssemblyProperties;				
					}

					if (this.roughOpening != null)
					{
						// The rough opening takes the displayed rough-opening properties only if
						// one exists.
						this.roughOpening.Properties = type_1_prop.DisplayedRoughProps.ContainedProps;
					}

					// After assignment, the composite parts receive a HeaderProperties.NewInstance
					// result and a new RoughOpeningProperties built from the displayed values, in
					// place of the objects just passed to this opening.
					foreach (DisplayPropertiesBase current in type_1_prop.CompositeProperties)
					{
						if (current is Shared.DisplayProperties.DisplayHeaderProperties)
						{
                            (current as Shared.DisplayProperties.DisplayHeaderProperties).ContainedProperties = HeaderProperties.NewInstance(type_1_prop.DisplayHeaderProps.ContainedProperties);
						}
						else if (current is Shared.DisplayProperties.DisplayRoughOpeningProperties)
						{
							(current as Shared.DisplayProperties.DisplayRoughOpeningProperties).ContainedProps = 
								new Shared.DisplayProperties.RoughOpeningProperties(type_1_prop.DisplayedRoughProps.ContainedProps);
						}
					}
				}
			}
		}

		/// <summary>
		/// This is the opening assembly properties.
		/// </summary>
		public IOpeningAssemblyProperties OpeningAssemblyProperties
		{
			get
			{
				return this.Properties;
			}
			set
			{
				// Values of any other properties type are ignored without error.
				if (value is Shared.DisplayProperties.OpeningAssemblyProperties)
				{
					this.Properties = (value as Shared.DisplayProperties.OpeningAssemblyProperties);
				}
			}
		}

		/// <summary>
		/// This is the contained rough opening.
		/// </summary>
		public RoughOpening ContainedRoughOpening
		{
			get
			{
				return this.roughOpening;
			}
			set
			{
				this.roughOpening = value;
			}
		}

		/// <summary>
		/// This determines whether or not there is enough room for the opening assembly in the wall. 
		/// If TrackOpeningSize is true, then this should almost always come back false if the opening size changes. 
		/// If TrackOpeningSize is false - it could still come back false if the user, say, increased the size of the 
		/// Flush Beam to fill the wall completely.
		/// </summary>
		public bool IsFramedWithinWall
		{
			get
			{
				// Returns true at once when the assembly frames no header of its own: it shares
				// without holding, the header is excluded, or the style is not a
				// HeaderStyleProperties.
				if (this.ShareHeader && !this.ContainSharedHeader) return true;
				if (!this.properties.IncludeHeader) return true;
				if (!(this.properties.HeaderStyleProps is Shared.DisplayProperties.HeaderStyleProperties)) return true;
				
				float wallThickness;
				if (Parent is IWoodWall)
				{
					wallThickness = (Parent as IWoodWall).Thickness;
				}
				else
				{
					Units unitConverter = UnitsFactory.DefaultInstance;
					// If the parent is not a wood wall, a fixed thickness given in inches is
					// converted to internal units.
					wallThickness = unitConverter.DistanceToInternal(0.29166666f, Shared.Units.LengthUnits.Inches);	
				}
                Hashtable memberCrossSections = (properties.HeaderStyleProps as Shared.DisplayProperties.HeaderStyleProperties).GetMemberCrossSections(
                    wallThickness,
					properties.HeaderMaterial,
					properties.FillerMaterial,
					parentWall.Materials.HeaderBackerMaterialPicker,
					properties.HeaderCapMaterial,
					properties.HeaderSillMaterial,
					base.FacilityAccessor.FacilityID);
                float headerHeight = 0f;
                ICollection frects = memberCrossSections.Keys;

                if (frects.Count > 0)
                {
                    // Sentinels so the first cross section sets both bounds; with no members, the
                    // header height stays 0.
                    float headerMaxTop = float.MinValue;
                    float headerMaxBottom = float.MaxValue;
                    foreach (HeaderStyleMemberProperties hsmp in frects)
                    {
                        FRect frect = memberCrossSections[hsmp] as FRect;
                        if (frect.Top > headerMaxTop)
                        {
                            headerMaxTop = frect.Top;
                        }

                        if (frect.Bottom < headerMaxBottom)
                        {
                            headerMaxBottom = frect.Bottom;
                        }
                    }

                    // The height is the span from the lowest member bottom to the highest member
                    // top. For example, members spanning 0 to 9.25 and 9.25 to 11.25 give 11.25.
                    headerHeight = headerMaxTop - headerMaxBottom;

                }

                if (properties.IncludeHeaderCap)
                {
                    // Cap and sill each add their material width to the height.
                    headerHeight += CommonWallUtilities.GetMaterialWidth(properties.HeaderCapMaterial.SelectedInstanceMaterial);
                }
                if (properties.IncludeHeaderSill)
                {
                    headerHeight += CommonWallUtilities.GetMaterialWidth(properties.HeaderSillMaterial.SelectedInstanceMaterial);
                }


                // The required top is the rough opening hole's top plus the header offset plus the
                // header height.
                float openingHeightFromBase = this.ContainedRoughOpening.CalcAbsoluteOpeningHolePolygon((IWall)(this.parentWall as CommonWall), false).Top()
                    + this.properties.HeaderOffset + headerHeight;

                // Take a look to see if the header would run into any lateral braces
                float headerL, headerR;
                GetCompleteHeaderExtents(out headerL, out headerR);

                // Check against the lowest top of the wall's regions within the boundaries of 
                // the space where the header would be
                float lowestParticipatingRegion = this.parentWall.WallRegions.GetEverythingBetween(headerL, headerR).FindLowestTopOfRegions();
  
                // The check is strictly greater, so a header reaching exactly the limit still
                // fits. For example, hole top 80 plus height 11.25 gives 91.25, which fails
                // against a limit of 90.
                if (openingHeightFromBase > lowestParticipatingRegion)
				{
					return false;
				}

				return true;
			}
		}

		#region Friendly Interface

		public IHeader Header
		{
			get
			{
				// Returns the first IHeader child found, or null if there is none.
				foreach (IEntity curEntity in Entities)
				{
					if (curEntity is IHeader)
					{
						return curEntity as IHeader;
					}
				}
				return null;
			}
		}

		#endregion

		public void ResetLabelPositions()
		{
			// Resets this assembly's elevation labels first, then the header's labels when a
			// header child exists.
			ResetLabelPositions(ViewType.WoodWallElevation);

			if (EntityEnumerableUtilities.Contains(Entities, typeof(IHeader), false))
			{
				IHeader header = Header;
				if (header != null)
				{
					header.ResetLabelPositions(ViewType.WoodWallElevation);
				}
			}
		}

		/// <summary>
		/// Walks the list backward so RemoveAt does not shift entries still to be visited. With
		/// onlyBad, members whose original parent or its wall is null are removed first. In both
		/// modes, members whose original parent was auto-created and not user-modified are also
		/// removed. Returns whether anything was removed.
		/// </summary>
		private static bool RemoveFosteredEntities(OpeningAssembly opening, bool onlyBad)
		{
			bool deletedAnything = false;

			IList entities = opening.InternalEntities;
			for (int i = entities.Count - 1; i >= 0; i--)
			{
				object entity = entities[i];
				IFosteredWoodWallMember member = entity as IFosteredWoodWallMember;
				if (member != null)
				{
					if (onlyBad)
					{
						if (member.OriginalParentComponent == null || member.OriginalParentComponent.ParentWall == null)
						{
							entities.RemoveAt(i);
							deletedAnything = true;
							continue;
						}
					}

					if (!member.OriginalParentComponent.UserModified && member.OriginalParentWasAutoCreated)
					{
						entities.RemoveAt(i);
						deletedAnything = true;
					}
				}
			}

			return deletedAnything;
		}

		public IOpeningAssembly CreateCloneForDifferentParent(IWall parentWall, float referenceLocationOffsetAdjustment, bool reversed)
		{
			OpeningAssembly newOpening = new OpeningAssembly(this);
			// The rough opening is cloned for the new wall with the offset and reversal, and the
			// labels are copied with the new opening as their owner.
			newOpening.roughOpening = this.ContainedRoughOpening.CreateCloneForDifferentParent(parentWall, referenceLocationOffsetAdjustment, reversed);
			newOpening.Label = this.Label.CreateCopy(newOpening);
            if (ElevationLabel != null)
                newOpening.ElevationLabel = ElevationLabel.CreateCopy(newOpening);

			// Only user-modified openings have their explicit position translated into the new
			// wall.
			if (newOpening.UserModified)
			{
				newOpening.TranslatePositionIntoNewWall(referenceLocationOffsetAdjustment, reversed);
			}

			return newOpening;
		}

		public bool DoesPropertiesChangeRequireRefabrication(IOpeningAssemblyProperties otherProps)
		{
			OpeningAssemblyProperties opAssemblyProps = otherProps as OpeningAssemblyProperties;
			if (opAssemblyProps != null)
			{
				//If your extenden header is going through a king stud that is not your's, when that king stud changes the it wont change the header extended amount so this wont catch the prop changes.
				if (this.Properties.IsHeaderExtensionDifferent(opAssemblyProps))
				{
					bool currentHeaderExtendedBeyondWall = IsHeaderExtendedBeyondWall(this.Properties);
					bool newHeaderExtendedBeyondWall = IsHeaderExtendedBeyondWall(opAssemblyProps);
					return currentHeaderExtendedBeyondWall || newHeaderExtendedBeyondWall;
				}

				// A change of fabrication side always needs refabrication; other differences, or
				// props of another type, do not.
				if (this.Properties.WallHeaderProperties.FabricateHeaderFromPrimarySide != opAssemblyProps.WallHeaderProperties.FabricateHeaderFromPrimarySide)
				{
					return true;
				}
			}
			return false;
		}

		public bool IsHeaderExtendedBeyondWall(OpeningAssemblyProperties props)
		{
			// Only exact-length extensions are tested; with no header, or another mode, the result
			// is false.
			if (Header != null)
			{
				if (IsHeaderExtendedBySpecificDistance())
				{
					float wallBoundaryLeft = this.parentWall.WallRegions.StartMostX;
					float wallBoundaryRight = this.parentWall.WallRegions.EndMostX;
					float unextendedOpeningStart;
					float unextendedOpeningEnd;
					GetOpeningExtentsExceptHeader(out unextendedOpeningStart, out unextendedOpeningEnd);
					// The extended ends are the unextended opening ends moved out by the given
					// extensions. For example, start 10 with a start extension of 12 gives -2,
					// which is beyond a wall start of 0, so the result is true.
					float extendedHeaderLocationLeft = unextendedOpeningStart - props.HeaderStartExtension;
					float extendedHeaderLocationRight = props.HeaderEndExtension + unextendedOpeningEnd;

					// The tolerance comparisons mean an end that only touches the wall boundary
					// does not count as beyond it.
					if (extendedHeaderLocationLeft.IsLessThan(wallBoundaryLeft, Shared.Units.ToleranceDistance) ||
						extendedHeaderLocationRight.IsGreaterThan(wallBoundaryRight, Shared.Units.ToleranceDistance))
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool GetExtendedHeaderExtents(out float headerStart, out float headerEnd)
		{
			// NaN outputs mark the false case; a true return takes the header ends from
			// GetSharedOpeningAndHeaderExtents.
			headerStart = float.NaN;
			headerEnd = float.NaN;

			if (Header != null)
			{
				if (IsHeaderExtendedBySpecificDistance())
				{
					float openingStart;
					float openingEnd;
					
					GetSharedOpeningAndHeaderExtents(out openingStart, out openingEnd, out headerStart, out headerEnd);
					return true;
				}
			}

			return false;
		}

		public bool IsHeaderExtendedBySpecificDistance()
		{
			// True when either end uses an exact-length extension.
			if ((Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExactLength) ||
				(Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExactLength))
			{
				return true;
			}

			return false;
		}

		public bool IsHeaderExtendedToEndOfPanel(out bool leftExtended, out bool rightExtended)
		{
			// Each output flags one end extended to the wall's outer edge; the return is true if
			// either end is.
			leftExtended = (Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.ExtendToWallOuter);
			rightExtended = (Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.ExtendToWallOuter);

			return leftExtended || rightExtended;
		}

		public bool IsHeaderExtendedToNearestStud(out bool leftExtended, out bool rightExtended)
		{
			// Each output flags one end set to extend to the king stud when one stud away; the
			// return is true if either end is.
			leftExtended = (Properties.ExtendHeaderLeftEndMethod == ExtendHeaderEnum.KingStudIfOneStudAway);
			rightExtended = (Properties.ExtendHeaderRightEndMethod == ExtendHeaderEnum.KingStudIfOneStudAway);

			return leftExtended || rightExtended;
		}
		#endregion

		#endregion

		#endregion
	}

	#endregion 
}
