namespace LormeNix.Administration.BusinessEntities
{
    /// <summary>
    /// An defined type of operand to the left or right of a filter.
    /// </summary>
    [Foundation.Utilities.Serialization.PersistentlySerializable]
    public enum OperandType
    {
        /// <summary>
        /// Indicates an operand type NONE.
        /// </summary>
        None,

        /// <summary>
        /// Indicates an operand type AND.
        /// </summary>
        And,

        /// <summary>
        /// Indicates an operand type OR.
        /// </summary>
        Or,
    }
}
