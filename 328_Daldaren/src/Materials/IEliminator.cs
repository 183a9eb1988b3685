namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IEliminator.
	/// </summary>
	public interface IEliminator
	{
        /// <summary>
        /// From cased opening measurement line to the other side
        /// </summary>
        float Length { get; }
		/// <summary>
		/// Thickness of the eliminator material.
		/// </summary>
		float Thickness{	get;}

        /// <summary>
        /// Length of membrane covering the web/flange
        /// </summary>
        float WebLength { get; }

        /// <summary>
        /// Length of membrane that climbs up over the lip
        /// </summary>
        float LipLength { get; }
    }
}
