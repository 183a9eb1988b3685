/*
 * Holds two 2D points for one shear line, each given a new Point2D by the constructor through
 * Initialize.
 */
using System;
using LormeNix.Geometry;
using LormeNix.Foundation.Units;
namespace LormeNix.DesignData
{
	[Serializable]
	public class ShearLine : ICloneable
	{
        #region Properties
		public Point2D fpt1
		{
			get{return _fpt1;}
			set{_fpt1 = value;}
        }

        public Point2D fpt2
		{
			get{return _fpt2;}
			set{_fpt2 = value;}
        }
        #endregion

        #region Methods
        public ShearLine()
		{
			Initialize();
        }

		public virtual void Initialize()
		{
			fpt1 = new Point2D();
			fpt2 = new Point2D();
		}

		public virtual void Copy(ShearLine from)
		{
			if ((from == null) || (this == from))
			{
				return ;
			}

			fpt1 = from.fpt1; // fpt1 is a copy value.
			fpt2 = from.fpt2; // fpt2 is a copy value.
        }

        /// <summary>
        /// Copy assigns the source's points as they are, whereas the clone gets the results of
        /// Point2D.Clone for both points and so does not share them with this line.
        /// </summary>
        public virtual Object Clone()
        {
            ShearLine that = (ShearLine)MemberwiseClone();
            that.fpt1 = (Point2D)fpt1.Clone();
            that.fpt2 = (Point2D)fpt2.Clone();
            return that;
        }
        #endregion

        Point2D _fpt1;
		Point2D _fpt2;
	}
}
