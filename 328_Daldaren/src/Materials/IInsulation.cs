using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInsulation.
	/// </summary> 
	public interface IInsulation
	{
        /// <summary>
        /// Length and thickness of the insulation, plus its manufacturer.
        /// </summary>
        float Length { get; }
        float Thickness { get; }
        Guid ManufacturerID { get; }
	}
}
