/*
 * Backs the comparison options dialog, which edits the rich-text font, property-name display and
 * quick access toolbar for a ReportComparisonViewModel. The constructor reads the current settings
 * into fields, loads two page images from the active window's resources and picks the starting
 * page index. Selecting a page in the list updates the heading, its image and which of the two
 * page panels is visible. Nothing is written back until OK, which saves the settings, asks the
 * comparison view model to apply them and closes with true; Cancel discards the toolbar changes
 * and closes with false.
 */
#region

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Designer;
using LormeNix.Reporting.WPF.Helper;
using LormeNix.Reporting.WPF.FontSelection;
using Size = System.Drawing.Size;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

#endregion

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class ReportComparisonOptionsViewModel : BaseViewModel
    {
        #region Fields

        private ReportComparisonViewModel _comparisonViewModel;
        private CustomizeQatUCViewModel _customizeQatUCViewModel;
        private string _pageHeading;
        private int _pageSelectedIndex;
        /// <summary>
        /// Both panels start collapsed and the heading empty; they change only when the selection
        /// command runs.
        /// </summary>
        private Visibility _customizeVisibility = System.Windows.Visibility.Collapsed;
        private Visibility _popularVisibility = System.Windows.Visibility.Collapsed;
        private BitmapImage _pageHeadingImage;
        private BitmapImage _customizePageImage;
        private BitmapImage _poupularPageImage;
        private string _richTextViewFontFamily;
        private double _richTextViewFontSize;
        private bool _useFullPropertyNames;

        #endregion

        public enum InitialPage
        {
            First,
            CustomizeQat
        }

        public ReportComparisonOptionsViewModel(ReportComparisonViewModel comparisonViewModel, InitialPage initialPage)
            : base()
        {
            _comparisonViewModel = comparisonViewModel;

            // load the images
            Window win = WindowHelper.GetActiveWindow();
            // TryFindResource yields null for a missing key and the as cast yields null for a
            // non-bitmap, so a page may show without an image.
            _customizePageImage = win.TryFindResource(ResourceKeys.OptionsCustomizePageImageKey) as BitmapImage;
            _poupularPageImage = win.TryFindResource(ResourceKeys.OptionsPopularPageImageKey) as BitmapImage;

            // set the initial page
            switch (initialPage)
            {
                // CustomizeQat selects list index 2; any other value starts on index 0.
                case InitialPage.CustomizeQat:
                    _pageSelectedIndex = 2;
                    break;
                default:
                    _pageSelectedIndex = 0;
                    break;
            }

            // Settings are loaded into the fields directly, before any binding, so no change
            // notifications fire here.
            LoadSettings();
            ListBoxSelectionChangedCommand = new DelegateCommand(UpdatePageHeadingAndVisiblity);
            OKCommand = new DelegateCommand(OnOK);
            CancelCommand = new DelegateCommand(OnCancel);
        }

        #region Properties

        public ReportComparisonViewModel ComparisonViewModel
        {
            get { return _comparisonViewModel; }
        }

        public CustomizeQatUCViewModel CustomizeQatUCViewModel
        {
            get
            {
                // Created on first access, which can also happen in SaveSettings or OnCancel when
                // the customize page was never opened.
                if (_customizeQatUCViewModel == null)
                {
                    _customizeQatUCViewModel = new CustomizeQatUCViewModel(_comparisonViewModel);
                }

                return _customizeQatUCViewModel;
            }
        }

        public string PageHeading
        {
            get
            {
                return _pageHeading;
            }
            set
            {
                UpdateProperty("PageHeading", ref _pageHeading, value);
            }
        }

        public BitmapImage PageHeadingImage
        {
            get
            {
                return _pageHeadingImage;
            }
            set
            {
                UpdateProperty("PageHeadingImage", ref _pageHeadingImage, value);
            }
        }

        public Visibility CustomizeVisibility
        {
            get { return _customizeVisibility; }

            set
            {
                UpdateProperty("CustomizeVisibility", ref _customizeVisibility, value);
            }
        }
        public Visibility PopularVisibility
        {
            get { return _popularVisibility; }

            set
            {
                UpdateProperty("PopularVisibility", ref _popularVisibility, value);
            }
        }
        public int PageSelectedIndex
        {
            get
            {
                return _pageSelectedIndex;
            }
            set
            {
                UpdateProperty("PageSelectedIndex", ref _pageSelectedIndex, value);
            }
        }

        public string RichTextViewFontFamily
        {
            get
            {
                return _richTextViewFontFamily;
            }
            set
            {
                UpdateProperty("RichTextViewFontFamily", ref _richTextViewFontFamily, value);
            }
        }

        public double RichTextViewFontSize
        {
            get
            {
                return _richTextViewFontSize;
            }
            set
            {
                UpdateProperty("RichTextViewFontSize", ref _richTextViewFontSize, value);
            }
        }

        public bool UseFullPropertyNames
        {
            get
            {
                return _useFullPropertyNames;
            }
            set
            {
                UpdateProperty("UseFullPropertyNames", ref _useFullPropertyNames, value);
            }
        }

        public ICommand ListBoxSelectionChangedCommand { get; private set; }
        public ICommand OKCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        #endregion

        /// <summary>
        /// Copies the three persisted options into the fields; edits stay local until SaveSettings.
        /// </summary>
        private void LoadSettings()
        {
            _richTextViewFontFamily = ReportDesignerSettings.Instance.ComparisonRichTextFontName;
            _richTextViewFontSize = ReportDesignerSettings.Instance.ComparisonRichTextFontSize;
            _useFullPropertyNames = ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames;
        }

        private void SaveSettings()
        {
            // The toolbar customization is saved first, then the local fields are written to the
            // shared settings along with the ribbon's current toolbar location.
            CustomizeQatUCViewModel.Save();
            ReportDesignerSettings.Instance.ComparisonRichTextFontName = _richTextViewFontFamily;
            ReportDesignerSettings.Instance.ComparisonRichTextFontSize = _richTextViewFontSize;
            ReportDesignerSettings.Instance.ComparisonUseFullPropertyNames = _useFullPropertyNames;

            ReportDesignerSettings.Instance.ComparisonQatLocation = ComparisonViewModel.MainRibbon.QuickAccessToolBarLocation;
        }

        /// <summary>
        /// Switches pages by the selected item's Tag; a parameter that is not a ListBoxItem is
        /// ignored.
        /// </summary>
        private void UpdatePageHeadingAndVisiblity(object parameter)
        {
            Window win = WindowHelper.GetActiveWindow();
            ListBoxItem lbi = parameter as ListBoxItem;
            if (lbi != null)
            {
                string tag = lbi.Tag as string;

                switch (tag)
                {
                    case "Customize":
                        PageHeadingImage = _customizePageImage;
                        PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Designer_CustomizePageHeading");
                        CustomizeVisibility = System.Windows.Visibility.Visible;
                        PopularVisibility = System.Windows.Visibility.Collapsed;
                        break;
                    case "Popular":
                        PageHeadingImage = _poupularPageImage;
                        PageHeading = ReportingResourceHelper.GetResourceString("OptionsWindow_Comparison_PopularPageHeading");
                        CustomizeVisibility = System.Windows.Visibility.Collapsed;
                        PopularVisibility = System.Windows.Visibility.Visible;
                        break;
                    // An unknown tag shows the error image, uses the tag itself as the heading and
                    // hides both panels.
                    default:
                        PageHeadingImage = win.TryFindResource(ResourceKeys.ErrorImageKey) as BitmapImage;
                        PageHeading = tag;
                        CustomizeVisibility = System.Windows.Visibility.Collapsed;
                        PopularVisibility = System.Windows.Visibility.Collapsed;
                        break;
                }
            }
        }

        private void OnOK(object parameter)
        {
            SaveSettings();
            ComparisonViewModel.ApplySettings();
            Close(true);
        }

        private void OnCancel(object parameter)
        {
            // Only the toolbar customization needs undoing; the other options were edited in local
            // fields and are simply not saved.
            CustomizeQatUCViewModel.Cancel();
            Close(false);
        }
    }
}
