using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessModel;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Reporting.ViewModel.Designer
{
	/// <summary>
	/// View Model for the <see cref="BlockWidthEditorWindow"/>.
	/// </summary>
	public class BlockWidthEditorViewModel : BaseViewModel<ReportDefinition>
	{
		/// <summary>
		/// Compared in layout units: 2.0 at 96 per inch is about 0.02in, enough to absorb the
		/// rounding of a size shown as text and parsed back.
		/// </summary>
		private const double _paperSizeTolerance = 2.0; //show as custom page size if the width/height difference is greater that this tolerance.

		// dummy entity for the base-view model
		private static ReportDefinition _dummyEntity = new ReportDefinition();

		private bool _isPortraitOrientation;
		private ICollectionView _pageSizes;
		private ReportingRequiredPageSize _selectedPageSize;

		private DesignRSize _pageWidth;
		private DesignRSize _leftMargin;
		private DesignRSize _rightMargin;
		private DesignRSize _blockWidth;

		/// <summary>
		/// Gets or sets a value indicating whether the page size uses portrait orientation
		/// </summary>
		public bool IsPortraitOrientation
		{
			get
			{
				return _isPortraitOrientation;
			}
			set
			{
				if (_isPortraitOrientation != value)
				{
					_isPortraitOrientation = value;
					OnNonEntityPropertyChanged("IsPortraitOrientation");

					UpdatePageSize();
				}
			}
		}

		/// <summary>
		/// Gets the available page sizes
		/// </summary>
		public ICollectionView PageSizes
		{
			get 
			{ 
				return _pageSizes; 
			}
		}

		/// <summary>
		/// Gets or sets the selected page size
		/// </summary>
		public ReportingRequiredPageSize SelectedPageSize
		{
			get
			{
				return _selectedPageSize;
			}
			set
			{
				if (_selectedPageSize != value)
				{
					_selectedPageSize = value;
					OnNonEntityPropertyChanged("SelectedPageSize");
					// A new size re-raises IsPortraitOrientation so the bound orientation control
					// refreshes along with it.
					OnNonEntityPropertyChanged("IsPortraitOrientation");

					UpdatePageSize();
				}
			}
		}

		/// <summary>
		/// Gets the paper width - used for comparision of layout width and predefined page sizes.
		/// </summary>
		public double PaperWidth
		{
			get
			{
				if (_selectedPageSize == null)
				{
					// -1 means no size is selected; any real page width then differs by more than
					// the tolerance, so the size stays custom.
					return -1.0;
				}

				if (_isPortraitOrientation)
				{
					// Portrait takes the shorter side as the width and landscape the longer,
					// whichever way round the entry stores Width and Height.
					return Math.Min(_selectedPageSize.Width.Value, _selectedPageSize.Height.Value);
				}
				else
				{
					return Math.Max(_selectedPageSize.Width.Value, _selectedPageSize.Height.Value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the Page Width.
		/// </summary>
		public string PageWidth
		{
			get { return _pageWidth.DisplayOriginal; }
			set
			{
				if (_pageWidth.DisplayOriginal != value)
				{
					_pageWidth.DisplayOriginal = value;
					OnNonEntityPropertyChanged("PageWidth");

					// see if we still match the selected page size - if not, show as custom
					if (Math.Abs(_pageWidth.LayoutValue - PaperWidth) > _paperSizeTolerance)
					{
						// width doesn't match... show as custom - page size or orientation change will recompute to match page size
						_selectedPageSize = null;
						// Only the backing field is cleared, so UpdatePageSize is not re-entered;
						// a later size or orientation change puts a standard width back.
						OnNonEntityPropertyChanged("SelectedPageSize");
					}

					// Every change to page width or a margin recomputes the block width, so
					// BlockWidth always reflects the last edit of any of them.
					RecalculateBlockWidth();
				}
			}
		}

		/// <summary>
		/// Gets or sets the left margin
		/// </summary>
		public string LeftMargin
		{
			get { return _leftMargin.DisplayOriginal; }
			set
			{
				if (_leftMargin.DisplayOriginal != value)
				{
					_leftMargin.DisplayOriginal = value;
					OnNonEntityPropertyChanged("LeftMargin");

					RecalculateBlockWidth();
				}
			}
		}

		/// <summary>
		/// Gets or sets the right margin
		/// </summary>
		public string RightMargin
		{
			get { return _rightMargin.DisplayOriginal; }
			set
			{
				if (_rightMargin.DisplayOriginal != value)
				{
					_rightMargin.DisplayOriginal = value;
					OnNonEntityPropertyChanged("RightMargin");

					RecalculateBlockWidth();
				}
			}
		}

		/// <summary>
		/// Gets or sets the Block Width.
		/// </summary>
		public string BlockWidth
		{
			get { return _blockWidth.DisplayOriginal; }
			set
			{
				if (_blockWidth.DisplayOriginal != value)
				{
					_blockWidth.DisplayOriginal = value;
					// A typed block width is kept as entered until the page width or a margin
					// changes and overwrites it.
					OnNonEntityPropertyChanged("BlockWidth");
				}
			}
		}

		/// <summary>
		/// Ok command
		/// </summary>
		public System.Windows.Input.ICommand OkCommand { get; private set; }

		/// <summary>
		/// Creates a new <see cref="BlockWidthEditorViewModel"/> instance.
		/// </summary>
		/// <param name="blockWidth">The block width.</param>
		public BlockWidthEditorViewModel(DesignRSize blockWidth)
			: base(_dummyEntity, EditMode.None)
		{
			var settings = ReportComposerSettings.Instance;

			var mgr = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<
				LormeNix.Reporting.BusinessManagers.SelectionLists.ReportingRequiredPageSizeManagerBC,
				LormeNix.Reporting.BusinessEntities.SelectionLists.ReportingRequiredPageSize>();

			// get the default page orientation... default to the settings, then try to match to a size in our list
			_selectedPageSize = mgr.GetReportingPageSize(settings.DefaultRequiredPageSizeWidth, settings.DefaultRequiredPageSizeHeight);
			_isPortraitOrientation = settings.DefaultPortraitOrientation;

			// Default our page sizes to the list of allowable sizes
			List<ReportingRequiredPageSize> pageSizes = new List<ReportingRequiredPageSize>();
			// Only active sizes with both dimensions set are listed, because the width logic reads
			// Width.Value and Height.Value without null checks.
			foreach (var rrPageSize in mgr.GetReportingRequiredPageSizes())
			{
				if (rrPageSize.IsActive && (rrPageSize.Width != null) && (rrPageSize.Height != null))
				{
					pageSizes.Add(rrPageSize);
				}
			}
			_pageSizes = new ListCollectionView(pageSizes);

			// The page width starts at the incoming block width; UpdatePageSize below replaces it
			// when a default size was found.
			_pageWidth = new DesignRSize(blockWidth.DesignParent, blockWidth.Original);
			_leftMargin = new DesignRSize(blockWidth.DesignParent, settings.DefaultPageLeftMargin);
			_rightMargin = new DesignRSize(blockWidth.DesignParent, settings.DefaultPageRightMargin);

			_blockWidth = new DesignRSize(blockWidth.DesignParent, blockWidth.Original);

			// NOTE:
			//	there are a couple of interdependance variables here:  
			//	to prevent circular updates, Prime the Page Size from the defaults... then calculate the 
			//	margins and the block width.

			// update the page size
			UpdatePageSize();

			// update the block width
			RecalculateBlockWidth();

			OkCommand = new DelegateCommand(OnCommitChanges);
		}

		/// <summary>
		/// Update the page size from the width/height props.
		/// </summary>
		private void UpdatePageSize()
		{
			if (_selectedPageSize != null)
			{
				double width;
				if (_isPortraitOrientation)
				{
					// Layout values are at 96 per inch: a 816 by 1056 page is 8.50in wide in
					// portrait, or 11.00in (279mm) in landscape.
					width = Math.Min(_selectedPageSize.Width.Value, _selectedPageSize.Height.Value);
				}
				else
				{
					width = Math.Max(_selectedPageSize.Width.Value, _selectedPageSize.Height.Value);
				}

				// update the original paper size
				// convert dimensions to inches or mm
				string newWidth;
				// Any unit setting other than "Centimeters" shows inches.
				if(ReportComposerSettings.Instance.MeasurementUnitOfRuler == "Centimeters")
				{
					// convert to mm
					newWidth = string.Format(CultureInfo.InvariantCulture, "{0:F0}mm", width * 25.4 / 96.0);
				}
				else
				{
					// convert to inches
					newWidth = string.Format(CultureInfo.InvariantCulture, "{0:F2}in", width / 96.0);
				}

				// Set through the property so the custom-size check and the block width
				// recalculation both run.
				this.PageWidth = newWidth;
			}
		}

		/// <summary>
		/// Recalculate the block width from the page width/margins.
		/// </summary>
		private void RecalculateBlockWidth()
		{
			double paperWidth = _pageWidth.LayoutValue;
			double marginLeft = _leftMargin.LayoutValue;
			double marginRight = _rightMargin.LayoutValue;

			// get the remaining layout space
			double width = Math.Max(paperWidth - marginLeft - marginRight, 0);

			// assign the value
			_blockWidth.LayoutValue = width;

			// refresh the block width display
			OnNonEntityPropertyChanged("BlockWidth");
		}

		/// <summary>
		/// Validates the block width and closes the dialog when it is valid.
		/// </summary>
		/// <param name="parameter">unused.</param>
		private void OnCommitChanges(object parameter)
		{
			// validate:  verify that the layout space is a positive number
			Validate();

			// commit if we're OK
			if (this.Errors.Count < 1)
			{
				Close(closeResult: true);
			}
		}

		/// <summary>
		/// Validates the report size.
		/// </summary>
		public override void Validate()
		{
			// Errors is cleared first so only the result of this check is left and a fixed width
			// no longer blocks closing.
			Errors.Clear();

			// see if the block width is less than zero
			if(_blockWidth.LayoutValue <= 0.0)
			{
				Errors.Add(new LormeNix.Foundation.Validation.BrokenRule(Entity, "BlockWidth", "DesignerMainViewModel_BlockValidation_ZeroPageWidth"));
			}
		}

		/// <summary>
		/// Determines whether this instance can close.
		/// </summary>
		/// <param name="closeResult">if set to <c>true</c> [close result].</param>
		/// <returns></returns>
		public override bool CanClose(bool closeResult)
		{
			// let it close if cancelled
			// otherwise let if close if results are valid
			return (!closeResult || base.CanClose(closeResult));
		}
	}
}
