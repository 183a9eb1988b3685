/*
 * Keeps five lazily created, application-wide lists of recently opened reporting items, each
 * wrapping an Actipro RecentDocumentManager capped at 25 documents (20 filtered). A list is loaded
 * from serialized XML and each entry is then checked against the report definition, report block
 * and output scheme managers: entries whose item is missing, not allowed or of an unrecognized
 * type are dropped, and the rest get their name, description, thumbnail and location refreshed.
 * Adding, removing and moving entries identify an item by its type name plus opened item id. Every
 * constructed instance registers itself in a shared list so RefreshRecentDocuments can re-run that
 * check across all of them.
 */
using System;
using ActiproSoftware.Windows.DocumentManagement;
using SR = LormeNix.Reporting.Resources.SIReportingHelper;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Infrastructure.ManagerBC;
using System.Collections.Generic;

namespace LormeNix.Reporting.Controls
{
    public class ReportingRecentDocumentManager
    {
        #region Private Data Members
        /// <summary>
        /// The wrapped Actipro manager that holds the DocumentReference entries; each entry's Tag
        /// is expected to carry a ReportingRecentDocument, and entries without one fail the fixup
        /// checks and are removed by FixupRecentDocumentList.
        /// </summary>
        ActiproSoftware.Windows.DocumentManagement.RecentDocumentManager _manager;

        /// <summary>
        /// Backing fields for the five named lists; each is created on first read of its property
        /// and is never reset afterwards.
        /// </summary>
        static ReportingRecentDocumentManager _viewerSchemesInstance;
        static ReportingRecentDocumentManager _viewerReportsInstance;
        static ReportingRecentDocumentManager _designerBlocksInstance;
        static ReportingRecentDocumentManager _designerReportsInstance;
        static ReportingRecentDocumentManager _composerInstance;

        /// <summary>
        /// Every instance ever constructed, in creation order; RefreshRecentDocuments walks it, and
        /// it stays null until the first instance is built.
        /// </summary>
        static List<ReportingRecentDocumentManager> _activeInstances;

        #endregion Private Data Members

        #region Public Properties

        public ActiproSoftware.Windows.DocumentManagement.RecentDocumentManager Manager
        {
            get { return _manager; }
        }

        /// <summary>
        /// Creates the registry on first use; the initial capacity of 5 matches the five named list
        /// properties.
        /// </summary>
        private static List<ReportingRecentDocumentManager> ActiveInstances
        {
            get
            {
                if (_activeInstances == null)
                {
                    _activeInstances = new List<ReportingRecentDocumentManager>(5);
                }
                return _activeInstances;
            }
        }

        #endregion

        #region Static Properties- "Singleton" Instances

        /// <summary>
        /// Each of these properties follows the same pattern: create on first read, then always
        /// return that same instance, so its constructor registers it in ActiveInstances exactly
        /// once.
        /// </summary>
        static public ReportingRecentDocumentManager ViewerSchemesInstance
        {
            get
            {
                if (_viewerSchemesInstance == null)
                    _viewerSchemesInstance = new ReportingRecentDocumentManager();

                return _viewerSchemesInstance;
            }
        }

        static public ReportingRecentDocumentManager ViewerReportsInstance
        {
            get
            {
                if (_viewerReportsInstance == null)
                    _viewerReportsInstance = new ReportingRecentDocumentManager();

                return _viewerReportsInstance;
            }
        }

        static public ReportingRecentDocumentManager DesignerReportsInstance
        {
            get
            {
                if (_designerReportsInstance == null)
                    _designerReportsInstance = new ReportingRecentDocumentManager();

                return _designerReportsInstance;
            }
        }

        static public ReportingRecentDocumentManager DesignerBlocksInstance
        {
            get
            {
                if (_designerBlocksInstance == null)
                    _designerBlocksInstance = new ReportingRecentDocumentManager();

                return _designerBlocksInstance;
            }
        }

        static public ReportingRecentDocumentManager ComposerInstance
        {
            get
            {
                if (_composerInstance == null)
                    _composerInstance = new ReportingRecentDocumentManager();

                return _composerInstance;
            }
        }

        #endregion

        #region Constructors, Dtors

        /// <summary>
        /// Private, so instances come only from the five properties above; every instance gets the
        /// same count limits and joins ActiveInstances before it is handed out.
        /// </summary>
        private ReportingRecentDocumentManager()
        {
            _manager = new ActiproSoftware.Windows.DocumentManagement.RecentDocumentManager();
            _manager.MaxDocumentCount = 25;
            _manager.MaxFilteredDocumentCount = 20;

            ActiveInstances.Add(this);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes _manager from a string of the proper XML
        /// </summary>
        /// <param name="mostRecentlyUsedList"></param>
        public void InitializeDocumentManager(string mostRecentlyUsedList)
        {
            // A null or empty string leaves the current list untouched.
            if (!String.IsNullOrEmpty(mostRecentlyUsedList))
            {
                try
                {
                    // Namespace declarations are fixed before deserializing, and the loaded
                    // entries are then validated so stale or disallowed items are dropped; any
                    // exception from these steps is swallowed, leaving the list in whatever state
                    // the failing step reached.
                    mostRecentlyUsedList = SR.FixupXmlNamespaceDeclarations(mostRecentlyUsedList);
                    this.Manager.Deserialize(mostRecentlyUsedList);
                    FixupRecentDocumentList();
                }
                catch
                {
                    // Ignore any exceptions from deserializing, etc. and swallow
                }
            }
        }

        /// <summary>
        /// Move documents which wrap some specified type to the new manager's document list.
        /// </summary>
        /// <param name="targetManager"></param>
        /// <param name="typeToMove"></param>
        public void MoveTypeToNewManager(ReportingRecentDocumentManager targetManager, Type typeToMove)
        {
            // Matches are collected first and removed in a second pass, so the source collection
            // is not modified while it is being enumerated.
            var moveDocuments = new HashSet<DocumentReference>();

            foreach (DocumentReference docRef in _manager.Documents)
            {
                ReportingRecentDocument doc = docRef.Tag as ReportingRecentDocument;
                // This match compares Type objects directly, whereas AddDocument, RemoveDocument
                // and IsDocumentInList compare only ItemType.Name.
                if (doc != null && doc.ItemType == typeToMove)
                {
                    moveDocuments.Add(docRef);
                }
            }

            if (moveDocuments.Count > 0)
            {
                // Both collections batch their change notifications until the EndUpdate calls
                // after the loop.
                _manager.Documents.BeginUpdate();
                targetManager.Manager.Documents.BeginUpdate();

                // Now, process each and move it.
                foreach (DocumentReference docRef in moveDocuments)
                {
                    // If the target already has an entry with the same type name and id, the
                    // source entry is simply dropped rather than duplicated; it is removed from
                    // the source in either case.
                    if (!targetManager.IsDocumentInList(docRef.Tag as ReportingRecentDocument))
                    {
                        targetManager.Manager.Documents.Add(docRef);
                    }

                    _manager.Documents.Remove(docRef);
                }

                _manager.Documents.EndUpdate();
                targetManager.Manager.Documents.EndUpdate();
            }
        }

        /// <summary>
        /// call the static method to add a doc ref
        /// </summary>
        /// <param name="documentToAdd"></param>
        public void AddDocument(ReportingRecentDocument documentToAdd)
        {
            AddDocument(_manager, documentToAdd);
        }

        /// <summary>
        /// Adds the document to the manager's list
        /// </summary>
        /// <param name="manager"></param>
        /// <param name="documentToAdd"></param>
        public static void AddDocument(RecentDocumentManager manager, ReportingRecentDocument documentToAdd)
        {
            // Static so it can operate on any Actipro manager; the instance overload passes the
            // wrapped one.
            bool foundDocument = false;
            DocumentReference documentReferenceInList = null;

            foreach (DocumentReference docRef in manager.Documents)
            {
                ReportingRecentDocument reportingDocument = docRef.Tag as ReportingRecentDocument;

                // An item is identified by type name plus OpenedItemId; documentToAdd and its
                // ItemType must be non-null, as they are dereferenced on every loop pass.
                if (reportingDocument != null && 
                    reportingDocument.ItemType.Name == documentToAdd.ItemType.Name && 
                    reportingDocument.OpenedItemId == documentToAdd.OpenedItemId)
                {
                    foundDocument = true;
                    documentReferenceInList = docRef;
                    break;
                }
            }

            manager.Documents.BeginUpdate();

            // Computed before branching because both the new-entry path and the
            // NotifyDocumentOpened call below need the same URI and name.
            Uri uri = documentToAdd.GenerateUri();
            string name = documentToAdd.GenerateName();

            // For an existing entry only the IsPreview flag is copied over before the entry's
            // display data is refreshed; no second entry is created.
            if (foundDocument)
            {
                // swap out preview.
                (documentReferenceInList.Tag as ReportingRecentDocument).IsPreview = documentToAdd.IsPreview;

                FixupDocumentReference(documentReferenceInList);
            }
            else
            {
                DocumentReference docRef = new DocumentReference(uri);
                // A new entry is back-dated one day per entry already in the list, e.g. with 3
                // entries it is stamped now minus 3 days.
                docRef.LastOpenedDateTime = System.DateTime.Now.AddDays(-1 * manager.Documents.Count);
                docRef.IsPinnedRecentDocument = false;
                docRef.Tag = documentToAdd;
                docRef.Name = name;
                // The fixup result is ignored here, so an entry whose item is missing or not
                // allowed is still added.
                FixupDocumentReference(docRef);

                manager.Documents.Add(docRef);
            }

            // Reported as opened in both the new and the existing case, inside the same update
            // batch.
            manager.NotifyDocumentOpened(uri, name);

            manager.Documents.EndUpdate();
        }

        /// <summary>
        /// Removes the specified document from the manager's list
        /// </summary>
        /// <param name="documentToRemove"></param>
        public void RemoveDocument(ReportingRecentDocument documentToRemove)
        {
            // At most one entry is removed: the loop breaks right after the Remove, so enumeration
            // never continues over the modified collection.
            foreach (DocumentReference docRef in _manager.Documents)
            {
                // A null documentToRemove matches the first entry whose Tag is null.
                if (IsDocumentToRemove(documentToRemove, docRef))
                {
                    _manager.Documents.BeginUpdate();
                    _manager.Documents.Remove(docRef);
                    _manager.Documents.EndUpdate();
                    break;
                }
            }
        }

        /// <summary>
        /// Used primarily after post-scheme download to refresh the recent documents list
        /// </summary>
        public void CleanUpDocumentsList()
        {
            // Unlike FixupDocumentReference, this pass removes nothing and uses the raw Name and
            // Description rather than the Ui variants; only output schemes are checked for
            // IsAllowed, and items not found keep their old text.
            ReportDefinitionManagerBC reportDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
            ReportBlockManagerBC reportBlockManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
            OutputSchemeManagerBC outputSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();

            foreach (DocumentReference docRef in _manager.Documents)
            {
                // Thumbnails are cleared for every entry, including untagged ones, and stay null
                // until a later FixupDocumentReference call sets them again.
                docRef.ImageSourceLarge = null; // undo image fixup up ahead so it always gets regenerated
                docRef.ImageSourceSmall = null;

                var recentDocument = docRef.Tag as ReportingRecentDocument;

                if (recentDocument != null)
                {
                    switch (recentDocument.ItemType.Name)
                    {
                        case "ReportDefinition":
                            ReportDefinition report = reportDefinitionManager.Get(recentDocument.OpenedItemId);
                            if (report != null)
                            {
                                docRef.Name = report.Name;
                                docRef.Description = report.Description;
                            }
                            break;

                        case "ReportBlock":
                            ReportBlock reportBlock = reportBlockManager.Get(recentDocument.OpenedItemId);
                            if (reportBlock != null)
                            {
                                docRef.Name = reportBlock.Name;
                                docRef.Description = reportBlock.Description;
                            }
                            break;

                        case "OutputScheme":
                            OutputScheme scheme = outputSchemeManagerBC.Get(recentDocument.OpenedItemId);
                            if ((scheme != null) && scheme.IsAllowed)
                            {
                                docRef.Name = scheme.Name;
                                docRef.Description = scheme.Description;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Re-validates every instance ever created; does nothing if no instance has been
        /// constructed yet.
        /// </summary>
        public static void RefreshRecentDocuments()
        {
            if (_activeInstances != null)
            {
                foreach (var instance in _activeInstances)
                {
                    instance.FixupRecentDocumentList();
                }
            }
        }

        #endregion

        #region Private, Internal Methods

        /// <summary>
        /// Two-phase clean-up: validate and refresh every entry, then remove the failures in one
        /// update batch.
        /// </summary>
        void FixupRecentDocumentList()
        {
            var removeRecentDocuments = new HashSet<DocumentReference>();

            foreach (DocumentReference docRef in _manager.Documents)
            {
                if (!FixupDocumentReference(docRef))
                {
                    // mark for removal. removing it while iterating breaks.
                    removeRecentDocuments.Add(docRef);
                }
            }

            if (removeRecentDocuments.Count > 0)
            {
                // remove now...
                _manager.Documents.BeginUpdate();
                foreach (var docRef in removeRecentDocuments)
                {
                    _manager.Documents.Remove(docRef);
                }
                _manager.Documents.EndUpdate();
            }
        }

        /// <summary>
        /// Returns false when the Tag is not a ReportingRecentDocument, the type name is not one of
        /// the three handled, the item is not found, or a report definition or output scheme is not
        /// allowed (report blocks have no allowed check). On success it sets Name and Description
        /// from the Ui properties, resets Location and sets both image sources to the shared
        /// thumbnail, or null when there is no shared image. Entries that fail are left unchanged.
        /// </summary>
        static bool FixupDocumentReference(DocumentReference documentReference)
        {
            ReportDefinitionManagerBC reportDefinitionManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>();
            ReportBlockManagerBC reportBlockManager = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>();
            OutputSchemeManagerBC outputSchemeManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputSchemeManagerBC, OutputScheme>();
            System.Windows.Media.Imaging.BitmapImage image = null;
            ReportingRecentDocument recentDocument = documentReference.Tag as ReportingRecentDocument;

            if (recentDocument != null)
            {
                switch (recentDocument.ItemType.Name)
                {
                    case "ReportDefinition":
                        ReportDefinition report = reportDefinitionManager.Get(recentDocument.OpenedItemId);
                        if ((report != null) && report.IsAllowed)
                        {
                            documentReference.Name = report.UiName;
                            documentReference.Description = report.UiDescription;
                            image = report.SharedImage == null ? null : report.SharedImage.ThumbnailBitmapImage;
                        }
                        else
                        {
                            return false;
                        }
                        break;

                    case "ReportBlock":
                        ReportBlock reportBlock = reportBlockManager.Get(recentDocument.OpenedItemId);
                        if (reportBlock != null)
                        {
                            documentReference.Name = reportBlock.UiName;
                            documentReference.Description = reportBlock.UiDescription;
                            image = reportBlock.SharedImage == null ? null : reportBlock.SharedImage.ThumbnailBitmapImage;
                        }
                        else
                        {
                            return false;
                        }
                        break;

                    case "OutputScheme":
                        OutputScheme scheme = outputSchemeManagerBC.Get(recentDocument.OpenedItemId);
                        if ((scheme != null) && scheme.IsAllowed)
                        {
                            documentReference.Name = scheme.UiName;
                            documentReference.Description = scheme.UiDescription;
                            image = scheme.SharedImage == null ? null : scheme.SharedImage.ThumbnailBitmapImage;
                        }
                        else
                        {
                            return false;
                        }
                        break;

                    default:
                        return false;
                }

                // Location is regenerated from the document so it stays consistent with the URI
                // AddDocument creates.
                documentReference.Location = recentDocument.GenerateUri();

                documentReference.ImageSourceLarge = image;
                documentReference.ImageSourceSmall = image;
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same identity rule as AddDocument, with id and type name compared; a Tag of another type
        /// never matches a non-null document.
        /// </summary>
        static bool IsDocumentToRemove(ReportingRecentDocument documentToRemove, DocumentReference docRefInList)
        {
            if (documentToRemove == null)
            {
                return docRefInList.Tag == null;
            }

            ReportingRecentDocument reportingDocInList = docRefInList.Tag as ReportingRecentDocument;

            return reportingDocInList != null &&
                    reportingDocInList.OpenedItemId == documentToRemove.OpenedItemId &&
                    reportingDocInList.ItemType.Name == documentToRemove.ItemType.Name;
        }

        /// <summary>
        /// Instance form of the identity check, used on the target list by MoveTypeToNewManager;
        /// documentToTest must be non-null.
        /// </summary>
        bool IsDocumentInList(ReportingRecentDocument documentToTest)
        {
            foreach (DocumentReference docRef in _manager.Documents)
            {
                ReportingRecentDocument reportingDocument = docRef.Tag as ReportingRecentDocument;

                if (reportingDocument != null &&
                    reportingDocument.ItemType.Name == documentToTest.ItemType.Name &&
                    reportingDocument.OpenedItemId == documentToTest.OpenedItemId)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
