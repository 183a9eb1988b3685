/*
 * Holds the upper overhang choice for a profile picker: option texts from an EnumPicker built from
 * the enum value passed in, paired by index with UpperOverhang{i}.png images. It adds no base
 * images, so BaseImages starts empty. Selected is clamped from above against the image count, and
 * Equals and GetHashCode both use that clamped value.
 */
namespace Daldaren.Shared.DisplayProperties
{
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;

	using LormeNix.DisplayProperties;

	using global::Properties.TypeEditors;

	using Daldaren.LocalizedStrings;

	[Serializable]
	[TypeConverter(typeof(UpperOverhangConverter))]
	[Editor(typeof(ProfileEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class UpperOverhangDisplay : IProfileDisplay
	{
		public UpperOverhangDisplay(Int32 ohDetail, Boolean dimensional, Enum overhangEnum)
		{
			// Stored as given; the getter clamps once Images is filled below.
			this.selectedDetail = ohDetail;
			this.isDimensional = dimensional;

			EnumPicker eh = new EnumPicker(overhangEnum);
			for(Int32 i = 0; i < eh.Contents.Count; i ++)
			{
				DisplayStrings.Add(eh.Contents[i].str);
				// Image names track option order: index i pairs DisplayStrings[i] with
				// UpperOverhang{i}.png.
				Images.Add("UpperOverhang" + i.ToString() + ".png");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UpperOverhangDisplay"/> class.
		/// </summary>
		/// <param name="srcDisplay">Source display.</param>
		public UpperOverhangDisplay(UpperOverhangDisplay srcDisplay)
		{
			this.selectedDetail = srcDisplay.Selected;
			this.isDimensional = srcDisplay.isDimensional;
			// Copies the base, option and image lists into new lists so the two displays don't
			// share them.
			this.BaseImages = new List<string>(srcDisplay.BaseImages);
			this.displayStrings = new List<string>(srcDisplay.DisplayStrings);
			this.Images = new List<string>(srcDisplay.Images);
		}	

		public string ResourcePath
		{
			get
			{
				if(this.isDimensional == false)
				{
					return "Properties.ImagesIJoist";
				}
				else
				{
					return "Properties.ImagesDimensional";
				}
			}
		}
		private List<String> baseImages = new List<string>();

        private Int32 baseImageIndexTopZ = 0;
        public List<String> BaseImages
		{
			get {return this.baseImages;}
			set {this.baseImages = value;}
		}

		public Int32 BaseImageIndexTopZ
		{
			get {return this.baseImageIndexTopZ;}
			set {this.baseImageIndexTopZ = value;}
		}

		private List<String> images = new List<string>();
        public List<String> Images
		{
			get {return this.images;}
			set {this.images = value;}
		}

		private Int32 selectedDetail=0;
		private Boolean isDimensional = true;
		public Int32 Selected
		{
			get
			{
				// With 5 images a stored 8 reads as 4; negative values are returned unchanged.
				if (this.selectedDetail > (Images.Count - 1))
				{
					return Images.Count - 1;
				}
				else
				{
					return this.selectedDetail;
				}
			}
			set
			{
				// An empty Images list makes this store -1.
				if (value > (Images.Count - 1))
				{
					this.selectedDetail = Images.Count - 1;
				}
				else
				{
					this.selectedDetail = value;
				}
			}
		}
		private List<String> displayStrings = new List<string>();
        public List<String> DisplayStrings
		{
			get{return displayStrings;}
		}

		public override Int32 GetHashCode()
		{
			return this.Selected.GetHashCode();
		}

		public override Boolean Equals(Object obj)
		{
			if(obj == null)
			{
				return false;
			}

			if(this.GetType() != obj.GetType())
			{
				return false;
			}

			// Compares clamped values, matching GetHashCode.
			return this.Selected.Equals(((UpperOverhangDisplay)obj).Selected);
		}
	}
}
