/*
 * Contract for a report group configuration view: it holds a ConfigureReportGroupsViewModel, can
 * focus its name field, and shows report group details for a given Type.
 */
using LormeNix.Common;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    /// <summary>
    /// Interface class for ConfigureReportGroups.
    /// </summary>
    public interface IConfigureReportGroupsView
    {
        #region Properties

        ConfigureReportGroupsViewModel ViewModel { get; set; }
        #endregion

        void SetFocusOnNameField();

        void SetReportGroupDetails(Type selectedObjectType);
    }
}
