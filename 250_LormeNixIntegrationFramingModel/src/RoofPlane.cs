using System;

namespace LormeNix.Integration.FramingModel
{
    [Serializable()]
    /// <summary>
    /// Represents a Roof Plane.
    /// </summary>
    public class RoofPlane : ModelEntityItem, IRoofPlane
    {
        /// <summary>
        /// The pitch of the roof plane.
        /// </summary>
        public float Pitch
        {
            get;
            set;
        }

        /// <summary>
        /// A stored value that is not computed from the pitch or from pieces.
        /// </summary>
        public float Area{ get; set; }
    }
}
