using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings behind a view's switch scheme: its visibility switches.
    /// </summary>
    [Serializable]
    public class SwitchViewProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public SwitchInfoCollection SwitchInfoCollection { get; set; } = new SwitchInfoCollection();

        public override void InitializeDefaultValues()
        {
            SwitchInfoCollection = new SwitchInfoCollection();
        }
    }

    /// <summary>
    /// The display properties of a kind of view's switch scheme, as the job makes them.
    /// </summary>
    public abstract class DisplaySwitchViewPropertiesBase
    {
        public SwitchViewProperties Properties { get; set; } = new SwitchViewProperties();

        /// <summary>
        /// The kind of view the scheme is for.
        /// </summary>
        public abstract ViewType View { get; }

        /// <summary>
        /// Whether the scheme is a layout sheet viewport's (part 020's switch schemes).
        /// </summary>
        public bool IsViewPortSetting { get; set; }

        /// <summary>
        /// The display properties type of the view kind's scheme; null when it has none (only the
        /// projection view's scheme is held here).
        /// </summary>
        public static Type GetSchemeDisplayType(ViewType viewType)
        {
            return viewType == ViewType.ProjectionView ? typeof(DisplaySwitchProjectionViewProperties) : null;
        }
    }

    /// <summary>
    /// The switch scheme of the 3D (projection) view.
    /// </summary>
    public class DisplaySwitchProjectionViewProperties : DisplaySwitchViewPropertiesBase
    {
        public override ViewType View
        {
            get { return ViewType.ProjectionView; }
        }
    }

    /// <summary>
    /// The switch scheme of a wall's elevation view (the panel elevation reports turn its
    /// switches on and off).
    /// </summary>
    public class DisplaySwitchElevationViewProperties : DisplaySwitchViewPropertiesBase
    {
        public override ViewType View
        {
            get { return ViewType.Elevation; }
        }
    }
}
