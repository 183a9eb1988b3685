namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a wall member's material is turned in the wall (a wall member's settings hold it; part
    /// 204's components pick it). Each name keeps the material as it comes (its depth across the
    /// wall, its width in the wall's elevation), except <c>Flat</c>, <c>BuildEdgeUp</c>,
    /// <c>FlipRight</c> and <c>FaceRight</c>, which turn it a quarter (its width across the wall,
    /// its depth in elevation), as the headers, plates, sills and pockets that pick them lay their
    /// plies; see <see cref="WallMemberProperties.IsTurned"/>.
    /// </summary>
    public enum OrientationModification
    {
        None,
        Normal,
        NoChange,
        Fixed,
        DefaultOrLostControl,
        StandardOrientation,
        Strong,
        OnEdge,
        SelfLeft,
        OrientAsIs,
        Portrait,
        Flat,
        BuildEdgeUp,
        FlipRight,
        FaceRight
    }
}
