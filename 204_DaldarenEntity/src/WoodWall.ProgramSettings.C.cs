using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    internal partial class WoodWall
    {
        /// <summary>
        /// The program's wall settings the wall is drawn by (the side walls are seen from in
        /// elevation and in the bottom plate view): the program's registered settings, else their
        /// defaults.
        /// </summary>
        public WallProgramLevelProperties ProgramSettings
        {
            get
            {
                return LormeNix.DisplayProperties.ProgramSettings.GetProgramSetting(typeof(WallProgramLevelProperties)) as WallProgramLevelProperties
                    ?? new WallProgramLevelProperties();
            }
        }
    }
}
