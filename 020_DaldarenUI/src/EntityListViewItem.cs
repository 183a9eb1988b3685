/*
 * A list view row that carries an entity Guid plus flags and strings that sorting code compares,
 * with helpers that fill its sub-items from a TextFieldCollection. SetSubItems rebuilds the
 * sub-items from scratch. UpdateSubItems edits existing sub-items in place, writing field i into
 * sub-item i + 1. Both pass icon settings through SetSubItemImageIndex, which resolves icon names
 * to indices via the ImageListTracker.
 */
using System;
using System.Windows.Forms;


using Daldaren.Geometry;
using Daldaren.DeviceInterface.NonPersistDrawingEntities;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.UI
{
	public class EntityListViewItem : ListViewItem
	{
		private Guid id;
		private bool isPrimary;
		private bool isManufactured;
		private string designTag;
		private string label;


		public EntityListViewItem( Guid entityId, bool isPrimaryObj )
		{
			id = entityId;
			isPrimary = isPrimaryObj;
			// With this off, each sub-item keeps its own font and colors instead of taking the
			// row's.
			UseItemStyleForSubItems = false;
		}

		public Guid EntityID
		{
			get { return id; }
		}

		public bool IsPrimaryObj
		{
			get { return isPrimary; }
			set { isPrimary = value; }
		}

		public bool IsManufactured
		{
			get { return isManufactured; }
			set { isManufactured = value; }
		}

		public string DesignTag
		{
			get { return designTag; }
			set { designTag = value; }
		}

		public string Label
		{
			get { return label; }
			set { label = value; }
		}


		/// <summary>
		/// Clears the existing sub-items, then adds one EntityListViewSubItem per text field in
		/// collection order, copying its text and sort hint.
		/// </summary>
		public void SetSubItems( TextFieldCollection subItemData, ImageListTracker imageTracker )
		{
			SubItems.Clear();
			for( int i = 0; i < subItemData.Count; i++ )
			{
				EntityListViewSubItem subItem = new EntityListViewSubItem( subItemData[i].Text, subItemData[i].UseSortHint, subItemData[i].SortHint );
				SetSubItemImageIndex( subItem, subItemData[i], imageTracker );
				SubItems.Add( subItem );
			}
		}

        /// <summary>
        /// Expects at least Count + 1 sub-items, all of them EntityListViewSubItem; otherwise the
        /// index or the null result of the cast throws.
        /// </summary>
        internal void UpdateSubItems(TextFieldCollection subItemData, ImageListTracker imageTracker)
        {
            for (int i = 0; i < subItemData.Count; i++)
            {
                EntityListViewSubItem subItem = SubItems[i + 1] as EntityListViewSubItem;

                TextField tf = subItemData[i];

                // The text is reassigned, and the sub-item stored back, only when it differs; the
                // sort hint fields are copied in both branches.
                if (subItem.Text != tf.Text)
                {
                    subItem.Text = tf.Text;
                    subItem.SortHint = tf.SortHint;
                    subItem.UseSortHint = tf.UseSortHint;
                    SubItems[i + 1] = subItem;
                }
                else
                {
                    subItem.SortHint = tf.SortHint;
                    subItem.UseSortHint = tf.UseSortHint;
                }
                SetSubItemImageIndex(subItem, tf, imageTracker);
            }
        }


		/// <summary>
		/// Changes nothing when the field has no icon name, so the sub-item keeps its earlier
		/// DisplayImage and ImageIndex; with an empty AdditionalIconName the index stays as it was,
		/// -1 on a new sub-item.
		/// </summary>
		private void SetSubItemImageIndex( EntityListViewSubItem subItem, TextField itemData, ImageListTracker imageTracker )
		{
			if( itemData.ContainsIconName )
			{
				subItem.DisplayImage=true;
				if( itemData.AdditionalIconName != string.Empty )
				{
					subItem.ImageIndex = imageTracker.IndexOf( itemData.AdditionalIconName );
				}
			}
		}
	}
}
