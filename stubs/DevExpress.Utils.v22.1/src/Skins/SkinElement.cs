// Stand-in for DevExpress.Skins.SkinElement (DevExpress.Utils.v22.1): a part of a skin; no skin is drawn, so every element has the plain margins of the Windows Forms controls.

namespace DevExpress.Skins
{
    public class SkinElement
    {
        public SkinPaddingEdges ContentMargins { get; } = new SkinPaddingEdges(8, 3, 8, 3);
    }
}
