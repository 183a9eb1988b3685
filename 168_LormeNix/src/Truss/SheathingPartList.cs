/*
 * Pairs the front and back sheathing of a truss; both are created when the object is constructed.
 * FrontAndBackAreSame compares the two sides. Clone creates new Sheathing objects, and Copy writes
 * into the existing ones.
 */
using LormeNix.Geometry.Utilities;
using LormeNix.Parts;

namespace LormeNix.Truss
{
    [System.Serializable]
    public class SheathingPartList: System.ICloneable
    {
        public Sheathing Front
        {
            get
            {
                return front;
            }
            set
            {
                front = value;
            }
        }

        public Sheathing Back
        {
            get
            {
                return back;
            }
            set
            {
                back = value;
            }
        }

        /// <summary>
        /// Returns true if the sheathing material, area and sheathing points are same, for both front and back.
        /// </summary>
        public bool FrontAndBackAreSame
        {
            get
            {
                if (this.Front != null && this.Back != null)
                {
                    // Returns true only when both sides exist and their material, area and points
                    // all match. Area is compared for exact equality.
                    if ((this.Front.SheathingMaterial == this.Back.SheathingMaterial) &&
                        (this.Front.Area == this.Back.Area) &&
                        Polygon2DUtils.AreSame(this.Back.SheathingPoints, this.Front.SheathingPoints))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #region Fields
        // Sheathing Fields.
        Sheathing front = new Sheathing();
        Sheathing back = new Sheathing();
        #endregion

        #region Constructors
        public SheathingPartList()
        {
        }
        #endregion

        #region implementation
        public virtual object Clone()
        {
            // MemberwiseClone is followed by replacing both sheathings, so the clone does not
            // share them with this object.
            SheathingPartList cloned = (SheathingPartList)this.MemberwiseClone();
            cloned.front = (Sheathing)this.front.Clone();
            cloned.back = (Sheathing)this.back.Clone();
            return cloned;
        }

        public virtual void Copy(SheathingPartList from)
        {
            if (null == from || this == from)
                return;

            // Values are copied into the existing Front and Back objects, which keep their
            // identity. Both sides of both objects must be non-null.
            this.Front.Copy(from.Front);
            this.back.Copy(from.Back);
        }

        #endregion
    } 
}
