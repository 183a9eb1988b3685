namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IHoldown.
	/// </summary>
	public interface IHoldown
	{
        /// <summary>
        /// what group does this holddown belong to.
        /// </summary>
        HoldownGroup ConnectorGroup { get; }

        /// <summary>
        /// length of the holddown
        /// </summary>
        float Height { get; }

	}
}
