/*
 * Describes one row of the dialog's structure tree, built either from a local entity for export or
 * from an imported structure for import. A row is a selectable structure only when the local
 * entity is a Structure or the import structure is non-null; other rows are unselectable grouping
 * rows. All values except IsSelected and CanBeSelected are fixed at construction, and those two go
 * through the base Set so the view model can change them at run time. FlattenNodeTree gives the
 * view model a single sequence to search.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.ImportExport;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Dialogs.ImportExport
{
    /// <summary>
    /// Model for a node in the trees in the ImportEportStructuresDialog.
    /// </summary>
    public class ImportExportStructuresNodeModel : ObservableObject
    {
        private readonly bool _isStructure;
        private readonly BaseEntity _associatedEntity;
        private readonly ImportExportStructure _associatedImportStructure;
        private readonly string _name;
        private readonly string _importPatternName;
        /// <summary>
        /// Filled by whoever builds the tree after construction; the list is exposed directly
        /// through Children.
        /// </summary>
        private readonly List<ImportExportStructuresNodeModel> _children = new List<ImportExportStructuresNodeModel>();
        private readonly string _structureModelPath;
        private readonly bool _structureModelExists;
        private readonly bool _isStructureOutOfSync;
        private readonly bool _isLinkedParentStructure;
        private readonly bool _isLinkedChildStructure;
        private readonly string _syncNote;
        private bool _isSelected;
        private bool _canBeSelected;


        /// <summary>
        /// Constructor for local structures.
        /// </summary>
        public ImportExportStructuresNodeModel(BaseEntity associatedEntity, string name, string structureModelPath, bool isStructureOutOfSync, StructureLinkStatus structureLinkStatus)
        {
            _associatedEntity = associatedEntity;
            _associatedImportStructure = null;
            _name = name;
            _structureModelPath = structureModelPath;
            // Only tests that a non-blank path string was given, not that a file exists at it.
            _structureModelExists = !string.IsNullOrWhiteSpace(_structureModelPath);
            _isStructureOutOfSync = isStructureOutOfSync;

            // Only Structure entities become selectable rows; any other entity, including null,
            // falls into the grouping-row branch.
            if (associatedEntity is Structure structure)
            {
                _isStructure = true;
                _importPatternName = structure.ModelImportPatternBasedOnName;
                // The link flags come straight from the caller's status, and at most one of them
                // is true since they test different values.
                _isLinkedChildStructure = structureLinkStatus == StructureLinkStatus.IsLinkedChild;
                _isLinkedParentStructure = structureLinkStatus == StructureLinkStatus.IsLinkedParent;
                _canBeSelected = true;
                _isSelected = true;   // All local structures are selected by default for export.
                // The note is shown only for out-of-sync structures; in-sync ones get an empty
                // note.
                _syncNote = _isStructureOutOfSync ? Resource.ImportExportStructuresDialog_StructureSyncIsRequired : string.Empty;
            }
            else
            {
                _isStructure = false;
                _importPatternName = string.Empty;
                _isLinkedChildStructure = false;
                _isLinkedParentStructure = false;
                _canBeSelected = false;
                _isSelected = false;
                _syncNote = string.Empty;
            }
        }


        /// <summary>
        /// Constructor for imported structures.
        /// </summary>
        public ImportExportStructuresNodeModel(ImportExportStructure associatedImportStructure, string name, string structureModelPath, ImportExportStructureLinkStatus structureLinkStatus)
        {
            _associatedImportStructure = associatedImportStructure;
            _associatedEntity = null;
            _name = name;
            _structureModelPath = structureModelPath;
            _structureModelExists = !string.IsNullOrWhiteSpace(_structureModelPath);
            // Imported rows are never out of sync, so the dialog's out-of-sync warning can only
            // list local structures.
            _isStructureOutOfSync = false;
            _syncNote = string.Empty;

            // A null import structure marks a grouping row: unselectable, unselected and with no
            // link flags.
            if (associatedImportStructure != null)
            {
                _isStructure = true;
                _importPatternName = associatedImportStructure.ImportPatternName;
                _isLinkedChildStructure = structureLinkStatus == ImportExportStructureLinkStatus.IsLinkedChild;
                _isLinkedParentStructure = structureLinkStatus == ImportExportStructureLinkStatus.IsLinkedParent;
                _canBeSelected = true;
                // Import starts with nothing selected, so OK stays disabled until the user picks
                // one structure.
                _isSelected = false;  // Structures are not selected by default for import.
            }
            else
            {
                _isStructure = false;
                _importPatternName = string.Empty;
                _isLinkedChildStructure = false;
                _isLinkedParentStructure = false;
                _canBeSelected = false;
                _isSelected = false;
            }
        }


        public bool IsStructure { get { return _isStructure; } }
        public BaseEntity AssociatedEntity { get { return _associatedEntity; } }
        public ImportExportStructure AssociatedImportStructure { get { return _associatedImportStructure; } }
        public string Name { get { return _name; } }
        public List<ImportExportStructuresNodeModel> Children { get { return _children; } }
        public string ImportPatternName { get { return _importPatternName; } }
        public string StructureModelPath { get { return _structureModelPath; } }
        public bool StructureModelExists { get { return _structureModelExists; } }
        public bool IsStructureOutOfSync { get { return _isStructureOutOfSync; } }
        public bool IsLinkedParentStructure { get { return _isLinkedParentStructure; } }
        public bool IsLinkedChildStructure { get { return _isLinkedChildStructure; } }
        /// <summary>
        /// Changed by the export cascade, which disables the children of an unselected parent.
        /// </summary>
        public bool CanBeSelected { get { return _canBeSelected; } set { Set(ref _canBeSelected, value); } }


        /// <summary>
        /// IsSelected implies that this stucture is to be exported/imported.
        /// At most one structure can be selected for import.  All local structures are
        /// selected by default for export.
        /// </summary>
        public bool IsSelected { get { return _isSelected; }
            set { Set(ref _isSelected, value); }
        }

        /// <summary>
        /// To help explain how our sync logic works.
        /// </summary>
        public string SyncNote { get { return _syncNote; } }

        public static IEnumerable<ImportExportStructuresNodeModel> FlattenNodeTree(IEnumerable<ImportExportStructuresNodeModel> nodeList)
        {
            // Covers roots, their children and grandchildren only, in that order; deeper levels
            // are left out. E.g. one root with two children that each have one child yields five
            // nodes: the root, then both children, then both grandchildren. The query is deferred,
            // so it re-reads Children on each enumeration.
            return nodeList.Select(m => m).Concat(
                   nodeList.SelectMany(m => m.Children)).Concat(
                   nodeList.SelectMany(m => m.Children)
                           .SelectMany(n => n.Children));
        }
    }
}
