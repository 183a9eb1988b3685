namespace Daldaren.Entity
{
    internal partial class WoodWall
    {
        /// <summary>Set while the wall's header contact surfaces are listed, when one reaches past the
        /// wall's faces (the header design then treats the header's support as extended).</summary>
        public bool ContainsExtendedHeaderSurface { get; private set; }
    }
}
