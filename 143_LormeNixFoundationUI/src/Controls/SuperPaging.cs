/*
 * Keeps a current page number in step with a page dropdown and four navigation buttons, and
 * reports each user move through PageChangedCommand with the 1-based page. Assigning CurrentPage
 * through its property refreshes which buttons are enabled and selects that page in the dropdown.
 * That selection raises the dropdown's SelectionChanged handler, which can run the command itself.
 * Button handlers raise suppressSelectionCommand around that chain so the command runs once, after
 * the page is set. Changing TotalPage rebuilds the dropdown, and Loaded resets the page to 1, or
 * to 0 when there are no pages.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// ToolBar-derived paging control with first/previous/page dropdown/next/last
    /// commands. Fires <see cref="PageChangedCommand"/> with the new 1-based page
    /// number whenever the user navigates.
    /// </summary>
    public partial class SuperPaging : ToolBar
    {
        #region Dependency Properties

        /// <summary>
        /// When this is left null, navigation still updates the buttons and the dropdown, because
        /// each call site checks for null before executing it.
        /// </summary>
        public static readonly DependencyProperty PageChangedCommandProperty =
            DependencyProperty.Register(
                nameof(PageChangedCommand),
                typeof(ICommand),
                typeof(SuperPaging),
                new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TotalPageProperty =
            DependencyProperty.Register(nameof(TotalPage), typeof(int), typeof(SuperPaging), new PropertyMetadata(0));

        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register(nameof(CurrentPage), typeof(int), typeof(SuperPaging), new PropertyMetadata(0));

        public static readonly DependencyProperty PageSizeProperty =
            DependencyProperty.Register(nameof(PageSize), typeof(int), typeof(SuperPaging), new PropertyMetadata(20));

        public int TotalPage
        {
            get { return (int)GetValue(TotalPageProperty); }
            set { SetValue(TotalPageProperty, value); }
        }

        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            // Only assignments through this wrapper refresh the buttons and the dropdown; bindings
            // and SetValue on CurrentPageProperty bypass the CLR setter.
            set
            {
                SetValue(CurrentPageProperty, value);
                UpdateButtonStatusLayout();
            }
        }

        public int PageSize
        {
            get { return (int)GetValue(PageSizeProperty); }
            set { SetValue(PageSizeProperty, value); }
        }

        /// <summary>Command fired with the new 1-based page number after the user navigates.</summary>
        public ICommand PageChangedCommand
        {
            get { return (ICommand)GetValue(PageChangedCommandProperty); }
            set { SetValue(PageChangedCommandProperty, value); }
        }

        #endregion

        public SuperPaging()
        {
            InitializeComponent();

            Loaded += LormeNixPaging_Loaded;
            buttonFirst.Click += ButtonFirst_Click;
            buttonLast.Click += ButtonLast_Click;
            buttonNext.Click += ButtonNext_Click;
            buttonPrev.Click += ButtonPrev_Click;
            comboPage.SelectionChanged += comboPage_SelectionChanged;
        }

        #region Property Changed

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // A new TotalPage only rebuilds the dropdown; button states are refreshed on the next
            // CurrentPage assignment.
            if (e.Property.Equals(TotalPageProperty))
            {
                InitializeComboPage();
            }
        }

        #endregion

        #region Actions

        public bool CanMoveFirst() => CurrentPage > 1;

        /// <summary>
        /// TotalPage &gt; 1 is required here but not in CanMoveNext: with TotalPage 1 and
        /// CurrentPage 0, Next is enabled (0 &lt; 1) while Last is not.
        /// </summary>
        public bool CanMoveLast() => TotalPage > 1 && CurrentPage < TotalPage;

        public bool CanMoveNext() => CurrentPage < TotalPage;

        public bool CanMovePrevious() => CurrentPage > 1;

        public bool CanMoveTo(int page) => page >= 1 && page <= TotalPage;

        #endregion

        #region Methods & Events

        /// <summary>
        /// True while a button handler is changing the page, so the SelectionChanged that ShowPage
        /// triggers does not run PageChangedCommand a second time.
        /// </summary>
        private bool suppressSelectionCommand;

        private void LormeNixPaging_Loaded(object sender, RoutedEventArgs e)
        {
            // This is set before the dropdown is refilled, so the setter's ShowPage selects this
            // page among whatever items exist at that moment.
            CurrentPage = TotalPage > 0 ? 1 : 0;
            InitializeComboPage();
        }

        private void InitializeComboPage()
        {
            // Clearing drops the current selection, which raises SelectionChanged with a null
            // value that the handler ignores.
            comboPage.Items.Clear();

            for (int i = 1; i <= TotalPage; i++)
            {
                comboPage.Items.Add(i);
            }

            // Falls back to 1 when CurrentPage is 0 or past the end; with TotalPage 0 there is no
            // item 1, so nothing is selected. Selecting an item raises SelectionChanged, which
            // runs PageChangedCommand when no button handler holds the flag.
            if (CurrentPage > 0 && CurrentPage <= TotalPage)
            {
                comboPage.SelectedValue = CurrentPage;
            }
            else
            {
                comboPage.SelectedValue = 1;
            }
        }

        private void ShowPage()
        {
            // Clamps a page past the end, so CurrentPage 7 with TotalPage 4 becomes 4. The
            // assignment re-enters this method through the setter, where the value now fits, and
            // the command then reports the corrected page.
            if (CurrentPage > TotalPage)
            {
                CurrentPage = TotalPage;

                if (PageChangedCommand != null)
                {
                    PageChangedCommand.Execute(CurrentPage);
                }
            }

            // Keeps the dropdown on the current page; if this changes the selection,
            // comboPage_SelectionChanged runs.
            comboPage.SelectedValue = CurrentPage;
        }

        private void UpdateButtonStatusLayout()
        {
            buttonFirst.IsEnabled = CanMoveFirst();
            buttonLast.IsEnabled = CanMoveLast();
            buttonPrev.IsEnabled = CanMovePrevious();
            buttonNext.IsEnabled = CanMoveNext();
            ShowPage();
        }

        private void comboPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is null after the items are cleared; otherwise it is cast to int, so
            // the dropdown must hold page numbers.
            if (comboPage.SelectedValue != null)
            {
                CurrentPage = (int)comboPage.SelectedValue;

                UpdateButtonStatusLayout();

                // Runs for a choice made in the dropdown itself; while a button handler holds the
                // flag, that handler reports the page instead.
                if (PageChangedCommand != null && !suppressSelectionCommand)
                {
                    PageChangedCommand.Execute(CurrentPage);
                }
            }
        }

        private void ButtonPrev_Click(object sender, RoutedEventArgs e)
        {
            if (CanMovePrevious())
            {
                // The flag must be set before the assignment, because the setter reaches ShowPage,
                // which changes the dropdown selection and fires SelectionChanged synchronously.
                suppressSelectionCommand = true;
                CurrentPage = CurrentPage - 1;

                UpdateButtonStatusLayout();
                // The flag is cleared before the command runs, so later dropdown changes are
                // reported again.
                suppressSelectionCommand = false;

                if (PageChangedCommand != null)
                {
                    PageChangedCommand.Execute(CurrentPage);
                }
            }
        }

        private void ButtonNext_Click(object sender, RoutedEventArgs e)
        {
            if (CanMoveNext())
            {
                suppressSelectionCommand = true;
                CurrentPage = CurrentPage + 1;

                UpdateButtonStatusLayout();
                suppressSelectionCommand = false;

                if (PageChangedCommand != null)
                {
                    PageChangedCommand.Execute(CurrentPage);
                }
            }
        }

        private void ButtonLast_Click(object sender, RoutedEventArgs e)
        {
            if (CanMoveLast())
            {
                suppressSelectionCommand = true;
                // Jumps straight to TotalPage; from page 2 of 9, the command receives 9.
                CurrentPage = TotalPage;

                UpdateButtonStatusLayout();
                suppressSelectionCommand = false;

                if (PageChangedCommand != null)
                {
                    PageChangedCommand.Execute(CurrentPage);
                }
            }
        }

        private void ButtonFirst_Click(object sender, RoutedEventArgs e)
        {
            if (CanMoveFirst())
            {
                suppressSelectionCommand = true;
                CurrentPage = 1;

                UpdateButtonStatusLayout();
                suppressSelectionCommand = false;

                if (PageChangedCommand != null)
                {
                    PageChangedCommand.Execute(CurrentPage);
                }
            }
        }

        #endregion
    }
}
