// Part 313's members of the plane's settings (second slice): the roof material, the fascias, the
// heel (offset method, member depth, heel depth) and the plane's details and wind loads.
namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using Daldaren.Materials;
    using Daldaren.ServiceInterfaces;
    using LormeNix.DisplayProperties;
    using LormeNix.Utilities;

    /// <summary>
    /// Which chord a heel is cut on: none, the top or the bottom chord (as the truss reports
    /// read it; the plane's grid offers it too).
    /// </summary>
    public enum eHeelType
    {
        None,
        Top,
        Bottom
    }

    public partial class PropertiesPlane
    {
        [NonSerialized]
        private IPlane masterPlane;

        private RoofMaterialProperties roofMaterialProps;

        /// <summary>
        /// The heel height's range, from none to ten feet.
        /// </summary>
        public static float MinHeelHeight
        {
            get { return 0f; }
        }

        public static float MaxHeelHeight
        {
            get { return Units.TolOneHundredAndTwentyInchToInternal; }
        }

        /// <summary>
        /// A member depth from one inch to four feet.
        /// </summary>
        public static float MinMemberDepth
        {
            get { return Units.TolInchToInternal; }
        }

        public static float MaxMemberDepth
        {
            get { return Units.TolFortyEightInchToInternal; }
        }

        public static float PlaneTagMinimumSize
        {
            get { return Units.TolQuarterInchToInternal; }
        }

        public ePlaneMode Mode { get; set; }

        /// <summary>
        /// The plane's material; it belongs to this plane (its parent), also when one is set.
        /// </summary>
        public RoofMaterialProperties RoofMaterialProps
        {
            get
            {
                if (roofMaterialProps == null)
                    roofMaterialProps = new RoofMaterialProperties();
                roofMaterialProps.ParentPlaneProps = this;
                return roofMaterialProps;
            }
            set { roofMaterialProps = value; }
        }

        public IAutoFasciaProperties AutoFasciaProperties { get; set; }

        public IAutoFasciaProperties AutoStructFasciaProperties { get; set; }

        public eHeelOffsetMethod HeelOffsetMethod { get; set; }

        public eHeelType HeelType { get; set; }

        public BearingCondition BearingCondition { get; set; }

        public float MemberDepth { get; set; }

        /// <summary>
        /// The named depth the heel height is made from, or the custom node (the height typed).
        /// </summary>
        public MaterialDepth HeelMaterialDepth { get; set; }

        public float DepthToMatch { get; set; }

        public float PlaneWindLoad { get; set; }

        public float OverhangWindLoad { get; set; }

        public float PlaneTagSize { get; set; }

        public bool CreateWorklineAssociation { get; set; }

        public string SelectedStepDetailScheme { get; set; }

        public Guid SchemeID { get; set; }

        public ProductSpecificationCollection AdditionalProducts { get; set; }

        /// <summary>
        /// The truss details of the plane's overhang end and heel (part 318's kinds).
        /// </summary>
        public PropertiesBase OverhangEndDetailProperties { get; set; }

        public PropertiesBase HeelDetailProperties { get; set; }

        /// <summary>
        /// The plane a slave plane follows.
        /// </summary>
        public IPlane MasterPlane
        {
            get { return masterPlane; }
            set { masterPlane = value; }
        }

        /// <summary>
        /// With a member depth given, the member must be deeper than its birdsmouth (unless it
        /// bears on a ceiling) and within the depth's range; other methods always hold.
        /// </summary>
        public bool ValidMemberDepthValues
        {
            get
            {
                if (HeelOffsetMethod != eHeelOffsetMethod.SpecifiedMemberDepth && HeelOffsetMethod != eHeelOffsetMethod.SpecifiedPitchMemberDepth)
                    return true;
                if (MemberDepth < MinMemberDepth || MemberDepth > MaxMemberDepth)
                    return false;
                return BearingCondition == BearingCondition.LowerBearingCeiling || Birdsmouth < MemberDepth;
            }
        }

        /// <summary>
        /// The picker of the heel's depth: the heel blocking depths, the current one picked.
        /// </summary>
        public MaterialDepthPicker GetPlnHeelMatDepthPicker(IFacilityAccessor facilityAccessor)
        {
            float size = HeelMaterialDepth == null || HeelMaterialDepth.IsCustomNode ? HeelHeight : HeelMaterialDepth.Size;
            return MaterialDepthPicker.NewInstance(size, MaterialApplicationCategory.RoofMembers_HeelBlocking, true, facilityAccessor);
        }

        /// <summary>
        /// The heel height of a named heel depth: the depth measured plumb at the pitch, less the
        /// butt cut. A custom depth (or a vertical plane) keeps the height typed.
        /// </summary>
        public void RecalculateHeelHeight()
        {
            if (HeelMaterialDepth == null || HeelMaterialDepth.IsCustomNode)
                return;
            double cos = Math.Cos(Pitch);
            if (cos < 1e-6)
                return;
            HeelHeight = Math.Max(MinHeelHeight, Math.Min(MaxHeelHeight, (float)(HeelMaterialDepth.Size / cos) - ButtCut));
        }

        /// <summary>
        /// Sets the pitch; where it is checked, a pitch below flat or past vertical is refused.
        /// </summary>
        public bool ChangePitch(float pitch, bool needsCheck)
        {
            if (needsCheck && (pitch < DefaultConstants.Planes.HorizontalPitch - Units.ToleranceAngle
                || pitch > DefaultConstants.Planes.VerticalPitch + Units.ToleranceAngle))
                return false;
            Pitch = pitch;
            if (HeelMaterialDepth != null)
                RecalculateHeelHeight();
            return true;
        }

        /// <summary>
        /// A copy's details: its own material, fascias and depth; the rest as they are.
        /// </summary>
        private void CopyDetails(PropertiesPlane p)
        {
            Mode = p.Mode;
            roofMaterialProps = p.roofMaterialProps == null ? null : new RoofMaterialProperties(p.roofMaterialProps);
            AutoFasciaProperties = CopyFascia(p.AutoFasciaProperties);
            AutoStructFasciaProperties = CopyFascia(p.AutoStructFasciaProperties);
            HeelOffsetMethod = p.HeelOffsetMethod;
            HeelType = p.HeelType;
            BearingCondition = p.BearingCondition;
            MemberDepth = p.MemberDepth;
            HeelMaterialDepth = p.HeelMaterialDepth == null ? null : new MaterialDepth(p.HeelMaterialDepth);
            DepthToMatch = p.DepthToMatch;
            PlaneWindLoad = p.PlaneWindLoad;
            OverhangWindLoad = p.OverhangWindLoad;
            PlaneTagSize = p.PlaneTagSize;
            CreateWorklineAssociation = p.CreateWorklineAssociation;
            SelectedStepDetailScheme = p.SelectedStepDetailScheme;
            SchemeID = p.SchemeID;
            AdditionalProducts = p.AdditionalProducts;
            OverhangEndDetailProperties = p.OverhangEndDetailProperties;
            HeelDetailProperties = p.HeelDetailProperties;
            masterPlane = p.masterPlane;
        }

        /// <summary>
        /// A new plane puts no fascia in, takes its height from a constant heel and bears on a
        /// wall.
        /// </summary>
        private void InitializeDetails()
        {
            Mode = ePlaneMode.Add;
            roofMaterialProps = null;
            AutoFasciaProperties = new PropertiesPlaneAutoFascia(FasciaType.Gable);
            AutoStructFasciaProperties = new PropertiesPlaneAutoFascia(FasciaType.AutoStructuralFascia);
            HeelOffsetMethod = eHeelOffsetMethod.ConstantHeight;
            HeelType = eHeelType.None;
            BearingCondition = BearingCondition.LowerBearingWall;
            PlaneTagSize = Units.TolSixInchToInternal;
            CreateWorklineAssociation = false;
        }

        private static IAutoFasciaProperties CopyFascia(IAutoFasciaProperties fascia)
        {
            PropertiesPlaneAutoFascia own = fascia as PropertiesPlaneAutoFascia;
            return own == null ? fascia : new PropertiesPlaneAutoFascia(own);
        }
    }
}
