/*
 * Defines CAD prism properties, a profile and an obstruction flag on top of the base settings,
 * handed out through static New factories backed by one shared FlyweightPool. Each factory builds
 * a candidate with a private constructor that copies another instance and replaces one value, then
 * passes it to Intern. FlyweightComparer, given to the pool, compares every field and matches base
 * Z elevation within Units.ToleranceDistance, while GetHashCode leaves elevation and mode out.
 * After deserialization, OnDeserialization replaces the profile with the one
 * CADShapeProfile.Intern returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Settings;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.BillOfMaterials.ElementsSettings;
using Daldaren.Shared.CADTools;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Toolbox;
using Daldaren.Shared.ElementLibrary;
using Daldaren.Shared.Logging;
using Daldaren.Shared.LongBow.Logging;
using Daldaren.Shared.MemberElements;
using Daldaren.Shared.PlateElements;
using Daldaren.Shared.Properties.CADTools;
using Daldaren.Shared.Services;
using static Daldaren.Shared.Units;

namespace Properties
{
	/// <summary>
	/// CAD Prism Properties
	/// This class implements cad prism properties
	/// </summary>
	[FlyweightApproved]
	[Serializable]
	public class CADPrismProperties : CADBaseProperties, IDeserializationCallback
	{
		/// <summary>
		/// Readonly, so it is assigned in the constructors or, after deserialization, through
		/// reflection in OnDeserialization.
		/// </summary>
		private readonly Properties.Shape.CADShapeProfile _profile;
		private readonly bool _causesObstruction;

		/// <summary>
		/// The profile of this cad prism
		/// </summary>
		public Properties.Shape.CADShapeProfile Profile
		{
			get { return _profile; }
		}

		/// <summary>
		/// Determines if the prism is considered an obstruction
		/// </summary>
		public bool CausesObstruction
		{
			get { return _causesObstruction; }
		}

		/// <summary>
		/// Used by New(). The null profile set here makes GetHashCode fall back to 1 for the
		/// profile part.
		/// </summary>
		private CADPrismProperties()
			: base()
		{
			_profile = null;
			_causesObstruction = false;
		}

		/// <summary>
		/// Every copying constructor passes the profile through CADShapeProfile.NewShape instead of
		/// assigning it directly.
		/// </summary>
		private CADPrismProperties(CADPrismProperties otherProps)
			: base(otherProps)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(otherProps.Profile);
			_causesObstruction = otherProps._causesObstruction;
		}

		private CADPrismProperties(CADPrismProperties otherProps, Properties.Shape.CADShapeProfile profile)
			: base(otherProps)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(profile);
			_causesObstruction = otherProps._causesObstruction;
		}

		private CADPrismProperties(bool causeObstruction, CADPrismProperties otherProps)
			: base(otherProps)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(otherProps.Profile);
			_causesObstruction = causeObstruction;
		}

		private CADPrismProperties(CADPrismProperties otherProps, bool lormenixManaged)
			: base(otherProps, lormenixManaged)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(otherProps.Profile);
			_causesObstruction = otherProps._causesObstruction;
		}

		private CADPrismProperties(CADPrismProperties otherProps, ColorLineStyle colorLineStyle)
			: base(otherProps, colorLineStyle)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(otherProps.Profile);
			_causesObstruction = otherProps._causesObstruction;
		}

		private CADPrismProperties(CADPrismProperties otherProps, CadElevationReferenceSide referenceSide)
			: base(otherProps, referenceSide)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(otherProps.Profile);
			_causesObstruction = otherProps._causesObstruction;
		}

		private CADPrismProperties(CADPrismProperties otherProps, float zElevation)
			: base(otherProps, zElevation)
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(otherProps.Profile);
			_causesObstruction = otherProps._causesObstruction;
		}

		/// <summary>
		/// Starts from the base defaults, so the manager flag, style, reference side and elevation
		/// do not come from elementProps. If the element's profile is not a CADShapeProfile, the as
		/// cast hands null to NewShape.
		/// </summary>
		private CADPrismProperties(ElementPrismProperties elementProps)
			: base()
		{
			_profile = Properties.Shape.CADShapeProfile.NewShape(elementProps.Profile as Properties.Shape.CADShapeProfile);
			_causesObstruction = elementProps.CausesObstruction;
		}

		/// <summary>
		/// Initializes the default property values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Serialize the properties into the serialization info object
		/// </summary>
		/// <param name="info">The serialization info object</param>
		/// <param name="context">The streaming context</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writing goes through SerializeHelper.DataOut, paired with DataIn in the base
			// deserialization constructor.
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Deserialize.
		/// </summary>
		/// <param name="info">The serialization info object</param>
		/// <param name="context">The streaming context</param>
		private CADPrismProperties(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Goes through New(this), which returns this same instance rather than a new one.
		/// </summary>
		public override CADBaseProperties Copy()
		{
			return New(this);
		}

		/// <summary>
		/// Returns a pooled instance instead of changing this one, because the style field is
		/// readonly.
		/// </summary>
		internal override CADBaseProperties NewColorLineStyle(ColorLineStyle colorLineStyle)
		{
			return New(this, colorLineStyle);
		}

		internal override CADBaseProperties NewReferenceSide(CadElevationReferenceSide referenceSide)
		{
			return New(this, referenceSide);
		}

		#region Flyweight comparer
		private class FlyweightComparer : IEqualityComparer<CADPrismProperties>
		{
			/// <summary>
			/// Two prisms match only when every setting matches, with elevations equal within
			/// Units.ToleranceDistance. With a tolerance t, elevations 10 and 10 + t match, but 10
			/// and 10 + 2t do not.
			/// </summary>
			public bool Equals(CADPrismProperties prism1, CADPrismProperties prism2)
			{
				return (prism1.Profile == prism2.Profile)
					&& (prism1.IsLormeNixManaged == prism2.IsLormeNixManaged)
					&& (prism1.ColorLineStyle == prism2.ColorLineStyle)
					&& (prism1.ReferenceSide == prism2.ReferenceSide)
					&& (prism1.CausesObstruction == prism2.CausesObstruction)
					&& (Math.Abs(prism1.BaseZElevation - prism2.BaseZElevation) <= Units.ToleranceDistance)
					&& (prism1.ElevationMode == prism2.ElevationMode);
			}

			/// <summary>
			/// Delegates to the instance hash, which leaves elevation out, so prisms equal within
			/// the tolerance land in the same bucket.
			/// </summary>
			public int GetHashCode(CADPrismProperties prism)
			{
				return prism.GetHashCode();
			}
		}
		#endregion
		#region Factory
		/// <summary>
		/// Static, so every factory call of this class shares the one pool.
		/// </summary>
		private static FlyweightPool<CADPrismProperties> pool = new FlyweightPool<CADPrismProperties>(new FlyweightComparer(), false);

		public override int GetHashCode()
		{
			// Starting at 1 means a null profile, as from New(), still yields a hash instead of
			// throwing on Profile.GetHashCode.
			int profHashCode = 1;
			if (Profile != null)
			{
				profHashCode = Profile.GetHashCode();
			}

			return profHashCode ^
			       base.GetHashCode() ^
			       CausesObstruction.GetHashCode();
		}

		public static CADPrismProperties New()
		{
			CADPrismProperties candidate = new CADPrismProperties();
			return Intern(candidate);
		}

		public static CADPrismProperties New(CADPrismProperties otherProps)
		{
			// Returns the argument itself, with no candidate built or interned.
			return otherProps;
		}

		public static CADPrismProperties New(CADPrismProperties otherProps, ColorLineStyle colorLineStyle)
		{
			CADPrismProperties candidate = new CADPrismProperties(otherProps, colorLineStyle);
			return Intern(candidate);
		}

		public static CADPrismProperties New(CADPrismProperties otherProps, CadElevationReferenceSide referenceSide)
		{
			CADPrismProperties candidate = new CADPrismProperties(otherProps, referenceSide);
			return Intern(candidate);
		}

		public static CADPrismProperties New(CADPrismProperties otherProps, ICADShapeProfile profile)
		{
			// A profile that is not a CADShapeProfile becomes null through the as cast before
			// reaching NewShape.
			CADPrismProperties candidate = new CADPrismProperties(otherProps, profile as Properties.Shape.CADShapeProfile);
			return Intern(candidate);
		}

		public static CADPrismProperties New_IsLormeNixManaged(CADPrismProperties otherProps, bool managed)
		{
			CADPrismProperties candidate = new CADPrismProperties(otherProps, managed);
			return Intern(candidate);
		}


		public static CADPrismProperties New_CauseObstruction(CADPrismProperties otherProps, bool causeObstruction)
		{
			// The bool comes first in this constructor because (CADPrismProperties, bool) is
			// already taken by the manager-flag overload.
			CADPrismProperties candidate = new CADPrismProperties(causeObstruction, otherProps);
			return Intern(candidate);
		}

		public static CADPrismProperties New_BaseZElevation(CADPrismProperties otherProps, float zElevation)
		{
			CADPrismProperties candidate = new CADPrismProperties(otherProps, zElevation);
			return Intern(candidate);
		}
		public static CADPrismProperties New(ElementPrismProperties elementProps)
		{
			CADPrismProperties candidate = new CADPrismProperties(elementProps);
			return Intern(candidate);
		}

		/// <summary>
		/// Null passes through as null. Otherwise the pool, using FlyweightComparer, decides which
		/// instance is returned.
		/// </summary>
		public static CADPrismProperties Intern(CADPrismProperties src)
		{
			if (src == null)
				return null;
			return pool.Intern(src);
		}
		#endregion

		/// <summary>
		/// Called to deserialize
		/// This method will re-intern all the child properties objects to the factory so that they are flyweight correctly.
		/// </summary>
		/// <param name="sender">The sender.</param>
		public void OnDeserialization(object sender)
		{
			// _profile is readonly, so outside a constructor it can be replaced only by
			// reflection. The lookup is by name, so renaming the field breaks this line.
			typeof(CADPrismProperties).GetField("_profile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(this, Properties.Shape.CADShapeProfile.Intern(_profile));
		}
	}
}
