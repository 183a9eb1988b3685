using Daldaren.Member;

namespace Daldaren.Shared.DisplayProperties
{
    public sealed partial class MetalTiePlateInputProperties
    {
        /// <summary>True when the wall ties the splices of its plate rows with metal plates by itself when it is framed.</summary>
        public bool GenerateAutomaticMetalTiePlates { get; set; }

        /// <summary>
        /// How plates are applied to a plate row of the given kind: the very top, top, bottom or
        /// very bottom plates' settings; any other member takes the settings of plates placed in
        /// elevation.
        /// </summary>
        public PlateAttachmentProperties GetPlateAttachmentProperties(MemberType plateType)
        {
            switch (plateType)
            {
                case MemberType.VTplate:
                case MemberType.VeryTopPlate:
                    return VeryTopPlate;
                case MemberType.TopPlate:
                    return TopPlate;
                case MemberType.BottomPlate:
                    return BottomPlate;
                case MemberType.VBplate:
                    return VeryBottomPlate;
                default:
                    return ElevationAttachment;
            }
        }
    }
}
