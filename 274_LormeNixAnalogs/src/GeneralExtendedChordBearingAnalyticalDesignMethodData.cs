/*
 * Holds the inputs and working geometry for an extended chord bearing analytical design
 * calculation, with no calculation of its own. The data comes in through the full constructor or
 * the property setters. Copy transfers every value from another instance. Clone builds a new
 * instance and fills it with Copy, so a clone shares its member lists and Line objects with the
 * source. Under Newtonsoft's default property-based serialization, the boolean flags and float
 * properties are written to JSON. The properties marked JsonIgnore, meaning the lines, the member
 * lists and ExtendedDistance, are left out.
 */
using LormeNix.Geometry;
using LormeNix.Pieces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace LormeNix.Analogs
{
	public class GeneralExtendedChordBearingAnalyticalDesignMethodData
	{
		/// <summary>
		/// [NonSerialized] only matters to formatters that serialize fields. JSON output is driven
		/// by the public properties below, where JsonIgnore decides what is skipped.
		/// </summary>
		[NonSerialized]
		bool isTopChordJoint;
		[NonSerialized]
		bool isLeftEndECB;
		[NonSerialized]
		bool isRightEndECB;
		[NonSerialized]
		float aecb;
		[NonSerialized]
		float becb;
		[NonSerialized]
		float cecb;
		[NonSerialized]
		float decb;
		[NonSerialized]
		float eecb;
		[NonSerialized]
		float xecb;
		[NonSerialized]
		float dctr;
		[NonSerialized]
		float lrs;
		[NonSerialized]
		float yrs;
		[NonSerialized]
		Line innerLine = new Line();
		[NonSerialized]
		Line outerLine = new Line();
		[NonSerialized]
		Line bearinggInnerLine = new Line();
		[NonSerialized]
		Line webOuterLine = new Line();
		[NonSerialized]
		List<Member> nonVerticalTopChords;
		[NonSerialized]
		List<Member> endVerticals;
		[NonSerialized]
		List<Member> bottomChords;
		[NonSerialized]
		List<Member> webs;
		[NonSerialized]
		float extendedDistance;
		[NonSerialized]
		float svert;
		[NonSerialized]
		float sdiag;
		[NonSerialized]
		float theta;

		public bool IsTopChordJoint
		{
			get
			{
				return isTopChordJoint;
			}
			set
			{
				isTopChordJoint = value;
			}
		}

		public bool IsLeftEndECB
		{
			get
			{
				return isLeftEndECB;
			}
			set
			{
				isLeftEndECB = value;
			}
		}

		public bool IsRightEndECB
		{
			get
			{
				return isRightEndECB;
			}
			set
			{
				isRightEndECB = value;
			}
		}

		public float Aecb
		{
			get
			{
				return aecb;
			}
			set
			{
				aecb = value;
			}
		}

		public float Becb
		{
			get
			{
				return becb;
			}
			set
			{
				becb = value;
			}
		}

		public float Cecb
		{
			get
			{
				return cecb;
			}
			set
			{
				cecb = value;
			}
		}

		public float Decb
		{
			get
			{
				return decb;
			}
			set
			{
				decb = value;
			}
		}

		public float Eecb
		{
			get
			{
				return eecb;
			}
			set
			{
				eecb = value;
			}
		}

		public float Xecb
		{
			get
			{
				return xecb;
			}
			set
			{
				xecb = value;
			}
		}

		public float Dctr
		{
			get
			{
				return dctr;
			}
			set
			{
				dctr = value;
			}
		}

		public float Lrs
		{
			get
			{
				return lrs;
			}
			set
			{
				lrs = value;
			}
		}

		public float Yrs
		{
			get
			{
				return yrs;
			}
			set
			{
				yrs = value;
			}
		}

		/// <summary>
		/// JsonIgnore keeps this value and the properties below that carry the attribute out of
		/// Newtonsoft output. Svert, Sdiag and Theta have no such attribute, so they are written.
		/// </summary>
		[JsonIgnore]
		public float ExtendedDistance
		{
			get
			{
				return extendedDistance;
			}
			set
			{
				extendedDistance = value;
			}
		}

		[JsonIgnore]
		public Line InnerLine
		{
			get
			{
				return innerLine;
			}
			set
			{
				innerLine = value;
			}
		}

		[JsonIgnore]
		public Line OuterLine
		{
			get
			{
				return outerLine;
			}
			set
			{
				outerLine = value;
			}
		}

		[JsonIgnore]
		public Line BearingInnerLine
		{
			get
			{
				return bearinggInnerLine;
			}
			set
			{
				bearinggInnerLine = value;
			}
		}

		[JsonIgnore]
		public Line WebOuterLine
		{
			get
			{
				return webOuterLine;
			}
			set
			{
				webOuterLine = value;
			}
		}

		public float Svert
		{
			get
			{
				return svert;
			}
			set
			{
				svert = value;
			}
		}

		public float Sdiag
		{
			get
			{
				return sdiag;
			}
			set
			{
				sdiag = value;
			}
		}

		public float Theta
		{
			get
			{
				return theta;
			}
			set
			{
				theta = value;
			}
		}

		[JsonIgnore]
		public List<Member> NonVerticalTopChords
		{
			get
			{
				return nonVerticalTopChords;
			}
			set
			{
				nonVerticalTopChords = value;
			}
		}

		[JsonIgnore]
		public List<Member> EndVerticals
		{
			get
			{
				return endVerticals;
			}
			set
			{
				endVerticals = value;
			}
		}

		[JsonIgnore]
		public List<Member> Webs
		{
			get
			{
				return webs;
			}
			set
			{
				webs = value;
			}
		}

		[JsonIgnore]
		public List<Member> BottomChords
		{
			get
			{
				return bottomChords;
			}
			set
			{
				bottomChords = value;
			}
		}
		#region Constructors

		public GeneralExtendedChordBearingAnalyticalDesignMethodData()
		{
		}

		/// <summary>
		/// Sets the three flags, nine floats and four member lists, storing the lists by reference.
		/// Svert, Sdiag, Theta and ExtendedDistance stay 0, and the lines keep their fresh default
		/// instances. The Yrc argument becomes Yrs.
		/// </summary>
		public GeneralExtendedChordBearingAnalyticalDesignMethodData(bool topChordJoint, bool leftECB, bool rightECB, float Aecb,
			float Becb, float Cecb, float Decb, float Eecb, float Xecb, float Dctr,
			float Lrs, float Yrc, List<Member> NoverticalTopChords, List<Member> Endverticals, List<Member> BottomChords,
			List<Member> Webs)
		{
			isTopChordJoint = topChordJoint;
			isLeftEndECB = leftECB;
			isRightEndECB = rightECB;

			aecb = Aecb;
			becb = Becb;
			cecb = Cecb;
			decb = Decb;
			eecb = Eecb;
			xecb = Xecb;
			dctr = Dctr;
			lrs = Lrs;
			yrs = Yrc;

			nonVerticalTopChords = NoverticalTopChords;
			endVerticals = Endverticals;
			bottomChords = BottomChords;
			webs = Webs;
		}

		/// <summary>
		/// Performs a shallow copy. Value fields are duplicated, while lists and Line objects are
		/// shared with the source.
		/// </summary>
		public void Copy(GeneralExtendedChordBearingAnalyticalDesignMethodData from)
		{
			// A null source or copying onto itself returns without touching any field.
			if ((from == null) || (this == from))
			{
				return;
			}

			isTopChordJoint = from.isTopChordJoint;

			isLeftEndECB = from.IsLeftEndECB;
			isRightEndECB = from.IsRightEndECB;
			aecb = from.Aecb;
			becb = from.Becb;
			cecb = from.Cecb;
			decb = from.Decb;
			eecb = from.Eecb;
			dctr = from.Dctr;
			xecb = from.Xecb;
			dctr = from.Dctr;
			lrs = from.Lrs;
			yrs = from.Yrs;
			// Svert, Theta and Sdiag are copied here even though the full constructor never sets
			// them, so values assigned through their setters carry over.
			svert = from.svert;
			theta = from.theta;
			sdiag = from.sdiag;

			// Reference assignment: adding a Member to Webs on the copy also adds it to the
			// source's list, and moving a shared Line changes both objects.
			nonVerticalTopChords = from.NonVerticalTopChords;
			endVerticals = from.EndVerticals;
			bottomChords = from.BottomChords;
			webs = from.Webs;

			extendedDistance = from.ExtendedDistance;
			innerLine = from.InnerLine;
			outerLine = from.OuterLine;
			bearinggInnerLine = from.BearingInnerLine;
			webOuterLine = from.WebOuterLine;
		}

		/// <summary>
		/// The result is typed as object, so callers must cast it. It is built with the default
		/// constructor and then Copy, giving the shallow-copy sharing described above.
		/// </summary>
		public object Clone()
		{
			GeneralExtendedChordBearingAnalyticalDesignMethodData retValue = new GeneralExtendedChordBearingAnalyticalDesignMethodData();
			retValue.Copy(this);
			return retValue;
		}
		#endregion
	}
}
