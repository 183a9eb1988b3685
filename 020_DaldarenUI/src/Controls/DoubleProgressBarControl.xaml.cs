/*
 * Shows two labelled progress bars with a cancel button and animates every change to a bar.
 * UpdateProgress refreshes the labels and passes each percentage to SetPercentAnimated, which
 * animates the bar value and the first gradient stop of the bar's foreground brush together.
 * Cancel switches both bars to indeterminate and shows an aborting message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Daldaren.UI.Controls
{
    public partial class DoubleProgressBarControl : UserControl
    {
        /// <summary>
        /// Forward moves animate over one second; moves backwards use a zero duration so the bar
        /// drops at once.
        /// </summary>
        private static TimeSpan _durationForawrd = TimeSpan.FromSeconds(1);
        private static TimeSpan _durationBackwards = TimeSpan.FromSeconds(0);

		//////////////////////////////////////////////////////////////////////
        public DoubleProgressBarControl()
        {
            InitializeComponent();
            // Content starts as an empty string, so the Equals calls in UpdateProgress never run
            // on a null Content.
            _majorStatusLabel.Content = "";
            _minorStatusLabel.Content = "";
        }

		//////////////////////////////////////////////////////////////////////
        public Button CancelButton
        {
            get
            {
                return this._cancelButton;
            }
        }

		//////////////////////////////////////////////////////////////////////
        public void UpdateProgress(string majorStatus, string minorStatus, int majorPercent, int minorPercent)
        {
            if (!_majorStatusLabel.Content.Equals(majorStatus))
            {
                _majorStatusLabel.Content = majorStatus;
            }

            if (!_minorStatusLabel.Content.Equals(minorStatus))
            {
                _minorStatusLabel.Content = minorStatus;
            }

            // The major bar only moves forward here: a lower majorPercent leaves it where it is,
            // while the minor bar below takes any value, rising or falling.
            if (majorPercent > _majorProgressBar.Value)
            {
                SetPercentAnimated(_majorProgressBar, majorPercent);
            }

            SetPercentAnimated(_minorProgressBar, minorPercent);
        }

		//////////////////////////////////////////////////////////////////////
        private static void SetPercentAnimated(ProgressBar progressBar, double percentage)
        {
            TimeSpan duration = _durationForawrd;
            if (progressBar.Value > percentage)
            {
                duration = _durationBackwards;
            }

            // The first gradient stop stays at 0.65 until the bar passes 65 percent, then follows
            // it: 80 gives 0.8, while 40 keeps 0.65.
            double gsPercentage = 0.65;
            if (percentage > 65)
            {
                gsPercentage = percentage / 100.0;
            }

            // The cast below requires the bar's Foreground to be a LinearGradientBrush with at
            // least one stop; any other brush throws.
            var gsAnimation = new DoubleAnimation(gsPercentage, duration);
            ((LinearGradientBrush)progressBar.Foreground).GradientStops[0].BeginAnimation(GradientStop.OffsetProperty, gsAnimation);

            var vpAnimation = new DoubleAnimation(percentage, duration);
            progressBar.BeginAnimation(RangeBase.ValueProperty, vpAnimation);
        }

		//////////////////////////////////////////////////////////////////////
        public void Cancel()
        {
            _majorStatusLabel.Content = "Aborting command...";
            _minorStatusLabel.Content = "Aborting command...";
            _majorProgressBar.IsIndeterminate = true;
            _minorProgressBar.IsIndeterminate = true;
        }
    }
}
