/*
 * Holds the right end-cut choice for a profile picker as option texts with a parallel list of
 * image names, over base images chosen from the given overhang and left end details. The options
 * come from an EnumPicker built from RoofSolidProperties.EndCut.Plumb, so DisplayStrings[i] pairs
 * with RightEnd{i}.png. Selected is clamped from above against the image count on read and write.
 * The attributes route property-grid editing through ProfileEditor and text conversion through
 * RightEndCutConverter.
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
	[TypeConverter(typeof(RightEndCutConverter))]
	[Editor(typeof(ProfileEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class RightEndCutDisplay : IProfileDisplay
	{
		private List<string> baseImages = new List<string>();
		private int baseImageIndexTopZ = 0;
		public RightEndCutDisplay(Int32 rightDetail, Int32 leftDetail, Int32 overhangDetail, Boolean dimensional)
		{
			// Stored unclamped; the getter clamps once the option lists are filled.
			this.selectedDetail = rightDetail;
			this.isDimensional = dimensional;

			// Base images are the given overhang detail, the given left end detail and the bearing
			// wall, so overhangDetail 1 and leftDetail 0 give Overhang1.png and LeftEnd0.png.
			this.BaseImages.Add("Overhang" + overhangDetail.ToString() + ".png");
			this.BaseImages.Add("LeftEnd" + leftDetail.ToString() + ".png");
			this.BaseImages.Add("LowerBearingWall.png");

            EnumPicker eh = new EnumPicker(RoofSolidProperties.EndCut.Plumb);
			for(Int32 i = 0; i < eh.Contents.Count; i ++)
			{
				DisplayStrings.Add(eh.Contents[i].str);
				Images.Add("RightEnd" + i.ToString() + ".png");
			}

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RightEndCutDisplay"/> class.
		/// </summary>
		/// <param name="srcDisplay">Source display.</param>
		public RightEndCutDisplay(RightEndCutDisplay srcDisplay)
		{
			// Copies the clamped Selected and fresh list copies, so later edits to either
			// display's lists stay separate.
			this.selectedDetail = srcDisplay.Selected;
			this.isDimensional = srcDisplay.isDimensional;
			this.BaseImages = new List<string>(srcDisplay.BaseImages);
			this.displayStrings = new List<string>(srcDisplay.DisplayStrings);
			this.Images = new List<String>(srcDisplay.Images);
		}

		/// <summary>
		/// The plain end cut, drawn over overhang detail 0 (part 313's plane grid).
		/// </summary>
		public RightEndCutDisplay()
			: this(0, 0, 0, true)
		{
		}

		/// <summary>
		/// The picture of the detail picked (the plane grid draws it under its bearing picker).
		/// </summary>
		public string CurrentImage
		{
			// A negative Selected, including -1 with no images, yields an empty string.
			get { return this.Selected >= 0 ? this.Images[this.Selected] : string.Empty; }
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

		// Part 313's plane grid sets and reads the detail directly.
		public Int32 selectedDetail=0;
		private Boolean isDimensional = true;
		public Int32 Selected
		{
			get
			{
				// Clamped only from above against Images; a direct write of 9 to selectedDetail
				// with 4 images reads back as 3.
				if (this.selectedDetail > (this.Images.Count - 1))
				{
					return this.Images.Count - 1;
				}
				else
				{
					return this.selectedDetail;
				}
			}
			set
			{
				if (value > (this.Images.Count - 1))
				{
					this.selectedDetail = this.Images.Count - 1;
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

			RightEndCutDisplay endCut = (RightEndCutDisplay)obj;

			// Compares the stored field, which the public field lets callers set past the clamp.
			return this.selectedDetail.Equals(endCut.selectedDetail);
		}
	}
}
