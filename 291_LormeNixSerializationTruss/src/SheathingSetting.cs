/*
 * Holds one set of sheathing options as plain settable properties, with no logic of its own. An
 * instance is built in one of two ways: empty, or through the full constructor, which stores each
 * argument in its matching property. The value options are nullable, so an option that was never
 * set can be told apart from a zero or false one.
 */
namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Class for holding sheathing options
    /// </summary>
    public sealed class SheathingSetting
    {
        #region Constructors

        public SheathingSetting()
        {
        }

        /// <summary>
        /// Takes twelve positional parameters, and several neighbouring ones share the type float?.
        /// Swapping two of them still compiles and puts the values in the wrong properties, so
        /// named arguments are the safer way to call it.
        /// </summary>
        public SheathingSetting(
            SheathSideEnum? sheathSide,
            SheathingOptionEnum? sheathingOption,
            int? plies,
            float? leftDistance,
            float? leftPitch,
            float? rightDistance,
            float? rightPitch,
            float? startAt,
            float? endAt,
            LateralRestraint materialInfo,
            float? distanceFromBot,
            bool? extendToMembers )
        {
            SheathSide = sheathSide;
            SheathingOption = sheathingOption;
            Plies = plies;
            LeftDistance = leftDistance;
            LeftPitch = leftPitch;
            RightDistance = rightDistance;
            RightPitch = rightPitch;
            StartAt = startAt;
            EndAt = endAt;
            // Replaces the default LateralRestraint made by the property initializer, so passing
            // null here leaves MaterialInfo null.
            MaterialInfo = materialInfo;
            DistanceFromBot = distanceFromBot;
            ExtendToMembers = extendToMembers;
        }

        #endregion //constructors

        #region properties

        public SheathSideEnum? SheathSide { get; set; }
        public SheathingOptionEnum? SheathingOption { get; set; }
        public int? Plies { get; set; }
        public float? LeftDistance { get; set; }
        public float? LeftPitch { get; set; }
        public float? RightDistance { get; set; }
        public float? RightPitch { get; set; }
        public float? StartAt { get; set; }
        public float? EndAt { get; set; }
        /// <summary>
        /// The initializer runs before any constructor body, so after the parameterless constructor
        /// MaterialInfo is already an object, while every other property is null.
        /// </summary>
        public LateralRestraint MaterialInfo { get; set; } = new LateralRestraint();
        public float? DistanceFromBot { get; set; }
        public bool? ExtendToMembers { get; set; }

        #endregion //properties
    }
}
