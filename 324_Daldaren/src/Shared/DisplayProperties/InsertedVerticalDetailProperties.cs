/*
 * Holds the options for an inserted-vertical truss detail as one immutable, pooled value: vertical
 * count, strongback vertical placement, webbing style, field cutting, an optional location and
 * interior justification. Every field is readonly, so each change goes through a New_* factory
 * that copies all fields from a source, replaces one, and hands the result to Intern. Intern
 * passes it to a shared FlyweightPool built on FlyweightComparer, so equivalent settings can share
 * one instance. AreEquivalent is the single equality rule behind the comparer, SameProperties and
 * the pool.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.ModeledTruss.Details;
using LormeNix.Persistence.Utilities;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	[FlyweightApproved]
	public sealed class InsertedVerticalDetailProperties : PropertiesBase, IDetailTrussDetailProperty, IPersist, ISerializable, ISpecializedUndoRedoMemento, IFloorBottomChordIntermediateData, IDetailTrussBottomChordIntermediateData, ITrussDetailData
	{
		/// <summary>
		/// Number of verticals. The parameterless constructor sets it to 1. It is part of equality
		/// and is the only field used in the pool hash.
		/// </summary>
		private readonly int verticals;

		private readonly bool addStrongbackVertical;
		private readonly StrongbackVerticalsHorizontalPlacement horizontalPlacement;
		private readonly StrongbackVerticalsVerticalPlacement verticalPlacement;

		private readonly VerticalDetailWebbingStyles verticalDetailWebbingStyle;

		private readonly InteriorDetailVerticalJustification interiorVerticalJustification;
		
		private readonly bool cutInField;

		/// <summary>
		/// Returns the stored gap converted to the suite's distance units by the default
		/// UnitsFactory. AreEquivalent and New_FieldCutGap work on the raw stored value, not on
		/// this converted one.
		/// </summary>
		public float FieldCutGap
		{
			get
			{
				return UnitsFactory.DefaultInstance.DistanceToSuite(fieldCutGap);
			}
		}
		/// <summary>
		/// The initializer runs before every instance constructor body. The parameterless
		/// constructor keeps this value, while the copying constructors overwrite it.
		/// </summary>
		private readonly float fieldCutGap = Units.TolHalfInchToInternal;
		
		
		/// <summary>
		/// Null means no location is set. A value makes IsNonModeled true. In AreEquivalent two
		/// nulls compare equal, but null against any value does not.
		/// </summary>
		private readonly float? location;  //centerline RTL offset

		private class FlyweightComparer : System.Collections.Generic.IEqualityComparer<InsertedVerticalDetailProperties>
		{
			public bool Equals(InsertedVerticalDetailProperties p1, InsertedVerticalDetailProperties p2)
			{
				return AreEquivalent(p1, p2);
			}

			/// <summary>
			/// Hashes only Verticals. Instances that are equal under AreEquivalent always share
			/// Verticals, so they hash alike. Instances that differ only in other fields land in
			/// the same bucket and are separated by Equals.
			/// </summary>
			public int GetHashCode(InsertedVerticalDetailProperties p)
			{
				return p.Verticals.GetHashCode();
			}
		}

		/// <summary>
		/// Static, so one pool serves every instance in the process. All factories except New(src)
		/// route through it.
		/// </summary>
		private static FlyweightPool<InsertedVerticalDetailProperties> pool = new FlyweightPool<InsertedVerticalDetailProperties>(new FlyweightComparer(), false);
		
		/// <summary>
		/// Builds the default settings and interns them: verticals 1, TrussSpacing justification,
		/// no strongback vertical, not cut in field, null location, and the half-inch tolerance cut
		/// gap.
		/// </summary>
		public static InsertedVerticalDetailProperties New()
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties();
			return Intern(p);
		}

		/// <summary>
		/// Returns src itself without constructing or interning anything. Since no field can change
		/// after construction, the caller gets the identical object.
		/// </summary>
		public static InsertedVerticalDetailProperties New(InsertedVerticalDetailProperties src)
		{
			return src;
		}

		/// <summary>
		/// Generic change path. The constructor copies src and sets the field described by mi. If
		/// mi is not a FieldInfo, such as a property, the copy stays unchanged but is still
		/// interned.
		/// </summary>
		public static InsertedVerticalDetailProperties New(InsertedVerticalDetailProperties src, System.Reflection.MemberInfo mi, object newValue)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src, mi, newValue);

			return Intern(p);
		}

		/// <summary>
		/// Every New_* factory follows this pattern. For example, New_Verticals(default, 3) builds
		/// an instance with verticals 3 and the other eight fields taken from src, then returns
		/// whatever Intern gives back for it.
		/// </summary>
		public static InsertedVerticalDetailProperties New_Verticals(InsertedVerticalDetailProperties src, int verticals)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(verticals, src.addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, src.location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_AddStrongbackVertical(InsertedVerticalDetailProperties src, bool addStrongbackVertical)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, src.location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_StrongbackVerticalHorizontalPlacement(InsertedVerticalDetailProperties src, StrongbackVerticalsHorizontalPlacement horizontalPlacement)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, src.location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_StrongbackVerticalVerticalPlacement(InsertedVerticalDetailProperties src, StrongbackVerticalsVerticalPlacement verticalPlacement)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, src.horizontalPlacement, verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, src.location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_CutInField(InsertedVerticalDetailProperties src, bool cutInField)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, cutInField, src.location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_VerticalDetailWebbingStyle(InsertedVerticalDetailProperties src, VerticalDetailWebbingStyles webbingStyle)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, webbingStyle, src.cutInField, src.location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		/// <summary>
		/// Stores the argument exactly as given, with no unit conversion. The FieldCutGap getter,
		/// by contrast, converts on the way out.
		/// </summary>
		public static InsertedVerticalDetailProperties New_FieldCutGap(InsertedVerticalDetailProperties src, float fieldCutGap)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, src.location, fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_Location(InsertedVerticalDetailProperties src, float? location)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, location, src.fieldCutGap, src.interiorVerticalJustification);
			return Intern(p);
		}

		public static InsertedVerticalDetailProperties New_InteriorVerticalJustification(InsertedVerticalDetailProperties src, InteriorDetailVerticalJustification interiorVerticalJustification)
		{
			InsertedVerticalDetailProperties p = new InsertedVerticalDetailProperties(src.verticals, src.addStrongbackVertical, src.horizontalPlacement, src.verticalPlacement, src.verticalDetailWebbingStyle, src.cutInField, src.location, src.fieldCutGap, interiorVerticalJustification);
			return Intern(p);
		}

		/// <summary>
		/// A null argument is returned as null without touching the pool.
		/// </summary>
		public static InsertedVerticalDetailProperties Intern(InsertedVerticalDetailProperties src)
		{
			if (src == null)
				return null;

			return pool.Intern(src);
		}

		/// <summary>
		/// Compares all nine fields. The == test short-circuits when both are the same object.
		/// Otherwise both arguments must be non-null, because fields are read from them directly.
		/// </summary>
		public static bool AreEquivalent(InsertedVerticalDetailProperties p1, InsertedVerticalDetailProperties p2)
		{
			if (p1 == p2)
				return true;

			if (p1.Verticals != p2.Verticals)
				return false;
			if (p1.verticalDetailWebbingStyle != p2.verticalDetailWebbingStyle)
				return false;
			if (p1.cutInField != p2.cutInField)
				return false;
			if (!p1.location.Equals(p2.location))
				return false;

			if (!p1.fieldCutGap.Equals(p2.fieldCutGap))
				return false;

			if (p1.InteriorDetailVerticalJustification != p2.InteriorDetailVerticalJustification)
				return false;
			if (p1.AddStrongbackVertical != p2.AddStrongbackVertical)
				return false;
			if (p1.horizontalPlacement != p2.horizontalPlacement)
				return false;
			if (p1.verticalPlacement != p2.verticalPlacement)
				return false;

			return true;
		}

		/// <summary>
		/// Only verticals and justification are set explicitly. The cut gap comes from its
		/// initializer, and the remaining fields keep their type defaults.
		/// </summary>
		private InsertedVerticalDetailProperties()
		{
			this.verticals = 1;
			this.interiorVerticalJustification = InteriorDetailVerticalJustification.TrussSpacing;
		}

		private InsertedVerticalDetailProperties(InsertedVerticalDetailProperties src)
		{
			this.verticals = src.verticals;
			this.verticalDetailWebbingStyle = src.verticalDetailWebbingStyle;
			this.cutInField = src.cutInField;
			this.location = src.location;
			this.fieldCutGap = src.fieldCutGap;
			this.interiorVerticalJustification = src.interiorVerticalJustification;
			this.addStrongbackVertical = src.addStrongbackVertical;
			this.horizontalPlacement = src.horizontalPlacement;
			this.verticalPlacement = src.verticalPlacement;
		}

		private InsertedVerticalDetailProperties(int verticals, bool addStrongbackVertical, StrongbackVerticalsHorizontalPlacement horizontalPlacement, StrongbackVerticalsVerticalPlacement verticalPlacement, VerticalDetailWebbingStyles webbingStyle, bool cutInField, float? location, float fieldCutGap, InteriorDetailVerticalJustification interiorDetailVerticalJustification)
		{
			this.verticals = verticals;

			this.addStrongbackVertical = addStrongbackVertical;
			this.horizontalPlacement = horizontalPlacement;
			this.verticalPlacement = verticalPlacement;
			this.verticalDetailWebbingStyle = webbingStyle;
			this.cutInField = cutInField;

			this.location = location;

			this.fieldCutGap = fieldCutGap;

			this.interiorVerticalJustification = interiorDetailVerticalJustification;
		}

		/// <summary>
		/// Chains to the copy constructor first, so every field holds the source value before
		/// reflection overwrites the one field named by mi. FieldInfo.SetValue throws if newValue
		/// cannot be assigned to that field's type.
		/// </summary>
		private InsertedVerticalDetailProperties(InsertedVerticalDetailProperties props, System.Reflection.MemberInfo mi, object newValue) : this(props)
		{
			System.Reflection.FieldInfo fi = mi as System.Reflection.FieldInfo;
			if (fi != null)
				fi.SetValue(this, newValue);
		}

		/// <summary>
		/// Left empty because the defaults come from the constructors and the field initializer.
		/// </summary>
		public override void InitializeDefaultValues()
		{
		}

		/// <summary>
		/// Does not allocate. The "copy" is whatever Intern returns for this instance, which may be
		/// this object or an equivalent pooled one.
		/// </summary>
		public InsertedVerticalDetailProperties CreateCopy()
		{
			return Intern(this);
		}

		public IDetailTrussDetailProperty Copy()
		{
			return CreateCopy();
		}

		public bool AddStrongbackVertical
		{
			get
			{
				return addStrongbackVertical;
			}
		}

		public StrongbackVerticalsHorizontalPlacement StrongbackVerticalHorizontalPlacement
		{
			get
			{
				return horizontalPlacement;
			}
		}

		public StrongbackVerticalsVerticalPlacement StrongbackVerticalVerticalPlacement
		{
			get
			{
				return verticalPlacement;
			}
		}

		public int Verticals
		{
			get { return verticals; }
		}

		public float? Location
		{
			get
			{
				return location;
			}
		}

		public VerticalDetailWebbingStyles VerticalDetailWebbingStyle
		{
			get
			{
				return verticalDetailWebbingStyle;
			}
		}

		public bool CutInField {
			get { return cutInField; }
		}

		public InteriorDetailVerticalJustification InteriorDetailVerticalJustification {
			get { return interiorVerticalJustification; }
		}

		/// <summary>
		/// Returns false when other is null or a different detail type. Otherwise it uses the same
		/// field-by-field rule as the pool.
		/// </summary>
		public bool SameProperties(IDetailTrussDetailProperty other)
		{
			InsertedVerticalDetailProperties casted = other as InsertedVerticalDetailProperties;
			return casted != null && AreEquivalent(this, casted);
		}

		/// <summary>
		/// True exactly when a location value is present.
		/// </summary>
		public bool IsNonModeled
		{
			get
			{
				return location.HasValue;
			}
		}

		#region IPersist Members

    /// <summary>
    /// Fields are filled by SerializeHelper.DataIn. This constructor does not call Intern, so a
    /// deserialized instance stays outside the pool unless a caller interns it.
    /// </summary>
    private InsertedVerticalDetailProperties(SerializationInfo info, StreamingContext context) 
    {
      SerializeHelper.DataIn(this, info, context);
    }

    #endregion

    #region ISerializable

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      SerializeHelper.DataOut(this, info, context);
    }

    #endregion

    #region ISpecializedUndoRedoMemento Members

    /// <summary>
    /// Supplies an empty memento, and SetData ignores whatever it receives. Undo and redo cannot
    /// alter an instance, whose state is fixed at construction.
    /// </summary>
    UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
    {
    	return UndoRedoMemento.Empty;
    }

    void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
    {
    }

    #endregion  
    
  }
}
