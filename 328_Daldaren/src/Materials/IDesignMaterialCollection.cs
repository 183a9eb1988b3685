namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for IDesignMaterialCollection.
	/// </summary>
	public interface IDesignMaterialCollection : System.Collections.ICollection
	{
        /// <summary>
        /// Adds the material and returns its index, in the manner of IList.Add.
        /// </summary>
        int Add(IDesignMaterial mat);

		/// <summary>
		/// GetItem and the indexer return the same item.
		/// </summary>
		IDesignMaterial	GetItem(	int index);
		IDesignMaterial this		[int index] { get; }

		//
		// true if an exact reference to the given item
		// exists.  This will also match NOT only on the mat
		// but with its rotation and spacing.
		//
		bool Contains( IDesignMaterial mat );

		/// <summary>
		/// Matches the material together with the given ply count and spacing.
		/// </summary>
		bool Contains( IDesignMaterial mat, int ply, float spacing );

		/// <summary>
		/// Returns the stored entry equal to the one given.
		/// </summary>
		IDesignMaterial Find(IDesignMaterial mat);

        /// <summary>
        /// Finds the entry with this material, ply count and spacing.
        /// </summary>
        IDesignMaterial Find(IMaterial material, int plies,
            float spacing);


		//
		// removes an exact reference from the collection
		//
		bool Remove ( IDesignMaterial mat );

		/// <summary>
		/// Removes every entry.
		/// </summary>
		void Clear();
	}
}
