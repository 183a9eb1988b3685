namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using System;
    using LormeNix.Analogs;
    using LormeNix.DisplayProperties;
    using LormeNix.Geometry;
    using LormeNix.ModeledTruss;

    /// <summary>
    /// Engine support for getting and setting <see cref="JointInfoDisplayProperties"/>
    /// </summary>
    public abstract class JointInfoDisplayProvider : LormeNix.TrussDesignEngine.DisplayPropertiesProviders.DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="JointInfoDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get 
            { 
                return DisplayPropertiesIdentifier.JointInfoDisplayProperties; 
            }
        }

        /// <summary>
        /// Gets the Type
        /// </summary>
        public abstract Type Type { get; }

        /// <summary>
        /// Returns true if the <paramref name="loc"/> is on a joint.
        /// </summary>
        /// <param name="loc">the location</param>
        /// <param name="truss">the truss containing the joint</param>
        /// <param name="jointID">output jointID</param>
        /// <returns>true if the location is on the joint</returns>
        public abstract bool IsOnJoint(
            Point2D loc, 
            LormeNix.ModeledTruss.IModeledTrussFrame truss, 
            out int jointID);

        /// <summary>
        /// Gets the display properties for fixities from the <paramref name="truss"/>'s joint identified
        /// by <paramref name="jointID"/>
        /// </summary>
        /// <param name="jointID">the jointID</param>
        /// <param name="truss">the truss containing the joint</param>
        /// <returns>the display properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetJointMemberFixitiesDisplayProperties(
            int jointID, 
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Sets the <paramref name="displayProperties"/> for the <paramref name="truss"/>'s joint fixities
        /// </summary>
        /// <param name="displayProperties">the display properties</param>
        /// <param name="truss">the truss containing the joint</param>
        /// <returns>true if set, false if failed</returns>
        public abstract bool SetJointMemberFixitiesDisplayProperties(
            LormeNix.DisplayProperties.IDisplayProperties displayProperties, 
            LormeNix.ModeledTruss.IModeledTrussFrame truss);
    }
}
