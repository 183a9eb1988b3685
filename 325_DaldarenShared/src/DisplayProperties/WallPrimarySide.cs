namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The face of a wall that is its primary side (part 204's wood wall is framed, sheathed and
    /// labelled from it): the face on the left looking from the wall's start to its end, or the one
    /// on the right. The callers name each face under several names; they follow the wall settings'
    /// own sides, where the primary face is the left, the front.
    /// </summary>
    public enum WallPrimarySide
    {
        Left = 0,
        Right = 1,
        PrimaryLeft = Left, LeftPrimarySide = Left, Primary = Left, Front = Left, Interior = Left,
        CCSide = Left, ManualEntry = Left,
        PrimaryRight = Right, RightSide = Right, Secondary = Right, Back = Right, Exterior = Right
    }
}
