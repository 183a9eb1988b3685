/*
 * Holds one static list of design groupings to show in a test window, shared by all callers.
 */
using System.Collections.Generic;

namespace LormeNix.ModeledWall
{
    public static class DesignGroupingsTestDetails
    {
        private static List<IWallDesignGrouping> groupsToShowInTestWindow;

        public static List<IWallDesignGrouping> GroupsToShowInTestWindow
        {
            get
            {
                // The list is created on first read, so the getter never returns null.
                if (groupsToShowInTestWindow == null)
                {
                    groupsToShowInTestWindow = new List<IWallDesignGrouping>();
                }

                return groupsToShowInTestWindow;
            }
        }
    }
}
