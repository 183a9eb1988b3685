/*
 * Business-logic class for ReportingRequiredPageSize entities. Insert and update add a rule when
 * the DAC reports the display name as not unique. Update and delete also collect SecurityContext
 * rules, and one custom function exposes the key uniqueness check. Every DAC call goes through
 * MyDAC, a cast of the inherited DAC. IsAnyPageSize identifies the catch-all page size by its
 * DisplayNameKey.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.DataAccess.SelectionLists;
using LormeNix.Reporting.RawDataAccess;

namespace LormeNix.Reporting.BusinessLogic.SelectionLists
{
    /// <summary>
    /// This is a concrete business class for the entity ReportingRequiredPageSize
    /// </summary>
    public class ReportingRequiredPageSizeBC : RootEntityBC<ReportingRequiredPageSize>
    {
        private const string ReportingRequiredPageSizeDisplayNameNotUniqueDescriptionId = "ReportingSelectionLists_DisplayName_NotUnique";
        private const string DisplayNamePropertyName = "DisplayName";

        /// <summary>
        /// The only request the dispatcher accepts; VerifyCustomFunction checks an incoming enum
        /// against this type before it is cast.
        /// </summary>
        public enum CustomFunction
        {
            IsDisplayNameKeyUnique
        }

        #region RootEntityBC Not Implementation
        /// <summary>
        /// An empty list means the insert may proceed; a display-name clash adds one BrokenRule
        /// pointing at DisplayName.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            var output = new List<BrokenRule>();

            var requiredPageSize = entity as ReportingRequiredPageSize;

            if (!MyDAC.IsDisplayNameKeyUnique(requiredPageSize.DisplayName, requiredPageSize.Id))
            {
                output.Add(new BrokenRule(requiredPageSize, DisplayNamePropertyName, ReportingRequiredPageSizeDisplayNameNotUniqueDescriptionId));
            }

            return output;
        }

        /// <summary>
        /// Called to check whether the update for the object is valid
        /// </summary>
        /// <param name="entity">BaseEntity object require checking</param>
        /// <returns>List of BrokenRule</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            // SecurityContext.VisibilityFields is the field set here; the uniqueness rule is
            // appended afterwards, so security rules come first in the list.
            var output = SecurityContext.Instance.ValidateUpdate(entity, (entity as ReportingRequiredPageSize).DisplayName, SecurityContext.VisibilityFields);

            var requiredPageSize = entity as ReportingRequiredPageSize;

            if (!MyDAC.IsDisplayNameKeyUnique(requiredPageSize.DisplayName, requiredPageSize.Id))
            {
                output.Add(new BrokenRule(requiredPageSize, DisplayNamePropertyName, ReportingRequiredPageSizeDisplayNameNotUniqueDescriptionId));
            }

            return output;
        }

        /// <summary>
        /// Called to check whether the delete for the object is valid
        /// </summary>
        /// <param name="entity">BaseEntity object require checking</param>
        /// <returns>List of BrokenRule</returns>
        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // Base delete rules come first, then SecurityContext rules keyed by the display name.
            var output = base.ValidateForDatabaseDelete(entity);

            var content = (entity as ReportingRequiredPageSize).DisplayName;
            output.AddRange(SecurityContext.Instance.ValidateDelete(entity, content));

            return output;
        }

        #endregion

        #region Custom functions

        /// <summary>
        /// Execute custom functions implemented for this content type
        /// </summary>
        /// <param name="customFunction">enum for CustomFunction</param>
        /// <param name="parameters">array of parameter</param>
        /// <returns>result value</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Matches on the name key using ordinal string equality; a null pageSize gives false.
        /// </summary>
        public static bool IsAnyPageSize(ReportingRequiredPageSize pageSize)
        {
            return (pageSize != null) && (pageSize.DisplayNameKey == ReportingConstants.AnyPageSizeNameKey);
        }

        /// <summary>
        /// Public typed overload. parameters[0] is cast only after VerifyParameters has run, and
        /// result stays null on the default branch.
        /// </summary>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            switch (customFunction)
            {
                case CustomFunction.IsDisplayNameKeyUnique:
                    VerifyParameters<ReportingRequiredPageSize>(customFunction, parameters);
                    result = this.IsDisplayNameKeyUnique((ReportingRequiredPageSize)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Typed view of the inherited DAC; the cast succeeds only if the base holds a
        /// ReportingRequiredPageSizeDAC.
        /// </summary>
        private ReportingRequiredPageSizeDAC MyDAC
        {
            get
            {
                return (ReportingRequiredPageSizeDAC)this.DAC;
            }
        }

        /// <summary>
        /// Passes DisplayNameKey and Id to the DAC; a null entity throws before the DAC is reached.
        /// </summary>
        private bool IsDisplayNameKeyUnique(ReportingRequiredPageSize entity)
        {
            return this.MyDAC.IsDisplayNameKeyUnique(entity.DisplayNameKey, entity.Id);
        }
        #endregion
    }
}
