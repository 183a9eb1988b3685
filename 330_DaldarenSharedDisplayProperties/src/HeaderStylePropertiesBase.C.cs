namespace Daldaren.Shared.DisplayProperties
{
    public abstract partial class HeaderStylePropertiesBase
    {
        /// <summary>The style's name as a library setting (its Name; part 204's header frames a "Solid" style from its own plies).</summary>
        public string SettingName => Name;
    }
}
