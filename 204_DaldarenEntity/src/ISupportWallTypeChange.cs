namespace Daldaren.Entity
{
    /// <summary>
    /// A wall component that stays when its wall's type is changed (the custom component lists
    /// it). Written from that one user; no caller asks more of it.
    /// </summary>
    public interface ISupportWallTypeChange
    {
    }
}
