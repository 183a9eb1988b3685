namespace LormeNix.Administration.BusinessEntities.UserManagement
{
    using System;

    [Flags]
    public enum UserSettingOptions
    {
        DataGridSettings = 1,
        DashboardGadgets = 2,
        UserShortcuts = 4,
        DefaultMaterialFields = 16,
        ReportPublicTaskGalleries = 32,
        /// <summary>
        /// 55 is the sum of every defined flag (1+2+4+16+32); keep it matching when flags change.
        /// </summary>
        AllSettings = 55,
        // The names the user settings screens (part 135) read: no category, the same categories under
        // their names, the two categories with none above (appended bits), and every category.
        None = 0,
        DefaultTheme = 64,
        FavoriteConnectionGroups = 128,
        UserSettings = AllSettings | DefaultTheme | FavoriteConnectionGroups
    }
}
