/*
 * Image metadata property with an orientation, horizontal and vertical alignment, and the image
 * data.
 */
#region Using Directives

using System;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	[Serializable]
	public sealed class ImageProperty : Property
	{
		private Orientation _orientation;
		private HorizontalAlignment _horizontalAlignment;
		private VerticalAlignment _verticalAlignment;
		private ImageData _image;

		public ImageProperty(int? id = null) : base(id)
		{
		}

		public Orientation Orientation
		{
			get { return _orientation; }
			set { Set(ref _orientation, value); }
		}

		public HorizontalAlignment HorizontalAlignment
		{
			get { return _horizontalAlignment; }
			set { Set(ref _horizontalAlignment, value); }
		}

		public ImageData Image
		{
			get { return _image; }
			set { SetObject(ref _image, value); }
		}

		public VerticalAlignment VerticalAlignment
		{
			get { return _verticalAlignment; }
			set { Set(ref _verticalAlignment, value); }
		}

		protected override void Init()
		{
			base.Init();

			// Defaults are Vertical, Left and Center; Init leaves Image unchanged.
			Orientation = Orientation.Vertical;
			HorizontalAlignment = HorizontalAlignment.Left;
			VerticalAlignment = VerticalAlignment.Center;
		}

		protected override void DoCopyFrom(IProperty p)
		{
			base.DoCopyFrom(p);
			// Throws InvalidCastException when p is not an ImageProperty, after the base copy has
			// already run.
			var p2 = (ImageProperty)p;
			Orientation = p2.Orientation;
			HorizontalAlignment = p2.HorizontalAlignment;
			VerticalAlignment = p2.VerticalAlignment;
			// The image is assigned as is, with no Clone call, unlike the sub-filters in
			// GridProperty.
			Image = p2.Image;
		}
	}
}
