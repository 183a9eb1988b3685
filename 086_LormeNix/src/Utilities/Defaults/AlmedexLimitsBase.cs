/*
 * Holds a fixed table of input limits and tests one value against a row of it chosen by
 * MILIMITS_ID. Each row has a minimum, a maximum, an on/off check switch and a short and a long
 * message. CheckLimit maps the ID to a row and converts that row's bounds to the caller's numeric
 * type T with Convert.ChangeType. It returns an AlmedexLimitsResult<T> holding those bounds and
 * messages, plus a retValue of PASSED, FAILED or NOT_FOUND. Subclasses must supply the span check
 * switch and the whole first-load-case uplift row, and may override CheckLimit. The base class
 * keeps no fields, so its calls can run in any order.
 */
using LormeNix.Foundation.Utilities.Numeric;
using System;

namespace LormeNix.Utilities.Defaults
{
   /// <summary>
   /// Each checked quantity uses five members with one prefix: _MIN, _MAX, _CHECKLIMIT,
   /// _SHORT_MESSAGE_ID and _LONG_MESSAGE_ID. Adding a quantity takes all five, a MILIMITS_ID
   /// member and a matching case in CheckLimit. Despite their names, the MESSAGE_ID properties
   /// return the display text itself, and in most rows the short and long texts are identical.
   /// </summary>
   public abstract class AlmedexLimitsBase
   {
      /// <summary>
      /// Span bounds run from 1 to 960, but whether they are enforced is left to each subclass
      /// through the abstract switch below.
      /// </summary>
      public float MIL_SPAN_MIN { get { return 1f; } }
      public float MIL_SPAN_MAX { get { return 960f; } }
      public string MIL_SPAN_SHORT_MESSAGE_ID { get { return "Span exceeds limits"; } }
      public string MIL_SPAN_LONG_MESSAGE_ID { get { return "Span exceeds limits"; } }
      /// <summary>
      /// Abstract, so every concrete subclass decides whether the span row is checked; the bounds
      /// stay fixed here.
      /// </summary>
      public abstract bool MIL_SPAN_CHECKLIMIT { get; }
      /// <summary>
      /// Plies are the only bounds typed int. Convert.ChangeType turns 1 and 4 into T, so for T =
      /// float they become 1f and 4f, and a value of 4 still passes.
      /// </summary>
      public int MIL_PLIES_MIN { get { return 1; } }
      public int MIL_PLIES_MAX { get { return 4; } }
      public bool MIL_PLIES_CHECKLIMIT => true;
      public string MIL_PLIES_SHORT_MESSAGE_ID { get { return "# of plies exceeds limits"; } }
      public string MIL_PLIES_LONG_MESSAGE_ID { get { return "# of plies exceeds limits"; } }
      /// <summary>
      /// Span-to-depth must fall between 1 and 20; a value of 0.5 fails because it is below the
      /// minimum.
      /// </summary>
      public float MIL_SPAN_TO_DEPTH_MIN { get { return 1f; } }
      public float MIL_SPAN_TO_DEPTH_MAX { get { return 20f; } }
      public bool MIL_SPAN_TO_DEPTH_CHECKLIMIT => true;
      public string MIL_SPAN_TO_DEPTH_SHORT_MESSAGE_ID { get { return "Span to depth exceeds limits"; } }
      public string MIL_SPAN_TO_DEPTH_LONG_MESSAGE_ID { get { return "Span to depth exceeds limits"; } }
      /// <summary>
      /// Attic bottom-chord length to depth accepts 0 through 24, so zero is a valid input here.
      /// </summary>
      public float MIL_ATTIC_BC_L_D_MIN { get { return 0f; } }
      public float MIL_ATTIC_BC_L_D_MAX { get { return 24f; } }
      public bool MIL_ATTIC_BC_L_D_CHECKLIMIT => true;
      public string MIL_ATTIC_BC_L_D_SHORT_MESSAGE_ID { get { return "Attic room BC length to depth exceeded"; } }
      public string MIL_ATTIC_BC_L_D_LONG_MESSAGE_ID { get { return "Attic room BC length to depth exceeded"; } }
      /// <summary>
      /// The deflection rows have a lower bound well above zero (360 here, 240 for roof trusses)
      /// and an upper bound of 1000. Values below the minimum fail too: 200 fails the roof truss
      /// row because 200 &lt; 240.
      /// </summary>
      public float MIL_ATTIC_LL_DEFL_MIN { get { return 360f; } }
      public float MIL_ATTIC_LL_DEFL_MAX { get { return 1000f; } }
      public bool MIL_ATTIC_LL_DEFL_CHECKLIMIT => true;
      public string MIL_ATTIC_LL_DEFL_SHORT_MESSAGE_ID { get { return "Attic room live load deflection exceeds limits"; } }
      public string MIL_ATTIC_LL_DEFL_LONG_MESSAGE_ID { get { return "Attic room live load deflection exceeds limits"; } }
      public float MIL_ROOF_TRUSS_LL_DEFL_MIN { get { return 240f; } }
      public float MIL_ROOF_TRUSS_LL_DEFL_MAX { get { return 1000f; } }
      public bool MIL_ROOF_TRUSS_LL_DEFL_CHECKLIMIT => true;
      public string MIL_ROOF_TRUSS_LL_DEFL_SHORT_MESSAGE_ID { get { return "Roof truss live load deflection exceeds limits"; } }
      public string MIL_ROOF_TRUSS_LL_DEFL_LONG_MESSAGE_ID { get { return "Roof truss live load deflection exceeds limits"; } }
      public float MIL_FLAT_TRUSS_LL_DEFL_MIN { get { return 360f; } }
      public float MIL_FLAT_TRUSS_LL_DEFL_MAX { get { return 1000f; } }
      public bool MIL_FLAT_TRUSS_LL_DEFL_CHECKLIMIT => true;
      public string MIL_FLAT_TRUSS_LL_DEFL_SHORT_MESSAGE_ID { get { return "Flat truss live load deflection exceeds limits"; } }
      public string MIL_FLAT_TRUSS_LL_DEFL_LONG_MESSAGE_ID { get { return "Flat truss live load deflection exceeds limits"; } }
      /// <summary>
      /// The flat truss increase rows allow 0 to 1. With T = int the bounds convert to 0 and 1, so
      /// only those two whole values pass.
      /// </summary>
      public float MIL_FLAT_TRUSS_LMBR_INCR_MIN { get { return 0f; } }
      public float MIL_FLAT_TRUSS_LMBR_INCR_MAX { get { return 1f; } }
      public bool MIL_FLAT_TRUSS_LMBR_INCR_CHECKLIMIT => true;
      public string MIL_FLAT_TRUSS_LMBR_INCR_SHORT_MESSAGE_ID { get { return "Flat truss lumber increase exceeds limits"; } }
      public string MIL_FLAT_TRUSS_LMBR_INCR_LONG_MESSAGE_ID { get { return "Flat truss lumber increase exceeds limits"; } }
      public float MIL_FLAT_TRUSS_PLATE_INCR_MIN { get { return 0f; } }
      public float MIL_FLAT_TRUSS_PLATE_INCR_MAX { get { return 1f; } }
      public bool MIL_FLAT_TRUSS_PLATE_INCR_CHECKLIMIT => true;
      public string MIL_FLAT_TRUSS_PLATE_INCR_SHORT_MESSAGE_ID { get { return "Flat truss plate increase exceeds limits"; } }
      public string MIL_FLAT_TRUSS_PLATE_INCR_LONG_MESSAGE_ID { get { return "Flat truss plate increase exceeds limits"; } }
      /// <summary>
      /// Concentrated load is symmetric around zero, so negative loads pass. If T is unsigned, such
      /// as uint, converting -10000f throws OverflowException inside CheckLimit before any
      /// comparison runs.
      /// </summary>
      public float MIL_CONC_LOAD_MIN { get { return -10000f; } }
      public float MIL_CONC_LOAD_MAX { get { return 10000f; } }
      public bool MIL_CONC_LOAD_CHECKLIMIT => true;
      public string MIL_CONC_LOAD_SHORT_MESSAGE_ID { get { return "Concentrated load exceeds limits"; } }
      public string MIL_CONC_LOAD_LONG_MESSAGE_ID { get { return "Concentrated load exceeds limits"; } }
      /// <summary>
      /// Both bounds are 0, the switch is off and both messages are empty. CheckLimit therefore
      /// returns PASSED for any value given this row.
      /// </summary>
      public float MIL_CHORD_SIZE1_MIN { get { return 0f; } }
      public float MIL_CHORD_SIZE1_MAX { get { return 0f; } }
      public bool MIL_CHORD_SIZE1_CHECKLIMIT => false;
      public string MIL_CHORD_SIZE1_SHORT_MESSAGE_ID { get { return ""; } }
      public string MIL_CHORD_SIZE1_LONG_MESSAGE_ID { get { return ""; } }
      /// <summary>
      /// Second chord size row accepts 1 through 15 and is checked, unlike the first.
      /// </summary>
      public float MIL_CHORD_SIZE2_MIN { get { return 1f; } }
      public float MIL_CHORD_SIZE2_MAX { get { return 15f; } }
      public bool MIL_CHORD_SIZE2_CHECKLIMIT => true;
      public string MIL_CHORD_SIZE2_SHORT_MESSAGE_ID { get { return "Chord size for trusses > 60 ft exceeds limits"; } }
      public string MIL_CHORD_SIZE2_LONG_MESSAGE_ID { get { return "Chord size for trusses > 60 ft exceeds limits"; } }
      /// <summary>
      /// The whole first-load-case uplift row is abstract, so its bounds, switch and texts all come
      /// from the subclass.
      /// </summary>
      public abstract float MIL_UPLIFT_FIRST_LC_MIN { get; }
      public abstract float MIL_UPLIFT_FIRST_LC_MAX { get; }
      public abstract bool MIL_UPLIFT_FIRST_LC_CHECKLIMIT { get; }
      public abstract string MIL_UPLIFT_FIRST_LC_SHORT_MESSAGE_ID { get; }
      public abstract string MIL_UPLIFT_FIRST_LC_LONG_MESSAGE_ID { get; }
      /// <summary>
      /// Uplift for any load case is checked in the range -5000 to 5000; 5000 passes and 5001
      /// fails.
      /// </summary>
      public float MIL_UPLIFT_ANY_LC_MIN { get { return -5000f; } }
      public float MIL_UPLIFT_ANY_LC_MAX { get { return 5000f; } }
      public bool MIL_UPLIFT_ANY_LC_CHECKLIMIT => true;
      public string MIL_UPLIFT_ANY_LC_SHORT_MESSAGE_ID { get { return "Uplift for LC exceeds limits"; } }
      public string MIL_UPLIFT_ANY_LC_LONG_MESSAGE_ID { get { return "Uplift for LC exceeds limits"; } }
      /// <summary>
      /// Reactions are checked between -30000 and 30000. These still fit in T = short (-32768 to
      /// 32767) but overflow narrower types such as sbyte.
      /// </summary>
      public float MIL_REACTION_MIN { get { return -30000f; } }
      public float MIL_REACTION_MAX { get { return 30000f; } }
      public bool MIL_REACTION_CHECKLIMIT => true;
      public string MIL_REACTION_SHORT_MESSAGE_ID { get { return "Reaction exceeds limits"; } }
      public string MIL_REACTION_LONG_MESSAGE_ID { get { return "Reaction exceeds limits"; } }
      /// <summary>
      /// Bounds are both 1 but the switch is off, so the row never fails through CheckLimit.
      /// </summary>
      public float MIL_CHORD_GRADE1_MIN { get { return 1f; } }
      public float MIL_CHORD_GRADE1_MAX { get { return 1f; } }
      public bool MIL_CHORD_GRADE1_CHECKLIMIT => false;
      public string MIL_CHORD_GRADE1_SHORT_MESSAGE_ID { get { return "Chord grade exceeds limits"; } }
      public string MIL_CHORD_GRADE1_LONG_MESSAGE_ID { get { return "Chord grade exceeds limits"; } }
      /// <summary>
      /// Second chord grade row is checked in the range 1 to 15.
      /// </summary>
      public float MIL_CHORD_GRADE2_MIN { get { return 1f; } }
      public float MIL_CHORD_GRADE2_MAX { get { return 15f; } }
      public bool MIL_CHORD_GRADE2_CHECKLIMIT => true;
      public string MIL_CHORD_GRADE2_SHORT_MESSAGE_ID { get { return "Chord grade for truss span > 8ft exceeds limits"; } }
      public string MIL_CHORD_GRADE2_LONG_MESSAGE_ID { get { return "Chord grade for truss span > 8ft exceeds limits"; } }
      /// <summary>
      /// Flat truss panel length accepts 0 through 30.
      /// </summary>
      public float MIL_FLAT_TRUSS_PNL_LEN_MIN { get { return 0f; } }
      public float MIL_FLAT_TRUSS_PNL_LEN_MAX { get { return 30f; } }
      public bool MIL_FLAT_TRUSS_PNL_LEN_CHECKLIMIT => true;
      public string MIL_FLAT_TRUSS_PNL_LEN_SHORT_MESSAGE_ID { get { return "Panel length for flat truss exceeds limits"; } }
      public string MIL_FLAT_TRUSS_PNL_LEN_LONG_MESSAGE_ID { get { return "Panel length for flat truss exceeds limits"; } }
      /// <summary>
      /// Duct opening accepts 0 through 24.
      /// </summary>
      public float MIL_DUCT_MIN { get { return 0f; } }
      public float MIL_DUCT_MAX { get { return 24f; } }
      public bool MIL_DUCT_CHECKLIMIT => true;
      public string MIL_DUCT_SHORT_MESSAGE_ID { get { return "Duct opening exceeds limits"; } }
      public string MIL_DUCT_LONG_MESSAGE_ID { get { return "Duct opening exceeds limits"; } }
      /// <summary>
      /// Truss spacing accepts 0 through 240.
      /// </summary>
      public float MIL_SPACING_MIN { get { return 0f; } }
      public float MIL_SPACING_MAX { get { return 240f; } }
      public bool MIL_SPACING_CHECKLIMIT => true;
      public string MIL_SPACING_SHORT_MESSAGE_ID { get { return "Truss spacing exceeds limits"; } }
      public string MIL_SPACING_LONG_MESSAGE_ID { get { return "Truss spacing exceeds limits"; } }
      /// <summary>
      /// The bottom-chord dead load minimum is fractional. With T = int, Convert.ChangeType rounds
      /// 0.0833f to 0, so a value of 0 passes, while with T = float the same 0 fails. Only the
      /// first-load-case row is checked; the any-load-case row below has its switch off.
      /// </summary>
      public float MIL_BC_DEAD_FIRST_LC_MIN { get { return 0.0833f; } }
      public float MIL_BC_DEAD_FIRST_LC_MAX { get { return 10000f; } }
      public bool MIL_BC_DEAD_FIRST_LC_CHECKLIMIT => true;
      public string MIL_BC_DEAD_FIRST_LC_SHORT_MESSAGE_ID { get { return "First load case BC dead load exceeds limits"; } }
      public string MIL_BC_DEAD_FIRST_LC_LONG_MESSAGE_ID { get { return "First load case BC dead load exceeds limits"; } }
      public float MIL_BC_DEAD_ANY_LC_MIN { get { return 0.0833f; } }
      public float MIL_BC_DEAD_ANY_LC_MAX { get { return 10000f; } }
      public bool MIL_BC_DEAD_ANY_LC_CHECKLIMIT => false;
      public string MIL_BC_DEAD_ANY_LC_SHORT_MESSAGE_ID { get { return "BC dead load exceeds limits"; } }
      public string MIL_BC_DEAD_ANY_LC_LONG_MESSAGE_ID { get { return "BC dead load exceeds limits"; } }
      /// <summary>
      /// As with the bottom chord, only the first load case is checked. For T = int the 0.333
      /// minimum rounds to 0.
      /// </summary>
      public float MIL_TC_DEAD_FIRST_LC_MIN { get { return 0.333f; } }
      public float MIL_TC_DEAD_FIRST_LC_MAX { get { return 10000f; } }
      public bool MIL_TC_DEAD_FIRST_LC_CHECKLIMIT => true;
      public string MIL_TC_DEAD_FIRST_LC_SHORT_MESSAGE_ID { get { return "First load case TC dead load exceeds limits"; } }
      public string MIL_TC_DEAD_FIRST_LC_LONG_MESSAGE_ID { get { return "First load case TC dead load exceeds limits"; } }
      public float MIL_TC_DEAD_ANY_LC_MIN { get { return 0.333f; } }
      public float MIL_TC_DEAD_ANY_LC_MAX { get { return 10000f; } }
      public bool MIL_TC_DEAD_ANY_LC_CHECKLIMIT => false;
      public string MIL_TC_DEAD_ANY_LC_SHORT_MESSAGE_ID { get { return "TC dead load exceeds limits"; } }
      public string MIL_TC_DEAD_ANY_LC_LONG_MESSAGE_ID { get { return "TC dead load exceeds limits"; } }
      /// <summary>
      /// Both top-chord live load rows are checked, unlike the dead load rows. The 1.333 minimum
      /// becomes 1 for T = int, so a value of 1 passes there but fails as a float.
      /// </summary>
      public float MIL_TC_LIVE_FIRST_LC_MIN { get { return 1.333f; } }
      public float MIL_TC_LIVE_FIRST_LC_MAX { get { return 10000f; } }
      public bool MIL_TC_LIVE_FIRST_LC_CHECKLIMIT => true;
      public string MIL_TC_LIVE_FIRST_LC_SHORT_MESSAGE_ID { get { return "First load case TC live load exceeds limits"; } }
      public string MIL_TC_LIVE_FIRST_LC_LONG_MESSAGE_ID { get { return "First load case TC live load exceeds limits"; } }
      public float MIL_TC_LIVE_ANY_LC_MIN { get { return 1.333f; } }
      public float MIL_TC_LIVE_ANY_LC_MAX { get { return 10000f; } }
      public bool MIL_TC_LIVE_ANY_LC_CHECKLIMIT => true;
      public string MIL_TC_LIVE_ANY_LC_SHORT_MESSAGE_ID { get { return "TC live load exceeds limits"; } }
      public string MIL_TC_LIVE_ANY_LC_LONG_MESSAGE_ID { get { return "TC live load exceeds limits"; } }
      /// <summary>
      /// This overhang row caps at 36; the next row caps at 60, and each carries its own message.
      /// </summary>
      public float MIL_OVH_LEN1_MIN { get { return 0f; } }
      public float MIL_OVH_LEN1_MAX { get { return 36f; } }
      public bool MIL_OVH_LEN1_CHECKLIMIT => true;
      public string MIL_OVH_LEN1_SHORT_MESSAGE_ID { get { return "Overhang length exceeds limits for 2x4 chords"; } }
      public string MIL_OVH_LEN1_LONG_MESSAGE_ID { get { return "Overhang length exceeds limits for 2x4 chords"; } }
      public float MIL_OVH_LEN2_MIN { get { return 0f; } }
      public float MIL_OVH_LEN2_MAX { get { return 60f; } }
      public bool MIL_OVH_LEN2_CHECKLIMIT => true;
      public string MIL_OVH_LEN2_SHORT_MESSAGE_ID { get { return "Overhang length exceeds limits for 2x6 chords"; } }
      public string MIL_OVH_LEN2_LONG_MESSAGE_ID { get { return "Overhang length exceeds limits for 2x6 chords"; } }
      /// <summary>
      /// Min and max are both 0 with the check on, so only exactly 0 passes; a value of 1 fails.
      /// The long text contains a {0} placeholder that CheckLimit returns unformatted.
      /// </summary>
      public float MIL_ANALOG_TEMPLATE_MATCH_MIN { get { return 0f; } }
      public float MIL_ANALOG_TEMPLATE_MATCH_MAX { get { return 0f; } }
      public bool MIL_ANALOG_TEMPLATE_MATCH_CHECKLIMIT => true;
      public string MIL_ANALOG_TEMPLATE_MATCH_SHORT_MESSAGE_ID { get { return "Design analog point of one or more joints must be reviewed by engineer for correct position."; } }
      public string MIL_ANALOG_TEMPLATE_MATCH_LONG_MESSAGE_ID { get { return "Design analog point of joint(s) {0} must be reviewed by engineer for correct position."; } }

      /// <summary>
      /// Returns the limit row for ID with its bounds converted to T and retValue set by testing
      /// value. PASSED means the switch is off or the value lies within the bounds. FAILED means it
      /// lies outside, or the ID is one of the rows without limits. NOT_FOUND means no case handles
      /// the ID. T must be convertible from float and int through Convert.ChangeType, and castable
      /// to Numeric&lt;T&gt;. Otherwise the conversion throws, for example InvalidCastException for
      /// DateTime.
      /// </summary>
      public virtual AlmedexLimitsResult<T> CheckLimit<T>(T value, MILIMITS_ID ID) where T : struct, IComparable, IComparable<T>, IEquatable<T>, IFormattable
      {
         // Fields that a case below does not assign keep whatever values AlmedexLimitsResult<T>
         // starts with.
         AlmedexLimitsResult<T> result = new AlmedexLimitsResult<T>();

         // Each row case copies its switch, converted bounds and both texts into the result.
         // Conversion runs even when the switch is off, so an overflowing bound throws for rows
         // that would otherwise pass.
         switch (ID)
         {
            // The empty ID gets zero bounds, empty texts and the switch off, so the code after the
            // switch reports PASSED for any value.
            case MILIMITS_ID.MLI_NONE:
               result.checkLimit = false;
               result.max = (T)Convert.ChangeType(0f, typeof(T));
               result.min = (T)Convert.ChangeType(0f, typeof(T));
               result.messageID = string.Empty;
               result.messageIDLong = string.Empty;
               break;

            // Converts MIL_PLIES_MAX and MIL_PLIES_MIN, which are ints, to T. For T = byte, 4 and
            // 1 convert without loss.
            case MILIMITS_ID.MLI_PLIES:
               result.checkLimit = this.MIL_PLIES_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_PLIES_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_PLIES_MIN, typeof(T));
               result.messageID = this.MIL_PLIES_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_PLIES_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_SPAN_TO_DEPTH:
               result.checkLimit = this.MIL_SPAN_TO_DEPTH_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_SPAN_TO_DEPTH_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_SPAN_TO_DEPTH_MIN, typeof(T));
               result.messageID = this.MIL_SPAN_TO_DEPTH_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_SPAN_TO_DEPTH_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_ATTIC_BC_L_D:
               result.checkLimit = this.MIL_ATTIC_BC_L_D_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_ATTIC_BC_L_D_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_ATTIC_BC_L_D_MIN, typeof(T));
               result.messageID = this.MIL_ATTIC_BC_L_D_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_ATTIC_BC_L_D_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_ATTIC_LL_DEFL:
               result.checkLimit = this.MIL_ATTIC_LL_DEFL_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_ATTIC_LL_DEFL_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_ATTIC_LL_DEFL_MIN, typeof(T));
               result.messageID = this.MIL_ATTIC_LL_DEFL_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_ATTIC_LL_DEFL_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_ROOF_TRUSS_LL_DEFL:
               result.checkLimit = this.MIL_ROOF_TRUSS_LL_DEFL_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_ROOF_TRUSS_LL_DEFL_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_ROOF_TRUSS_LL_DEFL_MIN, typeof(T));
               result.messageID = this.MIL_ROOF_TRUSS_LL_DEFL_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_ROOF_TRUSS_LL_DEFL_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_FLAT_TRUSS_LL_DEFL:
               result.checkLimit = this.MIL_FLAT_TRUSS_LL_DEFL_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_LL_DEFL_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_LL_DEFL_MIN, typeof(T));
               result.messageID = this.MIL_FLAT_TRUSS_LL_DEFL_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_FLAT_TRUSS_LL_DEFL_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_FLAT_TRUSS_LMBR_INCR:
               result.checkLimit = this.MIL_FLAT_TRUSS_LMBR_INCR_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_LMBR_INCR_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_LMBR_INCR_MIN, typeof(T));
               result.messageID = this.MIL_FLAT_TRUSS_LMBR_INCR_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_FLAT_TRUSS_LMBR_INCR_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_FLAT_TRUSS_PLATE_INCR:
               result.checkLimit = this.MIL_FLAT_TRUSS_PLATE_INCR_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_PLATE_INCR_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_PLATE_INCR_MIN, typeof(T));
               result.messageID = this.MIL_FLAT_TRUSS_PLATE_INCR_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_FLAT_TRUSS_PLATE_INCR_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_CONC_LOAD:
               result.checkLimit = this.MIL_CONC_LOAD_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_CONC_LOAD_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_CONC_LOAD_MIN, typeof(T));
               result.messageID = this.MIL_CONC_LOAD_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_CONC_LOAD_LONG_MESSAGE_ID;
               break;

            // Reads a row whose switch is off, so this case ends as PASSED whatever value is
            // given.
            case MILIMITS_ID.MLI_CHORD_SIZE1:
               result.checkLimit = this.MIL_CHORD_SIZE1_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_CHORD_SIZE1_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_CHORD_SIZE1_MIN, typeof(T));
               result.messageID = this.MIL_CHORD_SIZE1_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_CHORD_SIZE1_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_CHORD_SIZE2:
               result.checkLimit = this.MIL_CHORD_SIZE2_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_CHORD_SIZE2_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_CHORD_SIZE2_MIN, typeof(T));
               result.messageID = this.MIL_CHORD_SIZE2_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_CHORD_SIZE2_LONG_MESSAGE_ID;
               break;

            // Reads only abstract members, so this case's bounds, switch and texts all come from
            // the subclass.
            case MILIMITS_ID.MLI_UPLIFT_FIRST_LC:
               result.checkLimit = this.MIL_UPLIFT_FIRST_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_UPLIFT_FIRST_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_UPLIFT_FIRST_LC_MIN, typeof(T));
               result.messageID = this.MIL_UPLIFT_FIRST_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_UPLIFT_FIRST_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_UPLIFT_ANY_LC:
               result.checkLimit = this.MIL_UPLIFT_ANY_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_UPLIFT_ANY_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_UPLIFT_ANY_LC_MIN, typeof(T));
               result.messageID = this.MIL_UPLIFT_ANY_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_UPLIFT_ANY_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_REACTION:
               result.checkLimit = this.MIL_REACTION_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_REACTION_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_REACTION_MIN, typeof(T));
               result.messageID = this.MIL_REACTION_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_REACTION_LONG_MESSAGE_ID;
               break;

            // Same pattern as the chord size 1 case: the switch is off, so this ID always passes
            // here.
            case MILIMITS_ID.MLI_CHORD_GRADE1:
               result.checkLimit = this.MIL_CHORD_GRADE1_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_CHORD_GRADE1_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_CHORD_GRADE1_MIN, typeof(T));
               result.messageID = this.MIL_CHORD_GRADE1_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_CHORD_GRADE1_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_CHORD_GRADE2:
               result.checkLimit = this.MIL_CHORD_GRADE2_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_CHORD_GRADE2_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_CHORD_GRADE2_MIN, typeof(T));
               result.messageID = this.MIL_CHORD_GRADE2_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_CHORD_GRADE2_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_FLAT_TRUSS_PNL_LEN:
               result.checkLimit = this.MIL_FLAT_TRUSS_PNL_LEN_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_PNL_LEN_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_FLAT_TRUSS_PNL_LEN_MIN, typeof(T));
               result.messageID = this.MIL_FLAT_TRUSS_PNL_LEN_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_FLAT_TRUSS_PNL_LEN_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_DUCT:
               result.checkLimit = this.MIL_DUCT_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_DUCT_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_DUCT_MIN, typeof(T));
               result.messageID = this.MIL_DUCT_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_DUCT_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_SPACING:
               result.checkLimit = this.MIL_SPACING_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_SPACING_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_SPACING_MIN, typeof(T));
               result.messageID = this.MIL_SPACING_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_SPACING_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_BC_DEAD_FIRST_LC:
               result.checkLimit = this.MIL_BC_DEAD_FIRST_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_BC_DEAD_FIRST_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_BC_DEAD_FIRST_LC_MIN, typeof(T));
               result.messageID = this.MIL_BC_DEAD_FIRST_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_BC_DEAD_FIRST_LC_LONG_MESSAGE_ID;
               break;

            // The switch read here is false, so bottom-chord dead loads for any load case pass
            // even when outside 0.0833 to 10000.
            case MILIMITS_ID.MLI_BC_DEAD_ANY_LC:
               result.checkLimit = this.MIL_BC_DEAD_ANY_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_BC_DEAD_ANY_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_BC_DEAD_ANY_LC_MIN, typeof(T));
               result.messageID = this.MIL_BC_DEAD_ANY_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_BC_DEAD_ANY_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_TC_DEAD_FIRST_LC:
               result.checkLimit = this.MIL_TC_DEAD_FIRST_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_TC_DEAD_FIRST_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_TC_DEAD_FIRST_LC_MIN, typeof(T));
               result.messageID = this.MIL_TC_DEAD_FIRST_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_TC_DEAD_FIRST_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_TC_DEAD_ANY_LC:
               result.checkLimit = this.MIL_TC_DEAD_ANY_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_TC_DEAD_ANY_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_TC_DEAD_ANY_LC_MIN, typeof(T));
               result.messageID = this.MIL_TC_DEAD_ANY_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_TC_DEAD_ANY_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_TC_LIVE_FIRST_LC:
               result.checkLimit = this.MIL_TC_LIVE_FIRST_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_TC_LIVE_FIRST_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_TC_LIVE_FIRST_LC_MIN, typeof(T));
               result.messageID = this.MIL_TC_LIVE_FIRST_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_TC_LIVE_FIRST_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_TC_LIVE_ANY_LC:
               result.checkLimit = this.MIL_TC_LIVE_ANY_LC_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_TC_LIVE_ANY_LC_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_TC_LIVE_ANY_LC_MIN, typeof(T));
               result.messageID = this.MIL_TC_LIVE_ANY_LC_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_TC_LIVE_ANY_LC_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_OVH_LEN1:
               result.checkLimit = this.MIL_OVH_LEN1_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_OVH_LEN1_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_OVH_LEN1_MIN, typeof(T));
               result.messageID = this.MIL_OVH_LEN1_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_OVH_LEN1_LONG_MESSAGE_ID;
               break;

            case MILIMITS_ID.MLI_OVH_LEN2:
               result.checkLimit = this.MIL_OVH_LEN2_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_OVH_LEN2_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_OVH_LEN2_MIN, typeof(T));
               result.messageID = this.MIL_OVH_LEN2_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_OVH_LEN2_LONG_MESSAGE_ID;
               break;

            // This ID and the four that follow it, along with MLI_LAST, fill no bounds or texts
            // and set only retValue. After the switch retValue is set to FAILED again, and the
            // rest of the method runs on the switch and bounds the result was constructed with.
            case MILIMITS_ID.MLI_MID_DEPTH_SPAN:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;
               break;

            case MILIMITS_ID.MLI_VERT_REACTION:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;
               break;

            case MILIMITS_ID.MLI_HORZ_REACTION:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;
               break;

            case MILIMITS_ID.MLI_SUM_HORZ_REACTIONS:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;
               break;

            case MILIMITS_ID.MLI_COUNT_HORZ_SUPPORTS:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;
               break;
            // Fills the analog-template row, whose zero-width range lets only an exact 0 pass.
            case MILIMITS_ID.MLI_ANALOG_TEMPLATE_MATCH:
               result.checkLimit = this.MIL_ANALOG_TEMPLATE_MATCH_CHECKLIMIT;
               result.max = (T)Convert.ChangeType(this.MIL_ANALOG_TEMPLATE_MATCH_MAX, typeof(T));
               result.min = (T)Convert.ChangeType(this.MIL_ANALOG_TEMPLATE_MATCH_MIN, typeof(T));
               result.messageID = this.MIL_ANALOG_TEMPLATE_MATCH_SHORT_MESSAGE_ID;
               result.messageIDLong = this.MIL_ANALOG_TEMPLATE_MATCH_LONG_MESSAGE_ID;
               break;
            case MILIMITS_ID.MLI_LAST:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;
               break;

            // Any ID value not listed above lands here. It is the only path that produces
            // NOT_FOUND.
            default:
               result.retValue = MILIMITS_RETURN_VALUE.MLR_NOT_FOUND;
               break;
         }

         // Returning here keeps NOT_FOUND intact, because the reset to FAILED just below would
         // otherwise replace it.
         if (result.retValue == MILIMITS_RETURN_VALUE.MLR_NOT_FOUND)
         {
            return result;
         }

         // retValue initially set to "failed" here in anticipation that some problem will occur. if all goes well
         // retValue gets re-set to MLR_PASSED at the end of this function
         result.retValue = MILIMITS_RETURN_VALUE.MLR_FAILED;

         // With the switch off the value is never converted or compared, so any value passes.
         if (!result.checkLimit)
         {
            result.retValue = MILIMITS_RETURN_VALUE.MLR_PASSED;
            return result;
         }

         // The constraints on T give only CompareTo, not the < and > operators. Wrapping value in
         // Numeric<T> lets the range test use the <= and >= operators that type defines.
         Numeric<T> curVal = (Numeric<T>)value;

         // Both bounds are inclusive. For MLI_PLIES a value of 4 passes (4 <= 4 and 4 >= 1), 5
         // fails on the max, and 0 fails on the min.
         if (curVal <= (Numeric<T>)result.max && curVal >= (Numeric<T>)result.min)
         {
            result.retValue = MILIMITS_RETURN_VALUE.MLR_PASSED;
            return result;
         }

         // Out-of-range values leave retValue at FAILED. The bounds and both texts stay filled so
         // the caller can report which limit was broken.
         return result;
      }
   }
}
