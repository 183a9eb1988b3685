/*
 * Holds the settings of a roof truss beam pocket detail as values in internal units: the pocket
 * type, bearing gap, width without bearing, filler vertical style, overlap distance and maximum
 * pocket width. An instance can be built with defaults, copied from another instance through Copy,
 * or filled from IRoofBeamPocketData, whose distances pass through DistanceFromSuite. UseFiller
 * decides from the width and the maximum width whether a filler applies. VerticalStyle,
 * UsesOverlapProperties and CompareTo all read through UseFiller, so a stored style can be hidden
 * without being lost. SameDetailProperties tests equality within tolerances, while CompareTo gives
 * a coarser ordering.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss.LocalizedStrings;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using static Daldaren.Shared.Units;
using IULocalizedStrings = LormeNix.ModeledTruss.LocalizedStrings;
using DisplayName = System.ComponentModel.DisplayNameAttribute;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class BeamPocketDetailProperties : PropertiesBase, IRoofTrussDetailProperty
	{
		// help determine if to show/hide filler settings
		private float beamPocketMaximumWidth = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet);
		/// <summary>
		/// Slack that UseFiller adds to, or compares against, the maximum width: half of
		/// Units.TolSixteenthInchToInternal. Field initializers run for every constructor,
		/// including the deserializing one, so this is always set.
		/// </summary>
		float tolerance = Units.TolSixteenthInchToInternal / 2;

		private float bearingGapDistance;
		public float BearingGapDistance
		{
			get { return bearingGapDistance; }
			set { bearingGapDistance = value; }
		}

		private float widthWithoutBearing;
		public float WidthWithoutBearing
		{
			get { return widthWithoutBearing; }
			set { widthWithoutBearing = value; }
		}

		private LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType verticalStyle;
		public LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType VerticalStyle
		{
			// Only show value if a filler is used.
			get { return UseFiller(this) ? verticalStyle : LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.NotIncluded;}
			// The setter stores the raw value even while no filler applies; the copy constructor
			// and SameDetailProperties use this stored field, not the filtered getter.
			set { verticalStyle = value; }
		}

		private LormeNix.ModeledTruss.Details.RoofBeamPocketTypes beamPocketType;
		public LormeNix.ModeledTruss.Details.RoofBeamPocketTypes BeamPocketType
		{
			get { return beamPocketType; }
			set { beamPocketType = value; }
		}
		
		private float overlapDistance;
		public float OverlapDistance
		{
			get { return overlapDistance; }
			set { overlapDistance = value; }
		}

		public float BeamPocketMaximumWidth
		{
			get { return beamPocketMaximumWidth; }
			set { beamPocketMaximumWidth = value; }
		}

		/// <summary>
		/// Defaults: a bearing gap of 8 LengthUnits.SxthInch, no width without bearing, no vertical
		/// style, a Standard pocket, an overlap of 6 LengthUnits.Eigths and a one-foot maximum
		/// width, each converted to internal units.
		/// </summary>
		public BeamPocketDetailProperties()
		{
			bearingGapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(8, LengthUnits.SxthInch);
			widthWithoutBearing = 0;
			verticalStyle = LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.NotIncluded;
			beamPocketType = RoofBeamPocketTypes.Standard;
			overlapDistance = UnitsFactory.DefaultInstance.DistanceToInternal(6, LengthUnits.Eigths);
			beamPocketMaximumWidth = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet);
		}
		
		/// <summary>
		/// this() runs first, then every stored field is overwritten from src, including the raw
		/// vertical style, so a hidden style survives the copy.
		/// </summary>
		public BeamPocketDetailProperties(BeamPocketDetailProperties src) 
		 : this()
		{
			bearingGapDistance = src.bearingGapDistance;
			widthWithoutBearing = src.widthWithoutBearing;
			verticalStyle = src.verticalStyle;
			beamPocketType = src.beamPocketType;
			overlapDistance = src.overlapDistance;
			beamPocketMaximumWidth = src.beamPocketMaximumWidth;
		}

		/// <summary>
		/// Does not chain to this(); it assigns every stored field itself. Distances are converted
		/// with DistanceFromSuite, while the two enums are taken unchanged.
		/// </summary>
		public BeamPocketDetailProperties(LormeNix.ModeledTruss.Details.IRoofBeamPocketData detailData)
		{
			bearingGapDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.BearingGapDistance);
			widthWithoutBearing = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.WidthWithoutBearing);
			overlapDistance = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.OverlapDistance);			
			verticalStyle= detailData.VerticalStyle;
			beamPocketType = detailData.BeamPocketType;
			beamPocketMaximumWidth = UnitsFactory.DefaultInstance.DistanceFromSuite(detailData.BeamPocketMaximumWidth);
		}

		/// <summary>
		/// Left empty because defaults come from the parameterless constructor, so calling this
		/// changes nothing.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		public IRoofTrussDetailProperty Copy()
		{
			return new BeamPocketDetailProperties(this);
		}

		public bool SameDetailProperties(object obj)
		{
			// A null argument, or one of another type, gives null here and falls through to false.
			BeamPocketDetailProperties detailProps = obj as BeamPocketDetailProperties;

			if (detailProps != null)
			{
				// The nested ifs act as one AND. The pocket type is always compared; each other field
				// only while it is not None, so two None details are always equal. Overlap counts only for the
				// OverlapFiller style.
				if(!UsesBeamPocketProperties
					|| Units.EqualWithinTolerance(bearingGapDistance, detailProps.bearingGapDistance))
				if (!UsesBeamPocketProperties
					|| Units.EqualWithinTolerance(widthWithoutBearing, detailProps.widthWithoutBearing))
				if(!UsesBeamPocketProperties
					|| verticalStyle == detailProps.verticalStyle)
				if(beamPocketType == detailProps.beamPocketType)
				if(!UsesOverlapProperties
					|| Units.EqualWithinTolerance(overlapDistance, detailProps.overlapDistance))
				if(!UsesBeamPocketProperties
					|| Units.EqualWithinTolerance(beamPocketMaximumWidth, detailProps.beamPocketMaximumWidth))
				{
					return true;
				}
			}
			return false;
		}

		public bool UsesBeamPocketProperties
		{
			get { return beamPocketType != RoofBeamPocketTypes.None; }
		}

		/// <summary>
		/// Reads the filtered VerticalStyle, so OverlapFiller counts only while UseFiller(this)
		/// holds and the pocket type is not None.
		/// </summary>
		public bool UsesOverlapProperties
		{
			get { return UsesBeamPocketProperties && (VerticalStyle == LormeNix.ModeledTruss.Details.AdditionalVerticalStyleType.OverlapFiller); }
		}

		/// <summary>
		/// Because &amp;&amp; binds before ||, this is (width below maximum plus tolerance and
		/// maximum above tolerance) or maximum below tolerance. With the one-foot default, a
		/// 10-inch width gives true and a 14-inch width gives false. A zero maximum gives true for
		/// any width, and a maximum exactly equal to tolerance gives false. It reads the fields of
		/// props but uses this instance's tolerance.
		/// </summary>
		public bool UseFiller(BeamPocketDetailProperties props)
		{
			return props.WidthWithoutBearing < (props.BeamPocketMaximumWidth + tolerance)
				&& props.BeamPocketMaximumWidth > tolerance
				|| props.BeamPocketMaximumWidth < tolerance;
		}

		/// <summary>
		/// Orders by pocket type, then by displayed vertical style, then by filler use, with false
		/// before true. Distances count only through UseFiller, so a result of 0 does not imply
		/// SameDetailProperties is true. An argument of another type also gives 0.
		/// </summary>
		public int CompareTo(object otherProperties)
		{
			int compreResult = 0;
			if (otherProperties is BeamPocketDetailProperties)
			{
				BeamPocketDetailProperties sortableProperty = (BeamPocketDetailProperties)otherProperties;
				compreResult = BeamPocketType.CompareTo(sortableProperty.BeamPocketType);
				if (compreResult == 0)
				{
					compreResult = this.VerticalStyle.CompareTo(sortableProperty.VerticalStyle);
				}
				if(compreResult == 0)
				{
					compreResult = UseFiller(this).CompareTo(UseFiller(sortableProperty));
				}
					

			}
			return compreResult;
		}

		#region ISerializable Members
		/// <summary>
		/// Deserialization fills fields through SerializeHelper.DataIn; GetObjectData below is its
		/// counterpart through DataOut.
		/// </summary>
		protected BeamPocketDetailProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion
	}
}
