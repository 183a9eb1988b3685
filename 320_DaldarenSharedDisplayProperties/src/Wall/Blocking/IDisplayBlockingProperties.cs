namespace Daldaren.Shared.DisplayProperties.Wall.Blocking
{
    /// <summary>
    /// A row of blocking's settings as the grid shows them (what a blocking setting's
    /// CreateDisplayProps gives): the settings it edits, which the blocking component takes back
    /// when the grid hands the display settings to it (part 204's accessory and seam blocking).
    /// </summary>
    public interface IDisplayBlockingProperties
    {
        IBlockingProperties Properties { get; }
    }
}
