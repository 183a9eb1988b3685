using System;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers.UserDefinedFields
{
    /// <summary>
    /// The manager controller of a facility's configured user-defined fields (the facility's
    /// default value and state of each field), as the management integration (part 153) reads
    /// them by their facility.
    /// </summary>
    public class ConfigureUserDefinedFieldManagerBC : ChildEntityManagerBC<ConfigureUserDefinedField, ConfigureUserDefinedFieldManagerBC>
    {
        /// <summary>
        /// A configured field read without its field gets it from the field manager, since the
        /// callers read the field of each.
        /// </summary>
        protected override bool Realize(ConfigureUserDefinedField entity)
        {
            if (entity.UserDefinedField == null && entity.UserDefinedFieldId != Guid.Empty)
            {
                UserDefinedField field = ManagerBCMapper.Instance.GetManagerBC<UserDefinedFieldManagerBC, UserDefinedField>().Get(entity.UserDefinedFieldId);
                if (field == null)
                {
                    return false;
                }

                entity.UserDefinedField = field;
            }

            return true;
        }
    }
}
