using System;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Interfaces;


namespace Daldaren.UI
{
	/// <summary>
	/// This the the main landing view of the application
	/// </summary>
	public class HomeView : BaseView
	{
		private const int TabOrder = 0;

		private HomeViewInfoPane infoPane;

		public HomeView(MainFrame parent)
			: base(parent, ViewType.HomeView, -1, true)
		{
			// The title is set here and replaced by DisplayTitlebar when the base class calls it.
			this.Text = Strings.Text(Strings.ID.ST_HomeScreen); ;

			InitializeControls();
			// Registered with the parent only after the info pane exists.
			parent.ChildViewCreated(this);

			//set the new windowstate to the existing state or maximize
			System.Windows.Forms.FormWindowState newWindowState = System.Windows.Forms.FormWindowState.Maximized;
			if (parent.MdiChildren.Length > 0)
			{
				// Matches the window state of the first other drawing view; with none the home
				// view opens maximized.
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

			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
		}

		private void InitializeControls()
		{
			this.SuspendLayout();
			CreateControls();
			this.ResumeLayout();
		}

		private void CreateControls()
		{
			this.infoPane = new HomeViewInfoPane(this);
			infoPane.Dock = System.Windows.Forms.DockStyle.Fill;
			infoPane.Parent = this;
			this.Refresh();
		}

		protected override void DisplayTitlebar()
		{
			this.Text = Strings.Text(Strings.ID.STI_Home);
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
			// OF5. Suspend and Resume to reduce screen flicker when updating the 
			// UI elements of the form.
			this.SuspendLayout();
			this.infoPane.UpdateView();
			this.ResumeLayout();

			// Unlike the file view, this does not also refresh the windows for a router.
			this.MainFrm.RequestAppIdleBufferUpdate(this);

		}

		#region CommandKeyPasser
		/// <summary>
		/// Override this method to handle all command key processing
		/// e.g. disable command keys for tools such as tapedraw while in the Capture state
		/// <returns>true to indicate your tool is using this command key event and don't want the default handler to process the key event</returns>
		/// </summary>
		public override bool HandleAllCommandKeyProcessing
		{
			get
			{
				// Always true, so this view takes every command key and the default handler never
				// processes them.
				return true;
			}
		}
		#endregion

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

		public override bool IsJobFileView
		{
			get
			{
				// Marks the home view as not belonging to a job file.
				return false;
			}
		}
		
	}
}
