using System;
using System.ComponentModel;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's structure check settings (part 134's load transfer checks).
    /// </summary>
    [Serializable]
    public partial class StructureCheckSettings : PropertiesBase, IStructureCheckSettings
    {
        public bool LoadTransferCheckByElementEnabled { get; set; }

        public float LoadTransferCheckByElementUnderloadLimit { get; set; }

        public float LoadTransferCheckByElementOverloadLimit { get; set; }

        public float LoadTransferCheckByElementMinDifference { get; set; }

        public bool LoadTransferCheckByTestLoadEnabled { get; set; }

        public float LoadTransferCheckByTestLoadUnderloadLimitRatio { get; set; }

        public float LoadTransferCheckByTestLoadOverloadLimitRatio { get; set; }

        public double LoadTransferCheckByTestLoadMaxDifferenceAbsolute { get; set; }

        public float OutlookersCantilever { get; set; }

        /// <summary>
        /// The checks start off.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            LoadTransferCheckByElementEnabled = false;
            LoadTransferCheckByTestLoadEnabled = false;
        }
    }

    /// <summary>
    /// The structure check settings as the job's property grid shows them.
    /// </summary>
    [Serializable]
    public class DisplayStructureCheckSettingsProperties : DisplayPropertiesBase
    {
        private readonly StructureCheckSettings containedProperties;

        public DisplayStructureCheckSettingsProperties()
        {
            containedProperties = new StructureCheckSettings();
            containedProperties.InitializeDefaultValues();
        }

        /// <summary>The settings a job keeps, shown again.</summary>
        public DisplayStructureCheckSettingsProperties(StructureCheckSettings properties)
        {
            containedProperties = properties;
        }

        public override PropertiesBase GetBaseProperties() => containedProperties;

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => "Structure Check Settings";
    }
}
