using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IHybridLumber.
	/// </summary>
	public interface IHybridLumber : IMaterial
	{
        /// <summary>
        /// Guids of the materials that make up the hybrid, up to three.
        /// </summary>
        Guid MaterialID1 { get; set; }

        Guid MaterialID2 { get; set; }

        Guid  MaterialID3 { get; set; }

	}
}
