#region using

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using static LormeNix.Reporting.Helper.WindowHelper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using Point = System.Windows.Point;

#endregion // using

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    /// <summary>
    /// Contains the result of a <see cref="ReportComparisonManager"/> operation.
    /// </summary>
    public class ComparisonResult : BaseObservable
    {
        #region fields

        private readonly Double _cost;
        private readonly Boolean _isComplete;
        private readonly TimeSpan _comparisonDuration;

        private ComparisonItemDescriptor _leftDescriptor;
        private ComparisonDescriptor _leftSelectedDescriptor;
        private FlowDocument _leftDocument;

        private ComparisonItemDescriptor _rightDescriptor;
        private ComparisonDescriptor _rightSelectedDescriptor;
        private FlowDocument _rightDocument;

        private Boolean _hasMergeCandidates;
        private List<ComparisonDescriptor> _mergeDescriptorList;
        private ListCollectionView _mergeDescriptors;

        private Int32 _itemDifferences;
        private Int32 _propertyDifferences;
        private String _differencesText;

        private Boolean _flowDocumentsInitialised;
        private Boolean _useFullPropertyNames;

        private List<Int32> _differenceIndices;
        private List<Run> _richTextDifferences;

        #endregion // fields

        #region constructor

        internal ComparisonResult(Boolean isComplete, Double cost, List<Edge> mappedEdges, DateTime startTime)
        {
            _isComplete = isComplete;
            _cost = cost;
            // Elapsed time from the caller's start time to construction, measured with local clock
            // ticks.
            _comparisonDuration = new TimeSpan(DateTime.Now.Ticks - startTime.Ticks);

            ComparisonItemDescriptor.CreateDescriptors(mappedEdges, out _leftDescriptor, out _rightDescriptor);

            _itemDifferences = 0;
            _propertyDifferences = 0;
            _differenceIndices = new List<Int32>();

            // Walk in pre-order so _differenceIndices is filled in ascending Index order; the
            // binary searches in the navigation methods rely on that order.
            InitialiseDifferences(_leftDescriptor, true);
            BuildDifferencesText();

            // Merge actions must be set before mergeability is computed from them.
            _leftDescriptor.InitialiseMergeActions();
            _leftDescriptor.RefreshMergeability();
        }

        #endregion // constructor

        #region public properties

        /// <summary>
        /// Gets a value indicating if the comparison was completed.
        /// </summary>
        public Boolean IsComplete
        {
            get { return _isComplete; }
        }

        /// <summary>
        /// Gets the overall cost of the comparison.
        /// </summary>
        public Double Cost
        {
            get { return _cost; }
        }

        /// <summary>
        /// Gets the duration of the <see cref="ReportComparisonManager.Compare(ReportComparisonJob, ReportComparisonSettings)"/> operation.
        /// </summary>
        public TimeSpan ComparisonDuration
        {
            get { return _comparisonDuration; }
        }

        /// <summary>
        /// Gets the descriptor for the left item.
        /// </summary>
        /// <remarks>This is the main report that is being compared.</remarks>        
        public ComparisonItemDescriptor LeftDescriptor
        {
            get { return _leftDescriptor; }
        }

        /// <summary>
        /// Gets or sets the descriptor of the selected item on the left.
        /// </summary>
        /// <remarks>Set to <c>null</c> to deselect.</remarks>
        public ComparisonDescriptor LeftSelectedDescriptor
        {
            get { return _leftSelectedDescriptor; }
            set { UpdateProperty("LeftSelectedDescriptor", ref _leftSelectedDescriptor, value); }
        }

        /// <summary>
        /// Gets the descriptor for the right item.
        /// </summary>
        /// <remarks>This is the comparison report that the <see cref="LeftDescriptor"/> object is being compared to.</remarks>
        public ComparisonItemDescriptor RightDescriptor
        {
            get { return _rightDescriptor; }
        }

        /// <summary>
        /// Gets a value indicating if any objects have been flagged for merging.
        /// </summary>
        public Boolean HasMergeCandidates
        {
            get { return _hasMergeCandidates; }
        }

        /// <summary>
        /// Gets the view for any objects that have been flagged for merging.
        /// </summary>
        public ListCollectionView MergeDescriptors
        {
            get { return _mergeDescriptors; }
        }

        /// <summary>
        /// Gets or sets the descriptor of the selected item on the right.
        /// </summary>
        /// <remarks>Set to <c>null</c> to deselect.</remarks>
        public ComparisonDescriptor RightSelectedDescriptor
        {
            get { return _rightSelectedDescriptor; }
            set { UpdateProperty("RightSelectedDescriptor", ref _rightSelectedDescriptor, value); }
        }

        /// <summary>
        /// Gets the rich text content for the description of the left item.
        /// </summary>
        public FlowDocument LeftDocument
        {
            get { return _leftDocument; }
        }

        /// <summary>
        /// Gets the rich text content for the description of the right item.
        /// </summary>
        public FlowDocument RightDocument
        {
            get { return _rightDocument; }
        }

        /// <summary>
        /// Gets a value indicating if there are any differences between the left and right items.
        /// </summary>
        public Boolean HasDifferences
        {
            get { return _itemDifferences > 0 || _propertyDifferences > 0; }
        }

        /// <summary>
        /// Gets text that summarises the number of differences between the left and right items.
        /// </summary>
        public String DifferencesText
        {
            get { return _differencesText; }
        }

        /// <summary>
        /// Gets rich text versions of the description of the differences between the left and right items.
        /// </summary>
        public List<Run> RichTextDifferences
        {
            get { return _richTextDifferences; }
        }

        /// <summary>
        /// Built lazily in the same pre-order as the descriptor indices, so position i holds the
        /// descriptor whose Index is i; CalculateScrollIndex relies on this.
        /// </summary>
        private List<ComparisonDescriptor> MergeDescriptorList
        {
            get
            {
                if (_mergeDescriptorList == null)
                {
                    _mergeDescriptorList = new List<ComparisonDescriptor>();
                    FlattenHierarchy(_leftDescriptor, _mergeDescriptorList);
                }
                return _mergeDescriptorList;
            }
        }

        #endregion // public properties

        #region public methods

        /// <summary>
        /// Creates the view for merging.
        /// </summary>
        public void InitialiseMergeDescriptors()
        {
            _mergeDescriptors = new ListCollectionView(MergeDescriptorList);
            // Live filtering on IsVisible re-filters the view when descriptors are shown or
            // hidden, without a manual Refresh.
            _mergeDescriptors.IsLiveFiltering = true;
            _mergeDescriptors.LiveFilteringProperties.Add("IsVisible");
            _mergeDescriptors.Filter = CheckIfVisibleDescriptor;
            
            OnPropertyChanged("MergeDescriptors");
            
            OnMergeableDescriptorsChanged();
        }

        /// <summary>
        /// Creates the <see cref="LeftDocument"/> and <see cref="RightDocument" /> objects.
        /// </summary>
        public void InitialiseFlowDocuments()
        {
            if (!_flowDocumentsInitialised)
            {
                using (new OverrideCursor(Cursors.Wait))
                {
                    // Remember the setting used to build the documents, so UpdateSettings can tell
                    // when a rebuild is needed.
                    _useFullPropertyNames = ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames;

                    _leftDocument = _leftDescriptor.WriteRichText(out _richTextDifferences);
                    _rightDocument = _rightDescriptor.WriteRichText(out _);

                    // Both panes get the same minimum page size so they scroll and align together.
                    EnsureSameSize(_leftDocument, _rightDocument);
                }

                _flowDocumentsInitialised = true;
                OnPropertyChanged("LeftDocument");
                OnPropertyChanged("RightDocument");
            }
        }

        public void UpdateSettings()
        {
            if (_flowDocumentsInitialised)
            {
                // A change of the full-name setting alters the text itself, so the documents are
                // rebuilt; other settings are reapplied to the existing documents.
                if (_useFullPropertyNames != ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames)
                {
                    ResetFlowDocuments();
                    InitialiseFlowDocuments();

                    return;
                }

                ComparisonDescriptor.ApplyRichTextSettings(_leftDocument);
                ComparisonDescriptor.ApplyRichTextSettings(_rightDocument);

                EnsureSameSize(_leftDocument, _rightDocument);
            }
        }

        /// <summary>
        /// Refreshes the mergeability of all comparison descriptors.
        /// </summary>
        /// <remarks>This method can be used to update the merge actions for the user after renaming items in the report designer.</remarks>
        public void RefreshMergeability()
        {
            _leftDescriptor.RefreshMergeability();
            OnMergeableDescriptorsChanged();
            // Documents are dropped because merge markers in them may be stale;
            // InitialiseFlowDocuments rebuilds them.
            ResetFlowDocuments();
        }

        /// <summary>
        /// Attempts to get the next difference below the currently selected <see cref="LeftSelectedDescriptor"/>.
        /// </summary>
        /// <param name="nextDifference">When this method return successfully, contains the <see cref="ComparisonDescriptor"/> object for the next difference; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if a successive difference is available, <c>false</c> otherwise.</returns>
        public Boolean TryGetNextDifference(out ComparisonDescriptor nextDifference)
        {
            nextDifference = null;

            var nextIndex = -1;
            if (LeftSelectedDescriptor != null)
            {
                // Binary search for the first difference index greater than the selected index.
                // For example, with [2,5,9] and selection 5, this returns 9.
                var range = new IndexRange(0, _differenceIndices.Count - 1);
                while (!range.Resolved)
                {
                    var result = _differenceIndices[range.Midpoint].CompareTo(LeftSelectedDescriptor.Index);
                    if (result == 0)
                    {
                        // An exact hit resolves to the following entry. If the hit was the last
                        // entry, the bounds check below returns nothing.
                        range.Resolve(range.Midpoint + 1);
                        break;
                    }
                    if (result < 0)
                    {
                        range.ConstrainStart(range.Midpoint + 1);
                    }
                    else
                    {
                        range.ConstrainEnd(range.Midpoint);
                    }
                }

                // The resolved entry may still be at or below the selection when every difference
                // is earlier.
                if (range.Resolved && _differenceIndices[range.Start] > LeftSelectedDescriptor.Index)
                {
                    nextIndex = range.Start;
                }
            }
            else if (_differenceIndices.Count > 0)
            {
                nextIndex = 0;
            }

            if (nextIndex > -1)
            {
                nextDifference = _leftDescriptor.GetByIndex(_differenceIndices[nextIndex]);
            }

            return nextDifference != null;
        }

        /// <summary>
        /// Attempts to get the previous difference above the currently selected <see cref="LeftSelectedDescriptor"/>.
        /// </summary>
        /// <param name="previousDifference">When this method return successfully, contains the <see cref="ComparisonDescriptor"/> object for the previous difference; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if a prior difference is available, <c>false</c> otherwise.</returns>
        public Boolean TryGetPreviousDifference(out ComparisonDescriptor previousDifference)
        {
            previousDifference = null;
            if (LeftSelectedDescriptor != null)
            {
                var range = new IndexRange(0, _differenceIndices.Count - 1);
                while (!range.Resolved)
                {
                    // Compares against the entry after the midpoint, so the search settles on the
                    // last index below the selection. For example, with [2,5,9] and selection 9,
                    // this returns 5.
                    var result = _differenceIndices[range.Midpoint + 1].CompareTo(LeftSelectedDescriptor.Index);
                    if (result == 0)
                    {
                        range.Resolve(range.Midpoint);
                        break;
                    }
                    if (result < 0)
                    {
                        range.ConstrainStart(range.Midpoint + 1);
                    }
                    else
                    {
                        range.ConstrainEnd(range.Midpoint);
                    }
                }

                if (range.Resolved && _differenceIndices[range.Start] < LeftSelectedDescriptor.Index)
                {
                    previousDifference = _leftDescriptor.GetByIndex(_differenceIndices[range.Start]);
                }
            }

            return previousDifference != null;
        }

        /// <summary>
        /// Attempts to get the next mergeable descriptor below the currently selected <see cref="LeftSelectedDescriptor"/>.
        /// </summary>
        /// <param name="mergeCandidate">When this method return successfully, contains the <see cref="ComparisonDescriptor" />
        /// object for the next mergeable descriptor; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if a successive mergeable descriptor is available, <c>false</c> otherwise.</returns>
        public Boolean TryGetNextMergeCandidate(out ComparisonDescriptor mergeCandidate)
        {
            var current = LeftSelectedDescriptor;
            if (current == null)
            {
                // if a right descriptor is mergeable then select that
                current = _rightDescriptor;
                if (current.CanMerge)
                {
                    mergeCandidate = current;
                    return true;
                }
            }

            return current.TryGetNext(IsMergeCandidate, out mergeCandidate);
        }

        /// <summary>
        /// Attempts to get the previous mergeable descriptor above the currently selected <see cref="LeftSelectedDescriptor"/>.
        /// </summary>
        /// <param name="mergeCandidate">When this method return successfully, contains the <see cref="ComparisonDescriptor" />
        /// object for the previous mergeable descriptor; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if a prior mergeable descriptor is available, <c>false</c> otherwise.</returns>
        public Boolean TryGetPreviousMergeCandidate(out ComparisonDescriptor mergeCandidate)
        {
            if (LeftSelectedDescriptor != null)
            {
                return LeftSelectedDescriptor.TryGetPrevious(IsMergeCandidate, out mergeCandidate);
            }

            mergeCandidate = null;
            return false;
        }

        /// <summary>
        /// Calculates and sets the index that corresponds to the vertical scroll location for the specified item.
        /// </summary>
        /// <param name="descriptor">The <see cref="ComparisonDescriptor"/> item for which the index is calculated.</param>
        /// <returns>The scroll index of the specified <see cref="ComparisonDescriptor" />.</returns>
        public Int32 CalculateScrollIndex(ComparisonDescriptor descriptor)
        {
            var index = descriptor.Index;
            if (index >= 0 && index < MergeDescriptorList.Count)
            {
                var hiddenCount = 0;
                // Counts the hidden descriptors before this one, so the result is the row position
                // in the filtered MergeDescriptors view.
                for (var i = 0; i < index; i++)
                {
                    if (!MergeDescriptorList[i].IsVisible)
                    {
                        hiddenCount++;
                    }
                }

                return index - hiddenCount;
            }

            return -1;
        }

        #endregion // public methods

        #region private methods

        private void InitialiseDifferences(ComparisonDescriptor descriptor, Boolean parentIsMatch)
        {
            if (descriptor is ComparisonPropertyDescriptor propertyDescriptor)
            {
                if (propertyDescriptor.IsDifference)
                {
                    _differenceIndices.Add(descriptor.Index);

                    // Property differences are only counted under items matched on both sides;
                    // inside an added or removed item they belong to the item difference.
                    if (parentIsMatch)
                    {
                        _propertyDifferences++;
                    }
                }
            }
            else if (descriptor is ComparisonItemDescriptor itemDescriptor)
            {
                if (itemDescriptor.IsDifference)
                {
                    _differenceIndices.Add(descriptor.Index);
                    _itemDifferences++;
                }

                // Children of an item inherit the match state of that item, not of its ancestors.
                parentIsMatch = itemDescriptor.Node != null && itemDescriptor.Mapping.Node != null;
            }

            if (descriptor.Children != null)
            {
                foreach (var child in descriptor.Children)
                {
                    InitialiseDifferences(child, parentIsMatch);
                }
            }
        }

        private void FlattenHierarchy(ComparisonDescriptor descriptor, List<ComparisonDescriptor> descriptors)
        {
            descriptors.Add(descriptor);
            if (descriptor.Children != null)
            {
                foreach (var child in descriptor.Children)
                {
                    FlattenHierarchy(child, descriptors);
                }
            }
        }

        private Boolean CheckIfVisibleDescriptor(Object item)
        {
            return item is ComparisonDescriptor descriptor && descriptor.IsVisible;
        }

        private void OnMergeableDescriptorsChanged()
        {
            _hasMergeCandidates = false;

            foreach (var descriptor in MergeDescriptorList)
            {
                if (descriptor.CanMerge)
                {
                    _hasMergeCandidates = true;
                    break;
                }
            }

            OnPropertyChanged("HasMergeCandidates");
        }

        private void BuildDifferencesText()
        {
            var differencesText = new List<String>();

            String itemText = null;
            if (_itemDifferences == 1)
            {
                itemText = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_SingleItemDifferenceFormat");
            }
            else if (_itemDifferences > 1)
            {
                itemText = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_MultipleItemDifferencesFormat");
            }
            if (itemText != null)
            {
                differencesText.Add(String.Format(itemText, _itemDifferences));
            }

            itemText = null;
            if (_propertyDifferences == 1)
            {
                itemText = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_SinglePropertyDifferenceFormat");
            }
            else if (_propertyDifferences > 1)
            {
                itemText = ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_MultiplePropertyDifferencesFormat");
            }
            if (itemText != null)
            {
                differencesText.Add(String.Format(itemText, _propertyDifferences));
            }

            if (differencesText.Count == 0)
            {
                differencesText.Add(ReportingResourceHelper.GetResourceString("ReportComparisonViewModel_NoDifferencesText"));
            }

            _differencesText = String.Join(", ", differencesText);
        }

        private static void EnsureSameSize(FlowDocument leftDocument, FlowDocument rightDocument)
        {
            // Takes the larger of each dimension and copies it to both documents.
            leftDocument.MinPageWidth = Math.Max(leftDocument.MinPageWidth, rightDocument.MinPageWidth);
            leftDocument.MinPageHeight = Math.Max(leftDocument.MinPageHeight, rightDocument.MinPageHeight);

            rightDocument.MinPageWidth = leftDocument.MinPageWidth;
            rightDocument.MinPageHeight = leftDocument.MinPageHeight;
        }

        private void ResetFlowDocuments()
        {
            if (_flowDocumentsInitialised)
            {
                _leftDocument = null;
                _rightDocument = null;

                _flowDocumentsInitialised = false;
            }
        }

        private static Boolean IsMergeCandidate(ComparisonDescriptor descriptor)
        {
            return descriptor != null && descriptor.CanMerge;
        }

        #endregion // private methods
    }
}
