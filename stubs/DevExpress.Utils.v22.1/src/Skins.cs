// Stand-in for DevExpress.LookAndFeel and DevExpress.Skins: the skin a form or control asks to be
// drawn in, and the margins of a skin element. No skin is drawn: every skin has the plain margins
// of the Windows Forms controls the stand-ins derive from.
using System.Collections.Generic;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "DevExpress Style";

        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.Skins
{
    using DevExpress.LookAndFeel;

    public class SkinPaddingEdges
    {
        public SkinPaddingEdges(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
        public int Width => Left + Right;
        public int Height => Top + Bottom;
    }

    public class SkinElement
    {
        public SkinPaddingEdges ContentMargins { get; } = new SkinPaddingEdges(8, 3, 8, 3);
    }

    public class Skin
    {
        private readonly Dictionary<string, SkinElement> _elements = new Dictionary<string, SkinElement>();

        public SkinElement this[string elementName]
        {
            get
            {
                if (!_elements.TryGetValue(elementName, out SkinElement element))
                    _elements[elementName] = element = new SkinElement();
                return element;
            }
        }
    }

    public static class CommonSkins
    {
        public const string SkinGroupPanelCaptionTop = "GroupPanelCaptionTop";

        private static readonly Dictionary<string, Skin> _skins = new Dictionary<string, Skin>();

        public static Skin GetSkin(UserLookAndFeel lookAndFeel)
        {
            string name = lookAndFeel?.SkinName ?? string.Empty;
            lock (_skins)
            {
                if (!_skins.TryGetValue(name, out Skin skin))
                    _skins[name] = skin = new Skin();
                return skin;
            }
        }
    }
}
