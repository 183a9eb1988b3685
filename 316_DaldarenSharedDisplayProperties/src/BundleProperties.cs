using System;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren.Interfaces;
using Daldaren.Serialization;

using LengthUnits = Daldaren.Shared.Units.LengthUnits;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Settings for one bundle of stacked panels. Sizes are held in internal distance units, weights
    /// in internal mass units.
    /// </summary>
    [Serializable]
    public class BundleProperties : PropertiesBase, IPersist, ISerializable
    {
        private float height, width, depth;
        private float weight, additionalWeight;
        private float maximumOverhang, maximumRowGap;
        private string driverInstructions;
        private int numBandingRows;

        public float Height
        {
            get { return height; }
            set { height = value; }
        }

        public float Width
        {
            get { return width; }
            set { width = value; }
        }

        public float Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        /// <summary>
        /// The weight of what the bundle holds; the additional weight comes on top of it.
        /// </summary>
        public float Weight
        {
            get { return weight; }
            set { weight = value; }
        }

        public float AdditionalWeight
        {
            get { return additionalWeight; }
            set { additionalWeight = value; }
        }

        public float MaximumOverhang
        {
            get { return maximumOverhang; }
            set { maximumOverhang = value; }
        }

        public float MaximumRowGap
        {
            get { return maximumRowGap; }
            set { maximumRowGap = value; }
        }

        public string DriverInstructions
        {
            get { return driverInstructions; }
            set { driverInstructions = value; }
        }

        /// <summary>
        /// The number of rows banded, from 1 to 20.
        /// </summary>
        public int NumBandingRows
        {
            get { return numBandingRows; }
            set { numBandingRows = value; }
        }

        public BundleProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copies every field, so the copy and src can be changed independently.
        /// </summary>
        public BundleProperties(BundleProperties src)
        {
            Height = src.Height;
            Width = src.Width;
            Depth = src.Depth;
            Weight = src.Weight;
            AdditionalWeight = src.AdditionalWeight;
            MaximumOverhang = src.MaximumOverhang;
            MaximumRowGap = src.MaximumRowGap;
            DriverInstructions = src.DriverInstructions;
            NumBandingRows = src.NumBandingRows;
        }

        /// <summary>
        /// A new bundle takes the largest size and limits its grid allows (20 x 53 x 20 Wall units,
        /// overhang 100, row gap 10), so it limits nothing until the user sets them; it holds
        /// nothing yet, and one row is banded.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            Height = UnitsFactory.DefaultInstance.DistanceToInternal(20f, LengthUnits.Feet);
            Width = UnitsFactory.DefaultInstance.DistanceToInternal(53f, LengthUnits.Feet);
            Depth = UnitsFactory.DefaultInstance.DistanceToInternal(20f, LengthUnits.Feet);
            Weight = 0;
            AdditionalWeight = 0;
            MaximumOverhang = UnitsFactory.DefaultInstance.DistanceToInternal(100f, LengthUnits.Feet);
            MaximumRowGap = UnitsFactory.DefaultInstance.DistanceToInternal(10f, LengthUnits.Feet);
            DriverInstructions = string.Empty;
            NumBandingRows = 1;
        }

        #region ISerializable Members
        private BundleProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }
}
