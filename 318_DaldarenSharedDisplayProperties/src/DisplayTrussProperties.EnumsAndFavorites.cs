/*
 * Declares the nested enums that the truss display properties expose in the property grid. It also
 * maps the truss's stacked-chord and heel-offset settings onto the raking top chord data
 * interface, converting stored distances to suite units and roof spacing orientations to
 * modeled-truss orientations. It supplies favorites support through a settings accessor, an
 * eligibility flag that is always true, and a group key taken from the runtime type name.
 */
using System.ComponentModel;
using System.Security.Permissions;
using Daldaren.Shared.Exceptions;
using Daldaren.Shared.Utilities;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using LormeNix.BuildingCode;
using LormeNix.BuildingCode.LoadTables;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.ModeledTruss;
using Daldaren.ServiceInterfaces.Truss;
using InternalWallLayout;
using LormeNix.MemberProbDefs;
using LormeNix.ModeledTruss.JtwyVNotchingData;
using LormeNix.Geometry.Objects;
using LormeNix.ModeledTruss.RakingTopChordData;
using LormeNix.Geometry.Services;
using LormeNix.Defaults.Interfaces;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
	public partial class DisplayTrussProperties : CompositeDisplayProperties, IJobSettings, IRakingTopChordData
	{
		//Nested Classes/Interfaces
		//==============================================================================================
		public enum AtticLoadingType
		{
			/// <summary>
			/// Zero is explicitly None, so a field of this type that was never assigned reads as no
			/// attic loading.
			/// </summary>
			None = 0,
			Habitable,
			Nonhabitable,
		}

		public enum CutToDeckingType
		{
			Never,
			Always,
			Auto,
		}

		public enum EndConditionType
		{
			/// <summary>
			/// None is zero, the enum's default value; the named end conditions follow from 1.
			/// </summary>
			None = 0,
			Closed,
			Open,
			Partial,
			// Read by the truss display properties (part 318) under these names.
			SingleChord,
		}

		public enum ePly
		{
			/// <summary>
			/// Numbering starts at 1 so each member's integer value equals its ply count, for
			/// example Three is 3.
			/// </summary>
			[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.PLYS_ONE)]
			One = 1,
			[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.PLYS_TWO)]
			Two,
			[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.PLYS_THREE)]
			Three,
			/// <summary>
			/// The mask is every configuration bit except Professional and Plus, so whether Four
			/// and Five appear depends on the active configuration.
			/// </summary>
			[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Professional | LormeNix.Settings.Configuration.Plus))]
			[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.PLYS_FOUR)]
			Four,
			[DynamicBrowsableConfig(~(LormeNix.Settings.Configuration.Professional | LormeNix.Settings.Configuration.Plus))]
			[LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.PLYS_FIVE)]
			Five,
		}

        public enum RafterCommandInputTypes
        {
            /// <summary>
            /// Rafter is pinned to zero, making it the default input type.
            /// </summary>
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.RAFTER_COMMAND_INPUT_TYPE_RAFTER)]
            Rafter = 0,
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.RAFTER_COMMAND_INPUT_TYPE_POSISTRUT_ROOF)]
            PosiStrutRoof,
        }

        public enum SetDownTypeEnum
        {
            /// <summary>
            /// Perpendicular and Vertical have fixed values 0 and 1; OutOfPlane takes the next
            /// value, 2.
            /// </summary>
            Perpendicular = 0,
            Vertical = 1,
            // Read by the truss display properties (part 318) under these names.
            OutOfPlane,
        }
        #region Raking Jacks

		/// <summary>
		/// Turns the truss's stacked-chord placement into the notching rule for raking top chords.
		/// Chords between top chords get notched between them, chords between top and bottom notch
		/// the stacked chord, and overlapping chords get no notching.
		/// </summary>
		private RakingTopChordNotchingApplicationTypes GetRakingTopChordApplicationType(TrussStackedChordApplication StackedChordApplication)
        {
            switch (StackedChordApplication)
            {

                case TrussStackedChordApplication.BetweenTop:
                    return RakingTopChordNotchingApplicationTypes.ApplyNotchingBetweenTopchord;

                case TrussStackedChordApplication.BetweenTopAndBottom:
                    return RakingTopChordNotchingApplicationTypes.ApplyNotchingToStackedChord;

                case TrussStackedChordApplication.Overlap:
                    return RakingTopChordNotchingApplicationTypes.ApplyNoNotching;

                // Any application value not listed above falls back to no notching, the same
                // result as Overlap.
                default:
                    return RakingTopChordNotchingApplicationTypes.ApplyNoNotching;
            }

		}

        float IRakingTopChordData.LeftHeelOffset
        {
            // The heel offset is stored in internal units and converted to suite units by the
            // shared units factory, so interface consumers receive a float in suite units.
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(Properties.LeftHeelOffset); }
        }

        float IRakingTopChordData.RightHeelOffset
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(Properties.RightHeelOffset); }
        }
        
        LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation IRakingTopChordData.LeftHeelOffsetOrientation
        {
            // Both heel orientations go through the same mapping, so left and right cannot
            // disagree on how an orientation is translated.
            get { return GetHeelOffsetOrientation(Properties.LeftHeelOffsetOrientation);}
        }

        LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation IRakingTopChordData.RightHeelOffsetOrientation
        {
            get { return GetHeelOffsetOrientation(Properties.RightHeelOffsetOrientation); }
        }

        /// <summary>
        /// Horizontal spacing maps to Plan and Perpendicular maps to Perpendicular; any other roof
        /// orientation also falls back to Plan.
        /// </summary>
        private LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation GetHeelOffsetOrientation(RoofMemberSpacingOrientation heelOffsetOrientation)
        {
            switch(heelOffsetOrientation)
            {
                case RoofMemberSpacingOrientation.Horizontal:
                    return LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation.Plan;

                case RoofMemberSpacingOrientation.Perpendicular:
                    return LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation.Perpendicular;
                default:
                    return LormeNix.ModeledTruss.RakingTopChordData.MemberSpacingOrientation.Plan;
            }
        }
		#endregion

        /// <summary>
        /// Controls whether an instance of this object is part of the library.  If not, it can't be added to favorites.
        /// Must be here for the IFavoritable interface, but the property grid will not use.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get
            {
                return librarySettingsAccessor;
            }
            set
            {
                librarySettingsAccessor = value;
            }
        }

        /// <summary>
        /// Truss items will always be supported for favorites.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool CanBeAddedToFavorites
        {
            get { return true; }
        }

        /// <summary>
        /// Get the tagname for which favorite group contains these settings.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string FavoriteLookup
        {
            get
            {
                // GetType() returns the runtime type, so a derived class gets its own favorite
                // group. The key is the namespace-qualified name, for example
                // "Daldaren.Shared.DisplayProperties.DisplayTrussProperties".
                return GetType().ToString();
            }
        }

        public enum ValleyRafterCommandInputTypes
        {
            /// <summary>
            /// ValleyRafter is zero and so is the default input type; each member shows a localized
            /// label.
            /// </summary>
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.VALLEY_RAFTER_CMD_INPUT_TYPE_VLEY_RAFTER)]
            ValleyRafter = 0,
            [LocDisplayName(Daldaren.LocalizedStrings.Strings.ID.VALLEY_RAFTER_CMD_INPUT_TYPE_VLEY_RIDGE_RAFTER)]
            ValleyRidgeRafter,
        }
    } //end_class DisplayTrussProperties
} //end_namespace Daldaren.Shared.DisplayProperties
