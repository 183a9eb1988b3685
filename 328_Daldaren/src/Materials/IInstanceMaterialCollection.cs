using System;
using System.Collections;

namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IInstanceMaterialCollection.
	/// </summary>
    public interface IInstanceMaterialCollection : IEnumerable
    {
        /// <summary>
        /// Read-only indexer over the materials; Count gives the bound.
        /// </summary>
        IMaterial this[int index] { get; }

		/// <summary>
		/// Number of materials; valid indexes run from 0 to Count - 1.
		/// </summary>
		int Count { get; }
        
        //
        // Does this collection containt the given material.
        // This method uses an exact match; it uses Materials' Standard
        // equality comparison of a materialkey/rotation pair and 
        // assumes that no factors are necessary.
        //
		bool Contains( IMaterial mat, bool isRotated );
        
        //
        // Does this collection containt the given material.
        // This method uses an exact match; it uses Materials' Standard
        // equality comparison of a materialkey/rotation pair and 
        // assumes that no factors are necessary.
        //
        bool Contains( IMaterial iim );
        //
        // Does this collection containt the given material.
        // This method uses an exact match; it uses Materials' Standard
        // equality comparison of a materialkey/rotation pair and 
        // assumes that no factors are necessary.
        //
        bool Contains( IInventoryMaterial iim );

        //
        // Fidsn this collection provides our in conjunction with
        // the membermaterial.  Lightweight InstancedConsiderList.
        // No necessary base spacing etc.  
        //
        IMaterial Find(IMaterial im);

        //
        // Does this collection contain this IIM.  Need for
        // the original processor tab.
        //
        IMaterial Find( IInventoryMaterial iim );

        /// <summary>
        /// Finds a material by id; the overload also matches on rotation.
        /// </summary>
        IMaterial Find(Guid id);

        /// <summary>
        /// Matches both the id and the rotated state.
        /// </summary>
        IMaterial Find(Guid id, bool isRotated);
    }
}
