namespace LormeNix.Administration.BusinessEntities
{
    using LormeNix.Foundation.Utilities.Serialization;

    /// <summary>
    /// An defined type of criteria used in obtaining a subset of rows from a query.
    /// </summary>
    [PersistentlySerializable]
    public enum CriteriaType
    {
        /// <summary>
        /// Used when a value is meant to be exactly equal to the target.
        /// </summary>
        EqualTo,

        /// <summary>
        /// Used when a value is meant to be less than the target.
        /// </summary>
        LessThan,

        /// <summary>
        /// Used when a value is meant to be greater than the target.
        /// </summary>
        GreaterThan,

        /// <summary>
        /// Used when a value is meant to be less than or equal to the target.
        /// </summary>
        LessThanOrEqualTo,

        /// <summary>
        /// Used when a value is meant to be greater than or equal to the target.
        /// </summary>
        GreaterThanOrEqualTo,

        /// <summary>
        /// Used when a value is meant to be not equal to the target.
        /// </summary>
        NotEqualTo,

        /// <summary>
        /// Used when a value is meant to be partially contained within the target.
        /// </summary>
        Like,

        /// <summary>
        /// Used when a value is meant to be contained within the target(with wildcards - [%~%]).
        /// </summary>
        Contains,

        /// <summary>
        /// Used when a value is meant to be contained within the target(with wildcards - [~,~]).
        /// </summary>
        In,
    }
}
