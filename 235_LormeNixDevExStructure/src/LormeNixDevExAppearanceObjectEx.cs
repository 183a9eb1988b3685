using DevExpress.Utils;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class AppearanceObjectEx, the appearance of a grid column's
    /// cells.
    /// </summary>
    public class LormeNixDevExAppearanceObjectEx : LormeNixDevExAppearanceObject
    {
        public LormeNixDevExAppearanceObjectEx(AppearanceObjectEx appearance)
            : base(appearance)
        {
        }

        internal AppearanceObjectEx WrappedAppearanceObjectEx => (AppearanceObjectEx)WrappedAppearanceObject;
    }
}
