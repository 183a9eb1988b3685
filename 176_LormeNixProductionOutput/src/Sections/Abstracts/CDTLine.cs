/*
 * Holds one nailing line for CDT output as start and end X, Y and Z values, plus a tool index and
 * a layer index; derived classes supply Write. The nailing-line constructor converts the record's
 * start and end points through the scheme, offsets both X values by the spacing value and gives
 * both ends the same Z. A derived class can then call IdentifyBaseComponents to collect the layer
 * components the line lies over, and then RecalculateZValueBasedOnLayer to move Z onto those
 * components. If none were collected, the constructor's Z stays.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.CDT.Utilities;
using LormeNix.Production.Output.Sections.Members;
using LormeNix.ProductionShared.CommonUtilities;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Production.Output.Sections.Abstracts
{
	public abstract class CDTLine
	{
		/// <summary>
		/// Only IdentifyBaseComponents adds to this list and nothing here clears it, so identifying
		/// twice collects duplicates.
		/// </summary>
		private List<CDTLayerComponent> _baseLayerComponents = new List<CDTLayerComponent>();

		private CDTValue _startXValue;
		private CDTValue _startYValue;
		private CDTValue _startZValue;
		private CDTValue _endXValue;
		private CDTValue _endYValue;
		private CDTValue _endZValue;
		private long _toolIndex;
		private int _layerIndex;

		public CDTLine()
		{
		}
		/// <summary>
		/// Only X is offset by spacingValue; Y is converted unchanged and zValue is shared by both
		/// ends.
		/// </summary>
		public CDTLine(IOutputNailingLineRecord nailingLine, CDTValue zValue, long toolIndex, CDTScheme scheme, CDTValue spacingValue = null)
		{
			var startXValue = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.X, scheme);
			this._startXValue = startXValue + spacingValue;
			this._startYValue = CDTHelper.CreateValue(nailingLine.NailLine.StartPoint.Y, scheme);
			this._startZValue = zValue;
			var endXValue = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.X, scheme);
			this._endXValue = endXValue + spacingValue;
			this._endYValue = CDTHelper.CreateValue(nailingLine.NailLine.EndPoint.Y, scheme);
			this._endZValue = zValue;
			this._toolIndex = toolIndex;
		}

		/// <summary>
		/// Set only by derived classes; RecalculateZValueBasedOnLayer reads it to put the line on
		/// top of its components (above 0) or at their bottom (0 or less).
		/// </summary>
		public int LayerIndex
		{
			get
			{
				return this._layerIndex;
			}
			protected set
			{
				this._layerIndex = value;
			}
		}

		public CDTValue StartXValue
		{
			get
			{
				return this._startXValue;
			}
			set
			{
				this._startXValue = value;
			}
		}

		public CDTValue StartYValue
		{
			get
			{
				return this._startYValue;
			}
			set
			{
				this._startYValue = value;
			}
		}

		public CDTValue StartZValue
		{
			get
			{
				return this._startZValue;
			}
			set
			{
				this._startZValue = value;
			}
		}
		/// <summary>
		/// The parameterless constructor leaves the Z values null, so this getter throws
		/// NullReferenceException until StartZValue is assigned.
		/// </summary>
		public double StartZ
		{
			get
			{
				return this._startZValue.Value;
			}
		}

		public CDTValue EndXValue
		{
			get
			{
				return this._endXValue;
			}
			set
			{
				this._endXValue = value;
			}
		}

		public CDTValue EndYValue
		{
			get
			{
				return this._endYValue;
			}
			set
			{
				this._endYValue = value;
			}
		}

		public CDTValue EndZValue
		{
			get
			{
				return this._endZValue;
			}
			set
			{
				this._endZValue = value;
			}
		}
		public double EndZ
		{
			get
			{
				return this._endZValue.Value;
			}
		}
		public long ToolIndex
		{
			get
			{
				return this._toolIndex;
			}
			set
			{
				this._toolIndex = value;
			}
		}

		/// <summary>
		/// Both ends move by the same converted shift, so the line keeps its length and direction.
		/// </summary>
		public void ShiftY(double shiftValue, CDTScheme scheme)
		{
			var shift = CDTHelper.CreateValue(shiftValue, scheme);
			this._startYValue = this._startYValue + shift;
			this._endYValue = this._endYValue + shift;
		}

		public abstract void Write(CDTWriter writer);

		protected void IdentifyBaseComponents(Line3 nailingLine3, IEnumerable<CDTLayerComponent> components)
		{
			// Z is dropped and coordinates narrowed to float, so the member test is done only in
			// plan view.
			LineSeg nailSegment = new LineSeg((float)nailingLine3.StartPoint.X, (float)nailingLine3.StartPoint.Y, (float)nailingLine3.EndPoint.X, (float)nailingLine3.EndPoint.Y, Tolerance.Distance);
			foreach (var component in components)
			{
				var baseMemberPolygon = CommonUtils.GetMemberPolygon(component.BaseMemberRecord, true);
				bool isInsideOrIntersectingMember = baseMemberPolygon.IsLineIntersectingOrInside(nailSegment);
				if (isInsideOrIntersectingMember)
				{
					this._baseLayerComponents.Add(component);
				}
			}
		}

		protected void RecalculateZValueBasedOnLayer(CDTScheme scheme)
		{
			if (this._baseLayerComponents.Count == 0)
			{
				return;
			}
			// For example, components with converted MinZ 0 and thickness 12, and MinZ 12 and
			// thickness 9, give 21 for LayerIndex 1 (highest top face) and 0 for LayerIndex 0
			// (lowest bottom). The result is reverted through the scheme and rebuilt for each end.
			var z = CDTHelper.RevertValue(LayerIndex > 0 ? this._baseLayerComponents.Max(sheathing => sheathing.MinZValue.ConvertedValue + sheathing.ThicknessValue.ConvertedValue) : this._baseLayerComponents.Min(sheathing => sheathing.MinZValue.ConvertedValue), scheme);
			this.StartZValue = CDTHelper.CreateValue(z, scheme);
			this.EndZValue = CDTHelper.CreateValue(z, scheme);
		}
	}
}
