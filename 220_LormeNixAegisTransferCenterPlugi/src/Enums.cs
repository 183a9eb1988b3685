using System.Xml.Serialization;

namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Values illustrating what type of bearing material is used.
    /// </summary>
    public enum BearingMaterial
    {
        /// <summary>
        /// Concrete is value 0, so a detail with no material set reads and prints as Concrete.
        /// </summary>
        Concrete,
        GroutedCMU,
        HollowCMU,
        LightGauge,
        StructSteel,
        Wood
    }

    /// <summary>
    /// Values illustrating bearing information.
    /// </summary>
	public enum BearingInfo
	{
        Invalid,
		OnLayout,
		SeparateFile
	}    

    /// <summary>
    /// Values illustrating bearing direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// None is value 0, but detail directions default to Up instead.
        /// </summary>
        None,
        Up,
        Down,
        Horizontal
    }
}
