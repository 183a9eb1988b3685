namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
    using LormeNix.Geometry;
    using LormeNix.ModeledTruss;
    using LormeNix.Pieces;
    using LormeNix.TrussDesignEngine.Commands;
    /// <summary>
    /// Engine support for getting and setting HingeDetailDisplayProperties
    /// </summary>
    public abstract class HingeDetailDisplayProvider : DisplayPropertiesProvider
    {
        /// <summary>
        /// The identifier for <see cref="HingeDetailDisplayProvider"/>
        /// </summary>
        public override DisplayPropertiesIdentifier DisplayPropertiesProviderID
        {
            get 
            { 
                return DisplayPropertiesIdentifier.HingeDetailDisplayProperties; 
            }
        }

        /// <summary>
        /// Sets whether Hinge Details can be created and managed due to current licensing
        /// </summary>
        /// <param name="licenseLevel">the license level as enum value</param>
        public abstract void SetHingeDetailToolLicenseLevel(HingeDetailToolLicenseLevel licenseLevel);

        /// <summary>
        /// Gets whether Hinge Details can be created and managed due to current licensing
        /// </summary>
        /// <returns>the license level as enum value</returns>
        public abstract HingeDetailToolLicenseLevel GetHingeDetailToolLicenseLevel();

        /// <summary>
        /// Gets the properties for the given truss's <paramref name="hingeDetail"/>
        /// </summary>
        /// <param name="hingeDetail">the hingeDetail to get properties for</param>
        /// <param name="truss">the truss containing the hingeDetail</param>
        /// <returns>the properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetHingeDetailDisplayProperties(
            IHingeDetailInfo hingeDetail,
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Gets the properties for the given truss's <paramref name="detailType"/> detail on the <paramref name="joint"/>
        /// at <paramref name="point"/>
        /// </summary>
        /// <param name="detailType">the detail type of the detail to get properties for</param>
        /// <param name="joint">the joint where the detail is applied</param>
        /// <param name="point">the point on the joint where the detail is applied</param>
        /// <param name="truss">the truss containing the hingeDetail</param>
        /// <returns>the properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetHingeDetailDisplayProperties(
            HingeFieldDetailType detailType, 
            LormeNix.Analogs.IJoint2 joint, 
            Point2D point, 
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Gets the properties for the given truss's <paramref name="detailType"/> detail on the <paramref name="member"/>
        /// at <paramref name="point"/>
        /// </summary>
        /// <param name="detailType">the detail type of the detail to get properties for</param>
        /// <param name="member">the member where the detail is applied</param>
        /// <param name="point">the point on the member where the detail is applied</param>
        /// <param name="truss">the truss containing the hingeDetail</param>
        /// <param name="isOnSplice">are the details applied to a splice.</param>
        /// <returns>the properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetHingeDetailDisplayProperties(
            HingeFieldDetailType detailType,
            IWoodMember member,
            Point2D point,
            LormeNix.ModeledTruss.IModeledTrussFrame truss,
            bool isOnSplice);

        /// <summary>
        /// Gets the properties for the given truss's <paramref name="detailType"/> detail on the <paramref name="member1"/> and
        /// <paramref name="member2"/>
        /// </summary>
        /// <param name="detailType">the detail type of the detail to get properties for</param>
        /// <param name="member1">one member where the detail is applied</param>
        /// <param name="member2">another member where the detail is applied</param>
        /// <param name="truss">the truss containing the hingeDetail</param>
        /// <returns>the properties</returns>
        public abstract LormeNix.DisplayProperties.IDisplayProperties GetHingeDetailDisplayProperties(
            HingeFieldDetailType detailType,
            IWoodMember member1,
            IWoodMember member2,
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Returns the hinge detail's type from the display properties
        /// </summary>
        /// <param name="displayProperties">the properties that contain the display info</param>
        /// <returns>hinge field detail type containing the properties</returns>
        public virtual HingeFieldDetailType GetHingeDetailTypeFromProperties(LormeNix.DisplayProperties.IDisplayProperties displayProperties)
        {
            // The default returns the enum's zero value whatever the properties hold, so
            // subclasses that store a type must override it.
            return default(HingeFieldDetailType);
        }

        /// <summary>
        /// Sets the <paramref name="displayProperties"/> for the given truss's <paramref name="hingeDetail"/>
        /// </summary>
        /// <param name="hingeDetail">the hingeDetail to set properties for</param>
        /// <param name="displayProperties">the properties to set</param>
        /// <param name="truss">the truss containing the hingeDetail</param>
        /// <returns>true if succeeded</returns>
        public abstract bool SetHingeDetailDisplayProperties(
            IHingeDetailInfo hingeDetail,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties,
            LormeNix.ModeledTruss.IModeledTrussFrame truss);

        /// <summary>
        /// Determines if the <paramref name="hingeDetail"/> has values that don't match 
        /// the <paramref name="displayProperties"/>
        /// </summary>
        /// <param name="hingeDetail">the hinge detail</param>
        /// <param name="displayProperties">the display properties</param>
        /// <param name="truss">the truss containing the hinge detail</param>
        /// <param name="onlyDetailType">true while comparing for detail type only</param>
        /// <returns>true if the detail's properties don't match</returns>
        public abstract bool DoesHingeDetailDifferFromProperties(
            IHingeDetailInfo hingeDetail,
            LormeNix.DisplayProperties.IDisplayProperties displayProperties,
            ModeledTruss.IModeledTrussFrame truss,
            bool onlyDetailType);
    }
}
