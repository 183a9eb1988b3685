using System;
using System.Runtime.Serialization;
using System.Security;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Interfaces;

using Daldaren.Shared.Drawing.FormControls;
using Daldaren.Shared.Drawing.FormControls.Containers;
using Daldaren.Shared.Drawing.FormControls.Editors;

using Daldaren.Utilities;
using LormeNix.ModeledTruss;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Holds information required for determining truss setdown.
	/// </summary>
	[Serializable()]
	public class TrussSetdownProperties : PropertiesBase, IPersist, ISerializable
	{

		/// <summary>
		/// Creates a new instance of a <see cref="TrussSetdownProperties"/> object.
		/// </summary>
		public TrussSetdownProperties()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TrussSetdownProperties"/> class.
		/// </summary>
		/// <param name="p">The properties to copy.</param>
		public TrussSetdownProperties(TrussSetdownProperties p)
		{
			// Most values are copied through the property setters. The ChordEndType setter can
			// reset overframe, so overframe is copied last, directly from the field, and keeps the
			// source value.
			Setback = p.Setback;
			Setdown = p.Setdown;
			SlopeSetdown = p.SlopeSetdown;
			Method = p.Method;
			Chord = p.Chord;
			ChordEndType = p.ChordEndType;

			// retained ears are not used for the seismic configuration
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SeismProV4))
			{
				if (this.ChordEndType == SetdownInfo.ChordExtension.RetainEars)
				{
					this.ChordEndType = SetdownInfo.ChordExtension.NoExtensions;
				}
			}

			// These read p's stored fields, so when p uses RetainEars the copy keeps p's
			// underlying end cut.
			LeftEndCutType = p.leftEndCutType;
			RightEndCutType = p.rightEndCutType;
			TypeSetdown = p.TypeSetdown;
			// These are copied field to field and skip the SteppedInterval setter, so an interval
			// below 2 does not clear overframe here.
			stepped = p.stepped;
			steppedInterval = p.steppedInterval;
			steppedStartPosition = p.steppedStartPosition;
			endSlope = p.endSlope;
			_isUsedForStandaloneTrussSetdown = p._isUsedForStandaloneTrussSetdown;
			overframe = p.overframe;
		}

		#region Public Properties
		/// <summary>
		/// Determines whether this instance and another specified <see cref="TrussSetdownProperties"></see> object have the same value.
		/// </summary>
		public bool ArePropertiesEqual(TrussSetdownProperties otherProps)
		{
			// A null argument returns false. Setback, Setdown and SlopeSetdown match within
			// Units.ToleranceDistance, while endSlope, a float, must match exactly. End cuts are
			// compared on the stored fields, so an end cut hidden by RetainEars still counts. The
			// non-serialized standalone flag is compared as well.
			if (otherProps != null)
				if (Math.Abs(Setback - otherProps.Setback) < Units.ToleranceDistance)
					if (Math.Abs(Setdown - otherProps.Setdown) < Units.ToleranceDistance)
						if (Math.Abs(SlopeSetdown - otherProps.SlopeSetdown) < Units.ToleranceDistance)
							if (Method == otherProps.Method)
								if (Chord == otherProps.Chord)
									if (OverFrame == otherProps.OverFrame)
										if (ChordEndType == otherProps.ChordEndType)
											if (stepped == otherProps.stepped)
												if (steppedInterval == otherProps.steppedInterval)
													if (steppedStartPosition == otherProps.steppedStartPosition)
														if (typeSetdown == otherProps.typeSetdown)
															if (leftEndCutType == otherProps.leftEndCutType)
																if (rightEndCutType == otherProps.rightEndCutType)
																	if (endSlope == otherProps.endSlope)
																		if (_isUsedForStandaloneTrussSetdown == otherProps._isUsedForStandaloneTrussSetdown)
																			return true;

			return false;
		}

		/// <summary>
		/// Gets or sets the style of the chord's setdown for bearing.
		/// </summary>
		/// <value>The chord end type.</value>
		public SetdownInfo.ChordExtension ChordEndType
		{
			get { return chordEndType; }
			set
			{
				chordEndType = value;
				// Picking NoExtensions always clears overframe. Switching back to an extension
				// type does not restore it.
				if (chordEndType == SetdownInfo.ChordExtension.NoExtensions)
				{
					overframe = OverframeType.None;
				}
			}
		}


		/// <summary>
		/// Gets or sets the end cut type used on the left end of a truss.
		/// </summary>
		/// <value>A member of the <see cref="TrussProperties.TrussEndCut"/> enumerator.</value>
		public TrussProperties.TrussEndCut LeftEndCutType
		{
			get
			{
				// While RetainEars is set, both ends report Square. The stored cut is kept and
				// comes back once the end type changes.
				if (chordEndType == SetdownInfo.ChordExtension.RetainEars)
					return TrussProperties.TrussEndCut.Square;

				return leftEndCutType;
			}
			set { leftEndCutType = value; }
		}


		/// <summary>
		/// Gets or sets the end cut type used on the right end of a truss.
		/// </summary>
		/// <value>A member of the <see cref="TrussProperties.TrussEndCut"/> enumerator.</value>
		public TrussProperties.TrussEndCut RightEndCutType
		{
			get
			{
				if (chordEndType == SetdownInfo.ChordExtension.RetainEars)
					return TrussProperties.TrussEndCut.Square;

				return rightEndCutType;
			}
			set { rightEndCutType = value; }
		}



		

		/// <summary>
		/// Gets or sets distance from the end of the truss to where the truss chord starts to setdown to allow bearing.
		/// </summary>
		/// <value>The setback.</value>
		public float Setback
		{
			get { return setback; }
			set { setback = value; }
		}
		/// <summary>
		/// Gets or sets the setdown distance caused by the bearing at the end of the truss.
		/// </summary>
		/// <value>The setdown.</value>
		public float Setdown
		{
			get { return setdown; }
			set { setdown = value; }
		}
		/// <summary>
		/// Gets or sets the setdown normally 0.0 or VBL, this allows a setdown in along the slope to allow 
		/// a block to mount on top of a set down.
		/// </summary>
		/// <value>The slope setdown.</value>
		public float SlopeSetdown
		{
			get { return slopeSetdown; }
			set { slopeSetdown = value; }
		}
		/// <summary>
		/// Gets or sets the setdown method as either Parallel or Perpendicular.
		/// </summary>
		/// <value>The method.</value>
		public SetdownInfo.SetdownMethod Method
		{
			get { return method; }
			set { method = value; }
		}
		/// <summary>
		/// Gets or sets the type of the setdown as to which chord is affected by the setdown.
		/// </summary>
		/// <value>The setdown chord.</value>
		public SetdownInfo.SetdownChord Chord
		{
			get { return chord; }
			set { chord = value; }
		}
		/// <summary>
		/// Gets or sets the type of the setdown. Standard is used for cutting the truss while
		/// FTBG is used to drive the FTBG process.
		/// </summary>
		/// <value>The type of the setdown.</value>
		public SetdownType TypeSetdown
		{
			get { return typeSetdown; }
			set { typeSetdown = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance is stepped.
		/// </summary>
		/// <value><c>true</c> if stepped; otherwise, <c>false</c>.</value>
		public bool Stepped
		{
			get { return stepped; }
			set { stepped = value; }
		}
		/// <summary>
		/// Gets or sets the stepped interval.
		/// </summary>
		/// <value>The stepped interval.</value>
		public int SteppedInterval
		{
			get { return steppedInterval; }
			set
			{
				steppedInterval = value;
				// Any interval below 2, including 0 and negative values, clears overframe.
				if (value < 2) overframe = OverframeType.None;

			}
		}

		/// <summary>
		/// Gets or sets the stepped start position.
		/// </summary>
		/// <value>The stepped start position.</value>
		public int SteppedStartPosition
		{
			get { return steppedStartPosition; }
			set { steppedStartPosition = value; }
		}
		/// <summary>
		/// Gets or sets the end slope.
		/// </summary>
		/// <value>The end slope.</value>
		public float EndSlope
		{
			get { return endSlope; }
			set { endSlope = value; }
		}

		/// <summary>
		/// Gets or sets the over frame.
		/// </summary>
		/// <value>The over frame.</value>
		public OverframeType OverFrame
		{
			get { return overframe; }
			set { overframe = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [used for standalone truss setdown].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [used for standalone truss setdown]; otherwise, <c>false</c>.
		/// </value>
		[System.ComponentModel.Browsable(false)]
		public bool IsUsedForStandaloneTrussSetdown
		{
			get { return _isUsedForStandaloneTrussSetdown; }
			set { _isUsedForStandaloneTrussSetdown = value; }
		}


		#endregion Public Properties


		#region Overriden Functions

		/// <summary>
		/// Deserialization constructor. SerializeHelper fills the fields, and the NonSerialized
		/// standalone flag comes back false.
		/// </summary>
		private TrussSetdownProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Initializes the default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			// Defaults are given in decimal length units and converted to internal units: a
			// setback of 7 and a setdown of 0.125.
			Setback = UnitsFactory.DefaultInstance.DistanceToInternal(7, Units.LengthUnits.Inches);
			Setdown = UnitsFactory.DefaultInstance.DistanceToInternal(0.125f, Units.LengthUnits.Inches);
			SlopeSetdown = UnitsFactory.DefaultInstance.DistanceToInternal(0, Units.LengthUnits.Inches);
			Method = SetdownInfo.SetdownMethod.PerpendicularSDM;
			Chord = SetdownInfo.SetdownChord.TopChord;

			// SeismProV4 defaults to NoExtensions. Other configurations default to RetainEars,
			// where the SingleBevel end cuts set below read as Square.
			if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.SeismProV4))
			{
				this.ChordEndType = SetdownInfo.ChordExtension.NoExtensions;
			}
			else
			{
				this.ChordEndType = SetdownInfo.ChordExtension.RetainEars;
			}

			TypeSetdown = SetdownType.StandardSetdown;
			Stepped = true;
			SteppedInterval = TrussProperties.DefaultSteppedInterval;
			SteppedStartPosition = TrussProperties.DefaultSteppedStartPosition;
			LeftEndCutType = TrussProperties.TrussEndCut.SingleBevel;
			RightEndCutType = TrussProperties.TrussEndCut.SingleBevel;
			// The default end slope is 6 in 12 pitch, converted to the internal slope unit.
			EndSlope = UnitsFactory.DefaultInstance.SlopeToInternal(6, Units.AngleUnits.Rise12);
			_isUsedForStandaloneTrussSetdown = false;
			overframe = OverframeType.None;
		}

		#endregion

		#region Data
		private SetdownInfo.ChordExtension chordEndType;
		private TrussProperties.TrussEndCut leftEndCutType;
		private TrussProperties.TrussEndCut rightEndCutType;
		private float setback;
		private float setdown;
		private float slopeSetdown;
		private SetdownInfo.SetdownMethod method;
		private SetdownInfo.SetdownChord chord;
		private SetdownType typeSetdown;
		private bool stepped;
		private int steppedInterval;
		private int steppedStartPosition;
		private float endSlope;
		private OverframeType overframe;
		/// <summary>
		/// This field is not saved with the object. Only the copy constructor carries it over.
		/// </summary>
		[NonSerialized]
		private bool _isUsedForStandaloneTrussSetdown; 
		#endregion Data
	}
}
