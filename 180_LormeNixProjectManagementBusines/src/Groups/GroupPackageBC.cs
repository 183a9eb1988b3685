/*
 * Manages GroupPackage child entities. It reads them from two consecutive result sets, structure
 * group rows then invoice group rows, into a single container entry whose parent types are
 * InvoiceGroup and StructureGroup. A static factory builds a new GroupPackage for a given group,
 * copying the group's identity and type.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.DataAccess.Groups;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    public class GroupPackageBC : ChildEntityBC<GroupPackage>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(InvoiceGroup), typeof(StructureGroup) };
        }

        public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            IEntityCreator entityCreator = DACMapper.Instance.GetDAC(this.DataContext, typeof(GroupPackage).Name) as IEntityCreator;

            // Only the count matters, and it means two result sets; NextResult is called once
            // between them and not after the second.
            List<Type> resultOrder = new List<Type>();
            resultOrder.Add(typeof(StructureGroup));
            resultOrder.Add(typeof(InvoiceGroup));

            List<BaseEntity> entities = new List<BaseEntity>();
            for (int i = 0; i < resultOrder.Count; i++)
            {
                // Rows from both sets are merged, with nothing recording which group type they
                // came from.
                entities.AddRange(entityCreator.CreateEntities(dataReader));
                if (i < resultOrder.Count - 1)
                    dataReader.NextResult();
            }
            EntitiesInMasterContainer result = new EntitiesInMasterContainer(typeof(GroupPackage), GetParentTypesForChildrenOfMasterContainer(masterContainerType), entities);
            return new EntitiesInMasterContainer[] { result };
        }

        public static GroupPackage CreateGroupPackage(Group group, Guid packageId, Nullable<Int64> packageDbId, Int32 order)
        {
            GroupPackage groupPackage = new GroupPackage();
            // Each call gets a new random id, so calling twice for the same package yields two
            // distinct entries.
            groupPackage.Id = Guid.NewGuid();
            groupPackage.SetsId = packageId;
            // SetsDbId and ContainerDbId are assigned only when the source ids have values.
            if (packageDbId.HasValue)
                groupPackage.SetsDbId = packageDbId.Value;
            groupPackage.ContainerId = group.Id;
            if (group.DatabaseId.HasValue)
                groupPackage.ContainerDbId = group.DatabaseId.Value;
            groupPackage.ContainerGroupType = group.GroupType;
            // The order argument becomes ItemOrder unchanged.
            groupPackage.ItemOrder = order;
            return groupPackage;
        }
    }
}
