namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// A picture picker of the plane's grid (as the roof solid's end cuts): one option and one
    /// picture per value of an enumeration, drawn over the base pictures the grid sets.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ProfileDisplayConverter))]
    // The roof solid's picture editor (internal to its assembly), found by name.
    [Editor("Properties.TypeEditors.ProfileEditor, PropertiesRoofSolid", typeof(System.Drawing.Design.UITypeEditor))]
    public abstract class PlaneProfileDisplay : IProfileDisplay
    {
        /// <summary>
        /// The option picked; the grid sets and reads it directly.
        /// </summary>
        public int selectedDetail;

        protected PlaneProfileDisplay(Enum options, Func<Enum, int, string> imageOf)
        {
            EnumPicker picker = new EnumPicker(options);
            for (int i = 0; i < picker.Contents.Count; i++)
            {
                DisplayStrings.Add(picker.Contents[i].str);
                Images.Add(imageOf((Enum)picker.Contents[i].data, i));
            }
        }

        public List<string> DisplayStrings { get; } = new List<string>();

        public List<string> Images { get; } = new List<string>();

        public List<string> BaseImages { get; set; } = new List<string>();

        public int BaseImageIndexTopZ { get; set; }

        public string ResourcePath
        {
            get { return "Properties.ImagesDimensional"; }
        }

        /// <summary>
        /// The option picked, held within the options.
        /// </summary>
        public int Selected
        {
            get { return Math.Min(selectedDetail, Images.Count - 1); }
            set { selectedDetail = Math.Min(value, Images.Count - 1); }
        }

        public string CurrentImage
        {
            get { return Selected >= 0 ? Images[Selected] : string.Empty; }
        }
    }

    /// <summary>
    /// The plane's overhang detail (the lower overhangs of a roof solid, "Overhang{n}.png").
    /// </summary>
    [Serializable]
    public class OverhangDetailDisplay : PlaneProfileDisplay
    {
        public OverhangDetailDisplay()
            : base(RoofSolidProperties.LowerOverhang.None, (value, index) => "Overhang" + index + ".png")
        {
        }
    }

    /// <summary>
    /// What the plane's lower edge bears on, a wall or a ceiling ("LowerBearingWall.png"), drawn
    /// over the plane's overhang and end cuts.
    /// </summary>
    [Serializable]
    public class BearingConditionDisplay : PlaneProfileDisplay
    {
        public BearingConditionDisplay()
            : base(BearingCondition.LowerBearingWall, (value, index) => value + ".png")
        {
        }
    }
}
