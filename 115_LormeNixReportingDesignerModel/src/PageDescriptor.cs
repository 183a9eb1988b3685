using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel
{
    /// <summary>
    /// Holds data describing the layout of a single page of a report, made up of many PageItems
    /// </summary>
    public class PageDescriptor : BaseObservable
    {
        Page _page;
        double _extentX;
        double _extentY;
        ReportDescriptor _reportDescriptor;
        private List<PageItemDescriptor> _pageItemDescriptors;

        /// <summary>
        /// constructs a PageDescriptor from a Page
        /// </summary>

        public PageDescriptor(Page page, ReportDescriptor reportDescriptor)
        {
            _page = page;
            _reportDescriptor = reportDescriptor;

            // empty list with the right size will be a little more memory compact.
            _pageItemDescriptors = new List<PageItemDescriptor>(page.Count);
            _extentX = 0;
            _extentY = 0;
            foreach (PageItem pageItem in page)
            {
                PageItemDescriptor pageItemDescriptor = new PageItemDescriptor(pageItem);

                // add all pageItems
                _pageItemDescriptors.Add(pageItemDescriptor);

                // measure the size to determine the varaible canvas extent
                _extentX = System.Math.Max(_extentX, pageItemDescriptor.CanvasLeft + pageItemDescriptor.CanvasWidth);
                // The extent is the far right and bottom edges of all items, starting at 0. For
                // example, an item at left 100 with width 50 gives an X extent of at least 150. A
                // page with no items has a 0 by 0 extent, and negative positions never reduce it
                // below 0.
                _extentY = System.Math.Max(_extentY, pageItemDescriptor.CanvasTop + pageItemDescriptor.CanvasHeight);
            }
        }

        /// <summary>
        /// This is the original page.  The view's job is to convert the page to actual pixels on the screen for interaction
        /// </summary>
        public Page Page => _page;

        public List<PageItemDescriptor> PageItemDescriptors => _pageItemDescriptors;

        /// <summary>
        /// The canvasWidth of a page is variable, since there are no constraints in reports for page layout. 
        /// You can lay items out to the right as far as you want
        /// </summary>
        public double CanvasExtentX => _extentX;

        /// <summary>
        /// The canvasHeight of a page is variable, since there are no constraints in reports for page layout. 
        /// You can lay items out to the bottom as low as you want
        /// </summary>
        public double CanvasExtentY=> _extentY;

        ///<summary>
        /// Clear the IsSelected properties for all PageItemDescriptors
        ///</summary>
        public void ResetSelectionState()
        {
            // All three highlight flags are cleared together, so a new selection starts from a
            // clean state.
            foreach (PageItemDescriptor pageItemDescriptor in _pageItemDescriptors)
            {
                pageItemDescriptor.IsSelected = false;
                pageItemDescriptor.IsRelatedToSelection = false;
                pageItemDescriptor.IsEffectedBySelection = false;
            }
        }

        ///<summary>
        /// Mark all PageItemDescriptors that are related to the selectedPageItem
        /// A related table item is one where two item share the same table cell bounds and are part of the same table
        ///</summary>
        public void MarkRelatedPageItems(PageItemDescriptor selectedPageItem)
        {
            foreach (PageItemDescriptor item in _pageItemDescriptors)
            {
                // The selected item is always marked related, whatever CheckRelatedToSelection
                // would return for it.
                if (item == selectedPageItem)
                {
                    item.IsRelatedToSelection = true;
                    // Related items share the selected item's DesignItem. Unrelated items keep
                    // whatever DesignItem they already had, and only the flag is cleared.
                    item.DesignItem = selectedPageItem.DesignItem;
                }
                else if (item.CheckRelatedToSelection(selectedPageItem))
                {
                    item.IsRelatedToSelection = true;
                    item.DesignItem = selectedPageItem.DesignItem;
                }
                else
                {
                    // Only the related flag is reset. IsSelected and IsEffectedBySelection are
                    // left for ResetSelectionState.
                    item.IsRelatedToSelection = false;
                }
            }
        }

        ///<summary>
        /// Mark all PageItemDescriptors that are related to the designItem
        /// A related table item is one where the cell reference matches.
        ///</summary>
        public void MarkEffectedPageItems(VisualDesignItem designItem)
        {
            foreach (PageItemDescriptor itemDescriptor in _pageItemDescriptors)
            {
                if (itemDescriptor.CheckEffectedBySelection(designItem))
                {
                    itemDescriptor.IsEffectedBySelection = true;
                    VisualDesignItem relatedDesignItem;
                    // An existing DesignItem is never replaced here. The report lookup runs only
                    // for affected items that have none yet.
                    if (itemDescriptor.DesignItem == null && _reportDescriptor.TryFindVisualDesignItem(itemDescriptor, out relatedDesignItem))
                    {
                        itemDescriptor.DesignItem = relatedDesignItem;
                    }
                }
                else
                {
                    // Every item not affected is cleared explicitly, so calling this again with
                    // another design item leaves no stale flags behind.
                    itemDescriptor.IsEffectedBySelection = false;
                }
            }
        }

        /// <summary>
        /// Determine the 0 based index of a particular page item
        /// </summary>
        internal bool TryFindItemIndex(PageItemDescriptor itemToFind, ref int index)
        {
            foreach (PageItemDescriptor pageItemDescriptor in _pageItemDescriptors)
            {
                // Only items sharing the target's SourceItemName are counted, so index ends as the
                // position among same-named items, not in the whole list. The caller supplies the
                // starting value, which is added to rather than reset.
                if (pageItemDescriptor.SourceItemName == itemToFind.SourceItemName)
                {
                    // Reference equality: the exact descriptor must be found. A different object
                    // with the same name only advances the index.
                    if (pageItemDescriptor == itemToFind)
                        return true;
                    index++;
                }
            }
            return false;
        }

        /// <summary>
        /// Determine the 0 based index of a particular page item
        /// </summary>
        internal bool TryFindBestItemMatch(string sourceItemName, int selectionIndex, ref int index, ref PageItemDescriptor bestMatch)
        {
            foreach (PageItemDescriptor pageItemDescriptor in _pageItemDescriptors)
            {
                if (pageItemDescriptor.SourceItemName == sourceItemName)
                {
                    // bestMatch is overwritten on every name match, so on a false return it holds
                    // the last same-named item on this page. If the name never occurs it is left
                    // as passed in.
                    bestMatch = pageItemDescriptor;
                    // The index is compared before it is incremented, so a selectionIndex of 0
                    // matches the first item with that name. The caller's starting index carries
                    // across pages, so a count can span several pages.
                    if (index == selectionIndex)
                        return true;
                    index++;
                }
            }
            return false;
        }

        ///<summary>
        /// Determine whether an item is on this particular page.  Items from the original report template 
        /// ocurr on multiple pages during processing.  So ocurr once in the original template report, and
        /// multiple times in the ProcessedReportPages.
        ///</summary>
        internal bool PageContainsItem(PageItemDescriptor pageItemDescriptor)
        {
            // Uses reference equality unless PageItemDescriptor overrides Equals. The search is
            // linear in the item count.
            return _pageItemDescriptors.Contains(pageItemDescriptor);
        }
    }
}
