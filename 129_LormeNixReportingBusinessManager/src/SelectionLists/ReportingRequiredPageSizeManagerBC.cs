/*
 * Manages cached page size entities, localizing each one through EntityTranslationHelper when it
 * is realized from the cache or directly. Lookups are linear scans over all ids loaded with Get:
 * by width and height within a fixed tolerance in either orientation, or by a print media size
 * enum value. Display name uniqueness is checked locally against loaded entities or through a
 * business logic custom function. The data transfer overrides export only page sizes with both
 * width and height set, clone an entity under a new id, and report every entity as system
 * provided.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Printing;
using System.Linq;


namespace LormeNix.Reporting.BusinessManagers.SelectionLists
{
    public class ReportingRequiredPageSizeManagerBC : BaseParentManagerBC<ReportingRequiredPageSize, ReportingRequiredPageSizeManagerBC>
    {
        #region Fields

        /// <summary>
        /// Sizes match when each side differs by no more than 6 in the units of Width and Height;
        /// with 210 wanted, 215 matches (difference 5) and 222 does not (difference 12).
        /// </summary>
        public const double SizeTolerance = 6;      // Required pagesize definitions tolerance (greater or equal then...)
        public const int DisplayNameKeyMaxCharacters = 25;
        public const int DisplayDescriptionKeyMaxCharacters = 250;

        #endregion Fields

        #region Public Methods

        /// <summary>
        /// Both realize paths localize, so display text is translated whether or not the entity
        /// came through the cache.
        /// </summary>
        protected override bool Realize(ReportingRequiredPageSize entity)
        {
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }

        protected override bool RealizeBypassingCache(ReportingRequiredPageSize entity)
        {
            EntityTranslationHelper.LocalizeEntity(entity);
            return true;
        }


        public ReadOnlyObservableCollection<ReportingRequiredPageSize> GetReportingRequiredPageSizes()
        {
            // Every id is loaded with Get and wrapped read-only, so callers cannot add or remove
            // items; the list is rebuilt on each call.
            var ids = GetIdsByParent(null, Guid.Empty);
            var reportingPageSizesCollection = new EntityCollection<ReportingRequiredPageSize>();

            foreach (Guid id in ids)
            {
                reportingPageSizesCollection.Add(Get(id));
            }

            return new ReadOnlyObservableCollection<ReportingRequiredPageSize>(reportingPageSizesCollection);
        }

        #region GetReportingPageSize (Linear Seach)

        /// <summary>
        /// Attempts to retrieve a MediaSize from the ReportingMediaSize table about the width & height
        /// provided.  As the cache should be populated if this function is called, then it will use that
        /// store as the means of retrieval.  If the desired PageSize cannot be found, then a null is
        /// returned.
        /// </summary>
        /// <param name="width">width of the page.</param>
        /// <param name="height">height of the page</param>
        /// <returns>Returns a ReportingPageSize, should the querying of the page size match the one requested.</returns>
        public ReportingRequiredPageSize GetReportingPageSize(double width, double height)
        {
            // System.Windows.Size throws ArgumentException for a negative width or height, so such
            // input fails before any search.
            var returnSize = new Size(width, height);

            var ids = GetIdsByParent();

            // The first match in id order wins, so when two definitions fall within tolerance the
            // earlier one is returned.
            foreach (Guid id in ids)
            {
                ReportingRequiredPageSize pageSize = Get(id);

                if (IsSameSizes(pageSize, returnSize))
                {
                    return pageSize;
                }
            }

            return null;
        }

        #endregion GetReportingPageSize (Linear Seach)

        #region GetReportingPageSizeByMediaSize (Linear Seach)


        public ReportingRequiredPageSize GetReportingPageSizeByMediaSize(int mediaSize)
        {
            var ids = GetIdsByParent();

            // Integers not defined in PageMediaSizeName return null without loading any entity.
            bool isDefined = Enum.IsDefined(typeof(PageMediaSizeName), mediaSize);
            if (isDefined)
            {
                PageMediaSizeName mediaSizeConvertedToPageSizeName = (PageMediaSizeName)mediaSize;

                foreach (Guid id in ids)
                {
                    ReportingRequiredPageSize pageSize = Get(id);


                    // Entities with no MediaSize value are skipped and can only be found by width
                    // and height.
                    if (pageSize != null)
                    {
                        if (pageSize.MediaSize != null)
                        {
                            if (pageSize.MediaSize.Value == mediaSizeConvertedToPageSizeName)
                            {
                                return pageSize;
                            }
                        }
                    }

                }
            }            

            return null;
        }

        #endregion GetReportingPageSizeByMediaSize (Linear Seach)

        /// <summary>
        /// Compares against every other entity, skipping the entity's own id so that saving an edit
        /// does not clash with itself; the comparison is exact, case-sensitive string equality.
        /// </summary>
        public bool IsDisplayNameUnique(ReportingRequiredPageSize entity)
        {
            Guid[] ids = GetIdsByParent(); 
            var reportingRequiredPageSizes = new EntityCollection<ReportingRequiredPageSize>();

            foreach (var id in ids)
            {
                if (id != entity.Id)
                {
                    if (Get(id).DisplayName == entity.DisplayName)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool IsDisplayNameKeyUnique(ReportingRequiredPageSize entity)
        {
            // Runs the business logic custom function on the default transaction manager and
            // unboxes its result to bool.
            return (bool)TransactionManager.DefaultInstance.ExecuteCustomFunction(
              ReportingRequiredPageSizeBC.CustomFunction.IsDisplayNameKeyUnique, typeof(ReportingRequiredPageSize), entity);
        }

        /// <summary>
        /// True when the page matches the size in either orientation within SizeTolerance; false
        /// when Width or Height is null. Example: page 210 by 297 against size 297 by 210 fails the
        /// straight check, passes the swapped check and returns true.
        /// </summary>
        public static bool IsSameSizes(ReportingRequiredPageSize pageSize, Size size)
        {
            if (pageSize.Width != null)
            {
                if (pageSize.Height != null)
                {
                    // The swapped check runs only when the straight one fails.
                    if (!IsNearEqual(pageSize.Width.Value, size.Width, SizeTolerance) || !(IsNearEqual(pageSize.Height.Value, size.Height, SizeTolerance)))
                    {
                        if (IsNearEqual(pageSize.Width.Value, size.Height, SizeTolerance) && IsNearEqual(pageSize.Height.Value, size.Width, SizeTolerance))
                        {
                            return true;
                        }
                    }

                    // Returns the result of the above statements
                    return IsNearEqual(pageSize.Width.Value, size.Width, SizeTolerance) && IsNearEqual(pageSize.Height.Value, size.Height, SizeTolerance);

                }
            }
            return false;
        }

        private static bool IsNearEqual(double value1, double value2, double tolerance)
        {
            // Inclusive bound: a difference exactly equal to the tolerance still counts as equal.
            return (Math.Abs(value1 - value2) <= tolerance);
        }

        #endregion Public Methods

        #region Properties



        public override HashSet<string> ComparisonFieldsToIgnore
        {
            // A new set on each read; these fields are left out of entity comparisons.
            get { return new HashSet<string> { "_isActive", "_displayName", "_description" }; }
        }
        #endregion Properties

        #region ITransferredDataModel implementation

        public override Boolean IsEntityNameUnique(TransactionManager transactionManager, IDataMoverIntegration entity, IDataMoverIntegration parentEntity, TransferTargetInfo transferTarget)
        {
            // With no transaction manager the entity is reported as not unique.
            if (transactionManager != null)
            {
                return (bool)transactionManager.ExecuteCustomFunction(ReportingRequiredPageSizeBC.CustomFunction.IsDisplayNameKeyUnique, typeof(ReportingRequiredPageSize), entity);
            }

            return false;
        }



        /// <summary>
        /// Retrieves all items of the specific entity type in the given transaction manager
        /// </summary>
        /// <param name="transactionManager">transaction manager</param>
        /// <param name="availableEntities">Data Transfer Entities - a collection of valid entities types to expose in the data transfer tool</param>
        /// <returns>List of all data mover integration entities</returns>
        public override List<IDataMoverIntegration> RetrieveAllItems(TransactionManager transactionManager, DataTransferEntities availableEntities)
        {
            var allItems = new List<IDataMoverIntegration>();

            if (transactionManager != null)
            {
                IList retrievedItems = transactionManager.GetAllItems(typeof(ReportingRequiredPageSize));

                if (retrievedItems != null)
                {
                    foreach (BaseEntity item in retrievedItems)
                    {
                        var reportingRequiredPageSize = item as ReportingRequiredPageSize;
                        if (reportingRequiredPageSize != null)
                        {
                            // Only page sizes with both dimensions are exported for transfer.
                            if (reportingRequiredPageSize.Width != null && reportingRequiredPageSize.Height != null) //it's not system-defined
                            {
                                allItems.Add(reportingRequiredPageSize);
                            }
                        }
                    }
                }
            }

            return allItems;
        }

        public override IDataMoverIntegration CreateEntityToSave(Guid id, IDataMoverIntegration copyEntity, TransactionManager transactionManager, TransferTargetInfo transferTarget)
        {
            ReportingRequiredPageSize originalPageSize = copyEntity as ReportingRequiredPageSize;

            // An empty id or an entity of another type gives null.
            if (id != Guid.Empty && originalPageSize != null)
            {
                ReportingRequiredPageSize clonedPageSize = originalPageSize.Clone() as ReportingRequiredPageSize;

                // The clone takes the new id, so the copied entity keeps its own.
                clonedPageSize.Id = id;

                return clonedPageSize;
            }

            return null;
        }

        public override void FormattedEntityDisplayFullName(IDataMoverIntegration entity, out string displayNameFormat, out IList<ReportingEntityDescriptor> parameters)
        {
            ReportingRequiredPageSize pageSize = entity as ReportingRequiredPageSize;
            // The full name is the entity's EntityDisplayName, with no format parameters.
            displayNameFormat = pageSize != null ? pageSize.EntityDisplayName : String.Empty;
            parameters = null;
        }

        public override TransferProviderType GetTransferProviderType(IDataMoverIntegration entity, DataTransferEntities availableEntities)
        {
            // Every page size is reported as system provided, whatever the entity.
            return TransferProviderType.System;
        }

        #endregion ITransferredDataModel implementation
    }
}
