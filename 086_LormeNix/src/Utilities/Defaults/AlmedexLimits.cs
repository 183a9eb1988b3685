/*
 * Sends a limit check to one of two region-specific checkers. The value and limit ID go to the
 * Canadian checker's singleton when the region is CANADA, and to the US checker's singleton
 * otherwise. The caller gets back a result with a return value, min and max, a check flag and two
 * message IDs.
 */
using System;

namespace LormeNix.Utilities.Defaults
{
    public class AlmedexLimitsResult<T>
    {
        public MILIMITS_RETURN_VALUE retValue { get; set; }
        public T max { get; set; }
        public T min { get; set; }
        public bool checkLimit { get; set; }
        public string messageID { get; set; }
        public string messageIDLong { get; set; }
    }
    
    /// <summary>
    /// Checks a value against the design rule limits of the given region.
    /// </summary>
    public static class AlmedexLimits
    {
        public static AlmedexLimitsResult<T> CheckLimit<T>(T value, MILIMITS_ID ID, LIMITS_REGION region) 
                                    where T: struct, IComparable, IComparable<T>, IEquatable<T>, IFormattable
        {
            // Every region value other than CANADA falls through to the US checker.
            if (region == LIMITS_REGION.CANADA)
                return AlmedexLimitsCA.Instance.CheckLimit<T>(value, ID);
            else
                return AlmedexLimitsUS.Instance.CheckLimit<T>(value, ID);
        }
    }
}
