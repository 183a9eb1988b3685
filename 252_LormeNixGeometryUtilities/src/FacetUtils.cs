using System;
using LormeNix.Geometry;


namespace LormeNix.Geometry.Utilities
{
	/// <summary>
	/// FacetUtils is a utility class containing static methods 
	/// that operate on Facet Classes, FacetCollection and FacetCollectionCollection.
	/// </summary>
	[Serializable()]
	public class FacetUtils
	{
        /// <summary>
        /// Makes a new facet collection by making a copy of the collection as well
        /// as all subitems in the collection.
        /// </summary>
        /// <param name="copyFacetCollection"></param>
        /// <returns></returns>
        public static FacetCollection CreateCopy(FacetCollection copyFacetCollection)
        {
            // A null source gives an empty collection instead of an exception.
            if (null == copyFacetCollection) return new FacetCollection();

            // Keeps the source capacity and Type so the copy matches the original's setup.
            FacetCollection newCollection = new FacetCollection(copyFacetCollection.Capacity);
            newCollection.Type = copyFacetCollection.Type;

            // Each facet goes through the Facet copy constructor, so the new collection does not
            // share Facet instances with the source.
            foreach (Facet facet in copyFacetCollection)
                newCollection.Add(new Facet(facet));

            return newCollection;
        }

        public static FacetCollectionCollection CreateCopy(FacetCollectionCollection copyFacetCollectionCollection)
        {
            // A null source gives an empty outer collection; a null inner collection becomes an
            // empty one through the overload below.
            if (null == copyFacetCollectionCollection) return new FacetCollectionCollection();

            FacetCollectionCollection newCollection = new FacetCollectionCollection(copyFacetCollectionCollection.Capacity);
            foreach (FacetCollection facetCollection in copyFacetCollectionCollection)
            {
                // Each inner collection is deep-copied, so no facet is shared with the source.
                newCollection.Add(CreateCopy(facetCollection));
            }

            return newCollection;
        }
	}	
}
