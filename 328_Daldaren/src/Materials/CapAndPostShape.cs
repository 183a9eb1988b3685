namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for CapAndPostShape.
	/// </summary>
    public enum CapAndPostShape
    {
        /// <summary>
        /// Each CapAndPost part shape takes one of these values.
        /// </summary>
        Square = 0,
        Rectangle = 1,
        Round = 2,
        Ushape = 3,
        // Part 185: a column top (its column cap series).
        Column = 4
    }       
}
