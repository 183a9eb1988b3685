/*
 * Runs a sequence of wizard pages through WPF page navigation. Register appends items to the list,
 * and the order in which they are added is the page order. Start moves to the first item, creates
 * its page if needed and navigates to it. The Next, Previous and by-type lookups move through the
 * same view or list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Navigation;

namespace LormeNix.Foundation.UI.Wizards
{
	public class WizardLauncher : PageFunction<object>
	{
		#region Fields

		private object _viewModel;
		private ObservableCollection<WizardItem> _pages = new ObservableCollection<WizardItem>();
		private ListCollectionView _wizardPages;

		#endregion

		#region CTors

		public WizardLauncher()
		{
			// The view wraps _pages directly, so items added by Register are also visible through
			// Pages.
			_wizardPages = new ListCollectionView(_pages);
		}

		#endregion

		#region Properties

		#region Pages

		public ListCollectionView Pages
		{
			get { return _wizardPages; }
		}

		#endregion

		#region ViewModel

		public object ViewModel
		{
			get { return _viewModel; }
			set { _viewModel = value; }
		}

		#endregion

		#endregion

		#region Methods

		#region GetNextPage

		public object GetNextPage()
		{
			WizardItem page = null;
			// With three pages and the current page at index 2, moving next returns false and this
			// returns null.
			if (_wizardPages.MoveCurrentToNext())
			{
				page = _wizardPages.CurrentItem as WizardItem;
				if (page.Instance == null)
				{
					// Pages are created lazily, and the ViewModel is passed as the only
					// constructor argument, so each page type needs a matching constructor.
					page.Instance = Activator.CreateInstance(page.WizardType, ViewModel);
				}
			}
			else
			{
				return null;
			}

			return page.Instance;
		}

		#endregion

		#region GetPreviousPage

		public object GetPreviousPage()
		{
			WizardItem page = null;
			if (_wizardPages.MoveCurrentToPrevious())
			{
				page = _wizardPages.CurrentItem as WizardItem;
			}

			// Returns whatever Instance holds, without creating a page.
			return page?.Instance;
		}

		#endregion

		#region Register

		/// <summary>
		/// Items are appended in order and duplicates are not checked; register before Start, which
		/// begins at the first item.
		/// </summary>
		public void Register(WizardItem[] items)
		{
			foreach (WizardItem item in items)
			{
				_pages.Add(item);
			}
		}

		#endregion

		#region Start

		protected override void Start()
		{
			base.Start();
			// Keeps this page function alive in navigation history rather than re-creating it.
			this.KeepAlive = true;
			_wizardPages.MoveCurrentToFirst();

			WizardItem page = _wizardPages.CurrentItem as WizardItem;
			if (page.Instance == null)
			{
				page.Instance = Activator.CreateInstance(page.WizardType, this.ViewModel);
			}

			this.NavigationService.Navigate(page.Instance);
		}

		#endregion

		#region GetPageByType

		public object GetPageByType(Type pageType)
		{
			foreach (WizardItem item in _pages)
			{
				// Only the short type name is compared, so the first registered type with that
				// name is returned, even from another namespace.
				if (item.WizardType.Name == pageType.Name)
				{
					if (item.Instance == null)
					{
						item.Instance = Activator.CreateInstance(item.WizardType, this.ViewModel);
					}

					return item.Instance;
				}
			}

			return null;
		}
		#endregion

		#endregion
	}
}
