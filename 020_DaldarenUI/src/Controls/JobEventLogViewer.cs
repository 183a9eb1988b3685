using System;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities.Log;

namespace Daldaren.UI.Controls
{
	/// <summary>
	/// The event log of the active job (the file commands' Event Log Viewer, shown while the
	/// system trace is on): one line for each logged event, oldest first, with its time, its kind
	/// and, for a command event, its timing kind and the command's name. With no job open the list
	/// is empty.
	/// </summary>
	public class JobEventLogViewer : Form
	{
		private readonly ListView eventList;

		public JobEventLogViewer(MainFrame mainFrame)
		{
			Text = "Event Log";
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			ClientSize = new Size(640, 400);

			eventList = new ListView
			{
				Dock = DockStyle.Fill,
				View = View.Details,
				FullRowSelect = true,
				GridLines = true,
				HeaderStyle = ColumnHeaderStyle.Nonclickable,
			};
			eventList.Columns.Add("Time", 150);
			eventList.Columns.Add("Event", 110);
			eventList.Columns.Add("Kind", 140);
			eventList.Columns.Add("Command", 220);
			Controls.Add(eventList);

			IViewRouter viewRouter = mainFrame?.ActiveViewRouter;
			IJobPortalEx jobPortal = viewRouter?.JobPortalEx();
			if (jobPortal != null)
			{
				Text = "Event Log - " + jobPortal.Name;
				FillEvents(jobPortal.Job?.JobLog);
			}
		}

		/// <summary>
		/// Lists the log's events in the order they were logged.
		/// </summary>
		private void FillEvents(JobEventLog log)
		{
			if (log == null)
			{
				return;
			}

			eventList.BeginUpdate();
			foreach (ILogEvent logEvent in log)
			{
				ListViewItem item = new ListViewItem(logEvent.LogDate.ToString("G"));
				item.SubItems.Add(logEvent.EventType.ToString());
				ILogEventCommand commandEvent = logEvent as ILogEventCommand;
				item.SubItems.Add(commandEvent != null ? commandEvent.CommandType.ToString() : string.Empty);
				item.SubItems.Add(commandEvent != null ? commandEvent.CommandName ?? string.Empty : string.Empty);
				eventList.Items.Add(item);
			}
			eventList.EndUpdate();
		}
	}
}
