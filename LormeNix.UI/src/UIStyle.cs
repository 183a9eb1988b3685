using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Metro.ColorTables;
using LormeNix.DisplayProperties;

namespace LormeNix.UI
{
    /// <summary>
    /// The DotNetBar styles, colours and fonts of the main program's ribbon, menus, tabs and dialogs,
    /// chosen from the look the user set (ProgramSettings.ViewProperties.UIStyle): the standard
    /// Office 2007 blue look, or the flat Metro look. Read by part 020 when it builds its controls.
    /// </summary>
    public static class UIStyle
    {
        /// <summary>
        /// Whether the look set is Metro.
        /// </summary>
        public static bool IsMetroStyle
        {
            get { return ProgramSettings.ViewProperties.UIStyle == LormeNixUIStyle.Metro; }
        }

        /// <summary>
        /// The global style StyleManager applies.
        /// </summary>
        public static eStyle CurrentWindowsStyle
        {
            get { return IsMetroStyle ? eStyle.Metro : eStyle.Office2007Blue; }
        }

        /// <summary>
        /// The Metro colours (canvas and base colour): DotNetBar's default white and blue.
        /// </summary>
        public static MetroColorGeneratorParameters MetroTheme
        {
            get { return MetroColorGeneratorParameters.Default; }
        }

        /// <summary>
        /// The index of the ribbon tab colour table the default tabs take (0: the renderer's own
        /// default colours).
        /// </summary>
        public static int RibbonTabItemColor
        {
            get { return 0; }
        }

        /// <summary>
        /// The style of bars, buttons, context menus and the ribbon.
        /// </summary>
        public static eDotNetBarStyle CurrentBarStyle
        {
            get { return IsMetroStyle ? eDotNetBarStyle.Metro : eDotNetBarStyle.Office2007; }
        }

        /// <summary>
        /// The style of the view tab strip.
        /// </summary>
        public static eTabStripStyle CurrentTabStripStyle
        {
            get { return IsMetroStyle ? eTabStripStyle.Metro : eTabStripStyle.Office2007Document; }
        }

        /// <summary>
        /// The style of the backstage's tab control.
        /// </summary>
        public static eSuperTabStyle CurrentSuperTabStyle
        {
            get { return IsMetroStyle ? eSuperTabStyle.OfficeMobile2014 : eSuperTabStyle.Office2010BackstageBlue; }
        }

        /// <summary>
        /// The colours of the application (start) button.
        /// </summary>
        public static eButtonColor CurrentStartButtonStyle
        {
            get { return IsMetroStyle ? eButtonColor.Flat : eButtonColor.Blue; }
        }

        /// <summary>
        /// The tab colours of views of the integrated design (the current look's tab strip style)
        /// and of the legacy design (the older VS2005 tabs), so the two kinds of view tell apart.
        /// </summary>
        public static eTabStripStyle IntegratedDesignTabStripStyle
        {
            get { return CurrentTabStripStyle; }
        }

        public static eTabStripStyle LegacyDesignTabStripStyle
        {
            get { return eTabStripStyle.VS2005; }
        }

        /// <summary>
        /// The size of the MDI caption's minimise, restore and close buttons.
        /// </summary>
        public static Size CurrentCaptionItemSize
        {
            get { return IsMetroStyle ? new Size(20, 20) : new Size(16, 16); }
        }

        /// <summary>
        /// The font of dialogs, bars and the status bar: Segoe UI 9 pt in Metro (as part 020 sets on
        /// its tab strip), else Microsoft Sans Serif 8.25 pt.
        /// </summary>
        public static Font DialogFont
        {
            get
            {
                return IsMetroStyle
                    ? new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point)
                    : new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point);
            }
        }
    }
}
