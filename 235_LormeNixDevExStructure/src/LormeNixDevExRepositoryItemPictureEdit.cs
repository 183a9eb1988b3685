using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Wraps a picture editor so that cell values which are not yet images are turned into images
	/// for display.
	/// </summary>
	public class LormeNixDevExRepositoryItemPictureEdit : LormeNixDevExRepositoryItem
	{
		internal RepositoryItemPictureEdit WrappedRepositoryItemPictureEdit => (RepositoryItemPictureEdit)WrappedRepositoryItem;

		public LormeNixDevExRepositoryItemPictureEdit()
		{
			// Hooked in the constructor so every instance converts values for display without
			// callers having to subscribe.
			WrappedRepositoryItemPictureEdit.FormatEditValue += FormatEditValue;
		}

		protected override RepositoryItem CreateInternalRepository()
		{
			return new InternalRepositoryItemPictureEdit(this);
		}

		/// <summary>
		/// The value is left untouched when no conversion is found, so the editor falls back to its
		/// own formatting.
		/// </summary>
		private void FormatEditValue(object sender, ConvertEditValueEventArgs e)
		{
			if (ConvertToImage(e.Value, out Image image))
			{
				e.Value = image;
				e.Handled = true;
			}
		}

		/// <summary>
		/// Converts an object to an image if the object isn't already an image.  The object should have a converter so it can be converted to an image.
		/// Some objects, such as byte[], don't have converters.  You need to add converters to the object's class.
		/// </summary>
		/// <param name="obj">Convert this object.</param>
		/// <param name="image">The image if we can convert the object to an image, null otherwise.</param>
		/// <returns>True if we can convert the object to an image, false otherwise.</returns>
		public static bool ConvertToImage(object obj, out Image image)
		{
			// A null object yields false with a null image, the same result as an object with no
			// converter.
			if (obj != null)
			{
				// If the object is an image then nothing more to do
				if (obj is Image)
				{
					image = (Image)obj;
					return true;
				}

				// If we find a converter then try and convert the object to an image
				TypeConverter converter = TypeDescriptor.GetConverter(obj);
				// The converter must report that it can produce an Image; a converter that exists
				// but can't gives false, not an exception.
				if (converter != null && converter.CanConvertTo(typeof(Image)))
				{
					// ConvertTo may itself throw for a value it cannot handle; that exception
					// reaches the caller.
					image = (Image)converter.ConvertTo(obj, typeof(Image));
					return true;
				}
			}

			// We didn't find a converter then null is the return
			image = null;
			return false;
		}

		public LormeNixDevExPictureSizeMode SizeMode
		{
			get { return PictureSizeModeEnumConverter.ConvertFromDevExpress(WrappedRepositoryItemPictureEdit.SizeMode); }
			set { WrappedRepositoryItemPictureEdit.SizeMode = PictureSizeModeEnumConverter.ConvertFromLormeNix(value); }
		}

		public String NullText
		{
			get { return WrappedRepositoryItemPictureEdit.NullText; }
			set { WrappedRepositoryItemPictureEdit.NullText = value; }
		}

		public ContentAlignment PictureAlignment
		{
			get { return WrappedRepositoryItemPictureEdit.PictureAlignment; }
			set { WrappedRepositoryItemPictureEdit.PictureAlignment = value; }
		}

		/// <summary>
		/// The inner item keeps a back reference so code holding only the wrapped item can get back
		/// to this wrapper.
		/// </summary>
		private class InternalRepositoryItemPictureEdit : RepositoryItemPictureEdit, IInternalRepositoryItem
		{
			public LormeNixDevExRepositoryItem LormeNixParent { get; private set; }

			public InternalRepositoryItemPictureEdit(LormeNixDevExRepositoryItemPictureEdit lormenixParent)
			{
				LormeNixParent = lormenixParent;
			}
		}
	}
}
