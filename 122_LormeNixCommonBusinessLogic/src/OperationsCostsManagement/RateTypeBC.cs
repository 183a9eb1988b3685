using System;
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.OperationsCostsManagement;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessLogic.OperationsCostsManagement
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, RateType
    /// </summary>
    public class RateTypeBC : RootEntityBC<RateType>, ICreateBatchLoadEntityBC
    {
        #region Private Constants.
        /// <summary>
        /// Resource key and property name used for the duplicate-name rule. Insert and update both
        /// report it.
        /// </summary>
        private const string RateTypeNameNotUnique = "RateType_Name_NotUnique";
        private const string RateTypeName = "Name";
        #endregion

        #region ICommonBC Methods
        /// <summary>
        /// Validate an entity before adding that entity into database.
        /// </summary>
        /// <param name="entity">Entity to be validated.</param>
        /// <returns>List of broken rules.</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            RateType rateType = entity as RateType;
            // A null entity, or an entity that is not a RateType, yields an empty list. That means
            // no rule is broken.
            if (rateType != null)
            {
                // Uniqueness is decided by the DAC from the whole RateType, not from the name
                // alone.
                if (!MyDAC.IsRateTypeNameUnique(rateType))
                {
                    brokenRules.Add(new BrokenRule(rateType, RateTypeName, RateTypeNameNotUnique));
                }
            }

            return brokenRules;            
        }

        /// <summary>
        /// Validate an entity before updating that entity into database.
        /// </summary>
        /// <param name="entity">Entity to be validated.</param>
        /// <returns>List of broken rules.</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // Need to validate for the insert or update the same.
            return ValidateForDatabaseInsert(entity);
        }

        /// <summary>
        /// Get parent types for children of master container.
        /// </summary>
        /// <param name="masterContainerType">Master container type.</param>
        /// <returns>Parent type array.</returns>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // The parent type is always RateType, whatever master container type is passed in.
            return new Type[] { typeof(RateType) };
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// Method to get the Rate Types by the configuration block
        /// </summary>
        /// <param name="blockId">Guid, configuration block id</param>
        /// <param name="rateTypeType">RateTypeType, the type of the rate type</param>
        /// <returns>List RateType</returns>
        internal List<RateType> GetRateTypesByConfigurationBlock(Guid blockId, Guid rateTypeType)
        {
            List<RateType> rateTypes = null;
            // If either id is Guid.Empty, the DAC is not queried and null is returned, not an
            // empty list. Callers must handle null.
            if (blockId != Guid.Empty && rateTypeType != Guid.Empty)
            {
                rateTypes = MyDAC.GetRateTypesByConfigurationBlock(blockId, rateTypeType);
            }
            return rateTypes;
        }

        /// <summary>
        /// Check if the rate type name is duplcated
        /// </summary>
        /// <param name="rateType">Rate type object with the current name</param>        
        /// <param name="blockId">Guid, configuration block id</param>
        /// <returns>List of rate type id that has the same type and name.</returns>
        private List<Guid> GetDuplicateRateTypeNameId(RateType rateType, Guid blockId)
        {
            return MyDAC.GetDuplicateRateTypeNameId(rateType, blockId);
        }
        #endregion
        #region ICommonBC Methods
        /// <summary>
        /// Execute one custom function. 
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Execute one custom function. 
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            switch (customFunction)
            {
                case CustomFunction.CheckRateTypeUnique:
                    // One RateType parameter is expected. The result is a boxed bool.
                    VerifyParameters<RateType>(customFunction, parameters);
                    return MyDAC.IsRateTypeNameUnique(parameters[0] as RateType);
                case CustomFunction.GetDuplicateRateTypeNameId:
                    // The parameters are a RateType and the configuration block Guid, in that
                    // order.
                    VerifyParameters<RateType, Guid>(customFunction, parameters);
                    return GetDuplicateRateTypeNameId(parameters[0] as RateType, (Guid)parameters[1]);
                default:
                    // Unlike the other BCs, unknown functions here return null and are not passed
                    // to VerifyNotImplementedFunction.
                    return null;
            }
        }
        #endregion

        /// <summary>
        /// Create an instance of the child type of the given parent type
        /// </summary>
        /// <param name="parent">Parent entity</param>
        /// <param name="type">The rate type of the new rate type</param>
        /// <returns>New instance of rate type</returns>
        public static BaseEntity CreateEntityByParent(BaseEntity parent, ApplicationSelectionListItem type)
        {            
            RateType rateType = null;
            ConfigurationBlock configBlock = parent as ConfigurationBlock;
            // This returns null unless the parent is a ConfigurationBlock and a type item is
            // given.
            if (configBlock != null && type != null)
            {
                rateType = new RateType();
                // Both the navigation objects and their ids are set, so the new rate type is
                // consistent whether a caller reads the object or the foreign key.
                rateType.ConfigurationBlock = configBlock;
                rateType.ConfigurationBlockId = configBlock.Id;
                rateType.Type = type;
                rateType.TypeId = type.Id;
                // New rate types start active.
                rateType.IsActive = true;
            }
            return rateType;
        }

        /// <summary>
        /// Local property to retrieve an instance of the DAC.
        /// </summary>
        private RateTypeDAC MyDAC
        {
            get
            {
                return ((RateTypeDAC)DAC);
            }
        }

        #region ICreateBatchLoadEntity Methods
        /// <summary>
        /// Create a Rate Type instance with Batch Load
        /// </summary>
        /// <param name="dataReader">Instance of TypedDataReader</param>
        /// <returns>new Rate Type instance filled with data.</returns>
        public BaseEntity CreateBatchLoadEntity(TypedDataReader dataReader)
        {
            // Building from the batch reader is delegated wholly to the DAC.
            return MyDAC.CreateBatchLoadEntity(dataReader);
        }
        #endregion

        #region Nested Class
        /// <summary>
        /// Enum defined for the supported custom functions
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Check if the rate type is unique
            /// </summary>
            CheckRateTypeUnique,

            /// <summary>
            /// Get the duplicated rate toype name id
            /// </summary>
            GetDuplicateRateTypeNameId,
        }
        #endregion
    }
}
