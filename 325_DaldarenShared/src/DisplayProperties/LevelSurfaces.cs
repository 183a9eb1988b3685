namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Which surface of the floor below a level its height is measured from (a level's height
    /// calculation; parts 185, 186 and 204 ask for it): none (the level's datum), the top of the
    /// floor's sheathing, or as the level's settings give it.
    /// </summary>
    public enum SurfaceBelowLevel
    {
        None,
        TopOfFloorSheathing,
        AS_INPUT
    }

    /// <summary>
    /// Which surface within a level its height is measured to: the top of its floor, above its
    /// platform, or as the level's settings give it.
    /// </summary>
    public enum SurfaceWithinLevel
    {
        TopOfFloor,
        AbovePlatform,
        AS_INPUT
    }
}
