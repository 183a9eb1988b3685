/*
 * Provides the shared base for WPF calendar controls. It keeps a date-sorted cache of CalendarItem
 * day cells, fills them with IScheduledItem objects from ItemsSource grouped by date, and exposes
 * the visible subset through a read-only observable collection for templates to bind. Subclasses
 * supply CreateCalendarItems and the next/prior navigation, typically by calling
 * CreateScheduledDictionary, then one of the FillCalendarItems overloads and
 * FillStartAndEndDateOfWeeks. Full rebuilds follow the first load, a reload after an unload,
 * BaseDate changes, ItemsSource replacement and Reset notifications. Add, Remove and Replace
 * notifications instead patch the cached cells in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.Interfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;

namespace LormeNix.Common.UI.CalendarScheduler
{
    /// <summary>
    /// Abstract; the four navigation commands are bound at class level, so every instance handles
    /// them without per-instance CommandBinding entries.
    /// </summary>
    public abstract class CalendarView : HeaderedContentControl
    {
        #region Events

        /// <summary>
        /// The period commands call SelectNextDates/SelectPriorDates with false and the week
        /// commands with true; the strings are only the command names.
        /// </summary>
        private static readonly RoutedCommand _nextPeriodCommand = new RoutedCommand("Next Calendar Period", typeof(CalendarView));
        private static readonly RoutedCommand _priorPeriodCommand = new RoutedCommand("Prior Calendar Period", typeof(CalendarView));
        private static readonly RoutedCommand _nextWeekCommand = new RoutedCommand("Rolled a week forward", typeof(CalendarView));
        private static readonly RoutedCommand _priorWeekCommand = new RoutedCommand("Rolled a week backward", typeof(CalendarView));

        public static RoutedCommand NextWeekCommand => _nextWeekCommand;
        public static RoutedCommand PriorWeekCommand => _priorWeekCommand;
        public static RoutedCommand NextPeriodCommand => _nextPeriodCommand;
        public static RoutedCommand PriorPeriodCommand => _priorPeriodCommand;

        #endregion

        #region Dependency Properties

        /// <summary>
        /// The DateTime.Now default is read once, when the property is registered, so instances
        /// that never set BaseDate share that moment. A change rebuilds cells through
        /// OnBaseDateChanged, but only while the view is loaded and visible or UpdateWhenNotVisible
        /// is true.
        /// </summary>
        public static readonly DependencyProperty BaseDateProperty = DependencyProperty.Register("BaseDate",
            typeof(DateTime), typeof(CalendarView),
            new UIPropertyMetadata(DateTime.Now, OnBaseDateChanged));

        public static readonly DependencyProperty CalendarItemsItemContainerStyleProperty =
            DependencyProperty.Register("CalendarItemsItemContainerStyle", typeof(Style), typeof(CalendarView),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty ChangeSelectedDateWhenDateRangeChangesProperty =
            DependencyProperty.Register("ChangeSelectedDateWhenDateRangeChanges", typeof(bool), typeof(CalendarView),
                new UIPropertyMetadata(false));

        public static readonly DependencyProperty DayContentTemplateProperty =
            DependencyProperty.Register("DayContentTemplate", typeof(DataTemplate), typeof(CalendarView),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty DayHeaderTemplateProperty =
            DependencyProperty.Register("DayHeaderTemplate", typeof(DataTemplate), typeof(CalendarView),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty DayOfWeekItemContainerStyleProperty =
            DependencyProperty.Register("DayOfWeekItemContainerStyle", typeof(Style), typeof(CalendarView),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty DayOfWeekItemTemplateProperty =
            DependencyProperty.Register("DayOfWeekItemTemplate", typeof(DataTemplate), typeof(CalendarView),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty DayTemplateProperty =
            DependencyProperty.Register("DayTemplate", typeof(DataTemplate), typeof(CalendarView),
                new UIPropertyMetadata(null));

        public static readonly DependencyProperty WeekCapacityTemplateProperty =
            DependencyProperty.Register("WeekCapacityTemplate", typeof(DataTemplate), typeof(CalendarView),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Changing this or FirstDayOfWeek rebuilds the Days header strings, but only once the view
        /// is loaded; before that, the Loaded handler builds them.
        /// </summary>
        public static readonly DependencyProperty DaysOfTheWeekDisplayFormatProperty =
            DependencyProperty.Register("DaysOfTheWeekDisplayFormat", typeof(CalendarDaysOfTheWeekDisplayFormat),
                typeof(CalendarView), new UIPropertyMetadata(CalendarDaysOfTheWeekDisplayFormat.FullDay,
                    ChangeDaysOfWeekDisplayFormat));

        public static readonly DependencyProperty FirstDayOfWeekProperty = DependencyProperty.Register("FirstDayOfWeek",
            typeof(DayOfWeek), typeof(CalendarView),
            new UIPropertyMetadata(DayOfWeek.Sunday, ChangeDaysOfWeekDisplayFormat));

        /// <summary>
        /// Any IEnumerable is accepted; elements that are not IScheduledItem are skipped by the
        /// OfType filters. If the source raises INotifyCollectionChanged, item-level changes are
        /// patched into the cells.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof(IEnumerable), typeof(CalendarView), new UIPropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// SetTheMonthsInTheCalendar assigns a new list rather than changing the current one, so
        /// bindings see a property change.
        /// </summary>
        public static readonly DependencyProperty MonthsInTheCalendarProperty =
            DependencyProperty.Register("MonthsInTheCalendar", typeof(List<DateTime>), typeof(CalendarView),
                new UIPropertyMetadata(new List<DateTime>()));

        /// <summary>
        /// NumberOfColumns sets how many header names are produced and how many days each row
        /// spans; with the defaults of 7 columns and 5 rows, a grid covers 35 days.
        /// </summary>
        public static readonly DependencyProperty NumberOfColumnsProperty = DependencyProperty.Register(
            "NumberOfColumns", typeof(int), typeof(CalendarView), new UIPropertyMetadata(7));

        public static readonly DependencyProperty NumberOfRowsProperty = DependencyProperty.Register("NumberOfRows",
            typeof(int), typeof(CalendarView), new UIPropertyMetadata(5));

        public static readonly DependencyProperty UpdateWhenNotVisibleProperty =
            DependencyProperty.Register("UpdateWhenNotVisible", typeof(bool), typeof(CalendarView),
                new UIPropertyMetadata(false));

        /// <summary>
        /// The callback writes the new value into a static field shared by every CalendarView.
        /// OnSelectedDateChanged compares a view's own ViewType against that field.
        /// </summary>
        public static readonly DependencyProperty SelectedCalendarTypeProperty =
            DependencyProperty.Register("SelectedCalendarType", typeof(CalendarViewType), typeof(CalendarView),
                new UIPropertyMetadata(OnSelectedCalendarTypeChanged));

        public static readonly DependencyProperty ScheduledItemTemplateProperty =
            DependencyProperty.Register("ScheduledItemTemplate", typeof(DataTemplate), typeof(CalendarView),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Binds two-way by default and pushes to the source on every change, so a bound view model
        /// sees each new cell immediately.
        /// </summary>
        public static readonly DependencyProperty SelectedCalendarItemProperty =
            DependencyProperty.Register("SelectedCalendarItem", typeof(CalendarItem), typeof(CalendarView),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, null,
                    null, false, UpdateSourceTrigger.PropertyChanged));

        /// <summary>
        /// Nullable. Setting null leaves SelectedCalendarItem unchanged, because SetSelectedDateTo
        /// only acts on a value.
        /// </summary>
        public static readonly DependencyProperty SelectedDateProperty = DependencyProperty.Register("SelectedDate",
            typeof(DateTime?), typeof(CalendarView), new UIPropertyMetadata(System.DateTime.Now, OnSelectedDateChanged));

        /// <summary>
        /// When true, a change of list selection copies the selected cell's Date back into
        /// SelectedDate.
        /// </summary>
        public static readonly DependencyProperty UpdateDateOnSelectionChangedProperty =
            DependencyProperty.Register("UpdateDateOnSelectionChanged", typeof(bool), typeof(CalendarView),
                new PropertyMetadata(true));

        /// <summary>
        /// Registered without metadata, so the default is false for bool.
        /// </summary>
        public static readonly DependencyProperty ViewAttributeCountProperty = DependencyProperty.Register("ViewAttributeCount",
            typeof(bool), typeof(CalendarView), null);

        public static readonly DependencyProperty HideWeekTotalCapacityProperty = DependencyProperty.Register("HideWeekTotalCapacity",
            typeof(bool), typeof(CalendarView), new UIPropertyMetadata(true));

        public static readonly DependencyProperty HideDayNamesProperty = DependencyProperty.Register("HideDayNames",
            typeof(bool), typeof(CalendarView), new UIPropertyMetadata(false));

        /// <summary>
        /// Wraps _calendarItemsToDisplay in the constructor so consumers can observe the displayed
        /// cells but cannot add or remove them.
        /// </summary>
        private readonly ReadOnlyObservableCollection<CalendarItem> _calendarItemsToDisplayReadOnly;
        /// <summary>
        /// Cache of every cell built so far, kept in ascending Date order. Both FillCalendarItems
        /// overloads and the merge in ProcessNewItemsAddedToItemsSource rely on that order. Cells
        /// are reused across ranges, so days outside the current range stay cached.
        /// </summary>
        protected readonly List<CalendarItem> _calendarItems = new List<CalendarItem>();

        /// <summary>
        /// Cells currently shown. Each fill replaces its whole content through Reset, rather than
        /// through item-by-item edits.
        /// </summary>
        protected readonly EnhancedObservableCollection<CalendarItem> _calendarItemsToDisplay =
            new EnhancedObservableCollection<CalendarItem>();

        /// <summary>
        /// Header names, one per column, starting at FirstDayOfWeek.
        /// </summary>
        private readonly ObservableCollection<string> _days = new ObservableCollection<string>();

        /// <summary>
        /// One start/end pair per row of the grid, rebuilt by FillStartAndEndDateOfWeeks.
        /// </summary>
        private readonly ObservableCollection<StartAndEndDateOfWeek> _startAndEndDateOfWeeks =
            new ObservableCollection<StartAndEndDateOfWeek>();

        static CalendarView()
        {
            // Points the default style key at CalendarView, so the theme style for this type
            // applies unless a subclass overrides the key.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CalendarView),
                new FrameworkPropertyMetadata(typeof(CalendarView)));

            CommandManager.RegisterClassCommandBinding(typeof(CalendarView),
                new CommandBinding(NextPeriodCommand, ExecuteSelectNextPeriod));
            CommandManager.RegisterClassCommandBinding(typeof(CalendarView),
                new CommandBinding(PriorPeriodCommand, ExecuteSelectPriorPeriod));
            CommandManager.RegisterClassCommandBinding(typeof(CalendarView),
                new CommandBinding(NextWeekCommand, ExecuteSelectNextWeek));
            CommandManager.RegisterClassCommandBinding(typeof(CalendarView),
                new CommandBinding(PriorWeekCommand, ExecuteSelectPriorWeek));
        }

        /// <summary>
        /// Two Loaded handlers are attached. CalendarView_Loaded does the first build and then
        /// detaches itself. CalendarView_Reloaded does nothing until an Unloaded has set
        /// _itemsSourceDetached.
        /// </summary>
        public CalendarView()
        {
            this._calendarItemsToDisplayReadOnly = new ReadOnlyObservableCollection<CalendarItem>(_calendarItemsToDisplay);
            this.Loaded += this.CalendarView_Loaded;
            this.Loaded += this.CalendarView_Reloaded;
            this.Unloaded += this.CalendarView_Unloaded;
        }

        #endregion

        #region Properties

        public DateTime BaseDate
        {
            get => (DateTime)GetValue(BaseDateProperty);
            set => SetValue(BaseDateProperty, value);
        }

        public Style CalendarItemsItemContainerStyle
        {
            get => (Style)GetValue(CalendarItemsItemContainerStyleProperty);
            set => SetValue(CalendarItemsItemContainerStyleProperty, value);
        }

        public ReadOnlyObservableCollection<CalendarItem> CalendarItemsToDisplay => this._calendarItemsToDisplayReadOnly;
        public bool ChangeSelectedDateWhenDateRangeChanges
        {
            get => (bool)GetValue(ChangeSelectedDateWhenDateRangeChangesProperty);
            set => SetValue(ChangeSelectedDateWhenDateRangeChangesProperty, value);
        }

        public DataTemplate DayContentTemplate
        {
            get => (DataTemplate)GetValue(DayContentTemplateProperty);
            set => SetValue(DayContentTemplateProperty, value);
        }

        public DataTemplate DayHeaderTemplate
        {
            get => (DataTemplate)GetValue(DayHeaderTemplateProperty);
            set => SetValue(DayHeaderTemplateProperty, value);
        }

        public Style DayOfWeekItemContainerStyle
        {
            get => (Style)GetValue(DayOfWeekItemContainerStyleProperty);
            set => SetValue(DayOfWeekItemContainerStyleProperty, value);
        }

        public DataTemplate DayOfWeekItemTemplate
        {
            get => (DataTemplate)GetValue(DayOfWeekItemTemplateProperty);
            set => SetValue(DayOfWeekItemTemplateProperty, value);
        }

        public ObservableCollection<string> Days => this._days;

        public ObservableCollection<StartAndEndDateOfWeek> StartAndEndDateOfWeeks => this._startAndEndDateOfWeeks;

        public CalendarDaysOfTheWeekDisplayFormat DaysOfTheWeekDisplayFormat
        {
            get => (CalendarDaysOfTheWeekDisplayFormat)GetValue(DaysOfTheWeekDisplayFormatProperty);
            set => SetValue(DaysOfTheWeekDisplayFormatProperty, value);
        }

        public DataTemplate DayTemplate
        {
            get => (DataTemplate)GetValue(DayTemplateProperty);
            set => SetValue(DayTemplateProperty, value);
        }

        public DataTemplate WeekCapacityTemplate
        {
            get => (DataTemplate)GetValue(WeekCapacityTemplateProperty);
            set => SetValue(WeekCapacityTemplateProperty, value);
        }

        public DayOfWeek FirstDayOfWeek
        {
            get => (DayOfWeek)GetValue(FirstDayOfWeekProperty);
            set => SetValue(FirstDayOfWeekProperty, value);
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public List<DateTime> MonthsInTheCalendar
        {
            get => (List<DateTime>)GetValue(MonthsInTheCalendarProperty);
            set => SetValue(MonthsInTheCalendarProperty, value);
        }

        public int NumberOfColumns
        {
            get => (int)GetValue(NumberOfColumnsProperty);
            set => SetValue(NumberOfColumnsProperty, value);
        }

        public int NumberOfRows
        {
            get => (int)GetValue(NumberOfRowsProperty);
            set => SetValue(NumberOfRowsProperty, value);
        }

        public CalendarViewType SelectedCalendarType
        {
            get => (CalendarViewType)GetValue(SelectedCalendarTypeProperty);
            set => SetValue(SelectedCalendarTypeProperty, value);
        }

        public DataTemplate ScheduledItemTemplate
        {
            get => (DataTemplate)GetValue(ScheduledItemTemplateProperty);
            set => SetValue(ScheduledItemTemplateProperty, value);
        }

        public CalendarItem SelectedCalendarItem
        {
            get => (CalendarItem)GetValue(SelectedCalendarItemProperty);
            set => SetValue(SelectedCalendarItemProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public bool UpdateDateOnSelectionChanged
        {
            get => (bool)GetValue(UpdateDateOnSelectionChangedProperty);
            set => SetValue(UpdateDateOnSelectionChangedProperty, value);
        }

        public bool UpdateWhenNotVisible
        {
            get => (bool)GetValue(UpdateWhenNotVisibleProperty);
            set => SetValue(UpdateWhenNotVisibleProperty, value);
        }

        public bool ViewAttributeCount
        {
            get => (bool)GetValue(ViewAttributeCountProperty);
            set => SetValue(ViewAttributeCountProperty, value);
        }

        public bool HideWeekTotalCapacity
        {
            get => (bool)GetValue(HideWeekTotalCapacityProperty);
            set => SetValue(HideWeekTotalCapacityProperty, value);
        }

        public bool HideDayNames
        {
            get => (bool)GetValue(HideDayNamesProperty);
            set => SetValue(HideDayNamesProperty, value);
        }

        #endregion

        #region Methods

        public abstract CalendarViewType ViewType { get; }

        protected abstract void CreateCalendarItems();

        /// <summary>
        /// Forces the value into 1..7; for example 0 becomes 1, 9 becomes 7 and 5 stays 5.
        /// </summary>
        protected static int ClampWeekLength(int weekLength)
        {
            if (weekLength < 1)
            {
                weekLength = 1;
            }
            else if (weekLength > 7)
            {
                weekLength = 7;
            }

            return weekLength;
        }

        /// <summary>
        /// Empties every cached cell, not only the displayed ones, so items from an earlier source
        /// or range cannot linger in a cell that is shown again later.
        /// </summary>
        protected void ClearScheduledItems()
        {
            foreach (CalendarItem calendarItem in this._calendarItems)
            {
                calendarItem.ScheduledItems.Clear();
            }
        }

        /// <summary>
        /// Builds a three-entry list: calendarStartDate exactly as passed, the first of BaseDate's
        /// month, and the first of calendarEndDate's month. Only the last two are truncated to the
        /// first of the month.
        /// </summary>
        protected void SetTheMonthsInTheCalendar(DateTime calendarStartDate, DateTime calendarEndDate)
        {
            DateTime endDate = new DateTime(calendarEndDate.Year, calendarEndDate.Month, 1);
            DateTime middleDate = new DateTime(this.BaseDate.Year, this.BaseDate.Month, 1);

            this.MonthsInTheCalendar = new List<DateTime> {calendarStartDate, middleDate, endDate};
        }

        /// <summary>
        /// Groups items by the date part of ScheduledDate, ignoring time of day. A null input gives
        /// an empty dictionary. Within each date, the list keeps source order.
        /// </summary>
        protected Dictionary<DateTime, List<IScheduledItem>> CreateScheduledDictionary(IEnumerable items)
        {
            Dictionary<DateTime, List<IScheduledItem>> itemDictionary = new Dictionary<DateTime, List<IScheduledItem>>();

            if (items != null)
            {
                foreach (IScheduledItem scheduledItem in items.OfType<IScheduledItem>())
                {
                    if (!itemDictionary.ContainsKey(scheduledItem.ScheduledDate.Date))
                    {
                        itemDictionary.Add(scheduledItem.ScheduledDate.Date, new List<IScheduledItem>());
                    }

                    itemDictionary[scheduledItem.ScheduledDate.Date].Add(scheduledItem);
                }
            }

            return itemDictionary;
        }

        /// <summary>
        /// Fills a consecutive range by merging it into the sorted cache. startDate is expected to
        /// be at midnight, since cached cells are matched by exact Date. Example: cache holds days
        /// 3–5 and the range is days 1–4. Days 1 and 2 are inserted at positions 0 and 1, days 3
        /// and 4 are reused and cleared, and the display becomes days 1–4.
        /// </summary>
        protected void FillCalendarItems(DateTime startDate, DateTime endDate,
            Dictionary<DateTime, List<IScheduledItem>> scheduledDictionary)
        {
            List<CalendarItem> newList = new List<CalendarItem>();

            int index = 0;
            // Skips cached cells that fall before the range, leaving index at the first cell that
            // could match startDate.
            while (index < this._calendarItems.Count && this._calendarItems[index].Date < startDate)
            {
                index++;
            }

            for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
            {
                // Past the end of the cache, so every remaining date is appended in order.
                if (index >= this._calendarItems.Count)
                {
                    this._calendarItems.Add(new CalendarItem(date));
                }
                else if (date < this._calendarItems[index].Date)
                {
                    // A gap in the cache; inserting at index keeps the cache sorted, and index now
                    // points at the new cell.
                    this._calendarItems.Insert(index, new CalendarItem(date));
                }
                else
                {
                    // Same date already cached: the cell is reused and its items are cleared
                    // before refilling.
                    this._calendarItems[index].ScheduledItems.Clear();
                }

                // In all three branches, index now refers to the cell for date, so it can be
                // filled and then advanced.
                this.PopulateCalendarItem(this._calendarItems[index], scheduledDictionary);
                newList.Add(this._calendarItems[index]);
                index++;
            }
            this._calendarItemsToDisplay.Reset(newList.OrderBy(x => x.Date));
        }

        /// <summary>
        /// Fills a set of dates that need not be consecutive. Each date is matched by date part. A
        /// day that is not cached is inserted at its sorted position in the cache.
        /// </summary>
        protected void FillCalendarItems(IEnumerable<DateTime> datesToFill,
            Dictionary<DateTime, List<IScheduledItem>> scheduledDictionary)
        {
            List<CalendarItem> newList = new List<CalendarItem>();

            // Only the date part is used, so entries with a time of day still match cached cells
            // and dictionary keys.
            foreach (DateTime date in datesToFill.Select(x => x.Date))
            {
                // A linear search of the cache for each requested date.
                var calendarItem = this._calendarItems.FirstOrDefault(x => x.Date == date);
                if (calendarItem != null)
                {
                    calendarItem.ScheduledItems.Clear();
                }
                else
                {
                    calendarItem = new CalendarItem(date);
                    // FindIndex returns -1 when no cached date is later, in which case the cell is
                    // appended at the end.
                    int insertAt = this._calendarItems.FindIndex(x => x.Date > date);
                    this._calendarItems.Insert(insertAt < 0 ? this._calendarItems.Count : insertAt, calendarItem);
                }

                this.PopulateCalendarItem(calendarItem, scheduledDictionary);
                newList.Add(calendarItem);
            }

            // The requested dates may arrive in any order, so the displayed list is sorted before
            // the single Reset.
            this._calendarItemsToDisplay.Reset(newList.OrderBy(x => x.Date));
        }

        /// <summary>
        /// Rows start NumberOfColumns days apart; with 7 columns, row 2 (counting from 0) runs from
        /// startDate+14 to startDate+20.
        /// </summary>
        protected void FillStartAndEndDateOfWeeks(DateTime startDate)
        {
            this._startAndEndDateOfWeeks.Clear();
            for (int weekCounter = 0; weekCounter < this.NumberOfRows; weekCounter++)
            {
                DateTime weekStartDate = startDate.AddDays(weekCounter * this.NumberOfColumns);
                this._startAndEndDateOfWeeks.Add(new StartAndEndDateOfWeek(weekStartDate, weekStartDate.AddDays(this.NumberOfColumns - 1)));
            }
        }

        /// <summary>
        /// Selects the first cached cell on the same calendar day, compared through
        /// DateTimeHelper.DateEquals. A date with no cached cell leaves the selection as it was.
        /// </summary>
        protected void SetSelectedDateTo(DateTime? date)
        {
            if (date != null)
            {
                foreach (CalendarItem item in this._calendarItems)
                {
                    if (DateTimeHelper.DateEquals(item.Date, date.Value))
                    {
                        this.SelectedCalendarItem = item;
                        return;
                    }
                }
            }
        }

        #endregion

        #region Callbacks

        private static void ChangeDaysOfWeekDisplayFormat(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            CalendarView view = dependencyObject as CalendarView;
            // Skipped before load, because CalendarView_Loaded builds the headers from the
            // then-current values.
            if (view != null && view.IsLoaded)
            {
                view.CreateDayOfWeekHeaders();
            }
        }

        private static void ExecuteSelectNextPeriod(object sender, ExecutedRoutedEventArgs e)
        {
            // Acts only when the command's source is a CalendarView. Otherwise it stays unhandled
            // and keeps routing.
            CalendarView view = e.Source as CalendarView;
            if (view != null)
            {
                view.SelectNextDates(false);
                e.Handled = true;
            }
        }

        private static void ExecuteSelectPriorPeriod(object sender, ExecutedRoutedEventArgs e)
        {
            CalendarView view = e.Source as CalendarView;
            if (view != null)
            {
                view.SelectPriorDates(false);
                e.Handled = true;
            }
        }

        private static void ExecuteSelectNextWeek(object sender, ExecutedRoutedEventArgs e)
        {
            CalendarView view = e.Source as CalendarView;
            if (view != null)
            {
                view.SelectNextDates(true);
                e.Handled = true;
            }
        }

        private static void ExecuteSelectPriorWeek(object sender, ExecutedRoutedEventArgs e)
        {
            CalendarView view = e.Source as CalendarView;
            if (view != null)
            {
                view.SelectPriorDates(true);
                e.Handled = true;
            }
        }

        protected abstract void SelectNextDates(bool isRollAWeek);

        protected abstract void SelectPriorDates(bool isRollAWeek);

        /// <summary>
        /// The handler is removed from the old collection before any rebuild and added to the new
        /// one afterwards. The new collection is subscribed even when no rebuild happens, so later
        /// Add and Remove patches still reach the cache.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            CalendarView view = dependencyObject as CalendarView;
            if (view != null)
            {
                INotifyCollectionChanged notifyCollection = e.OldValue as INotifyCollectionChanged;
                if (notifyCollection != null)
                {
                    notifyCollection.CollectionChanged -= view.ItemsSource_CollectionChanged;
                }

                // Rebuilds only while shown, unless UpdateWhenNotVisible is set. Otherwise the
                // next Reloaded or BaseDate change picks up the new source.
                if ((view.IsLoaded && view.IsVisible) || view.UpdateWhenNotVisible)
                {
                    view.ClearScheduledItems();
                    view.CreateCalendarItems();
                }

                notifyCollection = e.NewValue as INotifyCollectionChanged;
                if (notifyCollection != null)
                {
                    notifyCollection.CollectionChanged += view.ItemsSource_CollectionChanged;
                }
            }
        }

        private static void OnSelectedDateChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            CalendarView view = dependencyObject as CalendarView;
            // Applies the date only when this view's ViewType equals the last SelectedCalendarType
            // set on any CalendarView.
            if (view != null && e.NewValue != e.OldValue && (view.ViewType == _selectedCalendarViewType))
            {
                view.SetSelectedDateTo((DateTime?)e.NewValue);
            }
        }

        /// <summary>
        /// Static, so it holds one value for all CalendarView instances; it starts as Month.
        /// </summary>
        private static CalendarViewType _selectedCalendarViewType = CalendarViewType.Month;

        private static void OnSelectedCalendarTypeChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            _selectedCalendarViewType = (CalendarViewType)e.NewValue;
        }

        /// <summary>
        /// Rebuilds without ClearScheduledItems; the fill overloads clear each cell they reuse, and
        /// cells outside the new range keep their items.
        /// </summary>
        private static void OnBaseDateChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            CalendarView view = dependencyObject as CalendarView;
            if (view != null)
            {
                if ((view.IsLoaded && view.IsVisible) || view.UpdateWhenNotVisible)
                {
                    view.CreateCalendarItems();
                }
            }
        }

        /// <summary>
        /// Copies the selected cell's Date into SelectedDate, which in turn runs
        /// OnSelectedDateChanged and can reselect the matching cell.
        /// </summary>
        private void ActualDatesListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.SelectedCalendarItem != null && this.UpdateDateOnSelectionChanged)
            {
                this.SelectedDate = this.SelectedCalendarItem.Date;
            }
        }

        /// <summary>
        /// Produces NumberOfColumns names starting at FirstDayOfWeek and moving through
        /// DayOfWeekHelper.GetNextDay. For example, Monday first with 7 columns gives Monday
        /// through Sunday. The format is "dddd" for full names and "ddd" for abbreviated ones.
        /// </summary>
        private void CreateDayOfWeekHeaders()
        {
            this._days.Clear();

            string dateFormat = "dddd";
            if (this.DaysOfTheWeekDisplayFormat == CalendarDaysOfTheWeekDisplayFormat.AbbreviatedDay)
            {
                dateFormat = "ddd";
            }

            DayOfWeek currentDay = this.FirstDayOfWeek;
            for (int index = 0; index < this.NumberOfColumns; index++)
            {
                this.Days.Add(DayOfWeekHelper.ToString(currentDay, dateFormat));
                currentDay = DayOfWeekHelper.GetNextDay(currentDay);
            }
        }

        /// <summary>
        /// Runs on the first Loaded. It builds the headers, clears any cached items and has the
        /// subclass build its cells.
        /// </summary>
        private void CalendarView_Loaded(object sender, RoutedEventArgs e)
        {
            CalendarView view = sender as CalendarView;
            if (view != null)
            {
                view.CreateDayOfWeekHeaders();
                this.ClearScheduledItems();
                this.CreateCalendarItems();
                // The handler removes itself, so a later Loaded after re-parenting does not
                // rebuild the headers here.
                this.Loaded -= this.CalendarView_Loaded;
            }
        }

        /// <summary>
        /// Set by Unloaded and consumed by CalendarView_Reloaded, so a resubscribe and rebuild
        /// happen only after an unload.
        /// </summary>
        private bool _itemsSourceDetached;

        /// <summary>
        /// Drops the subscription so the source collection no longer holds a reference to this view
        /// through the event. Changes made while unloaded are caught up by the rebuild in
        /// CalendarView_Reloaded.
        /// </summary>
        private void CalendarView_Unloaded(object sender, RoutedEventArgs e)
        {
            INotifyCollectionChanged notifyCollection = this.ItemsSource as INotifyCollectionChanged;
            if (notifyCollection != null)
            {
                notifyCollection.CollectionChanged -= this.ItemsSource_CollectionChanged;
            }

            this._itemsSourceDetached = true;
        }

        /// <summary>
        /// Also runs on the first Loaded, where the flag is still false and it returns at once.
        /// </summary>
        private void CalendarView_Reloaded(object sender, RoutedEventArgs e)
        {
            if (!this._itemsSourceDetached)
            {
                return;
            }

            this._itemsSourceDetached = false;
            INotifyCollectionChanged notifyCollection = this.ItemsSource as INotifyCollectionChanged;
            if (notifyCollection != null)
            {
                // Removing before adding keeps exactly one subscription, even if the handler was
                // already attached.
                notifyCollection.CollectionChanged -= this.ItemsSource_CollectionChanged;
                notifyCollection.CollectionChanged += this.ItemsSource_CollectionChanged;
            }

            this.ClearScheduledItems();
            this.CreateCalendarItems();
        }

        private void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Add and Remove patch cached cells whether or not the view is shown. Replace is
            // handled as a removal followed by an addition.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.ProcessNewItemsAddedToItemsSource(e.NewItems);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    this.ProcessItemsRemovedFromItemsSource(e.OldItems);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    this.ProcessItemsRemovedFromItemsSource(e.OldItems);
                    this.ProcessNewItemsAddedToItemsSource(e.NewItems);
                    break;
                // Reset carries no item lists, so the cells are cleared and rebuilt from the whole
                // source, subject to the same visibility rule as the other rebuilds.
                case NotifyCollectionChangedAction.Reset:
                    if ((this.IsLoaded && this.IsVisible) || this.UpdateWhenNotVisible)
                    {
                        this.ClearScheduledItems();
                        this.CreateCalendarItems();
                    }

                    break;
            }
        }

        /// <summary>
        /// Looks up the cell's Date as a dictionary key, so that Date must have no time part to
        /// match. Items are added in ascending ScheduledPriority, and OrderBy is stable, so equal
        /// priorities keep source order.
        /// </summary>
        private void PopulateCalendarItem(CalendarItem calendarItem,
            Dictionary<DateTime, List<IScheduledItem>> scheduledDictionary)
        {
            if (scheduledDictionary.TryGetValue(calendarItem.Date, out List<IScheduledItem> scheduledItems))
            {
                foreach (IScheduledItem scheduledItem in scheduledItems.OrderBy(x => x.ScheduledPriority))
                {
                    calendarItem.ScheduledItems.Add(scheduledItem);
                }
            }
        }

        /// <summary>
        /// Searches every cached cell for the one holding each removed item, and removes it from
        /// the first cell found. Items not in any cell are ignored.
        /// </summary>
        private void ProcessItemsRemovedFromItemsSource(IList removedItems)
        {
            foreach (IScheduledItem scheduledItem in removedItems.OfType<IScheduledItem>())
            {
                CalendarItem calendarItem =
                    this._calendarItems.FirstOrDefault(ci => ci.ScheduledItems.Contains(scheduledItem));
                if (calendarItem != null)
                {
                    calendarItem.ScheduledItems.Remove(scheduledItem);
                }
            }
        }

        /// <summary>
        /// Merges the sorted new dates against the sorted cache with two cursors. Example: new
        /// dates on days 2 and 5, cache days 1–3. Day 1 is earlier, so j advances. Day 2 matches
        /// and gets its items, so i advances. Day 5 is later than days 2 and 3, so j runs off the
        /// cache and day 5's items are not attached.
        /// </summary>
        private void ProcessNewItemsAddedToItemsSource(IList newItems)
        {
            Dictionary<DateTime, List<IScheduledItem>> itemDictionary = this.CreateScheduledDictionary(newItems);

            DateTime[] scheduledDateResultArray =
                itemDictionary.Keys.OrderBy(dt => dt).ToArray();

            int i = 0;
            int j = 0;

            while (i < scheduledDateResultArray.Length && j < this._calendarItems.Count)
            {
                CalendarItem testlist = this._calendarItems[j];
                DateTime scheduleResult = scheduledDateResultArray[i];

                // Each new item is inserted before the first existing item whose priority is not
                // lower. With equal priorities, the new item lands ahead of the existing ones.
                if (testlist.Date == scheduleResult)
                {
                    foreach (IScheduledItem scheduleItem in itemDictionary[scheduleResult])
                    {
                        int index = 0;
                        while (index < testlist.ScheduledItems.Count &&
                               testlist.ScheduledItems[index].ScheduledPriority < scheduleItem.ScheduledPriority)
                        {
                            index++;
                        }

                        testlist.ScheduledItems.Insert(index, scheduleItem);
                    }

                    i++;
                }
                else if (scheduleResult < testlist.Date)
                {
                    i++;
                }
                else if (scheduleResult > testlist.Date)
                {
                    j++;
                }
            }
        }

        #endregion
    }
}
