using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
	/// <summary>
	/// The view of a searchable name and address, which the screens' XAML places. Its markup is not among the part's files: a view with no
	/// content of its own stands in, so that the screens that place it load; what it shows comes from the bindings set on it, which the
	/// job creator has it read again.
	/// </summary>
	public class SearchableNameAndAddressUC : UserControl
	{
		/// <summary>
		/// Reads the entity's name again from the view's data (the job creator calls it as its tab is shown).
		/// </summary>
		public void RefreshEntityName()
		{
			UpdateBindingTargets();
		}

		/// <summary>
		/// Reads the site address again from the view's data (once the tab is loaded with values from an export file).
		/// </summary>
		public void LoadSiteAddressInformation()
		{
			UpdateBindingTargets();
		}

		private void UpdateBindingTargets()
		{
			LocalValueEnumerator values = GetLocalValueEnumerator();
			while (values.MoveNext())
			{
				BindingOperations.GetBindingExpressionBase(this, values.Current.Property)?.UpdateTarget();
			}
		}
	}
}
