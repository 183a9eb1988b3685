using System;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Provides unit-safe storage for hoist zone properties. 
	/// </summary>
	[Serializable]
	public class HoistZoneProperties : PropertiesBase, IHoistZoneEntityData, IDeserializationCallback
	{
		private Guid _id;
		private PolygonN _planPolygon;
		private LineSeg _trussPlanLineSeg;
		private LineSeg _trussElevationLineSeg;
		private float _angle;
		private float _hoistMass;
		private float _hoistCapacity;
		private string _schemeUsed;
		private float _bottomHeight;
		private LabelGroupBreakoutOption _labelBreakoutOption;

		/// <summary>
		/// BDS required constructor - should not be used by developers! Use the displayProperties wrapper object 
		/// for updating an exisiting hoist zone's properties.
		/// </summary>
		public HoistZoneProperties()
		{
			// Sets a fresh id, an empty plan polygon, the 250 kg capacity and the default scheme
			// name, so a zone built this way never starts with a null polygon.
			InitializeDefaultValues();
		}
		/// <summary>
		/// Initializes from the passed HoistZone.  Use this constructor to create copies or clones of HoistZones.
		/// </summary>
		/// <param name="from">The HoistZone to be copied from.</param>
		public HoistZoneProperties(HoistZoneProperties from, bool generateNewId)
		{
			// Copy takes the source id as well, so a clone without a new id keeps the same
			// identity and AreSame can still report true for the pair.
			Copy(from);
			if (generateNewId)
			{
				// A new id is given only after Copy, because Copy would overwrite any id set
				// before it.
				_id = Guid.NewGuid();
			}
		}

		#region Properties

		// Plan view location data
		/// <summary>
		/// A unique id assigned to the HoistZone upon the object's creation.
		/// </summary>
		public Guid HoistZoneID
		{
			get { return _id; }
			set { _id = value; }
		}
		/// <summary>
		/// The polygonN that lays on the plan view.
		/// </summary>
		public PolygonN PlanPolygon
		{
			get { return _planPolygon; }
			set { _planPolygon = value; }
		}
		
		public LineSeg TrussElevationLineSeg
		{
			get { return _trussElevationLineSeg; }
			set { _trussElevationLineSeg = value; }
		}		

		public LineSeg TrussPlanLineSeg
		{
			get { return _trussPlanLineSeg; }
			set { _trussPlanLineSeg = value; }
		}
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

		/// <summary>
		/// Gets/Sets the angle of the hoist zone.
		/// </summary>
		public float Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}
		/// <summary>
		/// Gets/Sets the hoist mass for the hoist zone.
		/// </summary>
		public float HoistMass
		{
			get { return _hoistMass; }
			set { _hoistMass = value; }
		}
		/// <summary>
		/// Gets/Sets the hoist capacity for the hoist zone.
		/// </summary>
		public float HoistCapacity
		{
			get { return _hoistCapacity; }
			set { _hoistCapacity = value; }
		}
		/// <summary>
		/// Gets/Sets the scheme name's UniqueName used for the hoist zone.
		/// </summary>
		public string SchemeUsed
		{
			get { return _schemeUsed; }
			set { _schemeUsed = value; }
		}
		/// <summary>
		/// Gets/Sets the bottom height for the hoist zone.
		/// </summary>
		public float BottomHeight
		{
			get { return _bottomHeight; }
			set { _bottomHeight = value; }
		}

		/// <summary>
		/// Gets/Sets the group breakout option for labels applied to the hoist zone.
		/// </summary>
		public LabelGroupBreakoutOption LabelBreakoutOption
		{
			get { return _labelBreakoutOption; }
			set { _labelBreakoutOption = value; }
		}

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
		#endregion
		/// <summary>
		/// Required when implementing IDeserializationCallback.  Must be included, but can just be an empty method
		/// defaults will be serialized in first, and then deserialized data will over write said defaults
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{

		}

		/// <summary>
		/// Compares two hoist zone property objects for equality.
		/// </summary>
		/// <returns>True if equal, false if not</returns>
		public bool AreSame(HoistZoneProperties other)
		{
			bool same = false;
			if (other != null)
			{
				same = true;
				// The id is part of equality, so two zones with identical geometry and settings
				// but different ids are never the same.
				same &= _id == other._id;
				same &= PolygonN.Equivalent(_planPolygon,other._planPolygon);
				// The defaults leave both segments null, so a null segment only matches another
				// null segment.
				same &= (_trussElevationLineSeg == null || other._trussElevationLineSeg == null) ? ReferenceEquals(_trussElevationLineSeg, other._trussElevationLineSeg) : _trussElevationLineSeg.EquivalentSegment(other._trussElevationLineSeg, Units.ToleranceDistance);
				same &= (_trussPlanLineSeg == null || other._trussPlanLineSeg == null) ? ReferenceEquals(_trussPlanLineSeg, other._trussPlanLineSeg) : _trussPlanLineSeg.EquivalentSegment(other._trussPlanLineSeg, Units.ToleranceDistance);
				// Mass and capacity are compared with a tolerance of one pound in internal units,
				// so smaller differences count as equal.
				float unitsFactor = UnitsFactory.DefaultInstance.MassToInternal(1.0f, MassUnits.lb);
				same &= Tolerance.IsNearEqual(_hoistMass, other._hoistMass, unitsFactor);
				same &= Tolerance.IsNearEqual(_hoistCapacity, other._hoistCapacity, unitsFactor);
				// Bottom height uses the default tolerance, and the angle uses the small-angle
				// tolerance.
				same &= Tolerance.IsNearEqual(_bottomHeight, other._bottomHeight);
				same &= Tolerance.IsNearEqual(_angle, other._angle, Tolerance.SmallAngle);
				same &= _labelBreakoutOption == other._labelBreakoutOption;
			}
			// A null other always gives false.
			return same;
		}

		/// <summary>
		/// Initializes the HoistZone properties to their default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			_id = Guid.NewGuid();
			_planPolygon = new PolygonN();
			_trussElevationLineSeg = null;
			_trussPlanLineSeg = null;
			_angle = 0.0f;
			_hoistMass = 0f;
			// The default capacity is 250 kg, which lies inside the 100 to 500 kg range the
			// property grids offer.
			_hoistCapacity = UnitsFactory.DefaultInstance.MassToInternal(250, MassUnits.kg);
			_schemeUsed = Strings.Text(Strings.ID.DefaultHoistZoneSchemeName);
			_bottomHeight = 0.0f;
			_labelBreakoutOption = LabelGroupBreakoutOption.All;
		}

		/// <summary>
		/// Copies that HoistZone.
		/// </summary>
		/// <param name="from">The HoistZone to be copied from.</param>
		public void Copy(HoistZoneProperties from)
		{
			_id = from._id;
			// The polygon is copied as a new object, while the line segments and scheme name are
			// assigned by reference and are shared with the source.
			_planPolygon = new PolygonN(from._planPolygon);
			_trussElevationLineSeg = from._trussElevationLineSeg;
			_trussPlanLineSeg = from._trussPlanLineSeg;
			_angle = from._angle;
			_hoistMass = from._hoistMass;
			_hoistCapacity = from._hoistCapacity;
			_schemeUsed = from._schemeUsed;
			_bottomHeight = from._bottomHeight;
			_labelBreakoutOption = from._labelBreakoutOption;
		}
	}
}
