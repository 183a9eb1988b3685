using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using System;
using Daldaren.Interfaces;
using System.Windows.Forms;

namespace Daldaren.UI
{
	/// <summary>
	/// 	File View
	/// The FileView class provides an Info Pane to view a Daldaren 5 (.cd) file
	/// </summary>
	public class FileView : BaseView
	{
		private const int TabOrder = 0;

		private FileViewInfoPane infoPane;

		#region Constructors
		/// <summary>
		/// Creates an FileView and sets the requested IViewRouter to create the required view results
		/// </summary>
		/// <param name="parent">      Parent container that contains all views (MDI window)</param>
		/// <param name="viewRouter">The router into the design model for this view type</param>
		public FileView(MainFrame parent, IViewRouter viewRouter)
			: base(parent, ViewType.File, -1, true)
		{
			// Checked before anything is stored or subscribed, so a bad router leaves no
			// half-built view registered with the parent.
			if (viewRouter == null)
			{
				throw new ArgumentNullException("viewRouter");
			}
			// A router can serve only one view; the message names the view already holding it to
			// help trace the double subscription.
			if (viewRouter.IsSubscribed)
			{
				throw new ArgumentException("When Constructing '" + this.GetType().Name + "': viewRouter was already subscribed to a view. The otherview is '" + viewRouter.View?.GetType().Name + "'.");
			}

			// SET THE IVIEWROUTER TO SEND THE REQUEST THROUGH TO THE MODEL FOR THE VIEWS CREATION 
			this.viewRouter = viewRouter;

			InitializeControls();
			SubscribeToViewRouter(viewRouter);
			// The parent is cleared first so the assignment below always counts as a change, even
			// if the form was already attached.
			this.MdiParent = null;
			this.MdiParent = parent;
			// Announced to the parent only after the controls exist and the router is subscribed.
			parent.ChildViewCreated(this);

			//set the new WindowState to the existing state of the first available winodw at the time, otherwise maximize
			FormWindowState newWindowState = FormWindowState.Maximized;
			if (parent.MdiChildren.Length > 0)
			{
				// Only another drawing view sets the state, so the file view opens maximized,
				// minimized or normal to match it; with none it stays maximized.
				for (int i = 0; i < parent.MdiChildren.Length; i++)
				{
					// Matches the drawing view only
					if (parent.MdiChildren[i] is DrawingView && parent.MdiChildren[i] != this)
					{
						newWindowState = parent.MdiChildren[i].WindowState;
						break;
					}
				}
			}
			this.WindowState = newWindowState;

			this.FormBorderStyle = FormBorderStyle.Sizable;
		}
		#endregion

		private void InitializeControls()
		{
			this.SuspendLayout();

			this.infoPane = new FileViewInfoPane(this);
			infoPane.Dock = DockStyle.Fill;
			infoPane.Parent = this;

			this.ResumeLayout();
		}

		/// <summary>
		/// Left empty so the titlebar text is never rewritten for this view.
		/// </summary>
		protected override void DisplayTitlebar()
		{
		}

		protected override string WindowIconName
		{
			get
			{
				return "app.ico";
			}
		}

		internal override void ActivateView()
		{
			base.ActivateView();

			// activate double buffer update which will call the UpdateView
			this.MainFrm.RequestAppIdleBufferUpdate(this);
			// Queues the buffered update for idle time, then refreshes the windows tied to this
			// view's router.
			this.MainFrm.UpdateWindows(this.ViewRouter);
		}

		#region IdleProcessing
		public override void OnAppIdleBufferUpdate()
		{
			base.OnAppIdleBufferUpdate();
		}
		public override void OnAppIdleUIUpdate()
		{
			base.OnAppIdleUIUpdate();
		}
		#endregion

		#region EventHandling
		/// <summary>
		/// Overrides the base method to update the size/location of the window
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Overrides base class method to update the cursor and data when a mouse event occurs in the model
		/// This is the dispatcher for all mouse button changes in the window
		/// </summary>
		public override bool MouseButton(UserInput info)
		{
			return base.MouseButton(info);
		}
		#endregion
	}
}
