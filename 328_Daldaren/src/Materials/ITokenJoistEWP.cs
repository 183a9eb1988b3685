using LormeNix.Materials.Common;


namespace Daldaren.Materials
{
    /// <summary>
    /// Public access to Token Joist EWP Materials
    /// </summary>
    public interface ITokenJoistEWP : ITokenRectangularEWP
    {
        /// <summary>
        /// Represents the value of the flange depth or width value of the Token Joist EWP
        /// </summary>
        float FlangeDepth { get; set; }
        /// <summary>
        /// Represents the value of web thickness of this joist, net value.
        /// </summary>
        float EffectiveWebThickness { get; set; }
    }
}
