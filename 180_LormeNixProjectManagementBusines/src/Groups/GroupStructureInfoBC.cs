/*
 * Loads GroupStructureInfo child entities and names InvoiceGroup as their only parent type,
 * whatever master container they arrive through.
 */
using System;

using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    public class GroupStructureInfoBC : ChildEntityBC<GroupStructureInfo>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(InvoiceGroup) };
        }
    }
}
