/*
 * Holds subfloor settings on top of SpringConstant: whether a subfloor exists, its material, its
 * thickness as text and as a number, the REIPerp, REAPerp, REIPara and REAPara values, and whether
 * it is nailed. Initialize resets them to defaults, and Copy transfers them from another SubFloor
 * after the base part.
 */
using System;

namespace LormeNix.Defaults
{
	[Serializable]
    public class SubFloor : SpringConstant
    {
        bool exists;
        string material;
        string stringThick;
        double doubleThick;
        double rEIPerp;
        double rEAPerp;
        double rEIPara;
        double rEAPara;
        bool nailed;

        public bool Exists { get { return exists; } set { exists = value; } }
        public string Material { get { return material; } set { material = value; } }
        public string StringThick { get { return stringThick; } set { stringThick = value; } }
        public double DoubleThick { get { return doubleThick; } set { doubleThick = value; } }
        public double REIPerp { get { return rEIPerp; } set { rEIPerp = value; } }
        public double REAPerp { get { return rEAPerp; } set { rEAPerp = value; } }
        public double REIPara { get { return rEIPara; } set { rEIPara = value; } }
        public double REAPara { get { return rEAPara; } set { rEAPara = value; } }
        public bool Nailed { get { return nailed; } set { nailed = value; } }

		/// <summary>
		/// Initialize is not called here, unlike in the bool constructor, so the fields keep their
		/// language defaults of false, null and zero.
		/// </summary>
		public SubFloor()
		{
		}

		public SubFloor(bool exist)
		{
			this.Initialize();
			this.Exists = exist;
		}

        public override void Initialize()
        {
			base.Initialize();
            this.Exists=false;
            this.Material = "";
            this.StringThick = "";
            // Numeric fields start at Single.MinValue, widened to double, rather than at zero.
            this.DoubleThick = Single.MinValue;
            this.REIPerp = Single.MinValue;
            this.REAPerp = Single.MinValue;
            this.REIPara = Single.MinValue;
            this.REAPara = Single.MinValue;
            this.Nailed = false;
        }
		
		public override void Copy(SpringConstant from)
		{
			// A null source or a copy onto itself does nothing, so this object is left unchanged.
			if ( (from == null) || ( ReferenceEquals(this, from) ) )
				return;
			//copy base class provisions
			base.Copy(from);
			// When from is a SpringConstant but not a SubFloor, only the base part copied above
			// changes, and the subfloor fields keep their values.
			SubFloor fromS = from as SubFloor;
            if (null != fromS)
            {
                this.Exists = fromS.Exists; //boolean
                this.Material = fromS.Material;
                this.StringThick = fromS.StringThick;
                this.DoubleThick = fromS.DoubleThick;
                this.REIPerp = fromS.REIPerp;
                this.REAPerp = fromS.REAPerp;
                this.REIPara = fromS.REIPara;
                this.REAPara = fromS.REAPara;
                this.Nailed = fromS.Nailed;
            }

		}
	}
}
