using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of constant values.
    /// </summary>
    public class ConstantValueManagerBC : RootEntityManagerBC<ConstantValue, ConstantValueManagerBC>
    {
        protected override bool Realize(ConstantValue entity)
        {
            return true;
        }

        /// <summary>
        /// A new, unsaved value of the constant for the facility, which takes the constant's
        /// default (its default text, or its default selection list item).
        /// </summary>
        public static ConstantValue CreateConstantValue(Facility facility, Constant constant)
        {
            return new ConstantValue(Guid.NewGuid(), constant.SystemDefaultValue, true, facility.Id, constant.Id,
                ApplyToLevel.None, constant.SelectionListDefaultValue?.Id, SqlBinary.Null);
        }
    }
}
