/*
 * Keeps a zoom dialog's three views of one choice in step: an integer percentage, an index into a
 * fixed list of six options, and a page mode. The constructor turns the incoming fractional zoom
 * into a percentage and derives the index from the page mode. In Zoom mode it matches the
 * percentage against the four fixed rates instead. Setting ZoomRate recomputes the index and mode,
 * while setting SelectedIndex recomputes the mode and percentage, using the fit rates passed to
 * the constructor for the two fit options. Both setters raise change notifications for
 * SelectedIndex and ZoomRate together, so bound controls see a consistent pair.
 */
using System;
using System.ComponentModel;

using System.Windows;
using System.Windows.Input;

using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.Designer;
using LormeNix.Reporting.Helper;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ViewModel.Commands;

using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class SetZoomViewModel : BaseViewModel
    {
        /// <summary>
        /// Each index constant is the position of its option in _fullZoomOptions, so the two orders
        /// must stay the same; -1 means no list entry is selected.
        /// </summary>
        private const int _noSelectionIndex = -1;
        private const int _400PercentIndex = 0;
        private const int _200PercentIndex = 1;
        private const int _actualSizeIndex = 2;
        private const int _75PercentIndex = 3;
        private const int _fitWidthIndex = 4;
        private const int _fitPageIndex = 5;

        // Zoom rates
        private const int _zoomRate400 = 400;
        private const int _zoomRate200 = 200;
        private const int _zoomRate100 = 100;
        private const int _zoomRate75 = 75;

        // variables
        private int _zoomRate;
        private int _selectedIndex;
        private PageMode _selectedPageMode;
        private readonly double _fitPageZoomRate;
        private readonly double _fitWidthZoomRate;

        public SetZoomViewModel(PageMode pageMode, double actualZoomRate, double fitPageZoomRate, double fitWidthZoomRate)
        {
            _fitPageZoomRate = fitPageZoomRate;
            _fitWidthZoomRate = fitWidthZoomRate;

            // The incoming rate is a fraction of full size and is stored as a whole percentage;
            // for example 1.234 becomes 123.4 and rounds to 123.
            _zoomRate = (int)(Math.Round(actualZoomRate * 100, 0));

			_selectedPageMode = pageMode;

			switch (pageMode)
			{
				case PageMode.ActualSize:
					_selectedIndex = _actualSizeIndex;
					break;
				case PageMode.FitWidth:
					_selectedIndex = _fitWidthIndex;
					break;
				case PageMode.FitPage:
					_selectedIndex = _fitPageIndex;
					break;
				// In Zoom mode the index comes only from an exact match with 400, 200, 100 or 75,
				// so any other percentage leaves no option selected.
				case PageMode.Zoom:
					// find the value
					UpdateSelectedIndexByZoomRate();
					break;
				// Unknown and any PageMode value not listed here both leave the list without a
				// selection.
				default:
				case PageMode.Unknown:
					_selectedIndex = _noSelectionIndex;
					break;
			}

			AcceptAndCloseCommand = new DelegateCommand(AcceptAndClose);
        }

        #region Properties

        /// <summary>
        /// Loaded once for the type from resources, in the same order as the index constants: 400%,
        /// 200%, 100%, 75%, fit width, fit page.
        /// </summary>
        static readonly string[] _fullZoomOptions =
        {
            ReportingResourceHelper.GetResourceString("SetZoomOption_400"),
            ReportingResourceHelper.GetResourceString("SetZoomOption_200"),
            ReportingResourceHelper.GetResourceString("SetZoomOption_100"),
            ReportingResourceHelper.GetResourceString("SetZoomOption_75"),
            ReportingResourceHelper.GetResourceString("SetZoomOption_FitWidth"),
            ReportingResourceHelper.GetResourceString("SetZoomOption_FitPage")
        };

		public string[] ZoomOptions
		{
			get
			{ 
				return _fullZoomOptions;
			}
		}

        public int ZoomRate
        {
            get
            {
                return _zoomRate;
            }
            set
            {
                // Assigning the current percentage again does nothing, so no notifications fire.
                if (_zoomRate != value)
                {
                    _zoomRate = value;
                    UpdateSelectedIndexByZoomRate();
                    // A typed rate of 100 counts as actual size and every other rate as a custom
                    // zoom, including 400, 200 and 75, which still select their list entries. The
                    // mode field is written directly here, so only the SelectedIndex and ZoomRate
                    // notifications are raised.
                    if (_selectedIndex == _actualSizeIndex)
                    {
                        _selectedPageMode = PageMode.ActualSize;
                    }
                    else
                    {
						_selectedPageMode = PageMode.Zoom;
                    }
                    OnNonEntityPropertyChanged("SelectedIndex");
                    OnNonEntityPropertyChanged("ZoomRate");

                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps the current percentage to its fixed list index. The fit options are never chosen
        /// here, so for example 85 gives -1 even when it equals the fit-width rate.
        /// </summary>
        private void UpdateSelectedIndexByZoomRate()
        {
            switch (_zoomRate)
            {
                case _zoomRate400:
                    _selectedIndex = _400PercentIndex;
                    break;
                case _zoomRate200:
                    _selectedIndex = _200PercentIndex;
                    break;
                case _zoomRate100:
                    _selectedIndex = _actualSizeIndex;
                    break;
                case _zoomRate75:
                    _selectedIndex = _75PercentIndex;
                    break;
                default:
                    _selectedIndex = _noSelectionIndex;
                    break;
            }
        }

        #endregion

        #region Commands

        public ICommand AcceptAndCloseCommand { get; private set; }

        #region AcceptAndClose Command

        /// <summary>
        /// Closes the dialog with a true result; it is reached through AcceptAndCloseCommand.
        /// </summary>
        private void AcceptAndClose(object parameter)
        {
            Close(true);
        }

        #endregion

        #endregion

        #region Selection Properties

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                if (_selectedIndex != value)
                {
                    _selectedIndex = value;
                    // Index values outside 0 to 5, such as -1, match no case, so the mode and rate
                    // stay unchanged while the notifications below still fire.
                    switch (value)
                    {
                        case _400PercentIndex:
							SelectedPageMode = PageMode.Zoom;
                            _zoomRate = _zoomRate400;
                            break;
                        case _200PercentIndex:
							SelectedPageMode = PageMode.Zoom;
                            _zoomRate = _zoomRate200;
                            break;
                        case _actualSizeIndex:
							SelectedPageMode = PageMode.ActualSize;
                            _zoomRate = _zoomRate100;
                            break;
                        case _75PercentIndex:
							SelectedPageMode = PageMode.Zoom;
                            _zoomRate = _zoomRate75;
                            break;
                        case _fitWidthIndex:
							SelectedPageMode = PageMode.FitWidth;
                            // The fit rates are fractions fixed at construction; 0.847 gives 84.7,
                            // which rounds to 85.
                            _zoomRate = (int)(Math.Round(_fitWidthZoomRate * 100, 0));
                            break;
                        case _fitPageIndex:
							SelectedPageMode = PageMode.FitPage;
                            _zoomRate = (int)(Math.Round(_fitPageZoomRate * 100, 0));
                            break;
                    }
                    OnNonEntityPropertyChanged("SelectedIndex");
                    OnNonEntityPropertyChanged("ZoomRate");
                }
            }
        }

        /// <summary>
        /// Raises its own notification only when the mode actually changes; SelectedIndex sets the
        /// mode through this property.
        /// </summary>
        public PageMode SelectedPageMode
        {
            get
            {
                return _selectedPageMode;
            }
            set
            {
                if (_selectedPageMode != value)
                {
                    _selectedPageMode = value;
                    OnPropertyChanged("SelectedPageMode");
                }
            }
        }

        #endregion
    }
}
