/*
 * Describes one sorted member piece as read-only data. It links the piece to its parent by both a
 * Guid and an Int64 database id, and gives its place in the sort order. The properties cover
 * material, lengths, cut and blade settings, and the scheme the member was sorted under. They also
 * carry per-member flags that control list output and the parent's span and reference values.
 * Instances reach callers through IProductionSortedMemberGroup.Members, grouped by workstation.
 */
using LormeNix.EntityTypes;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.Production
{
    public interface IProductionSortedMember
    {
        /// <summary>
        /// The piece and its parent each have two identifiers, a Guid and an Int64 database id,
        /// exposed as separate properties. ProductionSortOrder gives the member's place in the sort
        /// output.
        /// </summary>
        Guid PieceId { get; }
        Int64 PieceDbId { get; }
        Guid ParentId { get; }
        Int64 ParentDbId { get; }
        int ProductionSortOrder { get; }

        string ExternalLabel { get; }
        string ParentLabel { get; }
        string ParentEntityType { get; }
        EntityTypeMember MemberType { get; }
        string MemberTypeName { get; }
        string MaterialName { get; }
        string MaterialSize { get; }
        string MaterialGrade { get; }
        string MaterialSpecies { get; }
        float MaterialDepth { get; }
        float MaterialWidth { get; }
        string MaterialTreatment { get; }
        int Quantity { get; }
        float OverallLength { get; }
        float TopSideLength { get; }
        float BottomSideLength { get; }
        float LongsideLength { get; }
        float CenterLength { get; }
        float L2Length { get; }
        float ZLength { get; }
        float CutFromLength { get; }
        float PickingLength { get; }
        float PlumbLength { get; }
        float ButtLength { get; }
        float ScarfLength { get; }
        float SeatLength { get; }
        /// <summary>
        /// The cut counts and the six numbered cut lengths and angles are separate properties.
        /// Nothing in the interface ties NumberOfCuts to how many of the six slots hold values.
        /// </summary>
        int NumberOfCuts { get; }
        int NumberOfLeftCuts { get; }
        int NumberOfRightCuts { get; }
        float Cut1Length { get; }
        float Cut2Length { get; }
        float Cut3Length { get; }
        float Cut4Length { get; }
        float Cut5Length { get; }
        float Cut6Length { get; }
        float Cut1Angle { get; }
        float Cut2Angle { get; }
        float Cut3Angle { get; }
        float Cut4Angle { get; }
        float Cut5Angle { get; }
        float Cut6Angle { get; }
        /// <summary>
        /// Each end's bevel is an IBevel, notches form a sequence, and the cut outline is a
        /// Polygon2D from LormeNix.Geometry.
        /// </summary>
        IBevel BevelLeft { get; }
        IBevel BevelRight { get; }
        IEnumerable<INotch> Notches { get; }
        Polygon2D CutPolygon { get; }
        bool UsesTurboWebCutting { get; }
        bool UsesTurboWebStockCutting { get; }
        bool IsRoundedLeft { get; }
        bool IsRoundedRight { get; }
        float TurboWebOverallLength { get; }
        float TopOffsetLeft { get; }
        float TopOffsetRight { get; }
        float SecondOffsetLeft { get; }
        float SecondOffsetRight { get; }
        float ExtensionLeft { get; }
        float ExtensionRight { get; }
        float LengthAutoSaw { get; }
        float HolddownPositionLeft { get; }
        float HolddownPositionRight { get; }
        float InfeedPositionLeft { get; }
        float InfeedPositionRight { get; }
        float LumberStop { get; }
        /// <summary>
        /// The blade properties come in three parallel sets of six: angle, centerline and in-cut
        /// flag. The shared number suffix links one blade across all three sets.
        /// </summary>
        float Blade1Angle { get; }
        float Blade2Angle { get; }
        float Blade3Angle { get; }
        float Blade4Angle { get; }
        float Blade5Angle { get; }
        float Blade6Angle { get; }
        float Blade1Centerline { get; }
        float Blade2Centerline { get; }
        float Blade3Centerline { get; }
        float Blade4Centerline { get; }
        float Blade5Centerline { get; }
        float Blade6Centerline { get; }
        bool IsBlade1InCut { get; }
        bool IsBlade2InCut { get; }
        bool IsBlade3InCut { get; }
        bool IsBlade4InCut { get; }
        bool IsBlade5InCut { get; }
        bool IsBlade6InCut { get; }
        float MetracutTiltLeft { get; }
        float MetracutAngleLeft { get; }
        string MetracutBevelTypeLeft { get; }
        float MetracutTiltRight { get; }
        float MetracutAngleRight { get; }
        string MetracutBevelTypeRight { get; }
        /// <summary>
        /// These hold the names of the sort, scheme and multi-scheme the member falls under. They
        /// mirror the split between schemes and multi-schemes in
        /// IProductionSortProvider.GetSortSchemes.
        /// </summary>
        string SortName { get; }
        string SchemeName { get; }
        string MultiSchemeName { get; }
        int SortOrderInScheme { get; }
        /// <summary>
        /// The volumes are Double, while most member dimensions are float.
        /// </summary>
        Double ActualMemberVolume { get; }
        Double NominalMemberVolume { get; }
        string MemberLocationInTruss { get; }
        string LeftEndLocation { get; }
        string BottomSideLocation { get; }
        string BowIndicator { get; }
        float MemberSlope { get; }
        float JigLocationMinX { get; }
        float JigLocationMaxX { get; }
        string PanelOpeningName { get; }
        float LintelJambLocation { get; }
        float RazerLength { get; }
        float MultiNailTypeLengthLength { get; }
        string MultiNailTypeLengthType { get; }
        string SMIJigCode { get; }
        string SMITrussGroup { get; }
        int SMITrussSequence { get; }
        /// <summary>
        /// From here to SuppressRepeatedTrussMarks, the booleans are list-output options rather
        /// than geometry. Because each member carries its own copy, the values can differ between
        /// members of one group.
        /// </summary>
        bool ShowOnCuttingList { get; }
        bool ShowOnPickingList { get; }
        bool PickingListThisSort { get; }
        bool PickingListWholeJob { get; }
        bool PickingListTrussByTruss { get; }
        bool ShowOnCatcherList { get; }
        bool DrawCutMember { get; }
        bool ShowDividerLines { get; }
        bool UseDittoMarksOnCutting { get; }
        bool CompressionGroupMemberName { get; }
        bool CompressionGroupTrussName { get; }
        bool CompressionGroupJobName { get; }
        bool BringUpLikeMembers { get; }
        bool ShowTForOverallLength { get; }
        bool ShowZForStockLength { get; }
        bool ShowRecordNumbersAtDefaultSpacing { get; }
        bool ShowRecordNumbersEveryTenthRecord { get; }
        bool SuppressRepeatedTrussMarks { get; }
        /// <summary>
        /// The parent span values are double, unlike the float member lengths above.
        /// </summary>
        string JobAndParentReference { get; }
        double ParentSpan { get; }
        double ParentBaseSpan { get; }
        double ParentMaxSpan { get; }
        string StructureReference { get; }
        /// <summary>
        /// The User-prefixed treatment values are separate from MaterialTreatment and sit beside
        /// the camber flag and radius.
        /// </summary>
        string UserTreatmentType { get; }
        string UserTreatmentCode { get; }
        bool UserIsCambered { get; }
        double UserCamberRadius { get; }
    }
}
