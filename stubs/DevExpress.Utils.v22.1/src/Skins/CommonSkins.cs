// Stand-in for DevExpress.Skins.CommonSkins (DevExpress.Utils.v22.1): the skin a look and feel names, and the names of its common elements.
using System.Collections.Generic;
using DevExpress.LookAndFeel;

namespace DevExpress.Skins
{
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
