/*
 * Hands out WPF resource keys for a fixed set of images and styles, so that code and XAML can
 * refer to the same resources through static properties instead of raw strings. Each property
 * getter passes its own string id to GetOrCreateResourceKey. That method builds a
 * ComponentResourceKey tied to the ResourceKeys type on first request and caches it in a shared
 * concurrent dictionary. Later reads of the same property return the cached instance. No setup
 * call or order of access is needed, because keys are created lazily on whichever thread asks
 * first.
 */
using System.Collections.Concurrent;
using System.Windows;

namespace LormeNix.Fusion.Resources
{
    /// <summary>
    /// Static holder of resource keys. The resources themselves are defined elsewhere, and each
    /// must use the exact ResourceId string passed by the matching property here, with this type as
    /// TypeInTargetAssembly, or lookups by these keys will not find them.
    /// </summary>
    public static class ResourceKeys
    {
        /// <summary>
        /// Cache from resource id to key, shared by every property and safe for concurrent readers.
        /// Entries are only added, never removed, so at most one entry exists per id requested
        /// (currently 52 properties).
        /// </summary>
        private static readonly ConcurrentDictionary<string, ResourceKey> _resourceKeys = new ConcurrentDictionary<string, ResourceKey>();

        /// <summary>
        /// Each property follows the same pattern. The first read of IcoInvoices16Image creates and
        /// stores a ComponentResourceKey with ResourceId "icoInvoices16Image". Every later read
        /// returns that same stored object, so reference comparisons between reads also succeed.
        /// </summary>
        public static ResourceKey IcoInvoices16Image
        {
            get { return GetOrCreateResourceKey("icoInvoices16Image"); }
        }

        /// <summary>
        /// Unlike the icon properties around it, this id carries no size suffix, but it is resolved
        /// through the same cache.
        /// </summary>
        public static ResourceKey SplashScreenLogo
        {
            get { return GetOrCreateResourceKey("splashScreenLogo"); }
        }

        public static ResourceKey AboutDialogLogo
        {
            get { return GetOrCreateResourceKey("aboutDialogLogo"); }
        }

        public static ResourceKey IcoNewGadget16Image
        {
            get { return GetOrCreateResourceKey("icoNewGadget16Image"); }
        }

        public static ResourceKey IcoNewGadget32Image
        {
            get { return GetOrCreateResourceKey("icoNewGadget32Image"); }
        }

        public static ResourceKey IcoAddGadget16Image
        {
            get { return GetOrCreateResourceKey("icoAddGadget16Image"); }
        }

        public static ResourceKey IcoAddGadget32Image
        {
            get { return GetOrCreateResourceKey("icoAddGadget32Image"); }
        }

        public static ResourceKey IcoVariables16Image
        {
            get { return GetOrCreateResourceKey("icoVariables16Image"); }
        }

        public static ResourceKey IcoVariables32Image
        {
            get { return GetOrCreateResourceKey("icoVariables32Image"); }
        }

        public static ResourceKey IcoHasBeenEdited16Image
        {
            get { return GetOrCreateResourceKey("icoHasBeenEdited16Image"); }
        }

        public static ResourceKey IcoQuickEntryMode16Image
        {
            get { return GetOrCreateResourceKey("icoQuickEntryMode16Image"); }
        }

        public static ResourceKey IcoQuickInputMode16Image
        {
            get { return GetOrCreateResourceKey("icoQuickInputMode16Image"); }
        }

        public static ResourceKey IcoLormeNixManagement32Image
        {
            get { return GetOrCreateResourceKey("icoLormeNixManagement32Image"); }
        }

        /// <summary>
        /// From here the ids start with an uppercase letter, while earlier ones mostly start with
        /// lowercase "ico". The dictionary uses the default case-sensitive string comparison, so
        /// "ApplyConditions16Image" and "applyConditions16Image" would be different keys; the
        /// resource definitions must match this casing exactly.
        /// </summary>
        public static ResourceKey ApplyConditions16Image
        {
            get { return GetOrCreateResourceKey("ApplyConditions16Image"); }
        }

        public static ResourceKey ApplyConditions32Image
        {
            get { return GetOrCreateResourceKey("ApplyConditions32Image"); }
        }

        public static ResourceKey ArrangeAll16Image
        {
            get { return GetOrCreateResourceKey("ArrangeAll16Image"); }
        }

        public static ResourceKey ArrangeAll32Image
        {
            get { return GetOrCreateResourceKey("ArrangeAll32Image"); }
        }

        public static ResourceKey CancelConditions16Image
        {
            get { return GetOrCreateResourceKey("CancelConditions16Image"); }
        }

        public static ResourceKey CancelConditions32Image
        {
            get { return GetOrCreateResourceKey("CancelConditions32Image"); }
        }

        public static ResourceKey Gadgets16Image
        {
            get { return GetOrCreateResourceKey("Gadgets16Image"); }
        }

        public static ResourceKey InteractiveConditions16Image
        {
            get { return GetOrCreateResourceKey("InteractiveConditions16Image"); }
        }

        public static ResourceKey RefreshGadgets16Image
        {
            get { return GetOrCreateResourceKey("RefreshGadgets16Image"); }
        }

        public static ResourceKey RefreshGadgets32Image
        {
            get { return GetOrCreateResourceKey("RefreshGadgets32Image"); }
        }

        public static ResourceKey RemoveAllGadgets16Image
        {
            get { return GetOrCreateResourceKey("RemoveAllGadgets16Image"); }
        }

        public static ResourceKey RemoveAllGadgets32Image
        {
            get { return GetOrCreateResourceKey("RemoveAllGadgets32Image"); }
        }

        public static ResourceKey ResetConditions16Image
        {
            get { return GetOrCreateResourceKey("ResetConditions16Image"); }
        }

        public static ResourceKey ResetConditions32Image
        {
            get { return GetOrCreateResourceKey("ResetConditions32Image"); }
        }

        public static ResourceKey Workspace16Image
        {
            get { return GetOrCreateResourceKey("Workspace16Image"); }
        }

        public static ResourceKey Workspace32Image
        {
            get { return GetOrCreateResourceKey("Workspace32Image"); }
        }

        public static ResourceKey DownloadSealArtifacts16Image
        {
            get { return GetOrCreateResourceKey("DownloadSealArtifacts16Image"); }
        }

        public static ResourceKey DownloadSealArtifacts32Image
        {
            get { return GetOrCreateResourceKey("DownloadSealArtifacts32Image"); }
        }

        public static ResourceKey QuickSendSeals16Image
        {
            get { return GetOrCreateResourceKey("QuickSendSeals16Image"); }
        }

        public static ResourceKey QuickSendSeals32Image
        {
            get { return GetOrCreateResourceKey("QuickSendSeals32Image"); }
        }

        public static ResourceKey RefreshSeals16Image
        {
            get { return GetOrCreateResourceKey("RefreshSeals16Image"); }
        }

        public static ResourceKey RefreshSeals32Image
        {
            get { return GetOrCreateResourceKey("RefreshSeals32Image"); }
        }

        public static ResourceKey SendSeals16Image
        {
            get { return GetOrCreateResourceKey("SendSeals16Image"); }
        }

        public static ResourceKey SendSeals32Image
        {
            get { return GetOrCreateResourceKey("SendSeals32Image"); }
        }

        public static ResourceKey TransferCenter16Image
        {
            get { return GetOrCreateResourceKey("TransferCenter16Image"); }
        }

        /// <summary>
        /// The id "IcoKeys16Image" is capitalised, unlike the earlier "ico…" ids, so its resource
        /// definition must use the capital I.
        /// </summary>
        public static ResourceKey IcoKeys16Image
        {
            get { return GetOrCreateResourceKey("IcoKeys16Image"); }
        }

        public static ResourceKey BatchJobs16Image
        {
            get { return GetOrCreateResourceKey("BatchJobs16Image"); }
        }

        public static ResourceKey BatchJobs32Image
        {
            get { return GetOrCreateResourceKey("BatchJobs32Image"); }
        }

        public static ResourceKey ReturnToProjects16Image
        {
            get { return GetOrCreateResourceKey("ReturnToProjects16Image"); }
        }

        public static ResourceKey ReturnToProjects32Image
        {
            get { return GetOrCreateResourceKey("ReturnToProjects32Image"); }
        }

        public static ResourceKey ArchiveJob16Image
        {
            get { return GetOrCreateResourceKey("ArchiveJob16Image"); }
        }

        public static ResourceKey ArchiveJob32Image
        {
            get { return GetOrCreateResourceKey("ArchiveJob32Image"); }
        }

        public static ResourceKey RestoreJob16Image
        {
            get { return GetOrCreateResourceKey("RestoreJob16Image"); }
        }

        public static ResourceKey RestoreJob32Image
        {
            get { return GetOrCreateResourceKey("RestoreJob32Image"); }
        }

        /// <summary>
        /// The remaining properties name style resources rather than images, but they are produced
        /// by the same mechanism. The key type does not depend on what kind of resource it points
        /// to.
        /// </summary>
        public static ResourceKey MgOptimizedManyColTableViewStyle
        {
            get { return GetOrCreateResourceKey("MgOptimizedManyColTableViewStyle"); }
        }

        /// <summary>
        /// A separate key with its own id. Nothing in this class links it to
        /// MgOptimizedManyColTableViewStyle; any relation between the two styles lives in the
        /// resource definitions.
        /// </summary>
        public static ResourceKey BaseMgOptimizedManyColTableViewStyle
        {
            get { return GetOrCreateResourceKey("BaseMgOptimizedManyColTableViewStyle"); }
        }

        public static ResourceKey MgDiminishedManyColTableViewStyle
        {
            get { return GetOrCreateResourceKey("MgDiminishedManyColTableViewStyle"); }
        }

        public static ResourceKey MgFewColTableViewStyle
        {
            get { return GetOrCreateResourceKey("MgFewColTableViewStyle"); }
        }

        public static ResourceKey MgTreeListViewStyle
        {
            get { return GetOrCreateResourceKey("MgTreeListViewStyle"); }
        }

        /// <summary>
        /// Central factory used by every property. It takes a resource id and returns the cached
        /// key for it, creating one on first use. A null id would make ConcurrentDictionary throw
        /// ArgumentNullException, but every caller here passes a non-empty literal.
        /// </summary>
        private static ResourceKey GetOrCreateResourceKey(string resourceId)
        {
            // GetOrAdd may run the factory lambda more than once if two threads request a new id
            // at the same moment. Only one result is stored, and both callers receive that stored
            // instance, so the extra key is simply discarded. Because ComponentResourceKey
            // compares by type and ResourceId, even a discarded duplicate would still be equal to
            // the stored one.
            return _resourceKeys.GetOrAdd(resourceId, id => new ComponentResourceKey(typeof(ResourceKeys), id));
        }
    }
}
