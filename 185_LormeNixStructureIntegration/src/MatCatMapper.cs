/*
 * Translates Daldaren material application categories into LormeNix terms in two ways. Map matches
 * by enum member name and returns a LormeNix framing-model category. MapApplicationCategory uses
 * an explicit table into the LormeNix materials ApplicationCategoryType and then asks the material
 * API for that category's Guid. The two methods share no state, and neither depends on the other
 * being called first. Both are static, so the class is used without an instance.
 */
using System;
using LormeNix.Integration.FramingModel;

namespace LormeNix.Structure.Integration
{
    sealed class MatCatMapper
    {
        /// <summary>
        /// Works by name alone, so a Daldaren value converts only when the framing-model enum has a
        /// member spelled the same way. No table is consulted here.
        /// </summary>
        public static MaterialApplicationCategory Map(Daldaren.Materials.MaterialApplicationCategory tfAppCat)
        {
            MaterialApplicationCategory result=MaterialApplicationCategory.Chord;
            // GetName gives the member's name, or null for a value with no defined name. TryParse
            // then looks that name up in the target enum, with case counting. The return value is
            // ignored. An out argument is always assigned, so when no target member matches,
            // result ends up as the enum's default value rather than keeping what was set above.
            Enum.TryParse(Enum.GetName(typeof(Daldaren.Materials.MaterialApplicationCategory), tfAppCat), out result);
            return result;
        }

        /// <summary>
        /// Picks the ApplicationCategoryType in the switch and, only when one was picked, asks
        /// MaterialApi for its id. The memberType argument does not affect the result. Example:
        /// Tops becomes TopChords and is then looked up, while a value with no case returns
        /// Guid.Empty without any API call.
        /// </summary>
        public static Guid MapApplicationCategory(Daldaren.Materials.MaterialApplicationCategory tfAppCat, Daldaren.Member.MemberType? memberType = null)
        {
            // None marks that no case below matched; the check after the switch relies on it.
            LormeNix.Materials.Common.ApplicationCategoryType appCatType = LormeNix.Materials.Common.ApplicationCategoryType.None;

            // Matches exact enum values. A value with no case, including a number outside the
            // defined members, falls through with appCatType still None.
            switch (tfAppCat)
            {
                // These seven beam cases each map to the FloorBeam-prefixed category with the same
                // top, bottom, ply or width suffix.
                case Daldaren.Materials.MaterialApplicationCategory.BeamTopChord:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeamTopChord;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Beam3Ply6Wide:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeam3Ply6Wide;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Beam3Ply8Wide:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeam3Ply8Wide;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Beam4Ply8Wide:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeam4Ply8Wide;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.BeamBottomChord:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeamBottomChord;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Beam4Ply6Wide:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeam4Ply6Wide;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Beam5Ply8Wide:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.FloorBeam5Ply8Wide;
                    break;
                // From here on, many source and target names differ (EarlyChord to
                // BeamSheathingBottomChord, for example). That is why this table can't be replaced
                // by the name matching that Map does.
                case Daldaren.Materials.MaterialApplicationCategory.EarlyChord:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamSheathingBottomChord;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.MiscGussets:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamMiscellaneousGussets;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.LatePartial:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamLateFullLengthPartial;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.OutrigggerL:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamOutriggerVL;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.VChords:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamVChords;
                    break;
                // Two labels share one body, so Bank and FloorGussets both give BeamFloorGussets.
                // Going from the result back to the source is therefore not unique.
                case Daldaren.Materials.MaterialApplicationCategory.Bank:
                case Daldaren.Materials.MaterialApplicationCategory.FloorGussets:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamFloorGussets;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.McDGussets:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamSubstantialMillwork;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.SCI:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.SubstitutionCarriers;
                    break;
                // The five three-letter Material cases map to BeamStraightCuts and to four
                // BeamSeismic-prefixed categories.
                case Daldaren.Materials.MaterialApplicationCategory.SCSMaterial:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamStraightCuts;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.SICMaterial:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamSeismicInfrastructureConnections;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.SLRMaterial:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamSeismicLiftoutRepair;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.SMIMaterial:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamSeismicMiscellaneousInfrastructure;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.SPLMaterial:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BeamSeismicPermanentLiftoff;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.GABLETOP:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.GableTop;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.BalloonTop:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BoltedRidge;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Blocking:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Blocking;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Bridging:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Bridging;
                    break;
                // Truss maps to Chord and Vertical, further down, maps to Web. Neither keeps its
                // source name.
                case Daldaren.Materials.MaterialApplicationCategory.Truss:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Chord;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Continuous:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Continuous;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Layout:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Layout;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Miscellaneous3Dto4Plys:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Miscellaneous3Dto4Plys;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Miscellaneous5OrGT:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Miscellaneous5OrGT;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Vertical:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Web;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.HIP:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Hip;
                    break;
                // HipGring gives WebsAndHipChords, not Hip; only HIP maps to Hip.
                case Daldaren.Materials.MaterialApplicationCategory.HipGring:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.WebsAndHipChords;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.KingJacks:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.DuoSupportWebs;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Tee:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.TSupportWebs;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Carrier:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.StacyDetail;
                    break;
                // HSs and LaminatedVeneerLumber38in map to the Miscellaneous2Ply and
                // Miscellaneous3Ply categories, while Mcd2Ply keeps its own name.
                case Daldaren.Materials.MaterialApplicationCategory.HSs:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Miscellaneous2Ply;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.LaminatedVeneerLumber38in:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Miscellaneous3Ply;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Mcd2Ply:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Mcd2Ply;
                    break;
                // Leiws maps to Miscellaneous3to4Plys, which is a different target from the
                // Miscellaneous3Dto4Plys reached through the case above.
                case Daldaren.Materials.MaterialApplicationCategory.Leiws:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Miscellaneous3to4Plys;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.PartialGussets:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.PartialGussets;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.DALTATO:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Daltato;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Tbrace:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.TBrace;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.PurlinCap:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.PurlinCap;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Scab:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.BirdBeakScab;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Misc84:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Miscellaneous84;
                    break;
                 // Segmented gives QuadraSupportWebs, the same support-webs family as KingJacks
                 // and Tee above.
                 case Daldaren.Materials.MaterialApplicationCategory.Segmented:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.QuadraSupportWebs;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.SingleK:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.SingleK;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Splice:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.Splice;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Sscab:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.SslicedScabForBirdBeaks;
                    break;
                case Daldaren.Materials.MaterialApplicationCategory.Tops:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.TopChords;
                    break;
                // This is the last case, and there is no default branch. Any source category added
                // later stays unmapped until a case is added here.
                case Daldaren.Materials.MaterialApplicationCategory.WebReinforcement:
                    appCatType = LormeNix.Materials.Common.ApplicationCategoryType.WebReinforcement;
                    break;
            }

            // Guid.Empty is what callers get for any category without a case.
            Guid appCatId = Guid.Empty;

            // Only a recognized category is passed to the material API, so
            // GetApplicationCategoryId is never called with None.
            if (appCatType != Materials.Common.ApplicationCategoryType.None)
            {
                appCatId = LormeNix.Materials.API.MaterialApi.MaterialLists.GetApplicationCategoryId(appCatType);
            }

            return appCatId;
        }
    }
}
