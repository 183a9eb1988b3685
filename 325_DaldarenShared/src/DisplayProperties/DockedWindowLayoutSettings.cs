using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program setting that holds the dock layouts of the main window and of each kind of view
    /// (the layout XML the dock manager writes; null where none is saved, and the defaults' copy is
    /// used) (written from part 020's window manager; no part declares it).
    /// </summary>
    [Serializable]
    public class DockedWindowLayoutSettings : LormeNix.DisplayProperties.PropertiesBase
    {
        public string MainWindowLayout { get; set; }

        public string StackingLayout { get; set; }

        public string ElevationLayout { get; set; }

        public string LayoutSheetViewLayout { get; set; }

        public string PlanLayout { get; set; }

        public string ProjectionLayout { get; set; }

        public string VectorBasedLayout { get; set; }

        /// <summary>
        /// The saved window positions (WindowSaver's data).
        /// </summary>
        public Daldaren.Utilities.WindowSaver.WindowDataCollection WindowPositionsLayout { get; set; }

        public override void InitializeDefaultValues()
        {
            MainWindowLayout = null;
            StackingLayout = null;
            ElevationLayout = null;
            LayoutSheetViewLayout = null;
            PlanLayout = null;
            ProjectionLayout = null;
            VectorBasedLayout = null;
            WindowPositionsLayout = null;
        }
    }
}
