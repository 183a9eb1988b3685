/*
 * Tracks percentage progress over a fixed number of steps and publishes each update through
 * AppMessageService. Every UpdateProgress call adds an equal share of 100 to the total, and
 * ClearProgress resets it.
 */
using Daldaren.Shared.Logging;
using LormeNix.Integration.Nimbus.Resources;

namespace LormeNix.Integration.Nimbus.Manager
{
    public class ProgressHelper
    {
        private int _progress;
        private readonly int _progressIncrement;

        public ProgressHelper(int numberOfSteps = 2)
        {
            // Limiting the count to 1–100 keeps the integer increment at 1 or more and rules out
            // division by zero.
            if (numberOfSteps <= 0 || numberOfSteps > 100)
                throw new System.ArgumentException(nameof(numberOfSteps));
            // Integer division truncates; with 3 steps the increment is 33, so three updates reach
            // 99, not 100.
            _progressIncrement = 100 / numberOfSteps;
        }

        public void UpdateProgress(NimbusStrings msgId, params string[] msgParams)
        {
            _progress += _progressIncrement;
            AppMessageService.Publish_ProgressUpdate(_progress, string.Format(msgId.Text(), msgParams));
        }

        public void ClearProgress()
        {
            _progress = 0;
            // Publishes -1 with empty text, separate from any real percentage.
            AppMessageService.Publish_ProgressUpdate(-1, string.Empty);
        }
    }
}
