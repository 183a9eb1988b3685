/*
 * Holds the lower overhang choice for a profile picker: option texts from an EnumPicker built from
 * the enum value passed in, paired by index with Overhang{i}.png images, and the bearing wall as
 * its one base image. Selected is clamped from above against the image count on read and write.
 * The copy constructor duplicates the lists so copies edit independently. Equality and hash both
 * use the clamped Selected.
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
	[TypeConverter(typeof(LowerOverhangConverter))]
	[Editor(typeof(ProfileEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class LowerOverhangDisplay : IProfileDisplay
	{
		public LowerOverhangDisplay(Int32 ohDetail, Boolean dimensional, Enum overhangEnum)
		{
			this.selectedDetail = ohDetail;
			this.isDimensional = dimensional;

			// The only base image; BaseImageIndexTopZ starts at 1 in this class.
			this.BaseImages.Add("LowerBearingWall.png");

			EnumPicker eh = new EnumPicker(overhangEnum);
			for(Int32 i = 0; i < eh.Contents.Count; i ++)
			{
				DisplayStrings.Add(eh.Contents[i].str);
				// Image index follows option index, so the first option maps to Overhang0.png.
				Images.Add("Overhang" + i.ToString() + ".png");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LowerOverhangDisplay"/> class.
		/// </summary>
		/// <param name="srcDisplay">Source display.</param>
		public LowerOverhangDisplay(LowerOverhangDisplay srcDisplay)
		{
			this.selectedDetail = srcDisplay.Selected;
			this.isDimensional = srcDisplay.isDimensional;
			this.BaseImages = new List<string>(srcDisplay.BaseImages);
			this.displayStrings = new List<string>(srcDisplay.DisplayStrings);
			this.Images = new List<String>(srcDisplay.Images);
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

        private Int32 baseImageIndexTopZ = 1;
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
				// Clamped against Images, not DisplayStrings; both grow in step in the
				// constructor, but the Images setter can replace one list alone.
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
				// Values above the last index store the last index; with no images that is -1.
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

			// Compares clamped values, so stored details 5 and 9 are equal when both displays have
			// 3 images (each reads as 2).
			return this.Selected.Equals(((LowerOverhangDisplay)obj).Selected);
		}
	}
}
