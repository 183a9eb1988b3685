using System.Collections.Generic;
using System.Drawing;
using Daldaren.Shared.DrawingPrimitives;

namespace Daldaren.Interfaces.Crop
{
    /// <summary>
    /// A drawing to crop, and the region (in the drawing's own coordinates) cut from it, if one is.
    /// </summary>
    public class CropPicker
    {
        private RectangleF? croppingBoundary;

        public CropPicker(DrawingBuffer primitives)
        {
            Primitives = primitives;
        }

        public DrawingBuffer Primitives { get; }

        public void SetCroppingBoundary(RectangleF boundary)
        {
            croppingBoundary = boundary;
        }

        /// <summary>
        /// The region cut from the drawing; false when none (or an empty one) is set.
        /// </summary>
        public bool TryGetCroppingBoundary(out RectangleF boundary)
        {
            boundary = croppingBoundary ?? RectangleF.Empty;
            return croppingBoundary.HasValue && boundary.Width > 0 && boundary.Height > 0;
        }
    }

    public class CropPickerCollection : List<CropPicker>
    {
        public CropPickerCollection(params CropPicker[] pickers)
            : base(pickers)
        {
        }
    }

    /// <summary>
    /// The outcome of a crop: one picker for each region cut.
    /// </summary>
    public class CropDetails
    {
        public CropDetails(CropPickerCollection pickers)
        {
            Pickers = pickers;
        }

        public CropPickerCollection Pickers { get; }
    }

    /// <summary>
    /// The model of the crop dialog: the drawing and the regions drawn on it so far.
    /// </summary>
    public class CropViewModel
    {
        public CropViewModel(CropPickerCollection pickers)
        {
            Pickers = pickers;
        }

        public CropPickerCollection Pickers { get; }

        /// <summary>
        /// The drawing the regions are cut from (the first picker's).
        /// </summary>
        public DrawingBuffer Drawing
        {
            get { return Pickers.Count == 0 ? new DrawingBuffer() : Pickers[0].Primitives; }
        }

        /// <summary>
        /// Adds a region: the first picker takes it while it has none, each later region is a new
        /// picker of the same drawing.
        /// </summary>
        public void AddRegion(RectangleF region)
        {
            RectangleF existing;
            CropPicker picker = Pickers.Count > 0 && !Pickers[0].TryGetCroppingBoundary(out existing) ? Pickers[0] : null;
            if (picker == null)
            {
                picker = new CropPicker(Drawing);
                Pickers.Add(picker);
            }
            picker.SetCroppingBoundary(region);
        }

        public CropDetails GenerateCropDetails()
        {
            return new CropDetails(Pickers);
        }
    }
}
