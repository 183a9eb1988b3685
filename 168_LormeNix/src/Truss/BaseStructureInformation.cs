using System;

namespace LormeNix.Truss
{
    /// <summary>
    /// Consolidated class to hold structure geometry information.
    /// </summary>
    [Serializable]
    public abstract class BaseStructureInformation
    {
        public StructureGeometry StructureGeometry
        {
            get { return structureGeometry; }
            set { structureGeometry = value; }
        }

        public BaseStructureInformation()
        {
        }

        /// <summary>
        /// Test for whether other has all the same geometry as this, as specified
        /// </summary>
        /// <returns>bool</returns>
        public bool AreProfilesSame(BaseStructureInformation structureInfo, bool isDescriptiveTruss)
        {
            // Throws if either geometry is null; structureInfo must not be null.
            if (!structureGeometry.AreProfilesSame(structureInfo.structureGeometry, isDescriptiveTruss))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Copy the values from the given source into this layout.
        /// </summary>
        /// <param name="from"></param>
        public void Copy(BaseStructureInformation from)
        {
            if (null == from || this == from)
                return;
            // Copies values into this object's own geometry, so the two stay independent.
            this.structureGeometry.Copy(from.structureGeometry);
        }

        public void ShallowCopy(BaseStructureInformation from)
        {
            if (null == from || this == from)
                return;
            // Shares the same geometry object, so a later change through either one shows in both.
            this.structureGeometry = from.structureGeometry;
        }

        #region Fields
        // Informational Properties of truss
        StructureGeometry structureGeometry = new StructureGeometry();
        #endregion
    }
}
