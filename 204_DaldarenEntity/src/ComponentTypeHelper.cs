/*
 * Converts a wood wall component into the integration framing model's component type. The single
 * static method first checks the component's runtime type, then matches its type name against the
 * WoodWallComponent constants, and falls back to Miscellaneous when nothing matches. Several names
 * can share one target value, so the mapping cannot be reversed without losing information.
 */
using LormeNix.Entity.EntityCommonWall;
using LormeNix.Entity.EntityWoodWall;
using Integration = LormeNix.Integration;

namespace Daldaren.Entity
{
    public static class ComponentTypeHelper
    {
        /// <summary>
        /// The component must not be null: the type check below is false for null, so execution
        /// reaches the member access in the switch, which throws.
        /// </summary>
        public static Integration.FramingModel.WoodWallComponentType MapComponentType(
            IWoodWallComponent component)
        {
            // This check runs before the switch, so a CustomComponent whose type name equals a
            // listed constant still maps to Custom.
            if (component is CustomComponent)
                return Integration.FramingModel.WoodWallComponentType.Custom;

            switch (component.ComponentTypeName)
            {
                case WoodWallComponent.AccessoryBlocking: return Integration.FramingModel.WoodWallComponentType.AccessoryBlocking;
                case WoodWallComponent.Subassembly: return Integration.FramingModel.WoodWallComponentType.Subassembly;
                case WoodWallComponent.BeamPocket: return Integration.FramingModel.WoodWallComponentType.BeamPocket;
                case WoodWallComponent.CommonStuds: return Integration.FramingModel.WoodWallComponentType.CommonStuds;
                case WoodWallComponent.CriticalStud: return Integration.FramingModel.WoodWallComponentType.CriticalStuds;
                // StartStud falls through to EndStud, so both map to EndStuds and can no longer be
                // told apart after conversion.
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
                // Any name not listed above maps to Miscellaneous instead of raising an error.
                default: return Integration.FramingModel.WoodWallComponentType.Miscellaneous;
            }
        }
    }
}
