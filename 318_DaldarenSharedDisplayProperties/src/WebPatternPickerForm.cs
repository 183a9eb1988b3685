/*
 * A drop-down control for picking a web pattern by name. The constructor fills a details list with
 * one row per pattern name and pairs each row with its image. Where an image is missing, it draws
 * a placeholder with a red cross and the words "No Image". It also selects the row that matches
 * the current pattern. Clicking a row stores that row's name in WebPattern, sets DialogResult to
 * OK and closes the drop-down through the editor service. Cancel only closes it, so DialogResult
 * stays Cancel and WebPattern keeps its starting value. Callers read both properties after the
 * drop-down closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Daldaren.Shared.Drawing;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	public partial class WebPatternPickerForm : UserControl
	{
		public string WebPattern
		{
			get { return webPattern; }
			set { webPattern = value; }
		}

		public WebPatternPickerForm(string webPattern, List<Image> imageList, List<string> patternList, IWindowsFormsEditorService edService)
		{
			InitializeComponent();
			this.service = edService;
			this.buttonCancel.Text = Strings.Text(LocalizedStrings.Strings.ID.GENERAL_CANCEL_BUTTON_TEXT);

			if (patternList != null)
			{
				webPatternListView.Columns[0].Text = Strings.Text(LocalizedStrings.Strings.ID.TRUSS_WEB_PICKER_PATTERN);
				webPatternListView.Columns[1].Text = Strings.Text(LocalizedStrings.Strings.ID.TRUSS_WEB_PICKER_NAME);
				webPatternListView.Visible = true;

				for (int i = 0; i < patternList.Count; i++)
				{
					if (imageList != null && imageList[i] != null)
						webPatternImageList.Images.Add(imageList[i]);
					else
					{
						// The placeholder matches the image list's ImageSize, so it lines up with
						// the real pattern images.
						Bitmap noImage = new Bitmap(webPatternImageList.ImageSize.Width, webPatternImageList.ImageSize.Height);
						using (Graphics g = Graphics.FromImage(noImage))
						{
							Pen border = new Pen(Color.Red, 2);
							Pen cross = new Pen(Color.Red, 1);
							g.Clear(SystemColors.Window);
							g.DrawRectangle(border, 0, 0, webPatternImageList.ImageSize.Width, webPatternImageList.ImageSize.Height);
							g.DrawLine(cross, 0, 0, webPatternImageList.ImageSize.Width, webPatternImageList.ImageSize.Height);
							g.DrawLine(cross, 0, webPatternImageList.ImageSize.Height, webPatternImageList.ImageSize.Width, 0);
							StringFormat format = new StringFormat();
							format.Alignment = StringAlignment.Center;
							format.LineAlignment = StringAlignment.Center;
							RectangleF rectangle = new RectangleF(0, 0, webPatternImageList.ImageSize.Width, webPatternImageList.ImageSize.Height);
							Font font = new Font(SystemFonts.DialogFont, FontStyle.Bold);
							g.DrawString("No Image", font, new System.Drawing.SolidBrush(Color.Black), rectangle, format);
							webPatternImageList.Images.Add(noImage);
						}
					}

					// Each loop pass adds exactly one image, so image index i belongs to row i.
					webPatternListView.Items.Add("", (int)i);
					webPatternListView.Items[i].SubItems.Add(patternList[i]);
					webPatternListView.Items[i].Tag = patternList[i];

					// The match is an exact, case-sensitive string comparison; if no name matches,
					// no row starts selected.
					if (webPattern == patternList[i])
					{
						webPatternListView.Items[i].Selected = true;
					}
				}

			}

			this.WebPattern = webPattern;
			// Starting at Cancel means any close other than a row click reports Cancel.
			this.dialogResult = DialogResult.Cancel;
		}


		public DialogResult DialogResult
		{
			get { return dialogResult; }
			set { dialogResult = value; }
		}

		private void webPatternListView_Click(object sender, EventArgs e)
		{
			int index = webPatternListView.SelectedIndices[0];
			// Tag holds the pattern name the constructor stored for this row.
			this.webPattern = webPatternListView.Items[index].Tag.ToString();
			this.dialogResult = DialogResult.OK;
			service.CloseDropDown();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			service.CloseDropDown();
		}


		private IWindowsFormsEditorService service;

		private System.Windows.Forms.DialogResult dialogResult;
		string webPattern = "";
	}
}
