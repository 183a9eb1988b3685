/*
 * Presents one imported entity's settings as read-only properties, grouped for walls, wall
 * openings, planes and floor containers. A single import-args object is set at construction and
 * tested with 'as' casts. The Is... properties report its runtime type and are named by string in
 * each DynamicBrowsable attribute. Each display getter repeats the cast, wraps the matching field
 * in a Distance, Slope, YesNo or EnumPicker, and returns a zero, default or null value when the
 * args are of another type.
 */
using System;

using System.ComponentModel;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Importing.FloorContainer;
using Daldaren.ServiceInterfaces.Importing.Plane;
using Daldaren.ServiceInterfaces.Importing.Wall;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayTrace3DProperties : DisplayPropertiesBase
	{
		#region ClassMembers
		private EntityImportArgs importArgs = null;
		#endregion
		#region Ctors

		/// <summary>
		/// With this constructor importArgs stays null, so every type test is false and each getter
		/// returns its fallback value.
		/// </summary>
		private DisplayTrace3DProperties() { }
		public DisplayTrace3DProperties(EntityImportArgs importArgs)
		{
			this.importArgs = importArgs;
		}
		#endregion
		#region Properties

		#region IsWallType
		[Browsable(false)]
		public bool IsWallType
		{
			// 'as' yields null both for null args and for args of another type, so missing args
			// read as not a wall; types derived from WallImportArgs also count as walls.
			get { return (importArgs as WallImportArgs) != null; }
		}
		#endregion

		#region IsWallOpeningType
		[Browsable(false)]
		public bool IsWallOpeningType
		{
			get { return (importArgs as OpeningImportArgs) != null; }
		}
		#endregion

		#region IsWindowOpening
		[Browsable(false)]
		public bool IsWindowOpening
		{
			// The IsWallOpeningType check guarantees the cast below is non-null. The local shadows
			// the field, so inside this block importArgs is the cast reference.
			get {
				if (IsWallOpeningType)
				{
					OpeningImportArgs importArgs = this.importArgs as OpeningImportArgs;
					return importArgs.IsWindow;
				}
				else
					return false;
			}
		}
		#endregion

		#region IsPlaneType
		[Browsable(false)]
		public bool IsPlaneType
		{
			get { return (importArgs as PlaneImportArgs) != null; }
		}
		#endregion

		#region IsFloorContainerType
        /// <summary>
        /// The strings in the floor attributes below name this property, just as the other groups
        /// name the public Is... properties, so a rename must also change those strings.
        /// </summary>
        private bool IsFloorContainerType
		{
			get { return (importArgs as FloorContainerImportArgs) != null; }
		}
		#endregion
		#endregion

		#region DisplayPropertiesBase Overrides

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			// Name and type name return the same localized string whatever the entity type.
			get { return Strings.Text(Strings.ID.BP_3DTRACE); }
		}
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get { return Strings.Text(Strings.ID.BP_3DTRACE); }
		}
		
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return null;
		}
		#endregion

		#region WallProperties

		#region WallThickness
		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWallType"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLPROP, (ushort)BP_CAT_WALLPROP_ORDER.THICKNESS)]
		[SortHint((ushort)0)]
		[LocDisplayName(Strings.ID.BP_WALLPROP_THICKNESS)]
		[LocDescription(Strings.ID.BP_WALLPROP_THICKNESS_DESC)]
		public Distance DisplayWallThickness
		{
			// Values are read from the args on every access, so they track later changes to the
			// args. Non-wall args give a zero distance.
			get
			{
				WallImportArgs importArgs = this.importArgs as WallImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.WallThickness);
				}

				return new Distance(0);
			}
		}

		#endregion

		#region BottomHeight
		/// <summary>
		/// The wall group shares one category hint and is ordered by SortHint: thickness 0, bottom
		/// height 1, top height 2, exterior flag 3, load bearing 4.
		/// </summary>
		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWallType"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLPROP, (ushort)BP_CAT_WALLPROP_ORDER.THICKNESS)]
		[SortHint((ushort)1)]
		[LocDisplayName(Strings.ID.BP_WALLPROP_HEIGHTBOTTOM)]
		[LocDescription(Strings.ID.BP_WALLPROP_HEIGHTBOTTOM_DESC)]
		public Distance DisplayWallBottomHeight
		{
			get
			{
				WallImportArgs importArgs = this.importArgs as WallImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.BottomHeight);
				}

				return new Distance(0);
			}
		}

		#endregion

		#region TopHeight
		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWallType"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLPROP, (ushort)BP_CAT_WALLPROP_ORDER.THICKNESS)]
		[SortHint((ushort)2)]
		[LocDisplayName(Strings.ID.DAE_MARKNGTOP_HEIGHT)]
		[LocDescription(Strings.ID.BP_WALLPROP_HEIGHTTOP_DESC)]
		public Distance DisplayWallTopHeight
		{
			get
			{
				WallImportArgs importArgs = this.importArgs as WallImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.TopHeight);
				}

				return new Distance(0);
			}
		}

		#endregion

		#region Interior

		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWallType"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLPROP, (ushort)BP_CAT_WALLPROP_ORDER.THICKNESS)]
		[SortHint((ushort)3)]
		[LocDisplayName(Strings.ID.BP_IS_EXTERIOR_WALL_NAME)]
		[LocDescription(Strings.ID.BP_IS_EXTERIOR_WALL_DESC)]
        public YesNo DisplayWallInterior
		{
            // Shows IsExterior as a YesNo. For non-wall args it returns a YesNo built with no
            // argument, so that type decides the value shown.
            get
            {
                WallImportArgs importArgs = this.importArgs as WallImportArgs;
                if (importArgs != null)
                {
                    return new YesNo(importArgs.IsExterior);
                }

                return new YesNo();
            }
		}

		#endregion

		#region LoadBearing

		[ReadOnly(true)]
		[DynamicBrowsable(new string[] { "IsWallType" })]
		[CategorySortHint(Strings.ID.BP_CAT_WALLPROP, (ushort)BP_CAT_WALLPROP_ORDER.THICKNESS)]
		[SortHint((ushort)4)]
		[LocDisplayName(Strings.ID.BP_IS_LOAD_BEARING_NAME)]
		[LocDescription(Strings.ID.BP_IS_LOAD_BEARING_DESC)]
		public YesNo DisplayWallLoadBearing
		{
			get
			{
				WallImportArgs importArgs = this.importArgs as WallImportArgs;
				if (importArgs != null)
				{
                    return new YesNo(importArgs.IsLoadBearing);
				}

                return new YesNo();
			}
		}

		#endregion
		#endregion

		#region WallOpeningProperties

		#region RoughOpeningWidth

		/// <summary>
		/// The opening group is gated on IsWallOpeningType and ordered by SortHint: rough width 0,
		/// rough height 1, header height 2.
		/// </summary>
		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWallOpeningType"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLOPENINGPROP, (ushort)BP_CAT_OPENINGPROP_ORDER.THICKNESS)]
		[SortHint((ushort)0)]
		[LocDisplayName(Strings.ID.BP_WALLOPENINGPROP_ROUGHWIDTH)]
		public Distance DisplayWallRoughOpeningWidth
		{
			get
			{
				OpeningImportArgs importArgs = this.importArgs as OpeningImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.RoughOpeningWidth);
				}

				return new Distance(0);
			}
		}

		#endregion

		#region RoughOpeningHeight

		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWallOpeningType"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLOPENINGPROP, (ushort)BP_CAT_OPENINGPROP_ORDER.THICKNESS)]
		[SortHint((ushort)1)]
		[LocDisplayName(Strings.ID.BP_WALLOPENINGPROP_ROUGHHEIGHT)]
		public Distance DisplayWallRoughOpeningHeight
		{
			get
			{
				OpeningImportArgs importArgs = this.importArgs as OpeningImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.RoughOpeningHeight);
				}

				return new Distance(0);
			}
		}

		#endregion

		#region Height
		/// <summary>
		/// Shown only when IsWindowOpening is true. The getter itself needs only an
		/// OpeningImportArgs, so it returns HeaderHeight for any opening it is asked about.
		/// </summary>
		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsWindowOpening"})]
		[CategorySortHint(Strings.ID.BP_CAT_WALLOPENINGPROP, (ushort)BP_CAT_OPENINGPROP_ORDER.THICKNESS)]
		[SortHint((ushort)2)]
		[LocDisplayName(Strings.ID.BP_WALLOPENINGPROP_HEIGHT)]
		public Distance DisplayWallOpeningHeight
		{
			get
			{
				OpeningImportArgs importArgs = this.importArgs as OpeningImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.HeaderHeight);
				}

				return new Distance(0);
			}
		}

		#endregion
		#endregion

		#region PlaneProperties

		#region Pitch

		[ReadOnly(true)]
		[DynamicBrowsable(new string[] {"IsPlaneType"})]
		[CategorySortHint(Strings.ID.BP_CAT_PLANEPROP, (ushort)BP_CAT_PLANEPROP_ORDER.POSITION)]
		[SortHint((ushort)0)]
		[LocDisplayName(Strings.ID.BP_PLANEPROP_PITCH)]
		[LocDescription(Strings.ID.BP_PLANEPROP_PITCH_DESC)]
		public Slope DisplayPlanePitch
		{
			// Pitch is wrapped in a Slope. Non-plane args give Slope(0).
			get
			{
				PlaneImportArgs importArgs = this.importArgs as PlaneImportArgs;
				if (importArgs != null)
				{
					return new Slope(importArgs.Pitch);
				}

				return new Slope(0);
			}
		}

		#endregion
		#endregion

		#region FloorContainerProperties

		#region FloorType
		[ReadOnly(true)]
        [DynamicBrowsable(new string[] { "IsFloorContainerType" })]
		[CategorySortHint(Strings.ID.BP_CAT_FLOORPROP, (ushort)BP_CAT_FLOORPROP_ORDER.THICKNESS)]
		[SortHint((ushort)0)]
		[LocDisplayName(Strings.ID.BP_FLOORPROP_TYPE)]
		[LocDescription(Strings.ID.BP_FLOORPROP_TYPE_DESC)]
        public EnumPicker DisplayType
		{
			// Returns null, not an empty picker, for other arg types. For floor containers it
			// reads through DefaultMaterialProperties, which must be non-null or the read throws.
			get
			{
				FloorContainerImportArgs importArgs = this.importArgs as FloorContainerImportArgs;
				if (importArgs != null)
				{
					return new EnumPicker(importArgs.DefaultMaterialProperties.DefaultFloorType);
				}

				return null;
			}
		}
		#endregion

		#region DeckingDepth
		[ReadOnly(true)]
        [DynamicBrowsable(new string[] { "IsFloorContainerType" })]
		[CategorySortHint(Strings.ID.BP_CAT_FLOORPROP, (ushort)BP_CAT_FLOORPROP_ORDER.THICKNESS)]
		[SortHint((ushort)1)]
		[LocDisplayName(Strings.ID.BP_FLOORPROP_THICK)]
		[LocDescription(Strings.ID.BP_FLOORPROP_THICK_DESC)]
        public Distance DisplayDeckingDepth
		{
			// Reads DeckingMaterial.Depth, so DeckingMaterial must be set on floor-container args
			// or this getter throws.
			get
			{
				FloorContainerImportArgs importArgs = this.importArgs as FloorContainerImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.DeckingMaterial.Depth);
				}

				return new Distance(0);
			}
		}

		#endregion

		#region ReferenceOffset
		/// <summary>
		/// Floor entries sort by SortHint, not declaration order: type 0, decking depth 1, joist
		/// depth 3, justification 4. Justification therefore lists after joist depth even though it
		/// is declared first.
		/// </summary>
		[ReadOnly(true)]
        [DynamicBrowsable(new string[] { "IsFloorContainerType" })]
		[CategorySortHint(Strings.ID.BP_CAT_FLOORPROP, (ushort)BP_CAT_FLOORPROP_ORDER.THICKNESS)]
		[SortHint((ushort)4)]
		[LocDisplayName(Strings.ID.BP_FLOORPROP_JUSTIFICATION)]
		[LocDescription(Strings.ID.BP_FLOORPROP_JUSTIFICATION_DESC)]
        public EnumPicker DisplayJustification
		{
			// Like DisplayType, this returns null for non-floor args and otherwise wraps
			// ReferenceOffset in a picker.
			get
			{
                FloorContainerImportArgs importArgs = this.importArgs as FloorContainerImportArgs;
				if (importArgs != null)
				{
					return new EnumPicker(importArgs.ReferenceOffset);
				}

				return null;
			}
		}

		#endregion

		#region JoistDepth
		[ReadOnly(true)]
        [DynamicBrowsable(new string[] { "IsFloorContainerType" })]
		[CategorySortHint(Strings.ID.BP_CAT_FLOORPROP, (ushort)BP_CAT_FLOORPROP_ORDER.THICKNESS)]
		[SortHint((ushort)3)]
		[LocDisplayName(Strings.ID.BP_FLOORPROP_JOIST_DEPTH)]
		[LocDescription(Strings.ID.BP_FLOORPROP_JOIST_DEPTH_DESC)]
        public Distance DisplayJoistDepth
		{
			// Joist depth follows the same pattern as the other distances, with a zero distance
			// for non-floor args.
			get
			{
                FloorContainerImportArgs importArgs = this.importArgs as FloorContainerImportArgs;
				if (importArgs != null)
				{
					return new Distance(importArgs.JoistDepth);
				}

				return new Distance(0);
			}
		}
		#endregion
		#endregion
	}
}
