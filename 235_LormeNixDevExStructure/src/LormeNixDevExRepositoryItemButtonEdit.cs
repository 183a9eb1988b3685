using DevExpress.XtraEditors.Controls;
using LormeNix.DevEx.Structure.Enums;
using System;
using System.ComponentModel;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Builds on the text edit wrapper; the base constructor creates the button edit through the
	/// override below.
	/// </summary>
	public class LormeNixDevExRepositoryItemButtonEdit : LormeNixDevExRepositoryItemTextEdit
	{
		internal DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit WrappedButtonEdit
		{
			// The cast fails if AddToItemAs has swapped in an item of another type.
			get { return (DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)WrappedRepositoryItem; }
		}

		#region Constructor and Init

		public LormeNixDevExRepositoryItemButtonEdit(Type columnType) : base(columnType)
		{
			// Handlers are attached once here; ButtonClick and DoubleClick are plain properties,
			// so assigning replaces any earlier handler instead of adding one.
			WrappedButtonEdit.ButtonClick += this.InternalClick;
			WrappedButtonEdit.DoubleClick += this.InternalDoubleClick;
		}

		private class InternalRepositoryItemButtonEdit : DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }
			public InternalRepositoryItemButtonEdit(LormeNixDevExRepositoryItemButtonEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}

		protected override DevExpress.XtraEditors.Repository.RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemButtonEdit(this);
		}

		#endregion

		/// <summary>
		/// Gets or sets the button click.
		/// </summary>
		/// <value>The button click.</value>
		public EventHandler ButtonClick { get; set; }

		/// <summary>
		/// Gets or sets the double click
		/// </summary>
		/// <value>The double click.</value>
		public EventHandler DoubleClick { get; set; }

		/// <summary>
		/// Internal click.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void InternalClick(object sender, ButtonPressedEventArgs e)
		{
			// Relays with this wrapper as sender and the original button arguments.
			if (this.ButtonClick != null)
				this.ButtonClick(this, e);
		}

		/// <summary>
		/// Internal Double click.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void InternalDoubleClick(object sender, System.EventArgs e)
		{
			if (this.DoubleClick != null)
				this.DoubleClick(this, e);
		}

		/// <summary>
		/// Gets the button.
		/// </summary>
		/// <value>The button.</value>
		public LormeNixDevExEditorButton Button
		{
			get
			{
				// Always the first button; throws if the buttons collection has been emptied.
				return new LormeNixDevExEditorButton(WrappedButtonEdit.Buttons[0]);
			}
		}

		/// <summary>
		/// Editor enabled
		/// </summary>
		public bool EditorEnabled
		{
			get
			{
				// Any style other than Standard, not only DisableTextEditor, reads as false.
				return (this.WrappedButtonEdit.TextEditStyle == TextEditStyles.Standard);
			}

			set
			{
				if (value)
				{
					this.WrappedButtonEdit.TextEditStyle = TextEditStyles.Standard;
				}
				else
				{
					this.WrappedButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
				}
			}
		}
	}
}
