/*
 * Business-logic class for ReportingLanguage entities that adds validation, custom-function
 * dispatch and a built-in test language on top of the generic RootEntityBC base. Insert and update
 * ask the DAC, reached through MyDAC's cast of the inherited DAC, whether the display name and the
 * locale are unique. Update and delete also merge in SecurityContext results. The public
 * ExecuteCustomFunction takes an untyped enum, checks that it belongs to CustomFunction, then
 * routes it to the private typed overload. Get falls back to a lazily built test language, shared
 * by the whole process, when the store returns nothing for that language's id.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.DataAccess.SelectionLists;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.ReportEngine.Localization;

namespace LormeNix.Reporting.BusinessLogic.SelectionLists
{
    /// <summary>
    /// This is a concrete business class for the entity ReportingLanguage
    /// </summary>
    public class ReportingLanguageBC : RootEntityBC<ReportingLanguage>
    {
        /// <summary>
        /// Resource keys given to BrokenRule as the description of each uniqueness failure; the
        /// property-name constants name the member the rule is attached to.
        /// </summary>
        private const string ReportingLanguageDisplayNameNotUniqueDescriptionId = "ReportingSelectionLists_DisplayName_NotUnique";
        private const string ReportingLanguageLocaleNotUniqueDescriptionId = "ReportingLanguage_Locale_NotUnique";
        private const string DisplayNamePropertyName = "DisplayName";
        private const string LocalePropertyName = "Locale";

        /// <summary>
        /// Operations callers may request through ExecuteCustomFunction; VerifyCustomFunction
        /// checks an incoming enum against this type before it is cast.
        /// </summary>
        public enum CustomFunction
        {
            IsDisplayNameKeyUnique
        }

        #region Fields

        /// <summary>
        /// Well-known ids copied once from ReportingConstants when the type is initialised and
        /// exposed through the static properties below.
        /// </summary>
        private static readonly Guid _inheritItemGuid = ReportingConstants.InheritLanguageId;
        private static readonly Guid _defaultItemGuid = ReportingConstants.DefaultLanguageId;
        private static readonly Guid _localizationTestItemGuid = ReportingConstants.LocalizationTestLanguageId;

        /// <summary>
        /// Cache for the test language; it stays null until InternalTestLanguage is first read,
        /// then holds one instance shared by every ReportingLanguageBC.
        /// </summary>
        private static ReportingLanguage _internalTestLanguage;

        #endregion

        #region Static Methods

        /// <summary>
        /// Compares ids only; item is dereferenced directly, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static bool IsInheritItem(ReportingLanguage item)
        {
            return item.Id == _inheritItemGuid;
        }

        /// <summary>
        /// Returns false for null; otherwise the id test is delegated to the localization Language
        /// helper.
        /// </summary>
        public static bool IsTranslatableLanguage(ReportingLanguage item)
        {
            return (item != null) && Language.IsTranslatableLanguage(item.Id);
        }

        #endregion

        #region Properties

        public static Guid InheritId { get { return _inheritItemGuid; } }
        public static Guid DefaultId { get { return _defaultItemGuid; } }
        public static Guid LocalizationTestId { get { return _localizationTestItemGuid; } }
        /// <summary>
        /// Built in memory from fixed keys and the test id rather than read from the database, so
        /// it exists even when the store has no such row.
        /// </summary>
        public static ReportingLanguage InternalTestLanguage
        {
            get
            {
                // The first read creates the instance and later reads return the same object, so
                // changes made to it are seen by every caller.
                if (_internalTestLanguage == null)
                {
                    _internalTestLanguage = new ReportingLanguage(
                                                    _localizationTestItemGuid,
                                                    "SelectionLists_TestLocale",
                                                    "SelectionListsDescription_TestLocale",
                                                    "test",
                                                    new SqlBinary(new byte[8]),
                                                    false,
                                                    true);
                }
                return _internalTestLanguage;
            }
        }

        /// <summary>
        /// Typed view of the base class DAC; the cast succeeds only if the base holds a
        /// ReportingLanguageDAC.
        /// </summary>
        private ReportingLanguageDAC MyDAC
        {
            get
            {
                return (ReportingLanguageDAC)this.DAC;
            }
        }
        #endregion

        #region RootEntityBC Not Implementation
        /// <summary>
        /// Returns an empty list when both checks pass. Each failed check adds one BrokenRule, so a
        /// language whose display name and locale both clash gets two rules. The entity's Id is
        /// passed along with each value being checked.
        /// </summary>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            var output = new List<BrokenRule>();

            var language = entity as ReportingLanguage;

            if (!MyDAC.IsDisplayNameKeyUnique(language.DisplayName, language.Id))
            {
                output.Add(new BrokenRule(language, DisplayNamePropertyName, ReportingLanguageDisplayNameNotUniqueDescriptionId));
            }

            if (!MyDAC.IsLocaleUnique(language.Locale, language.Id))
            {
                output.Add(new BrokenRule(language, LocalePropertyName, ReportingLanguageLocaleNotUniqueDescriptionId));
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
            // The SecurityContext result, built with VisibilityFields as the field set, becomes
            // the output list, so security rules come before any uniqueness failure appended
            // below.
            var output = SecurityContext.Instance.ValidateUpdate(entity, (entity as ReportingLanguage).DisplayName, SecurityContext.VisibilityFields);

            var language = entity as ReportingLanguage;

            if (!MyDAC.IsDisplayNameKeyUnique(language.DisplayName, language.Id))
            {
                output.Add(new BrokenRule(language, DisplayNamePropertyName, ReportingLanguageDisplayNameNotUniqueDescriptionId));
            }

            if (!MyDAC.IsLocaleUnique(language.Locale, language.Id))
            {
                output.Add(new BrokenRule(language, LocalePropertyName, ReportingLanguageLocaleNotUniqueDescriptionId));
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
            // Base delete rules come first, then SecurityContext rules for the item, keyed by its
            // display name, are appended.
            var output = base.ValidateForDatabaseDelete(entity);

            var content = (entity as ReportingLanguage).DisplayName;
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

        private object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object result = null;
            // result stays null on the default branch.
            switch (customFunction)
            {
                case CustomFunction.IsDisplayNameKeyUnique:
                    // parameters[0] is cast only after VerifyParameters has run with
                    // ReportingLanguage as the expected type.
                    VerifyParameters<ReportingLanguage>(customFunction, parameters);
                    result = this.IsDisplayNameKeyUnique((ReportingLanguage)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }
            return result;
        }

        /// <summary>
        /// A null entity yields false without a DAC call; otherwise DisplayNameKey and Id go to the
        /// DAC check.
        /// </summary>
        private bool IsDisplayNameKeyUnique(ReportingLanguage entity)
        {
            return (entity != null) && this.MyDAC.IsDisplayNameKeyUnique(entity.DisplayNameKey, entity.Id);
        }
        #endregion

        #region Get methods
        /// <summary>
        /// Only a missing result for the test id is replaced. A stored row with that id is returned
        /// as read, and other ids can still return null.
        /// </summary>
        public override BaseEntity Get(Guid id, long? databaseId = default(long?))
        {
            var result = base.Get(id, databaseId);

            if ((result == null) && (id == _localizationTestItemGuid))
            {
                result = InternalTestLanguage;
            }

            return result;
        }
        #endregion
    }
}
