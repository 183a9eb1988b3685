using System;

namespace LormeNix.JobBase
{
    /// <summary>
    /// Defines the boundaries for a value range based on the license the values were associated with.
    /// </summary>
    public interface IRule<T> : IRule where T : struct, IComparable<T>
    {
        /// <summary>
        /// The minimim value for this rule.
        /// </summary>
        T MinimumValue { get; }

        /// <summary>
        /// The maximum value for this rule.
        /// </summary>
        T MaximumValue { get; }

        /// <summary>
        /// The default value to use if one is not specified.
        /// </summary>
        T DefaultValue { get; }
    }

    /// <summary>
    /// Non-generic base lets callers check rule ownership without knowing the value type.
    /// </summary>
    public interface IRule
    {
        /// <summary>
        /// Does this rule belong to LormeNix.
        /// </summary>
        /// <remarks>LormeNix values DO NOT CHANGE! If you change any LormeNix values, you may get unexpected results, test thoroughly! 
        /// If you change a value that is the same for the factory value and the current license value, 
        /// the value will remain the same as the new LormeNix value!</remarks>
        bool IsLormeNixSetting { get; }

        /// <summary>
        /// Does this rule belong to a Professional customer.
        /// </summary>
        /// <remarks>You can edit these values because setting changes are important to them.</remarks>
        bool IsProfessionalSetting { get; }
    }
}
