namespace LormeNix.Materials.Model
{
    /// <summary>
    /// The row version of a stored record, for optimistic concurrency; Empty marks a record not
    /// yet read from the database.
    /// </summary>
    public sealed class Timestamp
    {
        private static readonly Timestamp _empty = new Timestamp();

        public static Timestamp Empty => _empty;

        private Timestamp()
        {
        }

        /// <summary>
        /// The entities (part 158) keep the row version as SqlBinary; a record not yet read has none.
        /// </summary>
        public static implicit operator System.Data.SqlTypes.SqlBinary(Timestamp timestamp) => System.Data.SqlTypes.SqlBinary.Null;
    }
}
