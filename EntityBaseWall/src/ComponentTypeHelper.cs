using Daldaren.Entity;
using Integration = LormeNix.Integration;

// The base wall kind is the suite's EntityBaseWall.dll, which no part holds (see EntityCommonWall's
// BaseWallContracts): part 185 maps a base wall's components to their framing model kind through
// its ComponentTypeHelper, which hands wood wall components to the wood wall's own.
namespace EntityBaseWall
{
    public static class ComponentTypeHelper
    {
        /// <summary>
        /// Maps a base wall component to its framing model category, by its kind as the wood wall
        /// maps its own components.
        /// </summary>
        public static Integration.FramingModel.WoodWallComponentType MapComponentType(IBaseWallComponent component)
        {
            if (component is IWoodWallComponent woodWallComponent)
                return Daldaren.Entity.ComponentTypeHelper.MapComponentType(woodWallComponent);

            switch (component.ComponentTypeName)
            {
                case WoodWallComponent.AccessoryBlocking: return Integration.FramingModel.WoodWallComponentType.AccessoryBlocking;
                case WoodWallComponent.Subassembly: return Integration.FramingModel.WoodWallComponentType.Subassembly;
                case WoodWallComponent.BeamPocket: return Integration.FramingModel.WoodWallComponentType.BeamPocket;
                case WoodWallComponent.CommonStuds: return Integration.FramingModel.WoodWallComponentType.CommonStuds;
                case WoodWallComponent.CriticalStud: return Integration.FramingModel.WoodWallComponentType.CriticalStuds;
                case WoodWallComponent.StartStud:
                case WoodWallComponent.EndStud: return Integration.FramingModel.WoodWallComponentType.EndStuds;
                case WoodWallComponent.Junction: return Integration.FramingModel.WoodWallComponentType.Junction;
                case WoodWallComponent.Opening: return Integration.FramingModel.WoodWallComponentType.OpeningAssembly;
                case WoodWallComponent.PitchBreak: return Integration.FramingModel.WoodWallComponentType.PitchBreaks;
                case WoodWallComponent.TopPlate: return Integration.FramingModel.WoodWallComponentType.TopPlates;
                case WoodWallComponent.BottomPlate: return Integration.FramingModel.WoodWallComponentType.BottomPlates;
                case WoodWallComponent.Portal: return Integration.FramingModel.WoodWallComponentType.Portal;
                case WoodWallComponent.ShearPanel: return Integration.FramingModel.WoodWallComponentType.SheerPanel;
                case WoodWallComponent.Sheathing: return Integration.FramingModel.WoodWallComponentType.Sheathing;
                case WoodWallComponent.StripBrace: return Integration.FramingModel.WoodWallComponentType.StripBracing;
                case WoodWallComponent.CavityFiller: return Integration.FramingModel.WoodWallComponentType.CavityFiller;
                default: return Integration.FramingModel.WoodWallComponentType.Miscellaneous;
            }
        }
    }
}
