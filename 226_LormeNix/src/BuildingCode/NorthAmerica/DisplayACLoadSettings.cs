/*
 * Supplies the display settings for the AC load category of North American building code
 * properties, offered only when a truss is attached.
 */
using System.Collections.Generic;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.DisplayProperties;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.TrussBase;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public class DisplayACLoadSettings : DisplaySpecialtyLoadSettings
    {
        #region Constructor(s)

        public DisplayACLoadSettings() : base(null)
        {
        }

        public DisplayACLoadSettings(BuildingCodePropertiesNA data) : base(data)
        {
        }

        public DisplayACLoadSettings(BuildingCodePropertiesNA data, ITruss aTruss, bool allowUIMessages) : base(data, aTruss, allowUIMessages)
        {
        }
        #endregion

        #region Properties

        public override bool Browsable
        {
            // Hidden whenever ATruss is null, so the category shows only when a truss reached the
            // base class.
            get { return ATruss != null; }
        }
        #endregion

        #region Public Methods

        public override LormeNix.Infrastructure.UI.DisplaySettings.IDisplaySettings GetDisplaySettings()
        {
            // Creates new default settings on every call and replaces the stored _displaySettings
            // before the categories are set up on them.
            _displaySettings = DefaultDisplaySettings.Create<BuildingCodePropertiesNA>(false);
            MakeDisplayCategories(_displaySettings);
            return _displaySettings;
        }
       
        #endregion

        #region Protected Methods

        protected List<DisplayCategory> MakeDisplayCategories(IConfigurableDisplaySettings<BuildingCodePropertiesNA> displaySettings)
        {
            // Holds a single category, built by SetupACLoading against the settings passed in.
            return new List<DisplayCategory>
            {
                SetupACLoading(displaySettings),
            };
        }
        #endregion
    }
}
