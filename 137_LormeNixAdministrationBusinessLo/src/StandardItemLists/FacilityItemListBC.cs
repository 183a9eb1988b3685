/*
 * Checks and creates item lists that belong to a facility. Inserts and updates use one check. A
 * blank or whitespace name gives a single broken rule at once. Otherwise the data-access component
 * for the type is asked whether the name is unique within its facility. The custom-function entry
 * point verifies the enum value, casts it and dispatches through a switch whose one case builds a
 * new, active, unnamed list for a facility id.
 */
using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.DataAccess.StandardItemLists;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.StandardItemLists
{
    /// <summary>
    /// Default Constructor Call for FacilityItemListBC
    /// </summary>
    public class FacilityItemListBC : RootEntityBC<FacilityItemList>
    {
        /// <summary>
        /// Identifiers handed to BrokenRule when the name is blank or is already used at the
        /// facility.
        /// </summary>
        private const string FacilityItemList_NoBlankNameMessage = "FacilityItemList_NoBlankNameMessage";
        private const string FacilityItemList_UniqueNameMessage = "FacilityItemList_UniqueNameMessage";

        /// <summary>
        /// An entity that is not a FacilityItemList gets an empty list, so it passes with no
        /// checks.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> retList = new List<BrokenRule>();
            FacilityItemList facilityItemList = entity as FacilityItemList;
            if (facilityItemList != null)
            {
                // A blank name returns with only this rule, so the uniqueness query never runs for
                // it. A name of three spaces counts as blank.
                if (string.IsNullOrWhiteSpace(facilityItemList.Name))
                {
                    retList.Add(new BrokenRule(FacilityItemList_NoBlankNameMessage));
                    return retList;
                }
                // The DAC is found by the entity type's simple name through the shared mapper. If
                // the result is not a FacilityItemListDAC, the cast gives null and the uniqueness
                // rule is skipped.
                FacilityItemListDAC itemListDAC =
                    DACMapper.Instance.GetDAC(this.DataContext, typeof(FacilityItemList).Name) as
                        FacilityItemListDAC;
                if (itemListDAC != null && !itemListDAC.IsItemListNameUniquePerFacility(facilityItemList))
                {
                    retList.Add(new BrokenRule(FacilityItemList_UniqueNameMessage));
                }
            }
            return retList;
        }

        /// <summary>
        /// Updates get exactly the insert rules, so any change to insert validation also changes
        /// update validation.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            return ValidateForDatabaseInsert(entity);
        }

        /// <summary>
        /// Ignores the container type passed in and always names Facility as the parent.
        /// </summary>
        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            return new[] { typeof(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility) };
        }

        #region Custom Functions

        public enum CustomFunction { CreateNewItemListAtFacility }

        /// <summary>
        ///  Calls the BC Custom Function.
        /// </summary>
        /// <param name="customFunction">The custom function to call</param>
        /// <param name="parameters">Function specific parameters</param>
        /// <returns>Function specific return type</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // Verification runs before the cast to this class's CustomFunction.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.CreateNewItemListAtFacility:
                    // The parameters are verified as one Guid before parameters[0] is unboxed as
                    // the facility id.
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = CreateNewItemListAtFacility((Guid) parameters[0]);
                    break;
                default:
                    // Values with no case go to VerifyNotImplementedFunction, and the result stays
                    // null.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds the list in memory only; nothing is saved here. The empty name means the list
        /// fails the blank-name rule above until a name is set.
        /// </summary>
        public static FacilityItemList CreateNewItemListAtFacility(Guid facilityId)
        {
            FacilityItemList result = new FacilityItemList
            {
                Name = string.Empty,
                IsActive = true,
                FacilityId = facilityId
            };
            return result;
        }
        #endregion
    }
}
