using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Admin.UI.Dialogs;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Admin.UI.FacilityConfig;
using LormeNix.Admin.UI.Shared;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Fusion.Resources;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// The Admin dialog service is responsible for showing dialogs within Admin UI
    /// </summary>
    public interface IAdminDialogService
    {
        /// <summary>
        /// Show the select audit property dialog.
        /// </summary>
        /// <returns>Returns the enumeration of selected audit properties.</returns>
        IEnumerable<AuditConfigurationInfo> ShowSelectAuditPropertyDialog();

        /// <summary>
        /// Show a warning dialog that includes a separate message prior to each Entity
        /// list. If the respective entity list is empty then its associated message is
        /// not displayed.
        /// </summary>
        /// <param name="title">caption of the dialog box.</param>
        /// <param name="firstmessage">message prior to the first entity list.</param>
        /// <param name="firstEntitiesName">names of the entities that belog to the first list.</param>
        /// <param name="secondMessage">message prior to the second entity list.</param>
        /// <param name="secondEntitiesName">names of the entities that belongs to the second list.</param>
        /// <param name="thirdMessage">message after the second entity list.</param>
        /// <returns>Returns the respective user choice among yes, no and cancel.</returns>
        MessageBoxResult ShowInvalidFacilityDialog(string title, string firstmessage, List<string> firstEntitiesName,
            string secondMessage, List<string> secondEntitiesName, string thirdMessage);

        /// <summary>
        /// Show the User authorization dialog, in which the current logged on user is required to verify its password.
        /// </summary>
        /// <returns>Returns the user choice to determine if authorization is granted.</returns>
        MessageBoxResult ShowUserAuthorizationDialog();

        /// <summary>
        /// Shows the new organization or facility wizard.
        /// </summary>
        /// <param name="selectedOrganization"> The selected organization. </param>
        /// <param name="shellId"> The shellID, need to assigned to the locking manager toomake the correct.</param>
        /// <param name="elementRelationship"> The relationship between the current business hierarchy element and the new element const.</param>
        void ShowNewOrganizationDialog(Organization selectedOrganization, Guid shellId, ref ElementRelationship elementRelationship);

        /// <summary>
        /// Shows a delete organization or facility dialog.
        /// </summary>
        /// <param name="organizationToDelete">The organization to delete.</param>
        /// <returns>The users selection to delete the organization or not.</returns>
        MessageBoxResult ShowDeleteOrganizationDialog(Organization organizationToDelete);

        /// <summary>
        /// Shows the import template edit dialog. It returns the WPF dialog result, which is null,
        /// true or false.
        /// </summary>
        bool? ShowEditImportTemplateDialog(DisplayScheme displayScheme, EntityCollection<MgmtScheme> allImportTemplates, bool selectAllNameTextOnStartup, bool isReportGroupsAvailable, Facility facility);

        /// <summary>
        /// Shows the dialog to display the usage of the given TrackingPointDefinition.
        /// </summary>
        /// <param name="selectedBusinessObject">Type of the given businessObject.</param>
        /// <param name="trackingPointDefinition">given TrackingPointDefintiion.</param>
        void ShowTrackingPointDefinitionUsageDialog(BusinessObjectType selectedBusinessObject,
            TrackingPointDefinition trackingPointDefinition);
    }
}
