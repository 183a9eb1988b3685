/*
 * Defines load component kinds as integers that protobuf-net serializes by number, so stored or
 * transmitted messages carry these numbers rather than the member names. Values run from 1 to 242,
 * with gaps below 100 and between 152 and 160. They fall into basic load kinds, directional snow
 * kinds, wind and tornado families split by direction and sign, and a contiguous run from 212 to
 * 242. No member has the value 0, so default(LoadComponentTypeEnum) matches no name here and
 * Enum.IsDefined reports false for it. Changing an existing number makes data written with the old
 * number decode as a different member, or as none.
 */
namespace AlveRen {
  using global::System;

  /// <summary>
  /// The contract Name is a literal string equal to the C# type name, so renaming the type alone
  /// leaves the name protobuf-net uses unchanged.
  /// </summary>
  [global::ProtoBuf.ProtoContract(Name = @"LoadComponentTypeEnum")]
  public enum LoadComponentTypeEnum {
    /// <summary>
    /// In every entry the attribute's Name repeats the member identifier and its Value repeats the
    /// member's number. A new member needs both kept in step, and a number not used elsewhere in
    /// this enum, because protobuf-net maps wire numbers back to members by Value.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"DEADLOAD", Value = 1)]
    DEADLOAD = 1,
    [global::ProtoBuf.ProtoEnum(Name = @"LIVELOAD", Value = 2)]
    LIVELOAD = 2,
    [global::ProtoBuf.ProtoEnum(Name = @"ROOFLIVELOAD", Value = 3)]
    ROOFLIVELOAD = 3,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOWLOAD", Value = 4)]
    SNOWLOAD = 4,
    [global::ProtoBuf.ProtoEnum(Name = @"WINDLOAD", Value = 5)]
    WINDLOAD = 5,
    [global::ProtoBuf.ProtoEnum(Name = @"EARTHQUAKELOAD", Value = 6)]
    EARTHQUAKELOAD = 6,
    [global::ProtoBuf.ProtoEnum(Name = @"CONSTRUCTIONLOAD", Value = 7)]
    CONSTRUCTIONLOAD = 7,
    /// <summary>
    /// Numbering jumps here: 8 through 13 are unassigned, as are 15 and 17 through 39, so casting
    /// those integers to this type gives a value with no member name.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"PARTITIONLOAD", Value = 14)]
    PARTITIONLOAD = 14,
    [global::ProtoBuf.ProtoEnum(Name = @"EC5LIVELONGLOAD", Value = 16)]
    EC5LIVELONGLOAD = 16,
    /// <summary>
    /// UPLIFTLOAD at 40 stands alone, and 41 through 49 are unassigned before the directional snow
    /// members.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"UPLIFTLOAD", Value = 40)]
    UPLIFTLOAD = 40,
    /// <summary>
    /// The four directional snow members take 50 to 53 in the order north, south, east, west, which
    /// is the same order the wind and tornado families use for their first four directions.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_UNBALANCED_PLANNORTH", Value = 50)]
    SNOW_UNBALANCED_PLANNORTH = 50,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_UNBALANCED_PLANSOUTH", Value = 51)]
    SNOW_UNBALANCED_PLANSOUTH = 51,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_UNBALANCED_PLANEAST", Value = 52)]
    SNOW_UNBALANCED_PLANEAST = 52,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_UNBALANCED_PLANWEST", Value = 53)]
    SNOW_UNBALANCED_PLANWEST = 53,
    /// <summary>
    /// GARAGE_LOAD at 54 and SNOW_OVERHANG at 55 follow directly, leaving 56 through 99 unassigned
    /// below the wind block.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"GARAGE_LOAD", Value = 54)]
    GARAGE_LOAD = 54,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_OVERHANG", Value = 55)]
    SNOW_OVERHANG = 55,
    /// <summary>
    /// The wind family begins at 100. In the primary group each direction takes a consecutive pair,
    /// with _POS on the even number and _NEG on the odd one. Directions run north, south, east,
    /// west, then northeast, northwest, southeast, southwest, so northeast, the fifth direction,
    /// gets 100 + 2*4 = 108 for _POS and 109 for _NEG.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANNORTH_POS", Value = 100)]
    WIND_PRIMARY_PLANNORTH_POS = 100,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANNORTH_NEG", Value = 101)]
    WIND_PRIMARY_PLANNORTH_NEG = 101,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANSOUTH_POS", Value = 102)]
    WIND_PRIMARY_PLANSOUTH_POS = 102,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANSOUTH_NEG", Value = 103)]
    WIND_PRIMARY_PLANSOUTH_NEG = 103,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANEAST_POS", Value = 104)]
    WIND_PRIMARY_PLANEAST_POS = 104,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANEAST_NEG", Value = 105)]
    WIND_PRIMARY_PLANEAST_NEG = 105,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANWEST_POS", Value = 106)]
    WIND_PRIMARY_PLANWEST_POS = 106,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANWEST_NEG", Value = 107)]
    WIND_PRIMARY_PLANWEST_NEG = 107,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANNORTHEAST_POS", Value = 108)]
    WIND_PRIMARY_PLANNORTHEAST_POS = 108,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANNORTHEAST_NEG", Value = 109)]
    WIND_PRIMARY_PLANNORTHEAST_NEG = 109,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANNORTHWEST_POS", Value = 110)]
    WIND_PRIMARY_PLANNORTHWEST_POS = 110,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANNORTHWEST_NEG", Value = 111)]
    WIND_PRIMARY_PLANNORTHWEST_NEG = 111,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANSOUTHEAST_POS", Value = 112)]
    WIND_PRIMARY_PLANSOUTHEAST_POS = 112,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANSOUTHEAST_NEG", Value = 113)]
    WIND_PRIMARY_PLANSOUTHEAST_NEG = 113,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANSOUTHWEST_POS", Value = 114)]
    WIND_PRIMARY_PLANSOUTHWEST_POS = 114,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_PRIMARY_PLANSOUTHWEST_NEG", Value = 115)]
    WIND_PRIMARY_PLANSOUTHWEST_NEG = 115,
    /// <summary>
    /// The internal north pair is split: _NEG sits here at 116, while _POS is at 121 after the four
    /// secondary envelope members. Internal north therefore breaks the even-_POS, odd-_NEG pattern,
    /// and the sign can't be derived from parity across the whole enum.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANNORTH_NEG", Value = 116)]
    WIND_INTERNAL_PLANNORTH_NEG = 116,
    /// <summary>
    /// The secondary envelope members form two _POS/_NEG pairs, 117-118 and 119-120, with _POS on
    /// the odd number, and their names carry no direction.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_SECONDARY_ENVELOPE_POS", Value = 117)]
    WIND_SECONDARY_ENVELOPE_POS = 117,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_SECONDARY_ENVELOPE_NEG", Value = 118)]
    WIND_SECONDARY_ENVELOPE_NEG = 118,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_SECONDARY_LT_ENVELOPE_POS", Value = 119)]
    WIND_SECONDARY_LT_ENVELOPE_POS = 119,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_SECONDARY_LT_ENVELOPE_NEG", Value = 120)]
    WIND_SECONDARY_LT_ENVELOPE_NEG = 120,
    /// <summary>
    /// This is the _POS half of the internal north pair, on the odd number 121, five places after
    /// its _NEG partner at 116.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANNORTH_POS", Value = 121)]
    WIND_INTERNAL_PLANNORTH_POS = 121,
    /// <summary>
    /// From 122 to 135 the internal group returns to even _POS and odd _NEG for the remaining seven
    /// directions, in the primary order.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANSOUTH_POS", Value = 122)]
    WIND_INTERNAL_PLANSOUTH_POS = 122,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANSOUTH_NEG", Value = 123)]
    WIND_INTERNAL_PLANSOUTH_NEG = 123,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANEAST_POS", Value = 124)]
    WIND_INTERNAL_PLANEAST_POS = 124,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANEAST_NEG", Value = 125)]
    WIND_INTERNAL_PLANEAST_NEG = 125,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANWEST_POS", Value = 126)]
    WIND_INTERNAL_PLANWEST_POS = 126,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANWEST_NEG", Value = 127)]
    WIND_INTERNAL_PLANWEST_NEG = 127,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANNORTHEAST_POS", Value = 128)]
    WIND_INTERNAL_PLANNORTHEAST_POS = 128,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANNORTHEAST_NEG", Value = 129)]
    WIND_INTERNAL_PLANNORTHEAST_NEG = 129,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANNORTHWEST_POS", Value = 130)]
    WIND_INTERNAL_PLANNORTHWEST_POS = 130,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANNORTHWEST_NEG", Value = 131)]
    WIND_INTERNAL_PLANNORTHWEST_NEG = 131,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANSOUTHEAST_POS", Value = 132)]
    WIND_INTERNAL_PLANSOUTHEAST_POS = 132,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANSOUTHEAST_NEG", Value = 133)]
    WIND_INTERNAL_PLANSOUTHEAST_NEG = 133,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANSOUTHWEST_POS", Value = 134)]
    WIND_INTERNAL_PLANSOUTHWEST_POS = 134,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_INTERNAL_PLANSOUTHWEST_NEG", Value = 135)]
    WIND_INTERNAL_PLANSOUTHWEST_NEG = 135,
    /// <summary>
    /// The alternative primary members repeat the primary group's layout shifted by 36, so
    /// WIND_PRIMARY_PLANWEST_NEG at 107 sits in the same position as
    /// WIND_ALTERNATIVE_PRIMARY_PLANWEST_NEG at 143.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANNORTH_POS", Value = 136)]
    WIND_ALTERNATIVE_PRIMARY_PLANNORTH_POS = 136,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANNORTH_NEG", Value = 137)]
    WIND_ALTERNATIVE_PRIMARY_PLANNORTH_NEG = 137,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_POS", Value = 138)]
    WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_POS = 138,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG", Value = 139)]
    WIND_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG = 139,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANEAST_POS", Value = 140)]
    WIND_ALTERNATIVE_PRIMARY_PLANEAST_POS = 140,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANEAST_NEG", Value = 141)]
    WIND_ALTERNATIVE_PRIMARY_PLANEAST_NEG = 141,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANWEST_POS", Value = 142)]
    WIND_ALTERNATIVE_PRIMARY_PLANWEST_POS = 142,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANWEST_NEG", Value = 143)]
    WIND_ALTERNATIVE_PRIMARY_PLANWEST_NEG = 143,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS", Value = 144)]
    WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS = 144,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG", Value = 145)]
    WIND_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG = 145,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS", Value = 146)]
    WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS = 146,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG", Value = 147)]
    WIND_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG = 147,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS", Value = 148)]
    WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS = 148,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG", Value = 149)]
    WIND_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG = 149,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS", Value = 150)]
    WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS = 150,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG", Value = 151)]
    WIND_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG = 151,
    /// <summary>
    /// TOTAL_REACTION at 152 closes the contiguous run that starts at 116 and follows no
    /// directional pattern; 153 through 159 are unassigned.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"TOTAL_REACTION", Value = 152)]
    TOTAL_REACTION = 152,
    /// <summary>
    /// Every tornado member from 160 to 211 equals the wind member with the same suffix plus 60, in
    /// the same order, including the split internal north pair. For example,
    /// WIND_PRIMARY_PLANEAST_NEG 105 becomes TORNADO_PRIMARY_PLANEAST_NEG 165, and
    /// WIND_INTERNAL_PLANNORTH_POS 121 becomes TORNADO_INTERNAL_PLANNORTH_POS 181.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANNORTH_POS", Value = 160)]
    TORNADO_PRIMARY_PLANNORTH_POS = 160,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANNORTH_NEG", Value = 161)]
    TORNADO_PRIMARY_PLANNORTH_NEG = 161,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANSOUTH_POS", Value = 162)]
    TORNADO_PRIMARY_PLANSOUTH_POS = 162,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANSOUTH_NEG", Value = 163)]
    TORNADO_PRIMARY_PLANSOUTH_NEG = 163,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANEAST_POS", Value = 164)]
    TORNADO_PRIMARY_PLANEAST_POS = 164,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANEAST_NEG", Value = 165)]
    TORNADO_PRIMARY_PLANEAST_NEG = 165,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANWEST_POS", Value = 166)]
    TORNADO_PRIMARY_PLANWEST_POS = 166,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANWEST_NEG", Value = 167)]
    TORNADO_PRIMARY_PLANWEST_NEG = 167,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANNORTHEAST_POS", Value = 168)]
    TORNADO_PRIMARY_PLANNORTHEAST_POS = 168,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANNORTHEAST_NEG", Value = 169)]
    TORNADO_PRIMARY_PLANNORTHEAST_NEG = 169,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANNORTHWEST_POS", Value = 170)]
    TORNADO_PRIMARY_PLANNORTHWEST_POS = 170,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANNORTHWEST_NEG", Value = 171)]
    TORNADO_PRIMARY_PLANNORTHWEST_NEG = 171,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANSOUTHEAST_POS", Value = 172)]
    TORNADO_PRIMARY_PLANSOUTHEAST_POS = 172,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANSOUTHEAST_NEG", Value = 173)]
    TORNADO_PRIMARY_PLANSOUTHEAST_NEG = 173,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANSOUTHWEST_POS", Value = 174)]
    TORNADO_PRIMARY_PLANSOUTHWEST_POS = 174,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_PRIMARY_PLANSOUTHWEST_NEG", Value = 175)]
    TORNADO_PRIMARY_PLANSOUTHWEST_NEG = 175,
    /// <summary>
    /// As in the wind block, the internal north pair is split around the secondary envelope
    /// members, with 176 for _NEG and 181 for _POS.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANNORTH_NEG", Value = 176)]
    TORNADO_INTERNAL_PLANNORTH_NEG = 176,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_SECONDARY_ENVELOPE_POS", Value = 177)]
    TORNADO_SECONDARY_ENVELOPE_POS = 177,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_SECONDARY_ENVELOPE_NEG", Value = 178)]
    TORNADO_SECONDARY_ENVELOPE_NEG = 178,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_SECONDARY_LT_ENVELOPE_POS", Value = 179)]
    TORNADO_SECONDARY_LT_ENVELOPE_POS = 179,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_SECONDARY_LT_ENVELOPE_NEG", Value = 180)]
    TORNADO_SECONDARY_LT_ENVELOPE_NEG = 180,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANNORTH_POS", Value = 181)]
    TORNADO_INTERNAL_PLANNORTH_POS = 181,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANSOUTH_POS", Value = 182)]
    TORNADO_INTERNAL_PLANSOUTH_POS = 182,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANSOUTH_NEG", Value = 183)]
    TORNADO_INTERNAL_PLANSOUTH_NEG = 183,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANEAST_POS", Value = 184)]
    TORNADO_INTERNAL_PLANEAST_POS = 184,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANEAST_NEG", Value = 185)]
    TORNADO_INTERNAL_PLANEAST_NEG = 185,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANWEST_POS", Value = 186)]
    TORNADO_INTERNAL_PLANWEST_POS = 186,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANWEST_NEG", Value = 187)]
    TORNADO_INTERNAL_PLANWEST_NEG = 187,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANNORTHEAST_POS", Value = 188)]
    TORNADO_INTERNAL_PLANNORTHEAST_POS = 188,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANNORTHEAST_NEG", Value = 189)]
    TORNADO_INTERNAL_PLANNORTHEAST_NEG = 189,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANNORTHWEST_POS", Value = 190)]
    TORNADO_INTERNAL_PLANNORTHWEST_POS = 190,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANNORTHWEST_NEG", Value = 191)]
    TORNADO_INTERNAL_PLANNORTHWEST_NEG = 191,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANSOUTHEAST_POS", Value = 192)]
    TORNADO_INTERNAL_PLANSOUTHEAST_POS = 192,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANSOUTHEAST_NEG", Value = 193)]
    TORNADO_INTERNAL_PLANSOUTHEAST_NEG = 193,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANSOUTHWEST_POS", Value = 194)]
    TORNADO_INTERNAL_PLANSOUTHWEST_POS = 194,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_INTERNAL_PLANSOUTHWEST_NEG", Value = 195)]
    TORNADO_INTERNAL_PLANSOUTHWEST_NEG = 195,
    /// <summary>
    /// The alternative primary tornado members use 196 to 211, which is the wind range 136 to 151
    /// plus 60. The run that starts at 212 follows with no gap, so no spare number sits right after
    /// this group.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_POS", Value = 196)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_POS = 196,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_NEG", Value = 197)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANNORTH_NEG = 197,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_POS", Value = 198)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_POS = 198,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG", Value = 199)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTH_NEG = 199,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_POS", Value = 200)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_POS = 200,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_NEG", Value = 201)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANEAST_NEG = 201,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_POS", Value = 202)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_POS = 202,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_NEG", Value = 203)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANWEST_NEG = 203,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS", Value = 204)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_POS = 204,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG", Value = 205)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHEAST_NEG = 205,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS", Value = 206)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_POS = 206,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG", Value = 207)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANNORTHWEST_NEG = 207,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS", Value = 208)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_POS = 208,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG", Value = 209)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHEAST_NEG = 209,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS", Value = 210)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_POS = 210,
    [global::ProtoBuf.ProtoEnum(Name = @"TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG", Value = 211)]
    TORNADO_ALTERNATIVE_PRIMARY_PLANSOUTHWEST_NEG = 211,
    /// <summary>
    /// From 212 to 242 the numbering is contiguous and follows no directional pattern.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"R", Value = 212)]
    R = 212,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_UNB_O", Value = 213)]
    SNOW_UNB_O = 213,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW_AL", Value = 214)]
    SNOW_AL = 214,
    /// <summary>
    /// WIND_AL and SNOW_AL sit outside the wind and tornado blocks, so a range test such as 100 to
    /// 151 for wind members leaves them out.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_AL", Value = 215)]
    WIND_AL = 215,
    [global::ProtoBuf.ProtoEnum(Name = @"AXIAL", Value = 216)]
    AXIAL = 216,
    [global::ProtoBuf.ProtoEnum(Name = @"BURST", Value = 217)]
    BURST = 217,
    /// <summary>
    /// DEAD, LIVE, LIVEROOF and SNOW are separate members from DEADLOAD, LIVELOAD, ROOFLIVELOAD and
    /// SNOWLOAD, with different numbers. An equality check or switch case on one does not match the
    /// other, and nothing in this enum maps them together.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"DEAD", Value = 218)]
    DEAD = 218,
    /// <summary>
    /// HorizontalLoad is the one mixed-case name, and its attribute Name keeps the same casing, so
    /// Enum.Parse without ignoreCase needs it exactly as written.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"HorizontalLoad", Value = 219)]
    HorizontalLoad = 219,
    [global::ProtoBuf.ProtoEnum(Name = @"LIVE", Value = 220)]
    LIVE = 220,
    [global::ProtoBuf.ProtoEnum(Name = @"LIVEROOF", Value = 221)]
    LIVEROOF = 221,
    [global::ProtoBuf.ProtoEnum(Name = @"MOMENT", Value = 222)]
    MOMENT = 222,
    [global::ProtoBuf.ProtoEnum(Name = @"POINT", Value = 223)]
    POINT = 223,
    [global::ProtoBuf.ProtoEnum(Name = @"SNOW", Value = 224)]
    SNOW = 224,
    [global::ProtoBuf.ProtoEnum(Name = @"TORSIONAL", Value = 225)]
    TORSIONAL = 225,
    [global::ProtoBuf.ProtoEnum(Name = @"TRANSVERSE", Value = 226)]
    TRANSVERSE = 226,
    /// <summary>
    /// UNIF at 227 and UNIFORM at 242 are likewise distinct values, as are REACTION at 240 and
    /// TOTAL_REACTION at 152.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name = @"UNIF", Value = 227)]
    UNIF = 227,
    [global::ProtoBuf.ProtoEnum(Name = @"VPM_SUP", Value = 228)]
    VPM_SUP = 228,
    [global::ProtoBuf.ProtoEnum(Name = @"WINDWARD", Value = 229)]
    WINDWARD = 229,
    [global::ProtoBuf.ProtoEnum(Name = @"WINDWARD_DIRECTIONAL", Value = 230)]
    WINDWARD_DIRECTIONAL = 230,
    [global::ProtoBuf.ProtoEnum(Name = @"WIND_NONWALL", Value = 231)]
    WIND_NONWALL = 231,
    [global::ProtoBuf.ProtoEnum(Name=@"BASE", Value=232)]
    BASE = 232,
    [global::ProtoBuf.ProtoEnum(Name=@"OTHER", Value=233)]
    OTHER = 233,
    /// <summary>
    /// PM_DEAD through PM_WIND occupy 234 to 238 and are distinct from DEAD, LIVE, SNOW and the
    /// other load kinds above.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"PM_DEAD", Value=234)]
    PM_DEAD = 234,
    [global::ProtoBuf.ProtoEnum(Name=@"PM_LIVE", Value=235)]
    PM_LIVE = 235,
    [global::ProtoBuf.ProtoEnum(Name=@"PM_ROOFLIVE", Value=236)]
    PM_ROOFLIVE = 236,
    [global::ProtoBuf.ProtoEnum(Name=@"PM_SNOW", Value=237)]
    PM_SNOW = 237,
    [global::ProtoBuf.ProtoEnum(Name=@"PM_WIND", Value=238)]
    PM_WIND = 238,
    [global::ProtoBuf.ProtoEnum(Name=@"POINT_AXIAL", Value=239)]
    POINT_AXIAL = 239,
    [global::ProtoBuf.ProtoEnum(Name=@"REACTION", Value=240)]
    REACTION = 240,
    [global::ProtoBuf.ProtoEnum(Name=@"SPECIES", Value=241)]
    SPECIES = 241,
    /// <summary>
    /// 242 is the highest value in use, so a new member takes 243 or one of the unassigned lower
    /// numbers.
    /// </summary>
    [global::ProtoBuf.ProtoEnum(Name=@"UNIFORM", Value=242)]
    UNIFORM = 242,
  }
}
