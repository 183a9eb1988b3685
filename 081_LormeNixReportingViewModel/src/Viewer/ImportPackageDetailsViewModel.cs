using System.Collections.Generic;
using System.Text;
using System.Windows.Input;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Viewer;

namespace LormeNix.Reporting.ViewModel.Viewer
{
   /// <summary>
   /// Dialog model for reviewing a package before import. The tree of root nodes is built once in
   /// the constructor, and every later user change re-runs RefreshPackageTree, which recomputes
   /// validity and the status text of the selected item.
   /// </summary>
   public class ImportPackageDetailsViewModel : BaseViewModel
   {
   #region Fields
   
      // Members to support tracking of import context that was provided with the
      // package to be imported.
      private ImportContext _importContext;

      // A collection of the top level nodes, in order to support the package tree
      // view. As these are ViewModels that wrap the entities held within the
      // package, they can also be used internally to drive the decision process
      // around the actual import. 
      private List<PackageTreeNode> _rootNodes;

      // This is the archive context as returned by the Package manager from the
      // import file selected by the user. It contains not just the entities that are
      // to be imported, but also the flags for duplicates and the LormeNix Ownership flag.
      private ArchiveContext _archiveContext;

      // Members to support user configurable options.
      private ImportControlOptions _controlOptions;

      // This member needs to be set to the same value as any wrapped package item
      // that is selected from the collection of root nodes picked up above. The purpose
      // of having a separate property that can be bound to is in order to trigger
      // any change in the status of the selected item.
      private PackageTreeNode _selectedItem;

      // While the status of the package is tracked throughout the process of selecting
      // and manipulating package items (i.e. via the UpdateSelectedItemStatus) this
      // member is not initialized until the details of a selected item are of interest.
      // It holds the underlying text that reports on the nature of the problem.
      private string _selectedItemStatusMessage;

      // This flag is used to validate the package and so allow the caller to continue
      // with the import.
      private bool _isPackageValid;

      // Actual package item design style
      private DesignStyle _packageItemStyle;

      // Original design style to be displayed below the package item style.
      private DesignStyle _originalItemStyle;

      // This member handles user instruction to restore the category during the import.
      private bool _restoreCategory;

      // This member handles user instruction to include settings in the replace operation.
      // This field is for user data, while the control options have their own members to support
      // the import methods.
      private bool _includeSettings;

      // To support previewing of style information the viewer continually switches between two 
      // styles, so the built styles are cached.
      private Dictionary<string, DesignStyle> _designStyleCache;

      #endregion Fields

      #region Constructor

      // The import control options needs to be passed-in to preserve any persistence made
      // to the user setting (RestoreCategory). They may be null.

      public ImportPackageDetailsViewModel(ImportContext importContext, ImportControlOptions controlOptions, ArchiveContext archiveContext)
      {
         _importContext = importContext;
         _archiveContext = archiveContext;

         // If the import context matches no case, this empty list stays in place, so RootNodes is
         // never null and the Count checks below are safe.
         _rootNodes = new List<PackageTreeNode>();
         switch (_importContext)
         {
            case ImportContext.ReportDefinition:
               _rootNodes = PackageTreeHelper.BuildPackageTree<ReportDefinition>(archiveContext.StandAloneReportDefinitions, archiveContext);
               break;

            case ImportContext.ReportBlocks:
               _rootNodes = PackageTreeHelper.BuildPackageTree<ReportBlock>(archiveContext.StandAloneReportBlocks, archiveContext);
               break;

            case ImportContext.OutputSchemes:
               _rootNodes = PackageTreeHelper.BuildPackageTree<OutputScheme>(archiveContext.Schemes, archiveContext);
               break;

            case ImportContext.ReportTranslations:
               _rootNodes = PackageTreeHelper.BuildTranslationTree(archiveContext);
               break;

            default:
               // Nothing to do
               break;
         }
         // When controlOptions is null, both check boxes start unchecked and RefreshPackageTree
         // passes null options to the helper. The archive context is read here only when options
         // exist.
         if (controlOptions != null)
         {
            _controlOptions = controlOptions;
            // Restore category starts checked only when the archive actually has a category and
            // the user's saved option asks for it. A saved true has no effect on a package without
            // a category.
            _restoreCategory = (_archiveContext.HasCategory && controlOptions.RestoreCatagory);
            _includeSettings = _archiveContext.HasReportingSettings;
         }

         // The tree must be refreshed once before the first status is read. Without this call,
         // _isPackageValid stays false and Continue is disabled until the user changes something.
         if (_rootNodes.Count > 0)
         {
            // Immediately simulate the user being interested in the very first item
            // in the root nodes tree.
            SelectedItem = _rootNodes[0];
            // UpdateSelectedItemStatus runs at the end of this call, so the status message for the
            // first item is filled in before the view binds to it.
            RefreshPackageTree();
         }

         // Setup callbacks etc.
         ContinueCommand = new DelegateCommand(ContinueImport, CanContinueImport);
         CancelCommand = new DelegateCommand(CancelImport);
         SelectedItemChangedCommand = new DelegateCommand(SelectedItemChanged);
         RefreshPackageTreeCommand = new DelegateCommand(RefreshPackageTreeRequested);
         RenameItemCommand = new DelegateCommand(RenameItem, CanRenameItem);
      }

      #endregion Constructor

      #region Properties

      /// <summary>
      /// Provides a copy of the internal value to help enforce immunity between this
      /// ViewModel and its external host.
      /// </summary>
      public ImportContext CurrentImportContext
      {
         get { return _importContext; }
      }

      /// <summary>
      /// Title property is summarized by Import Context and supports dynamic
      /// setting of the dialog's title.
      /// </summary>
      public string Title
      {
         // Returns null for an import context it does not recognise, which leaves the dialog
         // without a title.
         get
         {
            switch (_importContext)
            {
               case ImportContext.OutputSchemes:
                  return ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_Title_SchemesPackage");

               case ImportContext.ReportBlocks:
                  return ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_Title_BlocksPackage");

               case ImportContext.ReportDefinition:
                  return ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_Title_ReportPackage");

               case ImportContext.ReportTranslations:
                  return ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_Title_TranslationsPackage");

               default:
                  return null;
            }
         } // end: get
      } // end: Title
			
		/// <summary>
      /// RootNodes are used to create the tree in the left hand panel. They act as an
      /// interface between the underlying structure of the archive while also providing
      /// the ability to react to any change in the individual wrapped components.
      /// </summary>
      public List<PackageTreeNode> RootNodes
      {
         get { return _rootNodes; }
      }

      /// <summary>
      /// Setter supports the SelectionChanged event. Changes to the underlying
      /// value will ripple-through to the panels that are bound to the element.
      /// </summary>
      public PackageTreeNode SelectedItem
      {
         get { return _selectedItem; }
         set
         {
            if (_selectedItem != value)
            {
               _selectedItem = value;
               OnPropertyChanged("SelectedItem");
               // The preview styles follow the selection through this setter. The status message
               // does not, so SelectedItemChanged and RefreshPackageTree update it separately.
               UpdatePreviewStyles();
            }
         } // end: set
      } // end: SelectedItem

      /// <summary>
      /// Getter supports static binding to the status message.
      /// </summary>
      public string SelectedItemStatusMessage
      {
         get { return _selectedItemStatusMessage; }
      }

      /// <summary>
      /// Settings property is used to support the boolean binding
      /// to a check box that is bound to a data object.      
      /// </summary>
      public bool IncludeSettings
      {
         set
         {
            if (_includeSettings != value)
            {
               _includeSettings = value;
               OnPropertyChanged("IncludeSettings");
            }
         }
         get { return _includeSettings; }
      } // end: IncludeSettings

      /// <summary>
      /// RestoreCategory property is used to support the boolean binding
      /// to a check box that is bound to a data object
      /// </summary>
      public bool RestoreCategory
      {
         set
         {
            if (_restoreCategory != value)
            {
               _restoreCategory = value;
               OnPropertyChanged("RestoreCategory");
            }
         }
         get { return _restoreCategory; }
      }

      /// <summary>
      /// This property provides simple access to the underlying data while 
      /// ensuring that the ViewModel cannot be modified.
      /// </summary>
      public ArchiveContext Context
      {
         get { return _archiveContext; }
      }

      /// <summary>
      /// DisplayOptionsPanel is used only in certain cases. It determines whether
      /// the restore category and include settings options are presented to the
      /// user in the view.
      /// </summary>
      public bool DisplayOptionsPanel
      {
         // The panel is hidden for an empty tree even when the archive has a category or settings,
         // because there is nothing to import.
         get { return (_archiveContext.HasCategory || _archiveContext.HasReportingSettings) && (_rootNodes.Count > 0); }
      }

      /// <summary>
      /// PackageItemStyle property is used to create a visual preview of the underlying
      /// StyleInstance when  that is selected from the package tree.
      /// </summary>
      public DesignStyle PackageItemStyle
      {
         get { return _packageItemStyle; }
         private set
         {
            if (_packageItemStyle != value)
            {
               _packageItemStyle = value;
               OnPropertyChanged("PackageItemStyle");
            }
         } // end: set
      }

      /// <summary>
      /// OriginalItemStyle property is used to create a visual preview of the underlying
      /// Original StyleInstance when  that is selected from the package tree.
      /// </summary>
      public DesignStyle OriginalItemStyle
      {
         get { return _originalItemStyle; }
         private set
         {
            if (_originalItemStyle != value)
            {
               _originalItemStyle = value;
               OnPropertyChanged("OriginalItemStyle");
            }
         } // end: set
      }

      /// <summary>
      /// Used to facilitate hiding preview panel in package details view for translation packages
      /// </summary>
      public bool IsTranslationsPackage
      {
         get { return _importContext == ImportContext.ReportTranslations; }
      }

      #endregion Properties

      #region ICommand Properties

      public ICommand ContinueCommand { get; private set; }
      public ICommand CancelCommand { get; private set; }
      public ICommand SelectedItemChangedCommand { get; private set; }
      public ICommand RefreshPackageTreeCommand { get; private set; }
      public ICommand RenameItemCommand { get; private set; }

      #endregion ICommand Properties

      #region Public Methods

      /// <summary>
      /// User can always close the window.
      /// </summary>
      public override bool CanClose(bool closeResult)
      {
         return true;
      } // end: CanClose

      #endregion Public Methods

      #region Private Methods

      /// <summary>
      /// Helper function responsible for generation of both original and new (package
      /// ) StyleInstances in their design format. Style definitions are taken from the
      /// StyleXml property of the style instance held by the package item.
      /// </summary>
      private void UpdatePreviewStyles()
      {
         // Only style instances have a preview. Any other selection, including none, clears both
         // preview styles.
         if (_selectedItem != null && _selectedItem.ItemWrapper.Type == typeof(StyleInstance))
         {
            if (_designStyleCache == null) // standard lazy initialization
            {
               _designStyleCache = new Dictionary<string, DesignStyle>();
            }

            // This sets the package item style.
            string key = string.Format("Package:{0}", _selectedItem.ItemWrapper.EntityId);
            if (!_designStyleCache.ContainsKey(key))
            {
               // A cached null is still a valid entry, so an item that fails to build is not
               // rebuilt each time it is selected.
               _designStyleCache.Add(key, BuildDesignStyle(_selectedItem.ItemWrapper.PackageItem));
            }
            PackageItemStyle = _designStyleCache[key];

            // This sets the original item style, however it may be null
            key = string.Format("Original:{0}", _selectedItem.ItemWrapper.EntityId);
            if (!_designStyleCache.ContainsKey(key))
            {
               if (_selectedItem.ItemWrapper.OriginalItem != null)
               {
                  _designStyleCache.Add(key, BuildDesignStyle(_selectedItem.ItemWrapper.OriginalItem));
               }
               else
               {
                  // Null is cached as well, so the next lookup by key finds an entry and does not
                  // throw.
                  _designStyleCache.Add(key, null);
               }
            }
            OriginalItemStyle = _designStyleCache[key];
         } // end-if: package item is a style instance
         else
         {
            PackageItemStyle = null;
            OriginalItemStyle = null;
         }
      } // end: UpdatePreviewStyles

      /// <summary>
      /// Facade class simple creates a style from the passed package item.
      /// </summary>
      private DesignStyle BuildDesignStyle(PackageItem packageItem)
      {
         // An item that is not a StyleInstance yields a null style rather than an exception.
         StyleInstance styleInstance = packageItem.Item as StyleInstance;
         if (styleInstance != null)
         {
            Style designStyle = new Style(null, null, ObservableItem.CreateRDLFragment(styleInstance.StyleXml));
            return new DesignStyle(null, designStyle);
         } // end-if: valid style instance

         return null;
      } // end: BuildDesignStyle

      /// <summary>
      /// This method is used to tie-in the underlying import actions to the status
      /// display via the selection of specific items.
      /// </summary>
      private void UpdateSelectedItemStatus()
      {
         if (SelectedItem != null)
         {
            ImportStatus importStatus = SelectedItem.ItemWrapper.ImportStatus;
            // Valid is compared for equality, while the other states are tested as flags. A
            // combination of flags therefore falls through to the detailed messages.
            if (importStatus == ImportStatus.Valid)
            {
               _selectedItemStatusMessage = ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_StatusMessage_Valid");
            }
            else if (importStatus.HasFlag(ImportStatus.Blocked))
            {
               _selectedItemStatusMessage = ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_StatusMessage_Blocked");
            }
            else
            {
               // While the messages are condensed into a single piece of text, they are
               // combined by means of a UI newline
               StringBuilder message = new StringBuilder();
               if (importStatus.HasFlag(ImportStatus.NameClashes))
               {
                  message.Append(ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_StatusMessage_NameClashes"));
               }

               // There are potentially two lines of text that may need display together and
               // separated by a newline.
               if (importStatus.HasFlag(ImportStatus.Overwrite))
               {
                  if (message.Length > 0)
                  {
                     message.AppendLine();
                  }

                  if (importStatus.HasFlag(ImportStatus.Rename))
                  {
                     message.Append(ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_StatusMessage_Rename"));
                  }
                  else
                  {
                     message.Append(ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_StatusMessage_Overwrite"));
                  }

                  // The ownership warning is only added below an overwrite message, never on its
                  // own. With OverwriteClash set, a RenameClash status gives up to three lines.
                  if (importStatus.HasFlag(ImportStatus.LormeNixOwnershipLost))
                  {
                     message.AppendLine();
                     message.Append(ReportingResourceHelper.GetResourceString("ImportPackageDetailsViewModel_StatusMessage_LormeNixOwnershipRemoved"));
                  }
               }

               _selectedItemStatusMessage = message.ToString(); // return text to be displayed.
            }

            // The notification is needed because SelectedItemStatusMessage has no setter that
            // would raise it.
            OnPropertyChanged("SelectedItemStatusMessage");
         } // end-if: item is actually selected
      } // end: UpdateSelectedItemStatus

      /// <summary>
      /// Quite involved method used to update the entire tree following a user change
      /// at or below the root node. As it cannot be known which elements need updating
      /// after the change, the entire tree is assessed. Similarly the entire process of 
      /// setting up the tree may well alter state in the tree nodes that need to be reflected
      /// in the package status and package item status.
      /// </summary>
      private void RefreshPackageTree()
      {
         // The check box values are pushed into the options before the helper runs, because the
         // helper reads the options and not this view model.
         if (_controlOptions != null)
         {
            _controlOptions.RestoreCatagory = RestoreCategory;
            _controlOptions.ProcessReportingSettings = IncludeSettings;
         }

         PackageTreeHelper.RefreshPackageTree(RootNodes, _controlOptions);

         // Validity is recomputed after every refresh. Renames and option changes can make the
         // package valid or invalid.
         _isPackageValid = PackageTreeHelper.IsPackageTreeValid(RootNodes);
         UpdateSelectedItemStatus();
      } // end: RefreshPackageTree

      private bool CanContinueImport(object parameter)
      {
         if (_isPackageValid)
         {
            // Where all items in the package are flagged to be skipped, the import
            // is not allowed.
            bool allItemsSkipped = false;
            // The local name is misleading: the result is true when at least one root node will be
            // imported. Continue is therefore disabled when every root node is skipped.
            foreach (var rootNode in RootNodes)
            {
               allItemsSkipped |= rootNode.ItemWrapper.WillBeImported;
            }
            return allItemsSkipped;
         }

         // Default implementation
         return false;
      } // end: CanContinueImport

      private void ContinueImport(object parameter)
      {
         if (_isPackageValid)
         {
            // Now we need to update the various elements that are part of the import process
            // based on the state represented by the internal tree view.
            if (_controlOptions != null)
            {
               _controlOptions.RestoreCatagory = RestoreCategory;
               _controlOptions.ProcessReportingSettings = IncludeSettings;
               // Overwriting is switched on exactly when the archive reports duplicates. The user
               // has no separate choice for this.
               _controlOptions.OverwriteExistingData = _archiveContext.HasDuplicateEntities;
            }

            // The entities are updated from the tree state before the dialog closes with true, so
            // the caller receives an archive that is already adjusted.
            PackageTreeHelper.UpdateArchiveEntities(RootNodes, _controlOptions, _archiveContext);
            Close(true);
         } // end-if: package is valid
      } // end: ContinueImport

      private void CancelImport(object parameter)
      {
         // Don't even check whether the current package is valid or not.
         Close(false);
      }

      private void SelectedItemChanged(object parameter)
      {
         SelectedItem = parameter as PackageTreeNode;

         // The status is updated here even when the setter saw no change, so choosing the same
         // node again still refreshes the message.
         UpdateSelectedItemStatus();
      }

      private void RefreshPackageTreeRequested(object parameter)
      {
         RefreshPackageTree();
      }

      private bool CanRenameItem(object parameter)
      {
         PackageTreeNode node = parameter as PackageTreeNode;
         return (node != null) ? node.ItemWrapper.CanRename : false;
      } // end: CanRenameItem

      /// <summary>
      /// Shows the rename dialog to collect the new name and applies it to the
      /// package item.
      /// </summary>
      private void RenameItem(object parameter)
      {
         PackageTreeNode node = parameter as PackageTreeNode;
         if ((node != null) && node.ItemWrapper.CanRename)
         {
            RenameItemWindow window = new RenameItemWindow();
            RenameItemViewModel viewModel = new RenameItemViewModel(node.ItemWrapper.PackageItem.Item);
            window.DataContext = viewModel;

            // ShowDialog returns bool?; only an explicit true counts as a confirmed rename, so
            // closing or cancelling leaves the name alone.
            if (window.ShowDialog() == true)
            {
               node.ItemWrapper.ProcessItemNameChange();

               // Although the item's name has been changed, it will not result
               // in any cascading change in the GUI on its own, so the selected item
               // is refreshed and the names are validated against the package.
               OnPropertyChanged("SelectedItem");
               RefreshPackageTree();
            }
         } // end-if: conditions to call the dialog are valid
      } // end: RenameItem

      #endregion Private Methods
   } // end ImportPackageDetailsViewModel class
} // end LormeNix.Reporting.ViewModel.Viewer namespace
