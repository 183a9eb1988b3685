namespace LormeNix.Management.Common.UI.Ribbons.Actions.ContextResolution.Wizard.Views
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Controls;

	/// <summary>
	/// A wizard page that lists the contexts found under the contexts it is handed, by reference,
	/// for the user to pick from; a double click goes on to the next page.
	/// </summary>
	internal abstract class ActionContextSelectorWizardPage : UserControl, IActionContextWizardControl
	{
		private readonly ListBox _list = new ListBox { SelectionMode = SelectionMode.Extended };

		protected ActionContextSelectorWizardPage(Action nextControlAction)
		{
			Content = _list;
			_list.SelectionChanged += (s, e) => SelectedContextsChangedEventHandler?.Invoke(this, EventArgs.Empty);
			_list.MouseDoubleClick += (s, e) =>
			{
				if (_list.SelectedItem != null)
				{
					nextControlAction?.Invoke();
				}
			};
		}

		public event EventHandler SelectedContextsChangedEventHandler;

		public IEnumerable<ActionContext> SelectedContexts
		{
			get { return _list.SelectedItems.Cast<ListBoxItem>().Select(item => (ActionContext)item.Tag).ToList(); }
		}

		public void AcceptContext(IEnumerable<ActionContext> actionContexts)
		{
			_list.Items.Clear();
			foreach (var choice in actionContexts.SelectMany(GetChoices))
			{
				_list.Items.Add(new ListBoxItem { Content = choice.Value, Tag = choice.Key });
			}

			if (_list.Items.Count == 1)
			{
				_list.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// The contexts to pick from under one handed context, each with the reference shown.
		/// </summary>
		protected abstract IEnumerable<KeyValuePair<ActionContext, string>> GetChoices(ActionContext parentContext);
	}
}
