/*
 * Builds one outlooker infill member from framing-set and member properties by picking one of
 * three concrete types, then drops it by returning null when its reference segment is too short
 * or, for verge members, when the set's overhang is too long. The type is chosen in order: verge
 * sprocket for a non-heel-block sprocket, truss under the room-in-truss configuration, plain
 * outlooker otherwise.
 */
using Daldaren.Utilities;
using LormeNix.Settings;
using Daldaren.Shared;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using static Daldaren.Shared.Units;

namespace Daldaren.Entity
{
    using Configuration = LormeNix.Settings.Configuration; // a namespace Configuration hides the enum here
    public static class OutlookerInfillFactory
    {
        /// <summary>
        /// Most geometry and support arguments go straight to the chosen constructor; the
        /// fabrication type is the heel-blocking one only when isHeelBlock is true.
        /// </summary>
        public static OutlookerInfillBase Create( OutlookerFramingProperties framingSetProps, OutlookerInfillEntityProperties props, OutlookerPlane plane, 
            LineEq refLine, ILinearStructural startSupport, LineEq startLine, ILinearStructural endSupport, LineEq endLine, float notchDepth, float notchWidth,
            bool isHeelMember, bool isHeelBlock, List<IBackspanSupport> supports, LineEq overhangLine )
        {
            // create by factory method
            OutlookerInfillBase framing;
            // A sprocket needs supports to be non-empty with an ILinearStructural as its first
            // entry, or the index or cast throws.
            if ( props.Type == OutlookerSetType.VergeSprocket && !isHeelBlock )
                framing = new VergeSprocket( new VergeSprocketProperties( props, framingSetProps.VergeOverlap, framingSetProps.VergeSpanMaterial, framingSetProps.VergeSpanAnalysisInfo ),
                 plane, refLine, startSupport, startLine, endSupport, endLine, notchDepth, notchWidth, isHeelMember, isHeelBlock, (ILinearStructural)supports[0], overhangLine, isHeelBlock ? framingSetProps.OutlookersHeelBlockingFabricationType : framingSetProps.OutlookersFabricationType );
            else if ( ProgramConfiguration.IsCurrentConfiguration( Configuration.RoomInTrussSheetUK ) )
                framing = new OutlookerTruss( props, plane, refLine, startSupport, startLine, endSupport, endLine, notchDepth, notchWidth, isHeelMember,
                isHeelBlock, overhangLine, isHeelBlock ? framingSetProps.OutlookersHeelBlockingFabricationType : framingSetProps.OutlookersFabricationType, framingSetProps.Type == OutlookerSetType.Verge );
            else
                framing = new Outlooker( props, plane, refLine, startSupport, startLine, endSupport, endLine, notchDepth, notchWidth, isHeelMember,
                    isHeelBlock, overhangLine, isHeelBlock ? framingSetProps.OutlookersHeelBlockingFabricationType : framingSetProps.OutlookersFabricationType, framingSetProps.Type == OutlookerSetType.Verge );

            // check overall segment length
            if ( framing.RefSegment.Length() < DefaultConstants.Outlooker.MinimumLength )
                framing = null;

            // check max is not exceeded
            if ( props.Type == OutlookerSetType.Verge )
            {
                // Half an inch in internal units, so an overhang at most half an inch over the
                // maximum is still accepted.
                var tolerance = UnitsFactory.DefaultInstance.DistanceToInternal( 0.5f, LengthUnits.Inches );

                // This tests the framing set's verge overhang, not the built member, and runs even
                // if the length check already cleared framing.
                if ( framingSetProps.VergeOverhangDistance > DefaultConstants.Outlooker.MaximumOverhangLength + tolerance )
                    framing = null;
            }

            // Callers must expect null for a rejected member.
            return framing;
        }
    }
}
