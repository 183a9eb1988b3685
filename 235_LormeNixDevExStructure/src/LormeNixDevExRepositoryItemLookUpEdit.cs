using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using DevExpress.XtraEditors;
using LormeNix.DevEx.Structure.Enums;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Relays lookup editor events as wrapper types.
	/// </summary>
	public class LormeNixDevExRepositoryItemLookUpEdit : LormeNixDevExRepositoryItem
	{
		internal DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit WrappedLookUpEdit
		{
			get { return (DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit)WrappedRepositoryItem; }
		}

		#region Constructor and Init

		/// <summary>
		/// Events are hooked only here; the internal constructor leaves them unhooked, so none of
		/// the handlers below fire for wrapped existing items.
		/// </summary>
		public LormeNixDevExRepositoryItemLookUpEdit()
		{
			WrappedLookUpEdit.ProcessNewValue += InternalNewValue;
			WrappedLookUpEdit.Closed += InternalClosed;
			WrappedLookUpEdit.Enter += InternalEnter;
			WrappedLookUpEdit.EditValueChanged += this.InternalEditValueChanged;
		}

		/// <summary>
		/// The edit value changed.
		/// </summary>
		public event EventHandler EditValueChanged;

		/// <summary>
		/// The internal edit value changed.
		/// </summary>
		/// <param name="sender">
		/// The sender.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		private void InternalEditValueChanged(object sender, System.EventArgs e)
		{
			if (this.EditValueChanged != null)
			{
				// Sender is rewrapped as the lookup editor that raised the change.
				this.EditValueChanged(new LormeNixDevExLookUpEdit((LookUpEdit)sender), e);
			}
		}

		private class InternalRepositoryItemLookUpEdit : DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; }
			public InternalRepositoryItemLookUpEdit(LormeNixDevExRepositoryItemLookUpEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemLookUpEdit(this);
		}

		internal LormeNixDevExRepositoryItemLookUpEdit(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit toWrap) : base(toWrap)
		{
		}


		#endregion

		#region Events

		/// <summary>
		/// Gets or sets the custom closed.
		/// </summary>
		/// <value>The custom closed.</value>
		public LormeNixDevExClosedEventHandler CustomClosed { get; set; }

		/// <summary>
		/// Internals the closed.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void InternalClosed(Object sender, ClosedEventArgs e)
		{
			if (this.CustomClosed != null)
			{
				// Both the editor and its arguments are rewrapped before the handler sees them.
				this.CustomClosed(new LormeNixDevExLookUpEdit((LookUpEdit)sender), new LormeNixDevExClosedEventArgs(e));
			}
		}

		/// <summary>
		///  Gets or sets the custom process new value.
		/// </summary>
		/// <value>The custom process new value.</value>
		public LormeNixDevExProcessNewValueEventHandler CustomProcessNewValue { get; set; }

		/// <summary>
		/// Internals the new value.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void InternalNewValue(Object sender, ProcessNewValueEventArgs e)
		{
			if (this.CustomProcessNewValue != null)
			{
				// The arguments are wrapped around the library's, so changes a handler makes
				// through them can reach the original event.
				this.CustomProcessNewValue(this, new LormeNixDevExProcessNewValueEventArgs(e));
			}
		}

		/// <summary>
		/// Plain property; the sender passed is this wrapper, not the editor.
		/// </summary>
		public LormeNixDevExEnterEventHandler CustomEnter { get; set; }

		private void InternalEnter(Object sender, System.EventArgs e)
		{
			if (this.CustomEnter != null)
			{
				this.CustomEnter(this, e);
			}
		}

		#endregion

		#region LormeNix Properties and Methods

		public bool ResetTextEditStyleToStandardInFilterControl
		{
			get
			{
				return WrappedLookUpEdit.ResetTextEditStyleToStandardInFilterControl;
			}

			set
			{
				WrappedLookUpEdit.ResetTextEditStyleToStandardInFilterControl = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="LormeNix.DevEx.Structure.LormeNixDevExRepositoryItemLookUpEdit"/> show header.
		/// </summary>
		/// <value><c>true</c> if show header; otherwise, <c>false</c>.</value>
		public bool ShowHeader
		{
			get
			{
				return WrappedLookUpEdit.ShowHeader;
			}

			set
			{
				WrappedLookUpEdit.ShowHeader = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="LormeNix.DevEx.Structure.LormeNixDevExRepositoryItemLookUpEdit"/> show footer.
		/// </summary>
		/// <value><c>true</c> if show footer; otherwise, <c>false</c>.</value>
		public bool ShowFooter
		{
			get
			{
				return WrappedLookUpEdit.ShowFooter;
			}

			set
			{
				WrappedLookUpEdit.ShowFooter = value;
			}
		}

		/// <summary>
		/// Gets the columns.
		/// </summary>
		/// <value>The columns.</value>
		public LormeNixDevExLookUpColumnInfoCollection Columns
		{
			get
			{
				return new LormeNixDevExLookUpColumnInfoCollection(WrappedLookUpEdit.Columns);
			}
		}

		/// <summary>
		/// Gets or sets the value member.
		/// </summary>
		/// <value>The value member.</value>
		public string ValueMember
		{
			get
			{
				return WrappedLookUpEdit.ValueMember;
			}

			set
			{
				WrappedLookUpEdit.ValueMember = value;
			}
		}

		/// <summary>
		/// Gets or sets the display member.
		/// </summary>
		/// <value>The display member.</value>
		public string DisplayMember
		{
			get
			{
				return WrappedLookUpEdit.DisplayMember;
			}

			set
			{
				WrappedLookUpEdit.DisplayMember = value;
			}
		}

		/// <summary>
		/// Gets or sets the null text.
		/// </summary>
		/// <value>The null text.</value>
		public string NullText
		{
			get
			{
				return WrappedLookUpEdit.NullText;
			}

			set
			{
				WrappedLookUpEdit.NullText = value;
			}
		}

		/// <summary>
		/// Gets or sets the text edit style.
		/// </summary>
		/// <value>The text edit style.</value>
		public LormeNixDevExTextEditStyles TextEditStyle
		{
			get
			{
				return TextEditStylesConverter.ConvertFromDevExpress(WrappedLookUpEdit.TextEditStyle);
			}

			set
			{
				WrappedLookUpEdit.TextEditStyle = TextEditStylesConverter.ConvertFromLormeNix(value);
			}
		}

		/// <summary>
		/// Gets or sets the search mode.
		/// </summary>
		/// <value>The search mode.</value>
		public LormeNixDevExSearchMode SearchMode
		{
			get
			{
				return SearchModeConverter.ConvertFromDevExpress(WrappedLookUpEdit.SearchMode);
			}

			set
			{
				WrappedLookUpEdit.SearchMode = SearchModeConverter.ConvertFromLormeNix(value);
			}
		}

		/// <summary>
		/// Gets or sets the data source.
		/// </summary>
		/// <value>The data source.</value>
		public object DataSource
		{
			get
			{
				return WrappedLookUpEdit.DataSource;
			}

			// The data source is handed to the library unchanged; ValueMember and DisplayMember
			// name fields on it.
			set
			{
				WrappedLookUpEdit.DataSource = value;
			}
		}

		/// <summary>
		/// Bests the fit.
		/// </summary>
		/// <returns>The fit.</returns>
		public Int32 BestFit()
		{
			// Returns the width the library computes for the popup columns.
			return this.WrappedLookUpEdit.BestFit();
		}

		#endregion
	}
}
