using LormeNix.Foundation.Utilities.Numeric;
using System;

namespace LormeNix.Utilities.Defaults
{
    /// <summary>
    /// US version of AlmedexLimitsBase
    /// </summary>
    public class AlmedexLimitsUS : AlmedexLimitsBase
    {
        #region Member variables
        /// <summary>
        /// Created lazily by Instance on first read and shared after that. The public constructor
        /// still allows separate instances.
        /// </summary>
        static private AlmedexLimitsUS instance = null;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AlmedexLimitsUS()
        {
        }

        #region Implementation of AlmedexLimitsBase
        /// <summary>
        /// Span hard limit check flag - US
        /// </summary>
        public override bool MIL_SPAN_CHECKLIMIT
        {
            get
            {
                // Span is range-checked in the US version, unlike the Canadian one. Its bounds and
                // messages come from the base.
                return true;
            }
        }

        /// <summary>
        /// Minimum hard limit Uplift for first LC value - US
        /// </summary>
        public override float MIL_UPLIFT_FIRST_LC_MIN
        {
            get
            {
                // The inclusive range is -1000 to 1000, twice the Canadian range: 1000 passes and
                // 1000.5 fails.
                return -1000;
            }
        }

        /// <summary>
        /// Maximum hard limit Uplift for first LC value - US
        /// </summary>
        public override float MIL_UPLIFT_FIRST_LC_MAX
        {
            get
            {
                return 1000;
            }
        }

        /// <summary>
        /// Uplift for first LC hard limit check flag - US
        /// </summary>
        public override bool MIL_UPLIFT_FIRST_LC_CHECKLIMIT
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uplift for first LC hard limit error message flag - US
        /// </summary>
        public override string MIL_UPLIFT_FIRST_LC_SHORT_MESSAGE_ID
        {
            get
            {
                return "Uplift for first LC exceeds limits";
            }
        }

        /// <summary>
        /// Uplift for first LC hard limit error message flag - US
        /// </summary>
        public override string MIL_UPLIFT_FIRST_LC_LONG_MESSAGE_ID
        {
            get
            {
                return "Uplift for first LC exceeds limits";
            }
        }

        /// <summary>
        /// Implementation of Singleton pattern
        /// </summary>
        static public AlmedexLimitsUS Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AlmedexLimitsUS();
                }

                return instance;
            }
        }

        /// <summary>
        /// Checks the specified value against the specified hard limit.
        /// </summary>
        /// <typeparam name="T">type of value</typeparam>
        /// <param name="value">The value to check.</param>
        /// <param name="ID">The identifier of which hard limit to check.</param>
        /// <returns>A AlmedexLimitsResult of the results of the check.</returns>
        public override AlmedexLimitsResult<T> CheckLimit<T>(T value, MILIMITS_ID ID)
        {
            // Only an MLR_NOT_FOUND result from the base reaches the switch below. A case here for
            // an id the base resolves is never reached.
            AlmedexLimitsResult<T> result = base.CheckLimit<T>(value, ID);

            // If the id was found in base, the result is set.
            if (result.retValue != MILIMITS_RETURN_VALUE.MLR_NOT_FOUND)
            {
                // Return the result.
                return result;
            }

            // Seach on the defined limits id.
            switch (ID)
            {
                // Span hard limit id defined in the base.
                case MILIMITS_ID.MLI_SPAN:
                    result.checkLimit = MIL_SPAN_CHECKLIMIT;
                    // Convert.ChangeType converts the bound to T. A non-IConvertible T throws, and
                    // integer targets get rounded float bounds.
                    result.max = (T)Convert.ChangeType(MIL_SPAN_MAX, typeof(T));
                    result.min = (T)Convert.ChangeType(MIL_SPAN_MIN, typeof(T));
                    result.messageID = MIL_SPAN_SHORT_MESSAGE_ID;
                    result.messageIDLong = MIL_SPAN_LONG_MESSAGE_ID;
                    break;
                // Uplift for first LC hard limit id defined in the base.
                case MILIMITS_ID.MLI_UPLIFT_FIRST_LC:
                    result.checkLimit = MIL_UPLIFT_FIRST_LC_CHECKLIMIT;
                    result.max = (T)Convert.ChangeType(MIL_UPLIFT_FIRST_LC_MAX, typeof(T));
                    result.min = (T)Convert.ChangeType(MIL_UPLIFT_FIRST_LC_MIN, typeof(T));
                    result.messageID = MIL_UPLIFT_FIRST_LC_SHORT_MESSAGE_ID;
                    result.messageIDLong = MIL_UPLIFT_FIRST_LC_LONG_MESSAGE_ID;
                    break;
                // Unknown ids return the base result unchanged, still MLR_NOT_FOUND.
                default:
                    // A hard limit type wasn't found, unknown, return the result.
                    return result;
            }

            // Set result to failed.
            result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;

            // Not checking the limit, return the result passed.
            if (!result.checkLimit)
            {
                // A disabled check passes regardless of the value.
                result.retValue = MILIMITS_RETURN_VALUE.MLR_PASSED;
                return result;
            }

            // MLR_FAILED is preset above, so any value outside min..max (both inclusive) returns
            // as failed.
            Numeric<T> valueN = (Numeric<T>)value;
            // Check to see if the value is greater than max, or less than the min.
            if (valueN <= (Numeric<T>)result.max && valueN >= (Numeric<T>)result.min)
            {
                result.retValue = MILIMITS_RETURN_VALUE.MLR_PASSED;
                // It passed, return the result.
                return result;
            }

            // It failed, return the result.
            return result;
        }
        #endregion
    }
}
