using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;

namespace LormeNix.Reporting.BusinessManagers.SelectionLists
{
    /// <summary>
    /// Business components manager for the <see cref="ReportingLanguage"/> class - hold functionality to perform CRUD operations (Create, Read, Update, Delete)
    /// </summary>
    public class ReportingLanguageManagerBC : BaseParentManagerBC<ReportingLanguage, ReportingLanguageManagerBC>
    {
        #region manager implementation

        /// <summary>
        /// Realize an item with its fields from the data access layer.
        /// </summary>
        /// <param name="entity">The entity to fill - with only the id field fill.</param>
        /// <returns>The method succeeded.</returns>
        protected override bool Realize(ReportingLanguage entity)
        {
            // Nothing is loaded here, so the entity passed in is returned unchanged and the call
            // always reports success.
            return true;
        }

        /// <summary>
        /// Realize an item with its fields from the data access layer.
        /// </summary>
        /// <param name="entity">The entity to fill - with only the id field fill.</param>
        /// <returns>The method succeeded.</returns>
        protected override bool RealizeBypassingCache(ReportingLanguage entity)
        {
            // As with Realize, no fields are loaded and the call always reports success.
            return true;
        }

        /// <summary>
        /// Returns a collection of all <see cref="ReportingLanguage"/> in the system.
        /// </summary>
        /// <returns>List of <see cref="ReportingLanguage"/> entities.</returns>
        public ReadOnlyObservableCollection<ReportingLanguage> GetReportingLanguages()
        {
            // A null parent with an empty Guid asks for the ids of all top-level languages; each
            // one is then loaded through the cached Get.
            Guid[] allIds = this.GetIdsByParent(null, Guid.Empty);
            EntityCollection<ReportingLanguage> entityList = new EntityCollection<ReportingLanguage>();

            foreach (Guid id in allIds)
            {
                entityList.Add(base.Get(id));
            }

            // The read-only wrapper stops callers from adding or removing entries in the returned
            // list.
            return new ReadOnlyObservableCollection<ReportingLanguage>(entityList);
        }

        /// <summary>
        /// Determines if the specified ID is a default language label
        /// </summary>
        /// <param name="languageId">Language ID to check</param>
        /// <returns>True if provided languageId is the default or inherit language label, else false</returns>
        public static bool IsDefaultLanguageId(Guid languageId) => languageId == ReportingLanguageBC.DefaultId || languageId == ReportingLanguageBC.InheritId;

        /// <summary>
        /// Imports languages.
        /// </summary>
        /// <param name="locales">The languages.</param>
        /// <returns>List of registered changes.</returns>
        internal IEnumerable<ChangedEntity> ImportLanguages(ICollection<ReportingLanguage> locales)
        {
            List<ChangedEntity> registeredChanges = new List<ChangedEntity>();

            foreach (ReportingLanguage locale in locales)
            {
                // Get is called once per incoming language, so an empty collection returns an
                // empty change list without any lookups.
                ReportingLanguage dbLocale = this.Get(locale.Id);

                // Each incoming language is compared with the one currently held under the same
                // id, and every difference found is added to the returned changes.
                registeredChanges.AddRange(ManagerBCHelper.GetChanges(dbLocale, locale, this.Cache));
            }

            return registeredChanges;
        }

        /// <summary>
        /// Gets the available output languages.
        /// </summary>
        /// <param name="allowInheritTargetType">Flag indicating whether to allow 'Inherit Target Type'.</param>
        /// <param name="forceTestLanguage">Indicates if the 'Localization Test' language should be added even if it is hidden.</param>
        /// <returns>Available output languages.</returns>
        public List<ReportingLanguage> GetAvailableOutputLanguages(bool allowInheritTargetType, bool forceTestLanguage)
        {
            List<ReportingLanguage> availableOutputLanguages = new List<ReportingLanguage>();
            // The result is a new mutable list, so removing the inherit entry or appending the
            // test language never alters the read-only collection returned by
            // GetReportingLanguages.
            availableOutputLanguages.AddRange(this.GetReportingLanguages());

            if (!allowInheritTargetType)
            {
                for (int i = 0; i < availableOutputLanguages.Count; i++)
                {
                    if (ReportingLanguageBC.IsInheritItem(availableOutputLanguages[i]))
                    {
                        // Only the first inherit entry is removed; the break also keeps the index
                        // from skipping the element that shifts into position i after RemoveAt.
                        availableOutputLanguages.RemoveAt(i);
                        break;
                    }
                }
            }

            if (forceTestLanguage)
            {
                bool isTestLanguageFound = false;
                foreach (var lang in availableOutputLanguages)
                {
                    if (lang.Id == ReportingLanguageBC.LocalizationTestId)
                    {
                        isTestLanguageFound = true;
                        break;
                    }
                }
                if (!isTestLanguageFound)
                {
                    // The test language is appended only when no entry with LocalizationTestId is
                    // already present, so forcing it never yields a duplicate; it is added at the
                    // end, after any inherit removal.
                    availableOutputLanguages.Add(ReportingLanguageBC.InternalTestLanguage);
                }
            }

            return availableOutputLanguages;
        }

        /// <summary>
        /// Holds a list of field names to ignore for comparison purposes.
        /// </summary>
        public override HashSet<string> ComparisonFieldsToIgnore => new HashSet<string>(new[] { "_isActive", "_displayName", "_description" });

        /// <summary>
        /// Determines if the given language entity name unique.
        /// </summary>
        /// <param name="transactionManager"> Reference to the transaction manager</param>
        /// <param name="entity">The entity</param>
        /// <param name="parentEntity">The parent entity.</param>
        /// <param name="transferTarget">The transfer target.</param>
        /// <returns>true-If entity name unique.</returns>
        public override bool IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            // Without a transaction manager the name is treated as not unique; otherwise the store
            // checks that the display name and description pair is not already used.
            return transactionManager != null && (bool)transactionManager.ExecuteCustomFunction(ReportingLanguageBC.CustomFunction.IsDisplayNameKeyUnique, typeof(ReportingLanguage), entity);
        }

        /// <summary>
        /// Retrieves the all items for source.
        /// </summary>
        /// <param name="transactionManager">The transactionManager.</param>
        /// <param name="availableEntities">The availableEntities.</param>
        /// <returns>
        /// The items for the data mover.
        /// </returns>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            List<IDataMoverIntegration> retrievedItems = new List<IDataMoverIntegration>();
            if (transactionManager != null)
            {
                // Without a transaction manager the result is an empty list; items that are not
                // IDataMoverIntegration are skipped by OfType.
                IList allItems = transactionManager.GetAllItems(typeof(ReportingLanguage));
                retrievedItems.AddRange(allItems.OfType<IDataMoverIntegration>());
            }

            return retrievedItems;
        }

        /// <summary>
        /// Creates the entity to save.
        /// </summary>
        /// <param name="id">The source identifier.</param>
        /// <param name="copyEntity">The entity to copy properties from.</param>
        /// <param name="transactionManager">The <see cref="TransactionManager" /> which holds target side items.</param>
        /// <param name="transferParameter">The transfer parameter.</param>
        /// <returns>
        /// The created entity to save if successful; otherwise null.
        /// </returns>
        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferParameter)
        {
            ReportingLanguage copyReportingLanguage = copyEntity as ReportingLanguage;
            if (id != Guid.Empty && copyReportingLanguage != null)
            {
                // The clone is given the target id while the source entity keeps its own; an empty
                // id or an entity of another type yields null instead of an entity.
                ReportingLanguage language = copyReportingLanguage.Clone() as ReportingLanguage;
                language.Id = id;
                return language;
            }

            return null;
        }

        /// <summary>
        /// Formatted entity display name.
        /// </summary>
        /// <param name="entity">Entity for which to determine display name.</param>
        /// <param name="displayNameFormat">Resulting display name format, empty if not a valid entity</param>
        /// <param name="parameters">Parameters used with the display name format (Should correspond to {0}..{n} in display name format)</param>
        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            ReportingLanguage language = entity as ReportingLanguage;
            // An entity that is not a ReportingLanguage gets an empty format, and no format
            // parameters are ever supplied.
            displayNameFormat = language != null ? language.EntityDisplayName : string.Empty;
            parameters = null;
        }

        /// <summary>
        /// Gets the transfer provider type.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="availableEntities">The availableEntities.</param>
        /// <returns>
        /// returns the transfer provider type
        /// </returns>
        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Languages are always transferred through the system provider, whatever the entity or
            // scope.
            return TransferProviderType.System;
        }

        /// <summary>
        /// Determines whether this language can be displayed.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="isHierarchicTree">Flag which toggle the hierarchic tree.</param>
        /// <param name="availableEntities">The scope entities</param>
        /// <returns>
        ///   <c>true</c> if this language can be displayed; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanEntityBeDisplayed(IDataMoverIntegration entity, bool isHierarchicTree, DataTransferEntities availableEntities)
        {
            // The default and inherit entries are never offered for transfer; any entity that is
            // not a ReportingLanguage is hidden as well.
            return entity is ReportingLanguage language && !IsDefaultLanguageId(language.Id);
        }
        #endregion
    }
}
