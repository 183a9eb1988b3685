namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The base of a view's visibility switch settings (what a layout sheet's view ports reset
    /// their switches from).
    /// </summary>
    public abstract class DisplaySwitchViewPropertiesBase : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
    }
}
