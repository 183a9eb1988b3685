namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// A dialog that walks the user through its pages, one at a time: each page is handed the
	/// contexts chosen on the page before it. Finish gives the last page's choice; Cancel, or a
	/// finish with nothing chosen, gives the empty context.
	/// </summary>
	internal sealed class ActionContextWizard : Window, IActionContextWizard
	{
		private readonly ContentControl _page = new ContentControl();
		private readonly Button _backButton = new Button { Content = "< Back", MinWidth = 75, Margin = new Thickness(4) };
		private readonly Button _nextButton = new Button { Content = "Next >", MinWidth = 75, Margin = new Thickness(4) };
		private readonly Button _finishButton = new Button { Content = "Finish", MinWidth = 75, Margin = new Thickness(4), IsDefault = true };
		private readonly Button _cancelButton = new Button { Content = "Cancel", MinWidth = 75, Margin = new Thickness(4), IsCancel = true };
		private IList<IActionContextWizardControl> _controls = new List<IActionContextWizardControl>();
		private int _index;
		private IEnumerable<ActionContext> _result;

		public ActionContextWizard()
		{
			Width = 480;
			Height = 400;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
			buttons.Children.Add(_backButton);
			buttons.Children.Add(_nextButton);
			buttons.Children.Add(_finishButton);
			buttons.Children.Add(_cancelButton);
			var layout = new DockPanel();
			DockPanel.SetDock(buttons, Dock.Bottom);
			layout.Children.Add(buttons);
			layout.Children.Add(_page);
			Content = layout;
			_backButton.Click += (s, e) => Back();
			_nextButton.Click += (s, e) => Next();
			_finishButton.Click += (s, e) => Finish();
			_cancelButton.Click += (s, e) => Cancel();
		}

		public IList<IActionContextWizardControl> Controls
		{
			get { return _controls; }
			set
			{
				_controls = value ?? new List<IActionContextWizardControl>();
				_index = 0;
				ShowCurrentControl();
			}
		}

		public IActionContextWizardControl CurrentControl
		{
			get { return _index < _controls.Count ? _controls[_index] : null; }
		}

		public void Back()
		{
			if (_index > 0)
			{
				_index--;
				ShowCurrentControl();
			}
		}

		/// <summary>
		/// Hands the current page's choice to the next page and shows it; on the last page it
		/// finishes.
		/// </summary>
		public void Next()
		{
			if (_index + 1 >= _controls.Count)
			{
				Finish();
				return;
			}

			var selected = CurrentControl.SelectedContexts.ToList();
			_index++;
			CurrentControl.AcceptContext(selected);
			ShowCurrentControl();
		}

		public void Finish()
		{
			_result = CurrentControl?.SelectedContexts.ToList();
			Close();
		}

		public void Cancel()
		{
			_result = null;
			Close();
		}

		public IEnumerable<ActionContext> Resolve(ActionContextType contextType)
		{
			_result = null;
			Owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
			ShowDialog();
			var chosen = (_result ?? Enumerable.Empty<ActionContext>()).Where(c => c.Type == contextType).ToList();
			return chosen.Count > 0 ? chosen : new List<ActionContext> { ActionContext.Empty };
		}

		private void ShowCurrentControl()
		{
			foreach (var control in _controls)
			{
				control.SelectedContextsChangedEventHandler -= OnSelectedContextsChanged;
			}

			if (CurrentControl != null)
			{
				CurrentControl.SelectedContextsChangedEventHandler += OnSelectedContextsChanged;
			}

			_page.Content = CurrentControl;
			UpdateButtons();
		}

		private void OnSelectedContextsChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool hasChoice = CurrentControl != null && CurrentControl.SelectedContexts.Any();
			bool isLast = _index + 1 >= _controls.Count;
			_backButton.IsEnabled = _index > 0;
			_nextButton.IsEnabled = hasChoice && !isLast;
			_finishButton.IsEnabled = hasChoice && isLast;
		}
	}
}
