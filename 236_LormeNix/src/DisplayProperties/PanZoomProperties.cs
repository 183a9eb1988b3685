using System;

// The fast pan and zoom program setting of the drawing views: whether a view pans and zooms a
// quick picture, its detail, the keys held to switch these, and how long after zooming the view
// draws in full (written from part 020's drawing view and keys helper; no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class PanZoomProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        /// <summary>
        /// The modifier keys (alone or together) held while panning or zooming.
        /// </summary>
        public enum PanZoomHotkey
        {
            NONE,
            ALT,
            CONTROL,
            CONTROL_ALT,
            SHIFT,
            SHIFT_ALT,
            SHIFT_CONTROL,
            SHIFT_CONTROL_ALT
        }

        /// <summary>
        /// How many pixels the quick picture has, from the coarsest.
        /// </summary>
        public enum PanZoomDetailLevel
        {
            Low,
            Medium,
            High,
            UltraHigh
        }

        /// <summary>
        /// True to pan and zoom the quick picture (false: the view draws in full each time).
        /// </summary>
        public bool AcceleratedDisplay { get; set; }

        public PanZoomDetailLevel DetailLevel { get; set; }

        /// <summary>
        /// The keys that, held, make the view draw in full while panning.
        /// </summary>
        public PanZoomHotkey AcceleratedDisplayHotkey { get; set; }

        /// <summary>
        /// The keys that, held with the wheel, step the detail.
        /// </summary>
        public PanZoomHotkey DetailLevelHotkey { get; set; }

        /// <summary>
        /// Milliseconds after the last zoom step before the view draws in full.
        /// </summary>
        public int ZoomRedrawDelay { get; set; }

        public override void InitializeDefaultValues()
        {
            AcceleratedDisplay = true;
            DetailLevel = PanZoomDetailLevel.Medium;
            AcceleratedDisplayHotkey = PanZoomHotkey.NONE;
            DetailLevelHotkey = PanZoomHotkey.NONE;
            ZoomRedrawDelay = 500;
        }

        /// <summary>
        /// One step more detail: from off to the coarsest picture, then up to the finest (which
        /// stays).
        /// </summary>
        public void Next()
        {
            if (!AcceleratedDisplay)
            {
                AcceleratedDisplay = true;
                DetailLevel = PanZoomDetailLevel.Low;
            }
            else if (DetailLevel < PanZoomDetailLevel.UltraHigh)
            {
                DetailLevel++;
            }
        }

        /// <summary>
        /// One step less detail: down to the coarsest picture, then off (which stays).
        /// </summary>
        public void Prev()
        {
            if (!AcceleratedDisplay)
                return;
            if (DetailLevel > PanZoomDetailLevel.Low)
                DetailLevel--;
            else
                AcceleratedDisplay = false;
        }
    }
}

namespace LormeNix.DisplayProperties
{
    public static partial class ProgramSettings
    {
        /// <summary>
        /// The fast pan and zoom settings: those registered, else the defaults.
        /// </summary>
        static public Daldaren.Shared.DisplayProperties.PanZoomProperties PanZoomProperties
        {
            get { return (Daldaren.Shared.DisplayProperties.PanZoomProperties)GetProgramSetting(typeof(Daldaren.Shared.DisplayProperties.PanZoomProperties)); }
        }
    }
}
