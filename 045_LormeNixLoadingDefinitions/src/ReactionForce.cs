namespace LormeNix.LoadingDefinitions
{
    /// <summary>
    /// A support reaction as a point force at its location along the member.
    /// </summary>
    public class ReactionForce : IConcentratedAnalogForce
    {
        public ReactionForce(float forceX, float forceY, float forceNormal, float location)
        {
            ForceX = forceX;
            ForceY = forceY;
            MagnitudeNormal = forceNormal;
            Location = location;
        }

        public float ForceX { get; private set; }

        public float ForceY { get; private set; }

        public float MagnitudeNormal { get; private set; }

        /// <summary>The vertical part of the reaction.</summary>
        public float MagnitudeVertical
        {
            get { return ForceY; }
        }

        public float Location { get; private set; }
    }
}
