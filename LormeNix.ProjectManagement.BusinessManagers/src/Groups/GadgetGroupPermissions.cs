using LormeNix.Common.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.ProjectManagement.BusinessManagers.Gadgets;

namespace LormeNix.ProjectManagement.BusinessManagers.Groups
{
    /// <summary>
    /// A delivery group's cells: editable with the update privilege on both the structure and the
    /// project delivery groups, partly with one of them.
    /// </summary>
    public class GadgetDeliveryGroupPermission : GadgetBusinessObjectPermission
    {
        public GadgetDeliveryGroupPermission()
            : base(new[] { Metadata.BusinessObjectDeliveryGroup }, ProjectManagementPermission.StructureDeliveryGroup, ProjectManagementPermission.ProjectDeliveryGroup)
        {
        }
    }

    /// <summary>
    /// A production group's cells, as the delivery group's, over the production group privileges.
    /// </summary>
    public class GadgetProductionGroupPermission : GadgetBusinessObjectPermission
    {
        public GadgetProductionGroupPermission()
            : base(new[] { Metadata.BusinessObjectProductionGroup }, ProjectManagementPermission.StructureProductionGroup, ProjectManagementPermission.ProjectProductionGroup)
        {
        }
    }

    /// <summary>
    /// An invoice group's cells: editable with the update privilege on the invoice groups.
    /// </summary>
    public class GadgetInvoiceGroupPermission : GadgetBusinessObjectPermission
    {
        public GadgetInvoiceGroupPermission()
            : base(new[] { Metadata.BusinessObjectInvoiceGroup }, ProjectManagementPermission.ManageInvoiceGroups)
        {
        }
    }

    /// <summary>
    /// A supplier group's cells: editable with the update privilege on the supplier groups.
    /// </summary>
    public class GadgetSupplierGroupPermission : GadgetBusinessObjectPermission
    {
        public GadgetSupplierGroupPermission()
            : base(new[] { Metadata.BusinessObjectSupplierGroup }, ProjectManagementPermission.ManageSupplierGroups)
        {
        }
    }
}
