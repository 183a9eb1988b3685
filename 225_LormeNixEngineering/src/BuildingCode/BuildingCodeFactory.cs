using LormeNix.DisplayProperties;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Each concrete factory serves the building codes for which DoesFactorySupportBuildingCode
    /// returns true.
    /// </summary>
    public abstract class BuildingCodeFactory
    {
        /// <summary>
        /// Whether this factory can create building code objects of the given code.
        /// </summary>
        public abstract bool DoesFactorySupportBuildingCode(BuildingCodeType buildingCode);

        /// <summary>
        /// Creates a new building code.
        /// </summary>
        public abstract IBuildingCode Create(BuildingCodeType buildingCodeType);

        /// <summary>
        /// Creates a copy of the given building code.
        /// </summary>
        public abstract IBuildingCode CreateCopy(BuildingCodeType buildingCodeType, IBuildingCode buildingCode);

        /// <summary>
        /// Builds the grid properties for a building code in the given job application style.
        /// </summary>
        public abstract IDisplayProperties CreateDisplayProperties(BuildingCodeType buildingCodeType, IBuildingCode buildingCode, JobApplicationStyle jobApplicationStyle);

        /// <summary>
        /// By default a truss shows the same properties as a job with no application style;
        /// override this to vary it per truss.
        /// </summary>
        public virtual IDisplayProperties CreateTrussDisplayProperties(BuildingCodeType buildingCodeType, IBuildingCode buildingCode, ITruss aTruss)
        {
            return CreateDisplayProperties(buildingCodeType, buildingCode, JobApplicationStyle.Undefined);
        }
    }
}
