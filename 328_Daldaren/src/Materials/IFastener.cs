namespace Daldaren.Materials
{	
	/// <summary>
	/// Summary description for IFastener.
	/// </summary>
	public interface IFastener : IMaterial, IMaterialWeight
	{
        /// <summary>
        /// Length and diameter give the fastener size; TypeFastener says what kind it is.
        /// </summary>
        float Length { get; }
        float Diameter { get; }
        FastenerType TypeFastener { get; }
	}
}
