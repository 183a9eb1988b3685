using System;
using System.Collections.Generic;

using LormeNix.MaterialManagement.BusinessEntities;
using Daldaren.LocalizedStrings;

using Daldaren.Materials;
using Daldaren.MaterialManagement.BusinessEntities;
using static LormeNix.MaterialManagement.BusinessInterfaces.InventoryMaterialUtils;

namespace Daldaren.Shared
{
    /// <summary>
    /// Represents the type of framing material list
    /// </summary>
    public enum FramingMaterialListType
    {
        /// <summary>
        /// indicates a normal list type
        /// </summary>
        Normal = 0,
        /// <summary>
        /// indicates a user defined list type
        /// </summary>
        UserDefined = 1,
        /// <summary>
        /// indicates that the list type is a filtered material list
        /// </summary>
        Filtered = 2,
    }

    /// <summary>
    /// Interface for a list of ConnectorAssembly IDs (names)
    /// </summary>
    public interface IFramingConnectorList : IEnumerable<IInventoryMaterial>
	{
		/// <summary>
		/// gets/sets selected material
		/// </summary>
		IInventoryMaterial SelectedMaterial{ get; set; }

		/// <summary>
		/// gets type of list
		/// </summary>
		FramingMaterialListType Type { get; }

		/// <summary>
		/// gets/sets whether the list of material is merged with default list
		/// </summary>
		bool IsMerged { get; set; }

		/// <summary>
		/// All Inventory Materials
		/// </summary>
		IEnumerable<IInventoryMaterial> GetSortedMaterials();

		/// <summary>
		/// Returns the number of Materials in this list, including default, simple, etc.
		/// </summary>
		int Count { get; }
	}
}
