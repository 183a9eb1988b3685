/*
 * Pairs two MLine objects, each carrying a geometric Line and a Member. Shortcut properties read
 * and write those parts directly. Copy writes values into the two lines this instance already
 * owns, while Clone produces a separate instance with its own cloned lines.
 */
using System;

using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace LormeNix.Pieces
{
	[Serializable]
	public class MLinePoint : ICloneable
	{
		//-------------------------------------------------
		// Constructor

		public MLinePoint()																							{ _line0 = new MLine();
																					  _line1 = new MLine(); }

		//-------------------------------------------------
		// Data Interface

		public MLine mline0																							{ get { return _line0; }
																					  set { _line0 = value; } }
		public MLine mline1																							{ get { return _line1; }
																					  set { _line1 = value; } }
		public Line line0																							{ get { return _line0.ln; }
																					  set { _line0.ln = value; } }
		public Line line1																							{ get { return _line1.ln; }
																					  set { _line1.ln = value; } }
		public Member mem0																							{ get { return _line0.member; }
																					  set { _line0.member = value; } }
		public Member mem1																							{ get { return _line1.member; }
																					  set { _line1.member = value; } }
		//-------------------------------------------------
		// ICloneable Overrides
		//-------------------------------------------------
		public virtual void Copy(MLinePoint from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			// Values are copied into the existing lines rather than sharing the source's MLine
			// objects, so the two points stay independent.
			_line0.Copy(from.mline0);
			_line1.Copy(from.mline1);
		}

		public virtual object Clone()
		{
			// MemberwiseClone would share both MLine references, so each one is replaced by its
			// own clone. A null line stays null.
			MLinePoint mlp = (MLinePoint) MemberwiseClone();

			mlp._line0 = (_line0 == null) ? null : (MLine) _line0.Clone();
			mlp._line1 = (_line1 == null) ? null : (MLine) _line1.Clone();
			return mlp;
		}

		//-------------------------------------------------
		// Member Variables
		//-------------------------------------------------
		private MLine _line0;
		private MLine _line1;
	}
}
