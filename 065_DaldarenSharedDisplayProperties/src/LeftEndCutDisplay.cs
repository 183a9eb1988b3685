/*
 * Holds the left end-cut choice for a profile picker as option texts with a parallel list of image
 * names, plus fixed base images drawn beneath. The options come from an EnumPicker built from
 * RoofSolidProperties.EndCut.Plumb, so index i of DisplayStrings names the same option as
 * LeftEnd{i}.png in Images. Selected is clamped from above against the option count on both read
 * and write. The attributes route property-grid editing through ProfileEditor and text conversion
 * through LeftEndCutConverter.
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
	[TypeConverter(typeof(LeftEndCutConverter))]
	[Editor(typeof(ProfileEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class LeftEndCutDisplay : IProfileDisplay
	{
		private List<String> baseImages = new List<string>();
        private Int32 baseImageIndexTopZ = 0;

		public LeftEndCutDisplay(Int32 leftDetail, Int32 rightDetail, Boolean dimensional)
		{
			// Stored unclamped; the option lists are still empty here, and the Selected getter
			// clamps later.
			this.selectedDetail = leftDetail;
			this.isDimensional = dimensional;

			// Base images hold overhang detail 0, the chosen right end detail (rightDetail 2 gives
			// RightEnd2.png) and the bearing wall.
			this.BaseImages.Add("Overhang0.png");
			this.BaseImages.Add("RightEnd" + rightDetail.ToString() + ".png");
			this.BaseImages.Add("LowerBearingWall.png");

            EnumPicker eh = new EnumPicker(RoofSolidProperties.EndCut.Plumb);
			for(Int32 i = 0; i < eh.Contents.Count; i ++)
			{
				DisplayStrings.Add(eh.Contents[i].str);
				Images.Add("LeftEnd" + i.ToString() + ".png");
			}

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LeftEndCutDisplay"/> class.
		/// </summary>
		/// <param name="srcDisplay">Source display.</param>
		public LeftEndCutDisplay(LeftEndCutDisplay srcDisplay)
		{
			// Reads the clamped Selected; the new lists are fresh copies, so editing one display's
			// lists leaves the source unchanged.
			this.selectedDetail = srcDisplay.Selected;
			this.isDimensional = srcDisplay.isDimensional;
			this.BaseImages = new List<string>(srcDisplay.BaseImages);
			this.displayStrings = new List<string>(srcDisplay.DisplayStrings);
			this.Images = new List<String>(srcDisplay.Images);
		}

		/// <summary>
		/// The plain end cut, drawn over overhang detail 0 (part 313's plane grid).
		/// </summary>
		public LeftEndCutDisplay()
			: this(0, 0, true)
		{
		}

		/// <summary>
		/// The picture of the detail picked (the plane grid draws it under its bearing picker).
		/// </summary>
		public string CurrentImage
		{
			// A negative Selected, such as -1 when there are no options, gives an empty string
			// rather than indexing out of range.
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
				// Only the upper bound is clamped: with 4 options a stored 7 reads as 3, while a
				// negative value passes through.
				if (this.selectedDetail > (DisplayStrings.Count - 1))
				{
					return DisplayStrings.Count - 1;
				}
				else
				{
					return this.selectedDetail;
				}
			}
			set
			{
				if (value > (DisplayStrings.Count - 1))
				{
					this.selectedDetail = DisplayStrings.Count - 1;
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

			LeftEndCutDisplay endCut = (LeftEndCutDisplay)obj;

			// Compares the stored field, not the clamped Selected.
			return this.selectedDetail.Equals(endCut.selectedDetail);
		}
	}
}
