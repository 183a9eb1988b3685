/*
 * Hosts the selection dialog as a modal window. A wait cursor is applied from BeginInit until
 * Loaded and then dropped. Unity injects the view model through the Dependency property, which
 * stores it as DataContext. Ctrl+F opens the selection control's search panel.
 */
using System.Windows;
using System.Windows.Input;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using Unity;

namespace LormeNix.Reporting.UI.SelectionAPI {
	public partial class SelectReportOrSchemeWindow : Window {
		
		private WindowWaitCursorOverride _cursorOverride;

		public SelectReportOrSchemeWindow() {
			_cursorOverride = new WindowWaitCursorOverride(this);
			Loaded += OnLoaded;
			InitializeComponent();
			WindowHelper.MakeDialogWindow(this);
			
		}
		
		[Dependency]
		public SelectReportOrSchemeViewModel ViewModel {
			get => DataContext as SelectReportOrSchemeViewModel;
			set => DataContext = value;
		}

		public override void BeginInit() {
			_cursorOverride?.ApplyWaitCursor();
			base.BeginInit();
		}

		protected override void OnKeyDown(KeyEventArgs e) {
			if (e.Key == Key.F && e.KeyboardDevice.Modifiers.HasFlag(ModifierKeys.Control)) {
				this._itemsSelectionUC.ShowSearchPanel();
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		private void OnLoaded(object sender, RoutedEventArgs e) {
			// Clearing the field makes later BeginInit calls skip the wait cursor.
			_cursorOverride?.RestoreOriginalCursor();
			_cursorOverride = null;
		}
	}
}
