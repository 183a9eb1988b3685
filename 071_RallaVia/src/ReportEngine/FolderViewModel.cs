/*
 * Backs a WPF tree of report folders and designs that has a three-state check box and collapsible
 * rows. A FolderViewModel owns lists of child folders and DesignModelView items, and it links each
 * child back to itself when the child is added. Check changes flow down to the children through
 * SetIsChecked. They flow back up through VerifyCheckState, which recomputes a folder from its
 * children and then asks its own parent to do the same. Expanding or collapsing a folder re-raises
 * IsRowVisible down the subtree, and IsRowVisible itself walks up through the ancestors.
 * LevelToIndentConverter turns a node's Level into a left margin, so nesting shows as indentation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.ComponentModel;

namespace RallaVia.ReportEngine
{
    #region Indentation Converter class
    /// <summary>
    /// Provide the indentation level of a
    /// tree's item and return the Padding
    /// for the ContentPresenter hosting
    /// the item.
    /// </summary>
    public class LevelToIndentConverter : IValueConverter
    {
        /// <summary>
        /// Left margin per nesting level, in WPF device-independent units; level 2 gives a left
        /// margin of 2 × 19 = 38.
        /// </summary>
        private const double c_IndentSize = 19.0;

        //====================================================================================
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="o"></param>
        /// <param name="type"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value is unboxed straight to int, so it must be a boxed Int32 such as
            // Level; any other type throws InvalidCastException. Top, right and bottom stay 0.
            return new Thickness((int)o * c_IndentSize, 0, 0, 0);
        }
        
        //====================================================================================
        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="o"></param>
        /// <param name="type"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException"></exception>
        public object ConvertBack(object o, Type type, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter supports only one-way bindings; binding it two-way makes any write
            // back throw here.
            throw new NotSupportedException();
        }
    }
    #endregion Indentation Converter class

    #region FolderViewModel class
    /// <summary>
    /// FolderViewModel
    /// </summary>
    public class FolderViewModel : IReportListViewNode, INotifyPropertyChanged
    {
        /// <summary>
        /// Three-state: true, false, or null for a mix of checked and unchecked children. It starts
        /// as null until it is set or recomputed.
        /// </summary>
        private bool? _isChecked;
        private List<FolderViewModel> _subFolders;
        private List<DesignModelView> _designs;
        /// <summary>
        /// Set by the parent's AddFolder. Null marks a root, which makes Level 0 and makes
        /// IsRowVisible depend only on the folder's own flag.
        /// </summary>
        private FolderViewModel _parentFolder;
        /// <summary>
        /// -1 means not yet computed; Level fills it in on first read.
        /// </summary>
        private int _level = -1;
        private bool _isRowVisible;
        private bool _isExpenderOpened;
        /// <summary>
        /// True only while SetIsChecked pushes a value down to the children. While it is true,
        /// VerifyCheckState on this folder returns at once, so no child's update recomputes this
        /// folder from a half-updated set.
        /// </summary>
        private bool _suspendUpdate;

        //====================================================================================
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="folderName"></param>
        public FolderViewModel(string folderName)
        {
            Description = folderName;
            _subFolders = new List<FolderViewModel>();
            _designs = new List<DesignModelView>();
            // New folders start visible and expanded, so their children's rows show until a folder
            // is collapsed.
            _isRowVisible = true;
            _isExpenderOpened = true;
            _suspendUpdate = false;
        }
        
        //====================================================================================
        /// <summary>
        /// AddFolder
        /// </summary>
        /// <param name="folder"></param>
        public void AddFolder(FolderViewModel folder)
        {
            if( folder != null )
            {
                // The parent link has to be set before the child is used, because Level,
                // IsRowVisible and upward check propagation all go through it.
                folder._parentFolder = this;
                _subFolders.Add(folder);
                // Recomputes this folder's state with the new child included. For example, adding
                // a false folder to a folder whose other children are all true turns it to null.
                VerifyCheckState();
            }
        }
        
        //====================================================================================
        /// <summary>
        /// AddDesign
        /// </summary>
        /// <param name="design"></param>
        public void AddDesign(DesignModelView design)
        {
            if (design != null)
            {
                // The design is given its parent link, and the folder's state is then recomputed
                // as in AddFolder.
                design.SetParentFolder(this);
                _designs.Add(design);
                VerifyCheckState();
            }
        }
        
        //====================================================================================
        /// <summary>
        /// SubFolders
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<FolderViewModel> SubFolders
        {
            // Wraps the live list on every read, so callers see later additions but cannot add or
            // remove items; AddFolder is the only way in.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<FolderViewModel>(_subFolders); }
        }
        
        //====================================================================================
        /// <summary>
        /// Designs
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<DesignModelView> Designs
        {
            // Like SubFolders, this is a read-only view over the live design list; AddDesign is
            // the only way to add a design.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<DesignModelView>(_designs); }
        }
        
        //====================================================================================
        /// <summary>
        /// IsChecked
        /// </summary>
        /// <returns></returns>
        public bool? IsChecked
        {
            get { return _isChecked; }
            // A public set pushes the value down to every descendant and up through the ancestors.
            // The recomputation path instead calls SetIsChecked with child updates turned off.
            set { SetIsChecked(value, updateChildren: true, updateParent: true); }
        }
        
        //====================================================================================
        /// <summary>
        /// IsExpanderOpened
        /// </summary>
        /// <returns></returns>
        public bool IsExpenderOpened
        {
            get { return _isExpenderOpened; }
            set 
            {
                // Only a real change re-notifies the subtree. Each direct child re-raises
                // IsRowVisible and recurses, because collapsing a folder hides all its
                // descendants, not just its children.
                if (_isExpenderOpened != value)
                {
                    _isExpenderOpened = value;
                    foreach (FolderViewModel folder in _subFolders)
                        folder.UpdateRowVisibility();

                    foreach (DesignModelView design in _designs)
                        design.UpdateRowVisibility();
                }
            }
        }
        
        //====================================================================================
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //====================================================================================
        /// <summary>
        /// SetIsChecked
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateChildren"></param>
        /// <param name="updateParent"></param>
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            // An unchanged value stops here with no notification. This is also what ends the
            // mutual recursion between SetIsChecked and VerifyCheckState once a folder's state
            // settles.
            if (value == _isChecked)
                return;

            _isChecked = value;

            // A null (indeterminate) value is never pushed down: the children keep their own
            // states, and only the parent is recomputed.
            if (updateChildren && _isChecked.HasValue)
            {
                // Any VerifyCheckState call that reaches this folder while its children change
                // returns at once, instead of recomputing mid-loop.
                _suspendUpdate = true;

                // Children are passed false for updateParent, because this folder is recomputed
                // once after the loop. Each child still pushes the value down its own subtree, and
                // its own recomputation finds this folder suspended.
                _subFolders.ForEach(new Action<FolderViewModel>(child => 
                        child.SetIsChecked( value, true, false ) ));
            
                // Designs are set through their public IsChecked property. Any call back to
                // VerifyCheckState on this folder during this loop returns at once.
                foreach( DesignModelView item in _designs )
                    item.IsChecked = value;

                // Suspension ends before the recomputation below, which settles the final state.
                // For example, checking a folder with two designs sets both to true; the
                // recomputation yields true, and SetIsChecked returns early because nothing
                // changed.
                _suspendUpdate = false;
                // With no subfolders and no designs, the recomputed state is the folder's own
                // state, so checking an empty folder keeps it checked.
                VerifyCheckState();
            }

            // Upward propagation: the parent recomputes from all its children. That may change the
            // parent, which then recomputes its own parent, and so on up to the root.
            if (updateParent && _parentFolder != null)
                _parentFolder.VerifyCheckState();

            // Raised after the children and the parent have been updated, so a bound view that
            // reads the tree sees the settled states.
            OnPropertyChanged("IsChecked");
        }
        
        //====================================================================================
        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="prop"></param>
        private void OnPropertyChanged(string prop)
        {
            // The event is null when no handler is attached; this check avoids a
            // NullReferenceException.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        
        //====================================================================================
        /// <summary>
        /// UpdateRowVisibility
        /// </summary>
        private void UpdateRowVisibility()
        {
            // Visibility is computed when read, so only a change notification is needed here. The
            // whole subtree is re-notified because every descendant's IsRowVisible reads through
            // this row.
            OnPropertyChanged("IsRowVisible");

            foreach (FolderViewModel folder in _subFolders)
                folder.UpdateRowVisibility();

            foreach (DesignModelView design in _designs)
                design.UpdateRowVisibility();
        }
        
        //====================================================================================
        /// <summary>
        /// HasItems
        /// </summary>
        public bool HasItems
        {
            // True when at least one subfolder or design exists; VerifyCheckState uses it to
            // decide whether there are children to summarise.
            get { return 0 < (_subFolders.Count + _designs.Count); }
        }
        
        //====================================================================================
        /// <summary>
        /// Level
        /// </summary>
        public int Level
        {
            get
            {
                // Computed once from the parent chain and then cached: a root is level 0, its
                // subfolders are 1, and theirs are 2. The cache is never refreshed, so a folder
                // whose Level is read before AddFolder attaches it keeps 0.
                if (_level == -1)
                {
                    _level = (_parentFolder == null) ? 0 :
                        _parentFolder.Level + 1;
                }

                return _level;
            }
        }
        
        //====================================================================================
        /// <summary>
        /// VerifyCheckState
        /// </summary>
        public void VerifyCheckState()
        {
            // Returns while this folder is pushing its own state down, so the recomputation runs
            // once after that loop rather than once per child.
            if (_suspendUpdate)
                return;

            // The state starts from the first child, and any difference makes it null. For
            // example, true, true, false gives null; all false gives false; no children at all
            // keeps the folder's own state.
            bool? state = HasItems ? null : _isChecked;
            // False until the first child is read. From then on, state holds the common value and
            // each later child is compared with it.
            bool firstPass = false;
            foreach (FolderViewModel folder in _subFolders)
            {
                bool? current = folder.IsChecked;
                if (!firstPass)
                {
                    state = current;
                    firstPass = true;
                }
                else
                {
                    if (state != current)
                    {
                        state = null;
                        break;
                    }
                }
            }

            // Designs continue the same comparison, so a folder whose subfolders are all true but
            // whose design is false becomes null. After a break in the folder loop, state is
            // already null, and any non-null design keeps it null.
            foreach (DesignModelView design in _designs)
            {
                bool? current = design.IsChecked;
                if (!firstPass)
                {
                    state = current;
                    firstPass = true;
                }
                else
                {
                    if (state != current)
                    {
                        state = null;
                        break;
                    }
                }
            }
            // The result is stored without touching the children, so a recomputed null never
            // overwrites them; the parent is recomputed next.
            SetIsChecked(state, false, true);
        }

        //====================================================================================
        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get;
            // Set only in the constructor. PrintReportCmd joins these descriptions with
            // backslashes to build report paths.
            private set;
        }

        //====================================================================================
        /// <summary>
        /// IsRowVisible
        /// </summary>
        /// <returns></returns>
        public bool IsRowVisible
        {
            get 
            {
                // Every ancestor's expander is consulted. The row is shown when the parent is
                // open and visible itself, and the row's own flag is set.
                if (_parentFolder != null)
                    return ( _parentFolder.IsExpenderOpened && _parentFolder.IsRowVisible && _isRowVisible );
                else
                    return _isRowVisible;
            }
            set
            {
                // Only the stored flag changes and no notification is raised; the getter still
                // combines this flag with the ancestors.
                _isRowVisible = value;
            }
        }
    }
    #endregion FolderViewModel class
}
