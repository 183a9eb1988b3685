/*
 * Classifies a top-chord bearing joint into one TC_BEARING_DUP detail type, then derives
 * flat-lumber status, tie-plate need, minimum plate sizes and joint errors from that type.
 * JointDetailType is the central decision tree. It reads the bearing, the inherited collections of
 * members through the joint (top chords, end-vertical and other webs, blocks, trimmed ends) and
 * the bearing gap. Every other member re-reads the property, and the getter recomputes the whole
 * tree on each access. Instances come from the static factory, from Clone, or from the
 * serialization constructor.
 */
using LormeNix.Analogs.Analysis;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    [Serializable]
    public class TopChordBearingJointInfoCA : TopChordBearingJointInfo, ISerializable
    {
        /// <summary>
        /// Private, so callers outside the class must go through CreateTopChordBearingJointInfoCA.
        /// </summary>
        private TopChordBearingJointInfoCA(EngrJoint pJoint, Bearings.Bearing bearing, float trussHeight)
            : base(pJoint, bearing, trussHeight)
        {
        }

        /// <summary>
        /// The base class gets no joint, bearing or height here; every field comes from
        /// SerializationHelper.SetFields reading info.
        /// </summary>
        protected TopChordBearingJointInfoCA(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        public static TopChordBearingJointInfoCA CreateTopChordBearingJointInfoCA(EngrJoint pJoint, Bearings.Bearing bearing, float trussHeight)
        {
            return new TopChordBearingJointInfoCA(pJoint, bearing, trussHeight);
        }

        public override object Clone()
        {
            // The constructor sets the base state from the same joint, bearing and height first,
            // and Copy(this) then brings over the rest of this instance's state onto the new
            // object.
            TopChordBearingJointInfoCA clonedjd = new TopChordBearingJointInfoCA(this._platedJoint, _bearing, _trussHeight);
            clonedjd.Copy(this);
            return clonedjd;
        }

        /// <summary>
        /// Gap limit of half an inch plus half of Tolerance.SixteenthInch. Every comparison against
        /// it uses a strict &gt;, so a gap equal to the limit still counts as within it.
        /// </summary>
        protected float HalfInchWithTol => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.5f, LengthMeasurementUnit.Inch) + Tolerance.SixteenthInch / 2.0f;
        /// <summary>
        /// Same construction as HalfInchWithTol but at 3.5 inches. It is the looser gap limit used
        /// only when end-vertical webs pass through an all-flat joint.
        /// </summary>
        protected float ThreeAndHalfInchWithTol => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3.5f, LengthMeasurementUnit.Inch) + Tolerance.SixteenthInch / 2.0f;

        /// <summary>
        /// True only for the ten listed flat-snap types. TC_BEARING_FLAT_POSI_DIAG_ONLY_END_VRT_WB
        /// and the NON_V flat types are not in the list, so they report false.
        /// </summary>
        public override bool IsLumberOnFlat
        {
            get
            {
                TC_BEARING_DUP joint_detail_type = JointDetailType;

                return (joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_END_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT_BLOC
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_WSNA_END_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_HVW_END_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_2_NON_EV_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_DBL_NON_EV_VERT
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_POSI_DIAG
                    || joint_detail_type == TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_NEG_DIAG);
            }
        }

        /// <summary>
        /// Checks run in a fixed order and the first one that matches returns. Null bearing, no top
        /// chord, trimmed ends and a snap-edge mismatch are each settled before the on-flat split,
        /// so reordering them changes results.
        /// </summary>
        public override TC_BEARING_DUP JointDetailType
        {
            get
            {
                // A missing bearing yields NONE, which IsTopChordBearingJoint and
                // AvailableTiePlateInstallationLength treat as no bearing joint.
                if (_bearing == null)
                    return TC_BEARING_DUP.TC_BEARING_NONE;

                if (this.horzTopChordThruJt.Count == 0 && this.nonHorzTopChrdThruJt.Count == 0)
                    return TC_BEARING_DUP.TC_BEARING_UNKNOWN;

                // Any trimmed end member decides the type before blocks, webs or gap are looked
                // at.
                if (this.trimEndMembers.Count > 0)
                    return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_TIMB;

                // With blocks present, the bearing's snap-edge member must be one of those blocks.
                // Without blocks, it must appear in topChordJointsThruBearing, and a null
                // collection counts as a mismatch. A SnapEdgeMbr that is not a Pieces.Member skips
                // both checks.
                if (blockMemberThruJt.Count > 0)
                {
                    //  Don't allow multiple members on a block
                    if (_bearing.SnapEdgeMbr is Pieces.Member member && !blockMemberThruJt.Contains(member))
                    {
                        return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }
                }
                else if (_bearing.SnapEdgeMbr is Pieces.Member member)
                {
                    if (topChordJointsThruBearing == null || !topChordJointsThruBearing.Contains(member))
                    {
                        return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }
                }

                // First branch: every member through the joint lies on the flat.
                if (areAllMembersThruJtOnFlat)
                {
                    if (endVertWebsThruJt.Count > 0)
                    {
                        // End verticals allow a gap of up to 3.5 inches plus tolerance. For
                        // example, a 4 inch gap returns UNKNOWN here, while a 2 inch gap continues
                        // to the web checks.
                        if (TopChordBearingGap > ThreeAndHalfInchWithTol)
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;

                        // Supporting non-end-vertical webs are tested before plain
                        // non-end-vertical webs, so a joint with both takes this branch.
                        if (nonEndVertSupportingWebs.Count > 0)
                        {
                            if (!IsDoubleTopChord)
                            {
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_END_VERT;
                            }
                            else
                            {
                                if (blockMemberThruJt.Count > 0)
                                {
                                    return TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT_BLOC;
                                }
                                return TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT;
                            }
                        }
                        else if (nonEndVertWebsThruJt.Count > 0)
                        {
                            if (blockMemberThruJt.Count > 0)
                            {
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_WSNA_END_VERT;
                            }
                            if (!IsDoubleTopChord)
                            {
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT;
                            }
                            return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_DBL_NON_EV_VERT;
                        }
                        else if (PosiDiagonalWebOnly())
                            return TC_BEARING_DUP.TC_BEARING_FLAT_POSI_DIAG_ONLY_END_VRT_WB;
                        else
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }
                    else
                    {
                        // Without end verticals the gap limit drops to half an inch, and any block
                        // through the joint removes the limit entirely.
                        if (blockMemberThruJt.Count == 0 && TopChordBearingGap > HalfInchWithTol)
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;

                        if (nonEndVertWebsThruJt.Count > 0)
                        {
                            if (IsDoubleTopChord)
                            {
                                if (blockMemberThruJt.Count > 0)
                                {
                                    return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_HVW_END_VERT;
                                }
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_2_NON_EV_VERT;
                            }
                            else
                            {
                                if (blockMemberThruJt.Count > 0)
                                {
                                    return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_POSI_DIAG;
                                }
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_NEG_DIAG;
                            }
                        }
                        else if (PosiDiagonalWebOnly())
                            return TC_BEARING_DUP.TC_BEARING_FLAT_POSI_DIAG_ONLY_END_VRT_WB;
                        else
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }

                }
                else //  one or more members through the joint are not on the flat
                {
                    // Second branch: at least one member is not on the flat. An oversize gap with
                    // no block leaves only the positive-diagonal-only detail possible.
                    if (blockMemberThruJt.Count == 0 && TopChordBearingGap > HalfInchWithTol)
                    {
                        if (PosiDiagonalWebOnly())
                            return TC_BEARING_DUP.TC_BEARING_FLAT_POSI_DIAG_ONLY_END_VRT_WB;
                        else
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }

                    if (endVertWebsThruJt.Count > 0)
                    {
                        if (nonEndVertSupportingWebs.Count > 0)
                        {
                            if (blockMemberThruJt.Count > 0)
                            {
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_V_WSNA_END_VERT;
                            }
                            return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_V_END_VERT;
                        }
                        else if (nonEndVertWebsThruJt.Count > 0)
                        {
                            if (blockMemberThruJt.Count > 0)
                            {
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_NON_V_WSNA_END_VERT;
                            }
                            return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_NON_V_END_VERT;
                        }
                        else
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }
                    else
                    {
                        if (endVertWebsThruJt.Count == 0)
                        {
                            if (blockMemberThruJt.Count > 0)
                            {
                                // Only when the reaction joint is its own lead analog joint, any
                                // ledger-brace member on it turns the result into NONE rather than
                                // a block detail. _reactionJoint must be non-null at this point.
                                if (_reactionJoint == _reactionJoint.LeadAnalogJoint)
                                {
                                    foreach (Pieces.Member Member in _reactionJoint.mpArray)
                                    {
                                        if (Member.MemberType == FabricatedItems.MemberType.LedgerBrace)
                                        {
                                            return TC_BEARING_DUP.TC_BEARING_NONE;
                                        }
                                    }
                                }
                                return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_TIMB_BLOC;
                            }
                            return TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_TIMB;
                        }
                        else
                            return TC_BEARING_DUP.TC_BEARING_UNKNOWN;
                    }
                }
            }
        }

        /// <summary>
        /// Any type except NONE and UNKNOWN counts as a top-chord bearing joint.
        /// </summary>
        public override bool IsTopChordBearingJoint()
        {
            return (!((JointDetailType == TC_BEARING_DUP.TC_BEARING_NONE) || (JointDetailType == TC_BEARING_DUP.TC_BEARING_UNKNOWN)));
        }
        //////////////////////////////  Tie Plate  ///////////////////////////////////////
        float AvailableTiePlateInstallationLength
        {
            // Zero when there is no bearing detail or no bearing.
            get
            {
                switch (JointDetailType)
                {
                    case TC_BEARING_DUP.TC_BEARING_NONE:
                        return 0;
                }

                if (JointDetailType != TC_BEARING_DUP.TC_BEARING_NONE && _bearing == null)
                    return 0;

                // Sums bearing length, gap and distance from the top chord end, minus
                // TiePlateTPIC_C. For example, 3.5 + 0.5 + 0 − 0.125 gives 3.875 inches in
                // internal units.
                return (TopChordBearingLength + TopChordBearingGap + TopChordBearingDistanceFromTopChordEndX - TiePlateTPIC_C);
            }
        }

        /// <summary>
        /// Requires a tie plate only for the double-top-chord end-vertical detail when the
        /// equivalent acute wall angle is ANGLE_0; every other combination returns false.
        /// </summary>
        public override bool IsTiePlateRequired()
        {
            WallAngle Angle_Value = EquivalentAcuteBearingWallAngleToTrussEnum;
            if ((JointDetailType == TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT) && (Angle_Value == WallAngle.ANGLE_0))
                return true;

            return false;
        }

        /// <summary>
        /// Returns a two-element size in internal length units, left at zeros when no minimum
        /// applies. The double-top end-vertical type needs 4 by 8 inches when the gap exceeds half
        /// an inch or a tie plate is required. The double non-end-vertical type needs 6 by 7 inches
        /// only on an oversize gap.
        /// </summary>
        public override float[] GetMinimumPlateSize()
        {
            float[] plate_size = new float[2];
            bool isGapGreaterThanHalfInch = TopChordBearingGap > HalfInchWithTol;
            switch (JointDetailType)
            {
                case TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT:
                    if (isGapGreaterThanHalfInch || IsTiePlateRequired())
                    {
                        plate_size[0] = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(4.0f, LengthMeasurementUnit.Inch);
                        plate_size[1] = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(8.0f, LengthMeasurementUnit.Inch);
                    }
                    break;
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_DBL_NON_EV_VERT:
                    if (isGapGreaterThanHalfInch)
                    {
                        plate_size[0] = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(6.0f, LengthMeasurementUnit.Inch);
                        plate_size[1] = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(7.0f, LengthMeasurementUnit.Inch);
                    }
                    break;
            }
            return plate_size;
        }
        /// <summary>
        /// Same trigger as the 4 by 8 case in GetMinimumPlateSize, but returns a 3 by 4 inch tie
        /// plate. Other types get zeros.
        /// </summary>
        public override float[] GetMinimumTiePlateSize()
        {
            float[] plate_size = new float[2];
            if (JointDetailType == TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT)
            {
                if (TopChordBearingGap > HalfInchWithTol || IsTiePlateRequired())
                {
                    plate_size[0] = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3.0f, LengthMeasurementUnit.Inch);
                    plate_size[1] = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(4.0f, LengthMeasurementUnit.Inch);
                }
            }
            return plate_size;
        }
        /// <summary>
        /// One-eighth inch in internal units, subtracted from the available tie-plate installation
        /// length.
        /// </summary>
        public float TiePlateTPIC_C => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.125f, LengthMeasurementUnit.Inch);
        //////////////////////////////  Tie Plate  ///////////////////////////////////////

        public override List<ITopChordBearingJointError> GetJointErrors(float actualReaction)
        {
            // Two independent checks below can each add an error, so the list holds zero, one or
            // two entries.
            List<ITopChordBearingJointError> joint_errors = new List<ITopChordBearingJointError>();

            switch (JointDetailType)
            {
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_NON_V_END_VERT:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_END_VERT_POSI_DIAG:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_TIMB:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_TIMB_BLOC:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_NON_V_WSNA_END_VERT:
                    // These thresholds are raw numbers, not passed through UnitsAPI like the plate
                    // sizes. They are compared in whatever units MemberDepth and actualReaction
                    // carry. A null WebMember skips the check.
                    if (WebMember != null && WebMember.MemberDepth < 3.0 && actualReaction > 1500.0)
                        joint_errors.Add(new InsufficientWebSizeForJointDetail(
                            _platedJoint.iID,
                            WebMember.ExternalLabel));
                    break;
            }

            // The null checks guard each step of the chain. Only a selected plate of kind PleienL
            // counts as a tie plate here.
            bool isTiePlate = (_pJointPlatedJoint != null && _pJointPlatedJoint.plateSelected != null && _pJointPlatedJoint.plateSelected.Kind == LormeNix.MaterialManagement.BusinessInterfaces.PlateKindsEnum.PleienL);
            switch (JointDetailType)
            {
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_DBL_NON_EV_VERT:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT_POSI_DIAG:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_NON_EV_VERT:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_END_VERT:
                case TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_WSNA_END_VERT:
                case TC_BEARING_DUP.TC_BEARING_DBL_TOP_SNAP_FLAT_END_VERT_BLOC:
                case TC_BEARING_DUP.TC_BEARING_ONE_BOT_ONE_TOP_SNAP_FLAT_HVW_END_VERT:
                    // On the flat-snap types, a gap over half an inch is an error when fewer than
                    // two diagonal webs are present, unless that plate kind is already selected.
                    // The label is empty when there is no WebMember.
                    if (TopChordBearingGap > HalfInchWithTol && NoDiagWebs < 2 && !isTiePlate)
                        joint_errors.Add((new InsufficientWebsForJointDetail(
                            this._platedJoint.iID,
                            WebMember == null ? "" : WebMember.ExternalLabel)));
                    break;
            }
            return joint_errors;
        }
    }
}
