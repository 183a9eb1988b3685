/*
 * Builds every static value of the partial Units class once, before the type is first used:
 * tolerance fields set to float extremes, two groups of fixed factors, counts taken from two
 * enums, the internal and database length units read from program settings, the unit converters,
 * and the BaseSets table. BaseSets is a two-dimensional array with one row per unit set and one
 * column per unit type, and each cell gets a UnitIndex, a localized LabelID and a Precision,
 * written out for rows 0 through 12. The order of steps matters: counts come before the arrays
 * sized by them, settings are read before InitializeUnitConverters runs, and
 * CreateCategoriesFromUnitTypes runs last, when the table is complete. Any exception thrown here
 * reaches callers as a TypeInitializationException, and the type stays unusable for the rest of
 * the application domain.
 */
namespace Daldaren.Shared
{
    using System;
    using System.Runtime.Serialization;

    using Daldaren.LocalizedStrings;
    using Daldaren.Utilities;
    using Daldaren.Interfaces;

    public partial class Units : IPersist, ISerializable
    {
        /// <summary>
        /// Initializes static members of the <see cref="Units"/> class.
        ///  The tolerance values used for comparisons
        /// </summary>
        static Units()
        {
            // A chained assignment runs right to left: float.MaxValue is stored into toleranceTime
            // first, and each field further left takes the value of the assignment on its right,
            // so all sixteen fields end up equal. float.MaxValue is the largest finite
            // single-precision value, about 3.4e38. Nothing later in this constructor writes any
            // of these fields again, so that is the value each one holds when the static
            // constructor returns. Taking a field out of the chain, or adding one to it, changes
            // only that field; the others keep the shared value.
            tolDensity = tolDist = tolArea = tolMass = tolAngle = tolAngleRadians = tolAngleOneHundreth = tolAngleOneHundrethRadians = tolSlope = tolConcentratedLoad = tolForcePerUnitLength = tolMoment = tolMomentOfInertia = tolModulusOfElasticity = toleranceFrequency = toleranceTime = float.MaxValue;

            // The same right-to-left chain gives every field in this long list the value
            // float.MinValue. That constant is the most negative finite float, about -3.4e38; it
            // is not the smallest positive float, which is float.Epsilon. So this group starts at
            // the opposite end of the float range from the group on the line above. As with that
            // group, no later statement in this constructor assigns these fields, so a new
            // tolerance field added here starts at float.MinValue too unless it is moved to a
            // different chain.
            tolThreeHundredSixtyDegreesToInternal = tolTwoHundredSeventyDegreesToInternal = tolOneHundredEightyDegreesToInternal = tolNinetyDegreesToInternal = tolZeroDegreesToInternal = tolSixtyFourthInchToInternal = tolSixteenthInchToInternal = tolEighthInchToInternal = tolQuarterInchToInternal = tolHalfInchToInternal = tolFiveEighthInchToInternal = tolInchToInternal = tolInchQuarterInchToInternal = tolInchHalfInchToInternal = tolTwoInchToInternal = tolTwoHalfInchToInternal = tolThreeInchToInternal = tolThreeHalfInchToInternal = tolFourInchToInternal = tolFiveInchToInternal = tolFiveQuarterInchToInternal = tolFiveHalfInchToInternal = tolSixInchToInternal = tolSevenHalfInchToInternal = tolEightInchToInternal = tolTwelveInchToInternal = tolFourteenInchToInternal = tolSixteenInchToInternal = tolTwentyInchToInternal = tolTwentyFourInchToInternal = tolTwentyFiveInchToInternal = tolThirtySixInchToInternal = tolFortyEightInchToInternal = tolFiftyInchToInternal = tolSixtyInchToInternal = tolOneHundredAndTwentyInchToInternal = tolSevenQuarterInchToInternal = tolNineQuarterInchToInternal = tolNineHalfInchToInternal = tolElevenQuarterInchToInternal = tolElevenSevenEightInchToInternal = tolLoadHalfLbs = tolPoundToInternal = tolBearingAreaPercent = tolUpperBearingAreaPercent = tolSkewAngle = tolSlopeAngle = tolMemberLoadEqualMag = tolSlaveUniformLoadMagPercent = tolSlavePointLoadMagPercent = tolSlaveUpperLoadMagPercent = float.MinValue;

            // The fLSD fields receive fixed literal values, from 1.0 up to 2.2815, plus a detail
            // limit of 2180. They do not depend on settings, enums or any other field, so their
            // position in the constructor does not matter, except that they must be assigned
            // before code elsewhere in Units reads them. Each value is independent: changing one
            // literal changes only the field on that line. The matching fASD group that follows
            // assigns the same set of roles under the other prefix.
            fLSDBrgPlate = 1.0f;
            fLSDDeadLoad = 1.25f;
            fLSDLiveLoad = 1.5f;
            fLSDRectSoftConv = 1.584f;
            fLSDNonRectSoftConv = 1.45624f;
            fLSDMaxLoading = 2.2815f;
            fLSDReactionConv = 1.5784f;
            fLSDFBCSDetailLimit = 2180f;
            // In the fASD group every factor is 1.0, so wherever one of them is used as a
            // multiplier the value comes out unchanged; only fASDFBCSDetailLimit differs, at 1500
            // against the 2180 given to fLSDFBCSDetailLimit. The two groups are kept field for
            // field parallel, one fASD field for each fLSD field, so adding a factor to one group
            // and not the other leaves the groups out of step.
            fASDBrgPlate = 1.0f;
            fASDDeadLoad = 1.0f;
            fASDLiveLoad = 1.0f;
            fASDRectSoftConv = 1.0f;
            fASDNonRectSoftConv = 1.0f;
            fASDMaxLoading = 1.0f;
            fASDReactionConv = 1.0f;
            fASDFBCSDetailLimit = 1500f;
            // A second chain sets seven more fields, the contact geometry, connection manager and
            // loading comparison tolerances, to float.MinValue, the most negative finite float.
            // The statement stands apart from the tolerance chain above it, but the effect is the
            // same as if these names were appended to that chain: every field listed ends at
            // float.MinValue, and no later line in this constructor touches them again.
            tolContactGeometryEdge = tolContactGeometryPlane = tolConnectionManagerStage2Plane = tolConnectionManagerStage2Boundary = tolConnectionManagerPointsUnique = tolConnectionManagerRoughIntersection = tolLoadingComparisonMagPercent = float.MinValue;

            // Enum.GetValues returns one array entry for each value declared in Units.Type, so
            // TypeCount becomes the number of unit types and sets the width of BaseSets below. The
            // table writes columns up to index 28, so Units.Type must yield at least 29 values;
            // with fewer, the first out-of-range write throws IndexOutOfRangeException inside the
            // static constructor, which surfaces as TypeInitializationException. Adding values to
            // Units.Type widens the table, and the new columns keep default contents unless rows
            // assign them.
            Units.TypeCount = Enum.GetValues(typeof(Units.Type)).Length;
            // SetCount is taken the same way from Units.UnitSet and becomes the number of rows in
            // BaseSets. Rows 0 through 12 are written below, so UnitSet must yield at least 13
            // values or the first write to a missing row throws. If UnitSet yields more than 13
            // values, the extra rows are allocated but receive no assignments here, so each of
            // their cells keeps default field values.
            Units.SetCount = Enum.GetValues(typeof(Units.UnitSet)).Length;

            // displayUnitsInitialized is set to false explicitly even though a static bool already
            // starts false. A static constructor runs at most once per application domain, so this
            // line only fixes the starting state; it can never reset the flag after other code has
            // set it to true.
            Units.displayUnitsInitialized = false;

            // categoryLookup gets one slot per Units.Type value. The length comes from a fresh
            // Enum.GetValues call rather than from TypeCount, but both read the same enum, so the
            // array length always equals TypeCount. The slots hold only default values after this
            // line; CreateCategoriesFromUnitTypes, called at the end of the constructor, runs
            // after the array exists.
            Units.categoryLookup = new Category[Enum.GetValues(typeof(Units.Type)).Length];

            // internalUnits and dbLengthUnits are copied from ProgramConfiguration.Settings at the
            // moment Units is first touched. ProgramConfiguration.Settings must therefore be
            // usable by then; if reading it throws, Units fails its type initialization. Because
            // the values are copied once, a later change to the settings does not alter these two
            // fields through this constructor.
            internalUnits = ProgramConfiguration.Settings.InternalUnits;
            // dbLengthUnits is read right after internalUnits and before InitializeUnitConverters,
            // so both values are already set if that method reads either one.
            dbLengthUnits = ProgramConfiguration.Settings.DBLengthUnits;

            // InitializeUnitConverters runs after the two settings fields are assigned but before
            // BaseSets is allocated on the next line, so during that call BaseSets holds whatever
            // value it had before this constructor body ran, not the table built here. Moving this
            // call below the table would change what it can see in BaseSets; moving it above the
            // settings reads would let it see those fields unset.
            Units.InitializeUnitConverters();
            // BaseSets is allocated as a rectangular [SetCount, TypeCount] array. Every later
            // statement writes a single field of a cell through Units.BaseSets[row, column].Field,
            // with no cell ever constructed first; with a value-type BaseUnits, array indexing
            // reaches the stored element itself, so each write lands in the table. Cells that no
            // statement touches keep zero or default field values. No row assigns column 25, so
            // its cells keep those defaults in every row.
            Units.BaseSets = new BaseUnits[Units.SetCount, Units.TypeCount];

            // Each row is filled in three passes, first UnitIndex, then LabelID, then Precision,
            // always over the same column order: 0, 1, 21, 2, 3, 4, 5, 28, 6, 7, 8, 9, 22 and
            // onward. Every cell is addressed by explicit indices, so the order of lines within a
            // pass has no effect on the result; only the indices do. In row 0, columns 0, 1 and 21
            // all get UnitIndex 1 while column 2 gets 0, so those three types share one unit and
            // differ from column 2.
            Units.BaseSets[0, 0].UnitIndex = 1;
            Units.BaseSets[0, 1].UnitIndex = 1;
            Units.BaseSets[0, 21].UnitIndex = 1;
            Units.BaseSets[0, 2].UnitIndex = 0;
            Units.BaseSets[0, 3].UnitIndex = 1;
            Units.BaseSets[0, 4].UnitIndex = 1;
            Units.BaseSets[0, 5].UnitIndex = 4;
            Units.BaseSets[0, 28].UnitIndex = 3;
            Units.BaseSets[0, 6].UnitIndex = 4;
            Units.BaseSets[0, 7].UnitIndex = 3;
            Units.BaseSets[0, 8].UnitIndex = 5;
            Units.BaseSets[0, 9].UnitIndex = 4;
            Units.BaseSets[0, 22].UnitIndex = 4;
            Units.BaseSets[0, 10].UnitIndex = 3;
            Units.BaseSets[0, 11].UnitIndex = 3;
            Units.BaseSets[0, 12].UnitIndex = 6;
            Units.BaseSets[0, 13].UnitIndex = 8;
            Units.BaseSets[0, 14].UnitIndex = 8;
            Units.BaseSets[0, 15].UnitIndex = 8;
            Units.BaseSets[0, 16].UnitIndex = 8;
            Units.BaseSets[0, 26].UnitIndex = 1;
            Units.BaseSets[0, 17].UnitIndex = 6;
            Units.BaseSets[0, 23].UnitIndex = 6;
            Units.BaseSets[0, 24].UnitIndex = 6;
            Units.BaseSets[0, 27].UnitIndex = 8;
            Units.BaseSets[0, 18].UnitIndex = 3;
            Units.BaseSets[0, 19].UnitIndex = 4;
            Units.BaseSets[0, 20].UnitIndex = 2;

            // Row 0 labels follow its UnitIndex values pair by pair: columns 0, 1 and 21, all with
            // index 1, get the Feet label, and column 2, with index 0, gets Inches. Index 1 goes
            // with Radians for both angle columns 3 and 4. Column 5 has index 4 with Ft2 while
            // column 28 has index 3 with In2, and columns 6 and 7 repeat that split with Ft3 and
            // In3. LabelID is written separately from UnitIndex, so changing one of them for a
            // cell never updates the other.
            Units.BaseSets[0, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[0, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[0, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[0, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            Units.BaseSets[0, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[0, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[0, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            Units.BaseSets[0, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[0, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_Ft3;
            Units.BaseSets[0, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[0, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            Units.BaseSets[0, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[0, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[0, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[0, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[0, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            Units.BaseSets[0, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[0, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[0, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[0, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[0, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[0, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            Units.BaseSets[0, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[0, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[0, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            Units.BaseSets[0, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            Units.BaseSets[0, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_ft_s;
            Units.BaseSets[0, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            // Row 0 precisions are 3 for most columns, 6 for the two angle columns 3 and 4, and 1
            // for columns 8, 12, 19 and 20. Column 26 is not given a Precision here or in any
            // later row, so its Precision stays at the zero it had from allocation in every row,
            // even though its UnitIndex and LabelID are written in most rows.
            Units.BaseSets[0, 0].Precision = 3;
            Units.BaseSets[0, 1].Precision = 3;
            Units.BaseSets[0, 21].Precision = 3;
            Units.BaseSets[0, 2].Precision = 3;
            Units.BaseSets[0, 3].Precision = 6;
            Units.BaseSets[0, 4].Precision = 6;
            Units.BaseSets[0, 5].Precision = 3;
            Units.BaseSets[0, 28].Precision = 3;
            Units.BaseSets[0, 6].Precision = 3;
            Units.BaseSets[0, 7].Precision = 3;
            Units.BaseSets[0, 8].Precision = 1;
            Units.BaseSets[0, 9].Precision = 3;
            Units.BaseSets[0, 22].Precision = 3;
            Units.BaseSets[0, 10].Precision = 3;
            Units.BaseSets[0, 11].Precision = 3;
            Units.BaseSets[0, 12].Precision = 1;
            Units.BaseSets[0, 13].Precision = 3;
            Units.BaseSets[0, 14].Precision = 3;
            Units.BaseSets[0, 15].Precision = 3;
            Units.BaseSets[0, 16].Precision = 3;
            Units.BaseSets[0, 17].Precision = 3;
            Units.BaseSets[0, 23].Precision = 3;
            Units.BaseSets[0, 24].Precision = 3;
            Units.BaseSets[0, 27].Precision = 3;
            Units.BaseSets[0, 18].Precision = 3;
            Units.BaseSets[0, 19].Precision = 1;
            Units.BaseSets[0, 20].Precision = 1;

            // Row 1 differs from row 0 in many columns: column 0 moves to UnitIndex 2, column 21
            // to 4, columns 3 and 4 to 0 and 3, columns 5 and 6 to 3, column 9 to 3, columns 14
            // and 16 to 7, column 24 to 5 and column 19 to 5. The unchanged columns, such as 8 at
            // 5, 12 at 6, 13 and 15 at 8, 18 at 3 and 20 at 2, hold the same indices as in row 0.
            Units.BaseSets[1, 0].UnitIndex = 2;
            Units.BaseSets[1, 1].UnitIndex = 1;
            Units.BaseSets[1, 21].UnitIndex = 4;
            Units.BaseSets[1, 2].UnitIndex = 0;
            Units.BaseSets[1, 3].UnitIndex = 0;
            Units.BaseSets[1, 4].UnitIndex = 3;
            Units.BaseSets[1, 5].UnitIndex = 3;
            Units.BaseSets[1, 28].UnitIndex = 3;
            Units.BaseSets[1, 6].UnitIndex = 3;
            Units.BaseSets[1, 7].UnitIndex = 3;
            Units.BaseSets[1, 8].UnitIndex = 5;
            Units.BaseSets[1, 9].UnitIndex = 3;
            Units.BaseSets[1, 22].UnitIndex = 4;
            Units.BaseSets[1, 10].UnitIndex = 3;
            Units.BaseSets[1, 11].UnitIndex = 3;
            Units.BaseSets[1, 12].UnitIndex = 6;
            Units.BaseSets[1, 13].UnitIndex = 8;
            Units.BaseSets[1, 14].UnitIndex = 7;
            Units.BaseSets[1, 15].UnitIndex = 8;
            Units.BaseSets[1, 16].UnitIndex = 7;
            Units.BaseSets[1, 26].UnitIndex = 1;
            Units.BaseSets[1, 17].UnitIndex = 6;
            Units.BaseSets[1, 23].UnitIndex = 6;
            Units.BaseSets[1, 24].UnitIndex = 5;
            Units.BaseSets[1, 27].UnitIndex = 8;
            Units.BaseSets[1, 18].UnitIndex = 3;
            Units.BaseSets[1, 19].UnitIndex = 5;
            Units.BaseSets[1, 20].UnitIndex = 2;

            // Row 1 labels change wherever row 1 indices changed: column 0 gets FIS, column 21
            // Mile, columns 3 and 4 Degrees and Rise12, columns 5 and 6 In2 and In3, column 9
            // LB_IN3, columns 14 and 16 lb_in2, column 24 lb_in and column 19 mph. Column 22 keeps
            // LB_FT3 with index 4, while column 9 now pairs index 3 with LB_IN3, so the two
            // density columns differ in this row.
            Units.BaseSets[1, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_FIS;
            Units.BaseSets[1, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[1, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            Units.BaseSets[1, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            Units.BaseSets[1, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[1, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            Units.BaseSets[1, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[1, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[1, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[1, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[1, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            Units.BaseSets[1, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_IN3;
            Units.BaseSets[1, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[1, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[1, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[1, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            Units.BaseSets[1, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[1, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[1, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[1, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[1, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[1, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            Units.BaseSets[1, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[1, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            Units.BaseSets[1, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            Units.BaseSets[1, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            Units.BaseSets[1, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            Units.BaseSets[1, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            // Row 1 precisions drop below row 0 in several places: column 0 goes to 0, columns 21,
            // 2, 3 and 28 to 2, columns 11, 12, 17, 24 and 19 to 0, column 10 and columns 23 and
            // 27 to 2, and column 15 to 1. Column 4 is 4, between row 0's 6 and the 2 of column 3,
            // so the two angle columns of one row can have different precisions.
            Units.BaseSets[1, 0].Precision = 0;
            Units.BaseSets[1, 1].Precision = 3;
            Units.BaseSets[1, 21].Precision = 2;
            Units.BaseSets[1, 2].Precision = 2;
            Units.BaseSets[1, 3].Precision = 2;
            Units.BaseSets[1, 4].Precision = 4;
            Units.BaseSets[1, 5].Precision = 3;
            Units.BaseSets[1, 28].Precision = 2;
            Units.BaseSets[1, 6].Precision = 3;
            Units.BaseSets[1, 7].Precision = 3;
            Units.BaseSets[1, 8].Precision = 1;
            Units.BaseSets[1, 9].Precision = 3;
            Units.BaseSets[1, 22].Precision = 3;
            Units.BaseSets[1, 10].Precision = 2;
            Units.BaseSets[1, 11].Precision = 0;
            Units.BaseSets[1, 12].Precision = 0;
            Units.BaseSets[1, 13].Precision = 3;
            Units.BaseSets[1, 14].Precision = 3;
            Units.BaseSets[1, 15].Precision = 1;
            Units.BaseSets[1, 16].Precision = 3;
            Units.BaseSets[1, 17].Precision = 0;
            Units.BaseSets[1, 23].Precision = 2;
            Units.BaseSets[1, 24].Precision = 0;
            Units.BaseSets[1, 27].Precision = 2;
            Units.BaseSets[1, 18].Precision = 3;
            Units.BaseSets[1, 19].Precision = 0;
            Units.BaseSets[1, 20].Precision = 1;

            // Row 2 UnitIndex values match row 0 in every column except column 2, which gets 1
            // here instead of 0. Column 2 therefore shares index 1 with columns 0, 1 and 21, so
            // all four columns written with distance labels in this row use the same index.
            Units.BaseSets[2, 0].UnitIndex = 1;
            Units.BaseSets[2, 1].UnitIndex = 1;
            Units.BaseSets[2, 21].UnitIndex = 1;
            Units.BaseSets[2, 2].UnitIndex = 1;
            Units.BaseSets[2, 3].UnitIndex = 1;
            Units.BaseSets[2, 4].UnitIndex = 1;
            Units.BaseSets[2, 5].UnitIndex = 4;
            Units.BaseSets[2, 28].UnitIndex = 3;
            Units.BaseSets[2, 6].UnitIndex = 4;
            Units.BaseSets[2, 7].UnitIndex = 3;
            Units.BaseSets[2, 8].UnitIndex = 5;
            Units.BaseSets[2, 9].UnitIndex = 4;
            Units.BaseSets[2, 22].UnitIndex = 4;
            Units.BaseSets[2, 10].UnitIndex = 3;
            Units.BaseSets[2, 11].UnitIndex = 3;
            Units.BaseSets[2, 12].UnitIndex = 6;
            Units.BaseSets[2, 13].UnitIndex = 8;
            Units.BaseSets[2, 14].UnitIndex = 8;
            Units.BaseSets[2, 15].UnitIndex = 8;
            Units.BaseSets[2, 16].UnitIndex = 8;
            Units.BaseSets[2, 26].UnitIndex = 1;
            Units.BaseSets[2, 17].UnitIndex = 6;
            Units.BaseSets[2, 23].UnitIndex = 6;
            Units.BaseSets[2, 24].UnitIndex = 6;
            Units.BaseSets[2, 27].UnitIndex = 8;
            Units.BaseSets[2, 18].UnitIndex = 3;
            Units.BaseSets[2, 19].UnitIndex = 4;
            Units.BaseSets[2, 20].UnitIndex = 2;

            // Row 2 labels match row 0 except column 2, which carries Feet instead of Inches, in
            // step with its UnitIndex change from 0 to 1 on the rows above. Every other column
            // repeats the row 0 label.
            Units.BaseSets[2, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[2, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[2, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[2, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[2, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[2, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[2, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            Units.BaseSets[2, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[2, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_Ft3;
            Units.BaseSets[2, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[2, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            Units.BaseSets[2, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[2, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[2, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[2, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[2, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            Units.BaseSets[2, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[2, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[2, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[2, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[2, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[2, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            Units.BaseSets[2, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[2, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[2, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            Units.BaseSets[2, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            Units.BaseSets[2, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_ft_s;
            Units.BaseSets[2, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            // Row 2 precisions match row 0 column for column except column 12, which gets 3
            // instead of 1. Its UnitIndex and label for column 12 are the same as row 0's, so the
            // only difference between these two rows in that column is the precision value.
            Units.BaseSets[2, 0].Precision = 3;
            Units.BaseSets[2, 1].Precision = 3;
            Units.BaseSets[2, 21].Precision = 3;
            Units.BaseSets[2, 2].Precision = 3;
            Units.BaseSets[2, 3].Precision = 6;
            Units.BaseSets[2, 4].Precision = 6;
            Units.BaseSets[2, 5].Precision = 3;
            Units.BaseSets[2, 28].Precision = 3;
            Units.BaseSets[2, 6].Precision = 3;
            Units.BaseSets[2, 7].Precision = 3;
            Units.BaseSets[2, 8].Precision = 1;
            Units.BaseSets[2, 9].Precision = 3;
            Units.BaseSets[2, 22].Precision = 3;
            Units.BaseSets[2, 10].Precision = 3;
            Units.BaseSets[2, 11].Precision = 3;
            // Column 12 precision is 3 in row 2 against 1 in row 0, although both rows give column
            // 12 UnitIndex 6 and the LBFT label.
            Units.BaseSets[2, 12].Precision = 3;
            Units.BaseSets[2, 13].Precision = 3;
            Units.BaseSets[2, 14].Precision = 3;
            Units.BaseSets[2, 15].Precision = 3;
            Units.BaseSets[2, 16].Precision = 3;
            Units.BaseSets[2, 17].Precision = 3;
            Units.BaseSets[2, 23].Precision = 3;
            Units.BaseSets[2, 24].Precision = 3;
            Units.BaseSets[2, 27].Precision = 3;
            Units.BaseSets[2, 18].Precision = 3;
            Units.BaseSets[2, 19].Precision = 1;
            Units.BaseSets[2, 20].Precision = 1;

            // Row 3 UnitIndex values match row 1 except columns 0, 5, 6 and 9: column 0 gets 1
            // instead of 2, and columns 5, 6 and 9 get 4 instead of 3, which are the values row 0
            // uses for those columns. Row 3 thus takes row 0's indices for those four columns and
            // row 1's everywhere else, for example the angle columns at 0 and 3, column 21 at 4,
            // columns 14 and 16 at 7 and column 24 at 5.
            Units.BaseSets[3, 0].UnitIndex = 1;
            Units.BaseSets[3, 1].UnitIndex = 1;
            Units.BaseSets[3, 21].UnitIndex = 4;
            Units.BaseSets[3, 2].UnitIndex = 0;
            Units.BaseSets[3, 3].UnitIndex = 0;
            Units.BaseSets[3, 4].UnitIndex = 3;
            Units.BaseSets[3, 5].UnitIndex = 4;
            Units.BaseSets[3, 28].UnitIndex = 3;
            Units.BaseSets[3, 6].UnitIndex = 4;
            Units.BaseSets[3, 7].UnitIndex = 3;
            Units.BaseSets[3, 8].UnitIndex = 5;
            Units.BaseSets[3, 9].UnitIndex = 4;
            Units.BaseSets[3, 22].UnitIndex = 4;
            Units.BaseSets[3, 10].UnitIndex = 3;
            Units.BaseSets[3, 11].UnitIndex = 3;
            Units.BaseSets[3, 12].UnitIndex = 6;
            Units.BaseSets[3, 13].UnitIndex = 8;
            Units.BaseSets[3, 14].UnitIndex = 7;
            Units.BaseSets[3, 15].UnitIndex = 8;
            Units.BaseSets[3, 16].UnitIndex = 7;
            Units.BaseSets[3, 26].UnitIndex = 1;
            Units.BaseSets[3, 17].UnitIndex = 6;
            Units.BaseSets[3, 23].UnitIndex = 6;
            Units.BaseSets[3, 24].UnitIndex = 5;
            Units.BaseSets[3, 27].UnitIndex = 8;
            Units.BaseSets[3, 18].UnitIndex = 3;
            Units.BaseSets[3, 19].UnitIndex = 5;
            Units.BaseSets[3, 20].UnitIndex = 2;

            // Row 3 labels follow the same mix as its indices: column 0 is Feet, columns 5, 6 and
            // 9 are Ft2, Ft3 and LB_FT3 as in row 0, while column 21 keeps Mile, columns 3 and 4
            // Degrees and Rise12, columns 14 and 16 lb_in2, column 24 lb_in and column 19 mph as
            // in row 1.
            Units.BaseSets[3, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[3, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[3, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            Units.BaseSets[3, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            Units.BaseSets[3, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[3, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            Units.BaseSets[3, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            Units.BaseSets[3, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[3, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_Ft3;
            Units.BaseSets[3, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[3, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            Units.BaseSets[3, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[3, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[3, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[3, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[3, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            Units.BaseSets[3, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[3, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[3, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[3, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[3, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[3, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            Units.BaseSets[3, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[3, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            Units.BaseSets[3, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            Units.BaseSets[3, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            Units.BaseSets[3, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            Units.BaseSets[3, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            // Row 3 precisions equal row 1's except in three columns: column 0 is 3 instead of 0,
            // column 15 is 3 instead of 1, and column 19 is 1 instead of 0. The low precisions of
            // row 1 for columns 11, 12, 17 and 24, all 0, are kept.
            Units.BaseSets[3, 0].Precision = 3;
            Units.BaseSets[3, 1].Precision = 3;
            Units.BaseSets[3, 21].Precision = 2;
            Units.BaseSets[3, 2].Precision = 2;
            Units.BaseSets[3, 3].Precision = 2;
            Units.BaseSets[3, 4].Precision = 4;
            Units.BaseSets[3, 5].Precision = 3;
            Units.BaseSets[3, 28].Precision = 2;
            Units.BaseSets[3, 6].Precision = 3;
            Units.BaseSets[3, 7].Precision = 3;
            Units.BaseSets[3, 8].Precision = 1;
            Units.BaseSets[3, 9].Precision = 3;
            Units.BaseSets[3, 22].Precision = 3;
            Units.BaseSets[3, 10].Precision = 2;
            Units.BaseSets[3, 11].Precision = 0;
            Units.BaseSets[3, 12].Precision = 0;
            Units.BaseSets[3, 13].Precision = 3;
            Units.BaseSets[3, 14].Precision = 3;
            Units.BaseSets[3, 15].Precision = 3;
            Units.BaseSets[3, 16].Precision = 3;
            Units.BaseSets[3, 17].Precision = 0;
            Units.BaseSets[3, 23].Precision = 2;
            Units.BaseSets[3, 24].Precision = 0;
            Units.BaseSets[3, 27].Precision = 2;
            Units.BaseSets[3, 18].Precision = 3;
            Units.BaseSets[3, 19].Precision = 1;
            Units.BaseSets[3, 20].Precision = 1;

            // Row 4 UnitIndex values match row 1 except column 0, which gets 9, and column 9,
            // which gets 4 instead of 3. Index 9 for column 0 appears only in this row; row 5 uses
            // 10 for the same column and rows 0 to 3 use 1 or 2.
            Units.BaseSets[4, 0].UnitIndex = 9;
            Units.BaseSets[4, 1].UnitIndex = 1;
            Units.BaseSets[4, 21].UnitIndex = 4;
            Units.BaseSets[4, 2].UnitIndex = 0;
            Units.BaseSets[4, 3].UnitIndex = 0;
            Units.BaseSets[4, 4].UnitIndex = 3;
            Units.BaseSets[4, 5].UnitIndex = 3;
            Units.BaseSets[4, 28].UnitIndex = 3;
            Units.BaseSets[4, 6].UnitIndex = 3;
            Units.BaseSets[4, 7].UnitIndex = 3;
            Units.BaseSets[4, 8].UnitIndex = 5;
            Units.BaseSets[4, 9].UnitIndex = 4;
            Units.BaseSets[4, 22].UnitIndex = 4;
            Units.BaseSets[4, 10].UnitIndex = 3;
            Units.BaseSets[4, 11].UnitIndex = 3;
            Units.BaseSets[4, 12].UnitIndex = 6;
            Units.BaseSets[4, 13].UnitIndex = 8;
            Units.BaseSets[4, 14].UnitIndex = 7;
            Units.BaseSets[4, 15].UnitIndex = 8;
            Units.BaseSets[4, 16].UnitIndex = 7;
            Units.BaseSets[4, 26].UnitIndex = 1;
            Units.BaseSets[4, 17].UnitIndex = 6;
            Units.BaseSets[4, 23].UnitIndex = 6;
            Units.BaseSets[4, 24].UnitIndex = 5;
            Units.BaseSets[4, 27].UnitIndex = 8;
            Units.BaseSets[4, 18].UnitIndex = 3;
            Units.BaseSets[4, 19].UnitIndex = 5;
            Units.BaseSets[4, 20].UnitIndex = 2;

            // Row 4 labels match row 1 except column 0, which is FIF instead of FIS, and column 9,
            // which is LB_FT3 instead of LB_IN3, each in step with the index changes above.
            // Columns 5 and 6 keep the In2 and In3 labels of row 1, unlike row 3.
            Units.BaseSets[4, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_FIF;
            Units.BaseSets[4, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[4, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            Units.BaseSets[4, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            Units.BaseSets[4, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[4, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            Units.BaseSets[4, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[4, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[4, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[4, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[4, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            Units.BaseSets[4, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[4, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[4, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[4, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[4, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            Units.BaseSets[4, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[4, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[4, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[4, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[4, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[4, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            Units.BaseSets[4, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[4, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            Units.BaseSets[4, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            Units.BaseSets[4, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            Units.BaseSets[4, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            Units.BaseSets[4, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            // Row 4 precisions are identical, column by column, to row 3's, so row 4 differs from
            // row 3 only in its indices and labels for columns 0, 5 and 6. Column 0 keeps
            // precision 3 even though its label changes from Feet to FIF.
            Units.BaseSets[4, 0].Precision = 3;
            Units.BaseSets[4, 1].Precision = 3;
            Units.BaseSets[4, 21].Precision = 2;
            Units.BaseSets[4, 2].Precision = 2;
            Units.BaseSets[4, 3].Precision = 2;
            Units.BaseSets[4, 4].Precision = 4;
            Units.BaseSets[4, 5].Precision = 3;
            Units.BaseSets[4, 28].Precision = 2;
            Units.BaseSets[4, 6].Precision = 3;
            Units.BaseSets[4, 7].Precision = 3;
            Units.BaseSets[4, 8].Precision = 1;
            Units.BaseSets[4, 9].Precision = 3;
            Units.BaseSets[4, 22].Precision = 3;
            Units.BaseSets[4, 10].Precision = 2;
            Units.BaseSets[4, 11].Precision = 0;
            Units.BaseSets[4, 12].Precision = 0;
            Units.BaseSets[4, 13].Precision = 3;
            Units.BaseSets[4, 14].Precision = 3;
            Units.BaseSets[4, 15].Precision = 3;
            Units.BaseSets[4, 16].Precision = 3;
            Units.BaseSets[4, 17].Precision = 0;
            Units.BaseSets[4, 23].Precision = 2;
            Units.BaseSets[4, 24].Precision = 0;
            Units.BaseSets[4, 27].Precision = 2;
            Units.BaseSets[4, 18].Precision = 3;
            Units.BaseSets[4, 19].Precision = 1;
            Units.BaseSets[4, 20].Precision = 1;

            // Row 5 UnitIndex values repeat row 4 exactly except column 0, which gets 10. So rows
            // 4 and 5 differ in exactly one cell's index, column 0, with 9 in row 4 and 10 in row
            // 5.
            Units.BaseSets[5, 0].UnitIndex = 10;
            Units.BaseSets[5, 1].UnitIndex = 1;
            Units.BaseSets[5, 21].UnitIndex = 4;
            Units.BaseSets[5, 2].UnitIndex = 0;
            Units.BaseSets[5, 3].UnitIndex = 0;
            Units.BaseSets[5, 4].UnitIndex = 3;
            Units.BaseSets[5, 5].UnitIndex = 3;
            Units.BaseSets[5, 28].UnitIndex = 3;
            Units.BaseSets[5, 6].UnitIndex = 3;
            Units.BaseSets[5, 7].UnitIndex = 3;
            Units.BaseSets[5, 8].UnitIndex = 5;
            Units.BaseSets[5, 9].UnitIndex = 4;
            Units.BaseSets[5, 22].UnitIndex = 4;
            Units.BaseSets[5, 10].UnitIndex = 3;
            Units.BaseSets[5, 11].UnitIndex = 3;
            Units.BaseSets[5, 12].UnitIndex = 6;
            Units.BaseSets[5, 13].UnitIndex = 8;
            Units.BaseSets[5, 14].UnitIndex = 7;
            Units.BaseSets[5, 15].UnitIndex = 8;
            Units.BaseSets[5, 16].UnitIndex = 7;
            Units.BaseSets[5, 26].UnitIndex = 1;
            Units.BaseSets[5, 17].UnitIndex = 6;
            Units.BaseSets[5, 23].UnitIndex = 6;
            Units.BaseSets[5, 24].UnitIndex = 5;
            Units.BaseSets[5, 27].UnitIndex = 8;
            Units.BaseSets[5, 18].UnitIndex = 3;
            Units.BaseSets[5, 19].UnitIndex = 5;
            Units.BaseSets[5, 20].UnitIndex = 2;

            // Row 5 labels repeat row 4 except column 0, which is Inches rather than FIF. Column 2
            // in this row also carries Inches but with UnitIndex 0, so two columns of the same row
            // share a label while holding different indices.
            Units.BaseSets[5, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            Units.BaseSets[5, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            Units.BaseSets[5, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            Units.BaseSets[5, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            Units.BaseSets[5, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[5, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            Units.BaseSets[5, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[5, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            Units.BaseSets[5, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[5, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            Units.BaseSets[5, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            Units.BaseSets[5, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[5, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            Units.BaseSets[5, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[5, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            Units.BaseSets[5, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            Units.BaseSets[5, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[5, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[5, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            Units.BaseSets[5, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            Units.BaseSets[5, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[5, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            Units.BaseSets[5, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            Units.BaseSets[5, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            Units.BaseSets[5, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            Units.BaseSets[5, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            Units.BaseSets[5, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            Units.BaseSets[5, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            // Row 5 precisions are identical to row 4's in every column, so the whole difference
            // between rows 4 and 5 is column 0's UnitIndex and LabelID.
            Units.BaseSets[5, 0].Precision = 3;
            Units.BaseSets[5, 1].Precision = 3;
            Units.BaseSets[5, 21].Precision = 2;
            Units.BaseSets[5, 2].Precision = 2;
            Units.BaseSets[5, 3].Precision = 2;
            Units.BaseSets[5, 4].Precision = 4;
            Units.BaseSets[5, 5].Precision = 3;
            Units.BaseSets[5, 28].Precision = 2;
            Units.BaseSets[5, 6].Precision = 3;
            Units.BaseSets[5, 7].Precision = 3;
            Units.BaseSets[5, 8].Precision = 1;
            Units.BaseSets[5, 9].Precision = 3;
            Units.BaseSets[5, 22].Precision = 3;
            Units.BaseSets[5, 10].Precision = 2;
            Units.BaseSets[5, 11].Precision = 0;
            Units.BaseSets[5, 12].Precision = 0;
            Units.BaseSets[5, 13].Precision = 3;
            Units.BaseSets[5, 14].Precision = 3;
            Units.BaseSets[5, 15].Precision = 3;
            Units.BaseSets[5, 16].Precision = 3;
            Units.BaseSets[5, 17].Precision = 0;
            Units.BaseSets[5, 23].Precision = 2;
            Units.BaseSets[5, 24].Precision = 0;
            Units.BaseSets[5, 27].Precision = 2;
            Units.BaseSets[5, 18].Precision = 3;
            Units.BaseSets[5, 19].Precision = 1;
            Units.BaseSets[5, 20].Precision = 1;

            // Row 6 starts a different pattern of indices: all four columns 0, 1, 21 and 2 get 5,
            // both angle columns 1, columns 5, 28, 6 and 7 get 0, densities 0, forces and moment
            // 1, the four pressure columns 2, column 26 0, columns 17, 23, 24 and 27 all 1, column
            // 18 2, column 19 0 and column 20 1. Indices are only positions, so the same number
            // can go with different labels in different columns.
            Units.BaseSets[6, 0].UnitIndex = 5;
            Units.BaseSets[6, 1].UnitIndex = 5;
            Units.BaseSets[6, 21].UnitIndex = 5;
            Units.BaseSets[6, 2].UnitIndex = 5;
            Units.BaseSets[6, 3].UnitIndex = 1;
            Units.BaseSets[6, 4].UnitIndex = 1;
            Units.BaseSets[6, 5].UnitIndex = 0;
            Units.BaseSets[6, 28].UnitIndex = 0;
            Units.BaseSets[6, 6].UnitIndex = 0;
            Units.BaseSets[6, 7].UnitIndex = 0;
            Units.BaseSets[6, 8].UnitIndex = 2;
            Units.BaseSets[6, 9].UnitIndex = 0;
            Units.BaseSets[6, 22].UnitIndex = 0;
            Units.BaseSets[6, 10].UnitIndex = 1;
            Units.BaseSets[6, 11].UnitIndex = 1;
            Units.BaseSets[6, 12].UnitIndex = 1;
            Units.BaseSets[6, 13].UnitIndex = 2;
            Units.BaseSets[6, 14].UnitIndex = 2;
            Units.BaseSets[6, 15].UnitIndex = 2;
            Units.BaseSets[6, 16].UnitIndex = 2;
            Units.BaseSets[6, 26].UnitIndex = 0;
            Units.BaseSets[6, 17].UnitIndex = 1;
            Units.BaseSets[6, 23].UnitIndex = 1;
            Units.BaseSets[6, 24].UnitIndex = 1;
            Units.BaseSets[6, 27].UnitIndex = 1;
            Units.BaseSets[6, 18].UnitIndex = 2;
            Units.BaseSets[6, 19].UnitIndex = 0;
            Units.BaseSets[6, 20].UnitIndex = 1;

            // Row 6 labels mirror its indices: MM on all four distance columns, Radians for 3 and
            // 4, MM2 and MM3 for area and volume, KG, N_MM3, KN, KNM, kPa on the pressure columns,
            // kN_m on 17, 23, 24 and 27, mm4, m_s and celsius. Column 26 still gets the lb_in2
            // label used in the earlier rows, while its index here is 0 rather than 1.
            Units.BaseSets[6, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[6, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[6, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[6, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[6, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[6, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[6, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            Units.BaseSets[6, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            Units.BaseSets[6, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            Units.BaseSets[6, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            Units.BaseSets[6, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[6, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[6, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[6, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[6, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[6, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            Units.BaseSets[6, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[6, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[6, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[6, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[6, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[6, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            Units.BaseSets[6, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[6, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[6, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[6, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            Units.BaseSets[6, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[6, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 6 precisions are 0 for the four distance columns, 6 for the angle columns, 2 for
            // forces, moment and the four per-length columns 17, 23, 24 and 27, and 3 for area,
            // volume, mass, density, pressure and column 18, with 1 for 19 and 20.
            Units.BaseSets[6, 0].Precision = 0;
            Units.BaseSets[6, 1].Precision = 0;
            Units.BaseSets[6, 21].Precision = 0;
            Units.BaseSets[6, 2].Precision = 0;
            Units.BaseSets[6, 3].Precision = 6;
            Units.BaseSets[6, 4].Precision = 6;
            Units.BaseSets[6, 5].Precision = 3;
            Units.BaseSets[6, 28].Precision = 3;
            Units.BaseSets[6, 6].Precision = 3;
            Units.BaseSets[6, 7].Precision = 3;
            Units.BaseSets[6, 8].Precision = 3;
            Units.BaseSets[6, 9].Precision = 3;
            Units.BaseSets[6, 22].Precision = 3;
            Units.BaseSets[6, 10].Precision = 2;
            Units.BaseSets[6, 11].Precision = 2;
            Units.BaseSets[6, 12].Precision = 2;
            Units.BaseSets[6, 13].Precision = 3;
            Units.BaseSets[6, 14].Precision = 3;
            Units.BaseSets[6, 15].Precision = 3;
            Units.BaseSets[6, 16].Precision = 3;
            Units.BaseSets[6, 17].Precision = 2;
            Units.BaseSets[6, 23].Precision = 2;
            Units.BaseSets[6, 24].Precision = 2;
            Units.BaseSets[6, 27].Precision = 2;
            Units.BaseSets[6, 18].Precision = 3;
            Units.BaseSets[6, 19].Precision = 1;
            Units.BaseSets[6, 20].Precision = 1;

            // Row 7 matches row 6 except column 1 gets 7, column 21 gets 8, the angle columns get
            // 0, column 6 gets 2 and column 22 gets 1. Columns 0 and 2 keep 5 and the remaining
            // columns keep row 6's indices.
            Units.BaseSets[7, 0].UnitIndex = 5;
            Units.BaseSets[7, 1].UnitIndex = 7;
            Units.BaseSets[7, 21].UnitIndex = 8;
            Units.BaseSets[7, 2].UnitIndex = 5;
            Units.BaseSets[7, 3].UnitIndex = 0;
            Units.BaseSets[7, 4].UnitIndex = 0;
            Units.BaseSets[7, 5].UnitIndex = 0;
            Units.BaseSets[7, 28].UnitIndex = 0;
            Units.BaseSets[7, 6].UnitIndex = 2;
            Units.BaseSets[7, 7].UnitIndex = 0;
            Units.BaseSets[7, 8].UnitIndex = 2;
            Units.BaseSets[7, 9].UnitIndex = 0;
            Units.BaseSets[7, 22].UnitIndex = 1;
            Units.BaseSets[7, 10].UnitIndex = 1;
            Units.BaseSets[7, 11].UnitIndex = 1;
            Units.BaseSets[7, 12].UnitIndex = 1;
            Units.BaseSets[7, 13].UnitIndex = 2;
            Units.BaseSets[7, 14].UnitIndex = 2;
            Units.BaseSets[7, 15].UnitIndex = 2;
            Units.BaseSets[7, 16].UnitIndex = 2;
            Units.BaseSets[7, 26].UnitIndex = 0;
            Units.BaseSets[7, 17].UnitIndex = 1;
            Units.BaseSets[7, 23].UnitIndex = 1;
            Units.BaseSets[7, 24].UnitIndex = 1;
            Units.BaseSets[7, 27].UnitIndex = 1;
            Units.BaseSets[7, 18].UnitIndex = 2;
            Units.BaseSets[7, 19].UnitIndex = 0;
            Units.BaseSets[7, 20].UnitIndex = 1;

            // Row 7 labels change accordingly: column 1 is M, column 21 KM, columns 3 and 4
            // Degrees, column 6 M3 and column 22 KN_M3. Columns 24 and 27 switch to kN_mm while
            // column 23 stays kN_m; their UnitIndex values stay as in row 6, so a label can change
            // between rows without any change in the index.
            Units.BaseSets[7, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[7, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[7, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            Units.BaseSets[7, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[7, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[7, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[7, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            Units.BaseSets[7, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            Units.BaseSets[7, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            Units.BaseSets[7, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            Units.BaseSets[7, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[7, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[7, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            Units.BaseSets[7, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[7, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[7, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            Units.BaseSets[7, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[7, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[7, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[7, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[7, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[7, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            Units.BaseSets[7, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[7, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[7, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[7, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            Units.BaseSets[7, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[7, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 7 precisions rise for column 1 to 3 and set column 21 to 2, give 2 to both
            // Degrees columns, and give 3 to columns 24 and 27, the two kN_mm columns. Column 8
            // drops to 1 and column 28 to 2; distance columns 0 and 2 stay at 0.
            Units.BaseSets[7, 0].Precision = 0;
            Units.BaseSets[7, 1].Precision = 3;
            Units.BaseSets[7, 21].Precision = 2;
            Units.BaseSets[7, 2].Precision = 0;
            Units.BaseSets[7, 3].Precision = 2;
            Units.BaseSets[7, 4].Precision = 2;
            Units.BaseSets[7, 5].Precision = 3;
            Units.BaseSets[7, 28].Precision = 2;
            Units.BaseSets[7, 6].Precision = 3;
            Units.BaseSets[7, 7].Precision = 3;
            Units.BaseSets[7, 8].Precision = 1;
            Units.BaseSets[7, 9].Precision = 3;
            Units.BaseSets[7, 22].Precision = 3;
            Units.BaseSets[7, 10].Precision = 2;
            Units.BaseSets[7, 11].Precision = 2;
            Units.BaseSets[7, 12].Precision = 2;
            Units.BaseSets[7, 13].Precision = 3;
            Units.BaseSets[7, 14].Precision = 3;
            Units.BaseSets[7, 15].Precision = 3;
            Units.BaseSets[7, 16].Precision = 3;
            Units.BaseSets[7, 17].Precision = 2;
            Units.BaseSets[7, 23].Precision = 2;
            Units.BaseSets[7, 24].Precision = 3;
            Units.BaseSets[7, 27].Precision = 3;
            Units.BaseSets[7, 18].Precision = 3;
            Units.BaseSets[7, 19].Precision = 1;
            Units.BaseSets[7, 20].Precision = 1;

            // Row 8 uses index 6 for all four distance columns, 1 for angles, 1 for columns 5, 6
            // and 7 but 0 for column 28, 2 for mass, 0 for densities, 2 for columns 10 and 11, 3
            // for column 12, 5 for all pressure columns, 3 for column 17, 1 for columns 23, 24, 27
            // and 18, 0 for 19 and 1 for 20.
            Units.BaseSets[8, 0].UnitIndex = 6;
            Units.BaseSets[8, 1].UnitIndex = 6;
            Units.BaseSets[8, 21].UnitIndex = 6;
            Units.BaseSets[8, 2].UnitIndex = 6;
            Units.BaseSets[8, 3].UnitIndex = 1;
            Units.BaseSets[8, 4].UnitIndex = 1;
            Units.BaseSets[8, 5].UnitIndex = 1;
            Units.BaseSets[8, 28].UnitIndex = 0;
            Units.BaseSets[8, 6].UnitIndex = 1;
            Units.BaseSets[8, 7].UnitIndex = 1;
            Units.BaseSets[8, 8].UnitIndex = 2;
            Units.BaseSets[8, 9].UnitIndex = 0;
            Units.BaseSets[8, 22].UnitIndex = 0;
            Units.BaseSets[8, 10].UnitIndex = 2;
            Units.BaseSets[8, 11].UnitIndex = 2;
            Units.BaseSets[8, 12].UnitIndex = 3;
            Units.BaseSets[8, 13].UnitIndex = 5;
            Units.BaseSets[8, 14].UnitIndex = 5;
            Units.BaseSets[8, 15].UnitIndex = 5;
            Units.BaseSets[8, 16].UnitIndex = 5;
            Units.BaseSets[8, 26].UnitIndex = 0;
            Units.BaseSets[8, 17].UnitIndex = 3;
            Units.BaseSets[8, 23].UnitIndex = 1;
            Units.BaseSets[8, 24].UnitIndex = 1;
            Units.BaseSets[8, 27].UnitIndex = 1;
            Units.BaseSets[8, 18].UnitIndex = 1;
            Units.BaseSets[8, 19].UnitIndex = 0;
            Units.BaseSets[8, 20].UnitIndex = 1;

            // Row 8 labels are CM on the distance columns, Radians, CM2 and CM3 for columns 5, 6
            // and 7 but MM2 for column 28, KG for mass and also for both force columns, KGM for
            // moment, kg_cm2 for the four pressure columns, kg_cm for column 17, and kN_m for 23,
            // 24 and 27. Column 18 is cm4 here, the only row with that label.
            Units.BaseSets[8, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            Units.BaseSets[8, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            Units.BaseSets[8, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            Units.BaseSets[8, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            Units.BaseSets[8, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[8, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[8, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_CM2;
            Units.BaseSets[8, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            Units.BaseSets[8, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            Units.BaseSets[8, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            Units.BaseSets[8, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[8, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[8, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[8, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            Units.BaseSets[8, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            Units.BaseSets[8, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KGM;
            Units.BaseSets[8, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            Units.BaseSets[8, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            Units.BaseSets[8, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            Units.BaseSets[8, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            Units.BaseSets[8, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[8, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kg_cm;
            Units.BaseSets[8, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[8, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[8, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[8, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_cm4;
            Units.BaseSets[8, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[8, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 8 precisions give 1 to columns 0, 1 and 21 but 0 to column 2, and 0 to all four
            // kg_cm2 pressure columns, where most other rows use 3. Angles keep 6, and columns 5,
            // 28, 6, 7, 8, 9, 22 and 18 keep 3.
            Units.BaseSets[8, 0].Precision = 1;
            Units.BaseSets[8, 1].Precision = 1;
            Units.BaseSets[8, 21].Precision = 1;
            Units.BaseSets[8, 2].Precision = 0;
            Units.BaseSets[8, 3].Precision = 6;
            Units.BaseSets[8, 4].Precision = 6;
            Units.BaseSets[8, 5].Precision = 3;
            Units.BaseSets[8, 28].Precision = 3;
            Units.BaseSets[8, 6].Precision = 3;
            Units.BaseSets[8, 7].Precision = 3;
            Units.BaseSets[8, 8].Precision = 3;
            Units.BaseSets[8, 9].Precision = 3;
            Units.BaseSets[8, 22].Precision = 3;
            Units.BaseSets[8, 10].Precision = 2;
            Units.BaseSets[8, 11].Precision = 2;
            Units.BaseSets[8, 12].Precision = 2;
            Units.BaseSets[8, 13].Precision = 0;
            Units.BaseSets[8, 14].Precision = 0;
            Units.BaseSets[8, 15].Precision = 0;
            Units.BaseSets[8, 16].Precision = 0;
            Units.BaseSets[8, 17].Precision = 2;
            Units.BaseSets[8, 23].Precision = 2;
            Units.BaseSets[8, 24].Precision = 2;
            Units.BaseSets[8, 27].Precision = 2;
            Units.BaseSets[8, 18].Precision = 3;
            Units.BaseSets[8, 19].Precision = 1;
            Units.BaseSets[8, 20].Precision = 1;

            // Row 9 follows row 8 except column 1 gets 7, column 21 gets 8, angles 0, column 22
            // gets 1, columns 13 and 16 get 6 while 14 and 15 stay at 5, and column 18 gets 2. The
            // pressure columns thus split into two pairs with different indices in this row.
            Units.BaseSets[9, 0].UnitIndex = 6;
            Units.BaseSets[9, 1].UnitIndex = 7;
            Units.BaseSets[9, 21].UnitIndex = 8;
            Units.BaseSets[9, 2].UnitIndex = 6;
            Units.BaseSets[9, 3].UnitIndex = 0;
            Units.BaseSets[9, 4].UnitIndex = 0;
            Units.BaseSets[9, 5].UnitIndex = 1;
            Units.BaseSets[9, 28].UnitIndex = 0;
            Units.BaseSets[9, 6].UnitIndex = 1;
            Units.BaseSets[9, 7].UnitIndex = 1;
            Units.BaseSets[9, 8].UnitIndex = 2;
            Units.BaseSets[9, 9].UnitIndex = 0;
            Units.BaseSets[9, 22].UnitIndex = 1;
            Units.BaseSets[9, 10].UnitIndex = 2;
            Units.BaseSets[9, 11].UnitIndex = 2;
            Units.BaseSets[9, 12].UnitIndex = 3;
            Units.BaseSets[9, 13].UnitIndex = 6;
            Units.BaseSets[9, 14].UnitIndex = 5;
            Units.BaseSets[9, 15].UnitIndex = 5;
            Units.BaseSets[9, 16].UnitIndex = 6;
            Units.BaseSets[9, 26].UnitIndex = 0;
            Units.BaseSets[9, 17].UnitIndex = 3;
            Units.BaseSets[9, 23].UnitIndex = 1;
            Units.BaseSets[9, 24].UnitIndex = 1;
            Units.BaseSets[9, 27].UnitIndex = 1;
            Units.BaseSets[9, 18].UnitIndex = 2;
            Units.BaseSets[9, 19].UnitIndex = 0;
            Units.BaseSets[9, 20].UnitIndex = 1;

            // Row 9 labels track those changes: column 1 is M and column 21 KM, the angle columns
            // are Degrees, column 22 KN_M3, columns 13 and 16 kg_m2 with index 6 while 14 and 15
            // keep kg_cm2 with index 5, columns 24 and 27 kN_mm, and column 18 mm4 rather than row
            // 8's cm4.
            Units.BaseSets[9, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            Units.BaseSets[9, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[9, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            Units.BaseSets[9, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            Units.BaseSets[9, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[9, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[9, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_CM2;
            Units.BaseSets[9, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            Units.BaseSets[9, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            Units.BaseSets[9, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            Units.BaseSets[9, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[9, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[9, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            Units.BaseSets[9, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            Units.BaseSets[9, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            Units.BaseSets[9, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KGM;
            Units.BaseSets[9, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_m2;
            Units.BaseSets[9, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            Units.BaseSets[9, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            Units.BaseSets[9, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_m2;
            Units.BaseSets[9, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[9, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kg_cm;
            Units.BaseSets[9, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[9, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[9, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[9, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            Units.BaseSets[9, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[9, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 9 precisions keep column 0 at 1 and column 2 at 0, set column 1 to 3 and column
            // 21 to 2, give 2 to the Degrees columns, lower column 8 and column 28 to 1 and 2,
            // keep all pressure columns at 0 and give 3 to the kN_mm columns 24 and 27.
            Units.BaseSets[9, 0].Precision = 1;
            Units.BaseSets[9, 1].Precision = 3;
            Units.BaseSets[9, 21].Precision = 2;
            Units.BaseSets[9, 2].Precision = 0;
            Units.BaseSets[9, 3].Precision = 2;
            Units.BaseSets[9, 4].Precision = 2;
            Units.BaseSets[9, 5].Precision = 3;
            Units.BaseSets[9, 28].Precision = 2;
            Units.BaseSets[9, 6].Precision = 3;
            Units.BaseSets[9, 7].Precision = 3;
            Units.BaseSets[9, 8].Precision = 1;
            Units.BaseSets[9, 9].Precision = 3;
            Units.BaseSets[9, 22].Precision = 3;
            Units.BaseSets[9, 10].Precision = 2;
            Units.BaseSets[9, 11].Precision = 2;
            Units.BaseSets[9, 12].Precision = 2;
            Units.BaseSets[9, 13].Precision = 0;
            Units.BaseSets[9, 14].Precision = 0;
            Units.BaseSets[9, 15].Precision = 0;
            Units.BaseSets[9, 16].Precision = 0;
            Units.BaseSets[9, 17].Precision = 2;
            Units.BaseSets[9, 23].Precision = 2;
            Units.BaseSets[9, 24].Precision = 3;
            Units.BaseSets[9, 27].Precision = 3;
            Units.BaseSets[9, 18].Precision = 3;
            Units.BaseSets[9, 19].Precision = 1;
            Units.BaseSets[9, 20].Precision = 1;

            // Row 10 gives index 7 to columns 0, 1 and 21 and 5 to column 2, 1 to angles, 2 to
            // columns 5, 28 and 6 but 0 to column 7, 2 to mass, 0 to densities, 1 to forces and
            // moment, 2 to pressures, 0 to column 26, 1 to 17, 23, 24 and 27, 2 to 18, 0 to 19 and
            // 1 to 20.
            Units.BaseSets[10, 0].UnitIndex = 7;
            Units.BaseSets[10, 1].UnitIndex = 7;
            Units.BaseSets[10, 21].UnitIndex = 7;
            Units.BaseSets[10, 2].UnitIndex = 5;
            Units.BaseSets[10, 3].UnitIndex = 1;
            Units.BaseSets[10, 4].UnitIndex = 1;
            Units.BaseSets[10, 5].UnitIndex = 2;
            Units.BaseSets[10, 28].UnitIndex = 2;
            Units.BaseSets[10, 6].UnitIndex = 2;
            Units.BaseSets[10, 7].UnitIndex = 0;
            Units.BaseSets[10, 8].UnitIndex = 2;
            Units.BaseSets[10, 9].UnitIndex = 0;
            Units.BaseSets[10, 22].UnitIndex = 0;
            Units.BaseSets[10, 10].UnitIndex = 1;
            Units.BaseSets[10, 11].UnitIndex = 1;
            Units.BaseSets[10, 12].UnitIndex = 1;
            Units.BaseSets[10, 13].UnitIndex = 2;
            Units.BaseSets[10, 14].UnitIndex = 2;
            Units.BaseSets[10, 15].UnitIndex = 2;
            Units.BaseSets[10, 16].UnitIndex = 2;
            Units.BaseSets[10, 26].UnitIndex = 0;
            Units.BaseSets[10, 17].UnitIndex = 1;
            Units.BaseSets[10, 23].UnitIndex = 1;
            Units.BaseSets[10, 24].UnitIndex = 1;
            Units.BaseSets[10, 27].UnitIndex = 1;
            Units.BaseSets[10, 18].UnitIndex = 2;
            Units.BaseSets[10, 19].UnitIndex = 0;
            Units.BaseSets[10, 20].UnitIndex = 1;

            // Row 10 labels are M on columns 0, 1 and 21 and MM on column 2, Radians, M2 on both
            // area columns, M3 and MM3 for columns 6 and 7, N_MM3 on both density columns, KN,
            // KNM, kPa, lb_in2 on 26, kN_m on all four per-length columns, mm4, m_s and celsius.
            Units.BaseSets[10, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[10, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[10, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[10, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[10, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[10, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            Units.BaseSets[10, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            Units.BaseSets[10, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            Units.BaseSets[10, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            Units.BaseSets[10, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            Units.BaseSets[10, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[10, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[10, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[10, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[10, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[10, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            Units.BaseSets[10, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[10, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[10, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[10, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[10, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[10, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            Units.BaseSets[10, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[10, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[10, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[10, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            Units.BaseSets[10, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[10, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 10 precisions are 3 for columns 0, 1 and 21 and 0 for column 2, 6 for the
            // Radians columns, 3 for area, volume, mass, densities, pressures and column 18, 2 for
            // forces, moment and the four kN_m columns, and 1 for 19 and 20.
            Units.BaseSets[10, 0].Precision = 3;
            Units.BaseSets[10, 1].Precision = 3;
            Units.BaseSets[10, 21].Precision = 3;
            Units.BaseSets[10, 2].Precision = 0;
            Units.BaseSets[10, 3].Precision = 6;
            Units.BaseSets[10, 4].Precision = 6;
            Units.BaseSets[10, 5].Precision = 3;
            Units.BaseSets[10, 28].Precision = 3;
            Units.BaseSets[10, 6].Precision = 3;
            Units.BaseSets[10, 7].Precision = 3;
            Units.BaseSets[10, 8].Precision = 3;
            Units.BaseSets[10, 9].Precision = 3;
            Units.BaseSets[10, 22].Precision = 3;
            Units.BaseSets[10, 10].Precision = 2;
            Units.BaseSets[10, 11].Precision = 2;
            Units.BaseSets[10, 12].Precision = 2;
            Units.BaseSets[10, 13].Precision = 3;
            Units.BaseSets[10, 14].Precision = 3;
            Units.BaseSets[10, 15].Precision = 3;
            Units.BaseSets[10, 16].Precision = 3;
            Units.BaseSets[10, 17].Precision = 2;
            Units.BaseSets[10, 23].Precision = 2;
            Units.BaseSets[10, 24].Precision = 2;
            Units.BaseSets[10, 27].Precision = 2;
            Units.BaseSets[10, 18].Precision = 3;
            Units.BaseSets[10, 19].Precision = 1;
            Units.BaseSets[10, 20].Precision = 1;

            // Row 11 matches row 10 except column 21 gets 8, both angle columns get 0 and column
            // 22 gets 1. Columns 0 and 1 keep 7, column 2 keeps 5, and the remaining indices
            // repeat row 10.
            Units.BaseSets[11, 0].UnitIndex = 7;
            Units.BaseSets[11, 1].UnitIndex = 7;
            Units.BaseSets[11, 21].UnitIndex = 8;
            Units.BaseSets[11, 2].UnitIndex = 5;
            Units.BaseSets[11, 3].UnitIndex = 0;
            Units.BaseSets[11, 4].UnitIndex = 0;
            Units.BaseSets[11, 5].UnitIndex = 2;
            Units.BaseSets[11, 28].UnitIndex = 2;
            Units.BaseSets[11, 6].UnitIndex = 2;
            Units.BaseSets[11, 7].UnitIndex = 0;
            Units.BaseSets[11, 8].UnitIndex = 2;
            Units.BaseSets[11, 9].UnitIndex = 0;
            Units.BaseSets[11, 22].UnitIndex = 1;
            Units.BaseSets[11, 10].UnitIndex = 1;
            Units.BaseSets[11, 11].UnitIndex = 1;
            Units.BaseSets[11, 12].UnitIndex = 1;
            Units.BaseSets[11, 13].UnitIndex = 2;
            Units.BaseSets[11, 14].UnitIndex = 2;
            Units.BaseSets[11, 15].UnitIndex = 2;
            Units.BaseSets[11, 16].UnitIndex = 2;
            Units.BaseSets[11, 26].UnitIndex = 0;
            Units.BaseSets[11, 17].UnitIndex = 1;
            Units.BaseSets[11, 23].UnitIndex = 1;
            Units.BaseSets[11, 24].UnitIndex = 1;
            Units.BaseSets[11, 27].UnitIndex = 1;
            Units.BaseSets[11, 18].UnitIndex = 2;
            Units.BaseSets[11, 19].UnitIndex = 0;
            Units.BaseSets[11, 20].UnitIndex = 1;

            // Row 11 labels differ from row 10 in column 21 (KM), columns 3 and 4 (Degrees),
            // column 22 (KN_M3) and columns 24 and 27 (kN_mm). The label changes on 24 and 27 come
            // with no UnitIndex change, as in rows 7 and 9.
            Units.BaseSets[11, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[11, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[11, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            Units.BaseSets[11, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[11, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[11, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[11, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            Units.BaseSets[11, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            Units.BaseSets[11, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            Units.BaseSets[11, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            Units.BaseSets[11, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[11, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[11, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            Units.BaseSets[11, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[11, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[11, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            Units.BaseSets[11, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[11, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[11, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[11, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            Units.BaseSets[11, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            Units.BaseSets[11, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            Units.BaseSets[11, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[11, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[11, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[11, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            Units.BaseSets[11, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[11, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 11 precisions keep 6 for the angle columns even though their label is Degrees,
            // while rows 7 and 9 give Degrees columns 2. Column 21 gets 2, column 28 2, column 8
            // 1, and columns 24 and 27 get 3; the rest repeat row 10.
            Units.BaseSets[11, 0].Precision = 3;
            Units.BaseSets[11, 1].Precision = 3;
            Units.BaseSets[11, 21].Precision = 2;
            Units.BaseSets[11, 2].Precision = 0;
            Units.BaseSets[11, 3].Precision = 6;
            Units.BaseSets[11, 4].Precision = 6;
            Units.BaseSets[11, 5].Precision = 3;
            Units.BaseSets[11, 28].Precision = 2;
            Units.BaseSets[11, 6].Precision = 3;
            Units.BaseSets[11, 7].Precision = 3;
            Units.BaseSets[11, 8].Precision = 1;
            Units.BaseSets[11, 9].Precision = 3;
            Units.BaseSets[11, 22].Precision = 3;
            Units.BaseSets[11, 10].Precision = 2;
            Units.BaseSets[11, 11].Precision = 2;
            Units.BaseSets[11, 12].Precision = 2;
            Units.BaseSets[11, 13].Precision = 3;
            Units.BaseSets[11, 14].Precision = 3;
            Units.BaseSets[11, 15].Precision = 3;
            Units.BaseSets[11, 16].Precision = 3;
            Units.BaseSets[11, 17].Precision = 2;
            Units.BaseSets[11, 23].Precision = 2;
            Units.BaseSets[11, 24].Precision = 3;
            Units.BaseSets[11, 27].Precision = 3;
            Units.BaseSets[11, 18].Precision = 3;
            Units.BaseSets[11, 19].Precision = 1;
            Units.BaseSets[11, 20].Precision = 1;

            // Row 12 repeats row 11's indices except the pressure columns: columns 13, 15 and 16
            // get 3 and column 14 gets 9. Column 26 is not assigned a UnitIndex in this row, so it
            // keeps the zero from allocation, the same value rows 6 through 11 write explicitly.
            Units.BaseSets[12, 0].UnitIndex = 7;
            Units.BaseSets[12, 1].UnitIndex = 7;
            Units.BaseSets[12, 21].UnitIndex = 8;
            Units.BaseSets[12, 2].UnitIndex = 5;
            Units.BaseSets[12, 3].UnitIndex = 0;
            Units.BaseSets[12, 4].UnitIndex = 0;
            Units.BaseSets[12, 5].UnitIndex = 2;
            Units.BaseSets[12, 28].UnitIndex = 2;
            Units.BaseSets[12, 6].UnitIndex = 2;
            Units.BaseSets[12, 7].UnitIndex = 0;
            Units.BaseSets[12, 8].UnitIndex = 2;
            Units.BaseSets[12, 9].UnitIndex = 0;
            Units.BaseSets[12, 22].UnitIndex = 1;
            Units.BaseSets[12, 10].UnitIndex = 1;
            Units.BaseSets[12, 11].UnitIndex = 1;
            Units.BaseSets[12, 12].UnitIndex = 1;
            // Columns 13, 15 and 16 share index 3 while column 14 alone gets 9, so the four
            // pressure columns, identical in rows 6, 7, 10 and 11, split into two groups in row
            // 12.
            Units.BaseSets[12, 13].UnitIndex = 3;
            Units.BaseSets[12, 14].UnitIndex = 9;
            Units.BaseSets[12, 15].UnitIndex = 3;
            Units.BaseSets[12, 16].UnitIndex = 3;
            Units.BaseSets[12, 17].UnitIndex = 1;
            Units.BaseSets[12, 23].UnitIndex = 1;
            Units.BaseSets[12, 24].UnitIndex = 1;
            Units.BaseSets[12, 27].UnitIndex = 1;
            Units.BaseSets[12, 18].UnitIndex = 2;
            Units.BaseSets[12, 19].UnitIndex = 0;
            Units.BaseSets[12, 20].UnitIndex = 1;

            // Row 12 labels match row 11 except the pressure columns, which become kN_m2 on 13, 15
            // and 16 and kN_mm2 on 14, and column 26, which gets N_mm2 instead of the lb_in2 label
            // that every earlier row gives it.
            Units.BaseSets[12, 0].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[12, 1].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            Units.BaseSets[12, 21].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            Units.BaseSets[12, 2].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            Units.BaseSets[12, 3].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[12, 4].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            Units.BaseSets[12, 5].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            Units.BaseSets[12, 28].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            Units.BaseSets[12, 6].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            Units.BaseSets[12, 7].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            Units.BaseSets[12, 8].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            Units.BaseSets[12, 9].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            Units.BaseSets[12, 22].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            Units.BaseSets[12, 10].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[12, 11].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            Units.BaseSets[12, 12].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            Units.BaseSets[12, 13].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_m2;
            Units.BaseSets[12, 14].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_mm2;
            Units.BaseSets[12, 15].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_m2;
            Units.BaseSets[12, 16].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_m2;
            // Column 26 receives N_mm2 only in row 12; rows 0 through 11 all give it the lb_in2
            // label. Its Precision is never assigned in any row and its UnitIndex is not assigned
            // in this row.
            Units.BaseSets[12, 26].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            Units.BaseSets[12, 17].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            Units.BaseSets[12, 23].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            Units.BaseSets[12, 24].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[12, 27].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            Units.BaseSets[12, 18].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            Units.BaseSets[12, 19].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            Units.BaseSets[12, 20].LabelID = Daldaren.LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            // Row 12 precisions repeat row 11's except column 14, the kN_mm2 column, which gets 1
            // while the other three pressure columns stay at 3.
            Units.BaseSets[12, 0].Precision = 3;
            Units.BaseSets[12, 1].Precision = 3;
            Units.BaseSets[12, 21].Precision = 2;
            Units.BaseSets[12, 2].Precision = 0;
            Units.BaseSets[12, 3].Precision = 6;
            Units.BaseSets[12, 4].Precision = 6;
            Units.BaseSets[12, 5].Precision = 3;
            Units.BaseSets[12, 28].Precision = 2;
            Units.BaseSets[12, 6].Precision = 3;
            Units.BaseSets[12, 7].Precision = 3;
            Units.BaseSets[12, 8].Precision = 1;
            Units.BaseSets[12, 9].Precision = 3;
            Units.BaseSets[12, 22].Precision = 3;
            Units.BaseSets[12, 10].Precision = 2;
            Units.BaseSets[12, 11].Precision = 2;
            Units.BaseSets[12, 12].Precision = 2;
            Units.BaseSets[12, 13].Precision = 3;
            Units.BaseSets[12, 14].Precision = 1;
            Units.BaseSets[12, 15].Precision = 3;
            Units.BaseSets[12, 16].Precision = 3;
            Units.BaseSets[12, 17].Precision = 2;
            Units.BaseSets[12, 23].Precision = 2;
            Units.BaseSets[12, 24].Precision = 3;
            Units.BaseSets[12, 27].Precision = 3;
            Units.BaseSets[12, 18].Precision = 3;
            Units.BaseSets[12, 19].Precision = 1;
            Units.BaseSets[12, 20].Precision = 1;

            // CreateCategoriesFromUnitTypes is the last step, so it runs after TypeCount,
            // SetCount, categoryLookup and all rows of BaseSets are assigned. Any field it reads
            // from those is already in its final constructor state; moving this call earlier would
            // let it see a partly filled or unallocated table.
            Units.CreateCategoriesFromUnitTypes();
        }
    }
}
