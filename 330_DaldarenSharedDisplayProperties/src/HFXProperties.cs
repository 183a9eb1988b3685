using System;
using System.Reflection;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings that only one kind of shear panel has, beside the ones every shear panel has
    /// (part 204 reads a HardyFrame HFX panel's through them when it brings an old job up to date).
    /// </summary>
    public partial class ShearPanelProperties
    {
        private PropertiesBase panelSubTypeProperties;

        /// <summary>
        /// The settings of the panel's own kind (an HFX panel's <see cref="HFXProperties"/>), or
        /// null when its kind has none.
        /// </summary>
        public PropertiesBase PanelSubTypeProperties
        {
            get { return panelSubTypeProperties; }
            set { panelSubTypeProperties = value; }
        }
    }

    /// <summary>
    /// The settings of a HardyFrame HFX shear panel: the base the panel stands on.
    /// </summary>
    [Serializable]
    public class HFXProperties : PropertiesBase
    {
        /// <summary>
        /// The HFX panel bases. A base no longer made carries <see cref="ObsoleteAttribute"/>; part
        /// 204 replaces it, in an old job, with the current <see cref="HFX303P35"/>.
        /// </summary>
        public enum HFXMaterialType
        {
            HFX303P35
        }

        public HFXProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>The base the panel stands on.</summary>
        public HFXMaterialType BaseMaterial { get; set; }

        public override void InitializeDefaultValues()
        {
            BaseMaterial = HFXMaterialType.HFX303P35;
        }
    }

    public static class HFXMaterialTypeExtensions
    {
        /// <summary>
        /// Whether the base is no longer made: its enum member carries <see cref="ObsoleteAttribute"/>.
        /// </summary>
        public static bool IsObsolete(this HFXProperties.HFXMaterialType material)
        {
            FieldInfo field = typeof(HFXProperties.HFXMaterialType).GetField(material.ToString());
            return field == null || field.GetCustomAttribute<ObsoleteAttribute>() != null;
        }
    }
}
