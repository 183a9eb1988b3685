using LormeNix.Foundation.Utilities.Numeric;
using System;

namespace LormeNix.Utilities.Defaults
{
    /// <summary>
    /// Canadian version of AlmedexLimitsBase.
    /// </summary>
    public class AlmedexLimitsCA : AlmedexLimitsBase
    {
        #region Member variables
        /// <summary>
        /// Created lazily by Instance on first read and shared after that. The public constructor
        /// still allows separate instances.
        /// </summary>
        static private AlmedexLimitsCA instance = null;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public AlmedexLimitsCA()
        {
        }

        #region Implementation of AlmedexLimitsBase
        /// <summary>
        /// Span hard limit check flag - Canadian
        /// </summary>
        public override bool MIL_SPAN_CHECKLIMIT
        {
            get
            {
                // Span is never range-checked for Canadian designs. CheckLimit reports MLR_PASSED
                // for any span value.
                return false;
            }
        }

        /// <summary>
        /// Minimum hard limit # of plies value
        /// </summary>
        public int MIL_PLIES_FLATWISE_MIN
        {
            get
            {
                // With the maximum below, the accepted range is inclusive: 1 and 2 plies pass,
                // while 0 or 3 fail.
                return 1;
            }
        }

        /// <summary>
        /// Maximum hard limit # of plies value
        /// </summary>
        public int MIL_PLIES_FLATWISE_MAX
        {
            get
            {
                return 2;
            }
        }

        /// <summary>
        /// # of plies hard limit check flag
        /// </summary>
        public bool MIL_PLIES_FLATWISE_CHECKLIMIT
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// # of plies hard limit error message flag - Missing
        /// </summary>
        public string MIL_PLIES_FLATWISE_SHORT_MESSAGE_ID
        {
            get
            {
                return "# of plies exceeds limits";
            }
        }

        /// <summary>
        /// # of plies hard limit error message flag - Missing
        /// </summary>
        public string MIL_PLIES_FLATWISE_LONG_MESSAGE_ID
        {
            get
            {
                return "# of plies exceeds limits";
            }
        }

        /// <summary>
        /// Minimum hard limit Uplift for first LC value - Canadian
        /// </summary>
        public override float MIL_UPLIFT_FIRST_LC_MIN
        {
            get
            {
                // The bounds are inclusive: -500 and 500 pass, while -500.5 or 600 fail. The
                // message text below quotes the 500 figure, so keep the two in step.
                return -500;
            }
        }

        /// <summary>
        /// Maximum hard limit Uplift for first LC value - Canadian
        /// </summary>
        public override float MIL_UPLIFT_FIRST_LC_MAX
        {
            get
            {
                return 500;
            }
        }

        /// <summary>
        /// Uplift for first LC hard limit check flag - Canadian
        /// </summary>
        public override bool MIL_UPLIFT_FIRST_LC_CHECKLIMIT
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Uplift for first LC hard limit error message flag - Canadian
        /// </summary>
        public override string MIL_UPLIFT_FIRST_LC_SHORT_MESSAGE_ID
        {
            get
            {
                return "Uplift for first load case exceeds 500 lb.";
            }
        }

        /// <summary>
        /// Uplift for first LC hard limit error message flag - Canadian
        /// </summary>
        public override string MIL_UPLIFT_FIRST_LC_LONG_MESSAGE_ID
        {
            get
            {
                return "Uplift for first load case exceeds 500 lb.";
            }
        }

        /// <summary>
        /// Implementation of Singleton pattern
        /// </summary>
        static public AlmedexLimitsCA Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AlmedexLimitsCA();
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
            // The base handles the ids it knows. Only an MLR_NOT_FOUND result falls through to the
            // regional switch below, so a case here for an id the base already resolves is never
            // reached.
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
                    // Convert.ChangeType turns the float or int bound into T. A T that is not
                    // IConvertible throws InvalidCastException, and converting a float bound to an
                    // integer type rounds it.
                    result.max = (T)Convert.ChangeType(MIL_SPAN_MAX, typeof(T));
                    result.min = (T)Convert.ChangeType(MIL_SPAN_MIN, typeof(T));
                    result.messageID = MIL_SPAN_SHORT_MESSAGE_ID;
                    result.messageIDLong = MIL_SPAN_LONG_MESSAGE_ID;
                    break;
                // # of plies hard limit id missing in before - Canadian
                case MILIMITS_ID.MLI_PLIES_FLATWISE:
                    result.checkLimit = MIL_PLIES_FLATWISE_CHECKLIMIT;
                    result.max = (T)Convert.ChangeType(MIL_PLIES_FLATWISE_MAX, typeof(T));
                    result.min = (T)Convert.ChangeType(MIL_PLIES_FLATWISE_MIN, typeof(T));
                    result.messageID = MIL_PLIES_FLATWISE_SHORT_MESSAGE_ID;
                    result.messageIDLong = MIL_PLIES_FLATWISE_LONG_MESSAGE_ID;
                    break;
                // Uplift for first LC hard limit id defined in the base.
                case MILIMITS_ID.MLI_UPLIFT_FIRST_LC:
                    result.checkLimit = MIL_UPLIFT_FIRST_LC_CHECKLIMIT;
                    result.max = (T)Convert.ChangeType(MIL_UPLIFT_FIRST_LC_MAX, typeof(T));
                    result.min = (T)Convert.ChangeType(MIL_UPLIFT_FIRST_LC_MIN, typeof(T));
                    result.messageID = MIL_UPLIFT_FIRST_LC_SHORT_MESSAGE_ID;
                    result.messageIDLong = MIL_UPLIFT_FIRST_LC_LONG_MESSAGE_ID;
                    break;
                // Unknown ids keep the base result, still MLR_NOT_FOUND, and skip the range test.
                default:
                    // A hard limit type wasn't found, unknown, return the result.
                    return result;
            }

            // Set result to failed.
            result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;

            // Not checking the limit, return the result passed.
            if (!result.checkLimit)
            {
                // A disabled check reports a pass without looking at the value, so setting a check
                // flag to false turns that limit off entirely.
                result.retValue = MILIMITS_RETURN_VALUE.MLR_PASSED;
                return result;
            }

            // MLR_FAILED is already set at this point. Only an in-range value overwrites it with
            // MLR_PASSED.
            Numeric<T> valueN = (Numeric<T>)value;
            // Check to see if the value is greater than max, or less than the min.
            if (valueN <= (Numeric<T>)result.max && valueN >= (Numeric<T>)result.min)
            {
                // Both bounds pass. For plies, 2 passes and 3 stays MLR_FAILED.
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
