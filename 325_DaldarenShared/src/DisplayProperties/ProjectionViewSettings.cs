using System;
using LormeNix.DisplayProperties;

// The program setting of the 3D views: outlines, camera target display, mouse navigation, the edit
// grid, clip planes and the camera's navigation distance (written from part 020's projection view,
// which reads it on every reload of its options; no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    using Units = Daldaren.Shared.Units; // a namespace Daldaren.Units would hide the class here

    [Serializable]
    public class ProjectionViewSettings : PropertiesBase
    {
        public ProjectionViewSettings()
        {
            InitializeDefaultValues();
        }

        /// <summary>Whether the faces' edges are drawn.</summary>
        public bool EnableOutlines { get; set; }

        /// <summary>Whether the point the camera looks at is shown.</summary>
        public bool DisplayCameraTarget { get; set; }

        /// <summary>Whether the mouse buttons for panning and zooming are swapped.</summary>
        public bool SwapMousePanZoom { get; set; }

        /// <summary>Whether panning moves the model (the reverse of moving the camera).</summary>
        public bool NavigatePanModel { get; set; }

        /// <summary>Whether panning keeps the world point under the cursor there.</summary>
        public bool NavigatePerfectPanning { get; set; }

        /// <summary>Whether the edit grid is hidden once the cursor is held to a surface.</summary>
        public bool HideGridAfterConstrained { get; set; }

        /// <summary>The spacing of the edit grid (internal length units).</summary>
        public float InputGridSpacing { get; set; }

        /// <summary>The distance of the near clip plane (internal length units).</summary>
        public float ClipNear { get; set; }

        /// <summary>The distance of the far clip plane (internal length units).</summary>
        public float ClipFar { get; set; }

        /// <summary>How far ahead of the camera its target is kept (internal length units).</summary>
        public float TargetDistance { get; set; }

        /// <summary>
        /// The view's own starting values: outlines on, the rest off, a 1 ft grid, the target
        /// 15 ft ahead (as ProjectionView starts), and clip planes at 1 in and 5000 ft.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            Units units = UnitsFactory.DefaultInstance;
            EnableOutlines = true;
            DisplayCameraTarget = false;
            SwapMousePanZoom = false;
            NavigatePanModel = false;
            NavigatePerfectPanning = false;
            HideGridAfterConstrained = false;
            InputGridSpacing = units.DistanceToInternal(1, Units.LengthUnits.Feet);
            TargetDistance = units.DistanceToInternal(15, Units.LengthUnits.Feet);
            ClipNear = units.DistanceToInternal(1, Units.LengthUnits.Inches);
            ClipFar = units.DistanceToInternal(5000, Units.LengthUnits.Feet);
        }
    }
}
