/*
 * Supplies top chord bearing reaction limits as plain numbers chosen from fixed tables keyed on
 * chord size, bearing gap, wall angle, diagonal web count, web width, floor depth and trim-end
 * material. The outer class is one lazily created shared object whose protected detail properties
 * each return the lazily created singleton of a nested class, so some detail slots share one
 * object and therefore one rule set. A caller passes one ITopChordReacLimitQueryData to a nested
 * class's GetReactionLimits, which runs its checks in order and returns a new
 * TopChordReactLimitResult holding one to three values. The value 10 comes back wherever a check
 * fails, and several trim-end materials return 0. No method changes any state except the first
 * creation of each singleton.
 */
using System;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Geometry.Utilities;
using LormeNix.BuildingCode.Resources;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;
using LormeNix.Foundation.Units;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Serializable shared limit set whose only own state is the static _instance; it fills the
    /// detail slots of TopChordReacLimitCABase with the nested classes below and hands
    /// ISerializable work to SerializationHelper.
    /// </summary>
    [Serializable()]
    public class TopChordBearingReactionLimitsTPIC2014 : TopChordReacLimitCABase, ISerializable
    {
        #region Data Members

        /// <summary>The instance of the limit class</summary>
        private static TopChordBearingReactionLimitsTPIC2014 _instance;

        #endregion

        #region Properties

        /// <summary>Get the shared instance of the reaction limits</summary>
        public static ITopChordReacLimit Instance
        {
            get
            {
                // The first read builds the object through the protected constructor; every later
                // read returns that same object, typed only as ITopChordReacLimit.
                if (_instance == null)
                {
                    _instance = new TopChordBearingReactionLimitsTPIC2014();
                }
                return _instance;
            }
        }

        /// <summary>Edge detail 1 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail1
        {
            // Each detail property returns a nested class's Instance, which builds that nested
            // object on first read, so reading a slot never creates more than one object per
            // nested class.
            get { return TPIC2015EdgeDetail1.Instance; }
        }

        /// <summary>Edge detail 2 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail2
        {
            get { return TPIC2015EdgeDetail2.Instance; }
        }

        /// <summary>Edge detail 3 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail3
        {
            // Slots 3 and 4 both return the one TPIC2015EdgeDetail3and4 object, so any change to
            // that class changes the limits of both slots together.
            get { return TPIC2015EdgeDetail3and4.Instance; }
        }

        /// <summary>Edge detail 4 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail4
        {
            get { return TPIC2015EdgeDetail3and4.Instance; }
        }

        /// <summary>Edge detail 5 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail5
        {
            get { return TPIC2015EdgeDetail5.Instance; }
        }

        /// <summary>Edge detail 6 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail6
        {
            // Slots 6 and 7 share TPIC2015EdgeDetail6And7 in the same way as slots 3 and 4, and so
            // always give identical results for the same query.
            get { return TPIC2015EdgeDetail6And7.Instance; }
        }

        /// <summary>Edge detail 7 for top chord bearing</summary>
        protected override ITopChordBearingDetail EdgeDetail7
        {
            get { return TPIC2015EdgeDetail6And7.Instance; }
        }

        /// <summary>Flat detail 1 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail1
        {
            // Flat slots 1 and 2 share TPIC2015FlatDetail1And2; the flat slots from 3 on each have
            // a class of their own.
            get { return TPIC2015FlatDetail1And2.Instance; }
        }

        /// <summary>Flat detail 2 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail2
        {
            get { return TPIC2015FlatDetail1And2.Instance; }
        }

        /// <summary>Flat detail 3 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail3
        {
            get { return TPIC2015FlatDetail3.Instance; }
        }

        /// <summary>Flat detail 4 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail4
        {
            get { return TPIC2015FlatDetail4.Instance; }
        }

        /// <summary>Flat detail 5 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail5
        {
            get { return TPIC2015FlatDetail5.Instance; }
        }

        /// <summary>Flat detail 6 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail6
        {
            get { return TPIC2015FlatDetail6.Instance; }
        }

        /// <summary>Flat detail 7 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail7
        {
            get { return TPIC2015FlatDetail7.Instance; }
        }

        /// <summary>Flat detail 8 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail8
        {
            get { return TPIC2015FlatDetail8.Instance; }
        }

        /// <summary>Flat detail 9 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail9
        {
            get { return TPIC2015FlatDetail9.Instance; }
        }

        /// <summary>Flat detail 10 for top chord bearing</summary>
        protected override ITopChordBearingDetail FlatDetail10
        {
            get { return TPIC2015FlatDetail10.Instance; }
        }

        /// <summary>Trim end detail for top chord bearing</summary>
        protected override ITopChordBearingDetail BC_TRIMEND
        {
            // The trim-end slot differs from the edge and flat slots: its result is chosen by the
            // material name and floor depth in the query, not by the bearing gap or wall angle.
            get { return TPIC2015BCTrimEndDetail.Instance; }
        }

        #endregion

        #region Constructors

        /// <summary>Constructor</summary>
        protected TopChordBearingReactionLimitsTPIC2014()
            : base()
        { }

        #endregion

        #region ISerialization Members

        /// <summary>Deserialization constructor for serializable classes</summary>
        /// <param name="info">serialization information</param>
        /// <param name="context">Streaming context</param>
        private TopChordBearingReactionLimitsTPIC2014(SerializationInfo info, StreamingContext context)
        {
            // Called by the formatter when it rebuilds an object; the implicit parameterless base
            // constructor runs first, and the new object is separate from _instance, so
            // deserializing never replaces the shared one.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>Get the aggegate data for this structure</summary>
        /// <param name="info">Serialization information to populate</param>
        /// <param name="context">Serialization streaming context</param>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Passes this object, info and context to SerializationHelper.GetFieldData; the
            // LinkDemand above makes direct callers hold the serialization formatter permission
            // where code access security applies.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region Fields

        #region Bearing Detail 1

        /// <summary>
        /// Edge detail 1 rules. GetTopChordSizeEnum is not declared here, so it resolves as a
        /// static member visible from the enclosing class, as do the other helper calls in the
        /// nested classes.
        /// </summary>
        public class TPIC2015EdgeDetail1 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            /// <summary>
            /// Largest allowed bearing gap in inches; it is converted with
            /// UnitsAPI.ConvertToInternal on every call, so queryData.MaxBearingGap is compared in
            /// internal units, not inches.
            /// </summary>
            private readonly float MaxBearingGap = 0.5f;

            /// <summary>
            /// Protected constructor: code outside the class hierarchy can reach the object only
            /// through Instance.
            /// </summary>
            protected TPIC2015EdgeDetail1()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    // First read creates the object; each later read returns that one.
                    if (_instance == null)
                        _instance = new TPIC2015EdgeDetail1();
                    return _instance;
                }
            }

            /// <summary>
            /// Size is tested before gap, so any chord other than FourByTwo returns 10 whatever its
            /// gap; a FourByTwo chord with a 0.5 in gap gets 3170, and one with a 0.75 in gap gets
            /// 10.
            /// </summary>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (GetTopChordSizeEnum(queryData.TopChordSize) != TopChordSize.FourByTwo)
                    return new TopChordReactLimitResult(10);

                // Tolerance.SmallDistance is added so a gap equal to 0.5 in, after conversion and
                // float rounding, still passes; only gaps larger than that margin fail.
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);

                return new TopChordReactLimitResult(3170);
            }
        }

        #endregion

        #region Bearing Detail 2

        /// <summary>
        /// Edge detail 2 rules: no gap limit and no size lookup, only a width test and a joint
        /// detail type test.
        /// </summary>
        public class TPIC2015EdgeDetail2 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;

            protected TPIC2015EdgeDetail2()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015EdgeDetail2();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // ChordWidth is compared with 3.5 directly, with no UnitsAPI conversion, and both
                // conditions must hold for 10; a width of exactly 3.5, or any width with another
                // detail type, gets 3170.
                if (queryData.ChordWidth < 3.5 && queryData.JointDetailType == TC_BEARING_DUP.TCE_CA_DETAIL2)
                    return new TopChordReactLimitResult(10);

                return new TopChordReactLimitResult(3170);
            }
        }

        #endregion

        #region Bearing Detail 3 and 4

        /// <summary>
        /// Rules shared by edge slots 3 and 4: a 0.5 in gap limit, then a fixed value for each
        /// chord size.
        /// </summary>
        public class TPIC2015EdgeDetail3and4 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 0.5f;

            protected TPIC2015EdgeDetail3and4()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015EdgeDetail3and4();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // The gap check comes first, so an over-limit gap returns 10 for every chord size,
                // including sizes the fallback below would accept.
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);
                // Known sizes map straight to limits: FourByTwo 2694, FiveByTwo 3328, SixByTwo
                // 3962.
                switch (GetTopChordSizeEnum(queryData.TopChordSize))
                {
                    case TopChordSize.FourByTwo:
                        return new TopChordReactLimitResult(2694);
                    case TopChordSize.FiveByTwo:
                        return new TopChordReactLimitResult(3328);
                    case TopChordSize.SixByTwo:
                        return new TopChordReactLimitResult(3962);
                    default:
                        // For a size the enum lookup does not match, the raw TopChordSize is
                        // compared with 5.5 in converted to internal units; at or above it gets
                        // the SixByTwo value 3962, and a 3 in chord gets 10. No tolerance margin
                        // is added here.
                        if (queryData.TopChordSize >= UnitsAPI.ConvertToInternal(5.5f, LengthMeasurementUnit.Inches))
                        {
                            return new TopChordReactLimitResult(3962);
                        }
                        return new TopChordReactLimitResult(10);

                }
            }
        }

        #endregion

        #region Bearing Detail 5

        /// <summary>
        /// Edge detail 5 rules, the same order of checks as edge slots 3 and 4 but with larger
        /// values for each size.
        /// </summary>
        public class TPIC2015EdgeDetail5 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 0.5f;

            protected TPIC2015EdgeDetail5()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015EdgeDetail5();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Any gap above 0.5 in plus SmallDistance returns 10 before the size is looked at.
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);                
                // Known sizes: FourByTwo 3804, FiveByTwo 4279, SixByTwo 4755.
                switch (GetTopChordSizeEnum(queryData.TopChordSize))
                {
                    case TopChordSize.FourByTwo:
                        return new TopChordReactLimitResult(3804);
                    case TopChordSize.FiveByTwo:
                        return new TopChordReactLimitResult(4279);
                    case TopChordSize.SixByTwo:
                        return new TopChordReactLimitResult(4755);
                    default:
                        // Unmatched sizes at or above 5.5 in, converted, take the SixByTwo value
                        // 4755; smaller ones return 10.
                        if (queryData.TopChordSize >= UnitsAPI.ConvertToInternal(5.5f, LengthMeasurementUnit.Inches))
                        {
                            return new TopChordReactLimitResult(4755);
                        }
                        return new TopChordReactLimitResult(10);

                }
            }
        }

        #endregion

        #region Bearing Detail 6 and 7

        /// <summary>
        /// Rules shared by edge slots 6 and 7: no gap or wall-angle test, only chord width and web
        /// width.
        /// </summary>
        public class TPIC2015EdgeDetail6And7 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;

            protected TPIC2015EdgeDetail6And7()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015EdgeDetail6And7();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Size comes from ChordWidth, not from TopChordSize as in the other edge classes,
                // so the two fields must agree for the lookups to match.
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.ChordWidth);
                // WebWidth is compared with the plain numbers 3, 4, 5 and 6 without UnitsAPI
                // conversion, each test strictly less-than.
                float webSize = queryData.WebWidth;
                // Each size walks the same four web bands: under 3 gives 1500 for every size, and
                // each higher band gives a larger value. Example: FiveByTwo with a 4.5 web fails
                // the 3 and 4 tests and passes the 5 test, so 4794; a web of exactly 4 on
                // FourByTwo gives 4438.
                switch (topChordSize)
                {
                    case TopChordSize.FourByTwo:
                        if (webSize < 3)
                            return new TopChordReactLimitResult(1500);
                        if (webSize < 4)
                            return new TopChordReactLimitResult(3804);
                        if (webSize < 5)
                            return new TopChordReactLimitResult(4438);
                        if (webSize < 6)
                            return new TopChordReactLimitResult(5072);
                        // A web width of 6 or more leaves the ladder and returns 10; the same
                        // holds for the FiveByTwo and SixByTwo ladders below.
                        return new TopChordReactLimitResult(10);
                    case TopChordSize.FiveByTwo:
                        if (webSize < 3)
                            return new TopChordReactLimitResult(1500);
                        if (webSize < 4)
                            return new TopChordReactLimitResult(3883);
                        if (webSize < 5)
                            return new TopChordReactLimitResult(4794);
                        if (webSize < 6)
                            return new TopChordReactLimitResult(5706);
                        return new TopChordReactLimitResult(10);
                    case TopChordSize.SixByTwo:
                        if (webSize < 3)
                            return new TopChordReactLimitResult(1500);
                        if (webSize < 4)
                            return new TopChordReactLimitResult(3962);
                        if (webSize < 5)
                            return new TopChordReactLimitResult(5151);
                        if (webSize < 6)
                            return new TopChordReactLimitResult(6340);
                        return new TopChordReactLimitResult(10);
                    default:
                        // Chord widths the lookup does not map to one of the three sizes return 10
                        // whatever the web width.
                        return new TopChordReactLimitResult(10);
                }
            }
        }

        #endregion

        #region TPIC2015FlatDetail1

        /// <summary>
        /// Rules shared by flat slots 1 and 2: only FourByTwo and FiveByTwo chords on a wall at
        /// ANGLE_0 get a non-10 value.
        /// </summary>
        public class TPIC2015FlatDetail1And2 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 0.5f;
            protected TPIC2015FlatDetail1And2()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail1And2();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // Gaps above 0.5 in plus SmallDistance return 10 before the wall angle or size is
                // looked at.
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);

                // Both lookups run only after the gap check, turning the raw angle and size into
                // the enums the branches below test.
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                // Stays 1 for FiveByTwo; only FourByTwo scales the value down.
                float multiplier = 1;
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        multiplier = 0.7143f;
                    }

                    if (wallAngle == WallAngle.ANGLE_0)
                    {
                        // FiveByTwo gives 951; FourByTwo gives 951 × 0.7143 = 679.2993.
                        return new TopChordReactLimitResult(951f * multiplier);
                    }
                }
                // Reached for every other size, such as SixByTwo, and for a FourByTwo or FiveByTwo
                // chord at any angle other than ANGLE_0.
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail3

        /// <summary>
        /// Flat detail 3 rules: the same gating as flat slots 1 and 2 with a base value of 2536.
        /// </summary>
        public class TPIC2015FlatDetail3 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 0.5f;

            protected TPIC2015FlatDetail3()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail3();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                float multiplier = 1;
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        multiplier = 0.7143f;
                    }                    
                    // The early return already keeps the gap within 0.5 in plus SmallDistance, so
                    // the gap half of this test never fires; with one or fewer webs only a
                    // non-zero angle returns 10, which the angle test below would return anyway,
                    // so the web count does not change the result.
                    if (queryData.NoOfTCDiagonalWebs <= 1)
                    {
                        if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                            return new TopChordReactLimitResult(10);
                    }
                    if (wallAngle == WallAngle.ANGLE_0)
                    {
                        // FiveByTwo at ANGLE_0 gives 2536; FourByTwo gives 2536 × 0.7143 =
                        // 1811.4648.
                        return new TopChordReactLimitResult(2536f * multiplier);
                    }
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail4

        /// <summary>
        /// Flat detail 4 rules: the same checks as flat detail 3 with a base value of 951; the
        /// private constructor leaves Instance as the only way to get the object.
        /// </summary>
        public class TPIC2015FlatDetail4 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 0.5f;
            private TPIC2015FlatDetail4()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail4();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                float multiplier = 1;
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        multiplier = 0.7143f;
                    }

                    // As in flat detail 3, the earlier gap return leaves only the angle test live
                    // here, so the web count has no effect on the result.
                    if (queryData.NoOfTCDiagonalWebs <= 1)
                    {
                        if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                            return new TopChordReactLimitResult(10);
                    }
                    if (wallAngle == WallAngle.ANGLE_0)
                    {
                        // ANGLE_0 gives 951 for FiveByTwo and 679.2993 for FourByTwo.
                        return new TopChordReactLimitResult(951f * multiplier);
                    }
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail5

        /// <summary>
        /// Flat detail 5 rules: a 2.5 in gap limit, only non-zero wall angles accepted, and a
        /// gap-dependent value from interpolation.
        /// </summary>
        public class TPIC2015FlatDetail5 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 2.5f;

            private TPIC2015FlatDetail5()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail5();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                float multiplier = 1;
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        multiplier = 0.7143f;
                    }
                    // The gap is tested only inside the size branch; other sizes return 10 at the
                    // end whatever their gap.
                    if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                        return new TopChordReactLimitResult(10);
                    // Unlike flat slots 1 to 4, a wall at ANGLE_0 is rejected here.
                    if (wallAngle == WallAngle.ANGLE_0)
                        return new TopChordReactLimitResult(10);
                    // After the ANGLE_0 return, wallAngle != ANGLE_0 is always true here, so every
                    // query with one or fewer diagonal webs returns 10; only two or more webs
                    // reach the interpolation.
                    if (queryData.NoOfTCDiagonalWebs <= 1)
                    {
                        if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                            return new TopChordReactLimitResult(10);
                    }

                    // The interpolation endpoints are 2536 at a 0.5 in gap and 1602 at the 2.5 in
                    // limit, both bounds converted to internal units; only the upper gap bound is
                    // enforced above, so a gap under 0.5 in is also passed in.
                    float minValue1 = 2536f;
                    float minValue2 = 1602f;
                    float rangeFrom = UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches);
                    float rangeTo = UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches);
                    float interPolatedValue = ApplyLinearInterpolation(minValue1, minValue2, rangeFrom, rangeTo, queryData.MaxBearingGap);

                    // Three values are returned, each scaled by the size multiplier: 1198 ×
                    // multiplier, a fixed 10, and the interpolated value × multiplier; for
                    // FourByTwo the first is 1198 × 0.7143 = 855.7314.
                    return new TopChordReactLimitResult(1198f * multiplier, 10, interPolatedValue * multiplier);
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail6

        /// <summary>
        /// Flat detail 6 rules: a 0.5 in gap limit and a single 2536 base value, with no size gate.
        /// </summary>
        public class TPIC2015FlatDetail6 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 0.5f;
            private TPIC2015FlatDetail6()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail6();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                float multiplier = 1;
                // Only FourByTwo is scaled; every other size, including SixByTwo and sizes the
                // lookup does not match, keeps multiplier 1.
                if (topChordSize == TopChordSize.FourByTwo)
                {
                    multiplier = 0.7143f;
                }

                // With the gap already within 0.5 in, this returns 10 only for one or fewer
                // diagonal webs on a non-zero angle; two or more webs accept any angle.
                if (queryData.NoOfTCDiagonalWebs <= 1)
                {
                    if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                        return new TopChordReactLimitResult(10);
                }

                // Example: SixByTwo with three webs at any angle gives 2536; FourByTwo at ANGLE_0
                // gives 1811.4648.
                return new TopChordReactLimitResult(2536f * multiplier);
            }
        }

        #endregion

        #region TPIC2015FlatDetail7

        /// <summary>
        /// Flat detail 7 rules: a 1.5 in gap limit, ANGLE_0 only, and a two-value result whose
        /// second value depends on the gap.
        /// </summary>
        public class TPIC2015FlatDetail7 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 1.5f;
            private TPIC2015FlatDetail7()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail7();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    return new TopChordReactLimitResult(10);

                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                float multiplier = 1;
                float extraBoubleMultiplier = 1;
                // The angle is tested before the size, so a non-zero angle returns 10 for every
                // chord; the diagonal web count is never read in this class.
                if (GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss) != WallAngle.ANGLE_0)
                {
                    return new TopChordReactLimitResult(10);
                }
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        // For FourByTwo the interpolated value is scaled by 0.9 and the fixed
                        // first value by 0.7143; FiveByTwo leaves both at 1.
                        multiplier = 0.9f;
                        extraBoubleMultiplier = 0.7143f;
                    }
                    // Interpolation endpoints: 2536 at a 0.5 in gap and 1216 at the 1.5 in limit,
                    // computed before the 0.5 in test below so both returns can use it.
                    float minValue1 = 2536f;
                    float minValue2 = 1216f;
                    float rangeFrom = UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches);
                    float rangeTo = UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches);
                    float interPolatedValue = ApplyLinearInterpolation(minValue1, minValue2, rangeFrom, rangeTo, queryData.MaxBearingGap);

                    // Once the gap exceeds 0.5 in plus SmallDistance, the first value drops to 10
                    // while the interpolated second value is still returned.
                    if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    {
                        return new TopChordReactLimitResult(10, interPolatedValue * multiplier);
                    }

                    // At a gap within 0.5 in, FiveByTwo gives a first value of 2536 and FourByTwo
                    // gives 2536 × 0.7143 = 1811.4648, each paired with the interpolated value ×
                    // multiplier.
                    return new TopChordReactLimitResult(2536f * extraBoubleMultiplier, interPolatedValue * multiplier);
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail8

        /// <summary>
        /// Flat detail 8 rules: non-zero wall angles only, two interpolations over different gap
        /// ranges, and web count choosing the endpoints.
        /// </summary>
        public class TPIC2015FlatDetail8 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 3.5f;
            /// <summary>
            /// Upper gap bound of the second interpolation and the cutoff past which the second
            /// value becomes 10.
            /// </summary>
            private readonly float MaxTPlateGap = 1.5f;
            private TPIC2015FlatDetail8()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail8();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);

                float multiplier = 1;
                float extrabubulemultiplier2 = 1;
                
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        // Here 0.7143 scales the first value and 0.9 the second, the reverse of
                        // the pairing in flat detail 7.
                        multiplier = 0.7143f;
                        extrabubulemultiplier2 = 0.9f;
                    }

                    if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                        return new TopChordReactLimitResult(10);
                    if (wallAngle == WallAngle.ANGLE_0)
                        return new TopChordReactLimitResult(10);
                    
                    // Defaults: the first interpolation runs from 2536 to 1481 and the second from
                    // 2536 to 1216.
                    float rangevalue1 = 2536f;
                    float rangevalue2 = 1481f;
                    float rangevalue3 = 2536f;
                    float rangevalue4 = 1216f;

                    if (queryData.NoOfTCDiagonalWebs <= 1)
                    {
                        // With ANGLE_0 already rejected, this test is always true, so one or fewer
                        // diagonal webs set both ends of the first interpolation to 10.
                        if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                        {
                            rangevalue1 = 10;
                            rangevalue2 = 10;
                        }
                    }
                    // Two or more webs raise the second interpolation's endpoints to 4325 and
                    // 2431; one or fewer keep 2536 and 1216.
                    if (queryData.NoOfTCDiagonalWebs > 1)
                    {
                        rangevalue3 = 4325f;
                        rangevalue4 = 2431f;
                    }
                    float rangeFrom = UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches);
                    float rangeTo = UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches);
                    // The first value spans 0.5 in to the 3.5 in limit; the second spans 0.5 in to
                    // the 1.5 in MaxTPlateGap, both bounds converted to internal units.
                    float interPolatedValue = ApplyLinearInterpolation(rangevalue1, rangevalue2, rangeFrom, rangeTo, queryData.MaxBearingGap);
                    float interPolatedValue2 = ApplyLinearInterpolation(rangevalue3, rangevalue4, rangeFrom, UnitsAPI.ConvertToInternal(MaxTPlateGap, LengthMeasurementUnit.Inches), queryData.MaxBearingGap);

                    // Example: FiveByTwo, two webs, non-zero angle, a 2 in gap: the first value is
                    // interpolated between 2536 and 1481, and since 2 in is past 1.5 in the second
                    // value is 10.
                    if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxTPlateGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                    {
                        return new TopChordReactLimitResult(interPolatedValue * multiplier, 10);
                    }
                    // Within 1.5 in both interpolated values are returned, the first scaled by
                    // multiplier and the second by extrabubulemultiplier2.
                    return new TopChordReactLimitResult(interPolatedValue * multiplier, interPolatedValue2 * extrabubulemultiplier2);
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail9 

        /// <summary>
        /// Flat detail 9 rules: non-zero wall angles, two or more webs, a 3.5 in gap limit and a
        /// one-value result interpolated on the gap.
        /// </summary>
        public class TPIC2015FlatDetail9 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 3.5f;
            private TPIC2015FlatDetail9()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail9();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);

                float multiplier = 1;
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        multiplier = 0.7143f;
                    }

                    if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                        return new TopChordReactLimitResult(10);
                    if (wallAngle == WallAngle.ANGLE_0)
                        return new TopChordReactLimitResult(10);

                    // As in flat detail 5, ANGLE_0 has already returned, so one or fewer diagonal
                    // webs always gives 10 here.
                    if (queryData.NoOfTCDiagonalWebs <= 1)
                    {
                        if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                            return new TopChordReactLimitResult(10);
                    }

                    // Endpoints 3732 at 0.5 in and 2648 at the 3.5 in limit, both converted to
                    // internal units.
                    float rangevalue1 = 3732f;
                    float rangevalue2 = 2648f;
                    float rangeFrom = UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches);
                    float rangeTo = UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches);
                    float interPolatedValue = ApplyLinearInterpolation(rangevalue1, rangevalue2, rangeFrom, rangeTo, queryData.MaxBearingGap);

                    // The interpolated value is scaled by 0.7143 for FourByTwo and left as is for
                    // FiveByTwo.
                    return new TopChordReactLimitResult(interPolatedValue * multiplier);
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion

        #region TPIC2015FlatDetail10

        /// <summary>
        /// Flat detail 10 rules: the same checks as flat detail 9 with larger endpoints.
        /// </summary>
        public class TPIC2015FlatDetail10 : ITopChordBearingDetail
        {
            private static ITopChordBearingDetail _instance;
            private readonly float MaxBearingGap = 3.5f;
            private TPIC2015FlatDetail10()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015FlatDetail10();
                    return _instance;
                }
            }

            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                WallAngle wallAngle = GetWallAngleEnum(queryData.BearingWallAcuteAngleToTruss);
                TopChordSize topChordSize = GetTopChordSizeEnum(queryData.TopChordSize);
                float multiplier = 1;
                if (topChordSize == TopChordSize.FourByTwo || topChordSize == TopChordSize.FiveByTwo)
                {
                    if (topChordSize == TopChordSize.FourByTwo)
                    {
                        multiplier = 0.7143f;
                    }
                    if (queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance)
                        return new TopChordReactLimitResult(10);
                    if (wallAngle == WallAngle.ANGLE_0)
                        return new TopChordReactLimitResult(10);
                    
                    // ANGLE_0 has already returned, so this always returns 10 for one or fewer
                    // diagonal webs.
                    if (queryData.NoOfTCDiagonalWebs <= 1)
                    {
                        if ((wallAngle != WallAngle.ANGLE_0 || queryData.MaxBearingGap > UnitsAPI.ConvertToInternal(0.5, LengthMeasurementUnit.Inches) + Tolerance.SmallDistance))
                            return new TopChordReactLimitResult(10);
                    }

                    // Endpoints 4206 at 0.5 in and 2708 at the 3.5 in limit; the gap passed may
                    // also lie below 0.5 in.
                    float rangevalue1 = 4206f;
                    float rangevalue2 = 2708f;
                    float rangeFrom = UnitsAPI.ConvertToInternal(0.5f, LengthMeasurementUnit.Inches);
                    float rangeTo = UnitsAPI.ConvertToInternal(MaxBearingGap, LengthMeasurementUnit.Inches);
                    float interPolatedValue = ApplyLinearInterpolation(rangevalue1, rangevalue2, rangeFrom, rangeTo, queryData.MaxBearingGap);

                    return new TopChordReactLimitResult(interPolatedValue * multiplier);
                }
                return new TopChordReactLimitResult(10);
            }
        }

        #endregion 

        #endregion

        #region Trim End Limits

        /// <summary>
        /// Trim-end rules: the material name picks one depth table, and FloorDepth picks a band in
        /// it; unlike the other classes, nothing here reads gap or wall angle.
        /// </summary>
        public class TPIC2015BCTrimEndDetail : ITopChordBearingDetail
        {
            /// <summary>
            /// Set to null explicitly and filled on the first read of Instance.
            /// </summary>
            private static ITopChordBearingDetail _instance = null;

            protected TPIC2015BCTrimEndDetail()
            { }

            public static ITopChordBearingDetail Instance
            {
                get
                {
                    if (_instance == null)
                        _instance = new TPIC2015BCTrimEndDetail();
                    return _instance;
                }
            }

            /// <summary>
            /// Half of Tolerance.SixteenthInch; subtracted from each lower band edge so a depth
            /// just under a nominal value still counts as that value.
            /// </summary>
            private static float tol = Tolerance.SixteenthInch / 2;

            #region IJoist 18

            /// <summary>
            /// Floor depth bands for the 18 I-joist; FloorDepth is compared with inch literals
            /// directly, with no UnitsAPI conversion.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetIJoist18ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // A null or empty SPosi selects the first table; any other text selects the
                // second, with a lower start depth and a lower value.
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    // Depths below 11.875 minus tol return 10; the upper edge 24.01 has no tol
                    // applied.
                    if (queryData.FloorDepth < (11.875f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    else if (queryData.FloorDepth >= (11.875f - tol) && queryData.FloorDepth < (24.01f))
                    {
                        // Example: an empty SPosi and a depth of 11.875 give 1850.
                        return new TopChordReactLimitResult(1850);
                    }
                }
                else
                {
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    else if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (24.01f))
                    {
                        // With SPosi set, a depth of 11.25 gives 1400.
                        return new TopChordReactLimitResult(1400);
                    }
                }
                // Reached only at depths of 24.01 or more, which match no band in either table.
                return new TopChordReactLimitResult(10);
            }

            #endregion

            #region IJoist 16

            /// <summary>
            /// Same bands and values as the 18 I-joist method for every input, so each table must
            /// be changed in both places.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetIJoist16ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    if (queryData.FloorDepth < (11.875f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    else if (queryData.FloorDepth >= (11.875f - tol) && queryData.FloorDepth < (24.01f))
                    {
                        return new TopChordReactLimitResult(1850);
                    }
                }
                else
                {
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    else if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (24.01f))
                    {
                        return new TopChordReactLimitResult(1400);
                    }
                }
                return new TopChordReactLimitResult(10);
            }

            #endregion

            #region IJoist 30

            /// <summary>
            /// 30 I-joist table: several depth bands, each lower edge lowered by tol, each upper
            /// edge exclusive.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetIJoist30ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    if (queryData.FloorDepth < (11.875f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }

                    // Example: an empty SPosi and a depth of 14 fall in the 14 to 16 band and give
                    // 1300; a depth of 16 or more up to 24.01 gives 1575.
                    if (queryData.FloorDepth >= (11.875f - tol) && queryData.FloorDepth < (12.75f - tol))
                        return new TopChordReactLimitResult(1000);
                    else if (queryData.FloorDepth >= (12.75f - tol) && queryData.FloorDepth < (14f - tol))
                        return new TopChordReactLimitResult(1125);
                    else if (queryData.FloorDepth >= (14f - tol) && queryData.FloorDepth < (16f - tol))
                        return new TopChordReactLimitResult(1300);
                    else if (queryData.FloorDepth >= (16f - tol) && queryData.FloorDepth < (24.01f))
                        return new TopChordReactLimitResult(1575);
                }
                else
                {
                    // With SPosi set, the table starts lower, at 11.25 minus tol.
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    // Extra band present only in the SPosi table: 11.25 to 11.875 gives 925.
                    if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (11.875f - tol))
                        return new TopChordReactLimitResult(925);
                    // The middle bands match the empty-SPosi table; only the top band, 16 up to
                    // 24.01, differs, giving 1400 instead of 1575.
                    if (queryData.FloorDepth >= (11.875f - tol) && queryData.FloorDepth < (12.75f - tol))
                        return new TopChordReactLimitResult(1000);
                    else if (queryData.FloorDepth >= (12.75f - tol) && queryData.FloorDepth < (14f - tol))
                        return new TopChordReactLimitResult(1125);
                    else if (queryData.FloorDepth >= (14f - tol) && queryData.FloorDepth < (16f - tol))
                        return new TopChordReactLimitResult(1300);
                    else if (queryData.FloorDepth >= (16f - tol) && queryData.FloorDepth < (24.01f))
                        return new TopChordReactLimitResult(1400);
                }
                // Reached at depths of 24.01 or more.
                return new TopChordReactLimitResult(10);
            }

            #endregion

            #region Romaro Rom-Block 30

            /// <summary>
            /// Block 30 table: SPosi is not read, bands start at 9.25 minus tol and climb to 1499.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetRomBlock30ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (queryData.FloorDepth < (9.25f - tol))
                {
                    return new TopChordReactLimitResult(10);
                }
                else if (queryData.FloorDepth >= (9.25f - tol) && queryData.FloorDepth < (11.25f - tol))
                {
                    return new TopChordReactLimitResult(548);
                }
                else if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (12f - tol))
                {
                    return new TopChordReactLimitResult(778);
                }
                else if (queryData.FloorDepth >= (12f - tol) && queryData.FloorDepth < (14f - tol))
                {
                    // Example: a depth of 12 falls in the 12 to 14 band and gives 865.
                    return new TopChordReactLimitResult(865);
                }
                else if (queryData.FloorDepth >= (14f - tol) && queryData.FloorDepth < (16f - tol))
                {
                    return new TopChordReactLimitResult(1096);
                }
                else if (queryData.FloorDepth >= (16f - tol) && queryData.FloorDepth < (18f - tol))
                {
                    return new TopChordReactLimitResult(1326);
                }
                else if (queryData.FloorDepth >= (18f - tol) && queryData.FloorDepth < (24.01f))
                {
                    return new TopChordReactLimitResult(1499);
                }
                // Reached at depths of 24.01 or more.
                return new TopChordReactLimitResult(10);
            }

            #endregion

            #region Romaro Rom-Block 16

            /// <summary>
            /// Block 16 table: same band edges as the 30 version up to 16, then one top band from
            /// 16 to 24.01.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetRomBlock16ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (queryData.FloorDepth < (9.25f - tol))
                {
                    return new TopChordReactLimitResult(10);
                }
                else if (queryData.FloorDepth >= (9.25f - tol) && queryData.FloorDepth < (11.25f - tol))
                {
                    return new TopChordReactLimitResult(727);
                }
                else if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (12f - tol))
                {
                    return new TopChordReactLimitResult(1033);
                }
                else if (queryData.FloorDepth >= (12f - tol) && queryData.FloorDepth < (14f - tol))
                {
                    return new TopChordReactLimitResult(1148);
                }
                else if (queryData.FloorDepth >= (14f - tol) && queryData.FloorDepth < (16f - tol))
                {
                    return new TopChordReactLimitResult(1454);
                }
                else if (queryData.FloorDepth >= (16f - tol) && queryData.FloorDepth < (24.01f))
                {
                    // Example: a depth of 16 gives 1499, the same top value as the 30 table
                    // reaches only from 18.
                    return new TopChordReactLimitResult(1499);
                }
                return new TopChordReactLimitResult(10);
            }

            #endregion

            #region Trimit Fit 16

            /// <summary>
            /// 16 block table, split on SPosi like the I-joist tables.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetTrimFit16ReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    if (queryData.FloorDepth < (9.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }

                    // Empty SPosi: six bands from 9.25 up; a depth of 12 falls in 11.875 to 12.75
                    // and gives 1490.
                    if (queryData.FloorDepth >= (9.25f - tol) && queryData.FloorDepth < (11.25f - tol))
                        return new TopChordReactLimitResult(960);
                    else if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (11.875f - tol))
                        return new TopChordReactLimitResult(1360);
                    else if (queryData.FloorDepth >= (11.875f - tol) && queryData.FloorDepth < (12.75f - tol))
                        return new TopChordReactLimitResult(1490);
                    else if (queryData.FloorDepth >= (12.75f - tol) && queryData.FloorDepth < (14f - tol))
                        return new TopChordReactLimitResult(1510);
                    else if (queryData.FloorDepth >= (14f - tol) && queryData.FloorDepth < (16f - tol))
                        return new TopChordReactLimitResult(1900);
                    else if (queryData.FloorDepth >= (16f - tol) && queryData.FloorDepth < (24.01f))
                        return new TopChordReactLimitResult(2100);
                }

                else
                {
                    // With SPosi set, depths below 11.875 minus tol return 10, so the two lowest
                    // empty-SPosi bands have no counterpart here.
                    if (queryData.FloorDepth < (11.875f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    if (queryData.FloorDepth >= (11.875f - tol) && queryData.FloorDepth < (12.75f - tol))
                        return new TopChordReactLimitResult(1090);
                    else if (queryData.FloorDepth >= (12.75f - tol) && queryData.FloorDepth < (14f - tol))
                        return new TopChordReactLimitResult(1165);
                    else if (queryData.FloorDepth >= (14f - tol) && queryData.FloorDepth < (16f - tol))
                        return new TopChordReactLimitResult(1140);
                    else if (queryData.FloorDepth >= (16f - tol) && queryData.FloorDepth < (24.01f))
                        return new TopChordReactLimitResult(1220);
                }
                // Reached at depths of 24.01 or more.
                return new TopChordReactLimitResult(10);
            }

            #endregion

            #region Trim Dimensional 2x10,2x12 

            /// <summary>
            /// 2x10 and 2x12 solid table: one depth band, 11.25 minus tol up to 16.01, with the
            /// value chosen by SPosi and, when SPosi is empty, by chord size.
            /// </summary>
            protected ITopChordReacLimitQueryResult GetTrimDimensionalReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (16.01f))
                    {
                        // TopChordSize is compared with 3.5 directly, with no conversion; a size
                        // of exactly 3.5 gives 1250.
                        if (queryData.TopChordSize < 3.5f) 
                        {
                            return new TopChordReactLimitResult(950);
                        }
                        return new TopChordReactLimitResult(1250);
                    }
                }
                else
                {
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    // With SPosi set, chord size is not read, and any depth in the band gives
                    // 1050.
                    if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (16.01f))
                    {
                        return new TopChordReactLimitResult(1050);
                    }
                }
                // Reached at depths of 16.01 or more.
                return new TopChordReactLimitResult(10);
            }

            /// <summary>
            /// Vertical-web variant: both SPosi branches run the same test, so in effect SPosi is
            /// ignored and the value depends only on depth and chord size.
            /// </summary>
            protected ITopChordReacLimitQueryResult Get2X10And2X12WithVerticalWebTrimDimensionalReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                if (string.IsNullOrEmpty(queryData.SPosi))
                {
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (16.01f))
                    {
                        if (queryData.TopChordSize < 3.5f)
                        {
                            return new TopChordReactLimitResult(950);
                        }
                        return new TopChordReactLimitResult(1250);
                    }
                }
                else
                {
                    if (queryData.FloorDepth < (11.25f - tol))
                    {
                        return new TopChordReactLimitResult(10);
                    }
                    if (queryData.FloorDepth >= (11.25f - tol) && queryData.FloorDepth < (16.01f))
                    {
                        // Example: SPosi set, depth 12 and TopChordSize 3.5 give 1250; a size of 3
                        // gives 950.
                        if (queryData.TopChordSize < 3.5f)
                        {
                            return new TopChordReactLimitResult(950);
                        }
                        return new TopChordReactLimitResult(1250);
                    }
                }
                return new TopChordReactLimitResult(10);
            }

            #endregion

            /// <summary>
            /// Entry point for the trim-end slot: turns the material name into an enum and
            /// dispatches to the matching depth table.
            /// </summary>
            public ITopChordReacLimitQueryResult GetReactionLimits(ITopChordReacLimitQueryData queryData)
            {
                // MapTrimEndMaterialTypeStringToEnum is not declared here and resolves from the
                // enclosing class's scope; its result alone picks the branch.
                TrimEndTypeDup trimEndMaterial = MapTrimEndMaterialTypeStringToEnum(queryData.TrimEndMaterialName);
                switch (trimEndMaterial)
                {
                    case TrimEndTypeDup.I_JOIST_16_5:
                        return GetIJoist16ReactionLimits(queryData);
                    case TrimEndTypeDup.I_JOIST_18:
                        return GetIJoist18ReactionLimits(queryData);
                    case TrimEndTypeDup.I_Joist_30:
                        return GetIJoist30ReactionLimits(queryData);
                    case TrimEndTypeDup.KENTTRIMMABLE_TYPE:
                        // The two trimmable types and the 2x6 and 2x8 solids return 0, not the 10
                        // that the depth tables return when no band matches.
                        return new TopChordReactLimitResult(0f);
                    case TrimEndTypeDup.MITEKTRIMMABLE_TYPE:
                        return new TopChordReactLimitResult(0f);
                    case TrimEndTypeDup.ROMARO_ROMBLOCK_16:
                        return GetRomBlock16ReactionLimits(queryData);
                    case TrimEndTypeDup.ROMARO_ROMBLOCK_30:
                        return GetRomBlock30ReactionLimits(queryData);
                    case TrimEndTypeDup.SOLID_2X6:
                        return new TopChordReactLimitResult(0f);
                    case TrimEndTypeDup.SOLID_2X8:
                        return new TopChordReactLimitResult(0f);
                    case TrimEndTypeDup.SOLID_2X10:
                        // 2x10 and 2x12 share one table, and so do their vertical-web forms.
                        return GetTrimDimensionalReactionLimits(queryData);
                    case TrimEndTypeDup.SOLID_2X12:
                        return GetTrimDimensionalReactionLimits(queryData);
                    case TrimEndTypeDup.SOLID_2X10_WITH_VERTICAL_WEB:
                        return Get2X10And2X12WithVerticalWebTrimDimensionalReactionLimits(queryData);
                    case TrimEndTypeDup.SOLID_2X12_WITH_VERTICAL_WEB:
                        return Get2X10And2X12WithVerticalWebTrimDimensionalReactionLimits(queryData);
                    case TrimEndTypeDup.TRIMFIT_I_Block_16:
                        return GetTrimFit16ReactionLimits(queryData);
                    default:
                        // Any material not listed also returns 0.
                        return new TopChordReactLimitResult(0f);
                }
            }
        }
        #endregion 
    }
}
