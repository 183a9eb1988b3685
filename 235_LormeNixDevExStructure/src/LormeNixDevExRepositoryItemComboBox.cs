/*
 * Wraps a DevExpress combo box repository item and re-raises its events to subscribers, with the
 * sending editor wrapped in LormeNixDevExComboBoxEdit. Items made by the public constructor use a
 * nested subclass that registers ComboBoxEditEx as the editor type and hands each new editor the
 * stored PropertyDescriptor. Both constructors call Initialize, which hooks QueryPopUp so it
 * raises BeforePopup. The two delegate properties attach their relay handlers when first set.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRepositoryItemComboBox : LormeNixDevExRepositoryItem
	{
		#region Attributes

		private EventHandler _selectedValueChanged;
		private EventHandler _lormeNixCustomEditValueChanged;

		#endregion

		#region Constructors

		public LormeNixDevExRepositoryItemComboBox()
		{
			this.Initialize();
		}

		/// <summary>
		/// CreateInternalRepository is not used here, so the given item is kept as is, and
		/// Initialize still hooks its QueryPopUp event.
		/// </summary>
		internal LormeNixDevExRepositoryItemComboBox(RepositoryItemComboBox toWrap) : base(toWrap)
		{
			this.Initialize();
		}

		#endregion

		#region internal structures / classes

		private class InternalRepositoryItemComboBox : RepositoryItemComboBox, IInternalRepositoryItem
		{
			/// <summary>
			/// Kept on the repository item so that each editor it later creates can receive the
			/// descriptor in CreateEditor.
			/// </summary>
			public System.ComponentModel.PropertyDescriptor PropertyDescriptor
			{
				get;
				set;
			}

			public LormeNixDevExRepositoryItem LormeNixParent { get; }
			public InternalRepositoryItemComboBox(LormeNixDevExRepositoryItemComboBox lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}

			/// <summary>
			/// Editors created before PropertyDescriptor is set keep the value they got at
			/// creation, and only editors of type ComboBoxEditEx receive it.
			/// </summary>
			public override BaseEdit CreateEditor()
			{
				var editor = base.CreateEditor();
				var cbEx = editor as ComboBoxEditEx;

				if (cbEx != null)
				{ 
					cbEx.PropertyDescriptor = PropertyDescriptor;
				}
				return editor;
			}

			/// <summary>
			/// Copies the base registration but swaps in ComboBoxEditEx as the editor type and this
			/// nested class as the repository type, keeping the view info, painter, design-time
			/// flag, image and accessibility type.
			/// </summary>
			protected override EditorClassInfo EditorClassInfo
			{
				get
				{
					var orig = base.EditorClassInfo;
					var replacementType = typeof(ComboBoxEditEx);
					return new EditorClassInfo(replacementType.Name, replacementType, typeof(InternalRepositoryItemComboBox), orig.ViewInfoType
							, orig.Painter, orig.DesignTimeVisible, orig.Image, orig.AccessibleType);
				}
			}
		}

		#endregion

		#region Initialization Methods

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemComboBox(this);
		}

		/// <summary>
		/// Initializes the combo.
		/// </summary>
		private void Initialize()
		{
			// QueryPopUp fires before the drop-down opens, and the handler relays it as
			// BeforePopup.
			WrappedRepositoryItemComboBox.QueryPopUp += WrappedRepositoryItemComboBox_Popup;
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// Descriptor doesn't like to display the correct thing without this being triggered.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Button_Click(object sender, System.EventArgs e)
		{
			var editor = WrappedRepositoryItem.CreateEditor() as ComboBoxEdit;

			if (editor == null)
			{
				return;
			}

			editor.ShowPopup();
		}

		/// <summary>
		/// The selected value changed.
		/// </summary>
		public EventHandler SelectedValueChanged
		{
			get { return _selectedValueChanged; }
			set
			{
				// The relay is attached only while no delegate is stored, so once a non-null
				// delegate is set, later assignments (including null) are ignored. Removing before
				// adding keeps a single subscription.
				if (_selectedValueChanged == null)
				{
					WrappedRepositoryItemComboBox.SelectedIndexChanged -= this.InternalLormeNixSelectedValueChanged;
					WrappedRepositoryItemComboBox.SelectedIndexChanged += this.InternalLormeNixSelectedValueChanged;
					_selectedValueChanged = value;
				}
			}
		}

		/// <summary>
		/// Callback for the selected value changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void InternalLormeNixSelectedValueChanged(Object sender, System.EventArgs e)
		{
			// Casts sender to ComboBoxEdit and wraps it, so subscribers receive the wrapper rather
			// than the DevExpress editor.
			if (this.SelectedValueChanged != null)
				this.SelectedValueChanged(new LormeNixDevExComboBoxEdit((ComboBoxEdit)sender), e);
		}

		/// <summary>
		/// Fires whenever the editor value is changing.
		/// </summary>
		public EventHandler LormeNixCustomEditValueChanged
		{
			get { return _lormeNixCustomEditValueChanged; }
			set
			{
				// Unlike SelectedValueChanged, every assignment is stored, including replacing or
				// clearing the delegate. Removing the handler first keeps it attached only once,
				// even after a clear and a later re-set.
				if (_lormeNixCustomEditValueChanged == null)
				{
					WrappedRepositoryItemComboBox.EditValueChanged -= InternalLormeNixCustomEditValueChanged;
					WrappedRepositoryItemComboBox.EditValueChanged += InternalLormeNixCustomEditValueChanged;
				}
				_lormeNixCustomEditValueChanged = value;
			}
		}

		private void InternalLormeNixCustomEditValueChanged(Object sender, System.EventArgs e)
		{
			if (this.LormeNixCustomEditValueChanged != null)
				this.LormeNixCustomEditValueChanged(new LormeNixDevExComboBoxEdit((ComboBoxEdit)sender), e);
		}

		/// <summary>
		/// Redefined from the repository item. Is invoked from the editor when its popup to be shown.
		/// </summary>
		public event EventHandler BeforePopup;

		/// <summary>
		/// Beforepopup that is rewrapped to a LormeNix instance
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void WrappedRepositoryItemComboBox_Popup(object sender, System.EventArgs e)
		{
			// The event is raised only when there is a subscriber, and the sender becomes a fresh
			// wrapper around the editor.
			if (this.BeforePopup != null)
			{
				this.BeforePopup(new LormeNixDevExComboBoxEdit((ComboBoxEdit)sender), e);
			}
		}

		#endregion

		#region Properties and Methods

		internal RepositoryItemComboBox WrappedRepositoryItemComboBox
		{
			get { return (RepositoryItemComboBox)WrappedRepositoryItem; }
		}

		/// <summary>
		/// Each read builds a new wrapper around the wrapped item's OwnerEdit.
		/// </summary>
		public LormeNixDevExComboBoxEdit OwnerEdit
		{
			get
			{
				return new LormeNixDevExComboBoxEdit(WrappedRepositoryItemComboBox.OwnerEdit);
			}
		}

		public LormeNixDevExShowDropDown ShowDropDown
		{
			get
			{
				return ShowDropDownConverter.ConvertFromDevExpress(WrappedRepositoryItemComboBox.ShowDropDown);
			}

			set
			{
				WrappedRepositoryItemComboBox.ShowDropDown = ShowDropDownConverter.ConvertFromLormeNix(value);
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
				return TextEditStylesConverter.ConvertFromDevExpress(WrappedRepositoryItemComboBox.TextEditStyle);
			}

			set
			{
				WrappedRepositoryItemComboBox.TextEditStyle = TextEditStylesConverter.ConvertFromLormeNix(value);
			}
		}

		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <value>The items.</value>
		public LormeNixDevExComboBoxItemCollection Items
		{
			get
			{
				return new LormeNixDevExComboBoxItemCollection(WrappedRepositoryItemComboBox.Items);
			}
		}

		/// <summary>
		/// Context menu type.
		/// </summary>
		public LormeNixDevExContextItemCollection ContextButtons
		{
			get
			{
				return new LormeNixDevExContextItemCollection(WrappedRepositoryItemComboBox.ContextButtons);
			}
		}

		/// <summary>
		/// Gets or sets the property descriptor
		/// </summary>
		public PropertyDescriptor PropertyDescriptor
		{
			// Casts the wrapped item to the nested internal type that CreateInternalRepository
			// produces. A combo item passed to the internal constructor that is not of that type
			// makes the cast throw.
			get
			{
				return ((InternalRepositoryItemComboBox)WrappedRepositoryItem).PropertyDescriptor;
			}
			
			set
			{
				((InternalRepositoryItemComboBox)WrappedRepositoryItem).PropertyDescriptor = value;
			}
		} 

		#endregion
	}
}
