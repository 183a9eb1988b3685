using System;
using System.Linq;
using Daldaren.Utilities;
using LormeNix.Settings;
using static Daldaren.Shared.Units;
using System.Security.Principal;
using System.Security.AccessControl;
using Daldaren.Shared;
using LormeNix.Settings.Interfaces;
using Daldaren.LocalizedStrings;


namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Maps roof-detail enums from this assembly onto the LormeNix modeled-truss enums and holds
    /// the fixed limits used by the roof detail dialogs.
    /// </summary>
    internal static class RoofDetailUtil
    {
		internal static LormeNix.ModeledTruss.Details.MemberOrientationType ConvertToCommonOrientationType(this MemberOrientationType orientationType)
		{
			// Any value other than OnEdge, including ones added later, falls through to Offset.
			switch (orientationType)
			{
				case MemberOrientationType.OnEdge:
					return LormeNix.ModeledTruss.Details.MemberOrientationType.OnEdge;
				default:
				case MemberOrientationType.Offset:
					return LormeNix.ModeledTruss.Details.MemberOrientationType.Offset;
			}
		}

		/// <summary>
		/// Converts a PosiStrutRoofEndDetailTypes object to an LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes object.
		/// </summary>
		/// <param name="detailType">The detail type being converted</param>
		/// <returns>Return the new converted object</returns>
		internal static LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes ConvertToCommonEndDetailType(this PosiStrutRoofEndDetailTypes detailType)
		{
			// Unknown values fall back to NoRibbon because default shares that case label.
			switch (detailType)
			{
				default:
				case PosiStrutRoofEndDetailTypes.NoRibbon:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.NoRibbon;
				case PosiStrutRoofEndDetailTypes.Ribbon:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.Ribbon;
				case PosiStrutRoofEndDetailTypes.FireCut:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.FireCut;
				case PosiStrutRoofEndDetailTypes.BoxGutterParapet:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.BoxGutterParapet;
			}
		}

		/// <summary>
		/// Converts a EndDetailProperties.EndDetailType object to an LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes object.
		/// </summary>
		/// <param name="detailType">The detail type being converted</param>
		/// <returns>Return the new converted object</returns>
		internal static LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes ConvertToCommonEndDetailType(this EndDetailProperties.EndDetailType detailType)
		{
			// KingpostRibbon has no common counterpart and is folded into Ribbon; this enum has no
			// BoxGutterParapet, so that result never comes from this overload.
			switch (detailType)
			{
				default:
				case EndDetailProperties.EndDetailType.NoRibbon:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.NoRibbon;
				case EndDetailProperties.EndDetailType.Ribbon:
				case EndDetailProperties.EndDetailType.KingpostRibbon:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.Ribbon;
				case EndDetailProperties.EndDetailType.FireCut:
					return LormeNix.ModeledTruss.Details.PosiStrutRoofBottomChordEndDetailTypes.FireCut;
			}
		}

		// constants
        static readonly float fireCutOffset = UnitsFactory.DefaultInstance.DistanceToInternal(1f, LengthUnits.Feet);

        //Variables
        internal static float DefaultPosiRoofDetailFireCutOffset { get { return fireCutOffset; } }
        
        //Boolean flags used to turn on and off dialog elements
        internal static bool IsFireCutOptionEnabled { get { return /* Always turn off */false; } }
        /// <summary>
        /// Box gutter and parapet options are offered only in the common configurations.
        /// </summary>
        internal static bool IsBoxGutterParapetEnabled
        {
            get
            {
                return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CommonConfigurations);
            }
        }

        /// <summary>
        /// The limit is built from 1500 mm, so in imperial units it shows as about 59.06 inches
        /// rather than exactly 60.
        /// </summary>
        internal static float BoxGutterDepthMax // 60 inches or 1500 mm
        {
			get { return UnitsFactory.DefaultInstance.DistanceToInternal(1500, LengthUnits.MM); }
        }
                
        internal static float ParapetHeightMax // 60 inches or 1500 mm
        {
			get { return UnitsFactory.DefaultInstance.DistanceToInternal(1500, LengthUnits.MM); }
        }

        /// <summary>
        /// Matches case-insensitively either the joined word "parapetheight" or any name containing
        /// both "parapet" and "height", e.g. "MaxParapet_Height". Null or empty names return false.
        /// </summary>
        internal static bool IsParapetHeightVariableName(string name)
        {
            if (string.IsNullOrEmpty(name)) { return false; }
            // The second test already covers the first; both are kept so either form of the name
            // is matched.
            return name.ToLower().Contains("parapetheight") || (name.ToLower().Contains("parapet") && (name.ToLower().Contains("height")));
        }
    }
}
