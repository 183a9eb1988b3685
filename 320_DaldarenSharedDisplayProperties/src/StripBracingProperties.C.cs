using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    public sealed partial class StripBracingProperties
    {
        private NonDesignMaterialSelection stripFTAOMaterialSelector;

        /// <summary>
        /// The material of FTAO strapping (IsFTAOStrapping): its own when one is chosen, else the
        /// brace's metal material.
        /// </summary>
        public NonDesignMaterialSelection StripFTAOMaterialSelector
        {
            get { return stripFTAOMaterialSelector ?? MetalBraceMaterialSelector; }
            set { stripFTAOMaterialSelector = value; }
        }

        /// <summary>
        /// Settles the settings of a brace read from a file: FTAO strapping saved without a
        /// material of its own keeps the brace's metal material as its own, so a later change of
        /// the brace's material leaves it as it was made.
        /// </summary>
        public void CleanUpAfterJobLoad()
        {
            if (IsFTAOStrapping && stripFTAOMaterialSelector == null)
                stripFTAOMaterialSelector = MetalBraceMaterialSelector;
        }
    }
}
