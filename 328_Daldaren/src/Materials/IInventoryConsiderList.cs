using System;

using LormeNix.Materials.ModelAccess;
using System.Collections;


namespace Daldaren.Materials
{
    /// <summary>
    /// An inventory material reference can be used to convert back into a specified
    /// material but has no floating data should it become relevant.  Allowing this
    /// class to respond to events with data, or to retrieve information about it's floating
    /// data members, is considered incoherent and will result in a NotSupportedException if
    /// these methods are used.
    /// </summary>
    public interface IInventoryConsiderList
    {
        /// <summary>
        /// Accessor for the Name of the set of materials under consideration.
        /// This should be something like Wood, Wood Series 4.5K and so on.
        /// </summary>
        string Name
        {
            // The display name of the list, which can be changed.
            get; set;
        }
        /// <summary>
        /// Identifies the list, for example for Find(Guid) in
        /// IInventoryConsiderListCollectionCollection.
        /// </summary>
        Guid ID
        {
            get;
        }
        /// <summary>
        /// Set of materials that are under consideration.  The MakeMemberIIMList() on the IInventoryLoadCalculator
        /// </summary>
        [Obsolete("Becomes a compiler error after June 12, 2007: Components only have access to licensed material (TT21129).  Use the LicensedMaterials property instead.", false)]
        IMaterialCollection Materials { get; }
        /// <summary>
        /// IsFresh is read-only; its meaning comes from the implementation.
        /// </summary>
        MaterialApplicationCategory ApplicationCategory { get; }
        bool IsFresh { get; }
        MaterialCategory MaterialCategory { get; set; }

        /// <summary>
        /// Replacement for IEWP Material in ConsiderList.
        /// </summary>
        IInstanceMaterialCollection LicensedMaterials { get; }
        /// <summary>
        /// Clears the licensed set; AddLicensedMaterial then fills it again one material at a time
        /// and reports through its bool result whether each was added.
        /// </summary>
        void ResetLicensedMaterials();
        bool AddLicensedMaterial(IMaterial material);
        /// <summary>
        /// reset materials with an array list
        /// </summary>
        void ResetMaterials(ArrayList mats);
    }
}
