/*
 * Holds three top chord reaction limits: with a tie plate, without one, and the tie plate's own
 * limit. The fields are set only in the constructors, and each overload reuses a given value for
 * any limit it is not passed.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
    public class TopChordReactLimitResult : NAEngineeringInterfaces.ITopChordReacLimitQueryResult
    {
        private float _reactionLimitWithoutTiePlate; 
        private float _reactionLimitWithTiePlate;
        private float _tPlateReactionLimit; 

        /// <summary>
        /// One value fills all three limits; for example, 1200 gives 1200 for each getter.
        /// </summary>
        public TopChordReactLimitResult( float reactionLimit )
        {
            _reactionLimitWithTiePlate = reactionLimit;
            _reactionLimitWithoutTiePlate = reactionLimit;
            _tPlateReactionLimit = reactionLimit; 
        }

        /// <summary>
        /// The limit without a tie plate is copied from the limit with one.
        /// </summary>
        public TopChordReactLimitResult(float reactionLimitWithTiePlate, float tplateReactionLimit)
        {
            _reactionLimitWithTiePlate = reactionLimitWithTiePlate;
            _reactionLimitWithoutTiePlate = reactionLimitWithTiePlate;
            _tPlateReactionLimit = tplateReactionLimit;
        }

        /// <summary>
        /// The arguments are in the order with tie plate, tie plate, then without, which differs
        /// from the field order.
        /// </summary>
        public TopChordReactLimitResult(float reactionLimitWithTiePlate, float tplateReactionLimit, float reactionLimitWithoutTiePlate)
        {
            _reactionLimitWithTiePlate = reactionLimitWithTiePlate;
            _reactionLimitWithoutTiePlate = reactionLimitWithoutTiePlate;
            _tPlateReactionLimit = tplateReactionLimit;
        }

        public float ReactionLimitWithoutTiePlate
        {
            get { return _reactionLimitWithoutTiePlate; }
        }

        public float TPlateReactionLimit
        {
            get { return _tPlateReactionLimit; }
        }

        #region ITopChordReacLimitQueryResult Members

        public float ReactionLimitWithTiePlate
        {
            get { return _reactionLimitWithTiePlate; }
        }

        #endregion
    }
}
