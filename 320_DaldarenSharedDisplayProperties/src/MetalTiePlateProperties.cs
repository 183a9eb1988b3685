using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>The faces of a plate a metal tie plate is applied to.</summary>
    public enum PlateFaceApplication
    {
        None,
        Primary,
        Secondary,
        Both
    }

    /// <summary>How metal tie plates are applied to one row of plates.</summary>
    [Serializable]
    public sealed class PlateAttachmentProperties
    {
        public PlateFaceApplication Application { get; set; }
    }

    /// <summary>
    /// Where metal tie plates are put: on which faces of each row of plates (plan input), or on
    /// the members in elevation.
    /// </summary>
    [Serializable]
    public sealed partial class MetalTiePlateInputProperties
    {
        public MetalTiePlateInputProperties()
        {
        }

        public MetalTiePlateInputProperties(MetalTiePlateInputProperties source)
        {
            if (source == null)
                return;
            IsPlanInputMode = source.IsPlanInputMode;
            VeryTopPlate = source.VeryTopPlate;
            TopPlate = source.TopPlate;
            BottomPlate = source.BottomPlate;
            VeryBottomPlate = source.VeryBottomPlate;
            ElevationAttachment = source.ElevationAttachment;
            GenerateAutomaticMetalTiePlates = source.GenerateAutomaticMetalTiePlates;
        }

        /// <summary>True when the plates are placed from the plan view.</summary>
        public bool IsPlanInputMode { get; set; }

        public PlateAttachmentProperties VeryTopPlate { get; set; } = new PlateAttachmentProperties();

        public PlateAttachmentProperties TopPlate { get; set; } = new PlateAttachmentProperties();

        public PlateAttachmentProperties BottomPlate { get; set; } = new PlateAttachmentProperties();

        public PlateAttachmentProperties VeryBottomPlate { get; set; } = new PlateAttachmentProperties();

        /// <summary>How plates placed in elevation are applied.</summary>
        public PlateAttachmentProperties ElevationAttachment { get; set; } = new PlateAttachmentProperties();
    }

    /// <summary>One metal tie plate: the faces it is applied to.</summary>
    [Serializable]
    public sealed class MetalTiePlateProperties
    {
        public MetalTiePlateProperties()
        {
        }

        public MetalTiePlateProperties(MetalTiePlateInputProperties input, PlateAttachmentProperties attachment)
        {
            Application = attachment?.Application ?? PlateFaceApplication.None;
        }

        public PlateFaceApplication Application { get; set; }
    }
}
