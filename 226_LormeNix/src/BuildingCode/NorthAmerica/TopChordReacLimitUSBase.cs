/*
 * Abstract base for US top-chord bearing reaction limits, in which each concrete subclass supplies
 * one bearing detail object per joint arrangement through the abstract properties.
 * GetTCBearingLimit reads the query's JointDetailType, picks the matching detail and hands the
 * whole query to its GetReactionLimits, returning that result unchanged. The class holds no
 * instance state of its own; all limit data lives in the detail objects the subclass returns. A
 * null query, or a joint type with no case in the switch, yields null rather than an exception.
 */
using System;

namespace LormeNix.BuildingCode.NorthAmerica
{
    [Serializable]
    public abstract class TopChordReacLimitUSBase : TopChordReacLimit
    {
        #region Fields
        /// <summary>
        /// Hides the base class's tol with a sixteenth-inch tolerance, so code in this class and
        /// its subclasses that names tol gets this value, while base-class code keeps its own.
        /// </summary>
        [NonSerialized]
        new protected static float tol = LormeNix.Geometry.Utilities.Tolerance.SixteenthInch;
        #endregion Fields
        #region Constructors
        /// <summary>
        /// Protected and empty, so only subclasses build instances, and they must override every
        /// abstract detail property below.
        /// </summary>
        protected TopChordReacLimitUSBase()
        {
        }
        #endregion Constructors
        #region Properties
        /// <summary>
        /// Each property returns the detail that owns the limits for one joint type; the switch
        /// below relies on them to resolve queries, so an override should return a usable object.
        /// </summary>
        protected abstract ITopChordBearingDetail TCF_END_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCF_END
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCF_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCF_BLK_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCF_END_BLK_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCF_END_BLK
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_END_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_END
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_BLK_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_END_BLK_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_END_BLK
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_GAP_END_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_GAP_WEB
        {
            get;
        }
        protected abstract ITopChordBearingDetail TCE_GAP_END
        {
            get;
        }
        protected abstract ITopChordBearingDetail BC_TRIMEND
        {
            get;
        }
        #endregion Properties
        #region ITopChordReacLimit methods
        public override LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.ITopChordReacLimitQueryResult GetTCBearingLimit(LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces.ITopChordReacLimitQueryData queryData)
        {
            // Guards the JointDetailType read below; a missing query gives a null result instead
            // of a NullReferenceException.
            if (queryData == null)
            {
                return null;
            }
            // Dispatch is by enum value only; the selected detail receives the full query, so any
            // other fields such as sizes are interpreted there, not here.
            switch (queryData.JointDetailType)
            {
                case TC_BEARING_DUP.TCE_BLK_WEB:
                    return this.TCE_BLK_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCE_END_BLK:
                    return this.TCE_END_BLK.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCE_END_BLK_WEB:
                    return this.TCE_END_BLK_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCE_GAP_END:
                    return this.TCE_GAP_END.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCE_GAP_END_WEB:
                    return this.TCE_GAP_END_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCE_GAP_WEB:
                    return this.TCE_GAP_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCE_WEB:
                    return this.TCE_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCF_BLK_WEB:
                    return this.TCF_BLK_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCF_END:
                    return this.TCF_END.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCF_END_BLK:
                    return this.TCF_END_BLK.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCF_END_BLK_WEB:
                    return this.TCF_END_BLK_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCF_END_WEB:
                    return this.TCF_END_WEB.GetReactionLimits(queryData);
                case TC_BEARING_DUP.TCF_WEB:
                    return this.TCF_WEB.GetReactionLimits(queryData);
                // The enum member BC_TRIM_END is served by the property spelled BC_TRIMEND.
                case TC_BEARING_DUP.BC_TRIM_END:
                    return this.BC_TRIMEND.GetReactionLimits(queryData);
                // Any joint type not listed above falls through to null, the same result as a null
                // query, so callers must treat null as no limit found.
                default:
                return null;
            }
        }
        #endregion ITopChordReacLimit methods
    }
}
