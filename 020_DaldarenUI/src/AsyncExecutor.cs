/*
 * Runs an async step by showing a modal double progress bar form for it under a wait cursor. When
 * an application frame exists and idle handling isn't paused yet, it pauses idle, disables the
 * status bar and suppresses warnings, undoing these in finally.
 */
using Daldaren.UI.Controls;


namespace Daldaren.UI
{
	internal class AsyncExecutor : Daldaren.Shared.IAsyncStepExecutor
	{
		public AsyncExecutor()
		{
		}

		public void Execute(Daldaren.Shared.AsyncStep step)
		{
			// Captured before suppression is switched on, so the finally block restores the
			// caller's setting rather than false.
			bool whyDoIHaveToStoreItForLaterBecauseICantJustToggleItBackAtTheEndWhy =
				Daldaren.Shared.DisplayProperties.WarningProperties.SuppressAllWarnings;

			if (ApplicationFrame.HasInstance && !ApplicationFrame.Instance.PauseAppIdle)
			{
				ApplicationFrame.Instance.PauseAppIdle = true;
				ApplicationFrame.Instance.CommandUI.StatusBar.Enabled = false;
				Daldaren.Shared.DisplayProperties.WarningProperties.SuppressAllWarnings = true;
			}

			try
			{
				using (DoubleProgressBarForm fifthDevice = new DoubleProgressBarForm(step))
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
					// ShowDialog blocks until the form closes, so the cursor resets only
					// afterward.
					fifthDevice.ShowDialog();
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}
			finally
			{
				if (ApplicationFrame.HasInstance && ApplicationFrame.Instance.PauseAppIdle)
				{
					ApplicationFrame.Instance.PauseAppIdle = false;
					ApplicationFrame.Instance.CommandUI.StatusBar.Enabled = true;
					Daldaren.Shared.DisplayProperties.WarningProperties.SuppressAllWarnings = whyDoIHaveToStoreItForLaterBecauseICantJustToggleItBackAtTheEndWhy;
				}
			}
		}
	}
}
