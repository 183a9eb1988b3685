namespace Daldaren.Shared
{
    /// <summary>
    /// The side a wall's bottom plate view is drawn from (the program setting
    /// WallBottomPlateViewSide, and the side a member's bottom outline is taken from): as the wall
    /// is built (from its secondary face), or from outside; Exterior and Outer are other names of
    /// Outside (last).
    /// </summary>
    public enum BottomPlateViewSide
    {
        UseConstruction,
        Outside,
    }
}
