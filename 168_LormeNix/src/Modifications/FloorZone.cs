using System;

using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Pieces;
using System.Collections.Generic;

namespace LormeNix.Modifications
{
	/// <summary>
	/// We need another structure to hold each of the zones (Posi and non-Posi zones).
	/// </summary>
	[Serializable]
	public class FloorZone : ICloneable
	{		
		#region Fields

		/// <summary>
		/// determines if the web webpatt follows the Posi or the Chase
		/// </summary>
		private bool							posi;	
		/// <summary>
		/// popularly given the posi region line
		/// Is Left line </summary>
		private MLine							lineLeft;		
		/// <summary>
		/// the right line
		/// </summary>
		private MLine							lineRight	;	
		/// <summary>
		/// beginning with the right top point  </summary>
		private Point2D[]						fpoly	= new Point2D[4];
		/// <summary>
		/// The top lines (can be two)
		/// </summary>
		private MLine[]							lineTop	= new MLine[2];
		/// <summary>
		/// The lines that make up the bottom chord
		/// </summary>
		private MLine[]							lineBottom	= new MLine[2];
		/// <summary>
		/// The starting line for the web start
		/// </summary>
		private MLine[]							lineWebStart	= new MLine[2];
		/// <summary>
		/// The other posi web region
		/// </summary>
		private MLine[]							oppositePosiRegion	= new MLine[2];
		/// <summary>
		/// our structure to hold our generated web pattern information
		/// </summary>
		private WebPatInfo						webInfo = new WebPatInfo();
		
		#endregion Fields

		#region Properties
	
		public Point2D[] Fpoly
		{
			get { return fpoly; }
			set { fpoly = value; }
		}

		public bool Posi
		{
			get { return posi; }
			set { posi = value; }
		}

		public MLine LineLeft
		{
			get { return lineLeft; }
			set { lineLeft = value; }
		}
	
		public MLine LineRight
		{
			get { return lineRight; }
			set { lineRight = value; }
		}

		public MLine[] LineTop
		{
			get { return lineTop; }
			set { lineTop = value; }
		}

		public MLine[] LineBottom
		{
			get { return lineBottom; }
			set { lineBottom = value; }
		}
		
		public MLine[] LineWebStart
		{
			get { return lineWebStart; }
			set { lineWebStart = value; }
		}
	
		public MLine[] OppositePosiRegion
		{
			get { return oppositePosiRegion; }
			set { oppositePosiRegion = value; }
		}
		
		public WebPatInfo WebInfo
		{
			get { return webInfo; }
			set { webInfo = value; }
		}

		#endregion Properties		

		/// <summary>
		/// All four two-slot line arrays start out with null in both slots. Copy() and Reversed()
		/// both expect exactly two slots in each.
		/// </summary>
		public FloorZone()
		{
			for (int i = 0; i < 2; i++)
			{
				lineTop[i]				= null;
				lineBottom[i]			= null;
				lineWebStart[i]			= null;
				OppositePosiRegion[i]	= null;
			}
		}
	
		#region ICloneable Members

		public virtual object Clone()
		{
			// MemberwiseClone shares every array and reference, so each one is replaced below with
			// its own copy; without this, editing the clone would change the original zone.
			FloorZone	fz = (FloorZone)this.MemberwiseClone();
			fz.LineLeft			= (this.LineLeft == null ? null : (MLine)this.LineLeft.Clone());
			fz.LineRight		= (this.LineRight == null ? null : (MLine)this.LineRight.Clone());
			// Point2D elements are not cloned one by one. They are only separate from the source
			// if Point2D is a value type.
			fz.Fpoly			= (this.Fpoly == null ? null : (Point2D[])this.Fpoly.Clone());
			fz.webInfo			= (this.webInfo == null ? null : (WebPatInfo)this.webInfo.Clone());

			fz.lineTop			= (MLine[])this.lineTop.Clone();
			// Clone the lines in the array.
			for (int i = 0; i < this.lineTop.Length; i ++)
				fz.lineTop[i]	= (this.lineTop[i] == null ? null : (MLine)this.lineTop[i].Clone());
			fz.lineBottom		= (MLine[])this.lineBottom.Clone();
			// Clone the lines in the array.
			for (int i = 0; i < this.lineBottom.Length; i ++)
				fz.lineBottom[i]= (this.lineBottom[i] == null ? null : (MLine)this.lineBottom[i].Clone());
			fz.lineWebStart		= (MLine[])this.lineWebStart.Clone();
			// Clone the lines in the array.
			for (int i = 0; i < this.lineWebStart.Length; i ++)
				fz.lineWebStart[i]	= (this.lineWebStart[i] == null ? null : (MLine)this.lineWebStart[i].Clone());
			fz.OppositePosiRegion= (MLine[])this.OppositePosiRegion.Clone();
			// Clone the lines in the array.
			for (int i = 0; i < this.OppositePosiRegion.Length; i ++)
				fz.OppositePosiRegion[i]	= (this.OppositePosiRegion[i] == null ? null : (MLine)this.OppositePosiRegion[i].Clone());
			return	fz;
		}

		public virtual void Copy(FloorZone from)
		{
			if ((from == null) || (this == from))
				return;
			
			this.Posi				= from.Posi;
			// Lines are rebuilt as new MLine objects and then filled with Copy(), so this zone
			// never shares a line instance with from.
			this.Fpoly				= from.Fpoly == null ? null : (Point2D[])from.Fpoly.Clone();
			// This copies into the existing WebInfo, so it needs this.WebInfo to be non-null;
			// from.WebInfo being null leaves the values unchanged.
			this.WebInfo.Copy(from.WebInfo);
			this.LineLeft			= from.LineLeft != null	? new MLine() : null;
			if (this.LineLeft != null)
				this.LineLeft.Copy(from.LineLeft);
			this.LineRight			= from.LineRight != null	? new MLine() : null;
			if (this.LineRight != null)
				this.LineRight.Copy(from.LineRight);
			// Each loop runs over this zone's array length but indexes from's array, so from's
			// arrays must be at least as long.
			for (int i=0; i<this.LineTop.Length;i++)
			{
				this.LineTop[i]	= from.LineTop[i] == null		? null : new MLine();
				if (this.LineTop[i] != null)
					this.LineTop[i].Copy(from.LineTop[i]);
			}
			for (int i=0; i<this.lineBottom.Length;i++)
			{
				this.LineBottom[i]	= from.LineBottom[i] == null ? null : new MLine();
				if (this.LineBottom[i] != null)
					this.LineBottom[i].Copy(from.LineBottom[i]);
			}
			for (int i=0; i<this.lineWebStart.Length;i++)
			{
				this.LineWebStart[i]	= from.LineWebStart[i] == null ? null : new MLine();
				if (this.LineWebStart[i] != null)
					this.LineWebStart[i].Copy(from.LineWebStart[i]);
			}
			for (int i=0; i<this.OppositePosiRegion.Length; i++)
			{
				this.OppositePosiRegion[i]	= from.OppositePosiRegion[i] == null
						? null : new MLine();
				if (this.OppositePosiRegion[i] != null)
					this.OppositePosiRegion[i].Copy(from.OppositePosiRegion[i]);
			}
		}

		#endregion

		#region Reverse order

		/// <summary>
		/// Reverses the User Floor Zone object from left to right.  A new object is constructed and returned.
		/// </summary>
		/// <param name="span">The span of the truss.</param>
		/// <returns>A reversed FloorZone object.</returns>
		public FloorZone	Reversed(float span)
		{
			FloorZone	ufz			= new FloorZone();

			// Lines on the left.
			ufz.LineLeft			= this.LineRight;
			ufz.LineRight			= this.LineLeft;
			ufz.LineBottom[0]		= this.LineBottom[1];
			ufz.LineBottom[1]		= this.LineBottom[0];
			ufz.LineTop[0]			= this.LineTop[1];
			ufz.LineTop[1]			= this.LineTop[0];
			// Fpoly must have at least four points. Each X is mirrored as span - X and the order
			// is reversed, so the top-right start becomes the top-left. For example, with span
			// 240, a point at X 10 in slot 0 moves to X 230 in slot 3.
			for (int i=0; i<4;i++)
				ufz.Fpoly[3-i]		= new Point2D(span-this.Fpoly[i].X, this.Fpoly[i].Y) ;
			ufz.LineWebStart[0]		= this.LineWebStart[1];
			ufz.LineWebStart[1]		= this.LineWebStart[0];
			ufz.Posi				= this.Posi;
			ufz.OppositePosiRegion[0] = this.OppositePosiRegion[1];
			ufz.OppositePosiRegion[1] = this.OppositePosiRegion[0];
			ufz.WebInfo				= this.WebInfo.Reversed();
			
			return ufz;
		}
		#endregion
	}


	/// <summary>
	/// List of User Floor Zones.
	/// </summary>
	[Serializable]
	public class FloorZoneList:		ExtendedList<FloorZone>
	{
		public FloorZoneList()
		{
		}
	}
}
