/*
 * Holds the settings of a roof truss key detail and exposes them to a property grid and to the
 * truss renderer. RoofKeyDetailProperties is an immutable value object with no public
 * constructors: every change goes through a static New or New_ method that builds a fresh instance
 * and interns it in a shared pool. Equivalent instances therefore collapse to one reference.
 * DisplayRoofKeyDetailProperties wraps one such instance for the grid, replacing its reference on
 * each edit. It also converts the stored internal distances to suite units for the IRoofKeyData
 * consumers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities;
using LormeNix.DisplayProperties;
using LormeNix.Persistence.Utilities;
using LormeNix.BuildingCode;

using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	#region RoofKeyDetailProperties

	/// <summary>
	/// Immutable detail settings that are shared through the pool, so holders compare and reuse
	/// references instead of owning copies. Changing a value always means calling a New_ method and
	/// storing the returned reference. Deserialized instances are also routed back into the pool
	/// through IObjectReference.
	/// </summary>
	[Serializable]
    [FlyweightApproved]
	public class RoofKeyDetailProperties : PropertiesBase, IRoofTrussDetailProperty, IComparable, IPersist, ISerializable, ISpecializedUndoRedoMementoSkip, IObjectReference
	{
		#region Fields

		/// <summary>
		/// Distances are stored in internal units and counts as plain integers. An instance may be
		/// held by many owners at once once interned, so its values must be final before Intern
		/// returns it.
		/// </summary>
		private readonly float keyGap;
		private readonly float keyHeight;
		private readonly bool createKeyRibbon;
		private readonly float keyRibbonThickness;
		private readonly Int32 verticals_TopKey;
		/// <summary>
		/// New_Verticals_TopKey keeps this at or below verticals_TopKey by clamping it with
		/// Math.Min.
		/// </summary>
		private Int32 cutBottomChordBy_TopKey;
		private readonly Int32 verticals_BottomKey;
		/// <summary>
		/// New_Verticals_BottomKey and New_Blocks_BottomKey keep this at or below
		/// verticals_BottomKey plus blocks_BottomKey.
		/// </summary>
		private readonly Int32 cutBottomChordBy_BottomKey;
		private readonly Int32 blocks_BottomKey;
		// How far the key sits off its height: the overlap of the keyed trusses (part 202 sets it).
		private float keyHeightOffset;

		#endregion

		#region Properties

		public float KeyGap { get { return this.keyGap; } }
        public float KeyHeight { get { return this.keyHeight; } }
		public bool CreateKeyRibbon { get { return this.createKeyRibbon; } }
        public float KeyRibbonThickness { get { return this.keyRibbonThickness; } }
		public Int32 Verticals_TopKey { get { return this.verticals_TopKey; } }
		public Int32 CutBottomChordBy_TopKey { get { return this.cutBottomChordBy_TopKey; } }
        public Int32 Verticals_BottomKey { get { return this.verticals_BottomKey; } }
		public Int32 CutBottomChordBy_BottomKey { get { return this.cutBottomChordBy_BottomKey; } }
        public Int32 Blocks_BottomKey { get { return this.blocks_BottomKey; } }
        public float KeyHeightOffset { get { return this.keyHeightOffset; } }

		#endregion

		#region Creation

        //***
        // This code implements the "flyweight" pattern. This is an optimization that uses the remove many
        // duplicate copies of each equivalent property objects. Equivalent property objects essentially
        // have the same property values. The this "flyweight" pattern, duplicates properties are removed
        // and only a single reference is kept in memory. This saves quite a bit of memory if the program
        // creates a lot of identical property objects.
        // Please note that this pattern relies on the property objects to be immutable.
        // For more information of the flyweight pattern, please see the following url.
        // http://www.dofactory.com/Patterns/PatternFlyweight.aspx
        //***
		private static FlyweightPool<RoofKeyDetailProperties> pool =
			new FlyweightPool<RoofKeyDetailProperties>(new FlyweightComparer(), false);

		// This class is used as the comparision object for the properties object.
		private class FlyweightComparer : IEqualityComparer<RoofKeyDetailProperties>
		{
			public bool Equals(RoofKeyDetailProperties p1, RoofKeyDetailProperties p2)
			{
				// Delegates to the same tolerance-based test used by SameDetailProperties, so
				// pooling and detail comparison agree on what counts as equal.
				return (AreEquivalent(p1, p2));
			}

			public int GetHashCode(RoofKeyDetailProperties p)
			{
				// Every instance hashes to the same value. Hashing tolerance-compared floats could
				// put two equivalent objects in different buckets, so a constant hash leaves
				// matching entirely to Equals.
				return 0;
			}
		}

		/// <summary>
		/// Builds the default settings from the private constructor and returns the pooled
		/// equivalent.
		/// </summary>
		public static RoofKeyDetailProperties New()
		{
			return (Intern(new RoofKeyDetailProperties()));
		}

		/// <summary>
		/// Hands back the same reference. Instances never change once pooled, so a copy would be
		/// indistinguishable and is not needed.
		/// </summary>
		public static RoofKeyDetailProperties New(RoofKeyDetailProperties src)
		{
			return (src);
		}

        /// <summary>
        /// Builds from explicit values and interns the result. No range checks are made, so callers
        /// supply counts that respect the cut limits themselves.
        /// </summary>
        public static RoofKeyDetailProperties New(float keyGap, float keyHeight,
            bool createKeyRibbon, float keyRibbonThickness,
            Int32 verticals_TopKey, Int32 cutBottomChordBy_TopKey,
            Int32 verticals_BottomKey, Int32 cutBottomChordBy_BottomKey, Int32 blocks_BottomKey)
        {
            return (Intern(new RoofKeyDetailProperties( keyGap, keyHeight, 
                createKeyRibbon, keyRibbonThickness,
                verticals_TopKey, cutBottomChordBy_TopKey,
                verticals_BottomKey, cutBottomChordBy_BottomKey, blocks_BottomKey)));
        }

        /// <summary>
        /// Each single-value New_ method follows this shape: it copies every other field from src,
        /// substitutes one value, and interns the new object. src itself is left untouched, and the
        /// caller must keep the returned reference.
        /// </summary>
        public static RoofKeyDetailProperties New_KeyGap(RoofKeyDetailProperties src, float keyGap)
        {
            return (Intern(new RoofKeyDetailProperties(keyGap, src.keyHeight, src.createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey,
                src.verticals_BottomKey, src.cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        /// <summary>
        /// The value is assigned to the fresh copy before Intern is called. Interning first would
        /// let the pool hand out a shared object that then changed under its other holders.
        /// </summary>
        public static RoofKeyDetailProperties New_KeyHeightOffset(RoofKeyDetailProperties src, float keyHeightOffset)
        {
            RoofKeyDetailProperties copy = new RoofKeyDetailProperties(src);
            copy.keyHeightOffset = keyHeightOffset;
            return (Intern(copy));
        }

        /// <summary>
        /// Replaces only the key height, carrying the other nine-constructor fields over from src.
        /// </summary>
        public static RoofKeyDetailProperties New_KeyHeight(RoofKeyDetailProperties src, float keyHeight)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, keyHeight, src.createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey,
                src.verticals_BottomKey, src.cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        /// <summary>
        /// Replaces only the ribbon flag. The stored thickness is kept even when the ribbon is
        /// turned off, so switching it back on restores the previous thickness.
        /// </summary>
        public static RoofKeyDetailProperties New_CreateKeyRibbon(RoofKeyDetailProperties src, bool createKeyRibbon)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey,
                src.verticals_BottomKey, src.cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        public static RoofKeyDetailProperties New_KeyRibbonThickness(RoofKeyDetailProperties src, float keyRibbonThickness)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, src.createKeyRibbon, keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey,
                src.verticals_BottomKey, src.cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        /// <summary>
        /// The top-key cut count is clamped to the new vertical count. For example, cut 3 with
        /// verticals changed to 2 gives Math.Min(3, 2) = 2. Raising verticals never raises the cut.
        /// </summary>
        public static RoofKeyDetailProperties New_Verticals_TopKey(RoofKeyDetailProperties src, Int32 verticals_TopKey)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, 
               src.createKeyRibbon, src.keyRibbonThickness,
                verticals_TopKey, Math.Min(src.cutBottomChordBy_TopKey, verticals_TopKey),
                src.verticals_BottomKey, src.cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        /// <summary>
        /// Stores the given top-key cut count as is, without the Math.Min clamp that the verticals
        /// setter applies.
        /// </summary>
        public static RoofKeyDetailProperties New_CutTopChordBy_TopKey(RoofKeyDetailProperties src, Int32 cutTopChordBy_TopKey)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, 
               src.createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, cutTopChordBy_TopKey, 
                src.verticals_BottomKey, src.cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        /// <summary>
        /// The bottom-key cut count is clamped to the new verticals plus the current blocks. For
        /// example, verticals 3, blocks 2 and cut 4, with verticals changed to 1, give Math.Min(4,
        /// 1 + 2) = 3.
        /// </summary>
        public static RoofKeyDetailProperties New_Verticals_BottomKey(RoofKeyDetailProperties src, Int32 verticals_BottomKey)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, 
               src.createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey, 
                verticals_BottomKey, Math.Min(src.cutBottomChordBy_BottomKey, verticals_BottomKey + src.Blocks_BottomKey),
                src.blocks_BottomKey)));
        }

        /// <summary>
        /// Stores the given bottom-key cut count as is, without a clamp.
        /// </summary>
        public static RoofKeyDetailProperties New_CutBottomChordBy_BottomKey(RoofKeyDetailProperties src, Int32 cutBottomChordBy_BottomKey)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, 
               src.createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey, 
                src.verticals_BottomKey, cutBottomChordBy_BottomKey, src.blocks_BottomKey)));
        }

        /// <summary>
        /// Uses the same limit as New_Verticals_BottomKey, with blocks as the changing term. For
        /// example, verticals 1, blocks 3 and cut 4, with blocks changed to 1, give Math.Min(4, 1 +
        /// 1) = 2.
        /// </summary>
        public static RoofKeyDetailProperties New_Blocks_BottomKey(RoofKeyDetailProperties src, Int32 blocks_BottomKey)
        {
            return (Intern(new RoofKeyDetailProperties(src.keyGap, src.keyHeight, 
                src.createKeyRibbon, src.keyRibbonThickness,
                src.verticals_TopKey, src.cutBottomChordBy_TopKey, 
                src.verticals_BottomKey, Math.Min(src.cutBottomChordBy_BottomKey, blocks_BottomKey + src.Verticals_BottomKey), 
                blocks_BottomKey)));
        }

        /// <summary>
        /// A null passes straight through without reaching the pool. Any other instance is replaced
        /// by whatever pool.Intern returns, so callers must never assume the object they built is
        /// the one they get back.
        /// </summary>
        private static RoofKeyDetailProperties Intern(RoofKeyDetailProperties src)
		{
			if (src == null)
			{
				return (null);
			}
			else
			{
				return (pool.Intern(src));
			}
		}

        /// <summary>
        /// Returns true if the specified RoofKeyDetailProperties have equal property values.
        /// This implemented so that identical truss details are flyweighted and don't use redundat memory.
        /// </summary>
        public static bool AreEquivalent(RoofKeyDetailProperties p1, RoofKeyDetailProperties p2)
        {
            // Both references equal, including both null, short-circuits to true. Otherwise
            // neither may be null, because members are read without null checks. Float distances
            // match within ToleranceDistance, while the flag and all counts must match exactly.
            // The order of the checks does not affect the result, since each one only returns
            // false.
            if (ReferenceEquals(p1, p2))
            {
                return (true);
            }

            if (p1.KeyGap.IsNotEqual(p2.KeyGap, ToleranceDistance))
            {
                return (false);
            }
            if (p1.KeyHeight.IsNotEqual(p2.KeyHeight, ToleranceDistance))
            {
                return (false);
            }
            if (p1.KeyHeightOffset.IsNotEqual(p2.KeyHeightOffset, ToleranceDistance))
            {
                return (false);
            }
            if (p1.CreateKeyRibbon != p2.CreateKeyRibbon)
            {
                return (false);
            }
            if (p1.KeyRibbonThickness.IsNotEqual(p2.KeyRibbonThickness,ToleranceDistance))
            {
                return (false);
            }
            if (p1.Verticals_TopKey != p2.Verticals_TopKey)
            {
                return (false);
            }
            if (p1.CutBottomChordBy_TopKey != p2.CutBottomChordBy_TopKey)
            {
                return (false);
            }
            if (p1.Verticals_BottomKey != p2.Verticals_BottomKey)
            {
                return (false);
            }
            if (p1.CutBottomChordBy_BottomKey != p2.CutBottomChordBy_BottomKey)
            {
                return (false);
            }
            if (p1.Blocks_BottomKey != p2.Blocks_BottomKey)
            {
                return (false);
            }

            return (true);
        }
		
		#endregion Creation

		#region Construction

        /// <summary>
        /// Default constructor
        /// </summary>
        ///
        private RoofKeyDetailProperties()
        {
            // Defaults are a 0.5 in gap, 1 ft height, ribbon off with 1.5 in thickness, one
            // vertical per key, one bottom block and no cuts. The distances are converted to
            // internal units and cast to float. keyHeightOffset is not set here and keeps the
            // language default of zero.
            this.keyGap = (float)(UnitsFactory.DefaultInstance.DistanceToInternal(0.5f, LengthUnits.Inches));
            this.keyHeight = (float)(UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Feet));
            this.createKeyRibbon = false;
            this.keyRibbonThickness = (float)(UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, LengthUnits.Inches));  
            this.verticals_TopKey = 1;
            this.cutBottomChordBy_TopKey = 0;
            this.verticals_BottomKey = 1;
            this.cutBottomChordBy_BottomKey = 0;
            this.blocks_BottomKey = 1;
        }

		/// <summary>
		/// Copy constructor. Note: No error checks are done.
		/// </summary>
		///
        private RoofKeyDetailProperties(RoofKeyDetailProperties toCopy)
		{
            // Copies every field, including keyHeightOffset. New_KeyHeightOffset relies on this so
            // that the offset is the only value it changes.
            this.keyGap = toCopy.keyGap;
            this.keyHeight = toCopy.keyHeight;
            this.createKeyRibbon = toCopy.createKeyRibbon;
            this.keyRibbonThickness = toCopy.keyRibbonThickness;
            this.verticals_TopKey = toCopy.verticals_TopKey;
            this.cutBottomChordBy_TopKey = toCopy.cutBottomChordBy_TopKey;
            this.verticals_BottomKey = toCopy.verticals_BottomKey;
            this.cutBottomChordBy_BottomKey = toCopy.cutBottomChordBy_BottomKey;
            this.blocks_BottomKey = toCopy.blocks_BottomKey;
            this.keyHeightOffset = toCopy.keyHeightOffset;
		}

		/// <summary>
		/// Construct a set of properties.
		/// Note: There are no correctness checks in a properties constructor.
		/// </summary>
		/// 
        private RoofKeyDetailProperties(float keyGap, float keyHeight,
            bool createKeyRibbon, float keyRibbonThickness,
            Int32 verticals_TopKey, Int32 cutTopChordBy_TopKey,
            Int32 verticals_BottomKey, Int32 cutBottomChordBy_BottomKey,Int32 blocks_BottomKey)
		{
            // The cutTopChordBy_TopKey parameter is stored into cutBottomChordBy_TopKey.
            this.keyGap = keyGap;
            this.keyHeight = keyHeight;
            this.createKeyRibbon = createKeyRibbon;
            this.keyRibbonThickness = keyRibbonThickness;
            this.verticals_TopKey = verticals_TopKey;
            this.cutBottomChordBy_TopKey = cutTopChordBy_TopKey;
            this.verticals_BottomKey = verticals_BottomKey;
            this.cutBottomChordBy_BottomKey = cutBottomChordBy_BottomKey;
            this.blocks_BottomKey = blocks_BottomKey;
		}

		#endregion

		#region Behavior

		/// <summary>
		/// Compares with another RoofKeyDetailProperties
		/// </summary>
		public int CompareTo(Object otherProperties)
		{
			// Orders by bottom-key verticals first, then by top-key verticals, and ignores every
			// other field. So a result of 0 does not mean the two are equivalent. For example,
			// bottom 2 and top 1 against bottom 1 and top 5 gives 1 from the first comparison. A
			// non-RoofKeyDetailProperties argument, including null, yields 0.
			Int32 result = 0;
			if (otherProperties is RoofKeyDetailProperties)
			{
                RoofKeyDetailProperties props = (RoofKeyDetailProperties)otherProperties;
                result = this.Verticals_BottomKey.CompareTo(props.Verticals_BottomKey);
                if (result == 0)
                {
                    result = this.Verticals_TopKey.CompareTo(props.Verticals_TopKey);
                }
			}
			return (result);
		}

		public override void InitializeDefaultValues()
		{
		}

        public IRoofTrussDetailProperty Copy()
		{
			// Through New(this) this returns the same instance, which is enough for an immutable
			// pooled object.
			return (New(this));
		}
		
		#endregion Behavior

		#region IPersist Members

        /// <summary>
        /// SerializeHelper fills the fields of a fresh, unpooled object. The runtime then calls
        /// GetRealObject, which swaps it for the pooled equivalent.
        /// </summary>
        protected RoofKeyDetailProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Writing the fields is left to SerializeHelper, which pairs with DataIn in the
			// deserialization constructor.
			SerializeHelper.DataOut(this, info, context);
		}
        
        object IObjectReference.GetRealObject(StreamingContext context)
		{
			// For an IObjectReference the formatter uses the returned object in place of the
			// deserialized one. Returning the interned match keeps loaded data from duplicating
			// entries already in the pool.
			return Intern(this);
		}

        /// <summary>
        /// Compares 2 details (used for Modeled Truss editing and such)
        /// </summary>
        public bool SameDetailProperties(Object obj)
        {
            // The as-cast makes null or any other detail type return false instead of throwing.
            RoofKeyDetailProperties rockerToCompare = obj as RoofKeyDetailProperties;
            if (rockerToCompare != null)
            {
                return (RoofKeyDetailProperties.AreEquivalent(this, rockerToCompare));
            }
            else
            {
                return (false);
            }
        }

		#endregion

	}
	#endregion RoofKeyDetailProperties

	#region DisplayRoofKeyDetailProperties

	/// <summary>
	/// Property-grid wrapper around one pooled RoofKeyDetailProperties. Each setter replaces
	/// Properties with a new interned instance. The bearing length and category hint live here
	/// rather than in the pooled object, so they do not affect pooling.
	/// </summary>
	[Serializable]
	public class DisplayRoofKeyDetailProperties : DisplayPropertiesBase, IDisplayRoofTrussDetailProperty, LormeNix.ModeledTruss.Details.IRoofKeyData, LormeNix.ModeledTruss.Details.ITrussDetailData
	{
		#region Fields

		/// <summary>
		/// Shared pooled instance, never modified in place; only the reference changes.
		/// </summary>
		RoofKeyDetailProperties properties;
		
		/// <summary>
		/// Indicates the bearing length of the detail assigned to the panel.
		/// </summary>
		Single keyBearingLength;

		/// <summary>
		/// Stores the category hint.  This is used to sort the properties in the property grid.
		/// </summary>
		UInt16 categoryHint;
		
		Boolean inEditMode;

		
		#endregion

		#region Properties
		/// <summary>
		/// Assigns the reference as given. The display setters below always pass the result of a
		/// New_ method.
		/// </summary>
		[Browsable(false)]
		public RoofKeyDetailProperties Properties
		{
			get { return (properties); }
			set { properties = value; }
		}

        [Browsable(false)]
        public float KeyBearingLength
		{
            get { return (keyBearingLength); }
            set { keyBearingLength = value; }
		}
		
		[Browsable(false)]
		public UInt16 CategoryHint
		{
			get {return (categoryHint);}
			set { categoryHint = value; }
		}
		
		[Browsable(false)]
		public Boolean InEditMode
		{
			get {return (inEditMode);}
			set { inEditMode = value; }
		}

		#endregion

		#region Creation

		/// <summary>
		/// Starts from the default pooled settings.
		/// </summary>
		public DisplayRoofKeyDetailProperties()
		{
            properties = RoofKeyDetailProperties.New();
		}

		/// <summary>
		/// Shares the source's pooled properties reference and copies the bearing length and
		/// category hint.
		/// </summary>
		public DisplayRoofKeyDetailProperties(DisplayRoofKeyDetailProperties dispProps)
		{
			properties = RoofKeyDetailProperties.New(dispProps.Properties);
            keyBearingLength = dispProps.keyBearingLength;
			categoryHint = dispProps.categoryHint;
		}

		/// <summary>
		/// Shares the given reference through New, which returns it unchanged.
		/// </summary>
		public DisplayRoofKeyDetailProperties(RoofKeyDetailProperties properties)
		{
            this.properties = RoofKeyDetailProperties.New(properties);
		}

		#endregion

		#region Category Support

		Strings.ID CategoryGeneral
		{
			get { return (Strings.ID.General); }
		}

		/// <summary>
		/// The General category sorts by the caller's categoryHint. The top-key and bottom-key
		/// categories follow it at +1 and +2.
		/// </summary>
		UInt16 CategoryHintGeneral
		{
			get { return (categoryHint); }
		}

		/// <summary>
		/// The bearing length row appears only when the value is nonzero within ToleranceDistance.
		/// DynamicBrowsable names this member by string, so renaming it requires updating that
		/// string too.
		/// </summary>
		Boolean BrowsableKeyBearingLength
		{
            get { return (KeyBearingLength.IsNotZero(ToleranceDistance)); }
		}

		[DynamicCategorySortHint("CategoryGeneral", "CategoryHintGeneral")]
		[LocDisplayName(Strings.ID.Properties_RoofKeyBearingLength)]
		[LocDescription(Strings.ID.Properties_RoofKeyBearingLengthDescription)]
        [SortHint(0)]
		[DynamicBrowsable("BrowsableKeyBearingLength")]
        public Distance DisplayKeyBearingLength
		{
            // Read-only in the grid: it is set through KeyBearingLength, never by the user here.
            get { return (new Distance(this.KeyBearingLength)); }
		}

		[DynamicCategorySortHint("CategoryGeneral", "CategoryHintGeneral")]
		[LocDisplayName(Strings.ID.Properties_RoofKeyHeight)]
		[LocDescription(Strings.ID.Properties_RoofKeyHeightDescription)]
        [SortHint(5)]
		public Distance DisplayKeyHeight
		{
            get { return (new Distance(this.Properties.KeyHeight)); }
            set
            {
                // value.Value is handed to New_KeyHeight as an internal distance and replaces the
                // shared reference.
                this.Properties = RoofKeyDetailProperties.New_KeyHeight(this.Properties, value.Value);
            }
		}

		[DynamicCategorySortHint("CategoryGeneral", "CategoryHintGeneral")]
		[LocDisplayName(Strings.ID.Properties_RoofKeyCreateRibbon)]
		[LocDescription(Strings.ID.Properties_RoofKeyCreateRibbonDescription)]
        [SortHint(10)]
		[RefreshProperties(RefreshProperties.All)]
		public YesNo DisplayCreateKeyRibbon
		{
            get { return (new YesNo(this.Properties.CreateKeyRibbon)); }
            set
            {
                this.Properties = RoofKeyDetailProperties.New_CreateKeyRibbon(this.Properties, value.Value);
            }
		}
        
        Boolean BrowsableKeyRibbonThickness
		{
            // The thickness row is visible only while the ribbon flag is on.
            get { return ( Properties.CreateKeyRibbon); }
		}
        
		[DynamicCategorySortHint("CategoryGeneral", "CategoryHintGeneral")]
		[LocDisplayName(Strings.ID.Properties_RoofKeyRibbonThickness)]
		[LocDescription(Strings.ID.Properties_RoofKeyRibbonThicknessDescription)]
        [SortHint(11)]
        [DisplayNameIndent(1)]
		[DynamicBrowsable("BrowsableKeyRibbonThickness")]
        public Distance DisplayKeyRibbonThickness
		{
            // The upper bound passed here equals the 1.5 in default thickness set by the private
            // default constructor.
            get { return (new Distance(this.Properties.KeyRibbonThickness,0.0f,UnitsFactory.DefaultInstance.DistanceToInternal(1.5f, LengthUnits.Inches))); }
            set
            {
                this.Properties = RoofKeyDetailProperties.New_KeyRibbonThickness(this.Properties, value.Value);
            }
		}

		[DynamicCategorySortHint("CategoryGeneral", "CategoryHintGeneral")]
		[LocDisplayName(Strings.ID.Properties_RoofKeyGap)]
		[LocDescription(Strings.ID.Properties_RoofKeyGapDescription)]
        [SortHint(15)]
        public Distance DisplayKeyGap
        {
            // The Distance is built with bounds of 0 and 1.4375 in converted to internal units.
            get { return (new Distance(this.Properties.KeyGap, 0.0f, UnitsFactory.DefaultInstance.DistanceToInternal(1.4375f, LengthUnits.Inches))); }
            set
            {
                this.Properties = RoofKeyDetailProperties.New_KeyGap(this.Properties, value.Value);
            }
        }

		[DynamicCategorySortHint("CategoryGeneral", "CategoryHintGeneral")]
		[LocDisplayName(Strings.ID.Properties_RoofKeyBlocks)]
		[LocDescription(Strings.ID.Properties_RoofKeyBlocksDescription)]
        [SortHint(20)]
        public Quantity DisplayBlocks_BottomKey
		{
            // The Quantity is built with limits of 1 and 5. Changing blocks can lower the
            // bottom-key cut count through the clamp in New_Blocks_BottomKey.
            get { return (new Quantity(Properties.Blocks_BottomKey, 1, 5)); }
            set
            {
                this.Properties = RoofKeyDetailProperties.New_Blocks_BottomKey(this.Properties, value.Value);
            }
		}
		
        
        
        

        Strings.ID CategoryTopKey
		{
			get { return (Strings.ID.VerticalKey); }
		}

		UInt16 CategoryHintTopKey
		{
			// The result is cast to UInt16 without a check. For example, a categoryHint of 65535
			// gives 65536, which wraps to 0.
			get { return ((UInt16)(this.CategoryHint + 1)); }
		}

        [DynamicCategorySortHint("CategoryTopKey", "CategoryHintTopKey")]
        [LocDisplayName(Strings.ID.Properties_RoofKeyVerticals_TopKey)]
        [LocDescription(Strings.ID.Properties_RoofKeyVerticals_TopKeyDescription)]
        [SortHint(0)]
        public Quantity DisplayVerticals_TopKey
        {
            get { return (new Quantity(Properties.Verticals_TopKey, 1, 5)); }
            set
            {
                // Lowering the top-key verticals also lowers the top-key cut count through the
                // clamp in New_Verticals_TopKey.
                this.Properties = RoofKeyDetailProperties.New_Verticals_TopKey(this.Properties, value.Value);
            }
        }

        [DynamicCategorySortHint("CategoryTopKey", "CategoryHintTopKey")]
        [LocDisplayName(Strings.ID.Properties_RoofKeyCutBottomChord_TopKey)]
        [LocDescription(Strings.ID.Properties_RoofKeyCutBottomChord_TopKeyDescription)]
        [SortHint(5)]
        public Quantity DisplayCutBottomChordBy_TopKey
        {
            // The upper bound given to Quantity is the current top-key vertical count, the same
            // limit New_Verticals_TopKey enforces.
            get { return (new Quantity(Properties.CutBottomChordBy_TopKey, 0, Properties.Verticals_TopKey)); }
            set
            {
                this.Properties = RoofKeyDetailProperties.New_CutTopChordBy_TopKey(this.Properties, value.Value);
            }
        }




        Strings.ID CategoryBottomKey
        {
            get { return (Strings.ID.BottomKey); }
        }

        UInt16 CategoryHintBottomKey
        {
            // Built on CategoryHintTopKey, so the bottom-key category sorts at categoryHint + 2.
            // For example, a hint of 4 gives 5 for the top key and 6 for the bottom key.
            get { return ((UInt16)(this.CategoryHintTopKey + 1)); }
        }

        [DynamicCategorySortHint("CategoryBottomKey", "CategoryHintBottomKey")]
        [LocDisplayName(Strings.ID.Properties_RoofKeyVerticals)]
        [LocDescription(Strings.ID.Properties_RoofKeyVerticalsDescription)]
        [SortHint(0)]
        public Quantity DisplayVerticals_BottomKey
        {
            get { return (new Quantity(Properties.Verticals_BottomKey, 1, 5)); }
            set
            {
                // Lowering verticals can lower the bottom-key cut count, which is clamped to
                // verticals plus blocks.
                this.Properties = RoofKeyDetailProperties.New_Verticals_BottomKey(this.Properties, value.Value);
            }
        }

        [DynamicCategorySortHint("CategoryBottomKey", "CategoryHintBottomKey")]
        [LocDisplayName(Strings.ID.Properties_RoofKeyCutBottomChord)]
        [LocDescription(Strings.ID.Properties_RoofKeyCutBottomChordDescription)]
        [SortHint(10)]
        public Quantity DisplayCutBottomChordBy_BottomKey
        {
            // The upper bound is verticals plus blocks, matching the clamp in the bottom-key
            // setters. For example, 2 verticals and 1 block allow cuts from 0 to 3.
            get { return (new Quantity(Properties.CutBottomChordBy_BottomKey, 0, Properties.Verticals_BottomKey + Properties.Blocks_BottomKey)); }
            set
            {
                this.Properties = RoofKeyDetailProperties.New_CutBottomChordBy_BottomKey(this.Properties, value.Value);
            }
        }

		#endregion

		#region IDisplayable Members

		[Browsable(false)]
		public override String DisplayPropertyName
		{
			get
			{
				// Uses the same localized type name as DisplayPropertyTypeName.
				return (this.DisplayPropertyTypeName);
			}
		}

		#endregion

		#region IExpandableProperties Members

		[Browsable(false)]
		public override String DisplayPropertyTypeName
		{
			get
			{
				return (Strings.Text(Strings.ID.Property_RoofKeyDetails));
			}
		}

		/// <summary>
		/// Hands back the shared pooled instance. ContainedDetailProperties returns this same
		/// instance cast to IRoofTrussDetailProperty.
		/// </summary>
		public override PropertiesBase GetBaseProperties()
		{
			return (Properties);
		}

		#endregion
		#region IDefaultSettable Members

		public override SettingCategory SettingDefaultCategory
		{
			get { return (DefaultSettingCategories.RoofTrussDetail); }
		}

		#endregion

		#region Properties

		[Browsable(false)]
		public IRoofTrussDetailProperty ContainedDetailProperties
		{ get { return ((IRoofTrussDetailProperty)GetBaseProperties()); } }

		#endregion

		#region Settings Support

		[Browsable(false)]
		public System.Guid SettingsID
		{
            // A new Guid is parsed on each read, but it always has the same fixed value, so every
            // instance of this class reports the same settings identity.
            get { return new System.Guid("68921AF5-F27E-43A8-A1B3-CB04ABEAAB3D"); }
		}

		#endregion
    
        #region Membergroup rendering support

        /// <summary>
        /// The IRoofKeyData members convert internal distances to suite units with DistanceToSuite
        /// and pass counts through unchanged.
        /// </summary>
        float LormeNix.ModeledTruss.Details.IRoofKeyData.KeyHeight
        { get { return UnitsFactory.DefaultInstance.DistanceToSuite(Properties.KeyHeight); } }
        float LormeNix.ModeledTruss.Details.IRoofKeyData.KeyHeightOffset
        { get { return UnitsFactory.DefaultInstance.DistanceToSuite(Properties.KeyHeightOffset); } }
        bool LormeNix.ModeledTruss.Details.IRoofKeyData.CreateKeyRibbon
        { get { return Properties.CreateKeyRibbon; } }
        /// <summary>
        /// A disabled ribbon reports zero thickness, whatever thickness is stored. For example, 1.5
        /// in stored with the ribbon off reads as 0.
        /// </summary>
        float LormeNix.ModeledTruss.Details.IRoofKeyData.KeyRibbonThickness
        { get { if (Properties.CreateKeyRibbon) return UnitsFactory.DefaultInstance.DistanceToSuite(Properties.KeyRibbonThickness); else return (0.0f); } }
        float LormeNix.ModeledTruss.Details.IRoofKeyData.KeyGap
        { get { return UnitsFactory.DefaultInstance.DistanceToSuite(Properties.KeyGap); } }
        int LormeNix.ModeledTruss.Details.IRoofKeyData.Verticals_TopKey
        { get { return Properties.Verticals_TopKey; } }
        int LormeNix.ModeledTruss.Details.IRoofKeyData.CutBottomChordBy_TopKey
        { get { return Properties.CutBottomChordBy_TopKey; } }
        int LormeNix.ModeledTruss.Details.IRoofKeyData.Verticals_BottomKey
        { get { return Properties.Verticals_BottomKey; } }
        int LormeNix.ModeledTruss.Details.IRoofKeyData.CutBottomChordBy_BottomKey
        { get { return Properties.CutBottomChordBy_BottomKey; } }
        int LormeNix.ModeledTruss.Details.IRoofKeyData.Blocks_BottomKey
        { get { return Properties.Blocks_BottomKey; } }

        #endregion
    }

	#endregion
}
