/*
 * Wraps a grid view group-level style event and gives a handler the group level number and that
 * level's appearance.
 */
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// LormeNixDevExGroupLevelStyleEventArgs
    /// Event arguments for styling a specific group level's appearance and style settings.
    /// </summary>
    public class LormeNixDevExGroupLevelStyleEventArgs
    {
        private GroupLevelStyleEventArgs _wrappedGroupLevelStyleEventArgs;
        public LormeNixDevExGroupLevelStyleEventArgs(GroupLevelStyleEventArgs args)
        {
            _wrappedGroupLevelStyleEventArgs = args;
        }
        public int Level
        {
            get
            {
                return _wrappedGroupLevelStyleEventArgs.Level;
            }
        }
        public LormeNixDevExAppearanceObject LevelAppearance
        {
            // Builds a new LormeNixDevExAppearanceObject around the event's LevelAppearance on
            // every read, rather than caching one.
            get
            {
                return new LormeNixDevExAppearanceObject(_wrappedGroupLevelStyleEventArgs.LevelAppearance);
            }
        }
    }
}
