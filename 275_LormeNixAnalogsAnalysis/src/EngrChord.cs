/*
 * Describes a chord in the engineering analysis, with its start and end joints, extra member
 * material, polygon indices, bracing and two sets of fail flags. Initialize resets every field,
 * creates a new bracing object and points both flag fields at the shared all-false instance. Copy
 * and Clone depend on that non-null state. GenerateAnalogChord builds a plain Chord2 from the ID,
 * type, angle and mapped joints. The two cross-stream methods pass the serialization collection on
 * to the joints and panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis
{
	[Serializable]
	public sealed class EngrChord : AlmedexChord2<EngrJoint, EngrPanel>, IAlmedexEngrChord, IEngrChord, IChord2, System.ICloneable, ICrossStreamSerialization
	{
		#region Private Data Members
		private EngrJoint _jntStart;
		private EngrJoint _jntEnd;
		private int _continuity;
		private ChordBracing _bracing = null;
		private float _qMidPnl;
		private float _qPnlPnt;
		private ChordFailFlags _loadCaseChordFailFlags = null;
		private ChordFailFlags _cumulativeChordFailFlags = null;
		private Member _mp1;	// there may be additional material on the heels of the chord
		private Member _mp2;	// collinear on one end
		private int _polyPt1;	// index into polygon for first end
		private int _polyPt2;	// for the second
		#endregion

		#region Public Properties
		/// <summary>
		/// Hides the base member with new, so code holding a AlmedexChord2 reference reads the base
		/// value, not this one.
		/// </summary>
		new public int iContinuity { get { return _continuity; } set { _continuity = value; } }

		/// <summary>
		/// The StartJoint and EndJoint overrides read these hidden fields. Code that goes through
		/// StartJoint therefore gets this class's joints even when it holds a base reference.
		/// </summary>
		new public EngrJoint jpStart { get { return _jntStart; } set { _jntStart = value; } }
		new public EngrJoint jpEnd { get { return _jntEnd; } set { _jntEnd = value; } }

		public override EngrJoint StartJoint { get { return jpStart; } }
		public override EngrJoint EndJoint { get { return jpEnd; } }

		public ChordFailFlags LoadCaseChordFailFlags { get { return _loadCaseChordFailFlags; } set { _loadCaseChordFailFlags = value; } }
		public ChordFailFlags CumulativeChordFailFlags { get { return _cumulativeChordFailFlags; } set { _cumulativeChordFailFlags = value; } }
		public ChordBracing Bracing { get { return _bracing; } set { _bracing = value; } }
		public float fQMidPnl { get { return _qMidPnl; } set { _qMidPnl = value; } }
		public float fQPnlPnt { get { return _qPnlPnt; } set { _qPnlPnt = value; } }
		public Member mp1 { get { return _mp1; } set { _mp1 = value; } }
		public Member mp2 { get { return _mp2; } set { _mp2 = value; } }
		public int iPolyPt1 { get { return _polyPt1; } set { _polyPt1 = value; } }
		public int iPolyPt2 { get { return _polyPt2; } set { _polyPt2 = value; } }
		/// <summary>
		/// OfType keeps only the entries that are IEngrPanel and drops nulls. It is evaluated again
		/// each time the sequence is enumerated.
		/// </summary>
		public IEnumerable<IEngrPanel> Panels { get { return panels.OfType<IEngrPanel>(); } }

		IEngrJoint IEngrChord.StartJoint { get { return StartJoint; } }
		IEngrJoint IEngrChord.EndJoint { get { return EndJoint; } }

		IEngrJoint IAlmedexEngrChord.StartJoint { get { return StartJoint; } }
		IEngrJoint IAlmedexEngrChord.EndJoint { get { return EndJoint; } }

		ChordType IAlmedexEngrChord.iType { get { return base.iType; } }
		float IAlmedexEngrChord.fAngle { get { return base.fAngle; } }
		/// <summary>
		/// A new list is built on every access, so adding to or removing from it leaves panels
		/// unchanged.
		/// </summary>
		IList<IAlmedexEngrPanel> IAlmedexEngrChord.Panels { get { return panels.OfType<IAlmedexEngrPanel>().ToList<IAlmedexEngrPanel>(); } }
		#endregion

		public override void Initialize()
		{
			base.Initialize();

			this.iContinuity = 0;
			this.jpStart = null;
			this.jpEnd = null;
			this.fQMidPnl = 0.0f;
			this.fQPnlPnt = 0.0f;
			this.mp1 = null;
			this.mp2 = null;
			this.iPolyPt1 = 0;
			this.iPolyPt2 = 0;
			// Copy calls Bracing.Copy and Clone calls Bracing.Clone, so Bracing must be non-null
			// after initialization.
			this.Bracing = new ChordBracing();
			// Both flag fields can share the one default object because ChordFailFlags cannot be
			// changed after construction.
			this.LoadCaseChordFailFlags = ChordFailFlags.DefaultInstance();
			this.CumulativeChordFailFlags = ChordFailFlags.DefaultInstance();
		}

		/// <summary>
		/// create a Chord2 and populate it with my values
		/// </summary>
		/// <returns></returns>
		public Chord2 GenerateAnalogChord()
		{
			Chord2 theChord = new Chord2();
			// iID, iType and fAngle are written through the base-typed reference. The joints are
			// set on theChord itself.
			AlmedexChord2<Joint2, Panel2> baseChord = theChord;

			baseChord.iID = iID;						// identifier
			baseChord.iType = iType;				// ChordType
			baseChord.fAngle = fAngle;					// chord direction

			// Each joint is mapped through its analog lead joint to originalJoint2. A null
			// endpoint leaves that end of the new chord unset, and panels are not carried over.
			if(jpStart != null) { theChord.jpStart = jpStart.jpAnalogLeadJt.originalJoint2; }
			if(jpEnd != null) { theChord.jpEnd = jpEnd.jpAnalogLeadJt.originalJoint2; }

			return theChord;
		}

		public string GetInternalLabel()
		{
			// Returns the InternalLabel of the first member part of the first engineering member
			// of the first panel. It returns null as soon as any of those lists is empty.
			if(panels.Count() > 0 && panels[0].engrMbrs.Count() > 0 && panels[0].engrMbrs[0].mpArray.Count() > 0) { return panels[0].engrMbrs[0].mpArray[0].InternalLabel; }
			return null;
		}

		public override void Copy(AlmedexChord2<EngrJoint, EngrPanel> from)
		{
			// Copying from null or from this same object does nothing.
			if(from == null || this == from) { return; }

			base.Copy(from);

			// If from is only the base type, the base fields are copied and the engineering fields
			// are left unchanged.
			EngrChord fromChord = from as EngrChord;

			if(fromChord != null)
			{
				// Joints and members are shared by reference. Bracing is copied into this chord's
				// existing object rather than replaced.
				this.jpStart = fromChord.jpStart;
				this.jpEnd = fromChord.jpEnd;
				this.mp1 = fromChord.mp1;
				this.mp2 = fromChord.mp2;
				this.iContinuity = fromChord.iContinuity;

				this.fQMidPnl = fromChord.fQMidPnl;
				this.fQPnlPnt = fromChord.fQPnlPnt;
				this.iPolyPt1 = fromChord.iPolyPt1;
				this.iPolyPt2 = fromChord.iPolyPt2;
				this.Bracing.Copy(fromChord.Bracing);
				// Clone on ChordFailFlags returns the same instance, so both chords share these
				// flag objects.
				this.LoadCaseChordFailFlags = (ChordFailFlags)fromChord.LoadCaseChordFailFlags.Clone();
				this.CumulativeChordFailFlags = (ChordFailFlags)fromChord.CumulativeChordFailFlags.Clone();
			}
		}

		#region ICloneable Members

		public override object Clone()
		{
			EngrChord result = (EngrChord)base.Clone();

			// The panel collection left by base.Clone is replaced with one from
			// CloneHelper.ShallowClone. Bracing and both flag fields are replaced after it.
			result.panels = CloneHelper.ShallowClone(this.panels);

			result.Bracing = (ChordBracing)this.Bracing.Clone();
			result.LoadCaseChordFailFlags = (ChordFailFlags)this.LoadCaseChordFailFlags.Clone();
			result.CumulativeChordFailFlags = (ChordFailFlags)this.CumulativeChordFailFlags.Clone();

			return result;
		}
		#endregion

		#region Cross Stream Serialization
		public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
		{
			// Registers the start joint, then the end joint, then each non-null panel.
			if(_jntStart != null) { _jntStart.SetupCrossStreamSerializationCollection(data); }
			if(_jntEnd != null) { _jntEnd.SetupCrossStreamSerializationCollection(data); }
			if(this.panels != null)
			{
				foreach(EngrPanel p in this.panels)
				{
					if(p != null) { p.SetupCrossStreamSerializationCollection(data); }
				}
			}
		}

		public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
		{
			// Visits the same objects in the same order as
			// SetupCrossStreamSerializationCollection, passing data to each one.
			if(_jntStart != null) { _jntStart.RepopulateCrossStreamReferences(data); }
			if(_jntEnd != null) { _jntEnd.RepopulateCrossStreamReferences(data); }
			if(this.panels != null)
			{
				foreach(EngrPanel p in this.panels)
				{
					if(p != null) { p.RepopulateCrossStreamReferences(data); }
				}
			}
		}
		#endregion
	}
}
