using System;
using System.Collections.Generic;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.UI.WinFormsUI
{
    /// <summary>
    /// A static class that acts as the primary access point for the WinFormsUI code.
    /// It handles the general initialization of the reporting engine (including Unity), and
    /// handles retrieving Reports, Schemes, Tasks and Galleries from the database in a format that is appropriate for use within a WinForms environment.
    /// </summary>
    public static class WinFormsUI
    {
        /// <summary>
        /// These flags are not synchronized, so first use is expected to happen on a single UI
        /// thread.
        /// </summary>
        private static bool _initializationDone;
        private static bool _ensureSapphireUserLoggedIn;

        /// <summary>
        /// Ensures that the current Sapphire User is signed in - used when Fusion provides the Security.
        /// If there is no signed in User then this will prompt for the User credentials.
        /// </summary>
        /// <returns>True if the User has been signed in or was already signed in, otherwise false.</returns>
        public static bool EnsureSapphireUserLoggedIn()
        {
            EnsureInitialized();

            // Once a log-on succeeds, later calls return true without prompting again.
            if ( !(_ensureSapphireUserLoggedIn) )
            {
                // Security is refreshed only after a successful log-on, so permission checks use
                // the signed-in user.
                if ( FusionIntegrationHelper.LogOn( null, null, null ) )
                {
                    _ensureSapphireUserLoggedIn = true;
                    FusionIntegrationHelper.RefreshSecurity();
                }
                else
                {
                    // If login fails, don't say we've done this, so we can try again later
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Query the database for Output Scheme Categories and translate them into a format that is appropriate to use with WinForms.
        /// </summary>
        /// <param name="includeEmptyCategories">If true then Categories that do not have any Schemes are included.</param>
        /// <returns>A collection of WinFormsUI Category descriptors.</returns>
        public static IList<CategoryUIDescriptor> GetOutputSchemeCategories( bool includeEmptyCategories )
        {
            EnsureInitialized();

            return BuildWinFormsUIDescriptors( ReportingItemCategoryDescriptor.BuildSchemeCategoryList(), includeEmptyCategories );
        }

        /// <summary>
        /// Query the database for Report Categories and translate them into a format that is appropriate to use with WinForms.
        /// </summary>
        /// <param name="includeEmptyCategories">If true then Categories that do not have any Reports are included.</param>
        /// <returns>A collection of WinFormsUI Category descriptors.</returns>
        public static IList<CategoryUIDescriptor> GetReportDefinitionCategories( bool includeEmptyCategories )
        {
            EnsureInitialized();

            return BuildWinFormsUIDescriptors( ReportingItemCategoryDescriptor.BuildReportCategoryList(), includeEmptyCategories );
        }

        /// <summary>
        /// Query the database for Public Galleries and translate them into a format that is appropriate to use with WinForms.
        /// </summary>
        /// <param name="includeEmptyGalleries">If true then Galleries that do not have any Tasks are included.</param>
        /// <returns>A collection of WinFormsUI Gallery descriptors.</returns>
        public static IList<GalleryUIDescriptor> GetPublicTaskGalleries( bool includeEmptyGalleries )
        {
            EnsureInitialized();

            return GetTaskGalleries( includeEmptyGalleries, true );
        }

        /// <summary>
        /// Query the database for Private Galleries and translate them into a format that is appropriate to use with WinForms.
        /// </summary>
        /// <param name="includeEmptyGalleries">If true then Galleries that do not have any Tasks are included.</param>
        /// <returns>A collection of WinFormsUI Gallery descriptors.</returns>
        public static IList<GalleryUIDescriptor> GetPrivateTaskGalleries( bool includeEmptyGalleries )
        {
            EnsureInitialized();

            return GetTaskGalleries( includeEmptyGalleries, false );
        }

        /// <summary>
        /// Runs the setup steps once, in order: infrastructure, then security, then viewer data,
        /// then templates. The flag is set only after all four steps finish, so if one throws the
        /// whole sequence runs again on the next call.
        /// </summary>
        private static void EnsureInitialized()
        {
            if ( !(_initializationDone) )
            {
                FusionIntegrationHelper.InitializeInfrastructure();
                FusionIntegrationHelper.InitializeSecurity();
                FusionIntegrationHelper.InitializeDataForViewer();
                FusionIntegrationHelper.LoadAllReportTemplates();
                _initializationDone = true;
            }
        }

        private static IList<CategoryUIDescriptor> BuildWinFormsUIDescriptors( List<ReportingItemCategoryDescriptor> categories, bool includeEmptyCategories )
        {
            // Convert the Lists & Items into our WinFormsUI classes.
            int categoryCount = categories?.Count ?? 0;
            // Returns null, not an empty list, when there are no categories at all.
            if ( 0 == categoryCount )
            {
                return null;
            }

            // Sorts the caller's list in place, so the category order is decided before the UI
            // descriptors are built.
            categories.Sort( ReportingItemCategoryDescriptor.CompareCategoryBySequence );

            CategoryUIDescriptor winFormsCategory;
            var uiCategories = new List<CategoryUIDescriptor>( categoryCount );
            foreach ( ReportingItemCategoryDescriptor reportCategory in categories )
            {
                // Categories with no items are included only when the caller asks for them. An
                // entry with neither a Scheme nor a Report category is always skipped.
                if ( ( 0 < reportCategory.ItemsInCategory.Count ) || includeEmptyCategories )
                {
                    if ( reportCategory.SchemeCategory is not null )
                    {
                        winFormsCategory = new CategoryUIDescriptor( reportCategory.SchemeCategory );
                    }
                    else if ( reportCategory.ReportCategory is not null )
                    {
                        winFormsCategory = new CategoryUIDescriptor( reportCategory.ReportCategory );
                    }
                    else
                    {
                        winFormsCategory = null;
                    }

                    if ( winFormsCategory is not null )
                    {
                        winFormsCategory.AddItems( reportCategory.ItemsInCategory );
                        uiCategories.Add( winFormsCategory );
                    }
                }
            }

            // The result can be an empty list when every category is skipped, unlike the null
            // returned when there are no categories.
            return uiCategories;
        }

        private static IList<GalleryUIDescriptor> GetTaskGalleries( bool includeEmptyGalleries, bool wantPublic )
        {
            IEnumerable<ReportingOutputTaskGallery> galleryItems;
            ReportingOutputTaskGalleryManagerBC galleryManagerBC =
                ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
            if ( wantPublic )
            {
                // A null user selects the public galleries, which have no owner.
                galleryItems = galleryManagerBC.GetByUser( null );
            }
            else if ( Guid.Empty != LoggedInUserHelper.UserId )
            {
                galleryItems = galleryManagerBC.GetByUser( LoggedInUserHelper.UserId );
            }
            else
            {
                // With no signed-in user there are no private galleries to query, so null is
                // returned.
                return null;
            }

            List<ReportingOutputTaskGallery> sortedGalleryItems = new List<ReportingOutputTaskGallery>();
            foreach ( ReportingOutputTaskGallery galleryItem in galleryItems )
            {
                // Inactive galleries are always excluded. Galleries without tasks are included
                // only when the caller asks for empty ones.
                if ( galleryItem.IsActive && ( includeEmptyGalleries || galleryItem.HasTasks ) )
                {
                    sortedGalleryItems.Add( galleryItem );
                }
            }

            // Returns null rather than an empty list when no gallery passes the filter.
            if ( 0 == sortedGalleryItems.Count )
            {
                return null;
            }

            // Sorting happens after filtering, so only the kept galleries are ordered by sequence.
            sortedGalleryItems.Sort( ReportingOutputTaskGalleryManagerBC.CompareBySequence );

            var uiGalleries = new List<GalleryUIDescriptor>();
            foreach ( ReportingOutputTaskGallery taskGallery in sortedGalleryItems )
            {
                uiGalleries.Add( new GalleryUIDescriptor( taskGallery ) );
            }

            return uiGalleries;
        }
    }
}
