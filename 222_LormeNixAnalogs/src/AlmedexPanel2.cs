///*****************************************************************************
///  ANALOG
///*****************************************************************************
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Interfaces;
using LormeNix.Geometry.Utilities;
using LormeNix.Persistence.Utilities;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace LormeNix.Analogs
{
	/// <summary>
	/// Abstract panel holding its number, side, design type and loading type. Derived classes
	/// supply the joint locations and brace count. Cloning, field copying and undo snapshots are
	/// supported.
	/// </summary>
	[Serializable]
	public abstract class AlmedexPanel2 : IPanel2, ICloneable
	{
		#region CLASS DATA
		private int _panelNo;
		private Location _position;
		private PanelDesignType _designType;
		private PanelLoadingType _loadingType;
		#endregion

		#region ABSTRACT INTERFACE
		public abstract Point2D StartJointLocation { get; }
		public abstract Point2D EndJointLocation { get; }
		public abstract int LateralBraceCount { get; }
		#endregion

		#region PUBLIC INTERFACE
		public int iPanelNo
		{
			get { return _panelNo; }
			set { _panelNo = value; }
		}
		public Location iLeft_or_Right
		{
			get { return _position; }
			set { _position = value; }
		}
		public PanelDesignType iTypeDesign
		{
			get { return _designType; }
			set { _designType = value; }
		}
		public PanelLoadingType iTypeLoading
		{
			get { return _loadingType; }
			set { _loadingType = value; }
		}

		#endregion

		#region CONSTRUCTION
		public AlmedexPanel2()
		{
			Initialize();
		}
		/// <summary>
		/// This serialization constructor takes its field values from SerializationHelper.SetFields
		/// and does not run Initialize.
		/// </summary>
		protected AlmedexPanel2(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}
		/// <summary>
		/// Placeholder defaults: panel number 99, left side, undesigned, partial loading.
		/// </summary>
		public virtual void Initialize()
		{
			iPanelNo = 99;
			iLeft_or_Right = Location.Left;
			iTypeDesign = PanelDesignType.UNDESIGNED;
			iTypeLoading = PanelLoadingType.PARTIAL;
		}
		/// <summary>
		/// MemberwiseClone copies every field of the runtime type, including fields declared in
		/// derived classes.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		/// <summary>
		/// The null and self checks make copying from null or from itself a no-op.
		/// </summary>
		public virtual void Copy(AlmedexPanel2 from)
		{
			if (from == null || this == from)
				return;
			iPanelNo = from.iPanelNo;
			iLeft_or_Right = from.iLeft_or_Right;
			iTypeDesign = from.iTypeDesign;
			iTypeLoading = from.iTypeLoading;
		}

		#endregion

		#region IMementoSupport Members
		/// <summary>
		/// Same layout as the joint snapshot. The base reference queue is empty, so
		/// AllValueTypesFromIndex is 0 and the state holds a single int array unless a derived
		/// class adds entries.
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
		/// <summary>
		/// The base class has no reference data, so the getter returns an empty queue and the
		/// setter ignores its input; derived classes override both together.
		/// </summary>
		protected virtual Queue UndoReferenceTypeData
		{
			get { return new Queue(15); }
			set { }
		}
		protected virtual Queue UndoValueTypeData
		{
			get
			{
				Queue result = new Queue(8);
				// The four fields are packed in the order number, side, design, loading; the
				// setter reads indices 0 to 3 in that same order, so both must change together.
				result.Enqueue(new int[] { _panelNo, (int)_position, (int)_designType, (int)_loadingType });
				return result;
			}
			set
			{
				int[] state = (int[])value.Dequeue();
				_panelNo = state[0];
				_position = (Location)state[1];
				_designType = (PanelDesignType)state[2];
				_loadingType = (PanelLoadingType)state[3];
			}
		}
		#endregion
	}
}
