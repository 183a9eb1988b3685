using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// Helpers over entities that carry a data type (user defined fields, constants).
    /// </summary>
    public static partial class DataTypeEntityUtilities
    {
        /// <summary>
        /// The data type the entity's values take. An entity typed as another user defined field
        /// takes that field's type (the field its system default names, followed to the end);
        /// null where that field can't be found or the chain turns back on itself.
        /// </summary>
        public static DataType? GetActualDataType(IDataTypeEntity entity)
        {
            var visited = new HashSet<Guid>();
            while (entity != null && entity.DataType == DataType.UserDefinedField)
            {
                if (!entity.SystemDefaultId.HasValue || !visited.Add(entity.SystemDefaultId.Value))
                {
                    return null;
                }

                entity = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().Get(entity.SystemDefaultId.Value);
            }

            return entity?.DataType;
        }
    }
}
