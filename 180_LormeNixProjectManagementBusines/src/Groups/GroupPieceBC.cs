/*
 * Manages GroupPiece child entities, whose only parent type is SupplierGroup. Loading reads a
 * single result set into one container entry, and a static factory builds a GroupPiece from a
 * group and piece details.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.ProjectManagement.BusinessLogic.Groups
{
    public class GroupPieceBC : ChildEntityBC<GroupPiece>
    {
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new Type[] { typeof(SupplierGroup) };
        }

        public override IEnumerable<EntitiesInMasterContainer> GetEntities(TypedDataReader dataReader, Type masterContainerType)
        {
            IEntityCreator entityCreator = DACMapper.Instance.GetDAC(this.DataContext, typeof(GroupPiece).Name) as IEntityCreator;

            // With one entry the loop reads one result set and never calls NextResult, leaving the
            // reader on that set.
            List<Type> resultOrder = new List<Type>();
            resultOrder.Add(typeof(SupplierGroup));

            List<BaseEntity> entities = new List<BaseEntity>();
            for (int i = 0; i < resultOrder.Count; i++)
            {
                entities.AddRange(entityCreator.CreateEntities(dataReader));
                if (i < resultOrder.Count - 1)
                    dataReader.NextResult();
            }
            // The entity type is always GroupPiece, and the parent types do not depend on
            // masterContainerType.
            EntitiesInMasterContainer result = new EntitiesInMasterContainer(typeof(GroupPiece), GetParentTypesForChildrenOfMasterContainer(masterContainerType), entities);
            return new EntitiesInMasterContainer[] { result };
        }

        public static GroupPiece CreateGroupPiece(Group group, Guid groupItemId, Guid pieceId, Nullable<Int64> pieceDbId, string pieceName, Guid itemId, Nullable<Int64> itemDbId, int quantity, int order)
        {
            // GetValueOrDefault turns missing piece, item or group database ids into 0 instead of
            // leaving them unset. The group id and group type come from the group argument.
            GroupPiece groupPiece = new GroupPiece(groupItemId, null, pieceId, pieceDbId.GetValueOrDefault(), pieceName, itemId, itemDbId.GetValueOrDefault(), group.Id, group.DatabaseId.GetValueOrDefault(), quantity, order, group.GroupType);
            return groupPiece;
        }
    }
}
