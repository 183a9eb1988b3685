/*
 * Holds the settings for one set of outlookers: a start, end and spacing, a lumber size, a notch
 * direction and orientation, whether they are notched, and a material. The material is kept both
 * as an object and as its Guid; the Material property keeps the two in step and looks the object
 * up by id when it is missing. GetSizeString and SetSizeString convert the size to and from text
 * such as "2 X 4". Serialization goes through SerializationHelper in both directions, and Clone
 * and Copy duplicate an instance.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Objects;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.MaterialManagement.BusinessEntities;

namespace LormeNix.Modifications
{
    /// <summary>
    /// Summary description for OutlookerInfo.
    /// </summary>
    [Serializable]
    public class OutlookerInfo : ICloneable, ISerializable
    {
        private float start = 0;
        private float end = 0;
        private float spacing = 0;
        private OutlookersDirecEnum notchDirec;
        private OutlookersOrientationEnum orientation;
        /// <summary>
        /// Marked [NonSerialized]; materialID below is what lets the Material getter find the
        /// material again when this field is null.
        /// </summary>
        [NonSerialized] IMaterial material = null;
        Guid materialID = Guid.Empty;
        /// <summary>
        /// Defaults: size is TwoByFour and notched is true, while start, end and spacing begin at 0
        /// and the two enums at their zero value.
        /// </summary>
        OutlookersSizeEnum size = OutlookersSizeEnum.TwoByFour;
        private bool notched = true;

        public OutlookerInfo()
        {

        }
        /// <summary>
        /// Deserialization constructor: the field initializers still run first, then SetFields
        /// fills the fields from info.
        /// </summary>
        public OutlookerInfo(SerializationInfo info, StreamingContext context)
        {
            // collects the info
            SerializationHelper.SetFields(this, info, context);
        }
        public float Start
        {
            get { return start; }
            set { start = value; }
        }
        public float End
        {
            get { return end; }
            set { end = value; }
        }
        public float Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }
        public OutlookersSizeEnum Size
        {
            get { return size; }
            set { size = value; }
        }
        public OutlookersDirecEnum NotchDirec
        {
            get { return notchDirec; }
            set { notchDirec = value; }
        }
        public OutlookersOrientationEnum Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
        public IMaterial Material
        {
            get 
            {
                // The lookup is attempted every time the field is null, including when materialID
                // is Guid.Empty.
                if (material == null)
                {
                    material = MaterialDeserializeUtils.GetSerializedMaterial(material, materialID);
                }
                return material;
            }
            set
            {
                material = value;
                // Keeps materialID in step with the object: the material's Id, or Guid.Empty when
                // set to null.
                if (material != null)
                    materialID = material.Id;
                else
                    materialID = Guid.Empty;
            }
        }
        public bool Notched
        {
            get { return notched; }
            set { notched = value; }
        }

        public string GetSizeString()
        {
            string retVal = "";
            switch (size)
            {
                case OutlookersSizeEnum.TwoByTwo:
                    retVal = "2 X 2";
                    break;
                case OutlookersSizeEnum.TwoByThree:
                    retVal = "2 X 3";
                    break;
                case OutlookersSizeEnum.TwoByFour:
                    retVal = "2 X 4";
                    break;
                case OutlookersSizeEnum.TwoByFive:
                    retVal = "2 X 5";
                    break;
                case OutlookersSizeEnum.TwoBySix:
                    retVal = "2 X 6";
                    break;
                case OutlookersSizeEnum.TwoByEight:
                    retVal = "2 X 8";
                    break;
                // Covers TwoByTen and any other enum value, so every size yields a label.
                default:
                    retVal = "2 X 10";
                    break;
            }

            return retVal;
        }

        public void SetSizeString(string strSize)
        {
            // Exact, case-sensitive match against the labels GetSizeString produces, so a round
            // trip returns the same size; for example "2 X 6" gives TwoBySix.
            if (strSize == "2 X 2")
            {
                size = OutlookersSizeEnum.TwoByTwo;
            }
            else if (strSize == "2 X 3")
            {
                size = OutlookersSizeEnum.TwoByThree;
            }
            else if (strSize == "2 X 4")
            {
                size = OutlookersSizeEnum.TwoByFour;
            }
            else if (strSize == "2 X 5")
            {
                size = OutlookersSizeEnum.TwoByFive;
            }
            else if (strSize == "2 X 6")
            {
                size = OutlookersSizeEnum.TwoBySix;
            }
            else if (strSize == "2 X 8")
            {
                size = OutlookersSizeEnum.TwoByEight;
            }
            else if (strSize == "2 X 10")
            {
                size = OutlookersSizeEnum.TwoByTen;
            }
            else
            {
                // Any other text, including null or "2x4", falls back to TwoByFour, the same as
                // the field default.
                size = OutlookersSizeEnum.TwoByFour;
            }
        }
        #region ICloneable Members

        public virtual object Clone()
        {
            // Shallow: the clone shares the same material object, and every other field is a
            // value.
            return MemberwiseClone();
        }

        public virtual void Copy(OutlookerInfo from)
        {
            if (from == null || this == from)
                return;

            Start = from.Start;
            End = from.End;
            Spacing = from.Spacing;
            Size = from.Size;
            NotchDirec = from.NotchDirec;
            Orientation = from.Orientation;
            // Reading from.Material may trigger the lookup on the source; the setter then sets
            // this materialID from the material's Id.
            Material = from.Material;
            Notched = from.Notched;
        }

        #endregion


        /// <summary>
        /// Explicit interface implementation, reached through the serialization machinery rather
        /// than called directly on an OutlookerInfo.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // collects the information seriablized
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
