/*
 * Roles a wall member can take, from studs and plates to headers, sills, nailers and bracing.
 * Values are implicit, from AngledStud at 0 to MetalStrapping at 43, so inserting a member shifts
 * each value after it and changes the meaning of any stored number.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum ComponentPieceWallMemberType
    {
        AngledStud,
        Backer,
        Beam,
        Nog,
        BottomPlate,
        Bracing,
        Cap,
        CornerPost,
        CriticalStud,
        NailingStud,
        EndPadding,
        Filler,
        FillerBottomNailer,
        FillerCripple,
        FillerTopNailer,
        FireBlock,
        FlatStud,
        Header,
        HeaderBottomNailer,
        HeaderCap,
        HeaderCripple,
        HeaderPlate,
        HeaderTopNailer,
        JackStud,
        Block,
        FlatBlock,
        KingStud,
        PackingStud,
        Pad,
        Post,
        RippedStud,
        Rung,
        SafetyRail,
        HeaderSill,
        WindowSill,
        BottomNailerSill,
        CrippleSill,
        StripBracing,
        Stud,
        TopPlate,
        VeryBottomPlate,
        VeryTopPlate,
        Wood,
        MetalStrapping
    }
}
