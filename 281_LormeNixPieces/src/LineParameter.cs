using System;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Pieces
{
	/// <summary>
	/// A standard line parameter.
	/// </summary>
	[Serializable]
	public abstract class LineParameter : ICloneable, ISpecializedUndoRedoMemento
	{
		#region Data

		#region Public properties

		/// <summary>
		/// Type
		/// </summary>
		public abstract LineType type { get; }

		#endregion //Public properties

		#region Shortened Casting Methods

		/// <summary>
		/// If the line type is above (of another line) then this will return the cast object.
		/// </summary>
		public LineParamsAbove a { get { return (LineParamsAbove)this; } }
		/// <summary>
		/// If the line type is point slope then this will return the cast object.
		/// </summary>
		public LineParamsPointSlope ps { get { return (LineParamsPointSlope)this; } }
		/// <summary>
		/// If the line type is point to point then this will return the cast object.
		/// </summary>
		public LineParamsPointToPoint pp { get { return (LineParamsPointToPoint)this; } }
		/// <summary>
		/// If the line type is point to point perpendicular then this will return the cast object.
		/// </summary>
		public LineParamsPointToPointPerpendicular ppp { get { return (LineParamsPointToPointPerpendicular)this; } }
		/// <summary>
		/// If the line type is square cut with fixed length then this will return the cast object.
		/// </summary>
		public LineParamsSquareCutFixedLength sc_fixedlength { get { return (LineParamsSquareCutFixedLength)this; } }
		/// <summary>
		/// If the line type is square then this will return the cast object.
		/// </summary>
		public LineParamsSquare sq { get { return (LineParamsSquare)this; } }
		/// <summary>
		/// If the line type is perpendicular then this will return the cast object.
		/// </summary>
		public LineParamsPerpendicular p { get { return (LineParamsPerpendicular)this; } }
		/// <summary>
		/// If the line type is division then this will return the cast object.
		/// </summary>
		public LineParamsDivision d { get { return (LineParamsDivision)this; } }
		/// <summary>
		/// If the line type is stud then this will return the cast object.
		/// </summary>
		public LineParamsStud st { get { return (LineParamsStud)this; } }
		/// <summary>
		/// If the line type is scissor then this will return the cast object.
		/// </summary>
		public LineParamsScissorPost sc { get { return (LineParamsScissorPost)this; } }
		/// <summary>
		/// If the line type is horizontal and vertical then this will return the cast object.
		/// </summary>
		public LineParamsHorizontalAndVertical hv { get { return (LineParamsHorizontalAndVertical)this; } }
		/// <summary>
		/// If the line type is point to point square then this will return the cast object.
		/// </summary>
		public LineParamsPointToPointSquare pps { get { return (LineParamsPointToPointSquare)this; } }

		#endregion //Shortened Casting Methods

		#endregion //Data

		#region Methods

		#region Initialization

		/// <summary>
		/// Constructor
		/// </summary>
		public LineParameter()
		{
			// Calls the abstract Initialize from the base constructor, so subclass field
			// initializers have run but subclass constructor bodies have not.
			this.Initialize();
		}

		#endregion //Initialization

		#region Abstracts

		/// <summary>
		/// Initialize
		/// </summary>
		public abstract void Initialize();
		/// <summary>
		/// IsComplete
		/// </summary>
		/// <returns></returns>
		public abstract bool IsComplete();

		/// <summary>
		/// Automated undo/redo for line parameters
		/// </summary>
		public abstract UndoRedoMemento GetData();

		/// <summary>
		/// Sets the state of the line parameter to the previous one
		/// </summary>
		/// <param name="memento"></param>
		public abstract void SetData(UndoRedoMemento memento);

		#endregion //Abstracts

		#region Clone methods

		/// <summary>
		/// Clone
		/// </summary>
		public virtual object Clone()
		{
			// A shallow copy; subclasses replace their Parameter and MLine references with clones
			// after calling this.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// Copies the contents of another instance.
		/// </summary>
		/// <param name="from"></param>
		/// <remarks>This is a shallow copy. The parameters don't copy themselves.</remarks>
		public virtual void Copy(LineParameter from)
		{
		}

		#endregion	// Clone methods

		#endregion //Methods

	}
	#region LineParamsOrigin

	/// <summary>
	/// The most basic line parameter -- it defines the line going through the orign of the
	/// coordinate system.
	/// </summary>
	[Serializable]
	public class LineParamsOrigin : LineParameter
	{
		#region Data

		#region Public properties

		/// <summary>
		/// type
		/// </summary>
		public override LineType type { get { return LineType.ORIGIN; } }

		#endregion //Public properties

		#endregion //Data

		#region Methods

		#region Data Methods

		/// <summary>
		/// Automated undo/redo for line parameters
		/// Data will align with Initialize()
		/// </summary>
		public override UndoRedoMemento GetData()
		{
			// There is no state to record, so the empty memento is returned and SetData ignores
			// it.
			return UndoRedoMemento.Empty;
		}

		/// <summary>
		/// Sets the data given by the memento
		/// </summary>
		/// <param name="memento"></param>
		public override void SetData(UndoRedoMemento memento)
		{
		}

		#endregion	// Data Methods

		#region Overriden methods

		/// <summary>
		/// Initializes to a default condition
		/// </summary>
		public override void Initialize()
		{
		}
		/// <summary>
		/// Returns true if all the data fields that have to be valid are set, etc.
		/// </summary>
		public override bool IsComplete()
		{
			return true;
		}

		#endregion	// Overriden methods

		#endregion //Methods

	}

	#endregion (LineParamsOrigin)


	#region LineParamsAbove

	/// <summary>
	/// LineParamsAbove
	/// </summary>
	[Serializable]
	public class LineParamsAbove : LineParameter
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private Parameter _offset;
		/// <summary>
		/// The reference line this line is measured from; IsComplete needs it and its member to be
		/// set.
		/// </summary>
		private MLine _line1;

		#endregion //Private Data

		#region Public properties

		/// <summary>
		/// line1
		/// </summary>
		public MLine line1 { get { return _line1; } set { _line1 = value; } }
		/// <summary>
		/// offset
		/// </summary>
		public Parameter offset { get { return _offset; } set { _offset = value; } }
		/// <summary>
		/// type
		/// </summary>
		public override LineType type { get { return LineType.ABOVE; } }

		#endregion //Public properties

		#endregion //Data

		#region Methods

		#region Overriden Methods

		/// <summary>
		/// Initialize
		/// </summary>
		public override void Initialize()
		{
			// Clears the reference line, so a new instance is incomplete until line1 and its
			// member are set.
			line1 = null;

			// An existing offset is reset in place rather than replaced, so outside holders of the
			// same Parameter see the reset.
			if (offset == null)
				offset = new Parameter();
			offset.Set(0f, true);
		}
		/// <summary>
		///	IsComplete
		/// </summary>
		public override bool IsComplete()
		{
			// Complete only when the reference line exists and is tied to a member.
			return (_line1 != null) && (_line1.member != null);
		}

		/// <summary>
		/// Automated undo/redo for line parameters
		/// </summary>
		public override UndoRedoMemento GetData()
		{
			// The memento holds the current references, not copies, so later changes to these
			// objects also change the saved state.
			return new UndoRedoMemento(new object[] { _offset, _line1 });
		}

		/// <summary>
		/// Sets the data given by the memento
		/// </summary>
		/// <param name="memento"></param>
		public override void SetData(UndoRedoMemento memento)
		{
			// An empty state array, such as UndoRedoMemento.Empty, leaves this unchanged;
			// otherwise it must hold offset and then line1, in that order.
			if (((object[])memento.StateData).Length != 0)
			{
				offset = (Parameter)((object[])memento.StateData)[0];
				line1 = (MLine)((object[])memento.StateData)[1];
			}
		}

		#endregion	// Overriden Methods

		#region Clone methods

		/// <summary>
		/// Copies from another object.
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(LineParameter from)
		{
			if ((from == null) || (this == from))
				return;

			base.Copy(from);

			LineParamsAbove lp = from as LineParamsAbove;
			if (lp != null)
			{
				// The offset becomes null when the source's is null; otherwise the existing object
				// is reused or a new one made, then filled with the source values.
				this.offset = lp.offset == null ? null : (this.offset ?? new Parameter());
				if (this.offset != null)
					this.offset.Copy(lp.offset);
				// Same rule for line1: values are copied into this object's own MLine instead of
				// sharing the source's.
				this.line1 = lp.line1 == null ? null : (this.line1 ?? new MLine());
				if (this.line1 != null)
					this.line1.Copy(lp.line1);
			}
		}
		/// <summary>
		/// Clones this object.
		/// </summary>
		public override object Clone()
		{
			LineParamsAbove linePar = (LineParamsAbove)base.Clone();
			// The clone gets its own line and offset, so editing the clone does not change this
			// object.
			linePar._line1 = _line1 == null ? null : (MLine)_line1.Clone();
			linePar._offset = _offset == null ? null : (Parameter)_offset.Clone();
			return linePar;
		}

		#endregion	// Clone methods

		#endregion //Methods

	}
	/// <summary>
	/// LineParamsHorizontalAndVertical is a base class for linetypes which have horizontal and vertical offset.
	/// </summary>
	[Serializable]
	public abstract class LineParamsHorizontalAndVertical : LineParameter
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private Parameter _offset;

		#endregion //Private Data

		#region Public properties

		/// <summary>
		/// offset
		/// </summary>
		public Parameter offset { get { return _offset; } set { _offset = value; } }

		#endregion //Public properties

		#endregion //Data

		#region Methods

		#region Overriden methods

		/// <summary>
		/// Initializes this instance to default condition.
		/// </summary>
		public override void Initialize()
		{
			// The offset is reset to 0 in place if it already exists, otherwise created.
			if (offset == null)
				offset = new Parameter();
			offset.Set(0f, true);
		}
		/// <summary>
		///	IsComplete
		/// </summary>
		public override bool IsComplete()
		{
			// No reference line is needed, so this type is always complete.
			return true;
		}

		/// <summary>
		/// Automated undo/redo for line parameters
		/// </summary>
		public override UndoRedoMemento GetData()
		{
			// Saves the offset reference only; SetData expects it at index 0.
			return new UndoRedoMemento(new object[] { _offset });
		}

		/// <summary>
		/// Sets the data given by the memento
		/// </summary>
		/// <param name="memento"></param>
		public override void SetData(UndoRedoMemento memento)
		{
			if (((object[])memento.StateData).Length != 0)
			{
				// Restores the same Parameter instance that was saved, not a copy of it.
				offset = (Parameter)((object[])memento.StateData)[0];
			}
		}

		#endregion	// Overriden methods

		#region Clone methods

		/// <summary>
		/// Copies from another object.
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(LineParameter from)
		{
			if ((from == null) || (this == from))
				return;

			base.Copy(from);

			LineParamsHorizontalAndVertical lp = from as LineParamsHorizontalAndVertical;
			if (lp != null)
			{
				// A null offset in the source makes this one null; otherwise values are copied
				// into this object's own Parameter.
				this.offset = lp.offset == null ? null : (this.offset ?? new Parameter());
				if (this.offset != null)
					this.offset.Copy(lp.offset);
			}
		}
		/// <summary>
		/// Clones this object.
		/// </summary>
		public override object Clone()
		{
			LineParamsHorizontalAndVertical linePar = (LineParamsHorizontalAndVertical)base.Clone();
			// Only the offset needs a deep copy; base.Clone has already copied everything else.
			linePar._offset = _offset == null ? null : (Parameter)_offset.Clone();
			return linePar;
		}

		#endregion	// Clone methods

		#endregion //Methods

	}

	/// <summary>
	/// LineParamsHorizontal
	/// </summary>
	[Serializable]
	public class LineParamsHorizontal : LineParamsHorizontalAndVertical
	{
		#region Properties

		/// <summary>
		/// type
		/// </summary>
		public override LineType type { get { return LineType.HORIZONTAL; } }

		#endregion //Properties
	}
	/// <summary>
	/// LineParamsVertical
	/// </summary>
	[Serializable]
	public class LineParamsVertical : LineParamsHorizontalAndVertical
	{
		#region Properties

		/// <summary>
		/// type
		/// </summary>
		public override LineType type { get { return LineType.VERTICAL; } }

		#endregion //Properties
	}

	#endregion (LineParamsAbove)


	#region LineParamsPointSlope

	/// <summary>
	/// LineParamsPointSlope
	/// </summary>
	[Serializable]
	public class LineParamsPointSlope : LineParameter
	{

		#region Data

		#region Private Methods

		/// <summary>
		/// Private data
		/// </summary>
		private Parameter _slope;
		/// <summary>
		/// voffset and VerticalOffset are two names for this same field.
		/// </summary>
		private Parameter _verticalOffset;
		private MLine _line1;
		private MLine _line2;

		#endregion //Private Methods

		#region Public

		/// <summary>
		/// line1
		/// </summary>
		public MLine line1 { get { return _line1; } set { _line1 = value; } }
		/// <summary>
		/// line2
		/// </summary>
		public MLine line2 { get { return _line2; } set { _line2 = value; } }
		/// <summary>
		/// slope
		/// </summary>
		public Parameter slope { get { return _slope; } set { _slope = value; } }
		/// <summary>
		/// VerticalOffset
		/// </summary>
		public Parameter VerticalOffset { get { return _verticalOffset; } set { _verticalOffset = value; } }
		/// <summary>
		/// voffset
		/// </summary>
		public Parameter voffset { get { return _verticalOffset; } set { _verticalOffset = value; } }
		/// <summary>
		/// type
		/// </summary>
		public override LineType type { get { return LineType.POINTSLOPED; } }

		#endregion //Public

		#endregion //Data

		#region Methods

		#region Overriden methods

		/// <summary>
		/// Initializes this instance to default condition.
		/// </summary>
		public override void Initialize()
		{
			// Creates fresh lines, unlike LineParamsAbove, which clears its line; IsComplete still
			// stays false until both members are set.
			line1 = new MLine();
			line2 = new MLine();

			if (slope == null)
				slope = new Parameter();
			// Slope and vertical offset are reset to 0 in place when they already exist.
			slope.Set(0f, true);

			if (voffset == null)
				voffset = new Parameter();
			voffset.Set(0f, true);
		}
		/// <summary>
		///	IsComplete
		/// </summary>
		public override bool IsComplete()
		{
			// Both reference lines and both of their members must be set.
			return (_line1 != null) && (_line2 != null) &&
				(_line1.member != null) && (_line2.member != null);
		}

		/// <summary>
		/// Automated undo/redo for line parameters
		/// </summary>
		public override UndoRedoMemento GetData()
		{
			// The order slope, vertical offset, line1, line2 must match the indexes read in
			// SetData.
			return new UndoRedoMemento(new object[] { _slope, _verticalOffset, _line1, _line2 });
		}

		/// <summary>
		/// Sets the data given by the memento
		/// </summary>
		/// <param name="memento"></param>
		public override void SetData(UndoRedoMemento memento)
		{
			// A non-empty array must hold all four entries, or the index reads below throw.
			if (((object[])memento.StateData).Length != 0)
			{
				_slope = (Parameter)((object[])memento.StateData)[0];
				_verticalOffset = (Parameter)((object[])memento.StateData)[1];
				_line1 = (MLine)((object[])memento.StateData)[2];
				_line2 = (MLine)((object[])memento.StateData)[3];
			}
		}

		#endregion	// Overriden methods

		#region Clone Methods

		/// <summary>
		/// Copies from another object.
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(LineParameter from)
		{
			if ((from == null) || (this == from))
				return;

			base.Copy(from);

			LineParamsPointSlope lp = from as LineParamsPointSlope;
			if (lp != null)
			{
				// Each member becomes null when the source's is null, otherwise gets its own
				// instance filled with the source values.
				this.line1 = lp.line1 == null ? null : (this.line1 ?? new MLine());
				if (this.line1 != null)
					this.line1.Copy(lp.line1);
				this.line2 = lp.line2 == null ? null : (this.line2 ?? new MLine());
				if (this.line2 != null)
					this.line2.Copy(lp.line2);
				this.slope = lp.slope == null ? null : (this.slope ?? new Parameter());
				if (this.slope != null)
					this.slope.Copy(lp.slope);
				this.voffset = lp.voffset == null ? null : (this.voffset ?? new Parameter());
				if (this.voffset != null)
					this.voffset.Copy(lp.voffset);
			}
		}
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			LineParamsPointSlope linePar = (LineParamsPointSlope)base.Clone();
			linePar._line1 = _line1 == null ? null : (MLine)_line1.Clone();
			linePar._line2 = _line2 == null ? null : (MLine)_line2.Clone();
			// The vertical offset is cloned once; voffset refers to the same field.
			linePar._verticalOffset = _verticalOffset == null ? null : (Parameter)_verticalOffset.Clone();
			linePar._slope = _slope == null ? null : (Parameter)_slope.Clone();
			return linePar;
		}

		#endregion	// Clone methods

		#endregion //Methods

	}

	#endregion (LineParamsPointSlope)


	#region LineParamsWith4Lines

	/// <summary>
	/// LineParamsWith4Lines is a base class for line types which define the line
	/// in terms of four sections.
	/// </summary>
	[Serializable]
	public abstract class LineParamsWith4Lines : LineParameter
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private MLine _line1;
		/// <summary>
		/// The four lines together define this line; IsComplete needs all four lines and their
		/// members.
		/// </summary>
		private MLine _line2;
		private MLine _line3;
		private MLine _line4;

		#endregion //Private Data

		#region Public properties

		/// <summary>
		/// type
		/// </summary>
		public abstract override LineType type { get; }
		/// <summary>
		/// line1
		/// </summary>
		public MLine line1 { get { return _line1; } set { _line1 = value; } }
		/// <summary>
		/// line2
		/// </summary>
		public MLine line2 { get { return _line2; } set { _line2 = value; } }
		/// <summary>
		/// line3
		/// </summary>
		public MLine line3 { get { return _line3; } set { _line3 = value; } }
		/// <summary>
		/// line4
		/// </summary>
		public MLine line4 { get { return _line4; } set { _line4 = value; } }

		#endregion //Public properties

		#endregion //Data

		#region Methods

		#region Overriden methods

		/// <summary>
		/// Initializes this instance to default condition.
		/// </summary>
		public override void Initialize()
		{
			// Every line is replaced with a new MLine, so old references are dropped, not reset.
			line1 = new MLine();
			line2 = new MLine();
			line3 = new MLine();
			line4 = new MLine();
		}
		/// <summary>
		///	IsComplete
		/// </summary>
		public override bool IsComplete()
		{
			// Incomplete if any of the four lines or its member is missing.
			return (_line1 != null) &&
			(_line2 != null) &&
			(_line3 != null) &&
			(_line4 != null) &&
			(_line1.member != null) &&
			(_line2.member != null) &&
			(_line3.member != null) &&
			(_line4.member != null);
		}

		#endregion	// Overriden methods

		#region Clone Methods

		/// <summary>
		/// Copies from another object.
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(LineParameter from)
		{
			if ((from == null) || (this == from))
				return;

			base.Copy(from);

			LineParamsWith4Lines lp = from as LineParamsWith4Lines;
			if (lp != null)
			{
				// Each line is filled in place when both sides have one, and becomes null when the
				// source's is null.
				this.line1 = lp.line1 == null ? null : (this.line1 ?? new MLine());
				if (this.line1 != null)
					this.line1.Copy(lp.line1);
				this.line2 = lp.line2 == null ? null : (this.line2 ?? new MLine());
				if (this.line2 != null)
					this.line2.Copy(lp.line2);
				this.line3 = lp.line3 == null ? null : (this.line3 ?? new MLine());
				if (this.line3 != null)
					this.line3.Copy(lp.line3);
				this.line4 = lp.line4 == null ? null : (this.line4 ?? new MLine());
				if (this.line4 != null)
					this.line4.Copy(lp.line4);
			}
		}
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			// The base clone is shallow, so each of the four lines is cloned to give the copy its
			// own lines.
			LineParamsWith4Lines linePar = (LineParamsWith4Lines)base.Clone();
			linePar._line1 = _line1 == null ? null : (MLine)_line1.Clone();
			linePar._line2 = _line2 == null ? null : (MLine)_line2.Clone();
			linePar._line3 = _line3 == null ? null : (MLine)_line3.Clone();
			linePar._line4 = _line4 == null ? null : (MLine)_line4.Clone();
			return linePar;
		}
		#endregion	// Clone Methods

		#endregion //Methods
	}

	/// <summary>
	/// LineParamsPointToPoint
	/// </summary>
	[Serializable]
	public class LineParamsPointToPoint : LineParamsWith4Lines
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private Parameter _offset;

		#endregion //Private Data

		#region Public properties

		/// <summary>
		/// offset
		/// </summary>
		public Parameter offset { get { return _offset; } set { _offset = value; } }
		/// <summary>
		/// line
		/// </summary>
		public override LineType type
		{
			get
			{
				// Reports UNDEFINED only when line1 is null; the other three lines are not
				// checked.
				if (line1 == null)
					return LineType.LINE_UNDEFINED;
				else
					return LineType.POINTTOPOINT;
			}
		}

		#endregion //Public properties

		#endregion //Data

		#region Methods

		#region Overriden methods

		/// <summary>
		/// Initializes this instance to default condition.
		/// </summary>
		public override void Initialize()
		{
			// The four lines are created by base.Initialize before the offset is set.
			base.Initialize();
			if (offset == null)
				offset = new Parameter();
			offset.Set(0f, true);
		}

		/// <summary>
		/// Automated undo/redo for line parameters
		/// </summary>
		public override UndoRedoMemento GetData()
		{
			// The order offset, then line1 to line4, must match the indexes read in SetData.
			return new UndoRedoMemento(new object[] { _offset, line1, line2, line3, line4 });
		}

		/// <summary>
		/// Sets the data given by the memento
		/// </summary>
		/// <param name="memento"></param>
		public override void SetData(UndoRedoMemento memento)
		{
			// A non-empty array must hold all five entries in the saved order.
			if (((object[])memento.StateData).Length != 0)
			{
				offset = (Parameter)((object[])memento.StateData)[0];
				line1 = (MLine)((object[])memento.StateData)[1];
				line2 = (MLine)((object[])memento.StateData)[2];
				line3 = (MLine)((object[])memento.StateData)[3];
				line4 = (MLine)((object[])memento.StateData)[4];
			}
		}

		#endregion	// Overriden methods

		#region Clone Methods

		/// <summary>
		/// Copies from another object.
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(LineParameter from)
		{
			if ((from == null) || (this == from))
				return;

			// base.Copy copies the four lines; only the offset is handled here.
			base.Copy(from);

			LineParamsPointToPoint lp = from as LineParamsPointToPoint;
			if (lp != null)
			{
				// A null source offset gives a null offset; otherwise values are copied into this
				// object's own Parameter.
				this.offset = lp.offset == null ? null : (this.offset ?? new Parameter());
				if (this.offset != null)
					this.offset.Copy(lp.offset);
			}
		}
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			LineParamsPointToPoint linePar = (LineParamsPointToPoint)base.Clone();
			// The four lines were already cloned by the base class; only the offset is added here.
			linePar._offset = _offset == null ? null : (Parameter)_offset.Clone();
			return linePar;
		}
		#endregion	// Clone Methods

		#endregion //Methods
	}
	/// <summary>
	/// LineParamsPointToPointPerpendicular
	/// </summary>
	[Serializable]
	public class LineParamsPointToPointPerpendicular : LineParamsWith4Lines
	{
		#region Data

		#region Private Data

		/// <summary>
		/// Private data
		/// </summary>
		private Parameter _length;

		#endregion //Private Data

		#region Public properties

		/// <summary>
		/// length
		/// </summary>
		public Parameter length { get { return _length; } set { _length = value; } }
		/// <summary>
		/// type
		/// </summary>
		public override LineType type
		{
			get
			{
				// UNDEFINED only when line1 is null, the same rule as the point to point type.
				if (line1 == null)
					return LineType.LINE_UNDEFINED;
				else
					return LineType.POINTTOPOINTPERP;
			}
		}

		#endregion //Public properties

		#endregion //Data

		#region Methods

		#region Overriden methods

		/// <summary>
		/// Initializes this instance to default condition.
		/// </summary>
		public override void Initialize()
		{
			// The base creates the four lines; then the length is reset to 0 in place or created.
			base.Initialize();
			if (length == null)
				length = new Parameter();
			length.Set(0f, true);
		}

		/// <summary>
		/// Automated undo/redo for line parameters
		/// </summary>
		public override UndoRedoMemento GetData()
		{
			// The length is saved at index 0, ahead of the four lines, matching SetData.
			return new UndoRedoMemento(new object[] { _length, line1, line2, line3, line4 });
		}

		/// <summary>
		/// Sets the data given by the memento
		/// </summary>
		/// <param name="memento"></param>
		public override void SetData(UndoRedoMemento memento)
		{
			// A non-empty array must hold five entries, or the reads below throw.
			if (((object[])memento.StateData).Length != 0)
			{
				length = (Parameter)((object[])memento.StateData)[0];
				line1 = (MLine)((object[])memento.StateData)[1];
				line2 = (MLine)((object[])memento.StateData)[2];
				line3 = (MLine)((object[])memento.StateData)[3];
				line4 = (MLine)((object[])memento.StateData)[4];
			}
		}

		#endregion	// Overriden methods

		#region Clone Methods

		/// <summary>
		/// Copies from another object.
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(LineParameter from)
		{
			if ((from == null) || (this == from))
				return;

			base.Copy(from);

			LineParamsPointToPointPerpendicular lp = from as LineParamsPointToPointPerpendicular;
			if (lp != null)
			{
				// Copies into this object's own length Parameter, or makes it null when the
				// source's is null.
				this.length = lp.length == null ? null : (this.length ?? new Parameter());
				if (this.length != null)
					this.length.Copy(lp.length);
			}
		}
		/// <summary>
		/// Clones this instance.
		/// </summary>
		public override object Clone()
		{
			LineParamsPointToPointPerpendicular linePar = (LineParamsPointToPointPerpendicular)base.Clone();
			// Only the length is cloned here; the four lines were cloned by the base class.
			linePar._length = _length == null ? null : (Parameter)_length.Clone();
			return linePar;
		}
		#endregion	// Clone Methods

		#endregion //Methods
	}
	#endregion (LineParamsWith4Lines)
}
