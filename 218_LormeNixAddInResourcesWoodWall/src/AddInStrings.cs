/*
 * Looks up the wood wall add-in's text from the WoodWallResources resource in this assembly, keyed
 * by WoodWallStrings members. Text reads directly from that resource, while AliasedText passes the
 * same enum value to Strings.Text.
 */
using System.Resources;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.AddIn.Resources.WoodWall
{
    public enum WoodWallStrings
    {
        WallCommand_LateralWallFrameWizard,
        WallCommand_LateralWallFrameWizard_Placement,
        WallCommand_LateralWallFrameWizard_IncludeSolidWalls,
        WallCommand_LateralWallFrameWizard_FrameType,
        WallCommand_LateralWallFrameWizard_AnalysisMethod,
        WallCommand_LateralWallFrameWizard_PanelAssembly,
        WallCommand_LateralWallFrameWizard_AspectRatioLimit,
        WallCommand_LateralWallFrameWizard_MinimumWidth,
    }

    public static class AddInStrings
    {
        /// <summary>
        /// Created on the first Text call, then reused for every later lookup.
        /// </summary>
        private static ResourceManager _resourceManager;

        public static string Text(WoodWallStrings stringID)
        {
            if (_resourceManager == null)
            {
                _resourceManager = new ResourceManager("LormeNix.AddIn.Resources.WoodWall.WoodWallResources", typeof(AddInStrings).Assembly);
            }
            // The enum member's name is the resource key, so renaming a member, such as
            // WallCommand_LateralWallFrameWizard_MinimumWidth, changes which entry is read.
            return _resourceManager.GetString(stringID.ToString());
        }

        public static string AliasedText(WoodWallStrings stringID)
        {
            return Strings.Text(stringID);
        }
    }
}
