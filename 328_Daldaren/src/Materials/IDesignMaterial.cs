using System;

using LormeNix.Materials.ModelAccess;

namespace Daldaren.Materials
{
    /// <summary>
    /// Daldaren wrapper for a Design Material.
    /// </summary>
    public interface IDesignMaterial
    {
        //
        // Cross-checks a given Material Key with
        // the key for the ID of the material contained 
        // within me.
        //
        bool IsSameID( Guid id );

        //
        // Allows for access to the containedMaterial
        // within me.
        //
        IMaterial ContainedMaterial { get; }

        /// <summary>
        /// Together with the contained material, plies and spacing identify a design material.
        /// </summary>
        int Plies { get;  }

        float Spacing { get; }

        #region suite implementation members
        /// <summary>
        /// Updated for IDesign to recast to LormeNix.Materials.ModelAccess.MaterialDesignInfo
        /// </summary>
        bool IsFlat { get; }

        /// <summary>
        /// Compares design materials, as distinct from IsSameID, which checks only the id.
        /// </summary>
        bool IsEqualDesignMaterial(IDesignMaterial designMaterial);
        #endregion
    }
}
