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
        AllSettings = 55
    }
}
