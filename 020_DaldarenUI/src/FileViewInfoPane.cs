/*
 * Builds the pane shown inside a FileView. A header holds the job file name, a clickable full path
 * and, when the job has images, a thumbnail of the first one. Below it, a scrolling flow panel
 * holds four widgets, for plan, elevation, 3D and layout-sheet views. The parent FileView's
 * ViewRouter must already be set, because the name, path and job are read from it during
 * construction. Clicking a widget's image button asks the active job for a default entity of that
 * view type, builds a router for it and passes a ViewUpdate to the main frame.
 */
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Debug;
using Daldaren.Geometry.Definitions;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces.ShowInfo;
using LormeNix.Common.BusinessEntities;
using LormeNix.Utilities;

using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace Daldaren.UI
{
	public class FileViewInfoPane : UserControl
	{
		#region Controls
		/// <summary>
		/// A fixed 320x64 bordered box with the caption docked at the top, the text docked at the
		/// bottom and an image button docked on the right; clicks on the button are re-raised as
		/// ButtonClick.
		/// </summary>
		public class FileViewWidget : UserControl
		{
			private Label label_Caption;
			private Label label_Text;
			private Button button_Image;

			public string Caption
			{
				get { return this.label_Caption.Text; }
				set { this.label_Caption.Text = value; }
			}
			public string Info
			{
				get { return this.label_Text.Text; }
				set { this.label_Text.Text = value; }
			}
			public Image Image
			{
				get { return this.button_Image.Image; }
				set { this.button_Image.Image = value; }
			}

			/// <summary>
			/// Raised when the image button of the widget is clicked
			/// </summary>
			public event EventHandler ButtonClick;

			/// <summary>
			/// Standard constructor
			/// </summary>
			public FileViewWidget(string caption, string text, Image image)
			{
				// The button is sized 8 pixels smaller than this height, which gives 56x56, so it
				// fits inside the bordered 64-pixel box.
				const int widgetHeight = 64;

				//Label1 -- View Caption
				this.label_Caption = new Label();
				this.label_Caption.AutoSize = true;
				this.label_Caption.Text = caption;
				this.label_Caption.Font = new Font(this.Font.FontFamily, 16, FontStyle.Bold);
				this.label_Caption.Dock = DockStyle.Top;
				this.label_Caption.Parent = this;

				//Label2 -- View Text
				this.label_Text = new Label();
				this.label_Text.AutoSize = true;
				this.label_Text.Text = text;
				this.label_Text.Font = new Font(this.Font.FontFamily, 10, FontStyle.Regular);
				this.label_Text.Dock = DockStyle.Bottom;
				this.label_Text.Parent = this;

				// Image button
				this.button_Image = new Button();
				this.button_Image.Size = new Size(widgetHeight - 8, widgetHeight - 8);
				this.button_Image.Image = image;
				this.button_Image.Dock = DockStyle.Right;
				this.button_Image.Click += ButtonImage_Click;
				this.button_Image.Parent = this;

				this.BorderStyle = BorderStyle.FixedSingle;
				this.Size = new Size(320, widgetHeight);
			}

			private void ButtonImage_Click(object sender, EventArgs e)
			{
				if (this.ButtonClick != null)
				{
					// The widget, not the inner button, is passed as sender, so handlers can cast
					// sender to FileViewWidget and read its Tag.
					this.ButtonClick.Invoke(this, e);
				}
			}
		}
		#endregion

		#region ControlFields
		FileView parentView;

		// Graphic elements in the panel
		Panel panelHeader;
		Label labelJobName;
		LinkLabel labelJobFullPath;
		PictureBox thumbImage;
		FlowLayoutPanel layoutPanel;

		#endregion

		#region Constructors

		public FileViewInfoPane(FileView parent)
		{
			// This must be assigned before CreateDefaultLayout runs, since the layout reads
			// parentView.ViewRouter straight away.
			this.parentView = parent;

			this.CreateDefaultLayout();
		}
		#endregion

		#region Layout
		private void CreateDefaultLayout()
		{
			this.SuspendLayout();

			Size thumbDimen = new Size(64, 64);
			int padding = 4;
			int margins = padding * 2;

			// Header Panel
			this.panelHeader = new Panel();
			// Height is the thumbnail height plus padding on both sides: 64 + 2*4 = 72.
			this.panelHeader.Size = new Size(300, thumbDimen.Height + margins);
			this.panelHeader.Padding = new Padding(padding);
			this.panelHeader.BorderStyle = BorderStyle.FixedSingle;
			this.panelHeader.Dock = DockStyle.Top;

			IViewRouter viewRouter = this.parentView.ViewRouter;

			// Labels & Header
			this.labelJobName = new Label();
			this.labelJobName.AutoSize = true;
			this.labelJobName.Font = new Font(this.Font.FontFamily, 12, FontStyle.Bold);
			this.labelJobName.Dock = DockStyle.Top;
			this.labelJobName.Padding = new Padding(padding, margins, padding, padding);
			this.labelJobName.Text = Path.GetFileNameWithoutExtension(viewRouter.Name);
			this.panelHeader.Controls.Add(this.labelJobName);

			this.labelJobFullPath = new LinkLabel();
			this.labelJobFullPath.AutoSize = true;
			this.labelJobFullPath.Font = new Font(this.Font.FontFamily, 10, FontStyle.Regular);
			this.labelJobFullPath.Dock = DockStyle.Bottom;
			this.labelJobFullPath.Padding = new Padding(padding, padding, padding, margins);
			this.labelJobFullPath.Text = viewRouter.FullName;
			this.labelJobFullPath.LinkClicked += LabelJobFullPath_LinkClicked;
			this.panelHeader.Controls.Add(this.labelJobFullPath);

			// Display a picture if there is one
			IModelImage preview = viewRouter.JobPortalEx().Job.LoadImages().FirstOrDefault();
			if (preview != null)
			{
				this.thumbImage = new PictureBox();
				this.thumbImage.Dock = DockStyle.Left;
				this.thumbImage.Size = thumbDimen;
				this.thumbImage.SizeMode = PictureBoxSizeMode.Zoom;
				this.thumbImage.BorderStyle = BorderStyle.FixedSingle;
				this.thumbImage.BackColor = Color.White;
				// preview.Image holds encoded image bytes, which GDI+ decodes through the stream.
				this.thumbImage.Image = Image.FromStream(new MemoryStream(preview.Image));
				this.panelHeader.Controls.Add(this.thumbImage);
			}

			this.layoutPanel = new FlowLayoutPanel();
			this.layoutPanel.FlowDirection = FlowDirection.LeftToRight;
			this.layoutPanel.AutoScroll = true;
			this.layoutPanel.Dock = DockStyle.Fill;
			// Docking is laid out in reverse z-order, so the header, added after this Fill panel,
			// claims the top edge first and the flow panel fills what remains.
			this.Controls.Add(this.layoutPanel);

			this.Controls.Add(this.panelHeader);

			// Add View Widgets
			AddDefaultWidgetControls();

			this.ResumeLayout();
		}

		/// <summary>
		/// Add a default set of view widget to the layout
		/// </summary>
		private void AddDefaultWidgetControls()
		{
			// Widgets flow left to right in the order they are added here: plan, elevation, 3D,
			// sheets.
			FileViewWidget ctrlPlan = this.CreateOpenViewWidget(ViewType.PlanView);
			this.layoutPanel.Controls.Add(ctrlPlan);

			FileViewWidget ctrlSide = this.CreateOpenViewWidget(ViewType.ElevationView);
			this.layoutPanel.Controls.Add(ctrlSide);

			FileViewWidget ctrl3D = this.CreateOpenViewWidget(ViewType.Model3DView);
			this.layoutPanel.Controls.Add(ctrl3D);

			FileViewWidget ctrlSheets = this.CreateOpenViewWidget(ViewType.LayoutSheetView);
			this.layoutPanel.Controls.Add(ctrlSheets);
		}

		private FileViewWidget CreateOpenViewWidget(ViewType viewType)
		{
			Bitmap icon = null;
			// Diagram and any view type not listed leave icon null before scaling.
			switch (viewType)
			{
				case ViewType.PlanView:
					icon = ImageArchiveCustom.GetCommonImage("general.planView(NoShadow).ico") as Bitmap;
					break;

				case ViewType.ElevationView:
					icon = ImageArchiveCustom.GetCommonImage("elevation.elevationView.ico") as Bitmap;
					break;

				case ViewType.Model3DView:
					icon = ImageArchiveCustom.GetCommonImage("3D.solidView.ico") as Bitmap;
					break;

				case ViewType.LayoutSheetView:
					icon = ImageArchiveCustom.GetCommonImage("sheets.sheet.ico") as Bitmap;
					break;

				case ViewType.Diagram:
					break;
			}
			// Each icon is scaled to 32x32 whatever its source size.
			icon = DrawingUtilities.ScaleBitmap(icon, new Size(32,32));

			// The view type is stored in Tag so that the click handler can recover it; the info
			// text is left empty.
			FileViewWidget ctrlSheets = new FileViewWidget(viewType.ExtractDisplayName(), "", icon)
				{
					Tag = viewType
				};
			ctrlSheets.ButtonClick += OpenViewWidget_ButtonClick;

			return ctrlSheets;
		}

		private void InitializeComponent()
		{
		}
		#endregion

		#region HandlersAndHelpers

		private void LabelJobFullPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			FileInfo newLocation = new FileInfo(this.labelJobFullPath.Text);
			// The link only opens Explorer when the file in the label still exists and its full
			// name equals the job's current FullPath. Otherwise, for example when the label shows
			// an older path, the FileSaved message is shown instead.
			if (newLocation.Exists && this.parentView.ViewRouter.JobPortalEx().Job.FullPath == newLocation.FullName)
			{
				// "/select," makes Explorer open the containing folder with the file highlighted,
				// and the quotes keep paths with spaces as one argument.
				ProcessStartInfo info = new ProcessStartInfo
				{
					FileName = "explorer",
					Arguments = "/select, \"" + newLocation.FullName + "\""
				};
				Process.Start(info);
			}
			else
			{
				DisplayPropertiesBaseMessaging.ShowMessage(
					WarningProperties.PriorityLevel.Medium,
					Strings.Text(Strings.ID.STI_7894_FileSaved),
					Strings.Text(Strings.ID.STI_7895_FileSavedTxt),
					CommandStep.MessageSettings.MessageButtons.OK,
					Strings.ID.STI_7894_FileSaved.ToString()
				);
			}
		}

		private void OpenViewWidget_ButtonClick(object sender, EventArgs e)
		{
			// This cast assumes the sender is a widget created by CreateOpenViewWidget, whose Tag
			// always holds a ViewType.
			ViewType newViewType = (ViewType)((FileViewWidget)sender).Tag;

			// Load the first entity of this view type (if any)
			object viewEntity = this.parentView.MainFrm.ActiveViewRouter.JobPortalEx().Job.GetDefaultViewEntity(newViewType);

			// Get a new view router for that first entity
			IViewRouter newRouter = this.parentView.MainFrm.ActiveViewRouter.JobPortalEx().NewViewRouter(viewEntity);
			newRouter.ViewType = newViewType;

			// Plan views are sent as an ActivateView action with the router's attributes left
			// unchanged. Every other type is first marked Visible and then sent as an Open action.
			switch (newViewType)
			{
				case ViewType.PlanView:
					ViewUpdate planUpdate = new ViewUpdate(newRouter, ViewUpdate.ActionType.ActivateView, newViewType, entity: viewEntity);
					this.parentView.MainFrm.ProcessViewChange(planUpdate);
					break;

				default:
					newRouter.RequestedViewAttributes = Shared.ViewOptions.Visible;
					ViewUpdate update = new ViewUpdate(newRouter, ViewUpdate.ActionType.Open, newViewType, entity: viewEntity);
					this.parentView.MainFrm.ProcessViewChange(update);
					break;
			}


		}

		#endregion
	}
}
