using System;
using System.ComponentModel;
using System.Drawing;

using Daldaren.Enums.Wood.Walls;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Serializable so a settings object can be persisted or copied by serialization along with its
    /// contained label settings.
    /// </summary>
    [Serializable]
    public class DisplayEdgeSheathingLabelSettings : DisplayLabelSettingsBase
    {
        /// <summary>
        /// Initializes a new instance of the DisplayEdgeSheathingLabelSettings class. Establishes the contained properties object.
        /// </summary>
        public DisplayEdgeSheathingLabelSettings()
        {
            // ContainedProps is set in every constructor, so GetBaseProperties never returns a
            // fresh null here.
            ContainedProps = new EdgeSheathingLabelSettings();
        }
        
        /// <summary>
        /// Initializes a new instance of the DisplayEdgeSheathingLabelSettings class using the given EdgeSheathingLabelSettings object.
        /// </summary>
        /// <param name="settings">EdgeSheathingLabelSettings object to be copied.</param>
        public DisplayEdgeSheathingLabelSettings(EdgeSheathingLabelSettings settings)
        {
            // Copies the given settings so later edits through this wrapper never change the
            // caller's object.
            ContainedProps = new EdgeSheathingLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            // Fixed category, the same for every instance regardless of the contained settings.
            get { return LabelSettingCategory.WOOD_WALL_EDGE_SHEATHING; }
        }

        /// <summary>
        /// The override only forwards to the base property; it exists to mark the template hidden
        /// from the property grid.
        /// </summary>
        [Browsable(false)]
        public override DisplayLabelTemplateBuilder DisplayTemplate
        {
            get
            {
                return base.DisplayTemplate;
            }
            set
            {
                base.DisplayTemplate = value;
            }
        }

        /// <summary>
        /// Gets the properties Type Name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // Type name and display name use the same localized string, so both show the same
            // text.
            get { return Strings.Text(Strings.ID.VEW_Edgesheathing); }
        }

        /// <summary>
        /// Gets the properties name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.VEW_Edgesheathing); }
        }

        /// <summary>
        /// Gets the base properties.
        /// </summary>
        /// <returns>PropertiesBase object with the properties of DisplayEdgeSheathingLabelSettings.</returns>
        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        /// <summary>
        /// Gets the icon for this display property type.
        /// </summary>
        /// <returns>Image for this display property type.</returns>
        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("wall.inputSheetZone.ico");
        }
    }
}
