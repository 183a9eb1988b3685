/*
 * Holds one dockable-window layout file name, given once in the constructor and then read-only;
 * the debugger display shows it.
 */
namespace Daldaren.UI
{
    /// <summary>
    /// Screen layout class
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Window Layout: {_dockableWindowLayoutFileName}")]
    internal class ScreenLayout
    {
        #region Fields

        private string _dockableWindowLayoutFileName;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dockableWindowLayoutFileName"></param>
        public ScreenLayout(string dockableWindowLayoutFileName)
        {
            _dockableWindowLayoutFileName = dockableWindowLayoutFileName;
        }

        #endregion Constructors
        #region Properties

        /// <summary>
        /// There is no setter, and the constructor does no null or empty check.
        /// </summary>
        public string DockableWindowLayoutFileName { get { return _dockableWindowLayoutFileName; } }

        #endregion
    }
}
