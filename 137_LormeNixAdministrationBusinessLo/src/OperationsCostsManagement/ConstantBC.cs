/*
 * Business component for Constant entities. It checks that a constant's name is unique before
 * inserts and updates, refuses to delete a constant that is still in use, and exposes the usage
 * lookup through the custom-function dispatch. Both checks reach the ConstantDAC through the MyDAC
 * cast, so the DAC assigned to this component must be a ConstantDAC. Static helpers build blank
 * constants, list the selectable data types and copy a set of constants, and none of them touch
 * the DAC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.DataAccess.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Administration.BusinessLogic.OperationsCostsManagement
{
    public class ConstantBC : RootEntityBC<Constant>
    {
        private const string Constant_ValueCanNotBeDeletedMsgId = "Constant_ValueCanNotBeDeletedMsg";
        /// <summary>
        /// Each value selects one case in ExecuteCustomFunction; the usage lookup is the only
        /// member.
        /// </summary>
        public enum CustomFunction : int
        {
            GetConstantUsageInformation = 0,
        }

        #region Private Properties
        
        private ConstantDAC MyDAC
        {
            get
            {
                // Throws InvalidCastException if the inherited DAC is not a ConstantDAC; every DAC
                // call in this class goes through here.
                return (ConstantDAC)DAC;
            }
        }
        #endregion

        #region Custom Methods

        public static IEnumerable<DataType> DataTypes
        {
            get
            {
                // Yields every DataType value except Text, and the query is evaluated again on
                // each enumeration.
                return from DataType dt in Enum.GetValues(typeof(DataType))
                       where dt != DataType.Text
                       select dt;
            }
        }
        #endregion

        #region public Methods

        public static Constant CreateNewConstant(ApplicationSelectionListItem constantCategory, DataType constantDataType)
        {
            // The name starts as an empty string rather than null; the category and data type are
            // stored as given.
            return new Constant() { Name=string.Empty, DataType = constantDataType, ConstantCategory = constantCategory };
        }
        #endregion

        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            return ValidateForUniquiness(entity);
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return ValidateForUniquiness(entity);
        }

        /// <summary>
        /// Insert and update share this check, and both pass the constant's name and Id to the same
        /// DAC call. The broken rule is tied to the Name property. A null entity, or one that is
        /// not a Constant, yields an empty list.
        /// </summary>
        List<BrokenRule> ValidateForUniquiness(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            Constant constant = entity as Constant;
            if (constant != null && !MyDAC.IsUniqueConstantName(constant.Name, constant.Id))
            {
                brokenRules.Add(new BrokenRule(constant, "Name", "Constant_Name_Unique"));
            }
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);
            // The usage query runs only when the base checks passed, so the result holds either
            // the base rules or the single in-use rule, never both.
            if (!brokenRules.Any())
            {
                Constant constant = entity as Constant;
                if (constant != null && MyDAC.GetConstantUsageInformation(constant).Any())
                {
                    brokenRules.Add(new BrokenRule(Constant_ValueCanNotBeDeletedMsgId));
                }
            }
            return brokenRules;
        }

        #region Custom Functions

        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            object result = null;
            // Rejects an enum value of another type before the cast on the next line.
            this.VerifyCustomFunction<CustomFunction>(customFunction);
            CustomFunction function = (CustomFunction)customFunction;
            switch (function)
            {
                case CustomFunction.GetConstantUsageInformation:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Constant>(function, parameters);
                    // If the first parameter is not a Constant, `as` turns it into null, and that
                    // null is what reaches the DAC.
                    result = MyDAC.GetConstantUsageInformation(parameters[0] as Constant);
                    break;
                default:
                    this.VerifyNotImplementedFunction(function);
                    break;
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Null input gives an empty collection and items that are not Constant are skipped. The
        /// returned collection holds the Clone() results, not the original instances.
        /// </summary>
        public static EntityCollection<Constant> CreateClonedConstants(IEnumerable constants)
        {
            EntityCollection<Constant> clonedConstants = new EntityCollection<Constant>();
            if (constants != null)
            {
                foreach (object item in constants)
                {
                    Constant constant = item as Constant;
                    if (constant != null)
                    {
                        clonedConstants.Add((Constant)constant.Clone());
                    }
                }
            }
            return clonedConstants;
        }
    }
}
