using System.Collections.Generic;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInventoryHanger.
	/// </summary>
	public interface IInventoryHanger : IInventoryMetalConnector, IInventoryMaterial, IMaterialWeight
	{
		/// <summary>
		/// Gap used for hanger install, need to add to the width of the material to be hung.
		/// </summary>
		float InstallGap{	get; }

        /// <summary>
        /// For real systems with a fasteners component this gets the actual fasteners
        /// that are required.
        /// </summary>
        List<IFastenerMaterialProduct> Fasteners
        {
            // The fasteners that the hanger needs, as the summary says.
            get;
        }
	}
}
