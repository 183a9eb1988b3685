namespace LormeNix.Materials.Common
{
    /// <summary> Enumeration of building strap shape codes. Mapped to Structural Details. </summary>
    /// <remarks>
    ///  The order of the list is the same as Legacy Truss
    ///  and will also be synced with Structural Details
    ///  in the future
    ///  There is no index testing going on so adding items to the end should 
    ///  not break anything.
    ///  Ex: gSheetType.Index.SPEC_BRACINGSHEETINDEX.
    ///
    ///  The database column is TINYINT and c# byte will make no issues with db conversion.
    ///  Must watch that our int parse does not stuff a "string" value.
    /// </remarks>
    public enum StrapShapeType
    {
        /// <summary>L Shaped Strap</summary>
        LShape = 1,
        /// <summary>Flat Straps</summary>
        Flat,
        /// <summary>T Shaped Strap</summary>
        TShape,
        // The strap shape a material's part code names "FL" (part 328).
        FurringAngle
    }
}
