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

        /// <summary>
        /// The font the cells are drawn with: the appearance's own, else the default font.
        /// </summary>
        public System.Drawing.Font GetFont()
        {
            return WrappedAppearanceObjectEx.Font;
        }
    }
}
