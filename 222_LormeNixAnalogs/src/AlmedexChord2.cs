///*****************************************************************************
///  ANALOG
///*****************************************************************************
using LormeNix.Defaults;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace LormeNix.Analogs
{
	/// <summary>
	/// Abstract chord holding an ordered list of panels of type TPanel2. Derived classes supply the
	/// start and end joints. The IChord2 members expose those joints and panels through their
	/// interface types.
	/// </summary>
	[Serializable]
	public abstract class AlmedexChord2<TJoint2, TPanel2> : IChord2, ICloneable
		where TJoint2 : AlmedexJoint2
		where TPanel2 : AlmedexPanel2
	{
		private int _iD;
		private ChordType _chordType;
		private float _angle;
		private List<TPanel2> _panels;

		public int iID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		public ChordType iType
		{
			get { return _chordType; }
			set { _chordType = value; }
		}
		public float fAngle
		{
			get { return _angle; }
			set { _angle = value; }
		}

		public List<TPanel2> panels
		{
			get { return _panels; }
			set { _panels = value; }
		}
		/// <summary>
		/// Reads the live list's Count, so panels must not have been set to null.
		/// </summary>
		public int nPanels
		{
			get { return this.panels.Count; }
		}

		public abstract TJoint2 StartJoint { get; }
		public abstract TJoint2 EndJoint { get; }

		IJoint2 IChord2.StartJoint
		{
			get { return StartJoint; }
		}
		IJoint2 IChord2.EndJoint
		{
			get { return EndJoint; }
		}
		/// <summary>
		/// Cast is deferred, so each enumeration reflects the panel list as it stands at that
		/// moment.
		/// </summary>
		IEnumerable<IPanel2> IChord2.Panels
		{
			get { return panels.Cast<IPanel2>(); }
		}

		public AlmedexChord2()
		{
			this.Initialize();
		}
		/// <summary>
		/// Sets placeholder values (ID 99, CT_NULL_CHORD, angle 99.9) and a new empty panel list.
		/// The constructor calls it, and so does OnDeserializing, so the list exists before any
		/// field is read.
		/// </summary>
		public virtual void Initialize()
		{
			iID = 99;
			iType = ChordType.CT_NULL_CHORD;
			fAngle = 99.9f;
			panels = new List<TPanel2>();
		}

		/// <summary>
		/// Looks a panel up by its iPanelNo rather than its position, returning the first match or
		/// null if none matches; getPanel below indexes by position instead.
		/// </summary>
		public TPanel2 GetPanel(int panelNo)
		{
			TPanel2 result = default(TPanel2);

			foreach (TPanel2 panel in panels)
			{
				if (panel.iPanelNo == panelNo)
				{
					result = panel;
					break;
				}
			}

			return result;
		}
		/// <summary>
		/// Only the upper bound is checked, so callers must pass a non-negative index; an index at
		/// or past Count yields null.
		/// </summary>
		public TPanel2 getPanel(int iPnl)
		{
			if (iPnl < this.panels.Count)
				return this.panels[iPnl];
			else
				return default(TPanel2);
		}

		public void Add(TPanel2 pnl)
		{
			this.panels.Add(pnl);
		}
		public TPanel2 GetFirstPanel()
		{
			if (panels.Count > 0)
				return panels[0];
			else
				return default(TPanel2);
		}

		/// <summary>
		/// MemberwiseClone alone would leave both chords sharing one panel list, so the copy's list
		/// is replaced via CloneHelper.ShallowClone.
		/// </summary>
		public virtual object Clone()
		{
			AlmedexChord2<TJoint2, TPanel2> cpy = (AlmedexChord2<TJoint2, TPanel2>)this.MemberwiseClone();
			cpy.panels = CloneHelper.ShallowClone(this.panels);
			return cpy;
		}

		/// <summary>
		/// The self check matters: with this == from, Clear would empty the very list AddRange then
		/// reads, leaving no panels. This instance keeps its own list object but ends up holding
		/// the same panel references as from.
		/// </summary>
		public virtual void Copy(AlmedexChord2<TJoint2, TPanel2> from)
		{
			if (from == null || this == from)
				return;
			this.iID = from.iID;
			this.iType = from.iType;
			this.fAngle = from.fAngle;
			this.panels.Clear();
			this.panels.AddRange(from.panels);
		}

		/// <summary>
		/// Runs before stored fields are applied, so Initialize supplies defaults and the list
		/// exists for any field the stream does not set.
		/// </summary>
		[System.Runtime.Serialization.OnDeserializing]
		private void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
		{
			Initialize();
		}
	}
}
