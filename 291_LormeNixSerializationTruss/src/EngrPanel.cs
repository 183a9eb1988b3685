using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Describes a panel
    /// </summary>
    public sealed class EngrPanel
    {
        #region Constructors
        /// <summary>
        /// Empty constructor
        /// </summary>
        public EngrPanel()
        {
        }

        /// <summary>
        /// Parameter specific constructor
        /// </summary>
        /// <param name="jpStart"></param>
        /// <param name="jpEnd"></param>
        /// <param name="isPanelSheathed"></param>
        /// <param name="bracingPermanent"></param>
        /// <param name="bracingTemporary"></param>
        /// <param name="materialType"></param>
        /// <param name="maximumLocalDeflection"></param>
        /// <param name="maximumGlobalDeflection"></param>
        /// <param name="pDeflConst"></param>
        /// <param name="loadCasePanelFailFlags"></param>
        /// <param name="cumulativePanelFailFlags"></param>
        /// <param name="engrMbrs"></param>
        /// <param name="isKeepTrimZoneVertical"></param>
        /// <param name="bucklingLengthByLoadCase"></param>
        /// <param name="purlinSpacing"></param>
        /// <param name="allowedLocalDeflection"></param>
        /// <param name="allowedGlobalDeflection"></param>
        /// <param name="pnlWarningFlags"></param>
        /// <param name="jointCSI"></param>
        public EngrPanel(EngrJoint jpStart, EngrJoint jpEnd, bool? isPanelSheathed, PanelBracing bracingPermanent, 
                        PanelBracing bracingTemporary, MtrlType? materialType, List<float> maximumLocalDeflection,
                        List<Point2D> maximumGlobalDeflection, DeflectionConstant pDeflConst,
                        PnlFailFlags loadCasePanelFailFlags, PnlFailFlags cumulativePanelFailFlags, 
                        List<EngrMember> engrMbrs, bool? isKeepTrimZoneVertical, List<float> bucklingLengthByLoadCase,
                        float? purlinSpacing, List<float> allowedLocalDeflection, List<float> allowedGlobalDeflection, 
                        PnlWarningFlags pnlWarningFlags, List<float> jointCSI)
        {
            // Every argument is stored by reference as given. The per-load-combination lists for
            // deflections, buckling length and allowed deflection are meant to run parallel, but
            // nothing here checks their lengths.
            this.jpStart = jpStart;
            this.jpEnd = jpEnd;
            this.IsPanelSheathed = isPanelSheathed;
            this.BracingPermanent = bracingPermanent;
            this.BracingTemporary = bracingTemporary;
            this.MaterialType = materialType;
            // The local deflections are floats, while the global deflections are points, so each
            // global entry holds two components.
            this.MaximumLocalDeflection = maximumLocalDeflection;
            this.MaximumGlobalDeflection = maximumGlobalDeflection;
            this.pDeflConst = pDeflConst;
            // The load-case and cumulative fail flags are separate objects, so resetting one does
            // not change the other.
            this.LoadCasePanelFailFlags = loadCasePanelFailFlags;
            this.CumulativePanelFailFlags = cumulativePanelFailFlags;
            // The member list holds EngrMember objects, which in turn refer back to the joints, so
            // the graph can contain cycles.
            this.engrMbrs = engrMbrs;
            this.IsKeepTrimZoneVertical = isKeepTrimZoneVertical;
            this.BucklingLengthByLoadCase = bucklingLengthByLoadCase;
            // The purlin spacing is nullable; null means no spacing was given, which is distinct
            // from zero.
            this.PurlinSpacing = purlinSpacing;
            this.AllowedLocalDeflection = allowedLocalDeflection;
            this.AllowedGlobalDeflection = allowedGlobalDeflection;
            this.PnlWarningFlags = pnlWarningFlags;
            // JointCSI holds the worst CSI for each joint and is used in line detailing.
            this.JointCSI = jointCSI;
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// Gets or sets the starting joint
        /// </summary>
        public EngrJoint jpStart { get; set; }

        /// <summary>
        /// Gets or sets the ending joint
        /// </summary>
        public EngrJoint jpEnd { get; set; }

        /// <summary>
        /// Gets or sets whether or not this panel has sheathing
        /// </summary>
        public bool? IsPanelSheathed { get; set; }

        /// <summary>
        /// Gets or sets the permanent bracing
        /// </summary>
        public PanelBracing BracingPermanent { get; set; }

        /// <summary>
        /// Gets or sets the temporary bracing
        /// </summary>
        public PanelBracing BracingTemporary { get; set; }

        /// <summary>
        /// Gets or sets the material type
        /// </summary>
        public MtrlType? MaterialType { get; set; }

        /// <summary>
        /// Gets or sets the local deflections at each load combination
        /// </summary>
        public List<float> MaximumLocalDeflection { get; set; }

        /// <summary>
        /// Each entry is a point, holding the maximum global deflection in two dimensions for one
        /// load combination.
        /// </summary>
        public List<Point2D> MaximumGlobalDeflection { get; set; }

        /// <summary>
        /// Gets or sets the deflection constant
        /// </summary>
        public DeflectionConstant pDeflConst { get; set; }

        /// <summary>
        /// Gets or sets fail flags for the panel based on load cases
        /// </summary>
        public PnlFailFlags LoadCasePanelFailFlags { get; set; }

        /// <summary>
        /// Gets or sets cumulative fail flags for the panel
        /// </summary>
        public PnlFailFlags CumulativePanelFailFlags { get; set; }

        /// <summary>
        /// Gets or sets the collection of members on the panel
        /// </summary>
        public List<EngrMember> engrMbrs { get; set; }

        /// <summary>
        /// Gets or sets whether or not the panel is trimmed
        /// </summary>
        public bool? IsKeepTrimZoneVertical { get; set; }

        /// <summary>
        /// Gets or sets buckling length at each load combination
        /// </summary>
        public List<float> BucklingLengthByLoadCase { get; set; }

        /// <summary>
        /// The purlin spacing applies to this panel; null leaves it unspecified.
        /// </summary>
        public float? PurlinSpacing { get; set; }

        /// <summary>
        /// Gets or sets allowed local deflection at each load combination
        /// </summary>
        public List<float> AllowedLocalDeflection { get; set; }

        /// <summary>
        /// Gets or sets allowed global deflection at each load combination
        /// </summary>
        public List<float> AllowedGlobalDeflection { get; set; }

        /// <summary>
        /// Gets or sets the applicable panel warning flags
        /// </summary>
        public PnlWarningFlags PnlWarningFlags { get; set; }

        /// <summary>
        /// Gets or sets the worst CSI for each joint, used in line detailing
        /// </summary>
        public List<float> JointCSI { get; set; }
        #endregion Public properties
    }

}
