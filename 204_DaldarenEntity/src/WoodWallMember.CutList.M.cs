namespace Daldaren.Entity
{
    /// <summary>A wood wall member is listed in its wall's cut list by its material list entry.</summary>
    public partial class WoodWallMember : IDisplayInWallCutList
    {
    }
}
