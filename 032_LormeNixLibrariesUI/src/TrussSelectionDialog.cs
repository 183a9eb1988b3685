/*
 * Wraps a truss library control in a modal dialog whose Select and Skip buttons close it with OK
 * or Cancel, and on every close copies the control's selected trusses into matches that callers
 * read through the internal properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.ManagerBC;
using System.Windows.Forms;
using System.Windows;

namespace LormeNix.Libraries.UI
{
	public partial class TrussSelectionDialog : Form
	{
		#region Private Properties
		private LibraryTrussMatch selectedTrussMatch;
		private List<LibraryTrussMatch> allSelectedTrussMatches;
		#endregion

		#region Constructors
		public TrussSelectionDialog(IEnumerable<Guid> trussGuids, bool showControls, bool showOnlyLibraryControls, bool showObsoleteTrusses, bool multiSelect) : base()
		{
			// Created before InitializeComponent, which sets this control's layout and adds it to
			// the table, so it must already exist.
			trussLibraryControl = new TrussLibraryControl(trussGuids, showControls, showOnlyLibraryControls, showObsoleteTrusses, multiSelect);
			this.InitializeComponent();

			if (!DesignMode)
			{
				this.FormClosing += this.LibrariesForm_FormClosing;
			}
		}
		#endregion
		#region Private Methods
		private void LibrariesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			trussLibraryControl.TrussLibraryControl_Closing(sender, e);

			// Runs whatever the dialog result, Skip included; with no selection both fields keep
			// their earlier values, null on a first close.
			if (trussLibraryControl.SelectedTrusses != null && trussLibraryControl.SelectedTrusses.Any()) {
				this.allSelectedTrussMatches = new List<LibraryTrussMatch>();
				foreach (var trussMetaData in trussLibraryControl.SelectedTrusses) {
					this.allSelectedTrussMatches.Add(new LibraryTrussMatch(trussMetaData.TrussID, trussMetaData.Label));
				}
				// The first selected truss becomes the single match for callers that take one.
				this.SelectedTrussMatch = this.allSelectedTrussMatches.First();
			}
		}
		#endregion
		#region Public Properties
		internal LibraryTrussMatch SelectedTrussMatch { get { return this.selectedTrussMatch; } set { this.selectedTrussMatch = value; } }
		internal List<LibraryTrussMatch> AllSelectedTrussMatches { get { return this.allSelectedTrussMatches; } set { this.allSelectedTrussMatches = value; } }
		#endregion
	}
}
