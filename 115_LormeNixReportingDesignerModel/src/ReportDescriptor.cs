using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel
{
	/// <summary>
	/// Maps rendered pages and their items back to the design items they came from.
	/// </summary>
	public class ReportDescriptor : BaseObservable
	{
		DesignReport _designReport;
		List<PageDescriptor> _pageDescriptors;
		Dictionary<string, VisualDesignItem> _designItemMap;

		public ReportDescriptor(DesignReport designReport)
		{
			_designReport = designReport;
			_pageDescriptors = new List<PageDescriptor>();
			_designItemMap = new Dictionary<string,VisualDesignItem>();
		}

        public DesignReport DesignReport
        {
            get { return _designReport; }
        }

		public List<PageDescriptor> PageDescriptors
		{
			get
			{
                return _pageDescriptors;
			}
		}

		/// <summary>
		/// Adds a page to this report descriptor.
		/// </summary>
		/// <param name="page">The page.</param>
		internal PageDescriptor AddPage(Page page)
		{
			PageDescriptor pageDescriptor = new PageDescriptor(page, this);
			_pageDescriptors.Add(pageDescriptor);
			return pageDescriptor;
		}

		public void ResetSelectionState()
		{
			foreach (PageDescriptor pageDescriptor in _pageDescriptors)
			{
				pageDescriptor.ResetSelectionState();
			}
		}

		public void MarkRelatedPageItems(PageItemDescriptor selectedPageItem)
		{
			foreach (PageDescriptor pageDescriptor in _pageDescriptors)
			{
				pageDescriptor.MarkRelatedPageItems(selectedPageItem);
			}
		}

		/// <summary>
		/// Marks any page items that are affected by the change of the specified design item.
		/// </summary>
		/// <param name="designItem">The design item being changed.</param>
		public void MarkEffectedPageItems(VisualDesignItem designItem)
		{
			foreach (PageDescriptor pageDescriptor in _pageDescriptors)
			{
				pageDescriptor.MarkEffectedPageItems(designItem);
			}
		}

		/// <summary>
		/// Tries to find a non-page DesignItem for a PageItemDescriptor.
		/// </summary>
		/// <param name="pageItemDescriptor">The PageItemDescription to find the corresponding DesignItem.</param>
		/// <param name="visualDesignItem">The found DesignItem.</param>
		/// <returns>True if the search is successful, false otherwise.</returns>
		public bool TryFindVisualDesignItem(PageItemDescriptor pageItemDescriptor, out VisualDesignItem visualDesignItem)
		{
			visualDesignItem = null;
			if (pageItemDescriptor != null)
			{
				string itemName = pageItemDescriptor.SourceItemName;

				// Results are cached by source item name, including misses, which are stored as
				// null. Names are assumed to be unique across item types.
				if (!_designItemMap.TryGetValue(itemName, out visualDesignItem))
				{
					// A null source item name throws here.
					Type designType = VisualDesignItem.ElementNameToDesignType(pageItemDescriptor.SourceItemType.Name);
					visualDesignItem = FindNamedVisualChild(_designReport, designType, itemName);
					_designItemMap.Add(itemName, visualDesignItem);
				}
			}
			return visualDesignItem != null;
		}

		/// <summary>
		/// Searches the report descriptor for a range of page item descriptors based on page source item type.
		/// </summary>
		/// <param name="itemToFind">The PageItemDescriptor source to search for.</param>
		/// <param name="index">An out parameter indicating the index of the first match.</param>
		/// <returns>True if at least one match was found, false otherwise.</returns>
		internal bool TryFindItemIndex(PageItemDescriptor itemToFind, out int index)
		{
			if (itemToFind != null)
			{
				// The index counts items across all pages, so each page continues from where the
				// previous one stopped.
				index = 0;
				foreach (PageDescriptor pageDescriptor in _pageDescriptors)
				{
					if (pageDescriptor.TryFindItemIndex(itemToFind, ref index))
					{
						return true;
					}
				}
			}
			index = -1;
			return false;
		}

		/// <summary>
		/// Tries to find a page item descriptor associated with the specified source item name.
		/// If there are multiple matches, the best match is one that is closest in position to the specified selectionIndex.
		/// </summary>
		/// <param name="sourceItemName">The source item name to search for.</param>
		/// <param name="selectionIndex">The PageItemDescriptor position to find the best match for, if multiple matches are found.</param>
		/// <param name="bestMatch">The found PageItemDescriptor.</param>
		internal bool TryFindBestItemMatch(string sourceItemName, int selectionIndex, out PageItemDescriptor bestMatch)
		{
			int currentIndex = 0;
			bestMatch = null;
			foreach (PageDescriptor pageDescriptor in _pageDescriptors)
			{
				// Stops at the first page reporting a decisive match; otherwise the closest
				// candidate found on any page is kept.
				if (pageDescriptor.TryFindBestItemMatch(sourceItemName, selectionIndex, ref currentIndex, ref bestMatch))
				{
					return true;
				}
			}
			return bestMatch != null;
		}

		/// <summary>
		/// Depth-first search; the first child matching both type and name wins. The parent
		/// parameter is reused to hold the result of the recursive search.
		/// </summary>
		private VisualDesignItem FindNamedVisualChild(VisualDesignItem parent, Type designType, string name)
		{
			foreach (VisualDesignItem child in parent.VisualChildren)
			{
				// in certain circumstances we can have two design items
				// with the same name in different branches if the PageDescriptors
				// are built for dynamically grown children
				if (child.GetType() == designType && child.DesignName == name)
				{
					return child;
				}

				parent = FindNamedVisualChild(child, designType, name);
				if (parent != null)
				{
					return parent;
				}
			}
			return null;
		}
	}
}
