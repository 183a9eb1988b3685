using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessLogic.OperationsCostsManagement;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.OperationsCostsManagement
{
    /// <summary>
    /// The manager controller of variable values: the values an order transaction or a structure
    /// (the owner) gives the facility's constants, as the projects screens (part 182) read, create
    /// and save them. Reads go to the variable value business controller (part 137) and its DAC.
    /// </summary>
    public class VariableValueManagerBC : RootEntityManagerBC<VariableValue, VariableValueManagerBC>
    {
        protected override bool Realize(VariableValue entity)
        {
            return true;
        }

        /// <summary>
        /// The variable values of an owner (by its database id) at its level: an order
        /// transaction's or a structure's.
        /// </summary>
        public IEnumerable<VariableValue> GetVariableValuesByOwner(long ownerDbId, ApplyToLevel ownerType)
        {
            var variableValues = new TransactionManager(DAC.DataContext).ExecuteCustomFunction(VariableValueBC.CustomFunction.GetVariableValuesByOwnerId,
                typeof(VariableValue), ownerDbId, ownerType) as IEnumerable<VariableValue>;
            return variableValues?.ToList() ?? new List<VariableValue>();
        }

        /// <summary>
        /// A new, unsaved value of the constant for the owner, which takes the constant's default
        /// (its default text, or its default selection list item).
        /// </summary>
        public static VariableValue CreateVariableValue(Guid ownerId, long ownerDbId, ApplyToLevel ownerType, Constant constant)
        {
            return new VariableValue(Guid.NewGuid(), constant.Id, ownerId, constant.SystemDefaultValue, constant.SelectionListDefaultValue?.Id,
                SqlBinary.Null, ownerDbId, ownerType, 0L)
            {
                Constant = constant,
            };
        }

        /// <summary>
        /// A new, unsaved value of a constant for the owner, which takes the value a facility gives
        /// the constant (the constant's default where the facility's value uses the default).
        /// </summary>
        public static VariableValue CreateVariableValue(Guid ownerId, long ownerDbId, ApplyToLevel ownerType, ConstantValue constantValue)
        {
            if (constantValue.UseDefault)
            {
                return CreateVariableValue(ownerId, ownerDbId, ownerType, constantValue.Constant);
            }

            return new VariableValue(Guid.NewGuid(), constantValue.ConstantId, ownerId, constantValue.Value, constantValue.SelectionListId,
                SqlBinary.Null, ownerDbId, ownerType, 0L)
            {
                Constant = constantValue.Constant,
            };
        }
    }
}
