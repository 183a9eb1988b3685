/*
 * Business-logic class for ReportingUnitSet entities that publishes well-known unit-set ids and
 * validates display-name uniqueness. Ids are read once from UnitsConstants into static fields. All
 * are exposed as Guids, and the three metric and imperial defaults are also exposed as strings via
 * Guid.ToString. Insert and update ask the DAC, reached through MyDAC, whether the display name is
 * unique, and update and delete also gather SecurityContext rules. The single custom function is
 * routed by an if test rather than a switch.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.DataAccess.SelectionLists;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.BusinessLogic.SelectionLists
{
    /// <summary>
    /// This is a concrete business class for the entity ReportingUnitSet
    /// </summary>
    public class ReportingUnitSetBC : RootEntityBC<ReportingUnitSet>
    {
        private const string ReportingUnitSetDisplayNameNotUniqueDescriptionId = "ReportingSelectionLists_DisplayName_NotUnique";
        private const string DisplayNamePropertyName = "DisplayName";

        /// <summary>
        /// The only request the dispatcher accepts; any other value of this enum reaches
        /// VerifyNotImplementedFunction.
        /// </summary>
        public enum CustomFunction
        {
            IsDisplayNameKeyUnique
        }

        #region Fields
        /// <summary>
        /// Copied once at type initialisation; each property below returns one of these fields, so
        /// every caller sees the same values.
        /// </summary>
        private static readonly Guid _inheritItemId = UnitsConstants.InheritId;
        private static readonly Guid _defaultItemId = UnitsConstants.DefaultId;
        private static readonly Guid _contextSpecificItemId = UnitsConstants.ContextSpecificId;

        private static readonly Guid _defaultMetricItemId = UnitsConstants.DefaultMetricId;
        private static readonly Guid _defaultMetricMmItemId = UnitsConstants.DefaultMetricMmId;
        private static readonly Guid _defaultImperialItemId = UnitsConstants.DefaultImperialId;
        #endregion

        #region Static Methods

        /// <summary>
        /// Compares ids only; a null item throws NullReferenceException.
        /// </summary>
        public static bool IsInheritItem(ReportingUnitSet item)
        {
            return item.Id == _inheritItemId;
        }

        #endregion

        #region Properties

        public static Guid InheritId { get { return _inheritItemId; } }
        public static Guid DefaultId { get { return _defaultItemId; } }
        public static Guid ContextSpecificId { get { return _contextSpecificItemId; } }

        /// <summary>
        /// Guid.ToString() gives the hyphenated lowercase form of 8-4-4-4-12 hex digits, 36
        /// characters in all. A key compared against these strings must be in that same form to
        /// match.
        /// </summary>
        public static string DefaultMetricKey { get { return _defaultMetricItemId.ToString(); } }
        public static string DefaultMetricMmKey { get { return _defaultMetricMmItemId.ToString(); } }
        public static string DefaultImperialKey { get { return _defaultImperialItemId.ToString(); } }

        /// <summary>
        /// Same ids as the string keys above, returned as Guid values without conversion.
        /// </summary>
        public static Guid DefaultMetricId { get { return _defaultMetricItemId; } }
        public static Guid DefaultMetricMmId { get { return _defaultMetricMmItemId; } }
        public static Guid DefaultImperialId { get { return _defaultImperialItemId; } }

        #endregion

        #region RootEntityBC Not Implementation
        /// <summary>
        /// Adds one BrokenRule when the DAC reports the display name as not unique for this Id;
        /// otherwise the list is empty.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            var output = new List<BrokenRule>();

            var unitSet = entity as ReportingUnitSet;

            if (!MyDAC.IsDisplayNameKeyUnique(unitSet.DisplayName, unitSet.Id))
            {
                output.Add(new BrokenRule(unitSet, DisplayNamePropertyName, ReportingUnitSetDisplayNameNotUniqueDescriptionId));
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
            // The display name is read first and passed to ValidateUpdate together with
            // VisibilityFields; the returned list then collects any uniqueness failure.
            var content = (entity as ReportingUnitSet).DisplayName;
            var output = SecurityContext.Instance.ValidateUpdate(entity, content, SecurityContext.VisibilityFields);

            var unitSet = entity as ReportingUnitSet;

            if (!MyDAC.IsDisplayNameKeyUnique(unitSet.DisplayName, unitSet.Id))
            {
                output.Add(new BrokenRule(unitSet, DisplayNamePropertyName, ReportingUnitSetDisplayNameNotUniqueDescriptionId));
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

            var content = (entity as ReportingUnitSet).DisplayName;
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
            // The typed cast on the next line is applied only after the value has been checked
            // against CustomFunction.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction)customFunction, parameters);
        }

        /// <summary>
        /// Typed view of the inherited DAC; the cast succeeds only if the base holds a
        /// ReportingUnitSetDAC.
        /// </summary>
        private ReportingUnitSetDAC MyDAC
        {
            get
            {
                return (ReportingUnitSetDAC)this.DAC;
            }
        }

        /// <summary>
        /// Only IsDisplayNameKeyUnique has a branch. Any other CustomFunction value goes to
        /// VerifyNotImplementedFunction, and result stays null.
        /// </summary>
        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            if (customFunction == CustomFunction.IsDisplayNameKeyUnique)
            {
                // parameters[0] is cast only after VerifyParameters has run with ReportingUnitSet
                // as the expected type.
                VerifyParameters<ReportingUnitSet>(customFunction, parameters);
                result = this.IsDisplayNameKeyUnique((ReportingUnitSet)parameters[0]);
            }
            else
            {
                VerifyNotImplementedFunction(customFunction);
            }
            return result;
        }

        /// <summary>
        /// A null entity gives false without a DAC call; otherwise DisplayNameKey and Id are
        /// checked by the DAC.
        /// </summary>
        private bool IsDisplayNameKeyUnique(ReportingUnitSet entity)
        {
            return (entity != null) && this.MyDAC.IsDisplayNameKeyUnique(entity.DisplayNameKey, entity.Id);
        }
        #endregion
    }
}
