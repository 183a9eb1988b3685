using System;
using System.Collections.Generic;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;

namespace Lormenix.Design
{
    // The results a design engine reports for a product: each design value against the control
    // (allowed) value, with the load combination that governs it. Values are kept in internal
    // units; a result passes when its design value does not exceed its control value.

    /// <summary>
    /// A bending moment at a location along the member.
    /// </summary>
    public sealed class Moment
    {
        private float _control, _design, _location;

        private Moment()
        {
        }

        public bool Pass { get { return Math.Abs(_design) <= Math.Abs(_control); } }

        public float ControlMoment(MomentMeasurementUnit momentUnit) { return _control.ConvertToExternal(momentUnit); }

        public float DesignMoment(MomentMeasurementUnit momentUnit) { return _design.ConvertToExternal(momentUnit); }

        public float Location(LengthMeasurementUnit lengthUnit) { return _location.ConvertToExternal(lengthUnit); }

        public LoadCombinationIdentifier ControllingCombination { get; private set; }

        public float LoadDurationFactor { get; private set; }

        public static Moment NewInstance(float control, float design, MomentMeasurementUnit momentUnit, LoadCombinationIdentifier controllingCombination, float loadDurationFactor, float location, LengthMeasurementUnit lengthUnit)
        {
            return new Moment
            {
                _control = control.ConvertToInternal(momentUnit),
                _design = design.ConvertToInternal(momentUnit),
                _location = location.ConvertToInternal(lengthUnit),
                ControllingCombination = controllingCombination,
                LoadDurationFactor = loadDurationFactor,
            };
        }
    }

    /// <summary>
    /// A shear force at a location along the member.
    /// </summary>
    public sealed class Shear
    {
        private float _control, _design, _location;

        private Shear()
        {
        }

        public bool Pass { get { return Math.Abs(_design) <= Math.Abs(_control); } }

        public float ControlShear(ForceMeasurementUnit forceUnit) { return _control.ConvertToExternal(forceUnit); }

        public float DesignShear(ForceMeasurementUnit forceUnit) { return _design.ConvertToExternal(forceUnit); }

        public float Location(LengthMeasurementUnit lengthUnit) { return _location.ConvertToExternal(lengthUnit); }

        public LoadCombinationIdentifier ControllingCombination { get; private set; }

        public float LoadDurationFactor { get; private set; }

        /// <summary>A tapered end cut whose shear could not be checked, so it is left for review.</summary>
        public bool TaperNoteForReviewRequired { get; private set; }

        /// <summary>A tapered end cut that does not meet the criteria of its shear check.</summary>
        public bool TaperNoteNotMeetingCriteria { get; private set; }

        public static Shear NewInstance(float control, float design, ForceMeasurementUnit forceUnit, LoadCombinationIdentifier controllingCombination, float loadDurationFactor, float location, LengthMeasurementUnit lengthUnit)
        {
            return NewInstance(control, design, forceUnit, controllingCombination, loadDurationFactor, location, lengthUnit, false, false);
        }

        public static Shear NewInstance(float control, float design, ForceMeasurementUnit forceUnit, LoadCombinationIdentifier controllingCombination, float loadDurationFactor, float location, LengthMeasurementUnit lengthUnit,
            bool taperNoteForReviewRequired, bool taperNoteNotMeetingCriteria)
        {
            return new Shear
            {
                _control = control.ConvertToInternal(forceUnit),
                _design = design.ConvertToInternal(forceUnit),
                _location = location.ConvertToInternal(lengthUnit),
                ControllingCombination = controllingCombination,
                LoadDurationFactor = loadDurationFactor,
                TaperNoteForReviewRequired = taperNoteForReviewRequired,
                TaperNoteNotMeetingCriteria = taperNoteNotMeetingCriteria,
            };
        }
    }

    /// <summary>
    /// A deflection against its allowed value; the ratios are of the span (L/ratio), and the
    /// deflection passes while its ratio is not below the allowed one.
    /// </summary>
    public sealed class DeflectionResults
    {
        private float _deflection, _shearDeflection, _allowable, _location;

        private DeflectionResults()
        {
        }

        public float CalculatedRatio { get; private set; }

        public float AllowableRatio { get; private set; }

        public LoadCombinationIdentifier ControllingCombination { get; private set; }

        public bool Pass { get { return CalculatedRatio >= AllowableRatio; } }

        public float Deflection(LengthMeasurementUnit lengthUnit) { return _deflection.ConvertToExternal(lengthUnit); }

        /// <summary>The bending part of the deflection; the rest is the shear part.</summary>
        public float FlexuralDeflection(LengthMeasurementUnit lengthUnit) { return (_deflection - _shearDeflection).ConvertToExternal(lengthUnit); }

        public float ShearDeflection(LengthMeasurementUnit lengthUnit) { return _shearDeflection.ConvertToExternal(lengthUnit); }

        public float Allowable(LengthMeasurementUnit lengthUnit) { return _allowable.ConvertToExternal(lengthUnit); }

        public float Location(LengthMeasurementUnit lengthUnit) { return _location.ConvertToExternal(lengthUnit); }

        public static DeflectionResults NewInstance(float deflection, float allowable, float location, LengthMeasurementUnit lengthUnit, float calculatedRatio, float allowableRatio, LoadCombinationIdentifier controllingCombination)
        {
            return new DeflectionResults
            {
                _deflection = deflection.ConvertToInternal(lengthUnit),
                _allowable = allowable.ConvertToInternal(lengthUnit),
                _location = location.ConvertToInternal(lengthUnit),
                CalculatedRatio = calculatedRatio,
                AllowableRatio = allowableRatio,
                ControllingCombination = controllingCombination,
            };
        }

        /// <summary>
        /// A deflection of a bending and a shear part; the deflection is their sum.
        /// </summary>
        public static DeflectionResults NewInstance(float flexuralDeflection, float shearDeflection, float allowable, float location, LengthMeasurementUnit lengthUnit, float calculatedRatio, float allowableRatio, LoadCombinationIdentifier controllingCombination)
        {
            DeflectionResults results = NewInstance(flexuralDeflection + shearDeflection, allowable, location, lengthUnit, calculatedRatio, allowableRatio, controllingCombination);
            results._shearDeflection = shearDeflection.ConvertToInternal(lengthUnit);
            return results;
        }
    }

    /// <summary>
    /// A load-case component of a support reaction.
    /// </summary>
    public sealed class LoadCaseComponentSolution
    {
    }

    /// <summary>
    /// The design of a bearing: the reactions down (Pos) and up (Neg) against their control values
    /// and the bearing lengths needed, with the engine's pass.
    /// </summary>
    public sealed class SupportSolution
    {
        private float _bearingLengthRequired, _bearingLengthWithWebStiffener, _controlBearingLength, _location;
        private float _designReactionPos, _controlReactionPos, _designReactionNeg, _controlReactionNeg, _controlReactionWebStiffenerPos;

        private SupportSolution()
        {
        }

        public bool Pass { get; private set; }

        public float DesignReactionPosLoadDurationFactor { get; private set; }

        public float DesignReactionNegLoadDurationFactor { get; private set; }

        public LoadCombinationIdentifier DesignReactionPosControllingCombination { get; private set; }

        public LoadCombinationIdentifier DesignReactionNegControllingCombination { get; private set; }

        public float BearingLengthRequired(LengthMeasurementUnit lengthUnit) { return _bearingLengthRequired.ConvertToExternal(lengthUnit); }

        public float RequiredBearingLengthWithWebStiffener(LengthMeasurementUnit lengthUnit) { return _bearingLengthWithWebStiffener.ConvertToExternal(lengthUnit); }

        public float ControlBearingLength(LengthMeasurementUnit lengthUnit) { return _controlBearingLength.ConvertToExternal(lengthUnit); }

        public float Location(LengthMeasurementUnit lengthUnit) { return _location.ConvertToExternal(lengthUnit); }

        public float DesignReactionPos(ForceMeasurementUnit forceUnit) { return _designReactionPos.ConvertToExternal(forceUnit); }

        public float ControlReactionPos(ForceMeasurementUnit forceUnit) { return _controlReactionPos.ConvertToExternal(forceUnit); }

        public float DesignReactionNeg(ForceMeasurementUnit forceUnit) { return _designReactionNeg.ConvertToExternal(forceUnit); }

        public float ControlReactionNeg(ForceMeasurementUnit forceUnit) { return _controlReactionNeg.ConvertToExternal(forceUnit); }

        public float ControlReactionWebStiffenerPos(ForceMeasurementUnit forceUnit) { return _controlReactionWebStiffenerPos.ConvertToExternal(forceUnit); }

        // The CSA bearing checks of the single member design engine (part 184): the ratios of the
        // reaction to the bearing resistance Qr and to the secondary bearing resistance Q'r, the
        // factors they were found with, and whether the adjusted bearing length is to be noted.

        public float QRRatio { get; private set; }

        public float QPrimeRRatio { get; private set; }

        /// <summary>True when the bearing resistance Qr, not Q'r, governs the support.</summary>
        public bool QRControls { get { return QRRatio > QPrimeRRatio; } }

        public bool IsEndSupport { get; private set; }

        public bool ShowAdjustedLengthNote { get; private set; }

        public ISupportSolutionDesignBaseParams DesignParams { get; private set; }

        /// <summary>
        /// The support the solution is of.
        /// </summary>
        public ISupport Support { get; private set; }

        public static SupportSolution NewInstance(float bearingLengthRequired, float bearingLengthWithWebStiffener, float controlBearingLength, float location, LengthMeasurementUnit lengthUnit,
            float designReactionPos, float controlReactionPos, float designReactionNeg, float controlReactionNeg, float controlReactionWebStiffenerPos, ForceMeasurementUnit forceUnit,
            float designReactionPosLoadDurationFactor, LoadCombinationIdentifier designReactionPosControllingCombination,
            float designReactionNegLoadDurationFactor, LoadCombinationIdentifier designReactionNegControllingCombination,
            List<LoadCaseComponentSolution> designReactionPosComponents, List<LoadCaseComponentSolution> designReactionNegComponents,
            ISupport support, bool pass, PressureMeasurementUnit pressureUnit, float designCrushingStress, float controlCrushingStress,
            float supportingMemberControlReaction, float maximumReaction)
        {
            return new SupportSolution
            {
                _bearingLengthRequired = bearingLengthRequired.ConvertToInternal(lengthUnit),
                _bearingLengthWithWebStiffener = bearingLengthWithWebStiffener.ConvertToInternal(lengthUnit),
                _controlBearingLength = controlBearingLength.ConvertToInternal(lengthUnit),
                _location = location.ConvertToInternal(lengthUnit),
                _designReactionPos = designReactionPos.ConvertToInternal(forceUnit),
                _controlReactionPos = controlReactionPos.ConvertToInternal(forceUnit),
                _designReactionNeg = designReactionNeg.ConvertToInternal(forceUnit),
                _controlReactionNeg = controlReactionNeg.ConvertToInternal(forceUnit),
                _controlReactionWebStiffenerPos = controlReactionWebStiffenerPos.ConvertToInternal(forceUnit),
                DesignReactionPosLoadDurationFactor = designReactionPosLoadDurationFactor,
                DesignReactionPosControllingCombination = designReactionPosControllingCombination,
                DesignReactionNegLoadDurationFactor = designReactionNegLoadDurationFactor,
                DesignReactionNegControllingCombination = designReactionNegControllingCombination,
                Pass = pass,
                Support = support,
                _designCrushingStress = designCrushingStress.ConvertToInternal(pressureUnit),
                _controlCrushingStress = controlCrushingStress.ConvertToInternal(pressureUnit),
                _supportingMemberControlReaction = supportingMemberControlReaction.ConvertToInternal(forceUnit),
                _maximumReaction = maximumReaction.ConvertToInternal(forceUnit),
            };
        }

        public static SupportSolution NewInstance(float bearingLengthRequired, float bearingLengthWithWebStiffener, float controlBearingLength, float location, LengthMeasurementUnit lengthUnit,
            float designReactionPos, float controlReactionPos, float designReactionNeg, float controlReactionNeg, float controlReactionWebStiffenerPos, ForceMeasurementUnit forceUnit,
            float designReactionPosLoadDurationFactor, LoadCombinationIdentifier designReactionPosControllingCombination,
            float designReactionNegLoadDurationFactor, LoadCombinationIdentifier designReactionNegControllingCombination,
            List<LoadCaseComponentSolution> designReactionPosComponents, List<LoadCaseComponentSolution> designReactionNegComponents,
            ISupport support, bool pass, float supportCapacity, float maximumReaction, float qRRatio, float qPrimeRRatio, bool isEndSupport,
            bool showAdjustedLengthNote, ISupportSolutionDesignBaseParams designParams)
        {
            SupportSolution solution = NewInstance(bearingLengthRequired, bearingLengthWithWebStiffener, controlBearingLength, location, lengthUnit,
                designReactionPos, controlReactionPos, designReactionNeg, controlReactionNeg, controlReactionWebStiffenerPos, forceUnit,
                designReactionPosLoadDurationFactor, designReactionPosControllingCombination, designReactionNegLoadDurationFactor, designReactionNegControllingCombination,
                designReactionPosComponents, designReactionNegComponents, support, pass, PressureMeasurementUnit.PoundsPerSquareInch, 0f, 0f, supportCapacity, maximumReaction);
            solution.QRRatio = qRRatio;
            solution.QPrimeRRatio = qPrimeRRatio;
            solution.IsEndSupport = isEndSupport;
            solution.ShowAdjustedLengthNote = showAdjustedLengthNote;
            solution.DesignParams = designParams;
            return solution;
        }

        // The crushing stresses at the bearing and the largest factored reaction, which the member
        // problem report (part 186) reads; the factory above takes them with the reactions.

        private float _designCrushingStress, _controlCrushingStress, _supportingMemberControlReaction, _maximumReaction;

        /// <summary>The crushing (bearing) stress the support's reaction puts on the member.</summary>
        public float DesignCrushingStress(PressureMeasurementUnit pressureUnit) { return _designCrushingStress.ConvertToExternal(pressureUnit); }

        /// <summary>The crushing stress the member allows at the support.</summary>
        public float ControlCrushingStress(PressureMeasurementUnit pressureUnit) { return _controlCrushingStress.ConvertToExternal(pressureUnit); }

        /// <summary>The reaction the supporting member allows (its capacity).</summary>
        public float SupportingMemberControlReaction(ForceMeasurementUnit forceUnit) { return _supportingMemberControlReaction.ConvertToExternal(forceUnit); }

        /// <summary>The largest factored reaction at the support.</summary>
        public float MaximumReaction(ForceMeasurementUnit forceUnit) { return _maximumReaction.ConvertToExternal(forceUnit); }
    }

    /// <summary>
    /// The factors a bearing check was made with, kept with its support solution.
    /// </summary>
    public interface ISupportSolutionDesignBaseParams
    {
    }

    /// <summary>
    /// The CSA bearing factors: load duration KD, service condition KSCP and the bearing strength FCP.
    /// </summary>
    public interface ISupportSolutionCsaDesignParams : ISupportSolutionDesignBaseParams
    {
        float KD { get; }

        float KSCP { get; }

        float FCP { get; }
    }

    /// <summary>
    /// Whether the secondary bearing (Q'r) checks of supported joists and trusses are skipped, and
    /// whether one was skipped although its load was above the threshold.
    /// </summary>
    public sealed class QPrimeConsiderations
    {
        public QPrimeConsiderations(bool skipQPrimeRJoist, bool skipQPrimeTruss)
        {
            SkipQPrimeRJoist = skipQPrimeRJoist;
            SkipQPrimeTruss = skipQPrimeTruss;
        }

        public bool SkipQPrimeRJoist { get; private set; }

        public bool SkipQPrimeTruss { get; private set; }

        public bool JoistQPrimeRSkippedButNotUnderThreshold { get; set; }

        public bool TrussQPrimeRSkippedButNotUnderThreshold { get; set; }
    }

    /// <summary>
    /// A design value against its control (allowed) value; it passes while the design value does
    /// not exceed the control value.
    /// </summary>
    public abstract class DesignValueCheck
    {
        public float Design { get; internal set; }

        public float Control { get; internal set; }

        public virtual bool Pass { get { return Design <= Control; } }
    }

    /// <summary>
    /// The interaction of shear and moment at a hole.
    /// </summary>
    public sealed class CombinedInteraction : DesignValueCheck
    {
        private CombinedInteraction()
        {
        }

        public static CombinedInteraction NewInstance(float design, float control)
        {
            return new CombinedInteraction { Design = design, Control = control };
        }
    }

    /// <summary>
    /// Whether a hole's size and place are allowed.
    /// </summary>
    public sealed class GeometryValidation
    {
        internal GeometryValidation(bool pass)
        {
            Pass = pass;
        }

        public bool Pass { get; private set; }
    }

    /// <summary>
    /// The design of a hole: shear and moment at it, their interaction and its geometry check. It
    /// stands where its shear is taken.
    /// </summary>
    public sealed class HoleSolution
    {
        private HoleSolution()
        {
        }

        public Shear Shear { get; private set; }

        public Moment Moment { get; private set; }

        public CombinedInteraction CombinedInteraction { get; private set; }

        public GeometryValidation GeometryValidation { get; private set; }

        public bool Pass { get { return Shear.Pass && Moment.Pass && (CombinedInteraction == null || CombinedInteraction.Pass) && GeometryValidation.Pass; } }

        public float Location(LengthMeasurementUnit lengthUnit) { return Shear.Location(lengthUnit); }

        public static HoleSolution NewInstance(Shear shear, Moment moment, CombinedInteraction combinedInteraction, bool passedGeometryValidation)
        {
            return new HoleSolution { Shear = shear, Moment = moment, CombinedInteraction = combinedInteraction, GeometryValidation = new GeometryValidation(passedGeometryValidation) };
        }

        /// <summary>A hole checked for shear and moment alone, its geometry allowed.</summary>
        public static HoleSolution NewInstance(Shear shear, Moment moment)
        {
            return NewInstance(shear, moment, null, true);
        }
    }

    /// <summary>
    /// The vibration (CVC) check: the span it allows as a percentage of the member's.
    /// </summary>
    public sealed class CvcSolution
    {
        private CvcSolution()
        {
        }

        public float Percentage { get; private set; }

        /// <summary>The largest percentage allowed (0: no limit); the check passes while not above it.</summary>
        public float LimitPercentage { get; private set; }

        public bool Pass { get { return LimitPercentage <= 0 || Percentage <= LimitPercentage; } }

        public static CvcSolution NewInstance(float span, float percentage, LengthMeasurementUnit lengthUnit)
        {
            return new CvcSolution { Percentage = percentage };
        }

        public static CvcSolution NewInstance(float span, float percentage, LengthMeasurementUnit lengthUnit, float limitPercentage)
        {
            return new CvcSolution { Percentage = percentage, LimitPercentage = limitPercentage };
        }
    }

    public sealed class WebStiffener
    {
        private float _location;

        private WebStiffener()
        {
        }

        public string Name { get; private set; }

        public float Location(LengthMeasurementUnit lengthUnit) { return _location.ConvertToExternal(lengthUnit); }

        public static WebStiffener NewInstance(string name, float location, LengthMeasurementUnit lengthUnit)
        {
            return new WebStiffener { Name = name, _location = location.ConvertToInternal(lengthUnit) };
        }
    }

    public enum CantileverReinforcementType
    {
        None,
        Overhang,
        Tailspan,
        // The reinforcements of the single member design engine (part 184): one or two sides, single
        // or double OSB or sawn plywood, on the spanning member only or on it and its host.
        OneSidedSingleOsb,
        OneSidedDoubleOsb,
        TwoSidedSingleSp,
        BOTH,
        BothHostAndSpanning,
        OnSpanningOnly,
        DROPPINGEAVE,
        DROPPINGROOF,
    }

    /// <summary>
    /// The reinforcement a cantilever needs at an end of the member; the null instance is none.
    /// </summary>
    public sealed class CantileverReinforcement
    {
        private float _length;

        private CantileverReinforcement()
        {
        }

        public CantileverReinforcementType Type { get; private set; }

        public string Name { get; private set; }

        public float Length(LengthMeasurementUnit lengthUnit) { return _length.ConvertToExternal(lengthUnit); }

        public static CantileverReinforcement NewInstance(CantileverReinforcementType type, string name, float length, LengthMeasurementUnit lengthUnit)
        {
            return new CantileverReinforcement { Type = type, Name = name, _length = length.ConvertToInternal(lengthUnit) };
        }

        public static CantileverReinforcement NullInstance()
        {
            return new CantileverReinforcement { Type = CantileverReinforcementType.None, Name = string.Empty };
        }
    }

    /// <summary>
    /// The web stiffeners and cantilever reinforcements a member needs (no reader takes them back
    /// out of a solution yet).
    /// </summary>
    public sealed class AccessoryDetails
    {
        private AccessoryDetails()
        {
        }

        public static AccessoryDetails NewInstance(IEnumerable<WebStiffener> webStiffeners, CantileverReinforcement reinforcementAtStart, CantileverReinforcement reinforcementAtEnd)
        {
            return new AccessoryDetails();
        }
    }

    /// <summary>
    /// A concentrated load on the member against the load it may carry there.
    /// </summary>
    public sealed class CriticalConcentratedLoad
    {
        private float _load, _allowed;

        private CriticalConcentratedLoad()
        {
        }

        public bool Pass { get { return Math.Abs(_load) <= Math.Abs(_allowed); } }

        public static CriticalConcentratedLoad NewInstance(float load, float allowed, ForceMeasurementUnit forceUnit, float location, LengthMeasurementUnit lengthUnit, LoadCombinationIdentifier controllingCombination, float loadDurationFactor)
        {
            return new CriticalConcentratedLoad { _load = load.ConvertToInternal(forceUnit), _allowed = allowed.ConvertToInternal(forceUnit) };
        }
    }

    /// <summary>
    /// A line load on part of the member against the line load it may carry there.
    /// </summary>
    public sealed class CriticalDistributedLoad
    {
        private float _design, _control;

        private CriticalDistributedLoad()
        {
        }

        public bool Pass { get { return Math.Abs(_design) <= Math.Abs(_control); } }

        public static CriticalDistributedLoad NewInstance(float design, float control, float start, float end, LineLoadMeasurementUnit lineLoadUnit, LengthMeasurementUnit lengthUnit, LoadCombinationIdentifier controllingCombination, float loadDurationFactor)
        {
            return new CriticalDistributedLoad { _design = design.ConvertToInternal(lineLoadUnit), _control = control.ConvertToInternal(lineLoadUnit) };
        }
    }

    /// <summary>
    /// A column's slenderness against its limit.
    /// </summary>
    public sealed class SlendernessRatio : DesignValueCheck
    {
        private SlendernessRatio()
        {
        }

        public static SlendernessRatio NewInstance(float design, float control)
        {
            return new SlendernessRatio { Design = design, Control = control };
        }

        /// <summary>A column's slenderness against the limit of 50 that CSA O86 and the NDS both set.</summary>
        public static SlendernessRatio NewInstance(float design)
        {
            return NewInstance(design, 50f);
        }
    }

    /// <summary>
    /// An interaction formula of a column (compression, bending, tension and their combinations).
    /// It passes while its value does not exceed 1, or its control value where one is given.
    /// </summary>
    public sealed class InteractionResults : DesignValueCheck
    {
        private InteractionResults()
        {
        }

        public override bool Pass { get { return Design <= (Control > 0 ? Control : 1f); } }

        public static InteractionResults NewInstance(float design, float control, string description, LoadCombinationIdentifier controllingCombination)
        {
            return new InteractionResults { Design = design, Control = control };
        }

        /// <summary>An interaction found from a force against the capacity for it.</summary>
        public static InteractionResults NewInstance(float design, float control, string description, LoadCombinationIdentifier controllingCombination,
            float capacity, float force, ForceMeasurementUnit forceUnit, float loadDurationFactor)
        {
            return NewInstance(design, control, description, controllingCombination);
        }
    }

    /// <summary>
    /// The crushing of a column's bearing: its reaction against the control reaction.
    /// </summary>
    public sealed class CrushingResults : DesignValueCheck
    {
        private CrushingResults()
        {
        }

        public override bool Pass { get { return Math.Abs(Design) <= Math.Abs(Control); } }

        public static CrushingResults NewInstance(float designReaction, float controlReaction, float area, AreaMeasurementUnit areaUnit, PressureMeasurementUnit pressureUnit, LoadCombinationIdentifier controllingCombination)
        {
            return new CrushingResults { Design = designReaction, Control = controlReaction };
        }
    }
}
