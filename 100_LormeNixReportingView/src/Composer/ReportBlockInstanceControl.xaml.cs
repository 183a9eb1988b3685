/*
 * A user control for one report block that exposes two bindable flags, ShowLeftMarker and
 * ShowRightMarker, and passes drag events on through its own DragStarted, DragDelta and
 * DragCompleted events. The private handlers receive the drag events and raise the matching public
 * event with the control itself as sender.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LormeNix.Reporting.View.Composer {
	/// <summary>
	/// Interaction logic for ReportBlockInstanceControl.xaml
	/// </summary>
	public partial class ReportBlockInstanceControl : UserControl {
		public static DependencyProperty ShowLeftMarkerProperty;
		public static DependencyProperty ShowRightMarkerProperty;

		public bool ShowLeftMarker {
			get { return (bool)GetValue(ShowLeftMarkerProperty); }
			set { SetValue(ShowLeftMarkerProperty, value); }
		}

		public bool ShowRightMarker {
			get { return (bool)GetValue(ShowRightMarkerProperty); }
			set { SetValue(ShowRightMarkerProperty, value); }
		}

		/// <summary>
		/// Both properties are registered without metadata, so each defaults to false and a change
		/// does not mark layout or rendering as affected.
		/// </summary>
		static ReportBlockInstanceControl() {
			ShowLeftMarkerProperty = DependencyProperty.Register("ShowLeftMarker", typeof(bool), typeof(ReportBlockInstanceControl));
			ShowRightMarkerProperty = DependencyProperty.Register("ShowRightMarker", typeof(bool), typeof(ReportBlockInstanceControl));
		}

		public ReportBlockInstanceControl() {
			this.InitializeComponent();
		}

		/// <summary>
		/// The handler replaces the original sender with this control, as do the two below, and
		/// does nothing when no listener is attached.
		/// </summary>
		private void OnBlockDragDelta(object sender, DragDeltaEventArgs e) {
			if (DragDelta != null) {
				DragDelta(this, e);
			}
		}

		private void OnBlockDragStarted(object sender, DragStartedEventArgs e) {
			if (DragStarted != null) {
				DragStarted(this, e);
			}
		}

		private void OnBlockDragCompleted(object sender, DragCompletedEventArgs e) {
			if (DragCompleted != null) {
				DragCompleted(this, e);
			}
		}

		public event DragStartedEventHandler DragStarted;
		public event DragDeltaEventHandler DragDelta;
		public event DragCompletedEventHandler DragCompleted;
	}
}
