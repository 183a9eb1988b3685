/*
 * Shows hanger design records in an owner-drawn details list, one row per hanger and fixing pair.
 * PopulateView filters the records by usage group and stock and turns each into clones that hold
 * exactly one fixing. It then adds the rows in order: passed designs first, then failed ones in
 * groups chosen by the editor options. Each row's Tag holds its clone, which SelectRecord matches
 * against and OnDrawSubItem reads to draw status icons and trimmed text. The icon bitmaps are made
 * from resources in the constructor and disposed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LormeNix.ConnectionDesign.Objects;

namespace LormeNix.ConnectionDesign.Engine
{
    using View = System.Windows.Forms.View;
	internal class HangerListView : ListView
	{
		/// <summary>
		/// Status icons for column 0. The stock icon is drawn first, then the design-status icon to
		/// its right, then the hanger name.
		/// </summary>
		private Bitmap bitmapOK;
		private Bitmap bitmapFail;
		private Bitmap bitmapGeometry;
		private Bitmap bitmapLoading;
		private Bitmap bitmapStock;
		private Bitmap bitmapUnStocked;
		private const string _ellipsis = "...";
		private IContainer components;
		/// <summary>
		/// When false, OnDrawSubItem draws no stock icon, so the status icon starts at the cell's
		/// left edge and the name gets more room. The backing field defaults to true.
		/// </summary>
		public bool ShowStockStatus
		{
			get
			{
				return this.showStockStatus;
			}
			set
			{
				this.showStockStatus = value;
			}
		}
		private bool showStockStatus = true;
		/// <summary>
		/// OwnerDraw hands all painting to the three draw overrides below. The column widths set
		/// here are the widths that OnDrawSubItem trims text against.
		/// </summary>
		public HangerListView()
		{
			this.InitializeComponent();
			this.bitmapOK = Properties.Resources.hng_ok.ToBitmap();
			this.bitmapFail = Properties.Resources.hng_fail.ToBitmap();
			this.bitmapGeometry = Properties.Resources.hng_geom.ToBitmap();
			this.bitmapLoading = Properties.Resources.hng_load.ToBitmap();
			this.bitmapStock = Properties.Resources.StockOk.ToBitmap();
			this.bitmapUnStocked = Properties.Resources.StockNot.ToBitmap();
			this.View = View.Details;
			this.Columns.Add(Properties.Resources.hanger, 130);
			this.Columns.Add(Properties.Resources.fixing, 120);
			this.Columns.Add(Properties.Resources.application, 100);

			this.OwnerDraw = true;
			this.DoubleBuffered = true;
		}
		/// <summary>
		/// Rebuilds the items from scratch on each call. Passing the ALL resource string as
		/// hangerGroup matches every usage group. Records that are not stocked are skipped unless
		/// ShowUnstockedHangers is set.
		/// </summary>
		public void PopulateView(List<HangerDesignRecord> designRecords, HangerEditorOptions options, string hangerGroup)
		{
			List<HangerDesignRecord> list = new List<HangerDesignRecord>();

			foreach (HangerDesignRecord hangerDesignRecord in designRecords)
			{
				// only hangers of the requested group
				if (hangerGroup.Equals(Properties.Resources.ALL) ||
					hangerGroup.Equals(hangerDesignRecord.UsageGroup))
				{
					// if we're not filtering stock or this hanger is stock...
					if (options.ShowUnstockedHangers || hangerDesignRecord.Stocked)
					{
						// are we showing both onf fix or hanger only type
						if (options.ShowMultipleFixings)
						{
							// otherwise add each fixing

							foreach (FixingDesignRecord FDR in hangerDesignRecord.FixingList)
							{
								// add the hanger, with its' single fixing and mark this as the 'selected' entry
								HangerDesignRecord hangerdesignrecord2 = hangerDesignRecord.Clone() as HangerDesignRecord;
								// The clone's fixings are cleared and refilled with a single one,
								// so a hanger with three fixings gives three rows. Each row names
								// its own fixing through SelectedFixingTitle.
								hangerdesignrecord2.FixingList.Clear();
								hangerdesignrecord2.FixingList.Add(FDR.Clone() as FixingDesignRecord);
								hangerdesignrecord2.SelectedFixingTitle = FDR.FixingTitle;
								list.Add(hangerdesignrecord2);
							}
						}
						else
						{
							// In single-fixing mode a hanger gets one row. The row uses its first
							// fixing that passed design, and the break stops any further fixing
							// from adding a second row.
							HangerDesignRecord hangerdesignrecord3 = hangerDesignRecord.Clone() as HangerDesignRecord;
							hangerdesignrecord3.FixingList.Clear();
							foreach (FixingDesignRecord FDR2 in hangerDesignRecord.FixingList)
							{
								// first pass fixing use it
								if (FDR2.PassedDesign)
								{
									hangerdesignrecord3.FixingList.Add(FDR2.Clone() as FixingDesignRecord);
									hangerdesignrecord3.SelectedFixingTitle = FDR2.FixingTitle;
									list.Add(hangerdesignrecord3);
									break;
								}
							}
							// If no fixing passed, the first fixing is used, and
							// SelectedFixingTitle keeps whatever value was cloned from the source
							// record. A hanger with no fixings gives no row, so every clone in the
							// list has exactly one fixing.
							if ((hangerdesignrecord3.FixingList.Count == 0) && (hangerDesignRecord.FixingList.Count > 0))
							{
								// otherwise just add the hanger any old fixing!!
								hangerdesignrecord3.FixingList.Add(hangerDesignRecord.FixingList[0].Clone() as FixingDesignRecord);
								list.Add(hangerdesignrecord3);
							}
						}
					}
				}
			}
			// Items are cleared only after the new list is built.
			this.Items.Clear();

			// first do passes only
			foreach (HangerDesignRecord hangerDesignRecord2 in list)
			{
				// Index 0 is the clone's only fixing, as built above.
				FixingDesignRecord fixingdesignrecord = hangerDesignRecord2.FixingList[0];
				// only add passes at first
				if (fixingdesignrecord.PassedDesign)
				{
					ListViewItem listViewItem = new ListViewItem(hangerDesignRecord2.HangerName);
					listViewItem.SubItems.Add(fixingdesignrecord.FixingTitle);
					listViewItem.SubItems.Add(fixingdesignrecord.FixingDescription);
					listViewItem.Tag = hangerDesignRecord2;
					base.Items.Add(listViewItem);
				}
			}
			// Failed rows are added only when ShowFailedHangers is set. Otherwise the view holds
			// passed designs alone.
			if (options.ShowFailedHangers)
			{
				// The order is geometry-only failures, then loading-only failures, then failures
				// of both kinds. A failed record whose log shows neither geometry nor loading
				// failure matches none of the three tests and is not added.
				if (options.OrderByDesignStatus)
				{
					// geometry warnings and loading warnings
					foreach (HangerDesignRecord hangerDesignRecord3 in list)
					{
						FixingDesignRecord fixingdesignrecord2 = hangerDesignRecord3.FixingList[0];
						if (!fixingdesignrecord2.PassedDesign && DesignFailureLogUtilities.FailGeometry(fixingdesignrecord2.FailureLog) &&
							!DesignFailureLogUtilities.FailLoading(fixingdesignrecord2.FailureLog))
						{
							ListViewItem listViewItem2 = new ListViewItem(hangerDesignRecord3.HangerName);
							listViewItem2.SubItems.Add(fixingdesignrecord2.FixingTitle);
							listViewItem2.SubItems.Add(fixingdesignrecord2.FixingDescription);
							listViewItem2.Tag = hangerDesignRecord3;
							base.Items.Add(listViewItem2);
						}
					}

					// loading warnings only
					foreach (HangerDesignRecord hangerDesignRecord4 in list)
					{
						FixingDesignRecord fixingdesignrecord3 = hangerDesignRecord4.FixingList[0];
						if (!fixingdesignrecord3.PassedDesign && !DesignFailureLogUtilities.FailGeometry(fixingdesignrecord3.FailureLog) &&
							DesignFailureLogUtilities.FailLoading(fixingdesignrecord3.FailureLog))
						{
							ListViewItem listViewItem3 = new ListViewItem(hangerDesignRecord4.HangerName);
							listViewItem3.SubItems.Add(fixingdesignrecord3.FixingTitle);
							listViewItem3.SubItems.Add(fixingdesignrecord3.FixingDescription);
							listViewItem3.Tag = hangerDesignRecord4;
							base.Items.Add(listViewItem3);
						}
					}

					// both geometry and loading issues
					foreach (HangerDesignRecord hangerDesignRecord5 in list)
					{
						FixingDesignRecord fixingdesignrecord4 = hangerDesignRecord5.FixingList[0];
						if (!fixingdesignrecord4.PassedDesign && DesignFailureLogUtilities.FailGeometry(fixingdesignrecord4.FailureLog) &&
							DesignFailureLogUtilities.FailLoading(fixingdesignrecord4.FailureLog))
						{
							ListViewItem listViewItem4 = new ListViewItem(hangerDesignRecord5.HangerName);
							listViewItem4.SubItems.Add(fixingdesignrecord4.FixingTitle);
							listViewItem4.SubItems.Add(fixingdesignrecord4.FixingDescription);
							listViewItem4.Tag = hangerDesignRecord5;
							base.Items.Add(listViewItem4);
						}
					}
				}
				else
				{
					// add incorrect trusses first
					foreach (HangerDesignRecord hangerDesignRecord6 in list)
					{
						// Failed records for which InCorrectNumberOfTrusses returns false come
						// first, and the next loop adds those for which it returns true. Between
						// the two loops every failed record is added exactly once.
						FixingDesignRecord fixingdesignrecord5 = hangerDesignRecord6.FixingList[0];
						if (!fixingdesignrecord5.PassedDesign && !DesignFailureLogUtilities.InCorrectNumberOfTrusses(fixingdesignrecord5.FailureLog))
						{
							ListViewItem listViewItem5 = new ListViewItem(hangerDesignRecord6.HangerName);
							listViewItem5.SubItems.Add(fixingdesignrecord5.FixingTitle);
							listViewItem5.SubItems.Add(fixingdesignrecord5.FixingDescription);
							listViewItem5.Tag = hangerDesignRecord6;
							base.Items.Add(listViewItem5);
						}
					}
					// add correct trusses
					foreach (HangerDesignRecord hangerDesignRecord7 in list)
					{
						FixingDesignRecord fixingdesignrecord6 = hangerDesignRecord7.FixingList[0];
						if (!fixingdesignrecord6.PassedDesign && DesignFailureLogUtilities.InCorrectNumberOfTrusses(fixingdesignrecord6.FailureLog))
						{
							ListViewItem listViewItem6 = new ListViewItem(hangerDesignRecord7.HangerName);
							listViewItem6.SubItems.Add(fixingdesignrecord6.FixingTitle);
							listViewItem6.SubItems.Add(fixingdesignrecord6.FixingDescription);
							listViewItem6.Tag = hangerDesignRecord7;
							base.Items.Add(listViewItem6);
						}
					}
				}
			}
		}
		/// <summary>
		/// Selects the first row whose hanger name and SelectedFixingTitle both match, then scrolls
		/// it into view and returns true. Other rows keep their selection state. If nothing
		/// matches, it returns false and changes nothing.
		/// </summary>
		public bool SelectRecord(string hangerName, string fixingName)
		{
			bool result;
			// loop list items
			foreach (ListViewItem listViewItem in base.Items)
			{
				HangerDesignRecord hangerDesignRecord = listViewItem.Tag as HangerDesignRecord;
				// is this hanger design records was found
				if (hangerDesignRecord != null && hangerDesignRecord.HangerName == hangerName && hangerDesignRecord.FixingList.Count >= 0 &&
					hangerDesignRecord.SelectedFixingTitle == fixingName)
				{
					listViewItem.Selected = true; //highlight
					listViewItem.EnsureVisible();
					result = true;
					return result;
				}
			}
			result = false;
			return result;
		}
		public void UnSelectAll()
		{
			bool firstpass = true;
			// Because passed rows are added first, the first item is a passed design whenever any
			// design passed. An empty list does nothing.
			foreach (ListViewItem forListItem in Items)
			{
				// scroll to the first passed design
				if (firstpass)
				{
					forListItem.EnsureVisible();
					firstpass = false;
				}
				forListItem.Selected = false;
			}
		}
		/// <summary>
		/// Needed because OwnerDraw is on. The header background is drawn by the system, and the
		/// text is drawn in black with the control's font.
		/// </summary>
		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
		{
			using (StringFormat stringFormat = new StringFormat())
			{
				//Text alignment should be applied here. Otherwise it will change to default(Left). 
				switch (e.Header.TextAlign)
				{
					case HorizontalAlignment.Center:
						stringFormat.Alignment = StringAlignment.Center;
						break;
					case HorizontalAlignment.Right:
						stringFormat.Alignment = StringAlignment.Far;
						break;
					default:
						stringFormat.Alignment = StringAlignment.Near;
						break;
				}

				e.DrawBackground();
				e.Graphics.DrawString(e.Header.Text, this.Font, Brushes.Black, e.Bounds, stringFormat);
			}
		}
		protected override void OnDrawItem(DrawListViewItemEventArgs e)
		{
			// Don't draw the items, let the column draws handle all the work.
		}
		/// <summary>
		/// Selected rows get white text so it stands out on the highlight fill. Rows with no
		/// HangerDesignRecord tag, or with other than one fixing, get only their background.
		/// </summary>
		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			Brush brush = Brushes.Black;
			if (e.Item.Selected)
			{
				brush = Brushes.White;
			}

			HangerDesignRecord hangerDesignRecord = e.Item.Tag as HangerDesignRecord;
			if (hangerDesignRecord == null)
			{
				e.DrawBackground();
				return;
			}
			// only records with a single fixing are drawn
			if (hangerDesignRecord.FixingList.Count != 1)
			{
				e.DrawBackground();
				return;
			}

			FixingDesignRecord fixingdesignrecord = ConnectionDesignHelper.GetSelectedFixingDesignRecord(hangerDesignRecord, true);

			if (e.ColumnIndex == 0)
			{
				// room to draw something
				int i = e.Bounds.X;
				int j = e.Bounds.Y;

				e.DrawBackground();
				// draw stock status
				Bitmap bitmap = null;
				if (this.showStockStatus)
				{
					if (hangerDesignRecord.Stocked)
					{
						bitmap = bitmapStock;
					}
					else
					{
						bitmap = bitmapUnStocked;
					}
					e.Graphics.DrawImage(bitmap, i, j);
					i += bitmap.Width;
				}
				if (e.Item.Selected)
				{
					// The highlight fill starts after the stock icon, so that icon keeps the
					// normal background.
					e.Graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(i, j, e.Bounds.Width - i, e.Bounds.Height));
				}

				int width;
				// The icon is OK for a pass and the fail icon when both geometry and loading
				// failed. It is the geometry icon for a geometry-only failure, and the loading
				// icon in every other failed case.
				if (fixingdesignrecord.PassedDesign)
				{
					width = bitmapOK.Width;
					e.Graphics.DrawImage(bitmapOK, i, j);
				}
				else
				{
					if (DesignFailureLogUtilities.FailGeometry(fixingdesignrecord.FailureLog) && DesignFailureLogUtilities.FailLoading(fixingdesignrecord.FailureLog))
					{
						width = bitmapFail.Width;
						e.Graphics.DrawImage(bitmapFail, i, j);
					}
					else if (DesignFailureLogUtilities.FailGeometry(fixingdesignrecord.FailureLog))
					{
						width = bitmapGeometry.Width;
						e.Graphics.DrawImage(bitmapGeometry, i, j);
					}
					else
					{
						//failLoading is true
						width = bitmapLoading.Width;
						e.Graphics.DrawImage(bitmapLoading, i, j);
					}
				}

				i += width;
				string hangerName = hangerDesignRecord.HangerName;
				// The text limit is the column width minus both icon widths minus half the
				// ellipsis width. For example, a 130 px column with two 16 px icons and a 10 px
				// ellipsis gives 93. A name measuring 120 then loses one character at a time until
				// it fits in 93, and "..." is added. If the limit is 0 or less, no name is drawn.
				float wEllipsis = e.Graphics.MeasureString(_ellipsis, this.Font).Width / 2;
				float imageWidth = (bitmap != null ? bitmap.Width : 0);
				float maxWidth = Columns[0].Width - imageWidth - width - wEllipsis;
				if (maxWidth > 0)
				{
					if (e.Graphics.MeasureString(hangerName, this.Font).Width > maxWidth)
					{
						while (e.Graphics.MeasureString(hangerName, this.Font).Width > maxWidth)
						{
							hangerName = hangerName.Remove(hangerName.Length - 1);
						}
						hangerName += _ellipsis;
					}
					e.Graphics.DrawString(hangerName, this.Font, brush, i, j);
					return;
				}
			}
			else if (e.ColumnIndex == 1)
			{
				if (e.Item.Selected)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
				}
				else
				{
					e.DrawBackground();
				}

				// Same trimming as column 0 but without icons, so the limit is the column width
				// minus half the ellipsis width.
				string fixingName = fixingdesignrecord.FixingTitle;
				float wEllipsis = e.Graphics.MeasureString(_ellipsis, this.Font).Width / 2;
				float maxWidth = Columns[1].Width - wEllipsis;
				if (maxWidth > 0)
				{
					if (e.Graphics.MeasureString(fixingName, this.Font).Width > maxWidth)
					{
						while (e.Graphics.MeasureString(fixingName, this.Font).Width > maxWidth)
						{
							fixingName = fixingName.Remove(fixingName.Length - 1);
						}
						fixingName += _ellipsis;
					}
					e.Graphics.DrawString(fixingName, this.Font, brush, e.Bounds.X, e.Bounds.Y);
					return;
				}
			}
			else if (e.ColumnIndex == 2)
			{
				if (e.Item.Selected)
				{
					e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
				}
				else
				{
					e.DrawBackground();
				}
				// The description is drawn in full without trimming.
				e.Graphics.DrawString(fixingdesignrecord.FixingDescription, this.Font, brush, (float)e.Bounds.X, (float)e.Bounds.Y);
			}
		}
		/// <summary>
		/// ToBitmap makes new Bitmap objects, so this control owns them and disposes them only when
		/// disposing is true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			if (disposing)
			{
				if (this.bitmapOK != null) this.bitmapOK.Dispose();
				if (this.bitmapFail != null) this.bitmapFail.Dispose();
				if (this.bitmapGeometry != null) this.bitmapGeometry.Dispose();
				if (this.bitmapLoading != null) this.bitmapLoading.Dispose();
				if (this.bitmapStock != null) this.bitmapStock.Dispose();
				if (this.bitmapUnStocked != null) this.bitmapUnStocked.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Only creates the container that Dispose releases.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
		}
	}
}
