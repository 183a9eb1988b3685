/*
 * Declares the enumerations for truss details and for several detail options: vertical step style
 * and slope method, top key bearing, strongback vertical placement, vertical webbing style and
 * extension distance. TrussDetailType splits its values into ranges that start at explicit
 * numbers: floor details from 1, roof details from 100, Posi-Strut and other roof details from
 * 200, and custom values from 300. Because each range starts at an explicit value, adding a member
 * inside one range leaves the other ranges' values unchanged, as long as the new value stays below
 * the next start.
 */
using System;
namespace LormeNix.ModeledTruss.Details
{
    public enum TrussDetailType
    {
        /// <summary>
        /// Being 0, Undefined is what default(TrussDetailType) gives and what an unassigned field
        /// of this type holds.
        /// </summary>
        Undefined = 0,

        // Floor
        FloorBottomChordEnd = 1,
        /// <summary>
        /// Floor members without an explicit value count up from 1, so FloorTopChordEnd is 2 and
        /// FloorBottomChordBearingEnd is 15.
        /// </summary>
        FloorTopChordEnd,
        FloorBottomChordIntermediate,
        FloorTopChordIntermediate,
        FloorCantileverEnd,
        FloorStrongback,
        FloorChase,
        FloorFlushEnd,
        FloorTopKey,
        FloorBottomKey,
        FloorTopChordStep,
        FloorWebbingDetail,
        FloorLoadSupport,
        FloorBlockBearingEnd,
        FloorBottomChordBearingEnd,

        //Roof
        RoofHeelEnd = 100,    
        /// <summary>
        /// Counting on from 100 gives RoofVerticalEnd 101 and RoofFlushEnd 108.
        /// </summary>
        RoofVerticalEnd,
        RoofTopChordEnd,
        RoofBottomChordEnd,
        RoofOverhangEnd,
        RoofRafterHeelEnd,
        RoofVerticalStep,
        RoofNorthlightOverhangEnd,
        RoofFlushEnd,
        //Posi-Strut
        RoofPosiStrutBottomChordBearingLowEnd = 200,
        /// <summary>
        /// Implicit values continue from 200 through the whole block, including TieDown, the keys
        /// and RoofBeamPocket. TieDown is 211 and RoofInteriorPeak is 217, which keeps the block
        /// below Custom at 300.
        /// </summary>
        RoofPosiStrutBottomChordBearingHighEnd,
        RoofPosiStrutTopChordBearingLowEnd,
        RoofPosiStrutTopChordBearingHighEnd,
        RoofPosiStrutCantileverDetailLowEnd,
        RoofPosiStrutCantileverDetailHighEnd,
        RoofPosiStrutFlushDetailLowEnd,
        RoofPosiStrutFlushDetailHighEnd,
        RoofPosiStrutBottomChordBearingIntermediate,
        RoofPosiStrutTopChordBearingIntermediate,
        RoofBottomChordBearingSupport,
        TieDown,
        RoofTopKey,
        RoofBottomKey,
        RoofRafterEnd,
        RoofBeamPocket,
        RoofPosiStrutWebbingDetail,
        RoofInteriorPeak,
        //Custom
        Custom = 300,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        FloorBottomRibbon = 301,
        /// <summary>
        /// From Custom onward every value is written out, so moving a line here never changes its
        /// number.
        /// </summary>
        FloorCutEnd = 302,
        FloorKey = 303,
        FloorOutriggerKey = 304,
        FloorOutriggerKeyRibbon = 305,
        FloorTopChordCutEnd = 306,
        FloorTopChordLapEnd = 307,
        HeelFirst = 308,
        HeelSecond = 309,
        RoofInteriorKey = 310,
        RoofJack = 311,
        RoofKey = 312,
        RoofPosiStrutBottomChordBearing = 313,
        RoofPosiStrutCantileverBottomChordBearing = 314,
        RoofPosiStrutCantileverFlush = 315,
        RoofPosiStrutCantileverTopChordBearing = 316,
        RoofPosiStrutFlushEnd = 317,
        RoofPosiStrutFlushExterior = 318,
        RoofPosiStrutTopChordBearing = 319,
        RoofPosiStrutVerticalBearing = 320,
        // Read by the truss display properties (part 318) under these names.
        BirdsMouth = 321,
        // Part 204's wall truss header details: the start and end details, and a floor detail.
        Start = 322,
        EndDetail = 323,
        Floor = 324,
    }

    /// <summary>
    /// Only Structural and Filler carry a LocDisplayName resource; the later members have none.
    /// </summary>
    public enum VerticalStepStyle
    {
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.RoofBottomChordVerticalStepStructural)]
        Structural = 0,
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.RoofBottomChordVerticalStepFiller)]
        Filler = 1,
        // Part 168's names: where it means a value above, the same value; else a new one after them.
        Stepped = 2,
        // Read by the truss display properties (part 318) under these names.
        BottomChordWebCountPoint,
        /// <summary>
        /// After Stepped = 2 the values run on implicitly: BottomChordWebCountPoint is 3, Float 4,
        /// MaxSlopePoint 5 and Slope 6.
        /// </summary>
        Float,
        MaxSlopePoint,
        Slope,
    }
    public enum VerticalStepSlopeMethod
    {
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.RoofBottomChordVerticalStepByPitch)]
        Pitch = 0,
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.RoofBottomChordVerticalStepByRun)]
        Run = 1,
    }
    /// <summary>
    /// Backed by byte rather than int, with TopChord 0 and BottomChord 1.
    /// </summary>
    public enum TopKeyBearing : byte { TopChord, BottomChord }

    public enum StrongbackVerticalsVerticalPlacement
    {
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.StrongbackVerticalsVerticalPlacement_FromTop)]
        FromTop = 0,
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.StrongbackVerticalsVerticalPlacement_FromBottom)]
        FromBottom = 1
    }

    public enum VerticalDetailWebbingStyles
    {
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.VerticalsWebbingStyle_SameWebbingDirection)]
        SameWebbingDirection = 0,
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.IntegrationInterfaces.Resources.IntegrationInterfacesString.VerticalsWebbingStyle_VerticalOut)]
        VerticalOut = 1
    }

    /// <summary>
    /// With no explicit values, Full is 0 and so is the default, and Half is 1.
    /// </summary>
    public enum TrussExtensionDistanceType
    {
        Full,
        Half,
    }
}
