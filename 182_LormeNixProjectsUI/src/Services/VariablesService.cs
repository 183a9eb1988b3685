/*
 * Opens the add-variables and manage-variables dialogs and decides whether variables may be
 * edited. Both dialogs are resolved from the container with constructor parameter overrides and
 * shown modally over the active window. Editing is refused for null input, for archived or purged
 * context entities, and for an archived or purged current order transaction. Only after those
 * checks does the user's Configuration_Edit permission on the project's facility decide.
 */
using LormeNix.Common.Entity.IntegrationMessaging.Messages.EBmorph;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Infrastructure.Entity.TransferEntities;
using LormeNix.Management.Common.UI;
using LormeNix.Projects.UI.Dialogs.ManageVariables;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using System.Collections.Generic;
using Unity;
using Unity.Resolution;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Projects.UI.Services
{
    public class VariablesService : DialogService
    {
        private readonly IUnityContainer _container;
        private readonly IProjectsController _controller;

        public VariablesService(IUnityContainer container, IProjectsController controller)
        {
            _container = container;
            _controller = controller;
        }

        /// <summary>
        /// The caller's selectedVariables is replaced only when the dialog returns true; on false
        /// or null it is left unchanged. The dialog's result is returned as is.
        /// </summary>
        public bool? ShowAddVariablesDialog(VariableValueNode parentNode, Facility facility, IEnumerable<VariableValue> facilityValues, ref IList<VariableValue> selectedVariables)
        {
            // facility.Name is read here, so the facility must not be null.
            AddVariables addVariableDialog = _container.Resolve<AddVariables>(new ParameterOverride("parentNode", parentNode), new ParameterOverride("facilityName", facility.Name), new ParameterOverride("facilityValues", facilityValues));
            addVariableDialog.Owner = this.FindActiveWindow();

            bool? addVariableResponse = addVariableDialog.ShowDialog();
            if (addVariableResponse == true)
            {
                selectedVariables = addVariableDialog.ViewModel.AddVariablesUserControlViewModel.SelectedValues;
            }

            return addVariableResponse;
        }

        public void EditVariables(Project project, BaseEntity contextEntity)
        {
            // The dialog's result is not used, and nothing is returned to the caller.
            ManageVariables manageVariablesDialog = _container.Resolve<ManageVariables>(new ParameterOverride("project", project), new ParameterOverride("shellId", _controller.ShellId), new ParameterOverride("contextEntity", contextEntity));
            manageVariablesDialog.Owner = WindowHelper.GetActiveWindow();
            manageVariablesDialog.ShowDialog();
        }

        public bool CanEditVariables(Project project, BaseEntity contextEntity)
        {
            if (project == null || contextEntity == null)
            {
                return false;
            }

            // dont allow if project or any otItems are Archived or Purged
            if (contextEntity is Project projectEntity)
            {
                // For a project context, a single archived or purged order transaction blocks
                // editing of the whole project. A project with no order transactions passes this
                // check.
                if (projectEntity.OrderTransactions.Any(ot => ot.IsArchived || ot.IsPurged))
                {

                    return false;
                }
            }

            // These are independent type tests, so an entity that matches several of them must
            // pass each one.
            if (contextEntity is OrderTransaction otItem)
            {
                if (otItem.IsArchived || otItem.IsPurged)
                {
                    return false;
                }
            }

            // dont allow if part/product/item/detail is Archived or Purged
            if (contextEntity is Structure structureEntity)
            {
                if (structureEntity.IsArchived || structureEntity.IsPurged)
                {
                    return false;
                }
            }

            // dont allow if parent/ot-item is Archived or Purged
            var currentOrderTransaction = _controller.CachedCurrentOrderTransaction;
            // This check applies to every context type. A null cached order transaction makes both
            // comparisons false and passes.
            if (currentOrderTransaction?.IsArchived == true || currentOrderTransaction?.IsPurged == true)
            {
                return false;
            }

            // The permission is checked against the project's facility, not against the context
            // entity.
            return SecurityCheck(ProjectManagementPermission.Configuration_Edit, project.Facility);
        }

        /// <summary>
        /// Starting from Privilege.None means a null facility returns false without any lookup.
        /// Otherwise the result is true only when the returned flags contain the Execute bit: flags
        /// with Execute plus others give true, while flags without Execute give false.
        /// </summary>
        public bool SecurityCheck(ProjectManagementPermission projectManagementPermission, Facility facility)
        {
            Privilege privileges = Privilege.None;

            if (facility != null)
            {
                // This calls the static ProjectsController method, not the injected _controller
                // instance.
                privileges = ProjectsController.GetCurrentUserPrivilege(projectManagementPermission, facility);
            }

            return (Privilege.Execute == (privileges & Privilege.Execute));
        }
    }
}
