using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessModel;
using StrappingAttachment = LormeNix.Integration.FramingModel.StrappingAttachment;


namespace LormeNix.Integration.FramingModel.Implementation
{
    /// <summary>
    /// Represents a rock-ship piece of bracing.  In most frames, these will intersect a number of members, but at the time
    /// of this being defined, we only support storing a single line for this component, which should be adjusted for the
    /// actual center of the material.  Once we start intersecting this line with 1 or more entities, we may want to
    /// store a companion profile that allows us to actually recreate all of the missing area between the support member
    /// intersections that are currently not communicated via this interface - or perhaps those interseted stud separations
    /// should be represented independantly (as I believe they ultimately are in the model area right now).
    /// </summary>
    [Serializable]
    public class ShearPanelWoodComponent : WoodWallComponent, IShearPanelWoodComponent
    {
        /// <summary>
        /// Adds shear-panel details on top of the inherited wood wall component; all fields start
        /// at their type defaults, and the strings start null.
        /// </summary>
        private ShearPanelType shearComponentType;
        private string model;
        private PlacementType placementType;
        private PanelMaterialFabricationType fabricationType;
        private StrappingAttachment strappingAttachment;
        private String strappingMaterial; 

        /// <summary>
        /// Relies entirely on the base constructor; none of the shear-specific values are set here.
        /// </summary>
        public ShearPanelWoodComponent() : base()
        {
        }
        
        /// <summary>
        /// type of shear panel
        /// </summary>
        public ShearPanelType ShearComponentType
        {
            get { return this.shearComponentType; }
            set { this.shearComponentType = value; }
        }

        /// <summary>
        /// model of the panel
        /// </summary>
        public string Model
        {
            get { return this.model; }
            set { this.model = value; }
        }

        /// <summary>
        /// returns or sets placement type for the shear panel
        /// </summary>
        public PlacementType PlacementType
        {
            get { return this.placementType; }
            set { this.placementType = value; }
        }

        /// <summary>
        /// Fabrication type
        /// </summary>
        public PanelMaterialFabricationType FabricationType
        {
            get { return fabricationType; }
            set { fabricationType = value; }
        }

        public StrappingAttachment StrappingAttachment
        {
            get { return strappingAttachment; }
            set { strappingAttachment = value; }
        }
        public string StrappingMaterial
        {
            get { return strappingMaterial; }
            set { strappingMaterial = value; }
        }
    }
}
