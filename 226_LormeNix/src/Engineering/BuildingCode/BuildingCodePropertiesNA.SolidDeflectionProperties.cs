/*
 * Holds one set of deflection limits for a floor beam, header or roof beam. The set is made up of
 * live, total and cantilever ratios, absolute live and total limits, an allowable cantilever
 * deflection and a user-altered flag. Values start from the building code's defaults for the
 * chosen solid, can be changed through the internal properties, and are read back through the
 * interface properties named Span… and Cant…. Equality compares the seven numeric values, and
 * GetCopy returns an independent instance. Serialization goes through SerializationHelper in both
 * directions.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Engineering.BuildingCode;

public abstract partial class BuildingCodePropertiesNA
{
	[Serializable]
	private class SolidDeflectionProperties : ISolidDeflectionProperties, IAllowSMDEDeflections, ISerializable
	{
		private float _liveCantileverDeflectionRatio;

		private float _liveDeflectionLimit;

		private float _liveDeflectionRatio;

		private float _totalCantileverDeflectionRatio;

		private float _totalDeflectionLimit;

		private float _totalDeflectionRatio;

		/// <summary>
		/// Taken from the building code only for Beam. Roof beams and headers keep 0 unless it is
		/// assigned later.
		/// </summary>
		private float _allowableCantileverDeflection;

		/// <summary>
		/// Copied by the copy constructor but ignored by Equals.
		/// </summary>
		private bool _userAltered;

		internal float LiveCantileverDeflectionRatio
		{
			get
			{
				return _liveCantileverDeflectionRatio;
			}
			set
			{
				_liveCantileverDeflectionRatio = value;
			}
		}

		internal float LiveDeflectionLimit
		{
			get
			{
				return _liveDeflectionLimit;
			}
			set
			{
				_liveDeflectionLimit = value;
			}
		}

		internal float LiveDeflectionRatio
		{
			get
			{
				return _liveDeflectionRatio;
			}
			set
			{
				_liveDeflectionRatio = value;
			}
		}

		internal float TotalCantileverlDeflectionRatio
		{
			get
			{
				return _totalCantileverDeflectionRatio;
			}
			set
			{
				_totalCantileverDeflectionRatio = value;
			}
		}

		internal float TotalDeflectionLimit
		{
			get
			{
				return _totalDeflectionLimit;
			}
			set
			{
				_totalDeflectionLimit = value;
			}
		}

		internal float TotalDeflectionRatio
		{
			get
			{
				return _totalDeflectionRatio;
			}
			set
			{
				_totalDeflectionRatio = value;
			}
		}

		internal float AllowableCantileverDeflection
		{
			get
			{
				return _allowableCantileverDeflection;
			}
			set
			{
				_allowableCantileverDeflection = value;
			}
		}

		public bool ValidData => true;

		/// <summary>
		/// These interface-facing properties read the same fields as the internal ones, so a write
		/// through an internal setter shows here at once.
		/// </summary>
		public float SpanLiveLoadLOverRatio => _liveDeflectionRatio;

		public float SpanLiveLoadLimit => _liveDeflectionLimit;

		public float SpanTotalLoadLimit => _totalDeflectionLimit;

		public float SpanTotalLoadLOverRatio => _totalDeflectionRatio;

		public float CantLiveLoadLOverRatio => _liveCantileverDeflectionRatio;

		public float CantTotalLoadLOverRatio => _totalCantileverDeflectionRatio;

		/// <summary>
		/// Returns this instance, not a copy.
		/// </summary>
		public ISolidDeflectionProperties ContainedDeflections => this;

		public bool UserAltered
		{
			get
			{
				return _userAltered;
			}
			set
			{
				_userAltered = value;
			}
		}

		/// <summary>
		/// Delegates to Equals, so a null argument or a different implementation type gives false.
		/// </summary>
		public bool DeflectionsMatch(ISolidDeflectionProperties p)
		{
			return Equals(p);
		}

		/// <summary>
		/// Unwraps the display object's wrapped instance and compares that.
		/// </summary>
		public bool DeflectionsMatch(ISolidDeflectionDisplayProperties p)
		{
			return DeflectionsMatch(p.ContainedProperties);
		}

		/// <summary>
		/// Uses the copy constructor. All fields are floats and a bool, so the result shares no
		/// state with this instance.
		/// </summary>
		public ISolidDeflectionProperties GetCopy()
		{
			return new SolidDeflectionProperties(this);
		}

		/// <summary>
		/// Requires the exact same runtime type, then compares the seven numeric fields with != in
		/// turn and returns false at the first difference. _userAltered is not compared, so two
		/// sets that differ only in that flag count as equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}
			SolidDeflectionProperties solidDeflectionProperties = (SolidDeflectionProperties)obj;
			if (_liveCantileverDeflectionRatio != solidDeflectionProperties._liveCantileverDeflectionRatio)
			{
				return false;
			}
			if (_liveDeflectionLimit != solidDeflectionProperties._liveDeflectionLimit)
			{
				return false;
			}
			if (_liveDeflectionRatio != solidDeflectionProperties._liveDeflectionRatio)
			{
				return false;
			}
			if (_totalCantileverDeflectionRatio != solidDeflectionProperties._totalCantileverDeflectionRatio)
			{
				return false;
			}
			if (_totalDeflectionLimit != solidDeflectionProperties._totalDeflectionLimit)
			{
				return false;
			}
			if (_totalDeflectionRatio != solidDeflectionProperties._totalDeflectionRatio)
			{
				return false;
			}
			if (_allowableCantileverDeflection != solidDeflectionProperties._allowableCantileverDeflection)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returning the same value for every instance keeps the hash consistent with Equals, even
		/// though every compared field can change after insertion.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		/// <summary>
		/// Copies all eight fields, including the user-altered flag.
		/// </summary>
		internal SolidDeflectionProperties(SolidDeflectionProperties source)
		{
			_liveCantileverDeflectionRatio = source._liveCantileverDeflectionRatio;
			_liveDeflectionLimit = source._liveDeflectionLimit;
			_liveDeflectionRatio = source._liveDeflectionRatio;
			_totalCantileverDeflectionRatio = source._totalCantileverDeflectionRatio;
			_totalDeflectionLimit = source._totalDeflectionLimit;
			_totalDeflectionRatio = source._totalDeflectionRatio;
			_allowableCantileverDeflection = source._allowableCantileverDeflection;
			_userAltered = source._userAltered;
		}

		/// <summary>
		/// Reads the building code's defaults for one solid and clears the user-altered flag. For
		/// example, s = RoofBeam takes the six Roof… values and leaves
		/// _allowableCantileverDeflection at 0. A value outside the three cases sets nothing, so
		/// every field stays 0 or false.
		/// </summary>
		internal SolidDeflectionProperties(SolidForDeflection s, IBuildingCode b)
		{
			switch (s)
			{
			case SolidForDeflection.Beam:
				_liveCantileverDeflectionRatio = b.FBLiveCantileverDeflectionRatio;
				_liveDeflectionLimit = b.FBLiveDeflectionLimit;
				_liveDeflectionRatio = b.FBLiveDeflectionRatio;
				_totalCantileverDeflectionRatio = b.FBTotalCantileverDeflectionRatio;
				_totalDeflectionLimit = b.FBTotalDeflectionLimit;
				_totalDeflectionRatio = b.FBTotalDeflectionRatio;
				_allowableCantileverDeflection = b.FBAllowableCantileverDeflection;
				_userAltered = false;
				break;
			case SolidForDeflection.RoofBeam:
				_liveCantileverDeflectionRatio = b.RoofLiveCantileverDeflectionRatio;
				_liveDeflectionLimit = b.RoofLiveDeflectionLimit;
				_liveDeflectionRatio = b.RoofLiveDeflectionRatio;
				_totalCantileverDeflectionRatio = b.RoofTotalCantileverDeflectionRatio;
				_totalDeflectionLimit = b.RoofTotalDeflectionLimit;
				_totalDeflectionRatio = b.RoofTotalDeflectionRatio;
				_userAltered = false;
				break;
			case SolidForDeflection.Header:
				_liveCantileverDeflectionRatio = b.HeaderLiveCantileverDeflectionRatio;
				_liveDeflectionLimit = b.HeaderLiveDeflectionLimit;
				_liveDeflectionRatio = b.HeaderLiveDeflectionRatio;
				_totalCantileverDeflectionRatio = b.HeaderTotalCantileverDeflectionRatio;
				_totalDeflectionLimit = b.HeaderTotalDeflectionLimit;
				_totalDeflectionRatio = b.HeaderTotalDeflectionRatio;
				_userAltered = false;
				break;
			}
		}

		public void RefreshUserAlteredState(ISolidDeflectionProvider provider)
		{
		}

		/// <summary>
		/// Writes the fields through SerializationHelper. The private constructor below reads them
		/// back the same way.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		/// <summary>
		/// This is the ISerializable deserialization constructor. It fills the fields through
		/// SerializationHelper.SetFields instead of running either of the other constructors.
		/// </summary>
		private SolidDeflectionProperties(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}
	}
}
