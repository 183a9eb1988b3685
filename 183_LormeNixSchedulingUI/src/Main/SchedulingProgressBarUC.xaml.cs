/*
 * A WPF user control that draws a value as five bars of rising height, from 8 to 12 units. Setting
 * CompleteValue runs a change callback that repaints the bars. The callback first resets every bar
 * to the empty brush at full height. It then fills one bar for each whole 20 units of the value.
 * Finally it shows the remaining part as a full or half-height bar. Brushes are read only during
 * that repaint, so changing a brush alone does not recolor bars that are already drawn.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LormeNix.Scheduling.UI.Main
{
    public partial class SchedulingProgressBarUC : UserControl
    {
        public static readonly DependencyProperty EmptySolidColorFillBrushProperty =
            DependencyProperty.Register(nameof(EmptySolidColorFillBrush),
                typeof(SolidColorBrush), typeof(SchedulingProgressBarUC), new PropertyMetadata(Brushes.Gray));

        public static readonly DependencyProperty AvailableSolidColorFillBrushProperty =
            DependencyProperty.Register(nameof(AvailableSolidColorFillBrush),
                typeof(SolidColorBrush), typeof(SchedulingProgressBarUC), new PropertyMetadata(Brushes.Green));

        public static readonly DependencyProperty FullSolidColorFillBrushProperty =
            DependencyProperty.Register(nameof(FullSolidColorFillBrush),
                typeof(SolidColorBrush), typeof(SchedulingProgressBarUC), new PropertyMetadata(Brushes.Red, OnFullSolidColorFillBrushChanged));

        public static readonly DependencyProperty WarningSolidColorFillBrushProperty =
            DependencyProperty.Register(nameof(WarningSolidColorFillBrush),
                typeof(SolidColorBrush), typeof(SchedulingProgressBarUC), new PropertyMetadata(Brushes.Yellow));

        /// <summary>
        /// Defaults to 0, which draws all bars empty. Each change reaches
        /// OnCompleteValuePropertyChanged, which needs the five named rectangles created by
        /// InitializeComponent.
        /// </summary>
        public static readonly DependencyProperty CompleteValueProperty =
            DependencyProperty.Register(nameof(CompleteValue),
                typeof(int), typeof(SchedulingProgressBarUC), new PropertyMetadata(0, OnCompleteValuePropertyChanged));

        public SchedulingProgressBarUC()
        {
            InitializeComponent();
        }

        public SolidColorBrush EmptySolidColorFillBrush
        {
            get => (SolidColorBrush)GetValue(EmptySolidColorFillBrushProperty);
            set => SetValue(EmptySolidColorFillBrushProperty, value);
        }

        public SolidColorBrush AvailableSolidColorFillBrush
        {
            get => (SolidColorBrush)GetValue(AvailableSolidColorFillBrushProperty);
            set => SetValue(AvailableSolidColorFillBrushProperty, value);
        }

        public SolidColorBrush FullSolidColorFillBrush
        {
            get => (SolidColorBrush)GetValue(FullSolidColorFillBrushProperty);
            set => SetValue(FullSolidColorFillBrushProperty, value);
        }

        public SolidColorBrush WarningSolidColorFillBrush
        {
            get => (SolidColorBrush)GetValue(WarningSolidColorFillBrushProperty);
            set => SetValue(WarningSolidColorFillBrushProperty, value);
        }

        public int CompleteValue
        {
            get => (int)GetValue(CompleteValueProperty);
            set => SetValue(CompleteValueProperty, value);
        }

        private static void OnFullSolidColorFillBrushChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnCompleteValuePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            if (o is SchedulingProgressBarUC userCtrl)
            {
                // Both values are boxed ints, so the parse succeeds for any stored value.
                // Repainting is skipped when the two values are equal.
                if (int.TryParse(e.NewValue.ToString(), out int newValue) && int.TryParse(e.OldValue.ToString(), out int oldValue))
                {
                    if (newValue != oldValue)
                    {
                        // Heights line up with the rectangles by index, so bar i always returns to
                        // heights[i].
                        Rectangle[] rectangles = { userCtrl._firstRectangle, userCtrl._secondRectangle, userCtrl._thirdRectangle, userCtrl._fourthRectangle, userCtrl._fifthRectangle };
                        double[] heights = { 8, 9, 10, 11, 12 };

                        if (newValue != oldValue)
                        {
                            // For example, 55 gives 2 whole bars with 15 left over, and 45 gives 2
                            // with 5 left over. The Min caps the count at five for values of 100
                            // or more. A negative value gives a non-positive count and remainder,
                            // so every bar stays empty.
                            int setColors = Math.Min((newValue / 20), 5);
                            int currSegmentValue = newValue % 20;
                            int i;

                            for (i = 0; i < rectangles.Length; i++)
                            {
                                rectangles[i].Fill = userCtrl.EmptySolidColorFillBrush;
                                // Restoring the height here matters because a bar halved on an
                                // earlier repaint would otherwise keep its half height.
                                rectangles[i].Height = heights[i];
                            }

                            // The whole bar switches to the full brush once the value reaches 100,
                            // and uses the available brush below that.
                            SolidColorBrush solidColorBrush = newValue >= 100 ? userCtrl.FullSolidColorFillBrush : userCtrl.AvailableSolidColorFillBrush;

                            for (i = 0; i < setColors; i++)
                            {
                                rectangles[i].Fill = solidColorBrush;
                                rectangles[i].Height = heights[i];
                            }

                            // After five whole bars there is no bar left for a remainder, so the
                            // method stops here, as it does for any value of 100 or more.
                            if (i >= rectangles.Length)
                            {
                                return;
                            }

                            // A remainder from 11 to 19 fills the next bar, so 55 shows three full
                            // bars. A remainder from 1 to 10 shows that bar at half its height, so
                            // 45 draws the third bar at 5. A remainder of 0 leaves the bar empty.
                            if (currSegmentValue > 10)
                            {
                                rectangles[i].Fill = solidColorBrush;
                                rectangles[i].Height = heights[i];
                            }
                            else if (currSegmentValue > default(int))
                            {
                                rectangles[i].Fill = solidColorBrush;
                                rectangles[i].Height = (heights[i] / 2);
                            }
                        }
                    }
                }
            }
        }
    }
}
