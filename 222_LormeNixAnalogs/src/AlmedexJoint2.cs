///****************************************************************
///  ANALOG
///****************************************************************
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Geometry;
using LormeNix.Geometry.Interfaces;
using LormeNix.Persistence.Utilities;
using LormeNix.Pieces;
using LormeNix.Pieces.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.Analogs
{
	/// <summary>
	/// Abstract joint base holding position, incline, fixity, members with their end numbers,
	/// bearings and constraints. It supports cloning, field copying and undo snapshots.
	/// </summary>
	[Serializable]
	public abstract class AlmedexJoint2 : IJoint2, ICloneable
	{
		#region CONSTANTS
		// maximum number of ICFAIL_FLAGS
		public const int MAX_FAIL_FLAGS = 2;
		#endregion

		#region CLASS DATA
		private int _iD;
		private bool _isFixedX;   // false if no Displacement in X direction
		private bool _isFixedY;   // false if no Displacement in Y direction
		private bool _isFixedZ;   // false if no Displacement in Z direction
		/// <summary>
		/// _sin and _cos hold the sine and cosine of the incline; Initialize sets 0 and 1, which is
		/// horizontal.
		/// </summary>
		private float _sin;    // angle of incline from horizontal (-) or (+)
		private float _cos;   // angle of incline from horizontal (-) or (+)
		private Point2D _point;  // point in panel coordinate system
		private Point2D _pointSpliceCenter;
		private IJointType _jointType;
		private List<int> _memberEnds;   // member end number at that joint
		private List<IBearingInfo> _bearingInfo;
		private MemberCollection _members;
		/// <summary>
		/// The constraints and print coordinate are not serialized. On deserialization, Initialize
		/// resets them to null or default. The undo snapshot does not hold them either, and
		/// restoring one clears them.
		/// </summary>
		[NonSerialized]
		private JointConstraint _constraintX;
		[NonSerialized]
		private JointConstraint _constraintY;
		[NonSerialized]
		private JointConstraint _constraintZ;
		[NonSerialized]
		private Point2D _pointPrintCoord;
		#endregion

		#region ABSTRACT INTERFACE
		public abstract JointLockStatus JointLockStatus { get; }
		public abstract bool IsGravityBearing { get; }
		public abstract string Label { get; set; }
		public abstract bool IsGeneralExtendedChordBearingJoint { get; set; }
		#endregion

		#region PUBLIC INTERFACE
		public int iID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		public MemberCollection mpArray
		{
			get { return _members; }
			set { _members = value; }
		}
		/// <summary>
		/// mp and mpArray read and write the same field, so setting either replaces the collection
		/// seen through both.
		/// </summary>
		public MemberCollection mp
		{
			get { return _members; }
			set { _members = value; }
		}
		/// <summary>
		/// Returns 0 for a null collection, whereas Members reads mp.Count and needs a non-null
		/// collection.
		/// </summary>
		public int nMbrs
		{
			get { return (_members == null) ? 0 : _members.Count; }
		}
		public List<int> iMend
		{
			get { return _memberEnds; }
			set { _memberEnds = value; }
		}
		public IJointType iType
		{
			get { return _jointType; }
			set { _jointType = value; }
		}

		public IJointType JointType
		{
			get { return this.iType; }
		}
		public bool isFixedX
		{
			get { return _isFixedX; }
			set { _isFixedX = value; }
		}
		public bool isFixedY
		{
			get { return _isFixedY; }
			set { _isFixedY = value; }
		}
		public bool isFixedZ
		{
			get { return _isFixedZ; }
			set { _isFixedZ = value; }
		}
		public float fSin
		{
			get { return _sin; }
			set { _sin = value; }
		}
		public float fCos
		{
			get { return _cos; }
			set { _cos = value; }
		}
		public Point2D fpt
		{
			get { return _point; }
			set { _point = value; }
		}
		public Point2D fptSpliceCenter
		{
			get { return _pointSpliceCenter; }
			set { _pointSpliceCenter = value; }
		}
		public Point2D fPrintCoord
		{
			get { return _pointPrintCoord; }
			set { _pointPrintCoord = value; }
		}
		/// <summary>
		/// The getter creates an empty list when the field is null, e.g. after a null was assigned
		/// or restored. nBrgs only reads the field and so reports 0 without creating one.
		/// </summary>
		public List<IBearingInfo> brgInfo
		{
			get
			{
				if (_bearingInfo == null)
					_bearingInfo = new List<IBearingInfo>();
				return _bearingInfo;
			}
			set { _bearingInfo = value; }
		}
		public int nBrgs
		{
			get { return (_bearingInfo == null) ? 0 : _bearingInfo.Count; }
		}

		public JointConstraint ConstraintX
		{
			get { return _constraintX; }
			set { _constraintX = value; }
		}
		public JointConstraint ConstraintY
		{
			get { return _constraintY; }
			set { _constraintY = value; }
		}
		public JointConstraint ConstraintZ
		{
			get { return _constraintZ; }
			set { _constraintZ = value; }
		}

		Point2D IJoint2.Point
		{
			get { return fpt; }
		}

		/// <summary>
		/// exposes the joint's members
		/// </summary>
		public IEnumerable<IMember> Members
		{
			// The iterator runs lazily and re-reads mp and its Count on every step, so it sees
			// changes made to the collection between steps.
			get
			{
				for (int i = 0; i < this.mp.Count; i++)
				{
					yield return mp[i];
				}
			}
		}
		#endregion

		#region CONSTRUCTION
		public AlmedexJoint2()
		{
			Initialize();
		}

		/// <summary>
		/// initializes safe basic state - avoids use of derived class functionality
		/// </summary>
		public virtual void Initialize()
		{
			// joint id value
			iID = 0;
			// no displacement in any direction
			isFixedX = false;
			isFixedY = false;
			isFixedZ = false;
			// ends of members at this joint
			iMend = new List<int>();
			// angle of incline (from horizontal)
			fSin = 0.0f;
			// Sine 0 with cosine 1 describes a horizontal joint (angle 0).
			fCos = 1.0f;
			// joint coords for work point
			fPrintCoord = default(Point2D);
			// point in the panel points system
			fpt = default(Point2D);
			// point in the scaled drawing coordinate system for center line of splice plate
			fptSpliceCenter = default(Point2D);
			// bearing Information list
			brgInfo = new List<IBearingInfo>();
			// member array at this joint
			mpArray = new MemberCollection();
			// joint type
			iType = null;
			// Null constraints mean none is applied; Clone and Copy both treat null as that case.
			ConstraintX = null;
			ConstraintY = null;
			ConstraintZ = null;

		}
		/// <summary>
		/// After MemberwiseClone, the bearing, member and member-end lists are replaced so the two
		/// joints do not share list objects. The joint type and constraints are replaced with their
		/// own Clone results. mpArray must be non-null here.
		/// </summary>
		public virtual object Clone()
		{
			AlmedexJoint2 cpy = (AlmedexJoint2)this.MemberwiseClone();
			cpy.brgInfo = CloneHelper.ShallowClone(this.brgInfo);
			cpy.mpArray = (MemberCollection)this.mpArray.ShallowClone();
			cpy.iMend = CloneHelper.ShallowClone(this.iMend);
			cpy.iType = (this.iType == null) ? null : (IJointType)this.iType.Clone();
			cpy.ConstraintX = (this.ConstraintX == null) ? null : (JointConstraint)this.ConstraintX.Clone();
			cpy.ConstraintY = (this.ConstraintY == null) ? null : (JointConstraint)this.ConstraintY.Clone();
			cpy.ConstraintZ = (this.ConstraintZ == null) ? null : (JointConstraint)this.ConstraintZ.Clone();
			return cpy;
		}

		/// <summary>
		/// Refills this joint's existing lists through Clear and AddRange, so code holding those
		/// list objects sees the new contents. iType is not copied by this method.
		/// </summary>
		public virtual void Copy(AlmedexJoint2 from)
		{
			if (from == null || this == from)
				return;
			iID = from.iID;
			isFixedX = from.isFixedX;
			isFixedY = from.isFixedY;
			isFixedZ = from.isFixedZ;
			fSin = from.fSin;
			fCos = from.fCos;

			// bearing info
			brgInfo.Clear();
			brgInfo.AddRange(from.brgInfo);

			// members
			mpArray.Clear();
			mpArray.AddRange(from.mpArray);

			// member ends
			iMend.Clear();
			iMend.AddRange(from.iMend);

			fpt = from.fpt;
			fPrintCoord = from.fPrintCoord;
			fptSpliceCenter = from.fptSpliceCenter;
			// Each constraint has three cases. A null source clears it. A null target receives a
			// clone. Otherwise the existing object is copied into in place, so it keeps its
			// identity.
			if (from.ConstraintX == null)
				ConstraintX = null;
			else if (ConstraintX == null)
				ConstraintX = (JointConstraint)from.ConstraintX.Clone();
			else
				ConstraintX.Copy(from.ConstraintX);
			if (from.ConstraintY == null)
				ConstraintY = null;
			else if (ConstraintY == null)
				ConstraintY = (JointConstraint)from.ConstraintY.Clone();
			else
				ConstraintY.Copy(from.ConstraintY);
			if (from.ConstraintZ == null)
				ConstraintZ = null;
			else if (ConstraintZ == null)
				ConstraintZ = (JointConstraint)from.ConstraintZ.Clone();
			else
				ConstraintZ.Copy(from.ConstraintZ);
		}

		/// <summary>
		/// Initialize runs before stored fields are applied. The lists therefore exist, and the
		/// non-serialized constraints and print coordinate start as null or default.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
		#endregion

		#region IMementoSupport Members
		/// <summary>
		/// Concatenates the reference queue and then the value queue into one array and records the
		/// split point. In this base class that is 3 reference entries followed by 9 value entries,
		/// giving a 12-slot array with AllValueTypesFromIndex 3.
		/// </summary>
		public UndoRedoMemento GetData()
		{
			Queue referenceTypes = UndoReferenceTypeData;
			Queue valueTypes = UndoValueTypeData;
			int refCount = referenceTypes.Count;
			int valueCount = valueTypes.Count;
			object[] state = new object[refCount + valueCount];
			Array.Copy(referenceTypes.ToArray(), 0, state, 0, refCount);
			Array.Copy(valueTypes.ToArray(), 0, state, refCount, valueCount);
			return new UndoRedoMemento(state) { AllValueTypesFromIndex = refCount };
		}
		/// <summary>
		/// Splits the array at AllValueTypesFromIndex and hands each part to its setter. The
		/// setters dequeue in the order the getters enqueued, so overrides must keep that order on
		/// both sides.
		/// </summary>
		public void SetData(UndoRedoMemento memento)
		{
			// extract reference type data - in same order it was retrieved
			Queue referenceTypes = new Queue();
			for (int i = 0; i < memento.AllValueTypesFromIndex; i++)
				referenceTypes.Enqueue(memento.StateData[i]);
			UndoReferenceTypeData = referenceTypes;
			// extract value type data - in same order it was retrieved
			Queue valueTypes = new Queue();
			for (int i = memento.AllValueTypesFromIndex; i < memento.StateData.Length; i++)
				valueTypes.Enqueue(memento.StateData[i]);
			UndoValueTypeData = valueTypes;
		}
		protected virtual Queue UndoReferenceTypeData
		{
			get
			{
				Queue result = new Queue(20);
				// The joint type is stored by reference. The bearing and member lists are copied, so
				// later edits to the live lists do not change the snapshot.
				result.Enqueue(_jointType);
				// The bearing and member lists are copied, so later edits to the live lists do not
				// change the snapshot.
				result.Enqueue((_bearingInfo == null) ? null : CloneHelper.ShallowClone(_bearingInfo));
				result.Enqueue((_members == null) ? null : (MemberCollection)_members.ShallowClone());
				return result;
			}
			set
			{
				// The stored lists are copied again on restore, so the live joint never shares
				// them with the memento and the same memento can be applied more than once.
				_jointType = (IJointType)value.Dequeue();
				List<IBearingInfo> bearings = (List<IBearingInfo>)value.Dequeue();
				_bearingInfo = (bearings == null) ? null : CloneHelper.ShallowClone(bearings);
				MemberCollection members = (MemberCollection)value.Dequeue();
				_members = (members == null) ? null : (MemberCollection)members.ShallowClone();
				// These are not part of the snapshot, so a restore resets them rather than keeping
				// values that may not match the restored state.
				_constraintX = null;
				_constraintY = null;
				_constraintZ = null;
				_pointPrintCoord = default(Point2D);
			}
		}
		protected virtual Queue UndoValueTypeData
		{
			get
			{
				Queue result = new Queue(12);
				// Member ends are stored as an array rather than the live list, so later edits to
				// the list do not alter the snapshot.
				result.Enqueue(UndoRedoMemento.ToArraySafe(_memberEnds));
				result.Enqueue(_iD);
				result.Enqueue(_isFixedX);
				result.Enqueue(_isFixedY);
				result.Enqueue(_isFixedZ);
				result.Enqueue(_sin);
				result.Enqueue(_cos);
				result.Enqueue(_point);
				result.Enqueue(_pointSpliceCenter);
				return result;
			}
			set
			{
				// Each unboxing cast must meet the type enqueued at the same position; a mismatch
				// in order throws InvalidCastException.
				_memberEnds = UndoRedoMemento.ToListSafe((int[])value.Dequeue());
				_iD = (int)value.Dequeue();
				_isFixedX = (bool)value.Dequeue();
				_isFixedY = (bool)value.Dequeue();
				_isFixedZ = (bool)value.Dequeue();
				_sin = (float)value.Dequeue();
				_cos = (float)value.Dequeue();
				_point = (Point2D)value.Dequeue();
				_pointSpliceCenter = (Point2D)value.Dequeue();
			}
		}
		#endregion
	}
}
